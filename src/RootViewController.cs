using UnityEngine;

/// <summary>
/// Changes scenes for the SDK controllers; only the first instance survives, later copies destroy
/// themselves in Awake.
/// </summary>
public class RootViewController : SingletonMonoBehaviour<RootViewController>
{
	void Awake()
	{
		if (this != SingletonMonoBehaviour<RootViewController>.Instance) {
			Destroy (gameObject);
			return;
		}
		DontDestroyOnLoad (gameObject);
	}

	public void ChangeScene(string sceneName, bool additive)
	{
		if (additive) {
			Application.LoadLevelAdditive (sceneName);
		} else {
			Application.LoadLevel (sceneName);
		}
	}
}
