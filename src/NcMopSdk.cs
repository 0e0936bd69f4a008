/*
 * Unity-side singleton that forwards setup and query calls to an Android Java wrapper built around
 * the current activity. Setters pass their arguments through CallJavaMethod from the base class,
 * and getters use its generic form to read a typed return value. initialize takes the app id,
 * signature and version.
 */
using UnityEngine;
using System.Collections.Generic;


public class NcMopSdk : BaseNcObject
{
	private static NcMopSdk s_instance;

	static public NcMopSdk instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType(typeof (NcMopSdk)) as NcMopSdk;
				if (s_instance == null)
				{
					GameObject go = new GameObject("NcMopSdk");
					s_instance = go.AddComponent<NcMopSdk>();
				}
			}
			
			return s_instance;
		}
	}

	// Use this for initialization
	void Start ()
	{
	
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	public override AndroidJavaObject GetAndroidJavaObject()
	{
		// Same pattern as the logger: each call constructs a fresh wrapper bound to the running
		// activity.
		AndroidJavaClass jcUnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject joActivity = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

		AndroidJavaObject m_androidJavaObject = new AndroidJavaObject("com.ncsoft.android.mop.unity.NcMopSdkUnity", joActivity);

		return m_androidJavaObject;
	}

	public void initialize(string appId, string appSignature, string appVersion)
	{
		// Logs id and version to the Unity console but leaves the signature out of the message.
		Debug.Log ("initialize : " + appId + " / " + appVersion);
		CallJavaMethod ("initialize", new object[]{appId, appSignature, appVersion});
	}

	public bool getInitialized()
	{
		// The typed overload returns the Java method's result converted to bool.
		return CallJavaMethod<bool> ("getInitialized");
	}
	
	
	public void setEnableLog(bool isShow)
	{
		CallJavaMethod ("setEnableLog", new object[]{isShow} );
	}

	public void setAddress(Dictionary<string, string> address)
	{
		CallJavaMethod ("setAddress", new object[]{ DictionaryToStringMap(address) } );
	}

	public string getSdkVersion()
	{
		return CallJavaMethod<string>("getSdkVersion");
	}

	public void setAppVersion(string appVersion)
	{
		CallJavaMethod("setAppVersion", new object[]{appVersion});
	}

	public string getAppVersion()
	{
		return CallJavaMethod<string>("getAppVersion");
	}

	public string getAppSignature()
	{
		return CallJavaMethod<string> ("getAppSignature");
	}

}
