/*
 * Drives the scripts through Program.Run as the start would, comparing everything written to
 * standard output with the text each job should print, then checks singleton fields and engine
 * state. xUnit builds a new instance for each test, so the constructor gives each test a freshly
 * built first scene. Output is taken from descriptor 1 itself rather than only from Console. One
 * test also changes static state through reflection and an environment variable, and puts both
 * back in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// One test a job, each through the scene that the start builds. The tests share the engine's one
// scene, so they stay in one class and run one at a time.
public class JobTests
{
	/// <summary>
	/// dup returns a new descriptor for the same file, and dup2 makes the second descriptor refer
	/// to the first one's file; both need a platform with a loadable C library named libc.
	/// </summary>
	[DllImport("libc")] static extern int dup(int fd);
	[DllImport("libc")] static extern int dup2(int fd, int fd2);

	/// <summary>
	/// The cached instance from an earlier test has been destroyed, so it compares equal to null,
	/// and Instance looks the live controller up again.
	/// </summary>
	static SDKRootController Sdk => SingletonMonoBehaviour<SDKRootController>.Instance;
	static MTSDKController Mt => SingletonMonoBehaviour<MTSDKController>.Instance;

	public JobTests()
	{
		// Destroy ignores the kept flag, so objects kept across scene loads go too; each pass
		// takes one object out of the scene, so the loop ends once no component is left.
		for (Component c; (c = (Component)Object.FindObjectOfType(typeof(Component))) != null;) Object.Destroy(c.gameObject);
		Program.BuildScene();
	}

	// Feeds the lines to the start and returns what was printed, the native plug-in's lines too.
	static string Run(params string[] lines)
	{
		var file = Path.GetTempFileName();
		var stdout = dup(1);
		// Descriptor 1 now points at the temp file and holds its own reference to it, so disposing
		// the handle right after leaves the redirection in place.
		using (var handle = File.OpenHandle(file, FileMode.Open, FileAccess.Write)) dup2((int)handle.DangerousGetHandle(), 1);
		var console = Console.Out;
		// Managed lines are written through descriptor 1, so they reach the same file as lines
		// printed natively; AutoFlush keeps them from staying in a buffer when the file is read.
		using (var writer = new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true })
		{
			Console.SetOut(writer);
			Program.Run(new StringReader(string.Join("\n", lines)));
		}
		Console.SetOut(console);
		// Standard output is restored before the file is read and deleted.
		dup2(stdout, 1);
		var printed = File.ReadAllText(file);
		File.Delete(file);
		return printed;
	}

	[Fact]
	public void ChangeSceneLoadsTheSceneAndTheControllersStay()
	{
		// The bad first line only prints an error, and the loop goes on to the next line.
		var printed = Run("NoSuchType Foo", "RootViewController ChangeScene MpTitle false", "RootViewController ChangeScene MpMenu true");
		Assert.StartsWith("error: NoSuchType Foo", printed);
		Assert.EndsWith("\nApplication.LoadLevel(MpTitle)\nApplication.LoadLevelAdditive(MpMenu)\n", printed);
		Assert.Equal("MpMenu", Application.loadedLevelName);
		// The non-additive load destroys every object that is not kept, so all five must sit on
		// kept objects.
		foreach (var type in new[] { typeof(RootViewController), typeof(SDKRootController), typeof(MTSDKController), typeof(MtScreenShoot), typeof(TestinInit) })
			Assert.NotNull(Object.FindObjectOfType(type));
	}

	[Fact]
	public void FirstControllersKeepThemselvesAndLaterCopiesDestroyThemselves()
	{
		Assert.Same(Sdk.gameObject, ((Component)Object.FindObjectOfType(typeof(TestinInit))).gameObject);
		var sdk = Sdk;
		// The copy's Awake destroys it, so only Unity-style == shows it as null; Assert.Null would
		// see a non-null reference.
		Assert.True(new GameObject("copy").AddComponent<SDKRootController>() == null);
		Assert.True(new GameObject("copy").AddComponent<MTSDKController>() == null);
		Assert.True(new GameObject("copy").AddComponent<RootViewController>() == null);
		Assert.Same(sdk, Sdk);
	}

	[Fact]
	public void InitWaitsForItsCallback()
	{
		// The second Init prints nothing while the first is still waiting. YESDK_Init reads False
		// until init_success arrives and True afterwards, and only then does Init reach the SDK
		// again.
		Assert.Equal("Activity.YeSDKInit()\n= False\n= True\nActivity.YeSDKInit()\n", Run("SDKRootController Init", "SDKRootController Init",
			"SDKRootController YESDK_Init", "SDKRootController SdkCallBack init_success", "SDKRootController YESDK_Init", "SDKRootController Init"));
	}

	[Fact]
	public void LoginCallbacksSetTheAccountOrGoBackToTheLogo()
	{
		// Fields are separated by '+': here u123 is the uid and c77 the channel. With no sixth
		// field, the subchannel keeps ceeyoonull, while the six-field line below sets it to sub9.
		Assert.Equal("Activity.YeSDKLogin()\nTalkingDataGA.OnStart(YOUR_TALKINGDATA_APP_ID, c77)\nTDGAAccount.SetAccount(u123)\n",
			Run("SDKRootController Login", "SDKRootController Login", "SDKRootController SdkCallBack login_success+u123+c77"));
		Assert.True(Sdk.YESDK_Login);
		Assert.Equal(("u123", "c77", "ceeyoonull"), (Sdk.YESDK_UID, Sdk.YESDK_CHANNEL_ID, Sdk.YESDK_SUBCHANNEL_ID));
		Run("SDKRootController SdkCallBack login_success+u456+c88+x+y+sub9");
		Assert.Equal("sub9", Sdk.YESDK_SUBCHANNEL_ID);
		// A failed login goes back to MpLogo and clears the flag, so Login calls the SDK again.
		Assert.Equal("Application.LoadLevel(MpLogo)\nActivity.YeSDKLogin()\n", Run("SDKRootController SdkCallBack login_fail", "SDKRootController Login"));
		Assert.False(Sdk.YESDK_Login);
	}

	[Fact]
	public void LogoutClearsTheLogin()
	{
		Run("SDKRootController SdkCallBack login_success+u1+c1");
		Assert.Equal("Activity.YeSDKLogout()\nApplication.LoadLevel(MpLogo)\n", Run("SDKRootController LogOut", "SDKRootController SdkCallBack logout"));
		Assert.False(Sdk.YESDK_Login);
	}

	[Fact]
	public void PaymentCallbacksReachTheBillingEventManager()
	{
		// An unknown callback name prints nothing.
		Assert.Equal("OpenIABEventManager.OnPurchaseSucceeded(order42)\nOpenIABEventManager.OnPurchaseFailed(-1|Error)\n",
			Run("SDKRootController SdkCallBack pay_success+order42", "SDKRootController SdkCallBack pay_fail", "SDKRootController SdkCallBack something_else"));
	}

	[Fact]
	public void AnalyticsSessionRestartsOnlyAfterALogin()
	{
		// The text false is converted to a bool, so the enabled setter sends OnDisable and
		// OnEnable. Before any login, re-enabling starts no session; after login_success with
		// channel c77, it starts one on c77.
		Assert.Equal("TalkingDataGA.OnEnd()\n", Run("SDKRootController enabled false", "SDKRootController enabled true"));
		Run("SDKRootController SdkCallBack login_success+u1+c77");
		Assert.Equal("TalkingDataGA.OnEnd()\nTalkingDataGA.OnStart(YOUR_TALKINGDATA_APP_ID, c77)\n", Run("SDKRootController enabled false", "SDKRootController enabled true"));
	}

	[Fact]
	public void Md5AndTempUidAreLowercaseHex()
	{
		// This is the MD5 of "abc" written as lowercase hex.
		Assert.Equal("= 900150983cd24fb0d6963f7d28e17f72\n", Run("SDKRootController GetMD5 abc"));
		Assert.Matches("^= [0-9a-f]{32}\n$", Run("SDKRootController GetTempUID"));
	}

	[Fact]
	public void MorningTecCallsReachTheNativePlugin()
	{
		Assert.Equal("_PlatformInit()\n_Show()\n_Logout()\n_SetFloatButtonVisable()\n",
			Run("MTSDKController InitSDK", "MTSDKController ShowSDK", "MTSDKController LogoutSDK", "MTSDKController SetFloatButtonVisable"));
		// Only the argument 1 shows the SDK, and the init flag is still true after 0.
		Assert.Equal("_Show()\n", Run("MTSDKController MTSdkOnIntial 1", "MTSDKController MTSdkOnIntial 0"));
		Assert.True(Mt.MTSDK_Init);
	}

	[Fact]
	public void MorningTecLoginAndLogoutCallbacks()
	{
		Assert.Equal("TDGAAccount.SetAccount(m-uid-1)\n", Run("MTSDKController MTSdkOnLogin m-uid-1"));
		Assert.Equal((true, "m-uid-1", "1414"), (Mt.MTSDK_Login, Mt.MTSDK_UID, Mt.MTSDK_CHANNEL_ID));
		Assert.Equal("Application.LoadLevel(MpLogo)\n_Show()\n", Run("MTSDKController MTSdkOnLogout bye"));
		// After a logout neither the login flag nor the logout flag stays set.
		Assert.False(Mt.MTSDK_Login || Mt.MTSDK_Logout);
	}

	[Fact]
	public void ScreenShootReachesTheListenerAfterASceneLoadToo()
	{
		// The listener is still reached after a non-additive load, so its object is kept.
		Assert.Equal("ScreenShootListener.doScreenShoot(Activity)\nApplication.LoadLevel(MpTitle)\nScreenShootListener.doScreenShoot(Activity)\n",
			Run("MtScreenShoot doScreenShoot now", "RootViewController ChangeScene MpTitle false", "MtScreenShoot doScreenShoot now"));
	}

	[Fact]
	public void ApplicationPathGivesTheDeviceFolders()
	{
		var device = Path.Combine(AppContext.BaseDirectory, "device/");
		Assert.Equal($"= {device}data/files\n= {device}data/cache\n= {device}external/files\n= {device}external/cache\n= {device}base.apk\n" +
			$"= {device}external/files\n= {device}external/cache\n= jar:file://{device}base.apk!/assets\n",
			Run("ApplicationPath filesDir", "ApplicationPath cacheDir", "ApplicationPath externalFilesDir", "ApplicationPath externalCacheDir",
				"ApplicationPath dataPath", "ApplicationPath persistentDataPath", "ApplicationPath temporaryCachePath", "ApplicationPath streamingAssetsPath"));

		// Without external storage its paths are null and the internal ones still stand.
		var cached = typeof(ApplicationPath).GetField("_cached", BindingFlags.NonPublic | BindingFlags.Static);
		// Clearing _cached makes ApplicationPath read the folders again, and the finally block
		// clears it once more so later tests see mounted storage.
		cached.SetValue(null, false);
		Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", "unmounted");
		try
		{
			// A null path prints as nothing after "= ".
			Assert.Equal($"= \n= \n= {device}data/files\n= {device}data/cache\n",
				Run("ApplicationPath externalCacheDir", "ApplicationPath externalFilesDir", "ApplicationPath filesDir", "ApplicationPath cacheDir"));
		}
		finally
		{
			Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", null);
			cached.SetValue(null, false);
		}
	}

	[Fact]
	public void PersistentPathPreferInternalFallsBackOnlyToAFileThatIsNotInternal()
	{
		// A fresh name keeps files from earlier runs out of the result. With neither file present
		// the internal path wins; with only the external file present it is used; with both
		// present the internal path wins again.
		var path = "/" + Guid.NewGuid();
		Assert.Equal(ApplicationPath.filesDir + path, ApplicationPath.PersistentPathPreferInternal(path));
		File.WriteAllText(Application.persistentDataPath + path, "");
		Assert.Equal(Application.persistentDataPath + path, ApplicationPath.PersistentPathPreferInternal(path));
		File.WriteAllText(ApplicationPath.filesDir + path, "");
		Assert.Equal(ApplicationPath.filesDir + path, ApplicationPath.PersistentPathPreferInternal(path));
	}

	[Fact]
	public void DecryptGivesBackWhatEncryptGave()
	{
		// The inputs cover several blocks, non-ASCII text and the empty string.
		foreach (var text in new[] { "hello world", string.Concat(Enumerable.Repeat("several blocks ", 9)), "人魚データ ✓", "" })
			Assert.Equal(text, DCrypt.Decrypt(DCrypt.Encrypt(text)));
	}

	/// <summary>
	/// Two Button attributes on one method compile only if ButtonAttribute allows multiple uses.
	/// </summary>
	[Button("Reset", "Reset all", 1, "two")]
	[Button("Save", "Save")]
	static void TwoButtons() { }

	[Fact]
	public void AMethodCarriesSeveralButtonsInOrder()
	{
		var buttons = typeof(JobTests).GetMethod(nameof(TwoButtons), BindingFlags.NonPublic | BindingFlags.Static).GetCustomAttributes<ButtonAttribute>().ToArray();
		Assert.Equal(new[] { "Reset", "Save" }, buttons.Select(b => b.Function));
		Assert.Equal(new[] { "Reset all", "Save" }, buttons.Select(b => b.Name));
		// The arguments after the first two end up in Parameters, and with none given it is empty.
		Assert.Equal(new object[] { 1, "two" }, buttons[0].Parameters);
		Assert.Empty(buttons[1].Parameters);
	}
}
