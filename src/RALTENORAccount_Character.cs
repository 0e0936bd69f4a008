/*
 * Fills one character card from an arca.ArcaCharacter, or shows the empty-slot view when given
 * null. Once a character is set, Update rewrites the remaining-activation labels every frame
 * through setRemainTimeLabel, so they follow the field's current value. The name, class, level,
 * server and icon are written only once, in InitializeCharacter. All displayed words come from
 * PADataManager text tables.
 */
using UnityEngine;


public class RALTENORAccount_Character : MonoBehaviour 
{

	public GameObject		m_GO_Character = null;

	public UISprite			m_UISprite_CharacterIcon		= null;
	public UILabel			m_UILabel_CharacterServer		= null;
	public UILabel			m_UILabel_CharacterName			= null;
	public UILabel			m_UILabel_CharacterDesc			= null;
	public UILabel			m_UILabel_RemainTime			= null;
	public UILabel			m_UILabel_RemainNext			= null;

	public GameObject		m_GO_NoCharacter = null;

	/// <summary>
	/// Null means the empty view is showing; Update checks it before reading any character field.
	/// </summary>
	arca.ArcaCharacter m_Character = null;
	
	public void InitializeCharacter( arca.ArcaCharacter arcaCharacter )
	{
		if( arcaCharacter == null )
		{
			m_GO_Character.SetActive(false);
			m_GO_NoCharacter.SetActive(true);

			m_Character = null;
		}
		else
		{
			m_GO_Character.SetActive(true);
			m_GO_NoCharacter.SetActive(false);

			m_Character = arcaCharacter;

			m_UILabel_CharacterName.text = m_Character.name;
			m_UILabel_CharacterDesc.text = string.Format("{0} / {1} {2}",
			                                             getClassName(m_Character.game_class),
			                                             PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "Level" ),
			                                             m_Character.level );
			m_UILabel_CharacterServer.text = getServerName( m_Character.world_id );

			// Icons are indexed two per class, one per gender; class 3 with gender 1 gives index
			// 7, and D2 pads it to sprite name field_icon_character07.
			int nCharImageidx = (int)m_Character.game_class * 2 + (int)m_Character.gender;
			m_UISprite_CharacterIcon.spriteName = string.Format("field_icon_character{0:D2}", nCharImageidx);

			setRemainTimeLabel();

		}
	}

	public void ClearResources()
	{

	}

	void Update()
	{
		if( m_Character != null )
			setRemainTimeLabel();
	}

	/// <summary>
	/// Treats activation_remain_time as seconds and shows only the largest whole unit, truncating:
	/// 90000 gives 1 day, 7200 gives 2 hours, and anything under an hour shows minutes, so 59 shows
	/// 0.
	/// </summary>
	void setRemainTimeLabel()
	{
		if( m_Character.activation_remain_timeSpecified )
		{
			long nDay = m_Character.activation_remain_time / 60 / 60 / 24;
			if( nDay > 0 )
			{
				m_UILabel_RemainTime.text = string.Format( PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "Account_RemainTime_Day" ), nDay );
			}
			else
			{
				long nHour = m_Character.activation_remain_time / 60 / 60;
				if( nHour > 0 )
				{
					m_UILabel_RemainTime.text = string.Format( PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "Account_RemainTime_Hour" ), nHour );
				}
				else
				{
					long nMinute = m_Character.activation_remain_time / 60;
					m_UILabel_RemainTime.text = string.Format( PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "Account_RemainTime_Minute" ), nMinute );
				}
			}
		}
		else
		{
			m_UILabel_RemainTime.text = string.Empty;
		}

		// The second label uses Account_Exist when the count is above zero and Account_NotExist
		// when it is zero.
		if( m_Character.additional_activation_countSpecified )
		{
			if( m_Character.additional_activation_count> 0 )
			{
				m_UILabel_RemainNext.text = PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "Account_Exist" );
			}
			else
			{
				m_UILabel_RemainNext.text = PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "Account_NotExist" );
			}
		}
		else
		{
			m_UILabel_RemainNext.text = PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, string.Empty );
		}
	}


	string getClassName( arca.ArcaCharacter.Class gameClass)
	{
		return PADataManager.Instance.GetText( PADataManager.PADataType.CommonText, "Class_" + gameClass.ToString() );
	}
	/// <summary>
	/// The key is built from world_id, so world 5 looks up Server_5 in the LocalText table.
	/// </summary>
	string getServerName( uint uiServerIdx )
	{
		return PADataManager.Instance.GetText( PADataManager.PADataType.LocalText, "Server_" + uiServerIdx.ToString() );
	}
}
