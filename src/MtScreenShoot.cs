/*
 * Keeps its object alive across scene loads. When doScreenShoot is called, it passes the current
 * Unity activity to a static Java screenshot listener method, and the message argument is not
 * used.
 */
using UnityEngine;

public class MtScreenShoot : MonoBehaviour {
	void Start () {
		DontDestroyOnLoad(this);
	}
	
	public void doScreenShoot(string message)
	{
		using(AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
			using (AndroidJavaClass ScreenShootListener = new AndroidJavaClass("com.morningtec.mtsdk.ScreenShootListener")){
                ScreenShootListener.CallStatic("doScreenShoot",UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"));
			}
		}
	}
}
