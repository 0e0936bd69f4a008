/*
 * Drives the boss-mode preparation screen. On start it hides the selection groups and requests the
 * boss stage list. The reply fills the boss panel, shows the groups and picks the first menu mode.
 * From there the player moves between the boss list, skill and weapon selection, and a
 * weapon-change popup through changeMenuMode, which is where each mode's panels are switched.
 * Starting a battle saves the user setting first; only its callback sends the normal or ghost
 * enter request, whose reply either switches to Battle_Boss or logs a message and falls back to
 * Battle_Normal. While active, the screen is attached to the event scheduler and leaves for normal
 * battle when a boss-stage event ends.
 */
using UnityEngine;
using System.Collections.Generic;
using arca;

public class LMHGameUI_BossModeReady : LMHGameUI, LMHIEventObserver
{
	/// <summary>
	/// Upper bound for ghost entry chances. It is shown as the denominator of the ghost label, and
	/// Update enables Start for ghosts only when the count lies from 1 up to this value.
	/// </summary>
	private const uint m_maxGhostChance = 3u;

	/// <summary>
	/// These three buttons are clicked from code by OnBackButtonPressed, one per menu mode, so the
	/// hardware back key follows the same path as a tap.
	/// </summary>
	public LMUIButtonScale m_LMUIButtonScale_BackButton;
	public LMUIButtonImage m_LMUIButtonImage_SelectedBoss;
	public LMUIButtonImage m_LMUIButtonImage_Close_SelectWeapon;
	public GameObject m_GO_Tip = null;
	public GameObject m_GO_Tip1 = null;
	public GameObject m_GO_Tip1_Normal = null;
	public GameObject m_GO_Tip1_Ghost = null;
	public GameObject m_GO_Tip2 = null;
	public LMUIButtonMessage m_LMUIButtonMessage_CloseTip = null;

	public GameObject m_GO_Bottom;

	public GameObject m_GO_BossSelection = null;
	public RALTENORBossUI m_Panel_BossUI = null;

	public GameObject m_GO_SkillSelection = null;
	public LMHSkillUI_Set m_SkillSet = null;

	public GameObject m_GO_WeaponSelection = null;
	public LMHInvenUI_Cell m_WeaponCell = null;

	public GameObject m_GO_PopUp_Weapon = null;
	public UIPanel m_Panel_ChangeWeapon = null;
	public LMHInvenUI_Cell m_WeaponCell_InDetailWin = null;
	public PAUILabel m_Label_WeaponName_InDetailWin = null;

	public GameObject m_GO_GhostUserChance = null;
	public UILabel m_Label_GhostUserChance = null;

	/// <summary>
	/// Last ghost chance count from the stage list reply; a reply without that field leaves the
	/// previous value in place.
	/// </summary>
	private uint m_ghostChanceCount = 0;

	public LMUIButtonImage m_Button_Start = null;

    public enum eBossReadyMenuMode
	{
		MenuMode_None = 0,
		MenuMode_Select_CharBoss,
		MenuMode_Select_SkillWeapon,
		MenuMode_PopUp,	
	}

	public enum eBossCategory
	{
		BOSS_Total = 0,
		BOSS_Easy,
		BOSS_Normal,
		BOSS_Hard,
	}

	/// <summary>
	/// changeMenuMode returns early when asked for the mode already held here, so StopLMHGameUI
	/// resets this to None to let the next stage list reply apply its mode again.
	/// </summary>
	private eBossReadyMenuMode m_currentBossReadyMenuMode = eBossReadyMenuMode.MenuMode_None;
	private eBossCategory m_currentBossCategory = eBossCategory.BOSS_Total;
    
	/// <summary>
	/// Zero means no boss is chosen; startBattle and the replay path treat only values above zero
	/// as a selection. It is not cleared on stop, which is what lets a replay reuse it.
	/// </summary>
	private uint m_selectedBossStageID = 0;
	private int m_selected_SetIndex = 0;
	private int m_selected_WeaponIndex = 0;
	/// <summary>
	/// Weapon committed for battle; the popup's choice waits in m_temporaryWeaponId until
	/// confirmChangeWeapon copies it here.
	/// </summary>
	private ulong m_selectedWeaponId = 0;
	private ulong m_temporaryWeaponId = 0;

	/// <summary>
	/// Set at the end of onCompleteBossStageList and cleared on stop; Update reads the selected
	/// boss cell only after this is true.
	/// </summary>
	private bool m_bInitialized = false;

	/// <summary>
	/// Set by DoReplayBoss, read and then cleared by the next stage list reply.
	/// </summary>
	private bool m_isReplayBoss = false;

	/// <summary>
	/// Stops a second start request from a double press; set when Start is clicked, cleared by
	/// cancelStart and on start or stop of the screen.
	/// </summary>
	private bool m_bStartPacketSent = false;

	#region OBSERVER_FUNCTION
	/// <summary>
	/// Only the end of a BOSS_STAGE event acts, leaving this screen for normal battle; other states
	/// and contents are ignored.
	/// </summary>
	void LMHIEventObserver.Receive(RALTENOREventScheduler.State state, RALTENORGameData_Event.Contents contents, List<RALTENORGameData_Event.EventData> dataList)
	{
        if (state == RALTENOREventScheduler.State.End && contents == RALTENORGameData_Event.Contents.BOSS_STAGE)
		{
			LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Battle_Normal);
		}
	}
	#endregion OBSERVER_FUNCTION
	
	// Properties
	public uint GhostChanceCount
	{
		get
		{
			return m_ghostChanceCount;
		}
	}
	public uint MaxGhostChance
	{
		get
		{
			return m_maxGhostChance;
		}
	}
	public eBossReadyMenuMode CurrentBossReadyMode
	{
		get
		{
			return m_currentBossReadyMenuMode;
		}
	}
	public ulong EquipedWeaponId
	{
		get
		{
			return m_selectedWeaponId;
		}
	}

	// Functions
	public override void StartLMHGameUI()
	{
		m_GO_Tip.SetActive(false);
		
		PASoundManager.Instance.StartDucking(); 
		
		m_Panel_ChangeWeapon.gameObject.SetActive(false);
		// Ghost users get an empty chance label here; its text is filled only when the stage list
		// reply carries a chance count.
		if (PAGameDataManager.instance.GetCurrentAccount().IsGhostUser())
		{
			m_GO_GhostUserChance.SetActive(true);
			m_Label_GhostUserChance.text = string.Empty;
		}
		else
		{
			m_GO_GhostUserChance.SetActive(false);
		}

		// All three selection groups stay hidden until onCompleteBossStageList turns them on.
		m_GO_BossSelection.SetActive(false);
		m_GO_SkillSelection.SetActive(false);
		m_GO_WeaponSelection.SetActive(false);

		LMHSubSceneGameUI.Instance.OpenCharacterStatus();

		// The request is asynchronous; the rest of setup continues in onCompleteBossStageList.
		PANetwork.Instance.GetBossStageNetwork().DoRequestBossStageList(onCompleteBossStageList);

		m_bStartPacketSent = false;

		{
			// Notification is requested only when the attach succeeded; the detach in
			// StopLMHGameUI pairs with this.
			bool bAttached = RALTENOREventScheduler.GetInstance().AttachToSubject(this);

			if (bAttached)
			{
				RALTENOREventScheduler.GetInstance().RequestNotify(this);
			}
		}
	}

	public override void StopLMHGameUI()
	{
		// Ends the ducking begun in StartLMHGameUI.
		PASoundManager.Instance.FinishDucking(); 

		LMHSubSceneGameUI.Instance.CloseCharacterStatus();

		// The weapon popup is closed through closeInventory only when it is still open in
		// PopUp mode, so the shared inventory and status view are restored.
		if (m_currentBossReadyMenuMode == eBossReadyMenuMode.MenuMode_PopUp)
		{
			if (m_Panel_ChangeWeapon.gameObject.activeSelf == true)
			{
				closeInventory();
			}
		}
	
		m_currentBossReadyMenuMode = LMHGameUI_BossModeReady.eBossReadyMenuMode.MenuMode_None;
		m_bInitialized = false;
		m_bStartPacketSent = false;

		{
			RALTENOREventScheduler.GetInstance().DetachFromSubject(this);
		}
	}

	/// <summary>
	/// Makes the next stage list reply try to skip the boss list and open skill and weapon
	/// selection for the previously chosen stage.
	/// </summary>
	public void DoReplayBoss()
	{
		m_isReplayBoss = true;
	}

	/// <summary>
	/// Reply to the stage list request. It shows the selection groups, updates the ghost count,
	/// loads the list under the Total category, chooses the starting mode, refreshes the weapon
	/// cell and marks the screen initialized.
	/// </summary>
	void onCompleteBossStageList(ARCACLIENT_BOSS_STAGE_LIST_ACK_PACKET ackPacket)
	{
		Debug.Log("onCompleteBossStageList    ackPacket.boss_stage_list.Count = " + ackPacket.boss_stage_list.Count);

		m_GO_BossSelection.SetActive(true);
		m_GO_SkillSelection.SetActive(true);
		m_GO_WeaponSelection.SetActive(true);
		
		// The label reads the localized SOUL text, then count/max; for example 2 chances gives
		// "2/3" after the text. A count of zero turns it opaque red.
		if (ackPacket.ghost_enter_chancesSpecified)
		{
			Debug.Log("ackPacket.ghost_enter_chances = " + ackPacket.ghost_enter_chances);
            
			m_ghostChanceCount = ackPacket.ghost_enter_chances;
			m_Label_GhostUserChance.text = string.Format("{0} {1}/{2}", PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "SOUL"), ackPacket.ghost_enter_chances, m_maxGhostChance);

			// The count is unsigned, so this test is true only at zero.
			if (ackPacket.ghost_enter_chances <= 0)
				m_Label_GhostUserChance.color = new Color32(255, 0, 0, 255);
			else
				m_Label_GhostUserChance.color = new Color32(170, 136, 119, 255);
		}

		m_currentBossCategory = eBossCategory.BOSS_Total;
		m_Panel_BossUI.InitializeBossStageList(ackPacket, m_currentBossCategory);

		// Replay goes straight to skill and weapon selection only when the old stage id is above
		// zero, found in the new list and enabled. Every other case opens the boss list; for
		// example, a found but disabled stage falls back to the list.
		if (m_isReplayBoss == false)
		{
			changeMenuMode(eBossReadyMenuMode.MenuMode_Select_CharBoss);
		}
		else
		{
			if (m_selectedBossStageID > 0)
			{
				int i = ackPacket.boss_stage_list.FindIndex(obj => obj.boss_stage_id == m_selectedBossStageID);

				if (i >= 0)
				{
					if (ackPacket.boss_stage_list[i].is_enable == true)
					{
						changeMenuMode(eBossReadyMenuMode.MenuMode_Select_SkillWeapon);
					}
					else
					{
						changeMenuMode(eBossReadyMenuMode.MenuMode_Select_CharBoss);
					}
				}
				else
				{
					changeMenuMode(eBossReadyMenuMode.MenuMode_Select_CharBoss);
				}
			}
			else
			{
				changeMenuMode(eBossReadyMenuMode.MenuMode_Select_CharBoss);
			}
		}

		// If the current weapon id is not in the inventory, setWeaponSets falls back to item id 0
		// and may reset m_selectedWeaponId.
		setWeaponSets(m_selectedWeaponId);
		
		// The replay request is consumed here whichever branch ran.
		m_isReplayBoss = false;

		m_bInitialized = true;

		LMHSceneGame.Instance.OnCompleteBattleChangeGameMode();
	}

	/// <summary>
	/// Restores the saved skill set index and weapon, then finds the weapon's inventory index by a
	/// linear scan. If nothing matches, m_selected_WeaponIndex keeps its old value.
	/// </summary>
	public void OnLoadUserSettingComplete(arca.UserSetting userSetting)
	{
        m_selected_SetIndex = (int)userSetting.last_skill_set_index;

		m_selectedWeaponId = userSetting.equip_weapon;
		// setWeaponSets can reset m_selectedWeaponId to 0 when the saved item is missing; the scan
		// below then searches for id 0.
		setWeaponSets(m_selectedWeaponId);
		
		// Weapon list index search
		int weaponCount = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetEquipItemCount();
		for (int i = 0; i < weaponCount; ++i)
		{
			if (PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetArcaItemByInvenoryIdx(i).item_id == m_selectedWeaponId)
			{
				m_selected_WeaponIndex = i;
				break;
			}
		}

		Debug.Log("OnLoadUserSettingComplete   m_selected_SetIndex = " + m_selected_SetIndex);
		Debug.Log("OnLoadUserSettingComplete   m_selectedWeaponId = " + m_selectedWeaponId + ", m_selected_WeaponIndex = " + m_selected_WeaponIndex);
	}

    /// <summary>
    /// Only stores the id; the weapon cell shows it at the next setWeaponSets call.
    /// </summary>
    public void ChangeEquipedWeapon(ulong id)
	{
		m_selectedWeaponId = id;
	}

    /// <summary>
    /// An open tip is closed first. Otherwise the back button for the current mode is clicked, and
    /// in None mode nothing happens. The method always returns true.
    /// </summary>
    public override bool OnBackButtonPressed()
	{
        if (m_GO_Tip.activeSelf)
        {
            m_LMUIButtonMessage_CloseTip.OnClick();
        }
        else
        {
            switch (m_currentBossReadyMenuMode)
            {
                case eBossReadyMenuMode.MenuMode_Select_CharBoss:
					m_LMUIButtonScale_BackButton.OnClick();
                    break;
                case eBossReadyMenuMode.MenuMode_Select_SkillWeapon:
                    m_LMUIButtonImage_SelectedBoss.OnClick();
                    break;
                case eBossReadyMenuMode.MenuMode_PopUp:
                    m_LMUIButtonImage_Close_SelectWeapon.OnClick();
                    break;
            }
        }
        

        return true;
    }

	/// <summary>
	/// Checks run in order: a stage is selected, the equip inventory is below the configured
	/// maximum, and a ghost user has chances left. Each failure returns to normal battle. For
	/// example, a maximum of 100 with 100 items counts as full. On success the setting is saved and
	/// flow continues in onSaveUserSettingComplete.
	/// </summary>
	private void startBattle()
	{
		if (m_selectedBossStageID > 0)
		{
			int iMaxInvenCount = System.Convert.ToInt32(PANetwork.Instance.GetConfigAckPacket().max_inventory_size);
			if (PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetEquipItemCount() >= iMaxInvenCount)
			{
				PAGlobalUI.Instance.m_Messagebox.AddLogMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "InventoryFull"));

				LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Battle_Normal);
				return;
			}
			else
			{
				if (PAGameDataManager.instance.GetCurrentAccount().IsGhostUser() && m_ghostChanceCount == 0)
				{
					PAGlobalUI.Instance.m_Messagebox.AddLogMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "NotEnoughSoul"));

					LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Battle_Normal);
					return;
				}

				// The chosen stage is passed to the boss battle UI before the save request is
				// sent.
				LMHBattle.Instance.m_BattleUI_Boss.ChangeLatestBossStageUserSetting(m_selectedBossStageID);
				PANetwork.Instance.GetUserSettingNetwork().DoRequestSaveUserSetting_BossReady((uint)m_selected_SetIndex, m_selectedWeaponId, m_selectedBossStageID, onSaveUserSettingComplete);
			}
		}
		else
		{
			LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Battle_Normal);
		}
	}

	/// <summary>
	/// Reads the three slots of the chosen skill set, using 0 for an empty slot, and applies them
	/// to the boss-mode player. It then sets the equipped weapon and sends the enter request. The
	/// ghost variant sends no character id.
	/// </summary>
	void onSaveUserSettingComplete()
	{
        uint firstActionSkillID = 0;
        uint secondActionSkillID = 0;
        uint thirdActionSkillID = 0;

		if (PAGameDataManager.instance.GetCurrentAccount().AccountSkill.GetSkillSlot(m_selected_SetIndex, 0) != null)
		{
            firstActionSkillID = PAGameDataManager.instance.GetCurrentAccount().AccountSkill.GetSkillSlot(m_selected_SetIndex, 0).m_SkillData.m_ID;
		}

		if (PAGameDataManager.instance.GetCurrentAccount().AccountSkill.GetSkillSlot(m_selected_SetIndex, 1) != null)
		{
            secondActionSkillID = PAGameDataManager.instance.GetCurrentAccount().AccountSkill.GetSkillSlot(m_selected_SetIndex, 1).m_SkillData.m_ID;
		}

		if (PAGameDataManager.instance.GetCurrentAccount().AccountSkill.GetSkillSlot(m_selected_SetIndex, 2) != null)
		{
            thirdActionSkillID = PAGameDataManager.instance.GetCurrentAccount().AccountSkill.GetSkillSlot(m_selected_SetIndex, 2).m_SkillData.m_ID;
		}
        
            LMHBattle.Instance.GetBossModePlayer().ChangeSkill(0, firstActionSkillID);
            LMHBattle.Instance.GetBossModePlayer().ChangeSkill(1, secondActionSkillID);
            LMHBattle.Instance.GetBossModePlayer().ChangeSkill(2, thirdActionSkillID);
        
        PAGameDataManager.instance.GetCurrentAccount().AccountInventory.SetCurrentEquippedWeapon(m_selectedWeaponId);

		if (PAGameDataManager.instance.GetCurrentAccount().IsGhostUser() == false)
		{
			PANetwork.Instance.GetBossStageNetwork().DoRequestEnterBossStage(PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacter_ArcaID(), m_selectedBossStageID, m_selectedWeaponId, firstActionSkillID, secondActionSkillID, thirdActionSkillID, onStartBattleFinished);
		}
		else
		{
			PANetwork.Instance.GetBossStageNetwork().DoRequestGhostEnterBossStage(m_selectedBossStageID, m_selectedWeaponId, firstActionSkillID, secondActionSkillID, thirdActionSkillID, onGhostStartBattleFinished);
		}
	}

	/// <summary>
	/// Reply to the normal enter request.
	/// </summary>
	void onStartBattleFinished(ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET ackPacket)
	{
		Debug.Log("Start Boss Stage : " + ackPacket.result);

		// Server time and hunting info are reset only when both server_time and tam are present,
		// whatever the result code.
		if (ackPacket.server_timeSpecified == true && ackPacket.tamSpecified == true)
		{
			LMHBattle.Instance.ResetHuntingInfoAndTam(ackPacket.server_time, ackPacket.hunting_info_list, ackPacket.tam);
		}
		
		if (ackPacket.result == ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode.SUCCESS)
		{
			Debug.Log("   instance_boss_stage_id = " + ackPacket.stage.instance_boss_stage_id);
			Debug.Log("   map_number = " + ackPacket.stage.map_number);
			Debug.Log("   devied_x = " + ackPacket.stage.devied_x);
			Debug.Log("   devied_y = " + ackPacket.stage.devied_y);
			Debug.Log("   bonus_crystal = " + ackPacket.stage.bonus_crystal);

			LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Battle_Boss);
		}
		else
		{
			// The message is the localized text for the result plus the numeric code in
			// parentheses, for example "text (3)". A code not listed leaves the text empty, giving
			// just " (3)".
			string sTextNetworkMsg = string.Empty;

			switch (ackPacket.result)
			{
				case ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode.FAIL:
					sTextNetworkMsg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "EnterFail");
					break;
				case ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode.INVALID_STAGE_ID:
					sTextNetworkMsg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "InvalidBossStage");
					break;
				case ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode.NOT_ENOUGH_MANA:
					sTextNetworkMsg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "NotEnoughMana");
					break;
				case ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode.NOT_ENOUGH_GRADE:
					sTextNetworkMsg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "NotEnoughAccountGrade");
					break;
				case ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode.NOT_ENOUGH_KEY:
					sTextNetworkMsg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "NotEnoughBossKey");
					break;
				case ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode.INVALID_ITEM_ID:
					sTextNetworkMsg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "InvalidEquipWeapon");
					break;
				case ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode.INVENTORY_FULL:
					sTextNetworkMsg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "InventoryFull");
					break;
				case ARCACLIENT_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode.INVALID_SKILL_ID:
					sTextNetworkMsg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "InvalidSkillId");
					break;
			}
			
			sTextNetworkMsg = string.Format("{0} ({1})", sTextNetworkMsg, (int)(ackPacket.result));

			PAGlobalUI.Instance.m_Messagebox.AddLogMessage(sTextNetworkMsg);

			LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Battle_Normal);
		}
	}

	/// <summary>
	/// Same flow as onStartBattleFinished, but with no hunting info reset, and NOT_ENOUGH_CHANCE
	/// replaces the mana case.
	/// </summary>
	void onGhostStartBattleFinished(ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET ackPacket)
	{
		Debug.Log("Start Boss Stage : " + ackPacket.result);

		if (ackPacket.result == ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode.SUCCESS)
		{
			Debug.Log("   instance_boss_stage_id = " + ackPacket.stage.instance_boss_stage_id);
			Debug.Log("   map_number = " + ackPacket.stage.map_number);
			Debug.Log("   devied_x = " + ackPacket.stage.devied_x);
			Debug.Log("   devied_y = " + ackPacket.stage.devied_y);
			Debug.Log("   bonus_crystal = " + ackPacket.stage.bonus_crystal);

			LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Battle_Boss);
		}
		else
		{
			string sTextNetworkMsg = string.Empty;

			switch (ackPacket.result)
			{
				case ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode.FAIL:
					sTextNetworkMsg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "EnterFail");
					break;
				case ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode.INVALID_STAGE_ID:
					sTextNetworkMsg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "InvalidBossStage");
					break;
				case ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode.NOT_ENOUGH_CHANCE:
					sTextNetworkMsg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "NotEnoughChance");
					break;
				case ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode.NOT_ENOUGH_GRADE:
					sTextNetworkMsg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "NotEnoughAccountGrade");
					break;
				case ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode.NOT_ENOUGH_KEY:
					sTextNetworkMsg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "NotEnoughBossKey");
					break;
				case ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode.INVALID_ITEM_ID:
					sTextNetworkMsg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "InvalidEquipWeapon");
					break;
				case ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode.INVENTORY_FULL:
					sTextNetworkMsg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "InventoryFull");
					break;
				case ARCACLIENT_GHOST_ENTER_BOSS_STAGE_ACK_PACKET.eResultCode.INVALID_SKILL_ID:
					sTextNetworkMsg = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "InvalidSkillId");
					break;
			}
			
			sTextNetworkMsg = string.Format("{0} ({1})", sTextNetworkMsg, (int)(ackPacket.result));
			PAGlobalUI.Instance.m_Messagebox.AddLogMessage(sTextNetworkMsg);

			LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Battle_Normal);
		}
	}

	/// <summary>
	/// Cancel action of the incomplete skill set dialog; clearing the flag lets Start be pressed
	/// again.
	/// </summary>
	private void cancelStart()
	{
		m_bStartPacketSent = false;
	}

	//button
	void OnButtonClick(GameObject sender)
	{
		if (string.Compare(sender.name, "Button_StartBattle") == 0)
		{
			// Only the first press acts. With an incomplete skill set, a two-button dialog asks
			// first; Cancel calls cancelStart and Ok calls startBattle.
			if (m_bStartPacketSent == false)
			{
				m_bStartPacketSent = true;
				if (m_SkillSet.IsFullSkillSet())
					startBattle();
				else
				{
					PAGlobalUI.Instance.m_Messagebox.ShowMessageBox();
					PAGlobalUI.Instance.m_Messagebox.SetMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "NotFullSkillSet"));
					PAGlobalUI.Instance.m_Messagebox.SetTwoButtonMode(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Cancel"),
						PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Ok"),
						cancelStart, startBattle);
				}
			}
		}
		else if (string.Compare(sender.name, "Button_Back") == 0)
		{
			// The back sound is chosen per mode before acting: the boss list leaves the screen,
			// and skill and weapon selection returns to the list. Other modes do nothing.
			switch (m_currentBossReadyMenuMode)
			{
			case eBossReadyMenuMode.MenuMode_Select_CharBoss:
				m_LMUIButtonScale_BackButton.m_PlayUiSound = PASoundManager.eUiSound.BossBack;

				LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Battle_Normal);
				break;
			case eBossReadyMenuMode.MenuMode_Select_SkillWeapon:
				m_LMUIButtonScale_BackButton.m_PlayUiSound = PASoundManager.eUiSound.ClickBack;
				
				changeMenuMode(eBossReadyMenuMode.MenuMode_Select_CharBoss);
				break;
			}
		}
			
		else if (string.Compare(sender.name, "Selected_Boss") == 0)
		{
			changeMenuMode(eBossReadyMenuMode.MenuMode_Select_CharBoss);
		}
		else if (sender.name.StartsWith("BossUI_Cell_"))
		{
			// The panel returns the chosen stage id; 0 keeps the current mode.
			m_selectedBossStageID = m_Panel_BossUI.SetSelectedBossStageInfo(sender);
			Debug.Log("m_selectedBossStageID = " + m_selectedBossStageID);
			if (m_selectedBossStageID > 0)
			{
				changeMenuMode(eBossReadyMenuMode.MenuMode_Select_SkillWeapon);
			}
		}
		// skillset
		else if (sender.name.StartsWith("Button_Set_"))
		{
			// "Button_Set_" is 11 characters, so Substring(11) leaves the suffix: "Button_Set_2"
			// gives 2. A suffix that is not an integer makes Parse throw.
			int setIdx = System.Int32.Parse(sender.name.Substring(11));
			if (setIdx >= 0)
			changeSkillSet(setIdx);
		}
		else if (sender.name.StartsWith("skill_cell_"))
		{
			// "skill_cell_" is also 11 characters, so "skill_cell_1" passes 1 to ShowInfoBalloon.
			int setIdx = System.Int32.Parse(sender.name.Substring(11));
			m_SkillSet.ShowInfoBalloon(setIdx);
		}
		// weapons
		else if (string.Compare(sender.name, "Button_changeWeapon") == 0)
		{
			changeMenuMode(eBossReadyMenuMode.MenuMode_PopUp);
		}
		else if (string.Compare(sender.name, "Button_Close") == 0)
		{
			changeMenuMode(eBossReadyMenuMode.MenuMode_Select_SkillWeapon);
		}
		else if (string.Compare(sender.name, "Button_Change") == 0)
		{
			// Sends the staged popup choice; it becomes the selected weapon only in
			// confirmChangeWeapon after the server replies.
			PANetwork.Instance.GetUserSettingNetwork().DoRequestSaveUserSetting_ChangeEquip(m_temporaryWeaponId, confirmChangeWeapon);
		}
        else if (sender.name == "Button_Tip")
        {
            // In skill and weapon selection the second tip is shown; in any other mode the first
            // tip is shown, with its ghost or normal variant.
            m_GO_Tip.SetActive(true);
            if (m_currentBossReadyMenuMode == eBossReadyMenuMode.MenuMode_Select_SkillWeapon)
            {
                m_GO_Tip1.SetActive(false);
                m_GO_Tip2.SetActive(true);
            }
            else
            {
                m_GO_Tip1.SetActive(true);

                if (PAGameDataManager.instance.GetCurrentAccount().IsGhostUser())
                {
                    m_GO_Tip1_Normal.SetActive(false);
                    m_GO_Tip1_Ghost.SetActive(true);
                }
                else
                {
                    m_GO_Tip1_Normal.SetActive(true);
                    m_GO_Tip1_Ghost.SetActive(false);
                }

                m_GO_Tip2.SetActive(false);
            }
        }
        else if (sender.name == "Button_CloseTip")
        {
            m_GO_Tip.SetActive(false);
        }
	}

	/// <summary>
	/// Each frame during skill and weapon selection, the Start button is enabled at alpha 1 or
	/// disabled at alpha 0.3.
	/// </summary>
	private void Update()
	{
		if (m_bInitialized == false)
			return;

		if (m_currentBossReadyMenuMode == eBossReadyMenuMode.MenuMode_Select_SkillWeapon)
		{
			if (PAGameDataManager.instance.GetCurrentAccount().IsGhostUser())
			{
				// For ghosts, Start is enabled for counts 1 to 3; 0 disables it.
				if (m_ghostChanceCount > 0 && m_ghostChanceCount <= m_maxGhostChance)
				{
					m_Button_Start.enabled = true;
					m_Button_Start.gameObject.GetComponent<UISprite>().alpha = 1.0f;
				}
				else
				{
					m_Button_Start.enabled = false;
					m_Button_Start.gameObject.GetComponent<UISprite>().alpha = 0.3f;
				}
			}
			else
			{
				// For other users, the stage's required mana is compared with the character's
				// displayed mana. Needing 50 with 40 disables Start; equal values enable it.
				ulong currentMana = m_Panel_BossUI.m_BossUIList.m_GO_SelectedBossUICell.BossStageInfo.required_mana_point;
				uint havingMana = PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacter().DisplayManaPoint;

				if (currentMana > havingMana)
				{
					m_Button_Start.enabled = false;
					m_Button_Start.gameObject.GetComponent<UISprite>().alpha = 0.3f;
				}
				else
				{
					m_Button_Start.enabled = true;
					m_Button_Start.gameObject.GetComponent<UISprite>().alpha = 1.0f;
				}
			}
		}
	}

	/// <summary>
	/// Changing character drops from skill and weapon selection back to the boss list.
	/// </summary>
	public void OnChangeCurrentPlayer()
	{
		detectMenuMode();
	}

	/// <summary>
	/// Only the toggle being switched on acts. Toggles 0 to 3 map to Total, Easy, Normal and Hard,
	/// and each first leaves skill and weapon selection.
	/// </summary>
	public void OnChangeBossCategory()
	{
		if (UIToggle.current.value == true)
		{
			switch (UIToggle.current.name)
			{
			case "Button_Toggle_0":
				detectMenuMode();

				changeBossCategory(eBossCategory.BOSS_Total);
				break;
			case "Button_Toggle_1":
				detectMenuMode();
				
				changeBossCategory(eBossCategory.BOSS_Easy);
				break;
			case "Button_Toggle_2":
				detectMenuMode();
				
				changeBossCategory(eBossCategory.BOSS_Normal);
				break;
			case "Button_Toggle_3":
				detectMenuMode();
				
				changeBossCategory(eBossCategory.BOSS_Hard);
				break;
			}
		}
	}

	/// <summary>
	/// Only skill and weapon selection is changed, to the boss list; PopUp and None stay as they
	/// are.
	/// </summary>
	private void detectMenuMode()
	{
		if (m_currentBossReadyMenuMode == eBossReadyMenuMode.MenuMode_Select_CharBoss)
			return;
		else if (m_currentBossReadyMenuMode == eBossReadyMenuMode.MenuMode_Select_SkillWeapon)
			changeMenuMode(eBossReadyMenuMode.MenuMode_Select_CharBoss);
	}
	
	/// <summary>
	/// The single place where panels are switched per mode. The early return makes repeated
	/// requests for the current mode free.
	/// </summary>
	private void changeMenuMode(eBossReadyMenuMode mode)
	{
		if (m_currentBossReadyMenuMode == mode) return;

		m_currentBossReadyMenuMode = mode;

		switch (mode)
		{
		case eBossReadyMenuMode.MenuMode_Select_CharBoss:
			m_Panel_BossUI.ShowMenu_BossList();

			showSkillSelection(false);
			showWeaponSelection(false);

			m_GO_Bottom.SetActive(false);
			break;

		case eBossReadyMenuMode.MenuMode_Select_SkillWeapon:
			// Closing the inventory first restores the status view and boss selection when coming
			// back from the popup, and hides the change panel otherwise.
			closeInventory();
			m_Panel_BossUI.ShowMenu_BossSelected();
			
			showSkillSelection(true);
			showWeaponSelection(true);

			m_GO_Bottom.SetActive(true);

			// Reapplies the stored skill set and weapon so the panels match the committed
			// selection.
			setSkillSets(m_selected_SetIndex);
			setWeaponSets(m_selectedWeaponId);
			break;

		case eBossReadyMenuMode.MenuMode_PopUp:
			// openInventory also hides the boss selection group and the status view.
			m_GO_Bottom.SetActive(false);
			openInventory();
			break;
		}
	}

	private void changeBossCategory(eBossCategory category)
	{
	}

	private void showSkillSelection(bool bVisible)
	{
		m_GO_SkillSelection.SetActive(bVisible);
	}

	private void showWeaponSelection(bool bVisible)
	{
		m_GO_WeaponSelection.SetActive(bVisible);
	}

	/// <summary>
	/// Reads the three slots of the given set, leaving an empty slot as null, and hands all three
	/// to the skill set UI.
	/// </summary>
	private void setSkillSets(int setIndex)
	{
		RALTENORGameData_Skill.cSkillGroup first = null, second = null, third = null;

		if (PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 0) != null)
		    first = PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 0);
		
		if (PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 1) != null)
		    second = PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 1);
		
		if (PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 2) != null)
		    third = PAGameDataManager.instance.GetCurrentAccount().GetSkillSlot(setIndex, 2);

		m_SkillSet.SetSkillSets(setIndex, first, second, third);
	}

	/// <summary>
	/// Picking the set already shown is ignored; otherwise it is stored and redrawn.
	/// </summary>
	private void changeSkillSet(int idx)
	{
		if (idx == m_selected_SetIndex) return;

		m_selected_SetIndex = idx;

		setSkillSets(m_selected_SetIndex);
	}

	/// <summary>
	/// Shows the weapon with the given id. If it is missing, item id 0 is tried and
	/// m_selectedWeaponId is reset to 0. If that is missing too, nothing changes.
	/// </summary>
	private void setWeaponSets(ulong itemId)
	{
		arca.ItemInfo arcaItem = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetArcaItemByItemId(itemId);
		if (arcaItem == null)
		{
			arcaItem = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetArcaItemByItemId(0);
			if (arcaItem != null)
			{
				m_selectedWeaponId = 0;
				m_WeaponCell.Initialize(0, arcaItem);
				LMHSubSceneGameUI.Instance.m_CharacterStatus.ShowCharacterStatInfo(arcaItem);
			}
			return;
		}

		m_WeaponCell.Initialize(0, arcaItem);
		LMHSubSceneGameUI.Instance.m_CharacterStatus.ShowCharacterStatInfo(arcaItem);
	}

	/// <summary>
	/// Hides boss selection and the status view, shows the change panel, then opens the shared
	/// inventory; closeInventory reverses these steps.
	/// </summary>
	private void openInventory()
	{
		m_GO_BossSelection.gameObject.SetActive(false);
		LMHSubSceneGameUI.Instance.SetVisibleInstantlyStatus(false);
		m_Panel_ChangeWeapon.gameObject.SetActive(true);

		OnOpenCommonInventory();
	}

	private void closeInventory()
	{
		LMHSubSceneGameUI.Instance.CloseInventory();

		m_Panel_ChangeWeapon.gameObject.SetActive(false);	
		
		LMHSubSceneGameUI.Instance.SetVisibleInstantlyStatus(true);
		
		m_GO_BossSelection.gameObject.SetActive(true);
	}

	public void OnOpenCommonInventory()
	{
		LMHSubSceneGameUI.Instance.OpenInventory();
	}
	
	/// <summary>
	/// Stages the id only for an item found in the inventory, so unknown ids leave the earlier
	/// choice in place.
	/// </summary>
	public void SetItemDetailInfo(ulong itemId)
	{
		arca.ItemInfo arcaItem = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetArcaItemByItemId(itemId);
		if (arcaItem == null) return;

		m_temporaryWeaponId = itemId;

		if (m_WeaponCell_InDetailWin != null)
			m_WeaponCell_InDetailWin.Initialize(0, arcaItem);
	}

	/// <summary>
	/// Server confirmed the equip change: the staged id is committed, and switching to skill and
	/// weapon selection closes the popup and refreshes the weapon cell.
	/// </summary>
	void confirmChangeWeapon()
	{
		m_selectedWeaponId = m_temporaryWeaponId;

		changeMenuMode(eBossReadyMenuMode.MenuMode_Select_SkillWeapon);
	}
}
