/*
 * Builds and fills a vertical list of reward rows for a battle result. Initialize shows four fixed
 * rows (tam, experience, crystal and bonus crystal), followed by one row per merged item.
 * InitializeTamGame shows one tam row per hunting point plus a total label. Both grow a shared
 * pool of cells cloned from a template, hide every pooled cell and activate only the rows they
 * fill. Both then call onScaleFinished, which reveals the content, resets the scroll view and runs
 * the caller's callback before the method returns.
 */
using UnityEngine;
using System.Collections.Generic;

public class LMHBattleUI_BattleReward : MonoBehaviour 
{
	public GameObject m_GO_Motion;
	
	public GameObject m_GO_Content;
	
	public UIScrollView m_ScrollView_Content;
	
	public GameObject m_GO_RewardCell;
	
	public UILabel m_UILabel_TotalTam;
	
	/// <summary>
	/// Pool of row cells; index 0 is the template's own component and the clones follow it. Cells
	/// are never removed, so the pool only grows to the largest count ever needed.
	/// </summary>
	private List<LMHBattleUI_RewardCell> m_listRewardCell		= new List<LMHBattleUI_RewardCell>();

	public delegate	void OnFinishMotion();
	
	/// <summary>
	/// Set by each Initialize method and invoked by onScaleFinished.
	/// </summary>
	private OnFinishMotion m_finishMotion;
	
	public void Initialize( ulong tam, ulong exp, ulong crystal, ulong bonusCrystal, List<arca.ItemInfo> itemList, OnFinishMotion onFinishMotion )
	{
		m_GO_Motion.SetActive( false );
		
		m_GO_Content.SetActive( false );
		
		gameObject.SetActive( true );
		
		if( m_UILabel_TotalTam != null )
			m_UILabel_TotalTam.gameObject.SetActive( false );
		
		m_finishMotion = onFinishMotion;
		
		// 기본 던전 클리어 이외에 스크롤, 책, 경험치 등의 정보는 위아래로 적당히 자리잡고 있는 상태임. 그걸 위,아래로 몰아서 잘 보이도록 바꿔줌.
		List<arca.ItemInfo> itemListForUI = new List<arca.ItemInfo>();
		// Items below 10000 each keep their own row. Ids 10000, 10002 and 20000 are merged into
		// one row per id by summing amounts into the first entry seen, and every other id is
		// dropped. Example: two 10000 entries with amounts 1 and 2 give one row with amount 3.
		foreach( arca.ItemInfo eachItem in itemList )
		{
			if( eachItem.name_id < 10000 )
			{
				itemListForUI.Add( eachItem );
			}
			else if( eachItem.name_id == 10000 || eachItem.name_id == 10002 || eachItem.name_id == 20000 )
			{		
				bool bIsContain = false;
				for( int i = 0; i < itemListForUI.Count; i++ )
				{
					if( itemListForUI[i].name_id == eachItem.name_id )
					{
						bIsContain = true;
						
						itemListForUI[i].amount += eachItem.amount;
						
						break;
					}
				}
				
				if( false == bIsContain )
				{
					itemListForUI.Add( eachItem );      
				}
			}
		}
		
		// Example: three merged items need 7 cells, and the items fill indexes 4 to 6.
		int nCellNeedCount = itemListForUI.Count + 4;                            // 기본 클리어타입에 해당하는 정보(보상, 경험치, 크리스탈, 특별보너스 크리스탈) 4개 + 보스 스크롤 등의 나머지 아이템 

		while( m_listRewardCell.Count < nCellNeedCount )
		{
			// The first pooled cell reuses the template itself rather than a clone.
			if( 0 == m_listRewardCell.Count )
			{
				m_listRewardCell.Add( m_GO_RewardCell.GetComponent<LMHBattleUI_RewardCell>() );
			}
			else
			{
				GameObject gameObject_cell = Instantiate( m_GO_RewardCell ) as GameObject;
				
				gameObject_cell.transform.parent        = m_GO_RewardCell.transform.parent;
				gameObject_cell.transform.localScale    = Vector3.one;
				
				Vector3 pos = m_GO_RewardCell.transform.localPosition;
				// Each clone sits below the template by its index times the template's BoxCollider
				// height; with a height of 80, the cell at index 3 lands 240 units below.
				pos.y -= (m_GO_RewardCell.collider as BoxCollider).size.y * m_listRewardCell.Count;
				gameObject_cell.transform.localPosition = pos;
				
				m_listRewardCell.Add( gameObject_cell.GetComponent<LMHBattleUI_RewardCell>() );
			}
		}
		
		// Hiding every pooled cell first keeps rows from an earlier, longer list from staying
		// visible; the initialize calls below re-activate only the rows they fill.
		foreach( LMHBattleUI_RewardCell eachCell in m_listRewardCell )
		{
			eachCell.gameObject.SetActive( false );
		}
		
		m_listRewardCell[0].InitializeManual		(	"couponlist_ico_tam",
														PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Battle_Reward_AcquiredTam"),
														string.Format("{0:n0}", tam) );
		
		m_listRewardCell[1].InitializeManual_UnitySprite	(	"icon_lv",
														    PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Battle_Reward_Exp"),
														    string.Format("{0:n0}", exp) );
		
		m_listRewardCell[2].InitializeManual		(	"account_ico_jewel",
														PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Battle_Reward_Crystal"),
		                                                string.Format("{0:n0}", crystal) );
		
		m_listRewardCell[3].InitializeManual		(	"account_ico_jewel", 
														PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Battle_Reward_BonusCrystal"),
		                                                string.Format("{0:n0}", bonusCrystal) );        // 서버에서 던전별 인원별 특별보너스 크리스탈 지급 제공. 클라이언트는 그냥 그대로 보여준다.
 
		for( int i = 0; i < itemListForUI.Count; i++ )
		{
			m_listRewardCell[4+i].Initialize( itemListForUI[i] );
		}
		
		m_GO_Motion.SetActive( true );
		
		// Runs the finish callback synchronously, so the caller's callback fires before Initialize
		// returns.
		onScaleFinished();
		
        itemListForUI.Clear();
	}
	
	/// <summary>
	/// Shows the content, snaps the scroll view back to its start, then invokes the stored
	/// callback.
	/// </summary>
	void	onScaleFinished()
	{
		m_GO_Content.SetActive( true );

		m_ScrollView_Content.ResetPosition();
		
		m_finishMotion();
	}
	
	// 텀게임
	public void     InitializeTamGame( List<arca.HuntingPoint> listHuntingPoint, OnFinishMotion onFinishMotion )
	{
		m_GO_Motion.SetActive( false );
		
		m_GO_Content.SetActive( false );
		
		gameObject.SetActive( true );
		
		// The total label is shown only on this path; Initialize hides it.
		if( m_UILabel_TotalTam != null )
			m_UILabel_TotalTam.gameObject.SetActive( true );

		m_finishMotion = onFinishMotion;
		
		int nCellNeedCount = listHuntingPoint.Count;                            
		
		while( m_listRewardCell.Count < nCellNeedCount )
		{
			if( 0 == m_listRewardCell.Count )
			{
				m_listRewardCell.Add( m_GO_RewardCell.GetComponent<LMHBattleUI_RewardCell>() );
			}
			else
			{
				GameObject gameObject_cell = Instantiate( m_GO_RewardCell ) as GameObject;
				
				gameObject_cell.transform.parent        = m_GO_RewardCell.transform.parent;
				gameObject_cell.transform.localScale    = Vector3.one;
				
				Vector3 pos = m_GO_RewardCell.transform.localPosition;
				pos.y -= (m_GO_RewardCell.collider as BoxCollider).size.y * m_listRewardCell.Count;
				gameObject_cell.transform.localPosition = pos;
				
				m_listRewardCell.Add( gameObject_cell.GetComponent<LMHBattleUI_RewardCell>() );
			}
		}
		
		foreach( LMHBattleUI_RewardCell eachCell in m_listRewardCell )
		{
			eachCell.gameObject.SetActive( false );
		}

		int nIndex = 0;
		ulong ulTamSum = 0;
		// Each hunting point is divided by 100 with integer division, dropping the remainder, and
		// the total sums the truncated values. Example: 12345 and 250 show as 123 and 2, for a
		// total of 125.
		foreach( arca.HuntingPoint msg_HuntingPoint in listHuntingPoint )
		{
			m_listRewardCell[nIndex].InitializeManual		(	"couponlist_ico_tam",
			                                                 PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "TamGame_Reward_Tam"),
			                                                 string.Format("{0:n0}", ( msg_HuntingPoint.hunting_point / 100) ) );
			ulTamSum += (msg_HuntingPoint.hunting_point / 100);
			++nIndex;
		}
		
		if( m_UILabel_TotalTam != null )
		{
			m_UILabel_TotalTam.text = string.Format("{0:n0}", ulTamSum );
		}
		
		m_GO_Motion.SetActive( true );
		
		onScaleFinished();
	}
}
