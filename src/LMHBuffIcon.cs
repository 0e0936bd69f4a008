/*
 * Drives one buff icon sprite through a small timed state machine: an optional hidden delay, a
 * shrinking fade-in, a steady shown state, and a growing fade-out after which the icon reports
 * itself to its manager and destroys its own GameObject. Each state change resets the shared timer
 * and applies that state's visuals at once through onTick(0), and Update then advances the active
 * state by the frame's delta time.
 */
using UnityEngine;

public class LMHBuffIcon : MonoBehaviour
{
	public enum eBuffIconType
	{
		None,
		Passive,
		Buff,
		Debuff,
	}

	public RALTENORBuffIconManager			m_BuffIconManage = null;
	public UISprite						m_UISprite_BuffIcon = null;

	public eBuffIconType				BuffIconType { get; private set; }
	public NorvoNix.eCondition		ConditionType { get; private set; }

	public enum eState
	{
		None,
		AppearDelay,
		Appear,
		Buff,
		Disappear,
	}
	private eState						m_State = eState.None;
	/// <summary>
	/// Counts down the remaining delay in AppearDelay, and counts up from 0 to 1 as fade progress
	/// in Appear and Disappear.
	/// </summary>
	private float						m_fTime = 0.0f;

	//=====================================================================================================

	public string GetBuffIconSpriteName( eBuffIconType iconType, NorvoNix.eCondition conditionType )
	{
		// Also records the icon and condition types on the properties. Passive icons use the
		// "PassiveBuff_" prefix and every other type uses "Buff_", so Passive with MaxHP gives
		// "PassiveBuff_MaxHP". The name is returned only when the atlas holds a sprite by that
		// name; otherwise the result is string.Empty.
		BuffIconType = iconType;
		ConditionType = conditionType;

		string strSpriteName;

		if( BuffIconType == eBuffIconType.Passive )
		{
			strSpriteName = "PassiveBuff_";
		}
		else
		{
			strSpriteName = "Buff_";
		}
		strSpriteName += ConditionType.ToString();

		if( m_UISprite_BuffIcon.atlas.spriteList.Find( ( UISpriteData obj ) => { return obj.name == strSpriteName; } ) != null )
		{
			return strSpriteName;
		}
		return string.Empty;
	}

	public void InitBuffIcon( eBuffIconType iconType, NorvoNix.eCondition conditionType, float fAppearDelay )
	{
		string strSpriteName = GetBuffIconSpriteName( iconType, conditionType );
		m_UISprite_BuffIcon.spriteName = strSpriteName;

		m_State = eState.AppearDelay;
		m_fTime = fAppearDelay;
		// A delay of zero or less switches to Appear within this same call, because this tick
		// finds the countdown already finished.
		onTick( 0.0f );
	}

	public void ResetBuffIcon()
	{
		changeState( eState.Appear );
	}

	public void DisappearBuffIcon()
	{
		changeState( eState.Disappear );
	}

	//=====================================================================================================

	private void changeState( eState newState )
	{
		m_State = newState;
		m_fTime = 0.0f;
		onTick( 0.0f );
	}

	private void Update()
	{
		onTick( Time.deltaTime );
	}

	private void onTick( float fTime )
	{
		switch( m_State )
		{
		case eState.AppearDelay:
			m_fTime -= fTime;
			if( m_fTime <= 0.0f )
			{
				changeState( eState.Appear );
				break;
			}
			m_UISprite_BuffIcon.alpha = 0.0f;
			break;

		case eState.Appear:
			// At five units per second each fade lasts 0.2 s. Scale falls from 4 at progress 0 to
			// 3 at progress 0.5 while alpha rises; on reaching 1 the Buff state snaps to scale 1
			// and full alpha.
			m_fTime += fTime * 5.0f;
			if( m_fTime >= 1.0f )
			{
				changeState( eState.Buff );
				break;
			}
			m_UISprite_BuffIcon.transform.localScale = Vector3.one * ( 2.0f - m_fTime ) * 2.0f;
			m_UISprite_BuffIcon.alpha = m_fTime;
			break;

		case eState.Buff:
			m_UISprite_BuffIcon.transform.localScale = Vector3.one;
			m_UISprite_BuffIcon.alpha = 1.0f;
			break;

		case eState.Disappear:
			m_fTime += fTime * 5.0f;
			if( m_fTime >= 1.0f )
			{
				// The manager is told before Destroy, which Unity carries out at the end of the
				// frame.
				m_BuffIconManage.OnBuffIconRemoved( this );
				Object.Destroy( gameObject );
				break;
			}
			// Scale grows from 2 toward 4 while alpha falls from 1 to 0.
			m_UISprite_BuffIcon.transform.localScale = Vector3.one * ( m_fTime + 1.0f ) * 2.0f;
			m_UISprite_BuffIcon.alpha = 1.0f - m_fTime;
			break;
		}
	}
}
