// Stand-in for the web-view plug-in's component. There is no embedded browser: LoadURL opens the
// page through Application.OpenURL, so no view is laid out or shown and no page sends messages.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public void Init(Action<string> cb) { }

    public void SetMargins(int left, int top, int right, int bottom) { }

    public void LoadURL(string url)
    {
        Application.OpenURL(url);
    }

    public void SetVisibility(bool visible) { }

    public void OnUpdate() { }
}
