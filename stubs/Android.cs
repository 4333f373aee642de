// Stand-in for the Android device, reached by the scripts through AndroidJavaClass under the Java
// names: the player activity (its folders and the YeSDK sign-in calls, which never answer by
// themselves) and the MorningTec SDK's screenshot listener. Each SDK call prints one line.
using System;
using System.IO;
using UnityEngine;

namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static android.app.Activity currentActivity = new android.app.Activity();
	}
}

namespace android.app
{
	public class Activity
	{
		// Android creates a folder when it hands it out.
		static java.io.File Folder(string path) => new java.io.File(Directory.CreateDirectory(Application.Device(path)).FullName);

		public java.io.File getFilesDir() => Folder("data/files");
		public java.io.File getCacheDir() => Folder("data/cache");
		// EXTERNAL_STORAGE=unmounted takes the external storage away: its folders are then null.
		static bool ExternalMounted => Environment.GetEnvironmentVariable("EXTERNAL_STORAGE") != "unmounted";

		public java.io.File getExternalFilesDir(string type) => ExternalMounted ? Folder(Path.Combine("external/files", type ?? "")) : null;
		public java.io.File getExternalCacheDir() => ExternalMounted ? Folder("external/cache") : null;

		public void YeSDKInit() => Console.WriteLine("Activity.YeSDKInit()");
		public void YeSDKLogin() => Console.WriteLine("Activity.YeSDKLogin()");
		public void YeSDKLogout() => Console.WriteLine("Activity.YeSDKLogout()");
		public override string ToString() => "Activity";
	}
}

namespace java.io
{
	public class File
	{
		readonly string path;

		public File(string path) => this.path = path;

		public string getCanonicalPath() => path;
	}
}

namespace com.morningtec.mtsdk
{
	public class ScreenShootListener
	{
		// The screenshot itself belongs to the device and is not rebuilt.
		public static void doScreenShoot(android.app.Activity activity) => Console.WriteLine($"ScreenShootListener.doScreenShoot({activity})");
	}
}
