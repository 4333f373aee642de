/*
 * Exposes the app's Android storage folders and Unity's own path settings as static properties.
 * The four Android folder paths are fetched together through JNI from the current activity on the
 * first read of any of them. They are then kept in static fields for the rest of the run, while
 * the Unity paths are read live on each access. PersistentPathPreferInternal builds on both to
 * choose between the internal files folder and Unity's persistent folder.
 */
using UnityEngine;

public static class ApplicationPath {
	private static string _filesDir, _cacheDir, _externalFilesDir, _externalCacheDir;
	/// <summary>
	/// Set before the JNI calls in cache, so the fetch runs at most once per run.
	/// </summary>
	private static bool _cached = false;

	public static string filesDir {
		get {
			cache();
			return _filesDir;
		}
	}

	public static string cacheDir {
		get {
			cache();
			return _cacheDir;
		}
	}

	public static string externalFilesDir {
		get {
			cache();
			return _externalFilesDir;
		}
	}

	public static string externalCacheDir {
		get {
			cache();
			return _externalCacheDir;
		}
	}

	public static string dataPath {
		get {
			return Application.dataPath;
		}
	}

	/// full path without ending "/"
	public static string persistentDataPath {
		get {
			return Application.persistentDataPath;
		}
	}

	/// full path without ending "/"
	public static string temporaryCachePath {
		get {
			return Application.temporaryCachePath;
		}
	}

	/// full path without ending "/"
	public static string streamingAssetsPath {
		get {
			return Application.streamingAssetsPath;
		}
	}

	/// <summary>
	/// The path is appended without a separator, so it should start with one. The internal folder
	/// wins when the item exists there or exists in neither place. Example: "/save.dat" with both
	/// copies missing gives filesDir + "/save.dat", and with only the Unity copy present it gives
	/// persistentDataPath + "/save.dat".
	/// </summary>
	public static string PersistentPathPreferInternal(string path) {
		if (string.IsNullOrEmpty(filesDir))
		{
			return Application.persistentDataPath + path;
		}
		var internalPath = filesDir + path;
		var unityPath = Application.persistentDataPath + path;
		if (System.IO.File.Exists(internalPath) || System.IO.Directory.Exists(internalPath) ||
			(!System.IO.File.Exists(unityPath) && !System.IO.Directory.Exists(unityPath)))
		{
			return internalPath;
		}
		return unityPath;
	}

	private static void cache() {
		if (_cached) {
			return;
		}
		_cached = true;
		using(AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				using(AndroidJavaObject io = jo.Call<AndroidJavaObject> ("getFilesDir")) {
					_filesDir = io.Call<string> ("getCanonicalPath");
				}
				using(AndroidJavaObject io = jo.Call<AndroidJavaObject> ("getCacheDir")) {
					_cacheDir = io.Call<string> ("getCanonicalPath");
				}
				// Null selects the root external files directory rather than a typed subfolder.
				// When external storage is unavailable the external folders are null, and so are their paths.
				using(AndroidJavaObject io = jo.Call<AndroidJavaObject> ("getExternalFilesDir", (object)null)) {
					_externalFilesDir = io == null ? null : io.Call<string> ("getCanonicalPath");
				}
				using(AndroidJavaObject io = jo.Call<AndroidJavaObject> ("getExternalCacheDir")) {
					_externalCacheDir = io == null ? null : io.Call<string> ("getCanonicalPath");
				}
			}
		}
	}
}
