/*
 * Reads the running Android app's version name through a chain of JNI calls. It gets the current
 * Unity activity, then its application context, then the package manager, and then the package
 * info for the app's own package name.
 */
using UnityEngine;

public class BundleVersionPlugin
{
	public BundleVersionPlugin ()
	{
	}
	public static string GetVersionName (){
		var playerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		var appContext = playerClass.GetStatic<AndroidJavaObject> ("currentActivity").Call<AndroidJavaObject> ("getApplicationContext");
		var pm = appContext.Call<AndroidJavaObject> ("getPackageManager");
		// Flags value 0 asks for the basic package info, which already includes versionName.
		var pkgInfo = pm.Call<AndroidJavaObject> ("getPackageInfo", appContext.Call<string> ("getPackageName"), 0);
		return pkgInfo.Get<string> ("versionName");
	}
}
