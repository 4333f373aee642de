/*
 * Bridges a native Android login and payment SDK to the game through the current Unity activity.
 * Init, Login and LogOut call activity methods, and the SDK answers later through SdkCallBack with
 * a '+'-separated message. That message sets the init, login and channel properties, starts
 * TalkingData tracking, forwards purchase results to OpenIAB or returns to the MpLogo scene.
 * OnEnable and OnDisable restart and end the TalkingData session around the object's lifecycle.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System;
using System.Text;


public class SDKRootController : SingletonMonoBehaviour<SDKRootController>
{
	private const string TalkingDataID = "YOUR_TALKINGDATA_APP_ID";
	
	/// <summary>
	/// These flags block repeat calls of Init and Login while a call waits for its answer, and
	/// SdkCallBack clears them on the matching result.
	/// </summary>
	private bool inInit = false;
	private bool inLogin = false;

	#region 声明

	public string YESDK_MD5 { get; set; }
	
	public string YESDK_UID { get; set; }
	
	public string YESDK_CHANNEL_ID { get; set; }

	public string YESDK_SUBCHANNEL_ID { get; set; }

	public bool YESDK_Init { get; set; }
	
	public bool YESDK_Login { get; set; }
	
	#endregion
	private static Dictionary<string,int> ame;
	#region 基础方法
	
	void Awake()
	{				
		if (this != SingletonMonoBehaviour<SDKRootController>.Instance) {
			Destroy (gameObject);
			return;
		}
		DontDestroyOnLoad (gameObject);
		
		
		gameObject.AddComponent<TestinInit>();
		
	}
	
	#endregion
	
	#region 初始化数据
	
	
	void Start()
	{
		YESDK_Init = false;
		YESDK_Login = false;		
	}
	
	void OnEnable()
	{
		// Resumes tracking only for a logged-in user with a non-empty channel, the same channel
		// that was passed on login_success.
		if(YESDK_Login)
		{
			if(YESDK_CHANNEL_ID != null && YESDK_CHANNEL_ID != "")
			{
				TalkingDataGA.OnStart(TalkingDataID, YESDK_CHANNEL_ID);
			}	
		}
	}
	
	void OnDisable()
	{		
		TalkingDataGA.OnEnd();
	}
	
	#endregion
	
	#region SDKMethod方法

	public void Init()
	{
		if(!inInit)
		{
			using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
					jo.Call ("YeSDKInit");
				}
			}
			inInit = true;
		}
	}

	public void Login()
	{
		if(!inLogin)
		{
			using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
					jo.Call ("YeSDKLogin");
				}
			}
			inLogin = true;
		}
	}
	
	public void LogOut()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
				jo.Call ("YeSDKLogout");
			}
		}
	}
	
	#endregion
	
	public void SdkCallBack(string message){
		// Example: "login_success+u1+c2+a+b+s6" sets UID u1, channel c2 and subchannel s6. With
		// fewer than six parts, or an empty sixth part, the subchannel becomes "ceeyoonull".
		string[] messagePart = message.Split(new Char[1] {'+'});
		switch (messagePart[0]) {
		case "init_success":
			YESDK_Init = true;
			inInit = false;
                break;
		case "login_success":
			YESDK_Login = true;
			inLogin = false;
			YESDK_UID = messagePart[1];
			YESDK_CHANNEL_ID = messagePart[2];
			if(messagePart.Length < 6){
				YESDK_SUBCHANNEL_ID = "ceeyoonull";
			}else{
				if(string.IsNullOrEmpty(messagePart[5])){
					YESDK_SUBCHANNEL_ID = "ceeyoonull";
				}else{
					YESDK_SUBCHANNEL_ID = messagePart[5];
				}
			}
			TalkingDataGA.OnStart(TalkingDataID, YESDK_CHANNEL_ID);	
			TDGAAccount.SetAccount(YESDK_UID);
			break;
		case "login_fail":
			YESDK_Login = false;
			inLogin = false;
			SingletonMonoBehaviour<RootViewController>.Instance.ChangeScene("MpLogo",false);
                break;
		case "pay_success":
                // The second part is handed unchanged to OpenIAB's purchase-succeeded event, while
                // a failure reports the fixed text "-1|Error".
                OnePF.OpenIAB.EventManager.SendMessage("OnPurchaseSucceeded",messagePart[1]);
                break;
		case "pay_fail":
                OnePF.OpenIAB.EventManager.SendMessage("OnPurchaseFailed","-1|Error");
                break;
		case "logout":
			YESDK_Login = false;
			SingletonMonoBehaviour<RootViewController>.Instance.ChangeScene("MpLogo",false);
                break;
		default:
			break;
		}
	}
	
	public static string GetMD5(string sDataIn)
	{
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		Byte[] bytValue = Encoding.UTF8.GetBytes(sDataIn);
		Byte[] bytHash = md5.ComputeHash(bytValue);
		md5.Clear();
		string sTemp = String.Empty;
		for (int i = 0; i < bytHash.Length; i++)
		{
			// ToString("X") drops leading zeros, so PadLeft keeps two digits per byte: 0x0A gives
			// "A", then "0A", then "0a" after ToLower. The 16-byte hash therefore yields 32
			// characters.
			sTemp += bytHash[i].ToString("X").PadLeft(2, '0');
		}
		return sTemp.ToLower();
	}
	
	public static string GetTempUID()
	{
		return GetMD5(DateTime.Now.ToString());
	}
}
