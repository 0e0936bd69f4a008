/*
 * Drives a panel with quest and achievement tabs. DoRequestQuestList starts a chain: the quest
 * reply fills the quest book and only then requests achievements. The achievement reply fills the
 * achievement book and tells the normal battle UI that the lists are done. Button clicks are
 * routed by the sender's object name. Tab switches go through changeState, which sets the title,
 * disables the active tab's button and shows only that tab's book.
 */
using UnityEngine;

public class LMHUI_QuestAchievement : MonoBehaviour 
{
	public GameObject m_BlackBg;

	public GameObject m_GO_BookBg;
	
	public LMHBattleUI_NewQuest m_QuestBook;
	
	public LMHBattleUI_Achievement m_AchievementBook;
	
	public	PAUILabel	m_Label_Title;
	
	public	LMUIButtonImage	m_Button_Quest;
	
	public 	LMUIButtonImage	m_Button_Achievement;
	
	public enum InfoType
	{
		Quest,
		Achievement
	}
	
	public enum QuestAchievementState
	{
		Quest_Normal = 0,
		Quest_Popup,
		Achievement_Normal,
		Achievement_Popup
	}
	
	public void DoRequestQuestList()
	{
		PANetwork.Instance.GetQuestNetwork().DoRequestQuestList( new PANetwork_2_Quest.OnQuestListDelegate(onQuestListComplete) );
	}
	
	/// <summary>
	/// Requesting achievements here, not alongside quests, makes the battle UI notification wait
	/// for both replies.
	/// </summary>
	void onQuestListComplete( arca.ARCACLIENT_QUEST_LIST_ACK_PACKET ackPacket )
	{
		m_QuestBook.Initialize( ackPacket.quests );
		
		doRequestAchievementList();
	}
	
	void doRequestAchievementList()
	{
		PANetwork.Instance.GetAchievementNetwork().DoRequestAchievementList( new PANetwork_2_Achievement.OnAchievementListDelegate(onAchievementListComplete) );
	}
	
	void onAchievementListComplete( arca.ARCACLIENT_ACHIEVEMENT_LIST_ACK_PACKET ackPacket )
	{
		m_AchievementBook.Initialize( ackPacket.achievements );
		LMHBattle.Instance.m_BattleUI_Normal.OnQuestListCompleted();
	}
	
	/// <summary>
	/// Always opens on the quest tab.
	/// </summary>
	public void ShowUI()
	{
		gameObject.SetActive( true );
		
		m_BlackBg.SetActive(true);
		m_GO_BookBg.SetActive( true );
		
		changeType( InfoType.Quest );
	}

	/// <summary>
	/// Hides both books along with the backgrounds before deactivating the panel.
	/// </summary>
	public void HideUI()
	{
		m_GO_BookBg.SetActive( false );
		
		m_QuestBook.HideUI();
		m_AchievementBook.HideUI();
		
		m_BlackBg.SetActive(false);
		
		gameObject.SetActive( false );
	}

	/// <summary>
	/// Compares the clicked object's name against each button name; any other name is ignored.
	/// </summary>
	void OnButtonClick( GameObject sender )
	{
		if( 0 == string.Compare( sender.name, "Button_Close" ))
		{
			Debug.Log("Button Close");
			HideUI();
		}
		else if( 0 == string.Compare( sender.name, "Button_Quest" ))
		{
			changeType( InfoType.Quest );
		}
		else if( 0 == string.Compare( sender.name, "Button_Achievement" ))
		{
			changeType( InfoType.Achievement );
		}
		else if( 0 == string.Compare( sender.name, "Button_CloseQuestResult" ))
		{
			m_QuestBook.CloseResult();
		}
	}
	
	/// <summary>
	/// Each tab maps to its normal state; the popup states are never chosen here.
	/// </summary>
	void changeType( InfoType type )
	{
		switch( type )
		{
		case InfoType.Quest:
			changeState( QuestAchievementState.Quest_Normal );
			break;
		case InfoType.Achievement:
			changeState( QuestAchievementState.Achievement_Normal );
			break;
		}
	}
	
	/// <summary>
	/// The popup states leave everything unchanged.
	/// </summary>
	void	changeState( QuestAchievementState state )
	{
		switch( state )
		{
		case QuestAchievementState.Quest_Normal:
				{
					m_Label_Title.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Tag_Quest_Title");
					m_Button_Quest.DisableButton();
					m_Button_Achievement.EnableButton();
					
					m_QuestBook.ShowUI();
					m_AchievementBook.HideUI();
				}
			break;
			
		case QuestAchievementState.Quest_Popup:
			break;
			
		case QuestAchievementState.Achievement_Normal:
				{
					m_Label_Title.text = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Tag_Achievement_Title");
					m_Button_Quest.EnableButton();
					m_Button_Achievement.DisableButton();
					
					m_QuestBook.HideUI();
					m_AchievementBook.ShowUI();
				}
			break;
			
		case QuestAchievementState.Achievement_Popup:
			break;
		}
	}
	
	public bool IsQuestOn()
	{
		return m_QuestBook.IsQuestOn();
	}
	
	public void Initialize( arca.ARCACLIENT_QUEST_LIST_ACK_PACKET ackPacket )
	{
		
	}
}
