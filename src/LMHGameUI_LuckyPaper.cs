/*
 * Runs the raffle-ticket screen: StartLMHGameUI sets the playing flag and calls initialize, which
 * collects the ticket cells from the scroll panel and starts three async requests (banner bundle,
 * event banner bundle and ticket book). When the ticket book reply arrives, it fills the ticket
 * list and reward table, draws the cells and attaches this screen as an event observer. The banner
 * bundle callback and the ticket book callback each call addInitCount, and after both have run the
 * pending game mode change is completed. Clicking a cell's draw button requests that ticket's
 * reward, and OnRaffleRewardBook shows a result popup or a failure box. StopLMHGameUI clears the
 * flag so late callbacks discard their results.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class LMHGameUI_LuckyPaper : LMHGameUI, LMHIEventObserver
{
	#region Reward Class.

	/// <summary>
	/// One grade of the reward table: its prize and a win number taken from the server entry's
	/// amount or from the event's origin or event amount.
	/// </summary>
	private class Reward
	{
		public Reward(uint grade, ulong prize, ulong WinNumber) {
			m_grade = grade;
			m_prize = prize;
			m_winNumber = WinNumber;
		}

		public uint Grade { get { return m_grade; } }
		public ulong Prize { get { return m_prize; } }
		public ulong WinNumber { get { return m_winNumber; } }

		private uint m_grade;
		private ulong m_prize;
		private ulong m_winNumber;
	}

	#endregion

	/// <summary>
	/// Grades 1 through 4 are built by the reward makers, matching the four prize labels in
	/// UpdateRewardTips.
	/// </summary>
	private static int MAX_REWARD_NUM = 4;

	/// <summary>
	/// Filled from the latest ticket book reply, and FindWinPrize reads prizes from it.
	/// </summary>
	private List<Reward> m_Rewards = new List<Reward>();

	public LMUIButtonScale m_LMUIButtonScale_BackButton;

	public UITexture m_UITexture_Banner;

	public GameObject m_GO_Tip;
	public LMUIButtonMessage m_LMUIButtonMessage_CloseTip;
	public LMUIButtonMessage m_LMUIButtonMessage_ResultOk;
	public PAUILabel m_Label_Current;
	public PAUILabel m_Label_RaffleTimeInfo;
	public UIPanel m_ScrollPanel;

	public GameObject m_GO_BlackBg;
	public LMHRaffleUI_PopUp m_ResultPopUp;

	public GameObject m_GO_EmptyMessage;
	public PAUILabel m_Label_EmptyMessage;

	private List<arca.RaffleTicket> m_raffleList;		// index 0이 제일 아래쪽, 최신의 복권이다.
	private List<LMHRaffleUI_Cell> m_raffleCell;

	/// <summary>
	/// True between StartLMHGameUI and StopLMHGameUI, and async callbacks check it to decide
	/// whether to apply or discard their results.
	/// </summary>
	private bool m_bPlaying = false;

	private RALTENORAssetBundleData m_loadedAssetBundle = null;

	/// <summary>
	/// Reset to 0 in initialize and raised by the banner bundle and ticket book callbacks; the
	/// event banner does not count.
	/// </summary>
	private int m_nInitCount = 0;
	/// <summary>
	/// Returned by FindWinPrize when no prize is known, and since it is never assigned it holds the
	/// ulong default 0.
	/// </summary>
	private static ulong UNDEFINED_WIN_PRIZE;

	#region RewardTip

	public PAUILabel m_Label_Tip_Title;
	public PAUILabel m_Label_Tip_Description;
	public PAUILabel m_Label_Tip_Prize_Grade1;
	public PAUILabel m_Label_Tip_Prize_Grade2;
	public PAUILabel m_Label_Tip_Prize_Grade3;
	public PAUILabel m_Label_Tip_Prize_Grade4;

	public GameObject m_GO_2DSpriteTipEvent;
	public UITexture m_UITexture_Event_Banner;

	private RALTENORAssetBundleData m_loadedEventAssetBundle = null;

	#endregion

	#region LMHIEventObserver members

	/// <summary>
	/// Handles only RAFFLE_TICKET events: on Start, a first item that is RaffleTicketData switches
	/// the tip to event rewards, and on End the screen returns to Battle_Normal. An empty list or
	/// another data type leaves the tip unchanged.
	/// </summary>
	void LMHIEventObserver.Receive(RALTENOREventScheduler.State state, RALTENORGameData_Event.Contents contents, List<RALTENORGameData_Event.EventData> dataList)
	{
		if (state == RALTENOREventScheduler.State.Start) {
			if (contents == RALTENORGameData_Event.Contents.RAFFLE_TICKET) {
				if (dataList.Count > 0) {
					RALTENORGameData_Event.RaffleTicketData data = dataList [0] as RALTENORGameData_Event.RaffleTicketData;
					if (data != null) {
						updateTipUIToEventUI(makeEventRewards(data), data.Multiple);
					}
				}
			}
		} else if (state == RALTENOREventScheduler.State.End) {
			if (contents == RALTENORGameData_Event.Contents.RAFFLE_TICKET) {
				LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Battle_Normal);
			}
		}
			
	}

	#endregion

	#region helper method

	/// <summary>
	/// Builds grades 1 to 4 (loop i = 0..3, so grade = i + 1), each pairing the prize from
	/// m_Rewards with the event's amount for that grade. A grade absent from m_Rewards gets
	/// UNDEFINED_WIN_PRIZE.
	/// </summary>
	private List<Reward> makeEventRewards(RALTENORGameData_Event.RaffleTicketData data)
	{
		if (data == null) {
			return null;
		}

		if (m_Rewards == null) {
			return null;
		}

		List<Reward> rewards = new List<Reward> ();

		for (uint i = 0; i < MAX_REWARD_NUM; ++i) {
			uint grade = i + 1;
	
			Reward reward = new Reward (
				grade, 
				FindWinPrize (grade), 
				data.FindEventAmount(grade)); 
			rewards.Add (reward);
		}
		
		return rewards;
	}

	/// <summary>
	/// Same as makeEventRewards, except that the third value comes from FindOriginAmount.
	/// </summary>
	private List<Reward> makeOriginRewards(RALTENORGameData_Event.RaffleTicketData data)
	{
		if (data == null) {
			return null;
		}

		if (m_Rewards == null) {
			return null;
		}

		List<Reward> rewards = new List<Reward> ();

		for (uint i = 0; i < MAX_REWARD_NUM; ++i) {
			uint grade = i + 1;

			Reward reward = new Reward (
				grade, 
				FindWinPrize (grade), 
				data.FindOriginAmount(grade)); 
			rewards.Add (reward);
		}

		return rewards;
	}

	/// <summary>
	/// Looks the grade up in the server reward table, and falls back to UNDEFINED_WIN_PRIZE when
	/// the table is null or has no such grade.
	/// </summary>
	private ulong FindWinPrize(uint grade)
	{
		if (m_Rewards == null) {
			return UNDEFINED_WIN_PRIZE;
		}

		Reward reward = FindReward (m_Rewards, grade);
		if (reward == null) {
			return UNDEFINED_WIN_PRIZE;
		}

		return reward.Prize;
	}
		
	/// <summary>
	/// Shows the normal banner and hides both event visuals. The texts go through string.Format
	/// with no arguments, so they must not hold {0}-style placeholders.
	/// </summary>
	private void updateTipUIToBasicUI(List<Reward> rewards)
	{
		m_GO_2DSpriteTipEvent.SetActive (false);
		m_UITexture_Banner.gameObject.SetActive (true);
		m_UITexture_Event_Banner.gameObject.SetActive (false);

		m_Label_Tip_Title.text = string.Format (PADataManager.Instance.GetText (PADataManager.PADataType.TipText, "TIP_LuckyPaper_01"));
		m_Label_Tip_Description.text = string.Format (PADataManager.Instance.GetText (PADataManager.PADataType.TipText, "TIP_LuckyPaper_02"));

		UpdateRewardTips (rewards);
	}

	/// <summary>
	/// The title uses the multiplier as {0}, and the description uses it as both {0} and {1}.
	/// </summary>
	private void updateTipUIToEventUI(List<Reward> rewards, ulong multiple)
	{
		m_GO_2DSpriteTipEvent.SetActive (true);
		m_UITexture_Event_Banner.gameObject.SetActive (true);
		m_UITexture_Banner.gameObject.SetActive (false);

		m_Label_Tip_Title.text = string.Format (PADataManager.Instance.GetText (PADataManager.PADataType.TipText, "TIP_LuckyPaper_EventTitle"), multiple);
		m_Label_Tip_Description.text = string.Format (PADataManager.Instance.GetText (PADataManager.PADataType.TipText, "TIP_LuckyPaper_EventDescription"), multiple, multiple);

		UpdateRewardTips (rewards);
	}

	/// <summary>
	/// Each label gets the prize as {0} and the win number as {1}. A grade missing from the list,
	/// or a null list, leaves that label's earlier text in place.
	/// </summary>
	private void UpdateRewardTips(List<Reward> rewards)
	{
		Reward reward = FindReward (rewards, 1);
		if (reward != null) {
			m_Label_Tip_Prize_Grade1.text = string.Format (PADataManager.Instance.GetText (PADataManager.PADataType.TipText, "TIP_LuckyPaper_Prize"), reward.Prize, reward.WinNumber);
		}
		reward = FindReward (rewards, 2);
		if (reward != null) {
			m_Label_Tip_Prize_Grade2.text = string.Format (PADataManager.Instance.GetText (PADataManager.PADataType.TipText, "TIP_LuckyPaper_Prize"), reward.Prize, reward.WinNumber);
		}
		reward = FindReward (rewards, 3);
		if (reward != null) {
			m_Label_Tip_Prize_Grade3.text = string.Format (PADataManager.Instance.GetText (PADataManager.PADataType.TipText, "TIP_LuckyPaper_Prize"), reward.Prize, reward.WinNumber);
		}
		reward = FindReward (rewards, 4);
		if (reward != null) {
			m_Label_Tip_Prize_Grade4.text = string.Format (PADataManager.Instance.GetText (PADataManager.PADataType.TipText, "TIP_LuckyPaper_Prize"), reward.Prize, reward.WinNumber);
		}
	}

	/// <summary>
	/// List.Find returns the first match or null, so duplicate grades resolve to their first entry.
	/// </summary>
	private static Reward FindReward(List<Reward> srcRewards, uint Grade)
	{
		if (srcRewards == null) {
			return null;
		}

		return srcRewards.Find (
			x => x.Grade == Grade
		);
	}
	#endregion

	#region LMHGameUI_LuckyPaper members

	/// <summary>
	/// The flag is set before initialize so that any load callback completing during the requests
	/// already sees the screen as playing.
	/// </summary>
	public override void StartLMHGameUI ()
	{
		m_bPlaying = true;
		PASoundManager.Instance.StartDucking ();
		initialize ();
	}
	
	/// <summary>
	/// Clearing the flag first makes pending callbacks unload or skip their work, and clear also
	/// detaches the event observer.
	/// </summary>
	public override void StopLMHGameUI ()
	{
		m_GO_Tip.SetActive (false);
		m_bPlaying = false;
		PASoundManager.Instance.FinishDucking ();
		clear ();
		unloadAssetBundle ();
	}

	/// <summary>
	/// Resets popups, rebuilds the cell and ticket lists, and zeroes the init count before firing
	/// the requests, so replies from this run start from empty state.
	/// </summary>
	private void initialize()
	{
		m_GO_BlackBg.SetActive (false);
		m_ResultPopUp.gameObject.SetActive (false);
		m_GO_EmptyMessage.SetActive (false);

		m_Label_EmptyMessage.text = PADataManager.Instance.GetText (PADataManager.PADataType.CommonText, "NotEnoughRaffle");

		if (m_raffleCell != null) {
			m_raffleCell.Clear();
		}
		m_raffleCell = new List<LMHRaffleUI_Cell>();
		
		// Only direct children with an LMHRaffleUI_Cell count, and their child order becomes the
		// cell order.
		for (int i = 0; i < m_ScrollPanel.transform.childCount; i++)
		{
			LMHRaffleUI_Cell cell = m_ScrollPanel.transform.GetChild(i).GetComponent<LMHRaffleUI_Cell>();
			if (cell != null)
			{
				m_raffleCell.Add(cell);
			}
		}

		m_Label_Current.gameObject.SetActive(false);
		m_Label_RaffleTimeInfo.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Tag_Raffle_LottoTime");

		// Every cell starts disabled, and initializeCells enables only as many as there are
		// tickets.
		for (int i = 0; i < m_raffleCell.Count; i++)
		{
			m_raffleCell[i].SetEnable(false);
		}
		
		if (m_raffleList != null) {
			m_raffleList.Clear();
		}		
		m_raffleList = new List<arca.RaffleTicket> ();
		m_nInitCount = 0;

		string fileName = "LuckyPaper";
		LMHAssetBundleManager.Instance.RequestLoadAssetBundle (fileName, onLoadAssetBundleComplete);

		Debug.Log ("[TicketUpdate][initialize]");
		LMHAssetBundleManager.Instance.RequestLoadAssetBundle (getEventBannerTextureName(), onLoadEventAssetBundleComplete);

		// The reply goes to onRaffleTicketBook, which both fills the list and counts toward
		// completion.
		PANetwork.Instance.GetRaffleTicketNetwork().DoRequestRaffleTicketBook(onRaffleTicketBook);
	}

	/// <summary>
	/// Called each time the tip opens: it resets the tip to the basic rewards, then asks the
	/// scheduler for a notification, which can switch the layout again through Receive.
	/// </summary>
	private void init_Tip()
	{
		//Update Reward Tip
		updateTipUIToBasicUI(m_Rewards);
		
		//Set Observer
		RALTENOREventScheduler.GetInstance ().RequestNotify (this);
	}

	/// <summary>
	/// Banner bundle plus ticket book make 2 and trigger the mode change. Because the check is
	/// &gt;=, any further call triggers it again.
	/// </summary>
	private void addInitCount()
	{
		m_nInitCount++;

		if (m_nInitCount >= 2) {
			LMHSceneGame.Instance.OnCompleteBattleChangeGameMode();
		}
	}

	/// <summary>
	/// The bundle is stored even when not playing, so unloadAssetBundle can delete it right away.
	/// The count rises whether or not the main asset is a texture, and a failed load adds nothing,
	/// so the mode change keeps waiting.
	/// </summary>
	private void onLoadAssetBundleComplete(bool bSuccess, RALTENORAssetBundleData loadedAssetBundle, string strFileName, int nUserKey)
	{
		if (bSuccess) {
			m_loadedAssetBundle = loadedAssetBundle;

			if (m_bPlaying) {
				if (loadedAssetBundle.m_AssetBundle.mainAsset is Texture2D) {
					m_UITexture_Banner.mainTexture = loadedAssetBundle.m_AssetBundle.mainAsset as Texture2D;
				}

				addInitCount();
			} else {
				unloadAssetBundle();
			}
		}
	}

	/// <summary>
	/// The texture reference is dropped before the bundle is deleted. After the first call the null
	/// check limits later calls to clearing the texture.
	/// </summary>
	private void unloadAssetBundle()
	{
		m_UITexture_Banner.mainTexture = null;

		if (m_loadedAssetBundle != null) {
			LMHAssetBundleManager.Instance.DeleteAssetBundle(m_loadedAssetBundle.m_strFilename);
			m_loadedAssetBundle = null;
		}
	}

	/// <summary>
	/// Mirrors onLoadAssetBundleComplete for the event banner, but it does not add to the init
	/// count.
	/// </summary>
	private void onLoadEventAssetBundleComplete(bool bSuccess, RALTENORAssetBundleData loadedAssetBundle, string strFileName, int nUserKey)
	{
		if (bSuccess) {
			m_loadedEventAssetBundle = loadedAssetBundle;

			if (m_bPlaying) {
				if (loadedAssetBundle.m_AssetBundle.mainAsset is Texture2D) {
					m_UITexture_Event_Banner.mainTexture = loadedAssetBundle.m_AssetBundle.mainAsset as Texture2D;
				}
			} else {
				unloadEventAssetBundle();
			}
		}
	}

	private void unloadEventAssetBundle()
	{
		m_UITexture_Event_Banner.mainTexture = null;
		
		if (m_loadedEventAssetBundle != null) {
			LMHAssetBundleManager.Instance.DeleteAssetBundle(m_loadedEventAssetBundle.m_strFilename);
			m_loadedEventAssetBundle = null;
		}
	}
	
	/// <summary>
	/// Emptying m_raffleCell makes initializeCells return early until initialize collects the cells
	/// again.
	/// </summary>
	private void clear()
	{
		if (m_raffleCell != null) {
			m_raffleCell.Clear();
		}

		if (m_raffleList != null) {
			m_raffleList.Clear();
		}

		detachToEventSubject ();
	}

	#endregion

	#region PENetwork members

	/// <summary>
	/// Tickets are appended in packet order to the list that initialize emptied. The reward table,
	/// tip and cells are updated even after Stop; only counting and observer attachment are skipped
	/// then.
	/// </summary>
	private void onRaffleTicketBook(arca.ARCACLIENT_RAFFLE_TICKET_BOOK_ACK_PACKET ackPacket)
	{
		Debug.Log("onRaffleTicketBook    raffle_tickets.Count = " + ackPacket.raffle_tickets.Count);

		int i = 0;
		foreach (arca.RaffleTicket entry in ackPacket.raffle_tickets)
		{
			m_raffleList.Add(entry);
			++i;
		}

		// Cleared before refilling so that grades from an earlier book do not linger.
		m_Rewards.Clear();

		foreach (arca.ARCACLIENT_RAFFLE_TICKET_BOOK_ACK_PACKET.RaffleTicketCfg.RewardEntry entry in ackPacket.raffle_ticket_config.reward_list)
		{
			Reward reward = new Reward(entry.grade, entry.prize, entry.amount);
			m_Rewards.Add(reward);
		}
		updateTipUIToBasicUI (m_Rewards);

		initializeCells();

		if (!m_bPlaying) {
			return;
		}

		addInitCount();

		attachToEventSubject ();
	}

	/// <summary>
	/// On success the local copy of the ticket is patched by id, and a positive prize adds tam and
	/// opens the result popup while zero shows a failure box whose OK redraws the cells. Failure
	/// codes are logged with a localized reason, and an unlisted code gives an empty reason
	/// followed by its number.
	/// </summary>
	private void OnRaffleRewardBook(arca.ARCACLIENT_RAFFLE_TICKET_REWARD_ACK_PACKET ackPacket)
	{
		Debug.Log ("OnRaffleRewardBook    result = " + ackPacket.result);

		if (ackPacket.result == arca.ARCACLIENT_RAFFLE_TICKET_REWARD_ACK_PACKET.eResultCode.RESULT_SUCCESS)
		{
			if (ackPacket.raffle_ticket != null)
			{
				int index = m_raffleList.FindIndex (
					            obj => obj.raffle_ticket_id == ackPacket.raffle_ticket.raffle_ticket_id
				            );
				// A ticket id not found in the list leaves the list as it is, but the popup or
				// failure box still follows.
				if (index >= 0) {
					m_raffleList [index].status = ackPacket.raffle_ticket.status;
					m_raffleList [index].prize_tam_point = ackPacket.raffle_ticket.prize_tam_point;
				}

				if (ackPacket.raffle_ticket.prize_tam_point > 0)
				{
					// 결과창 팝업.
					LMHBattle.Instance.AddAdditionalAccountTam(ackPacket.raffle_ticket.prize_tam_point);
					m_GO_BlackBg.SetActive(true);
					m_ResultPopUp.OpenPopUpRaffle_Result(ackPacket.raffle_ticket.prize_tam_point);
					LMHBattle.Instance.MakeNewEmitter2();
				}
				else
				{
					// 당첨금 0. 실패로 처리.
					PAGlobalUI.Instance.m_Messagebox.ShowMessageBox ();
					PAGlobalUI.Instance.m_Messagebox.SetMessage (PADataManager.Instance.GetText (PADataManager.PADataType.CommonText, "Raffle_Fail"));
					PAGlobalUI.Instance.m_Messagebox.SetOneButtonMode (PADataManager.Instance.GetText (PADataManager.PADataType.CommonText, "Ok"), refresh);
				}

				Debug.Log ("OnRaffleRewardBook\t\tticket  id = " + ackPacket.raffle_ticket.raffle_ticket_id + "\n round = " + ackPacket.raffle_ticket.round
					+ "\n grade = " + ackPacket.raffle_ticket.grade + "\n prize tam point = " + ackPacket.raffle_ticket.prize_tam_point + "\n status = " + ackPacket.raffle_ticket.status);
			}
		}
		else
		{
			string reason = string.Empty;
			switch (ackPacket.result)
			{
			case arca.ARCACLIENT_RAFFLE_TICKET_REWARD_ACK_PACKET.eResultCode.REASON_REQ_FAIL:
				reason = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "ReqFail");
				break;

			case arca.ARCACLIENT_RAFFLE_TICKET_REWARD_ACK_PACKET.eResultCode.REASON_INVALID_RAFFLE_TICKET:
				reason = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "InvalidRaffle");
				break;

			case arca.ARCACLIENT_RAFFLE_TICKET_REWARD_ACK_PACKET.eResultCode.REASON_ALREADY_REWARDED:
				reason = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "AlreadyRewarded");
				break;

			case arca.ARCACLIENT_RAFFLE_TICKET_REWARD_ACK_PACKET.eResultCode.REASON_HAVENO_REWARD:
				reason = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "HaveNoReward");
				break;
			}

			PAGlobalUI.Instance.m_Messagebox.AddLogMessage(string.Format("{0} ({1})", reason, (int)ackPacket.result));
		}
	}

	#endregion

	#region Event handler & onClick member

	/// <summary>
	/// Closes the topmost layer first (tip, then result popup), and only otherwise leaves the
	/// screen. It returns true in every case.
	/// </summary>
	public override bool OnBackButtonPressed()
	{
		if (m_GO_Tip.activeSelf) {
			m_LMUIButtonMessage_CloseTip.OnClick();
		} else if (m_ResultPopUp.gameObject.activeSelf) {
			m_LMUIButtonMessage_ResultOk.OnClick();
		} else {
			m_LMUIButtonScale_BackButton.OnClick();
		}

		return true;
	}

	/// <summary>
	/// Routes clicks by GameObject name, so the scene objects must carry exactly these names.
	/// </summary>
	private void OnButtonClick(GameObject sender)
	{
		if (string.Compare(sender.name, "Button_Back") == 0)
		{
			LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Battle_Normal);
		}
		else if (string.Compare(sender.name, "Button_Draw") == 0)
		{
			clickCell(sender);
		}
		else if (string.Compare(sender.name, "Black_Bg") == 0)
		{
			// A background click acts only while the result popup is open, and the refresh redraws
			// the ticket that OnRaffleRewardBook patched.
			if (m_ResultPopUp.gameObject.activeSelf)
			{
				m_ResultPopUp.ClosePopUpRaffle_Result();
				m_GO_BlackBg.SetActive(false);
				refresh ();
			}
		}
		else if (sender.name == "Button_Tip")
		{
			m_GO_Tip.SetActive(true);
			init_Tip ();
		}
		else if (sender.name == "Button_CloseTip")
		{
			m_GO_Tip.SetActive(false);
		}
	}

	/// <summary>
	/// Initializes the cells. 복권의 정보를 갱신하는 함수.
	/// </summary>
	private void initializeCells()
	{
		// Cells are filled from the last ticket backwards. For example, 5 tickets and 3 cells put
		// tickets 4, 3 and 2 into cells 0, 1 and 2, and tickets 1 and 0 are not shown. Cells left
		// over stay disabled.
		if (m_raffleCell.Count <= 0) return;

		if (m_raffleList == null || m_raffleList.Count == 0)
		{
			m_GO_EmptyMessage.SetActive(true);
			return;
		}

		int raffleCellListIndex = 0;
		for (int i = m_raffleList.Count - 1; i >= 0; i--)
		{
			if (raffleCellListIndex < m_raffleCell.Count)
			{
				m_raffleCell[raffleCellListIndex].SetEnable(true);
				m_raffleCell[raffleCellListIndex].Initialize(m_raffleList[i]);
				raffleCellListIndex++;
			}
		}
	}

	/// <summary>
	/// Redraws from the in-memory list only and sends no network request.
	/// </summary>
	private void refresh()
	{
		initializeCells();
	}

	private void clickCell(GameObject obj)
	{
		// The draw button must sit two levels below its cell's GameObject, or the lookup returns
		// null and the click is ignored.
		LMHRaffleUI_Cell cell = obj.transform.parent.parent.GetComponent<LMHRaffleUI_Cell>();
		if (cell == null) return;

		Debug.Log ("click raffle cell : round = " + cell.Round + ", ticket id = " + cell.TicketId);

		PANetwork.Instance.GetRaffleTicketNetwork().DoRequestRaffleRewarBook(cell.TicketId, OnRaffleRewardBook);
	}

	/// <summary>
	/// Notification is requested only when the scheduler reports a successful attach.
	/// </summary>
	private void attachToEventSubject() {
		bool result = RALTENOREventScheduler.GetInstance ().AttachToSubject (this);

		if (result == true) {
			RALTENOREventScheduler.GetInstance().RequestNotify (this);
		}

		Debug.Log ("LMHGameUI_LuckyPaper - AttachToSubject");

	}

	private void detachToEventSubject() {
		RALTENOREventScheduler.GetInstance().DetachFromSubject(this);
		
		Debug.Log ("LMHGameUI_LuckyPaper - DetachToSubject");
	}

	#endregion

	#region get method

	/// <summary>
	/// Fixed bundle name for the event banner requested in initialize.
	/// </summary>
	private string getEventBannerTextureName()
	{
		string textureName = "LuckyPaperEvent";

		return textureName;
	}

	#endregion
}
