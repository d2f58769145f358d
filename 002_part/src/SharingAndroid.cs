/*
 * Calls a Java sharing plugin from Unity on Android and does nothing on other platforms.
 */
using UnityEngine;

public class SharingAndroid
{
	private static AndroidJavaObject _plugin;
	
	public SharingAndroid()
	{	
	}
	
	// Constructor, only called once for static class.
	static SharingAndroid()
	{		
		// On other platforms _plugin stays null, and ShareText repeats this platform check before
		// touching it.
		if (Application.platform != RuntimePlatform.Android)
            return;
		
	    // using disposes the class handle while keeping the instance object it returned.
	    using (var pluginClass = new AndroidJavaClass("com.bravevio.sharing.SharingUnityPlugin"))
        {
        	_plugin = pluginClass.CallStatic<AndroidJavaObject>("instance");
        }
	}
	
	public static void ShareText(string subject, string text, string title)
    {		
		if (Application.platform != RuntimePlatform.Android)
            return;
        _plugin.Call("ShareText", subject, text, title);
    }
}
