using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;

public class MTSDKController : SingletonMonoBehaviour<MTSDKController>
{	
	#region 声明

	public string MTSDK_UID {
		get;
		set;
	}

	public string MTSDK_CHANNEL_ID {
		get;
		set;
	}

	public bool MTSDK_Init {
		get;
		set;
	}

	public bool MTSDK_Login {
		get;
		set;
	}

	public bool MTSDK_Logout {
		get;
		set;
	}
	
	#endregion
	
	#region 基础方法
	
	void Awake()
	{
		if (this != SingletonMonoBehaviour<MTSDKController>.Instance) {
			Destroy (gameObject);
			return;
		}
		DontDestroyOnLoad (gameObject);
	}
	
	#endregion
	
	#region SDKMethod方法

	[DllImport("__Internal")]
	private static extern void _PlatformInit();
	[DllImport("__Internal")]
	private static extern void _Show();
	[DllImport("__Internal")]
	private static extern void _Logout();
	[DllImport("__Internal")]
	private static extern void _SetFloatButtonVisable();
	#endregion
	
	public static void InitSDK ()
	{
		#if (UNITY_ANDROID)
		_PlatformInit();
		#endif	
	}

	public static void ShowSDK ()
	{
		#if (UNITY_ANDROID)
		_Show();
		#endif	
	}
	
	public static void LogoutSDK ()
	{
		#if (UNITY_ANDROID)
		_Logout();
		#endif	
	}

	public static void SetFloatButtonVisable ()
	{
		#if (UNITY_ANDROID)
		
		_SetFloatButtonVisable();

		#endif	
	}

	public void MTSdkOnIntial(string message)
	{
		if(message == "0")
		{
			MTSDK_Init = true;
			ShowSDK();
		}
	}

	public void MTSdkOnLogin(string message)
	{
		MTSDK_Login = true;
		MTSDK_UID = message;
		MTSDK_CHANNEL_ID = "1414";
		TDGAAccount.SetAccount(MTSDK_UID);
	}

	IEnumerator MTSdkOnLogout(string message)
	{
		MTSDK_Login = false;
		
		SingletonMonoBehaviour<RootViewController>.Instance.ChangeScene("MpLogo", false);
		
		yield return new WaitForSeconds(1f);
		
		MTSDK_Logout = true;

	}

	
	void Update(){
		if(MTSDK_Logout)
		{
			ShowSDK();
			MTSDK_Logout = false;
		}
		
	}	
	
}
