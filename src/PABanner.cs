/*
 * Downloads a JSON banner list, picks the entry whose type matches the configured target,
 * downloads its image and shows it until the player closes it or comes back from an opened link.
 * Everything runs through m_BannerStatus. The WWW coroutines and click handlers set it, and Update
 * acts on it each frame: it shows or hides the panel and fires the started and finished callbacks.
 * Update does nothing until ShowBanner is called. Each download has a three-second timeout that
 * Update counts down.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using LitJson;

public class PABanner : MonoBehaviour 
{
	public delegate void OnBannerDelegate();
	private OnBannerDelegate	m_OnBannerStartedDelegate;
	private OnBannerDelegate	m_OnBannerFinishedDelegate;
	
	private bool 				m_bShowBanner = false;
	/// <summary>
	/// Seconds left before the current download counts as failed. Each request resets it to 3, and
	/// only Update counts it down, and only while a banner has been requested.
	/// </summary>
	private float				m_fTimeOut = 0.0f;
	
	/// <summary>
	/// Update handles Fail, WaitURL, WaitTexture, LoadComplete and Finished. Show and LinkOpend
	/// keep the banner on screen until a click or a resume moves it to Finished, and None is the
	/// idle end state.
	/// </summary>
	public enum	eBannerStatus
	{
		None			= 0,
		Fail			= 1,
		WaitURL			= 2,
		WaitTexture		= 3,
		LoadComplete	= 4,
		Show			= 5,
		LinkOpend		= 6,
		Finished		= 7,
	};
	
	public string 				m_Url;
	
	private eBannerStatus 		m_BannerStatus = eBannerStatus.WaitURL;
	private string				m_strAndroidLink = string.Empty;
	private string				m_strIOSLink = string.Empty;
	private string				m_strImageUrl = string.Empty;
	
	private JsonData 			m_JsonData;
	
	/// <summary>
	/// JSON key names and the bannerType value to match. ParseBanner reads every entry through
	/// these, so they must match the server's field names.
	/// </summary>
	public string				m_StringBannerType 		= "bannerType";
	public string				m_StringTargetBannerType= "noob";
	public string				m_StringBannerImg 		= "bannerImg";
	public string				m_StringBannerAndroidLink = "bannerAndroidLink";
	public string				m_StringBannerIOSLink	= "bannerIOSLink";
	public string				m_StringActive			= "active";
	
	
	public UIPanel				m_UIPanel_Banner;
	public UITexture			m_UITexture_Banner;
	
	public int					m_BannerMaxWidth = 720;
	public int					m_BannerMaxHeight = 1084;

	void Start () 
	{
		m_OnBannerStartedDelegate = null;
		m_OnBannerFinishedDelegate = null;
		m_bShowBanner = false;
		
		m_UIPanel_Banner.gameObject.SetActive(false);
	}
	
	void StartLoadBanner()
	{
		wwwGetBanner(PAPersistent.Instance.BANNER_URL);
	}
	
	void OnApplicationPause(bool bPause)
	{
		// Coming back after OnBannerClick opened a link ends the banner. Pauses in any other state
		// are ignored.
		if(false == bPause && eBannerStatus.LinkOpend == m_BannerStatus)
		{
			m_BannerStatus = eBannerStatus.Finished;
		}
	}
	
	
	//load banner data---------------------
	void wwwGetBanner(string strUrl)
	{
		m_fTimeOut	= 3.0f;
		m_BannerStatus = eBannerStatus.WaitURL;
		WWW www = new WWW(strUrl);
		StartCoroutine(WaitForBanner(www));
	}
	
	IEnumerator WaitForBanner(WWW www)
	{
		yield return www;
		
		// If the timeout has already moved the state away from WaitURL, the late response is
		// dropped so it cannot restart the flow.
		if(eBannerStatus.WaitURL != m_BannerStatus)
		{
			(www).Dispose();
			yield break;
		}
		
		if (www.error == null)
		{
			Debug.Log("WWW ok : " + www.text);
			ParseBanner(www.text);
		} 
		else 
		{
			m_BannerStatus = eBannerStatus.Fail;
			Debug.Log("WWW error : " + www.error);
		}
		
		(www).Dispose();
	}
	
	/// <summary>
	/// Only the first entry whose type equals m_StringTargetBannerType counts. If its active value
	/// prints as "true" and its image URL was not marked through Button_NoMore, the links are
	/// stored and the image is fetched. Otherwise the banner finishes quietly. Text that is not an
	/// array leaves the state unchanged. No matching entry or a JsonException ends in Fail.
	/// </summary>
	void ParseBanner(string strText)
	{
		//html 코드가 잡혀있는 텍스트면 태그를 제거
		string strJsonText = Regex.Replace(strText, @"<.*?>", string.Empty);
		
		Debug.Log("strJsonText : " + strJsonText);
		
		//보통의 json 텍스트는 "[" 으로 시작하는데 웹접속이 잘못되면 제대로된 텍스트의 경우가 없다.
		//그럴때...
		if(false == strJsonText.StartsWith("["))
		{
			Debug.Log("ignore ParseBanner.. strText is not valid");
			return;
		}
		
		//ToObject는 Json데이터가 에러가 있으면 엉뚱짓을 한다.
		//그래서, valid한지를 try catch로 체크하면 유용게 사용가능
		try
		{
			m_JsonData = JsonMapper.ToObject( strJsonText );
			
			for(int i = 0; i < m_JsonData.Count; i++)
			{
				JsonData banner = m_JsonData[i];
				if(m_StringTargetBannerType == banner[m_StringBannerType].ToString())
				{
					Debug.Log(m_StringBannerType + " = " + banner[m_StringBannerType].ToString());
					Debug.Log(m_StringBannerImg + " = " + banner[m_StringBannerImg].ToString());
					Debug.Log(m_StringBannerAndroidLink + " = " + banner[m_StringBannerAndroidLink].ToString());
					Debug.Log(m_StringBannerIOSLink + " = " + banner[m_StringBannerIOSLink].ToString());
					Debug.Log(m_StringActive + " = " + banner[m_StringActive].ToString());
					
					if("true" == banner[m_StringActive].ToString())
					{
						m_strImageUrl = banner[m_StringBannerImg].ToString();
						
						if(false == PALocalSettings.instance.CheckDoNotShowBanner(m_strImageUrl))
						{
							m_strAndroidLink = banner[m_StringBannerAndroidLink].ToString();
							m_strIOSLink = banner[m_StringBannerIOSLink].ToString();
							wwwGetImg(m_strImageUrl);
						}
						else
						{
							m_BannerStatus = eBannerStatus.Finished;			
						}
					}
					else
					{
						m_BannerStatus = eBannerStatus.Finished;			
					}
					return;
				}
			}
		}
		catch(JsonException e)
		{
			Debug.LogError(e.ToString());
		}
		
		// Reached only when no entry matched or parsing threw, because a matching entry always
		// returns earlier.
		m_BannerStatus = eBannerStatus.Fail;
	}
	
	//load image--------------------
	void wwwGetImg(string strUrl)
	{
		m_fTimeOut	= 3.0f;
		m_BannerStatus = eBannerStatus.WaitTexture;
		WWW www = new WWW(strUrl);
		StartCoroutine(WaitForImg(www));
	}
	
	
	IEnumerator WaitForImg(WWW www)
	{
		yield return www;
		
		if(eBannerStatus.WaitTexture != m_BannerStatus)
		{
			(www).Dispose();
			yield break;
		}
		// check for errors
		if (www.error == null)
		{
			Debug.Log("WWW img ok");
			
			SetTexture(www.texture);
			
		} 
		else 
		{
			m_BannerStatus = eBannerStatus.Fail;
			Debug.Log("WWW img error : " + www.error);
		}    
		
		(www).Dispose();
	}
	
	
	/// <summary>
	/// Fits the banner inside m_BannerMaxWidth x m_BannerMaxHeight and keeps the image's ratio. A
	/// 1000x500 image (ratio 2.0, above 720/1084 ≈ 0.66) becomes 720x360, and a 500x1000 image
	/// (0.5) becomes 542x1084. Setting LoadComplete lets the next Update show the panel.
	/// </summary>
	void SetTexture(Texture2D texture)
	{
		m_BannerStatus = eBannerStatus.LoadComplete;
		
		Debug.Log("Texture Size = " + texture.width.ToString() + " x " + texture.height.ToString());
		
		m_UITexture_Banner.mainTexture = texture;
		
		//설정한 크기에 맞춰 비율대로 크기를 조정한다.
		
		float fConstRate	= (float)(m_BannerMaxWidth) / (float)(m_BannerMaxHeight);
		float fImgRate		= (float)(texture.width) / (float)(texture.height);
		
		if(fConstRate <= fImgRate)
		{
			m_UITexture_Banner.width	= m_BannerMaxWidth;
			m_UITexture_Banner.height	= (int)(m_BannerMaxWidth / fImgRate);
		}
		else
		{
			m_UITexture_Banner.height	= m_BannerMaxHeight;
			m_UITexture_Banner.width	= (int)(m_BannerMaxHeight * fImgRate);
		}

		
		// The collider is resized to the displayed size so the clickable area matches the banner.
		BoxCollider boxCol = m_UITexture_Banner.GetComponent<BoxCollider>();
		Vector3 vSize = boxCol.size;
		vSize.x = m_UITexture_Banner.width;
		vSize.y = m_UITexture_Banner.height;
		boxCol.size = vSize;
	}
	//-------------------------------
	
	
	
	public void ShowBanner(OnBannerDelegate onBannerStartedDelegate, OnBannerDelegate onBannerFinishedDelegate)
	{
		// Starts the request and arms Update. The new callbacks replace any earlier ones.
		StartLoadBanner();
		m_OnBannerStartedDelegate = onBannerStartedDelegate;
		m_OnBannerFinishedDelegate = onBannerFinishedDelegate;
		m_bShowBanner = true;
	}
	
	void Update () 
    {
		if(false == m_bShowBanner)
		{
			return;
		}
		
		switch(m_BannerStatus)
		{
			// Fail and Finished both hide the panel and report finished. Moving to None makes this
			// happen only once.
			case eBannerStatus.Fail:
				{
					m_BannerStatus						= eBannerStatus.None;
					
					m_UIPanel_Banner.gameObject.SetActive(false);
					
					if(null != m_OnBannerFinishedDelegate)
					{
						m_OnBannerFinishedDelegate();
					}
				}
				break;
			
			case eBannerStatus.WaitURL:
			case eBannerStatus.WaitTexture:
				{
					// If the timer reaches zero the request is abandoned, and the coroutine's
					// later result is thrown away by its state check.
					m_fTimeOut -= Time.deltaTime;
					
					if(m_fTimeOut <= 0.0f)
					{
						m_fTimeOut = 0.0f;
						m_BannerStatus = eBannerStatus.Fail;
					}
				}
				break;
			
			case eBannerStatus.LoadComplete:
				{
					m_BannerStatus = eBannerStatus.Show;
					
					m_UIPanel_Banner.gameObject.SetActive(true);
					
					if(null != m_OnBannerStartedDelegate)
					{
						m_OnBannerStartedDelegate();
					}
				}
				break;
				
			case eBannerStatus.Show:
				break;
				
			case eBannerStatus.Finished:
				{
					m_BannerStatus = eBannerStatus.None;
					m_UIPanel_Banner.gameObject.SetActive(false);
					
					if(null != m_OnBannerFinishedDelegate)
					{
						m_OnBannerFinishedDelegate();
					}
				}
				break;
		}
	}
	
	void OnButtonClick(GameObject sender)
	{
		// Button_NoMore also records the image URL, so later ParseBanner calls skip this same
		// banner.
		if("Button_Close" == sender.name)
		{
			m_BannerStatus = eBannerStatus.Finished;
		}
		else if("Button_NoMore" == sender.name)
		{
			PALocalSettings.instance.SetDoNotShowBanner(m_strImageUrl);
			m_BannerStatus = eBannerStatus.Finished;
		}
	}
	
	void OnBannerClick(GameObject sender)
	{
		// Platforms other than Android and iPhone also open the iOS link. LinkOpend keeps the
		// banner up until OnApplicationPause sees the app resume.
		if ( RuntimePlatform.Android == Application.platform )
		{
			Application.OpenURL(m_strAndroidLink);
		}
		else if( RuntimePlatform.IPhonePlayer == Application.platform )
		{
			Application.OpenURL(m_strIOSLink);
		}
		else
			Application.OpenURL(m_strIOSLink);
		m_BannerStatus = eBannerStatus.LinkOpend;
	}
}
