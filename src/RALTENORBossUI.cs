using UnityEngine;
using arca;
using System.Collections.Generic;

/// <summary>
/// Builds the list of open boss stages from the server reply.
/// </summary>
public class RALTENORBossUI : MonoBehaviour
{
	public LMHBossUI_List m_BossUIList;

	private List<BossStageInfo> m_bossStageInfoList = new List<BossStageInfo>();


	////초기화.
	private void initialize()
	{
	}


	//// 보스들 UI 리스트 만들기~!!
	public void InitializeBossStageList( ARCACLIENT_BOSS_STAGE_LIST_ACK_PACKET ackPacket, LMHGameUI_BossModeReady.eBossCategory bossCategory )
	{
		initialize();

		// The old list is cleared so a new reply replaces stages instead of adding to them.
		if( m_bossStageInfoList.Count > 0 )
			m_bossStageInfoList.Clear();

		if( ackPacket.boss_stage_list.Count > 0 )
		{
			// Walking from the end reverses the server order; disabled stages are skipped.
			for(int i=ackPacket.boss_stage_list.Count-1; i>=0 ;i--)
			{
				if( ackPacket.boss_stage_list[i].is_enable == true )
				{
					m_bossStageInfoList.Add( ackPacket.boss_stage_list[i] );
				}
			}

		}

		setBossStageInfoList_new( bossCategory );
	}


	////UI Setting

	//// 보스 타이틀, 스테이지 리스트, UI 보이게하기.
	public void ShowMenu_BossList()
	{
		m_BossUIList.ShowMenu_BossList();
	}

	//// 보스 타이틀, 스테이지 리스트, UI 숨기기
	public void ShowMenu_BossSelected()
	{
		m_BossUIList.ShowMenu_BossSelected();
	}


	private void setBossStageInfoList_new( LMHGameUI_BossModeReady.eBossCategory bossCategory )
	{
                // Only the Total category fills the list; other categories leave the list view as
                // it was.
                if( bossCategory == LMHGameUI_BossModeReady.eBossCategory.BOSS_Total)
		{
			m_BossUIList.Initialize( m_bossStageInfoList );
		}
	}


	//리스트를 초기화 할 때 스크롤 뷰의 위치를 초기화 해 준다
	private void resetPosition_ScrollView()
	{
		UIScrollView scrollview = gameObject.GetComponent<UIScrollView>();
		if( scrollview != null )
		{
			scrollview.ResetPosition();
		}
	}

	public uint SetSelectedBossStageInfo(GameObject sender)
	{
		return m_BossUIList.SetSelectedBossStageInfo(sender);
	}
}
