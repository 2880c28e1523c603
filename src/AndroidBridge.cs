/*
 * Calls static methods on a Java plugin class through Unity's Android JNI wrappers, each time
 * fetching the current activity from UnityPlayer and passing it as the sole argument.
 */
using UnityEngine;

public class AndroidBridge {

	public static void sendInformation(){
		AndroidJavaClass javaPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = javaPlayer.GetStatic<AndroidJavaObject>("currentActivity");

		AndroidJavaClass javaBridge = new AndroidJavaClass("com.velnonex.unityplugin.Bridge");
		// The Java method's string result is not kept.
		javaBridge.CallStatic<string>("run", currentActivity);
	}
	public static string getDeviceID(){
		AndroidJavaClass javaPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = javaPlayer.GetStatic<AndroidJavaObject>("currentActivity");

		AndroidJavaClass javaBridge = new AndroidJavaClass("com.velnonex.unityplugin.Bridge");
		// Only works on Android, where these Java classes exist.
		return javaBridge.CallStatic<string>("getDeviceID", currentActivity);
	}
}
