/*
 * Fetches a notice list as XML over HTTP, parses it into category, title and URL entries, and
 * shows them as a looping ticker of two labels that scrolls upward. StartNotice begins a request,
 * and WaitForNotice passes the response to ParseNotice, which normally ends in LoadSuccess or
 * LoadFailed. Update runs a timer-based state machine on m_NoticeStatus. Fail waits 60 seconds and
 * requests again, Show holds a notice for 3 seconds, and ShowScroll eases the panel up over 1
 * second before advancing m_nCurrentShowNotice. A click opens the URL of the notice in the clicked
 * label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

using System;


public class PANotice : MonoBehaviour
{
    public string m_Url;

    public GameObject m_GO_Notices;
    public GameObject m_GO_Notice_1;
    public UILabel m_UILabel_Notice_1;
    public UILabel m_UILabel_Notice_2;

    /// <summary>
    /// XPath queries run from the document root. The success node must contain exactly "1", and
    /// each node matched by the articles path becomes one notice.
    /// </summary>
    public string m_StringSuccess = "board/success";
    public string m_StringArticles = "board/articles/article";
    /// <summary>
    /// Matched against the element names of each article's children. Children with other names are
    /// ignored, and a missing child leaves that field null.
    /// </summary>
    public string m_StringCategory = "category";
    public string m_StringTitle = "title";
    public bool m_StringTitleUseUnescapeURL = true;
    public string m_StringUrl = "url";
    public bool m_StringCategoryUseUnescapeURL = false;
    public bool m_StringUrlUseUnescapeURL = false;

    public enum eNoticeStatus
    {
        Fail = 0,           // 실패
        WaitURL = 1,        // URL를 가져오는 중
        Show = 2,           // 새로운 뉴스가 보여지기 시작한 상태
        ShowScroll = 3,     // 기존 뉴스가 올라가는 스크롤 시작
        LinkOpend = 4,      // 링크에 연결된 상태..
    };

    public class NoticeClass
    {
        public string m_strCategory;
        public string m_strTitle;
        public string m_strURL;
    }

    /// <summary>
    /// Only the Fail, Show and ShowScroll states make Update do any work, so WaitURL and LinkOpend
    /// leave the panel where it is.
    /// </summary>
    eNoticeStatus m_NoticeStatus = eNoticeStatus.WaitURL;
    List<NoticeClass> m_ListNotice = new List<NoticeClass>();

    /// <summary>
    /// Index of the notice in the upper label, or -1 while the first notice slides in from below.
    /// After the first scroll, the lower label shows the next index modulo the list size.
    /// </summary>
    int m_nCurrentShowNotice = 0;
    /// <summary>
    /// Seconds left in the current state. Update subtracts Time.deltaTime from it each frame.
    /// </summary>
    float m_fTimer = 0.0f;

    void Start()
    {
        // 90 units down is the offset used as the hidden position throughout this class.
        HideNotice();
    }

    public void StartNotice()
    {
        Debug.Log("PANotice.StartNotice()");
        // In test mode the fetch is skipped and LoadFailed runs instead. Its 60-second retry in
        // Update reaches this same branch, so the panel stays hidden.
        if(PAPersistent.Instance != null && PAPersistent.Instance.m_SingleVersionForTest == true)    // 테스트 모드에서는 뉴스 UI가 나오지 않도록
        {
            LoadFailed();
        }
        else
        {
            wwwGetBanner(PAPersistent.Instance.NOTICE_URL);
        }
    }

    void OnApplicationPause(bool bPause)
    {
    }

    void wwwGetBanner(string strUrl)     // 배너 가져오기
    {
        m_NoticeStatus = eNoticeStatus.WaitURL;

        // The status stays WaitURL, which Update ignores, until WaitForNotice has handled the
        // response.
        WWW www = new WWW(strUrl);
        StartCoroutine(WaitForNotice(www));
    }

    IEnumerator WaitForNotice(WWW www)
    {
        yield return www;
        // A null error means the download finished, but the body still has to pass the checks in
        // ParseNotice.
        if (www.error == null)
        {
            ParseNotice(www.text);
        }
        else
        {
            LoadFailed();
            Debug.Log("WWW error : " + www.error);
        }
        www.Dispose();
    }

    void LoadFailed()
    {
        m_NoticeStatus = eNoticeStatus.Fail;
        HideNotice();
        Debug.Log("PANotice.LoadFailed()");

        m_fTimer = 60.0f;               // 1분후에 다시 읽는다.
    }

    void LoadSuccess()
    {
        StartNotice(true);
    }
    
    void HideNotice()
    {
        m_GO_Notices.transform.localPosition = new Vector3(0, -90, 0);
    }

    void StartNotice(bool bFirstTime)
    {        
        // The default path puts the panel back at y 0 with the current notice on top and holds it
        // there for 3 seconds before scrolling.
        m_NoticeStatus = eNoticeStatus.Show;
        m_fTimer = 3.0f;
        m_GO_Notices.transform.localPosition = Vector3.zero;

        if (bFirstTime == true)
        {
            // On the first run, index -1 and a zero timer send the next Update straight to
            // ShowScroll. Because the index is negative, ShowScroll slides the panel from -90 up
            // to 0, so notice 0 rises into view.
            m_nCurrentShowNotice = -1;
            m_fTimer = 0.0f;

            m_GO_Notices.transform.localPosition = new Vector3(0, -90, 0);
            m_UILabel_Notice_1.text = GetNoticeTextForUILabel(0);
            m_UILabel_Notice_2.text = string.Empty;
        }
        else
        {
            m_UILabel_Notice_1.text = GetNoticeTextForUILabel(m_nCurrentShowNotice);          
            // With 3 notices, index 2 shows notice 2 above and (2+1)%3 = 0 below, so the list
            // wraps. With one notice, both labels show that notice.
            m_UILabel_Notice_2.text = GetNoticeTextForUILabel((m_nCurrentShowNotice + 1) % m_ListNotice.Count);
        }
    }

    void StartScroll()
    {
        m_NoticeStatus = eNoticeStatus.ShowScroll;
        m_fTimer = 1.0f;
    }

    
    void Update()
    {
        switch (m_NoticeStatus)
        {
            case eNoticeStatus.Fail:            // 실패
                {
                    m_fTimer -= Time.deltaTime;
                    if (m_fTimer <= 0)
                    {
                        m_fTimer = 0;
                        StartNotice();      // 다시 받기..
                    }
                }
                break;

            case eNoticeStatus.Show:            // 새로운 뉴스가 보여지기 시작한 상태
                {
                    m_fTimer -= Time.deltaTime;
                    if (m_fTimer <= 0)
                    {
                        m_fTimer = 0;
                        StartScroll();
                    }
                } 
                break;

            case eNoticeStatus.ShowScroll:      // 기존 뉴스가 올라가는 스크롤 시작
                {
                    m_fTimer -= Time.deltaTime;
                    if(m_fTimer <= 0)
                    {
                        m_fTimer = 0;
                    }

                    // Ease-out curve from 0 to 1 over the 1-second scroll. A timer of 1.0 gives
                    // sin(0) = 0, 0.5 gives sin(pi/4) ≈ 0.71, and 0 gives 1. Clamping the timer
                    // first makes the last frame land exactly on 1.
                    float fOneMinusPowOne_DeltaTime = Mathf.Sin((1 - m_fTimer) * Mathf.PI / 2.0f);

                    if (m_nCurrentShowNotice >= 0)
                    {
                        // The normal scroll moves the panel from 0 to 90. StartNotice(false) then
                        // resets it to 0 with the labels shifted by one, so the notice that was in
                        // the lower label now sits in the upper one.
                        m_GO_Notices.transform.localPosition = new Vector3(0, fOneMinusPowOne_DeltaTime * 90, 0);
                    }
                    else
                    {
                        m_GO_Notices.transform.localPosition = new Vector3(0, fOneMinusPowOne_DeltaTime * 90 - 90, 0);
                    }

                    if (m_fTimer <= 0)
                    {
                        // The index goes from -1 to 0 after the first slide-in, then walks 0, 1,
                        // ..., Count-1 and wraps.
                        m_nCurrentShowNotice = (m_nCurrentShowNotice + 1) % m_ListNotice.Count;
                        StartNotice(false);
                    }

                } 
                break;

            case eNoticeStatus.LinkOpend:       // 링크에 연결된 상태..
                break;
        }


    }

    string GetNoticeTextForUILabel(int nNoticeIdx)
    {
        // Wraps the bracketed category in NGUI colour markup, where [rrggbb] starts a colour and
        // [-] ends it. The title that follows keeps the label's own colour.
        return "[ff2020][" + m_ListNotice[nNoticeIdx].m_strCategory + "][-] " + m_ListNotice[nNoticeIdx].m_strTitle;
    }

    void OnButtonClick(GameObject sender)
    {
        if (sender.name == "Button_Notice_1")
        {
            // Ignored while the index is still -1, during the first slide-in.
            if (m_nCurrentShowNotice >= 0)
            {
                LinkToNotice(m_nCurrentShowNotice);
            }
        }
        else if(sender.name == "Button_Notice_2")
        {
            if (m_nCurrentShowNotice + 1 >= 0)
            {
                // During the first slide-in the index is -1, so this opens notice 0. Otherwise it
                // opens the notice shown in the lower label.
                LinkToNotice((m_nCurrentShowNotice + 1) % m_ListNotice.Count);
            }
        }
    }

    void LinkToNotice(int nNoticeIdx)
    {
        Application.OpenURL(m_ListNotice[nNoticeIdx].m_strURL);
    }

    void ParseNotice(string strText)
    {
        // A response that does not begin with an XML declaration returns here without calling
        // LoadFailed or LoadSuccess, which leaves the status at WaitURL.
        if(strText.StartsWith("<?xml") == false)
        {
            Debug.Log("ignore ParseNotice.. strText is not xml");
            return;
        }

        try
        {
            XmlDocument xd = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the response are not
            // fetched.
            xd.XmlResolver = null;
            xd.InnerXml = strText;

            XmlNode node_success = xd.SelectSingleNode(m_StringSuccess);
            if (node_success == null)
            {
                LoadFailed();
                return;
            }
            // A missing success node and any value other than "1" both call LoadFailed and return,
            // which skips the count check at the end.
            if (node_success.InnerText != "1")
            {
                LoadFailed();
                return;
            }

            XmlNodeList xnlArticle = xd.SelectNodes(m_StringArticles);
            foreach (XmlNode node in xnlArticle)
            {
                XmlElement xe = node as XmlElement;

                NoticeClass noticeData = new NoticeClass();

                foreach (XmlNode xe2 in xe.ChildNodes)
                {
                    if (xe2.Name == m_StringCategory)
                    {
                        if(m_StringCategoryUseUnescapeURL == true)
                            noticeData.m_strCategory = WWW.UnEscapeURL(xe2.InnerText);
                        else
                            noticeData.m_strCategory = xe2.InnerText;
                    }
                    else if (xe2.Name == m_StringTitle)
                    {
                        if(m_StringTitleUseUnescapeURL == true)
                            noticeData.m_strTitle = WWW.UnEscapeURL(xe2.InnerText);
                        else
                            noticeData.m_strTitle = xe2.InnerText;
                    }
                    else if (xe2.Name == m_StringUrl)
                    {
                        if (m_StringUrlUseUnescapeURL == true)
                            noticeData.m_strURL = WWW.UnEscapeURL(xe2.InnerText);
                        else
                            noticeData.m_strURL = xe2.InnerText;
                    }
                }

                // Entries are appended without clearing the list, so entries from earlier
                // successful parses remain.
                m_ListNotice.Add(noticeData);
            }
        } 
        catch(XmlException xe)
        {
            Debug.LogError(xe.ToString());
        }
        
        // An empty list counts as failure even when success is "1", so the 60-second retry
        // applies.
        if (m_ListNotice.Count <= 0)
        {
            LoadFailed();
        }
        else
        {
            LoadSuccess();
        }
    }
}
