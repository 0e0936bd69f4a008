/*
 * Drives the battle-screen HUD: account level, current character, TAM total, MP and hunting-point
 * gauges, character slots, quest indicator and event banners. Update refreshes the TAM label and
 * both gauges every frame from the current account, while ChangeCurrentPlayer and
 * MakeCharacterDatasFromAccount refresh the character-dependent parts on demand. StartUI hides the
 * quest panel and requests the quest list; OnQuestListCompleted then sets the quest sprite, starts
 * the repeating demo toast and requests the event list, and HideUI stops that toast. Menu buttons
 * are routed by GameObject name in OnButtonClick, and the boss and raffle banners follow event
 * scheduler notifications.
 */
using System.Collections.Generic;
using UnityEngine;

public class LMHBattleUI_Normal : MonoBehaviour, LMHIEventObserver
{
	/// <summary>
	/// One character slot; the array index matches the account's character index, so slot i shows
	/// character i and is marked when it is the last selected one.
	/// </summary>
	[System.Serializable]
	public class cCharacterButton
	{
		public LMUIButtonImage	m_CharacterSelectButton;
		public UISprite			m_UISprite_Character;
		public UISprite			m_UISprite_Selected;
	}
	public LMUIButtonImage	m_LMUIButtonImage_CloseQuest;
	public LMUIButtonMessage m_LMUIButtonMessage_CloseQuestResult;
		
	public PAUILabel		m_UILabel_AccountLevel;
	public PAUILabel		m_UILabel_CharacterName;
	public UISprite			m_UISprite_Character_Current;
	public UILabel			m_UILabel_TAM;
	public UILabel			m_UILabel_MP;
	public UILabel			m_UILabel_MP_RemainTime;
	public UISprite 		m_UISprite_GaugeMP;
	/// <summary>
	/// Pixel widths the MP gauge spans from empty to full; setMP interpolates linearly between
	/// them.
	/// </summary>
	public int	m_nGaugeMP_MinWidth;
	public int	m_nGaugeMP_MaxWidth;
	public UILabel			m_Label_HuntingPoint;
	public UISprite 		m_UISprite_GaugeHuntingPoint;
	public UISprite 		m_UISprite_GaugeHuntingPoint_Spark;
	/// <summary>
	/// Pixel widths for the hunting-point gauge, used the same way by setHuntingPointGauge.
	/// </summary>
	public int	m_nGaugeHuntingPoint_MinWidth;
	public int	m_nGaugeHuntingPoint_MaxWidth;
	
	public cCharacterButton[] m_CharacterButtons;
	public LMUIButtonImage[] m_CharacterSelectButton;
	
	public UISprite m_UISprite_Character_0;
	public UISprite m_UISprite_Character_1;
	public UISprite m_UISprite_Character_2;
	public UISprite m_UISprite_Character_3;
	public UISprite m_UISprite_Character_4;
	
	public UISprite m_UISprite_QuestOn;
	public UISprite m_UISprite_QuestOff;
	
	public LMHUI_QuestAchievement m_QuestAchievement;

	public GameObject m_GO_Event_Boss;
	public GameObject m_GO_Event_Raffle;

	// Observer Pattern - start
	void LMHIEventObserver.Receive(RALTENOREventScheduler.State state, RALTENORGameData_Event.Contents context, List<RALTENORGameData_Event.EventData> dataList)
	{
		// Only Start and End states toggle banners; other states and contents other than boss
		// stage and raffle ticket are ignored. Every content is notified, with an empty list
		// when the event has none of it.
		if(dataList.Count == 0) return;
		// Start shows a banner and End hides it, so a banner stays up until the matching End
		// arrives.
		if(state == RALTENOREventScheduler.State.Start)
		{
			if(context == RALTENORGameData_Event.Contents.BOSS_STAGE)
			{
				m_GO_Event_Boss.SetActive (true);
			} else
			if(context == RALTENORGameData_Event.Contents.RAFFLE_TICKET)
			{
				m_GO_Event_Raffle.SetActive (true);
			}
		} else
		if(state == RALTENOREventScheduler.State.End)
		{
			if(context == RALTENORGameData_Event.Contents.BOSS_STAGE)
			{
				m_GO_Event_Boss.SetActive (false);
			} else
			if(context == RALTENORGameData_Event.Contents.RAFFLE_TICKET)
			{
				m_GO_Event_Raffle.SetActive (false);
			}
		}
	}
	// Observer Pattern - end

	void Awake()
	{
		// Observer Pattern - start
		bool attachResult = RALTENOREventScheduler.GetInstance().AttachToSubject (this);
		// Notification is requested only after a successful attach.
		if(attachResult == true) {
			RALTENOREventScheduler.GetInstance().RequestNotify (this);
		}
		// Observer Pattern - end
	
		Debug.Log("LMHBattleUI_Normal - Awake");
	}

	/// <summary>
	/// Detaching here means the scheduler no longer holds this observer once the component is gone.
	/// </summary>
	void OnDestroy()
	{
		// Observer Pattern - start
		RALTENOREventScheduler.GetInstance().DetachFromSubject (this);
		// Observer Pattern - end

		Debug.Log("LMHBattleUI_Normal - OnDestroy");
	}
	
	public void StartUI()
	{
		this.gameObject.SetActive(true);
		// The quest panel is hidden before the list request, and no demo toast repeats until
		// OnQuestListCompleted runs.
		m_QuestAchievement.HideUI();
		m_QuestAchievement.DoRequestQuestList();
	}
	
	public void HideUI()
	{
		// Stops the repeat started in OnQuestListCompleted; the string must match the method name
		// exactly.
		CancelInvoke("showDemoToastMessage");
		this.gameObject.SetActive(false);
	}
	
	public void OnQuestListCompleted()
	{
		this.ResetQuestSprite();
	
		// First toast attempt after 1 s, then every 15 s; each attempt may skip itself when a
		// toast or the quest book is showing.
		InvokeRepeating("showDemoToastMessage", 1.0f, 15.0f);
		LMHBattle.Instance.OnCompleteStartNormalUI();
		
		// Requests the event list, passing the event network's own receive handler as the
		// callback.
		PANetwork.Instance.GetEventNetwork().DoRequestList(PANetwork.Instance.GetEventNetwork().OnRecvList);
	}
	
	/// <summary>
	/// Returns true when the back press closed something: the result view if it is showing,
	/// otherwise the quest book. Returns false when the book is closed, leaving the press to the
	/// caller.
	/// </summary>
	public bool OnBackButtonPressed()
	{
		//퀘스트 창이 열려 있으면..
		if(m_QuestAchievement.m_QuestBook.gameObject.activeSelf)
		{
			//결과창
			if(m_QuestAchievement.m_QuestBook.IsShowingResult())
			{
				// Closing goes through the buttons' OnClick, so the same path runs as for a tap.
				m_LMUIButtonMessage_CloseQuestResult.OnClick();
			}else {	//퀘스트창
				m_LMUIButtonImage_CloseQuest.OnClick();						
			}
	
			return true;
		}
		return false;
	}
		
	private void showDemoToastMessage	()
	{
		if(LMHBattle.Instance.IsShowingToastMessage()==false && m_QuestAchievement.m_GO_BookBg.activeSelf == false) {
			LMHBattle.Instance.ShowToastMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText,"Toast_DemoMode"), 190.0f, 5.0f, 0.0f);
		}
	}
	
	
	
	public void MakeCharacterDatasFromAccount	()
	{
		PAGameData_Account	kAccount = PAGameDataManager.instance.GetCurrentAccount();
		// A missing account, or one with no characters, leaves the slots as they were.
		if(kAccount==null || kAccount.GetCharacterCount()<=0) { return; }
		
		if(kAccount.IsGhostUser()==true)
		{
			// Ghost users see no portraits at all, whatever their character count.
			for(int i=0; i<m_CharacterButtons.Length; i++)
			{
				m_CharacterButtons[i].m_UISprite_Character.gameObject.SetActive(false);
			}
		}else {
			for(int i=0; i<m_CharacterButtons.Length; i++)
			{
				// Slot i is visible only when the account has more than i characters: with 2
				// characters, slots 0 and 1 show and the rest hide.
				m_CharacterButtons[i].m_UISprite_Character.gameObject.SetActive(kAccount.GetCharacterCount()>i);
				if(kAccount.GetCharacterCount()>i) {
					m_CharacterButtons[i].m_UISprite_Character.spriteName = kAccount.GetCharacter(i).GetCharacterSpriteName();
				}
			}
		}
	}
	
	public void ChangeCurrentPlayer	()
	{
		m_UILabel_AccountLevel.text 	= PAGameDataManager.instance.GetCurrentAccount().AccountGrade.grade.ToString();
		m_UILabel_CharacterName.text 	= PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacter().arcaCharacter.name;
		m_UISprite_Character_Current.spriteName = PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacter().GetCharacterSpriteName();
		
		// The gauges read the last selected character, so they are refreshed only when a character
		// exists.
		if(PAGameDataManager.instance.GetCurrentAccount().GetCharacterCount()>0)
		{
			setMP();
			setHuntingPointGauge();
		}
		
		for(int i=0; i<m_CharacterButtons.Length; i++)
		{
			// At most one marker is lit, on the last selected index; ghost users get none.
			if(PAGameDataManager.instance.GetCurrentAccount().IsGhostUser()==false && 
			   PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacterIdx()==i)
			{
				m_CharacterButtons[i].m_UISprite_Selected.gameObject.SetActive(true);
			} else {
				m_CharacterButtons[i].m_UISprite_Selected.gameObject.SetActive(false);
			}
		}
	}
	
	public void SetTotalTam	()	
	{
		if(PAGameDataManager.instance.GetCurrentAccount()==null)
		{
			// n0 adds group separators with no decimals, e.g. 1234567 becomes 1,234,567 under an
			// English culture; a missing account shows 0.
			m_UILabel_TAM.text = string.Format("{0:n0}", 0);
		} else
		{	
			ulong ullTotalPoint = PAGameDataManager.instance.GetCurrentAccount().GetTam();
		
			m_UILabel_TAM.text = string.Format("{0:n0}", ullTotalPoint);
		}
	}
	
	private void setMP	()
	{
		//GhostUser일 경우
		if(PAGameDataManager.instance.GetCurrentAccount().IsGhostUser()==true)
		{
			// Ghost users get an empty gauge and no timer.
			m_UILabel_MP.text 				= "0 / 0";
			m_UISprite_GaugeMP.width		= m_nGaugeMP_MinWidth;
			m_UILabel_MP_RemainTime.text 	= string.Empty;
		} else {
			uint unMP		= PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacter().DisplayManaPoint;		
			uint unMaxMP 	= PAGameDataManager.instance.GetCurrentAccount().AccountGrade.max_mana_point;
		
			// Values are shown divided by 10000. unShowMP holds the shown maximum and unShowMaxMP
			// the shown current value: a max of 1,000,000 and MP of 250,000 give 100 and 25, so
			// the label reads 25 / 100.
			uint unShowMP		= unMaxMP/10000;
			uint unShowMaxMP  	= (uint)((float)unShowMP*(float)unMP/(float)unMaxMP);
		
			m_UILabel_MP.text 				= string.Format("{0} / {1}", unShowMaxMP, unShowMP);
			
			// Width runs from min to max by the shown ratio: with min 10, max 210 and 25 / 100,
			// the width is 60.
			m_UISprite_GaugeMP.width		= (int)((m_nGaugeMP_MaxWidth-m_nGaugeMP_MinWidth)*((float)unShowMaxMP/(float)unShowMP))+m_nGaugeMP_MinWidth;
	
	
			uint unChargeRemainSec = PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacter().RemainSeconds_ChargeManaPoint;
			
			if(unChargeRemainSec>0)
			{
				// Remaining charge time as hh:mm:ss: 3725 seconds gives 01:02:05.
				m_UILabel_MP_RemainTime.text = string.Format("{0:00}:{1:00}:{2:00}", unChargeRemainSec/60/60, (unChargeRemainSec/60)%60, unChargeRemainSec%60);
			} else
			{	
				m_UILabel_MP_RemainTime.text = string.Empty;
			}

		}
	}
	private void setHuntingPointGauge	()
	{	
		//GhostUser일 경우
		if(PAGameDataManager.instance.GetCurrentAccount().IsGhostUser()==true)
		{
			m_Label_HuntingPoint.text 						= "0";
			m_UISprite_GaugeHuntingPoint.width				= m_nGaugeHuntingPoint_MinWidth;
			m_UISprite_GaugeHuntingPoint_Spark.alpha 		= 0.0f;
		} else {
			// Only the last six digits count, divided by 100, so the value is 0 to 9999 against a
			// fixed maximum of 10000. For example, 2,345,678 gives 345,678, then 3456, a 34.56%
			// fill.
			ulong ullHPGauge	= PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacter().DisplayHuntingPoint%1000000/100;
			ulong ullMaxHPGauge	= 10000;

			float fHPPercentage = ((float)ullHPGauge/(float)ullMaxHPGauge);
			
			m_Label_HuntingPoint.text 						= string.Format("{0:n0}", ullHPGauge);
			
			m_UISprite_GaugeHuntingPoint.width				= (int)((m_nGaugeHuntingPoint_MaxWidth-m_nGaugeHuntingPoint_MinWidth)*fHPPercentage)+m_nGaugeHuntingPoint_MinWidth;
			
			//SPARK
			float fSpax = PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacter().GetInterpTime_HuntingPoint();
			// Spark alpha follows a half sine of the interpolation time: 0 at t = 0 and t = 1,
			// full at t = 0.5.
			m_UISprite_GaugeHuntingPoint_Spark.alpha 		= Mathf.Sin(fSpax * Mathf.PI);
		}
	}

	void Update	()
	{	
		// Runs every frame, so the labels and gauges follow account data without explicit refresh
		// calls; nothing is updated while no account is loaded.
		if(PAGameDataManager.instance.GetCurrentAccount()!=null)
		{
			SetTotalTam();
		
			if(PAGameDataManager.instance.GetCurrentAccount().GetCharacterCount()>0)
			{		
				setMP();
				setHuntingPointGauge();
			}
		}
		
	}
	
	
	private void showNoCharacterButtonClickMsg()
	{
		PAGlobalUI.Instance.m_Messagebox.AddLogMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText,"EmptyCharacter"));
	}
	
	//퀘스트가 없는데 스프라이트만 COMPLETE상태 일 경우도 있기때문에..
	public void ResetQuestSprite()
	{
		// Exactly one of the on and off sprites is active afterwards, decided from IsQuestOn and
		// not from the sprite's previous state.
		if(m_QuestAchievement.IsQuestOn()==true) {
			m_UISprite_QuestOn.gameObject.SetActive(true);
			m_UISprite_QuestOff.gameObject.SetActive(false);
		} else {
			m_UISprite_QuestOn.gameObject.SetActive(false);
			m_UISprite_QuestOff.gameObject.SetActive(true);
		}
	}
	
	private void onGuestLoginFinish()
	{
		// The account is deleted before switching to login; this is used as the OK callback of the
		// guest confirmation box.
		PAGameDataManager.instance.DeleteCurrentAccount();
		LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Login);
	}
	
	/// <summary>
	/// Dispatches on the sender's exact GameObject name; a name that matches no branch does
	/// nothing.
	/// </summary>
	private void OnButtonClick(GameObject sender)
	{
		//Account.
		if(string.Compare(sender.name, "Button_Menu_Account")==0) {
			// Guest logins must confirm first: Cancel passes no callback, and OK runs
			// onGuestLoginFinish.
			if(PAGameDataManager.instance.GetCurrentAccount().GuestLogin==true) {
				PAGlobalUI.Instance.m_Messagebox.ShowMessageBox();
				PAGlobalUI.Instance.m_Messagebox.SetMessage(PADataManager.Instance.GetText(PADataManager.PADataType.LocalText, "LOCAL_Login_GuestLogin_Finish"));
				PAGlobalUI.Instance.m_Messagebox.SetTwoButtonMode(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Cancel"), 
		                                                         PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Ok"),
		                                                         null,
		                                                         onGuestLoginFinish);
			} else {
				LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Account);
			}
		}
		//Option
		else if(string.Compare(sender.name, "Button_Menu_Option")==0) {
			LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Option);
		}
		//Character01
		else if(string.Compare(sender.name, "Button_Char_0")==0) {
			// Button_Char_N switches only for a non-ghost account with more than N characters.
			// Otherwise the empty-character message is logged and OnCompleteToastMessage is called
			// instead of a switch.
			if(PAGameDataManager.instance.GetCurrentAccount().IsGhostUser()==false && PAGameDataManager.instance.GetCurrentAccount().GetCharacterCount()>0)
			{
				LMHBattle.Instance.ChangeCurrentPlayer(0);
			} else {
				showNoCharacterButtonClickMsg();
				LMHBattle.Instance.OnCompleteToastMessage();
			}
		}
		//Character02
		else if(string.Compare(sender.name, "Button_Char_1")==0) {
			if(PAGameDataManager.instance.GetCurrentAccount().IsGhostUser()==false && PAGameDataManager.instance.GetCurrentAccount().GetCharacterCount()>1)
			{
				LMHBattle.Instance.ChangeCurrentPlayer(1);
			} else {
				showNoCharacterButtonClickMsg();
				LMHBattle.Instance.OnCompleteToastMessage();
			}
		}
		//Character03
		else if(string.Compare(sender.name, "Button_Char_2")==0) {
			if(PAGameDataManager.instance.GetCurrentAccount().IsGhostUser()==false && PAGameDataManager.instance.GetCurrentAccount().GetCharacterCount()>2)
			{
				LMHBattle.Instance.ChangeCurrentPlayer(2);
			} else {
				showNoCharacterButtonClickMsg();
				LMHBattle.Instance.OnCompleteToastMessage();
			}
		}
		//Character04
		else if(string.Compare(sender.name, "Button_Char_3")==0) {
			if(PAGameDataManager.instance.GetCurrentAccount().IsGhostUser()==false && PAGameDataManager.instance.GetCurrentAccount().GetCharacterCount()>3)
			{
				LMHBattle.Instance.ChangeCurrentPlayer(3);
			} else {
				showNoCharacterButtonClickMsg();
				LMHBattle.Instance.OnCompleteToastMessage();
			}
		}
		//Character05
		else if(string.Compare(sender.name, "Button_Char_4")==0) {
			if(PAGameDataManager.instance.GetCurrentAccount().IsGhostUser()==false && PAGameDataManager.instance.GetCurrentAccount().GetCharacterCount()>4)
			{
				LMHBattle.Instance.ChangeCurrentPlayer(4);
			} else {
				showNoCharacterButtonClickMsg();
				LMHBattle.Instance.OnCompleteToastMessage();
			}
		}
		//Boss.
		else if(string.Compare(sender.name, "Button_Menu_Boss")==0) {
			LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.BossModeReady);
		}
		//Blacksmith.
		else if(string.Compare(sender.name, "Button_Menu_Blacksmith")==0) {
			LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Blacksmith);
		}
		//NewBlacksmith.
		else if(string.Compare(sender.name, "Button_Menu_NewBlacksmith")==0) {
			LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.NewBlacksmith);
		}
		//NewSkill.
		else if(string.Compare(sender.name, "Button_Menu_NewSkill")==0) {
			LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.NewSkillBook);
		}
		//Skill.
		else if(string.Compare(sender.name, "Button_Menu_Skill")==0) {
			LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.SkillBook);
		}
		//Tam Game.
		else if(string.Compare(sender.name, "Button_Menu_TamGame")==0) {
			//no character에 대한 시스템 메시지는 MesssageBox에서 채팅처럼 자동으로 출력되도록 수정 됨...
			if(PAGameDataManager.instance.GetCurrentAccount().IsGhostUser()==true)
			{
				PAGlobalUI.Instance.m_Messagebox.AddLogMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "NoActivatedCharacter"));
				LMHBattle.Instance.OnCompleteToastMessage();
			} else {
				LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.TamGame);
			}
		}


		//Lucky Paper Recommend
		else if(string.Compare(sender.name, "Button_Menu_LuckyPaper")==0) {
			LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.LuckyPaper);
		}		
		//Quest.
		else if(string.Compare(sender.name, "Button_Menu_Quest")==0) {
			// Opens the quest panel and calls OnCompleteToastMessage, like the refused character
			// buttons.
			m_QuestAchievement.ShowUI();
			LMHBattle.Instance.OnCompleteToastMessage();
		}		
	}
}
