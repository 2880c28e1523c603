/*
 * Shows device information on text meshes at start: the Android SDK level, operating system,
 * model, device type and unique identifier.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour {
	
	public TextMesh t1;
	
	public TextMesh t2;
	
	public TextMesh t3;
	
	public TextMesh t4;
	
	public TextMesh t5;
	
	public TextMesh t6;
	
	// Use this for initialization
	void Start () {
		t1.GetComponent<TextMesh>().text = GetSDKLevel().ToString();
		t2.GetComponent<TextMesh>().text = SystemInfo.operatingSystem;
		t4.GetComponent<TextMesh>().text = SystemInfo.deviceModel;
		t5.GetComponent<TextMesh>().text = SystemInfo.deviceType.ToString();
		t6.GetComponent<TextMesh>().text = SystemInfo.deviceUniqueIdentifier.ToString();
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public int GetSDKLevel() {
	    // Reads the static int Build.VERSION.SDK_INT through JNI; these AndroidJNI calls are meant
	    // for Android players.
	    System.IntPtr clazz = AndroidJNI.FindClass("android.os.Build$VERSION");
	    System.IntPtr fieldID = AndroidJNI.GetStaticFieldID(clazz, "SDK_INT", "I");
	    int sdkLevel = AndroidJNI.GetStaticIntField(clazz, fieldID);
	    return sdkLevel;
	}
}
