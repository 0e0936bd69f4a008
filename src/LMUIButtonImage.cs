/*
 * Shows normal, pressed and disabled looks on a list of sprite and widget targets, and on click
 * sends a message to another object and plays a UI sound. Start records each target's current
 * sprite and color as its normal state and fills unset pressed or disabled values with that same
 * state. EnableButton, DisableButton and OnPress call Start first if it has not yet run, so they
 * work even before Unity starts the component. DisableButton also turns off the BoxCollider, and
 * EnableButton turns it back on.
 */
using System;
using UnityEngine;

[AddComponentMenu("ProjectArca/UI/Button Image")]
public class LMUIButtonImage : MonoBehaviour
{
	[Serializable]
	public class cImageTarget
	{
		public UISprite					m_UISpriteTarget;
		[HideInInspector]
		public string					m_SpriteNormal;
		public string					m_SpriteDown;
		public string					m_SpriteDisable;
	}

	[Serializable]
	public class cColorTarget
	{
		public UIWidget					m_UIWidgetTarget;
		[HideInInspector]
		public Color					m_ColorNormal;
		public Color					m_ColorDown;
		public Color					m_ColorDisable;
	}

	public cImageTarget[]				m_ImageTargets;
	public cColorTarget[]				m_ColorTargets;
	public GameObject					m_ButtonMessageTarget;
	public string						m_OnClickFunctionName = "OnButtonClick";
    public PASoundManager.eUiSound      m_PlayUiSound;
	bool								mStarted = false;
	bool								m_bEnabled = true;
	
	void Start()
	{
		if (!mStarted)
		{
			mStarted = true;
	
			m_bEnabled = true;
	
			foreach (cImageTarget imageTarget in m_ImageTargets)
			{
				imageTarget.m_SpriteNormal = imageTarget.m_UISpriteTarget.spriteName;
	
				// A null or empty pressed sprite falls back to the current sprite, so pressing
				// shows no sprite change for that target.
				if (imageTarget.m_SpriteDown == null || imageTarget.m_SpriteDown == string.Empty)
					imageTarget.m_SpriteDown = imageTarget.m_UISpriteTarget.spriteName;
	
				if (imageTarget.m_SpriteDisable == null || imageTarget.m_SpriteDisable == string.Empty)
					imageTarget.m_SpriteDisable = imageTarget.m_UISpriteTarget.spriteName;
			}
	
			foreach (cColorTarget colorTarget in m_ColorTargets)
			{
				colorTarget.m_ColorNormal = colorTarget.m_UIWidgetTarget.color;
	
				// An all-zero color (the serialized default) counts as unset, so a fully
				// transparent black pressed color is replaced by the widget's current color.
				if (colorTarget.m_ColorDown.a == 0f && colorTarget.m_ColorDown.r == 0f && colorTarget.m_ColorDown.g == 0f && colorTarget.m_ColorDown.b == 0f)
					colorTarget.m_ColorDown = colorTarget.m_UIWidgetTarget.color;
	
				if (colorTarget.m_ColorDisable.a == 0f && colorTarget.m_ColorDisable.r == 0f && colorTarget.m_ColorDisable.g == 0f && colorTarget.m_ColorDisable.b == 0f)
					colorTarget.m_ColorDisable = colorTarget.m_UIWidgetTarget.color;
			}
		}
	}

	/// <summary>
	/// Reads and sets any Collider on this object, separately from m_bEnabled and the visuals; the
	/// setter does nothing when there is no collider.
	/// </summary>
	public bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return (col && col.enabled);
		}
		set
		{
			Collider col = GetComponent<Collider>();
	
			if (!col)
				return;
	
			if (col.enabled != value)
				col.enabled = value;
		}
	}

	public bool IsButtonDisabled()
	{
		// Reflects only the last EnableButton or DisableButton call.
		return (m_bEnabled == false);
	}

	public void EnableButton ()
	{
		if (!mStarted)
			Start();
	
		m_bEnabled = true;
	
		foreach (cImageTarget imageTarget in m_ImageTargets)
			imageTarget.m_UISpriteTarget.spriteName = imageTarget.m_SpriteNormal;
	
		foreach (cColorTarget colorTarget in m_ColorTargets)
			colorTarget.m_UIWidgetTarget.color = colorTarget.m_ColorNormal;
	
		GetComponent<BoxCollider>().enabled = true;
	}
	
	public void DisableButton ()
	{
		if (!mStarted)
			Start();
	
		m_bEnabled = false;
	
		foreach (cImageTarget imageTarget in m_ImageTargets)
			imageTarget.m_UISpriteTarget.spriteName = imageTarget.m_SpriteDisable;
	
		foreach (cColorTarget colorTarget in m_ColorTargets)
			colorTarget.m_UIWidgetTarget.color = colorTarget.m_ColorDisable;
	
		GetComponent<BoxCollider>().enabled = false;
	}

    void PlayClickSound()
    {
        // With None, a click sends its message but plays no sound.
        if (m_PlayUiSound == PASoundManager.eUiSound.None)
            return;

        PASoundManager.Instance.PlayUiSound(m_PlayUiSound);
    }

	void OnPress(bool isPressed)
	{
		// Checks the component's enabled flag, not m_bEnabled.
		if (!enabled)
			return;
	
		if (!mStarted)
			Start();
	
		if (isPressed)
		{
			foreach (cImageTarget imageTarget in m_ImageTargets)
				imageTarget.m_UISpriteTarget.spriteName = imageTarget.m_SpriteDown;
	
			foreach (cColorTarget colorTarget in m_ColorTargets)
				colorTarget.m_UIWidgetTarget.color = colorTarget.m_ColorDown;
		}
		else
		{
			foreach (cImageTarget imageTarget in m_ImageTargets)
				imageTarget.m_UISpriteTarget.spriteName = imageTarget.m_SpriteNormal;
	
			foreach (cColorTarget colorTarget in m_ColorTargets)
				colorTarget.m_UIWidgetTarget.color = colorTarget.m_ColorNormal;
		}
	}

	public void OnClick()
	{
		if (!enabled)
			return;
	
		if (m_ButtonMessageTarget != null)
			m_ButtonMessageTarget.SendMessage(m_OnClickFunctionName, this.gameObject, SendMessageOptions.DontRequireReceiver);
	
		PlayClickSound();
	}
}
