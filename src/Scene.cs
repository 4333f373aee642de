/// <summary>
/// シーン名を定義したクラス.
/// </summary>
public class Scene {
	/// <summary>
	/// Scene names as the exact strings used to load each scene.
	/// </summary>
	public const string TITLE			= "MpTitle";
	public const string MENU			= "MpMenu";
	public const string EVENT			= "MpEvent";
	public const string STAGE			= "MpStage";
	public const string RESULT			= "MpResult";
}
