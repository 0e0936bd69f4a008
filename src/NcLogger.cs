/*
 * Forwards analytics log calls from Unity to an Android Java wrapper. The singleton is found in
 * the scene or created on first use, GetAndroidJavaObject builds the Java object around the
 * current activity, and each public method hands a method name and argument array to
 * CallJavaMethod from the base class. Short overloads fill omitted parameters with null and call
 * the fullest overload, so each log kind reaches Java from one place.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


public class NcLogger : BaseNcObject
{
	/// <summary>
	/// Set lazily by instance; because a destroyed Unity object compares equal to null, the getter
	/// looks it up or recreates it again after destruction.
	/// </summary>
	private static NcLogger s_instance;

	static public NcLogger instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType(typeof (NcLogger)) as NcLogger;
				if (s_instance == null)
				{
					GameObject go = new GameObject("NcLogger");
					s_instance = go.AddComponent<NcLogger>();
				}
			}
			
			return s_instance;
		}
	}

	public override AndroidJavaObject GetAndroidJavaObject()
	{
		// Reads UnityPlayer's static currentActivity and passes it to the wrapper's constructor; a
		// new Java object is built on every call.
		AndroidJavaClass jcUnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject joActivity = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

		AndroidJavaObject m_androidJavaObject = new AndroidJavaObject("com.ncsoft.android.mop.unity.NcLoggerUnity", joActivity);

		return m_androidJavaObject;
	}



	// Use this for initialization
	void Start ()
	{
	
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Flattens the dictionary into key=value lines in enumeration order, e.g. {hp:5, mp:3} gives
	/// "hp=5\nmp=3\n", and copies the text into unmanaged memory the caller must release with
	/// Marshal.FreeHGlobal; null gives IntPtr.Zero, while an empty dictionary still allocates an
	/// empty string.
	/// </summary>
	private IntPtr longDictionaryToString(Dictionary<string, long> userData)
	{
		if (userData == null) 
		{
			return IntPtr.Zero;
		}

		string dataStr = string.Empty;
		foreach (KeyValuePair<string, long> keyValue in userData) 
		{
			dataStr += keyValue.Key + "=" + keyValue.Value.ToString () + "\n";
		}
		return Marshal.StringToHGlobalAuto (dataStr);
	}

	public void setUserId(string userId)
	{
		CallJavaMethod ("setUserId", new object[]{userId});
	}

	public void setReferrer(string referrer)
	{
		CallJavaMethod ("setReferrer", new object[]{referrer});
	}

	public void setStore(string store)
	{
		CallJavaMethod ("setStore", new object[]{store});
	}

	public void setUserLevel(int userLevel)
	{
		CallJavaMethod ("setUserLevel", new object[]{userLevel});
	}


	public void setUserGroup(string userGroup1, string userGroup2)
	{
		CallJavaMethod ("setUserGroup", new object[]{userGroup1, userGroup2 });
	}

	public void sendInstallLog()
	{
		sendInstallLog (null, null);
	}


	/// <summary>
	/// Both dictionaries go through the base class map helpers; the parameterless overload passes
	/// null for each.
	/// </summary>
	public void sendInstallLog(Dictionary<string, string> userData1, Dictionary<string, long> userData2)
	{
		CallJavaMethod ("sendInstallLog", 
		                new object[]{DictionaryToStringMap(userData1), DictionaryToLongMap(userData2)} );

	}

	public void sendStartLog()
	{
		sendStartLog (null, null);
	}

	public void sendStartLog(Dictionary<string, string> userData1, Dictionary<string, long> userData2)
	{
		CallJavaMethod ("sendStartLog", 
		                new object[]{DictionaryToStringMap(userData1), DictionaryToLongMap(userData2)} );
		
	}

	public void sendEndLog()
	{
		sendEndLog (null, null);
	}

	public void sendEndLog(Dictionary<string, string> userData1, Dictionary<string, long> userData2)
	{

		CallJavaMethod ("sendEndLog", 
		                new object[]{DictionaryToStringMap(userData1), DictionaryToLongMap(userData2)} );

	}

	public void sendPurchaseLog(string goodsName, string goodsId, double price, string currencyCode)
	{
		sendPurchaseLog (goodsName, goodsId, price, currencyCode, null, null);
	}

	public void sendPurchaseLog(string goodsName, string goodsId, double price, string currencyCode, Dictionary<string, string> userData1, Dictionary<string, long> userData2)
	{
		// Array order must match the Java method's parameters: name, id, price, currency, then the
		// two user data maps.
		CallJavaMethod ("sendPurchaseLog", 
		                new object[]{goodsName, goodsId, price, currencyCode, DictionaryToStringMap(userData1), DictionaryToLongMap(userData2)} );
		
	}

	public void sendCustomLog(string name, string category)
	{
		sendCustomLog (name, category, null, null, null, null, null);
	}

	public void sendCustomLog(string name, string category, string param1, string param2)
	{
		sendCustomLog (name, category, param1, param2, null, null, null);
	}

	public void sendCustomLog(string name, string category, string param1, string param2, Dictionary<string, long> values)
	{
		sendCustomLog (name, category, param1, param2, values, null,null);
	}

	/// <summary>
	/// Every shorter sendCustomLog overload ends here with null for what it omits; values and
	/// userData2 use the long map helper, userData1 the string one.
	/// </summary>
	public void sendCustomLog(string name, string category, string param1, string param2, Dictionary<string, long> values, Dictionary<string, string> userData1, Dictionary<string, long> userData2)
	{
		
		CallJavaMethod ("sendCustomLog", 
		                new object[]{name, category, param1, param2, DictionaryToLongMap(values), DictionaryToStringMap(userData1), DictionaryToLongMap(userData2)} );

	}


		
}
