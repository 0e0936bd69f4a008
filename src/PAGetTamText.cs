/*
 * Shows a floating "+N" built from digit sprites, replays its position and alpha tweens, and
 * destroys itself in OnTweenFinished. Start hides the object only if Show has not already run.
 */
using UnityEngine;

public class PAGetTamText : MonoBehaviour 
{
	public UISprite[] m_UISprite_GetTam;
	public TweenPosition m_TweenPosition_GetTam;
	public TweenAlpha m_TweenAlpha_GetTam;
	
	private bool m_bStarted = false;
	
	void Start()
	{
		if(false == m_bStarted)
		{
			gameObject.SetActive(false);
		}
	}
	
	public void Show(int nValue)
	{
		m_bStarted = true;
		gameObject.SetActive(true);
		
		m_TweenPosition_GetTam.ResetToBeginning();
		m_TweenPosition_GetTam.PlayForward();
		
		m_TweenAlpha_GetTam.ResetToBeginning();
		m_TweenAlpha_GetTam.PlayForward();
		
		string str = string.Format("+{0}", nValue);
		
		int nStrLen = str.Length;
		
		
		// Sprites fill from the right. For 25 the text is "+25", so sprite 0 gets Tam_5, sprite 1
		// Tam_2 and sprite 2 Tam_+. Each later sprite's local x is minus the previous sprite's
		// width, and unused sprites get alpha 0.
		for(int i = 0; i < m_UISprite_GetTam.Length; i++)
		{
			if(i < nStrLen)
			{
				m_UISprite_GetTam[i].alpha = 1f;
				m_UISprite_GetTam[i].spriteName = "Tam_" + str.Substring(nStrLen-i-1, 1);
				m_UISprite_GetTam[i].MakePixelPerfect();
				if(i > 0)
				{
					Vector3 pos = Vector3.zero;
					pos.x = -m_UISprite_GetTam[i-1].width;
					m_UISprite_GetTam[i].transform.localPosition = pos;
				}
			}
			else
			{
				m_UISprite_GetTam[i].alpha = 0f;
			}
		}
	}
	
	public void OnTweenFinished()
	{
		Destroy(gameObject);
	}
}
