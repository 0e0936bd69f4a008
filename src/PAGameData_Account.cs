/*
 * Holds one account's state: login session fields, grade and crystal, an inventory and a skill set
 * it forwards calls to, and its characters. After InitCharacters the character list has at least
 * one entry, because an empty server list is replaced by a tour-mode character. The index-based
 * accessors rely on that. GetTam builds the displayed tam from stored, pending and per-character
 * amounts, and eases toward changes over one unit of summed frame time. Timer calls from the
 * manager fan out to every character.
 */
using System;
using System.Collections.Generic;

using arca;
using LitJson;
using UnityEngine;

public class PAGameData_Account
{
	private List<PAGameData_Character> m_listCharacters = new List<PAGameData_Character>();
	private PAGameData_Inventory m_AccountInventory = new PAGameData_Inventory();
	private RALTENORGameData_Skill m_AccountSkill = new RALTENORGameData_Skill();
	
	private bool m_bCharacterLoaded = false;
	/// <summary>
	/// Arca ID of the last selected character; 0 when cleared.
	/// </summary>
	private ulong m_ulLasSelectedCharacterID = 0;

	//탐으로 이루어진 어카운트재화
	private ulong m_uiTam = 0;
	/// <summary>
	/// The value GetTam last returned. Zero is treated as "nothing shown yet", so the first real
	/// value appears without easing.
	/// </summary>
	private ulong m_uiDisplayTam = 0;
	/// <summary>
	/// Tam added locally since the last SetTam, which resets it to 0.
	/// </summary>
	private ulong m_uiAdditionalTam = 0;
	private bool m_bInterp_Tam = false;
	/// <summary>
	/// Easing progress from 0 to 1, advanced by Time.deltaTime on each GetTam call.
	/// </summary>
	private float m_fInterpTime_Tam = 0.0f;
	private ulong m_uiInterp_Start_Tam = 0;
	private ulong m_uiInterp_End_Tam = 0;

	/// <summary>
	/// Caller's callback from LearnSkill, kept until the ack arrives. A second LearnSkill before
	/// that replaces it.
	/// </summary>
	private PANetwork_2_Skill.OnLearnSkillDelegate m_OnLearnSkillComplete;

	public PAGameData_Account()
	{
		ServerType = 0;
		// Placeholder grade used before the server sends one, so AccountGrade is never null on a
		// new account.
		ArcaAccountGrade noGrade = new ArcaAccountGrade();
		noGrade.grade = 4294967295;
		noGrade.exp = 0;
		noGrade.exp_for_next_grade = 1;
		noGrade.max_mana_point = 800000;

		Debug.Log("making new AccountGrade for new account");
		AccountGrade = noGrade;

        // The inventory is initialized here so forwarding calls can use it right away.
        m_AccountInventory.InitInventory();
	}

	public string Session{ get; set;}
	public string SessionSecret{ get; set;}
	public string ExpireAt {get;set;}
	public string UserId{ get; set;}
	public int UserCenter{ get; set;}
	public string UserName{ get; set;}
	public string PortalName{ get; set;}
	public string Status{ get; set;}
	public int ServerType { get; set;}
	public bool GuestLogin {get;set;}

	public bool GcmRegistered {get; private set;}
	public string GcmRegisteredDeviceToken {get; private set;}

	public ArcaAccountGrade AccountGrade { get; private set; }
	public ulong AccountCrystal { get; private set;}

	public PAGameData_Inventory AccountInventory{ get{return m_AccountInventory;}}

	public RALTENORGameData_Skill AccountSkill{ get{return m_AccountSkill;}}
	
    public void SetAccountGrade(ArcaAccountGrade accountGrade)
    {
	    if (accountGrade != null)
	    {
		    // Compared before assignment so a change can be detected. The level is reported only
		    // when the grade number changes and the SDK is initialized.
		    if (IsAccountGradeChange(accountGrade) && PANetwork.Instance.GetInitMobSdkNetwork().IsInitialized())
		    {
				NcLogger.instance.setUserLevel((int) accountGrade.grade);
			    Debug.Log("NcLogger.instance.setUserLevel("+(int) accountGrade.grade + ")\n");
		    }
		    
		    AccountGrade = accountGrade;

		    Debug.Log("AccountGrade.grade = " + AccountGrade.grade);
		    Debug.Log("AccountGrade.exp = " + AccountGrade.exp);
		    Debug.Log("AccountGrade.exp_for_next_grade = " + AccountGrade.exp_for_next_grade);
		    Debug.Log("AccountGrade.max_mana_point = " + AccountGrade.max_mana_point);
	    }
	    else
	    {
		    // A null grade is logged and ignored, leaving the previous grade in place.
		    Debug.LogError("accountGrade = null");
	    }

    }

	/// <summary>
	/// False when either grade is null. Only the grade number is compared; exp changes do not
	/// count.
	/// </summary>
	private bool IsAccountGradeChange(ArcaAccountGrade accountGrade)
	{
		if (AccountGrade == null)
		{
			return false;
		}
		
		if (accountGrade == null)
		{
			return false;
		}

		if (AccountGrade.grade != accountGrade.grade){
			return true;
		}
		
		return false;
	}

	public void SetAccountCrystal(ulong ulCrystal)
	{
		AccountCrystal = ulCrystal;
	}
	
	public bool IsCharacterListLoaded()
	{
		return m_bCharacterLoaded;
	}

	 /// <summary>
	 /// Replaces the whole list. Each character gets its owner reference before InitCharacter runs
	 /// and is also registered with the local settings.
	 /// </summary>
	 public void InitCharacters( List<ArcaCharacter> arcaCharacters)
    {
        Debug.Log(UserName + " InitCharacters : " + arcaCharacters.Count);
		
		m_listCharacters.Clear();
		
		foreach (ArcaCharacter arcaCharacter in arcaCharacters)
		{
			PAGameData_Character newCharacter = new PAGameData_Character();
			newCharacter.m_OwnerAccount = this;
			newCharacter.InitCharacter(arcaCharacter);
			m_listCharacters.Add(newCharacter);
			PALocalSettings.instance.SetArcaCharacter(arcaCharacter);
		}
		
		if( m_listCharacters.Count == 0 )
		{
			// 캐릭터가 없을 경우 투어모드캐릭터를 넣어준다
			
			PAGameData_Character newCharacter = new PAGameData_Character();
			newCharacter.m_OwnerAccount = this;
			newCharacter.InitTourCharacter();
			m_listCharacters.Add(newCharacter);
		}
		
		m_bCharacterLoaded = true;
	}
	
	 public void SetGcmRegistered(bool bRegistered, string strDeviceToken)
	 {
		 this.GcmRegistered = bRegistered;
	 
		 if( GcmRegistered )
		 {
	 		// When registration succeeded without a token, it falls back to the push service's
	 		// current device token.
	 		if( strDeviceToken == null || strDeviceToken.Length == 0 )
	 		{
		 		this.GcmRegisteredDeviceToken = PAGCM.Instance.DeviceToken;
		 	}
		 	else
		 	{
		 		this.GcmRegisteredDeviceToken = strDeviceToken;
		 	}
		 }
		 else
		 {
		 	this.GcmRegisteredDeviceToken = string.Empty;
		 }
	 }
	
	public int GetCharacterCount()
	{
		return m_listCharacters.Count;
	}
	
	public int GetCharacterCountExceptTour()
	{
		int nCount = 0;
		for (int i = 0 ; i < m_listCharacters.Count ; i++ )
		{
			if( !m_listCharacters[ i ].IsTourCharacter ) { ++nCount; }
		}
		
		return nCount;
	}
	
	/// <summary>
	/// A tour character in the first slot is what InitCharacters inserts for an empty server list,
	/// so it marks an account with no real characters.
	/// </summary>
	public bool IsGhostUser()
	{
		if( m_listCharacters.Count > 0 && m_listCharacters[ 0 ].IsTourCharacter )
		{
			return true;
		}
		
		return false;
	}
	
	public PAGameData_Character GetCharacter(int nIdx)
	{
		return m_listCharacters[nIdx];
	}
	
	public PAGameData_Character GetCharacterByID(ulong uiID)
	{
		// Returns the first character with that Arca ID, or null when none matches.
		return m_listCharacters.Find(obj => obj.arcaCharacter.arca_character_id == uiID);
	}
	
	public void SetHuntingInfos(List<HuntingInfo> listHuntingInfo, bool bSetDisplayHuntingPoint)
	{
		// A count mismatch is only logged. Matching below is by character ID, so entries without a
		// matching character are skipped.
		if( listHuntingInfo.Count != m_listCharacters.Count )
		{
			Debug.Log(string.Format("SetHuntingInfos...    listHuntingInfo.Count({0}) != m_listCharacters.Count({1})", 
				listHuntingInfo.Count, m_listCharacters.Count));
		}
		
		// An empty list guarantees at least one character, so the [0] accesses below cannot fail.
		if( listHuntingInfo.Count == 0 )
		{
			if( m_listCharacters.Count == 0 )
			{
				PAGameData_Character newCharacter = new PAGameData_Character();
				newCharacter.m_OwnerAccount = this;
				newCharacter.InitTourCharacter();
				m_listCharacters.Add(newCharacter);
			}
			
			if( m_listCharacters[0].IsTourCharacter )
			{
				m_listCharacters[0].SetHuntingInfoForTourMode();
			}
			if( bSetDisplayHuntingPoint )
			{
				m_listCharacters[0].ResetDisplayHuntingPoint();
			}
			return;
		}

        foreach (HuntingInfo huntingInfo in listHuntingInfo)
        {
            PAGameData_Character character = GetCharacterByID(huntingInfo.arca_character_id);
            if (character != null)
            {
                character.SetHuntingInfo(huntingInfo);
                // The flag chooses between snapping the displayed hunting point and adjusting it
                // gradually.
                if (bSetDisplayHuntingPoint)
                {
                    character.ResetDisplayHuntingPoint();
                }
                else
                {
                    character.AdjustDisplayHuntingPoint();
                }
            }
        }
	}
	
	public void SetTam( ulong uiTam )
	{
		Debug.Log("SetTam : " + uiTam);
		m_uiTam = uiTam;
		
		//탐을 받은걸로 업데이트 됬으니 어디턴 additionalTam으은 제외시켜주자
		m_uiAdditionalTam = 0;
	}
	
	public void AddAdditionalAccountTam(ulong ulTam)
	{
		m_uiAdditionalTam += ulTam;
	}
	
	/// <summary>
	/// Each call advances any active easing by Time.deltaTime. For example, start 100, end 300 and
	/// progress 0.25 give 150. Easing ends once progress reaches 1. While easing, new totals are
	/// ignored until it finishes.
	/// </summary>
	public ulong GetTam()
	{
		if( m_bInterp_Tam )
		{
			m_fInterpTime_Tam += Time.deltaTime;
			if( m_fInterpTime_Tam >= 1.0f )
			{
				m_fInterpTime_Tam = 1.0f;
				m_bInterp_Tam = false;
			}

			// The subtraction is done in float, so a falling value gives a negative offset instead
			// of wrapping around as unsigned subtraction would.
			float fOffset = (float)m_uiInterp_End_Tam - m_uiInterp_Start_Tam;

			m_uiDisplayTam = (ulong)((float)m_uiInterp_Start_Tam + (m_fInterpTime_Tam * fOffset) );
			
			return m_uiDisplayTam;
		}
		
		// Target total: stored plus pending plus 10000 per unit of each non-tour character's
		// DisplayAdditionalTam. For example, 50000 + 0 + 3 × 10000 = 80000.
		ulong uiNewTam = m_uiTam + m_uiAdditionalTam;

		foreach( PAGameData_Character character in m_listCharacters)
		{
            if( !character.IsTourCharacter )
            {
                uiNewTam += (character.DisplayAdditionalTam) * 10000;
            }
		}

		// 값차이가 나면 interp시켜준다...
		if( uiNewTam != m_uiDisplayTam )
		{
			if(m_uiDisplayTam == 0)
			{
				m_uiDisplayTam = uiNewTam;
			}
			else
			{
				// Starts easing from the displayed value. This call still returns the old value,
				// and later calls move toward uiNewTam.
				m_bInterp_Tam = true;
				m_fInterpTime_Tam = 0.0f;
				m_uiInterp_Start_Tam = m_uiDisplayTam;
				m_uiInterp_End_Tam = uiNewTam;
			}
		}
		
		return m_uiDisplayTam;
	}
	
	
	public void SetInventoryInfo(InventoryInfo inventoryInfo)
	{
		m_AccountInventory.SetInventoryInfo(inventoryInfo);
	}
	public void SetSkillInfoList(List<SkillInfo> skillInfoList)
	{
		m_AccountSkill.SetSkillInfoList(skillInfoList);
	}
	
	public void ChangeSkillInfo(SkillInfo skillInfo)
	{
		m_AccountSkill.ChangeSkillInfo(skillInfo);
	}
	public void OnSkillSlotLoaded(List<SkillSet> listSkillSet)
	{
		m_AccountSkill.OnSkillSlotLoaded(listSkillSet);
	}
	
	public List<RALTENORGameData_Skill.cSkillGroup> GetSkillGroups()
	{
		return m_AccountSkill.ListSkillGroups;
	}
	
	public RALTENORGameData_Skill.cSkillGroup GetSkillGroupBySkillId(uint skillId)
	{
		foreach (RALTENORGameData_Skill.cSkillGroup skillGroup in m_AccountSkill.ListSkillGroups)
		{
			if (skillGroup.m_arcaSkillInfo.skill_id == skillId)
			{
				return skillGroup;
			}
		}
		
		return null;
	}
	
	public void LearnSkill(uint uiSkillID, ARCACLIENT_LEARN_SKILL_REQ_PACKET.eCurrencyType currencyType, PANetwork_2_Skill.OnLearnSkillDelegate completeDelegate)
	{
		m_OnLearnSkillComplete = completeDelegate;
		
		// The network reply goes to onLearnSkillComplete, which invokes the stored callback.
		PANetwork.Instance.GetSkillNetwork().DoRequestLearnSkill(uiSkillID, currencyType, onLearnSkillComplete);
	}
	
	public RALTENORGameData_Skill.cSkillGroup GetSkillSlot(int nSkillSet, int nSkillSlot)
	{
		return m_AccountSkill.GetSkillSlot(nSkillSet, nSkillSlot);
	}
	
	public void ChangeSkillSlot(int nSkillSet, int nSkillSlot, uint uiSkillGroupID)
	{
		m_AccountSkill.ChangeSkillSlot(nSkillSet, nSkillSlot, uiSkillGroupID);
	}
	
	public void SaveChangedSkillSlot()
	{
		m_AccountSkill.SaveChangedSkillSlot();
	}
	
	/// <summary>
	/// On success the skill info is updated before the caller's callback runs, so the callback sees
	/// the learned skill. The stored callback is then cleared either way.
	/// </summary>
	private void onLearnSkillComplete(ARCACLIENT_LEARN_SKILL_ACK_PACKET ackPacket)
	{
		if(ackPacket.result == ARCACLIENT_LEARN_SKILL_ACK_PACKET.eResultCode.SUCCESS )
		{
			m_AccountSkill.ChangeSkillInfo(ackPacket.skill_info);
		}
		
		if( m_OnLearnSkillComplete != null )
		{
			m_OnLearnSkillComplete(ackPacket);
		}
		m_OnLearnSkillComplete = null;
	}

	public void MyTick()
	{

		foreach( PAGameData_Character character in m_listCharacters)
		{
			character.MyTick();
		}
	
	}
	
	public void ElapsedSeconds(int nElapsedSeconds)
	{
		foreach(PAGameData_Character character in m_listCharacters)
		{
			character.ElapsedSeconds(nElapsedSeconds);
		}
	}
	
	
	public bool HaveExpiredCharacter()
	{
		foreach (PAGameData_Character character in m_listCharacters)
		{
			if (character.IsExpiredCharacter())
			{
				return true;
			}
		}
		
		return false;
	}
	/// <summary>
	/// An index at or past the end clears the selection to 0.
	/// </summary>
	public void SetLastSelectedCharIdx(int nIdx)
	{
		if( nIdx < m_listCharacters.Count )
		{
			m_ulLasSelectedCharacterID = m_listCharacters[nIdx].arcaCharacter.arca_character_id;
		}
		else
		{
			m_ulLasSelectedCharacterID = 0;
		}
	}
	
	public void SetLastSelectedCharacter_ArcaID(string strID)
	{
		// On parse failure TryParse leaves 0, and the selection falls back to the first
		// character's ID.
		if( !ulong.TryParse(strID, out m_ulLasSelectedCharacterID ) )
		{
			SetLastSelectedCharIdx(0);
		}
	}
	
	public int GetLastSelectedCharacterIdx()
	{
		// An unmatched ID, including a cleared 0, resets the selection to the first character.
		// This relies on the list being non-empty.
		int nIdx = m_listCharacters.FindIndex(obj => obj.arcaCharacter.arca_character_id == m_ulLasSelectedCharacterID);
		if( nIdx < 0 )
		{
			m_ulLasSelectedCharacterID = m_listCharacters[ 0 ].arcaCharacter.arca_character_id;
			nIdx = 0;
		}
		return nIdx;
	}
	public PAGameData_Character GetLastSelectedCharacter()
	{
		return m_listCharacters[GetLastSelectedCharacterIdx()];
	}
	public ulong GetLastSelectedCharacter_ArcaID()
	{
		return m_ulLasSelectedCharacterID;
	}
	
	/// <summary>
	/// Returns 0 until characters are loaded. Tour characters are skipped, and the result is the
	/// largest recharge time among the rest.
	/// </summary>
	public uint GetLongestManaRechargeTime()
	{
		uint longestTime = 0;
		uint tempTime = 0;
		if( m_bCharacterLoaded )
		{
			for( int i = 0 ; i < m_listCharacters.Count ; ++i )
			{
				if( !m_listCharacters[i].IsTourCharacter )
				{
					tempTime = m_listCharacters[i].GetLongestManaRechargeTime();
					if( tempTime > longestTime )
					{
						longestTime = tempTime;
					}
				}
			}
		}
		return longestTime;
	}	
}
