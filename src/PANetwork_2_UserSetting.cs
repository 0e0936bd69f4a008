/*
 * Loads the user's settings from the server, keeps them as a single cached UserSetting, and saves
 * edited versions of that object back. A load ack stores the received setting, replaces a null
 * setting with a new one and adds three empty skill sets when none arrived, then hands the object
 * to the load delegate. Each save method changes only its own fields on the cached object and
 * sends the whole object. The save ack just calls the stored save delegate. A load must complete
 * before any save, because the save methods use m_UserSetting directly.
 */
using UnityEngine;
using arca;
using System.Collections.Generic;

public class PANetwork_2_UserSetting : PANetworkSub
{
	public delegate void OnLoadUserSettingDelegate(arca.UserSetting userSetting);
	public delegate void OnSaveUserSettingDelegate();
	
	// Send packet
	ARCACLIENT_USER_SETTING_REQ_PACKET m_SendPacket_ARCACLIENT_USER_SETTING_REQ_PACKET;
	
	// Recv packet
    ARCACLIENT_USER_SETTING_ACK_PACKET m_RecvPacket_ARCACLIENT_USER_SETTING_ACK_PACKET;
	
	// Send packet
	ARCACLIENT_SAVE_USER_SETTING_REQ_PACKET m_SendPacket_ARCACLIENT_SAVE_USER_SETTING_REQ_PACKET;

	// local data
	OnLoadUserSettingDelegate m_OnLoadUserSettingDelegate;
	/// <summary>
	/// All four save methods share this single slot, so a later save request replaces the delegate
	/// of an earlier one that is still pending.
	/// </summary>
	OnSaveUserSettingDelegate m_OnSaveUserSettingDelegate;
	

	/// <summary>
	/// This is null until the first load ack arrives. After that, the same instance is passed to
	/// the load delegate and edited in place by every save method, so a caller holding it sees
	/// those edits.
	/// </summary>
	arca.UserSetting m_UserSetting;
	
	public PANetwork_2_UserSetting()
	{
		m_OnLoadUserSettingDelegate = null;
		m_OnSaveUserSettingDelegate = null;
		m_UserSetting = null;
	}
	
	// abstract
	public override void ProcessPackets(LMPacket packet)
	{
		switch ((PAProtocols)packet.Command)
		{
            case PAProtocols.ARCACLIENT_USER_SETTING_ACK:
                RecvLoadUserSettingAck(packet);
                break;
            case PAProtocols.ARCACLIENT_SAVE_USER_SETTING_ACK:
                RecvSaveUserSettingAck(packet);
                break;
		}
	}
	public override void Disconnected()
	{
	}
	public void DoRequestLoadUserSetting(OnLoadUserSettingDelegate onLoadUserSettingDelegate)
	{
		m_OnLoadUserSettingDelegate = onLoadUserSettingDelegate;
		
		m_SendPacket_ARCACLIENT_USER_SETTING_REQ_PACKET = new ARCACLIENT_USER_SETTING_REQ_PACKET();
		m_SendPacket_ARCACLIENT_USER_SETTING_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		
		PANetwork.Instance.SendPacket(LMPacket.Factory((ushort)PAProtocols.ARCACLIENT_USER_SETTING_REQ, m_SendPacket_ARCACLIENT_USER_SETTING_REQ_PACKET));
	}
	void RecvLoadUserSettingAck(LMPacket packet)
	{
		PAGlobalUI.Instance.HideNetworkIndicator();
		m_RecvPacket_ARCACLIENT_USER_SETTING_ACK_PACKET = packet.Data as ARCACLIENT_USER_SETTING_ACK_PACKET;
		// Only user_setting is taken from the ack, and a null one becomes a fresh UserSetting
		// below.
		m_UserSetting = m_RecvPacket_ARCACLIENT_USER_SETTING_ACK_PACKET.user_setting;
		
		if (m_UserSetting == null)
		{
			m_UserSetting = new UserSetting();
		}

		// 혹시 넘어왔을 skill set이 없을 경우.
		UnityEngine.Debug.Log("m_UserSetting.skill_set_list.Count = " + m_UserSetting.skill_set_list.Count);
		if (m_UserSetting.skill_set_list.Count == 0)
		{
			UnityEngine.Debug.Log("m_UserSetting.skill_set_list.Count == 0      initialize skill set ");
			
			m_UserSetting.skill_set_list.Clear();
			// Creates sets with set_index 0, 1 and 2, each with set_1, set_2 and set_3 at 0, so a
			// load that arrived with no sets ends up with three.
			for(int i=0; i<3; ++i)
			{
				SkillSet ss = new SkillSet();
				ss.set_index = (uint)i;
				ss.set_1 =			0u;
				ss.set_2 =			0u;
				ss.set_3 =			0u;
				m_UserSetting.skill_set_list.Add(ss);
			}
		}
		
		if (m_OnLoadUserSettingDelegate != null)
		{
            m_OnLoadUserSettingDelegate( m_UserSetting );
        }
	}
	public void DoRequestSaveUserSetting_SkillSet(List<SkillSet> listSkillSet, OnSaveUserSettingDelegate onSaveUserSettingDelegate)
	{
		m_OnSaveUserSettingDelegate = onSaveUserSettingDelegate;
		
		// The cached list is emptied and refilled with the caller's elements, so the list object
		// passed in is not kept. The local setting changes before the server has acknowledged.
		m_UserSetting.skill_set_list.Clear();
		m_UserSetting.skill_set_list.AddRange(listSkillSet);
		
		m_SendPacket_ARCACLIENT_SAVE_USER_SETTING_REQ_PACKET = new ARCACLIENT_SAVE_USER_SETTING_REQ_PACKET();
		m_SendPacket_ARCACLIENT_SAVE_USER_SETTING_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		m_SendPacket_ARCACLIENT_SAVE_USER_SETTING_REQ_PACKET.user_setting = m_UserSetting;
		
		PANetwork.Instance.SendPacket(LMPacket.Factory((ushort)PAProtocols.ARCACLIENT_SAVE_USER_SETTING_REQ, m_SendPacket_ARCACLIENT_SAVE_USER_SETTING_REQ_PACKET));
	}
	public void DoRequestSaveUserSetting_BossReady(uint uiSkillSetIdx, ulong ulWeaponID, uint uiLatestBossStageID, OnSaveUserSettingDelegate onSaveUserSettingDelegate)
	{
		m_OnSaveUserSettingDelegate = onSaveUserSettingDelegate;
		
		// Records the skill set index, equipped weapon and latest boss stage together, while the
		// other fields keep their cached values.
		m_UserSetting.last_skill_set_index = uiSkillSetIdx;
		m_UserSetting.equip_weapon = ulWeaponID;
		m_UserSetting.latest_boss_stage_id = uiLatestBossStageID;
		
		m_SendPacket_ARCACLIENT_SAVE_USER_SETTING_REQ_PACKET = new ARCACLIENT_SAVE_USER_SETTING_REQ_PACKET();
		m_SendPacket_ARCACLIENT_SAVE_USER_SETTING_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		m_SendPacket_ARCACLIENT_SAVE_USER_SETTING_REQ_PACKET.user_setting = m_UserSetting;
		
		PANetwork.Instance.SendPacket(LMPacket.Factory((ushort)PAProtocols.ARCACLIENT_SAVE_USER_SETTING_REQ, m_SendPacket_ARCACLIENT_SAVE_USER_SETTING_REQ_PACKET));
	}
	public void DoRequestSaveUserSetting_ChangeEquip(ulong ulWeaponID, OnSaveUserSettingDelegate onSaveUserSettingDelegate)
	{
		m_OnSaveUserSettingDelegate = onSaveUserSettingDelegate;
		
		// Only equip_weapon changes, and the rest of the cached setting is resent unchanged.
		m_UserSetting.equip_weapon = ulWeaponID;
		
		m_SendPacket_ARCACLIENT_SAVE_USER_SETTING_REQ_PACKET = new ARCACLIENT_SAVE_USER_SETTING_REQ_PACKET();
		m_SendPacket_ARCACLIENT_SAVE_USER_SETTING_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		m_SendPacket_ARCACLIENT_SAVE_USER_SETTING_REQ_PACKET.user_setting = m_UserSetting;
		
		PANetwork.Instance.SendPacket(LMPacket.Factory((ushort)PAProtocols.ARCACLIENT_SAVE_USER_SETTING_REQ, m_SendPacket_ARCACLIENT_SAVE_USER_SETTING_REQ_PACKET));
	}
	public void DoRequestSaveUserSetting_AutoMode(bool bAutoMode, OnSaveUserSettingDelegate onSaveUserSettingDelegate)
	{
		m_OnSaveUserSettingDelegate = onSaveUserSettingDelegate;
		
		// Only is_auto_attack changes before the full setting is sent.
		m_UserSetting.is_auto_attack = bAutoMode;
		
		m_SendPacket_ARCACLIENT_SAVE_USER_SETTING_REQ_PACKET = new ARCACLIENT_SAVE_USER_SETTING_REQ_PACKET();
		m_SendPacket_ARCACLIENT_SAVE_USER_SETTING_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		m_SendPacket_ARCACLIENT_SAVE_USER_SETTING_REQ_PACKET.user_setting = m_UserSetting;
		
		PANetwork.Instance.SendPacket(LMPacket.Factory((ushort)PAProtocols.ARCACLIENT_SAVE_USER_SETTING_REQ, m_SendPacket_ARCACLIENT_SAVE_USER_SETTING_REQ_PACKET));
	}
	void RecvSaveUserSettingAck(LMPacket packet)
	{
		PAGlobalUI.Instance.HideNetworkIndicator();
		
		// The save ack's contents are not read; its arrival alone triggers the callback.
		if (m_OnSaveUserSettingDelegate != null)
		{
            m_OnSaveUserSettingDelegate();
        }
	}
}
