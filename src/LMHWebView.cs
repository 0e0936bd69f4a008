/*
 * Shows a web page inside the NGUI rectangle of a background sprite, and reports how it was closed
 * through one callback. On Android and iOS, ShowWebView converts the sprite's corners to screen
 * margins and creates a WebViewObject. It sends page messages to callFromBF and pumps the object's
 * OnUpdate every frame. A page message or the back button tears the view down and calls the
 * callback: with the message and false, or with an empty string and true. Other platforms only
 * show the panel.
 */
using UnityEngine;

public class LMHWebView : MonoBehaviour {
    public UIPanel                  m_UIPanel_WebView             = null;
    public UISprite                 m_Sprite_WbeViewBG            = null;
    public LMUIButtonScale          m_LMUIButtonScale_WebViewBackButton = null;

    /// <summary>
    /// True from ShowWebView until destroyWebview; read by IsShowing.
    /// </summary>
    bool                            m_bShow                       = false;
    WebViewObject                   m_webViewObject               = null;
    /// <summary>
    /// Kept from the latest ShowWebView call and invoked once per close.
    /// </summary>
    System.Action<string, bool>     m_CallBack                    = null;

    void Awake() {
        if (m_bShow == false) {
            m_UIPanel_WebView.gameObject.SetActive(false);
        }
    }

    public bool IsShowing() {
        return m_bShow;
    }

    /// <summary>
    /// Routes a hardware back press through the on-screen button, and only while that button is
    /// shown.
    /// </summary>
    public void OnBackButtonPressed() {
        if(m_LMUIButtonScale_WebViewBackButton.gameObject.activeSelf) {
            m_LMUIButtonScale_WebViewBackButton.OnClick();
        }
    }

    public void ShowWebView(string strUrl, bool bShowBackKey, System.Action<string, bool> callback) {
        m_CallBack = callback;

        m_bShow = true;

        m_UIPanel_WebView.gameObject.SetActive(true);
        m_LMUIButtonScale_WebViewBackButton.gameObject.SetActive(bShowBackKey);

        if (Application.platform == RuntimePlatform.Android     ||
            Application.platform == RuntimePlatform.IPhonePlayer) {

            // Top-left corner of the sprite, assuming a centred pivot, turned from local space
            // into world space and then into screen pixels.
            Vector3 vecWorld1  = m_Sprite_WbeViewBG.transform.TransformPoint(new Vector3(-(m_Sprite_WbeViewBG.width / 2),  (m_Sprite_WbeViewBG.height / 2), 0.0f));
            Vector3 vecScreen1 = UICamera.mainCamera.WorldToScreenPoint(vecWorld1);

            Debug.Log("vecScreen1 = " + vecScreen1.ToString());

            Vector3 vecWorld2  = m_Sprite_WbeViewBG.transform.TransformPoint(new Vector3( (m_Sprite_WbeViewBG.width / 2), -(m_Sprite_WbeViewBG.height / 2), 0.0f));
            Vector3 vecScreen2 = UICamera.mainCamera.WorldToScreenPoint(vecWorld2);

            Debug.Log("vecScreen2 = " + vecScreen2.ToString());

            Debug.Log(string.Format("ScreenWidth = {0}, ScreenHeight = {1}", Screen.width, Screen.height));

            // Adding 0.5 before the cast rounds to the nearest pixel. Screen y grows upward, so
            // the top margin is measured down from Screen.height. On 1920x1080 with corners at
            // (160, 980) and (1760, 100), the margins are left 160, right 160, top 100 and bottom
            // 100.
            int webViewL = (int)(vecScreen1.x + 0.5f);
            int webViewR = Screen.width - ((int)(vecScreen2.x + 0.5f));
            int webViewT = Screen.height - ((int)(vecScreen1.y + 0.5f));
            int webViewB = (int)(vecScreen2.y + 0.5f);

            Debug.Log(string.Format("{0} {1} {2} {3}", webViewL, webViewR, webViewT, webViewB));

            m_webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();

            // Every message from the page ends the session through callFromBF.
            m_webViewObject.Init((msg) => {
                callFromBF(msg);
            });

            m_webViewObject.SetMargins(webViewL, webViewT, webViewR, webViewB);
            m_webViewObject.LoadURL(strUrl);
            m_webViewObject.SetVisibility(true);
        }
    }

    void callFromBF(string strMsg) {
        Debug.Log(string.Format("callFromBF[{0}]", strMsg));

        // The view is destroyed before the callback runs, so the callback can call ShowWebView
        // again.
        destroyWebview();

        m_CallBack.Invoke(strMsg, false);
    }

    void OnButtonClick(GameObject sender) {
        // Only the button named Button_WebViewBack closes the view; it reports an empty message
        // with true.
        if (sender.name == "Button_WebViewBack") {
            destroyWebview();

            m_CallBack.Invoke(string.Empty, true);
        }
    }

    void destroyWebview() {
        m_bShow = false;
        m_UIPanel_WebView.gameObject.SetActive(false);

        // The WebViewObject exists only on these platforms, so only here is it destroyed.
        if (Application.platform == RuntimePlatform.Android     ||
            Application.platform == RuntimePlatform.IPhonePlayer) {

            Destroy(m_webViewObject.gameObject);
            m_webViewObject = null;
        }
    }

    void Update() {
        if (m_webViewObject != null) {
            m_webViewObject.OnUpdate();
        }
    }
}
