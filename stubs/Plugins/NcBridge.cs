// Stand-in for the mobile-platform SDK's Unity bridge: the base of the SDK wrappers and the sign-in
// wrapper. Every call goes to the Java side through AndroidJavaObject; the sign-in service itself is
// not part of the stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseNcObject : MonoBehaviour
{
    public abstract AndroidJavaObject GetAndroidJavaObject();

    protected void CallJavaMethod(string method, object[] args)
    {
        GetAndroidJavaObject().Call(method, args);
    }

    protected T CallJavaMethod<T>(string method)
    {
        return GetAndroidJavaObject().Call<T>(method);
    }

    /// <summary>A java.util.HashMap with the entries, or null for null.</summary>
    protected AndroidJavaObject DictionaryToStringMap(Dictionary<string, string> dict)
    {
        if (dict == null) return null;
        AndroidJavaObject map = new AndroidJavaObject("java.util.HashMap");
        foreach (KeyValuePair<string, string> kv in dict) map.Call("put", kv.Key, kv.Value);
        return map;
    }

    protected AndroidJavaObject DictionaryToLongMap(Dictionary<string, long> dict)
    {
        if (dict == null) return null;
        AndroidJavaObject map = new AndroidJavaObject("java.util.HashMap");
        foreach (KeyValuePair<string, long> kv in dict) map.Call("put", kv.Key, kv.Value);
        return map;
    }
}

/// <summary>Sign-in with a token. The Java side answers by sending OnTokenLogin(resultJson) to the
/// object named in the call, which passes it to delegateOnTokenLogin.</summary>
public class NcAuth : BaseNcObject
{
    static NcAuth s_instance;

    public static NcAuth instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType(typeof(NcAuth)) as NcAuth;
                if (s_instance == null) s_instance = new GameObject("NcAuth").AddComponent<NcAuth>();
            }
            return s_instance;
        }
    }

    public Action<string> delegateOnTokenLogin;

    public override AndroidJavaObject GetAndroidJavaObject()
    {
        AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        return new AndroidJavaObject("NcAuthUnity", activity);
    }

    public void tokenLogin(string objName, string authnToken)
    {
        CallJavaMethod("tokenLogin", new object[] { objName, authnToken });
    }

    public void logout(string objName)
    {
        CallJavaMethod("logout", new object[] { objName });
    }

    public void OnTokenLogin(string resultJson)
    {
        if (delegateOnTokenLogin != null) delegateOnTokenLogin(resultJson);
    }
}
