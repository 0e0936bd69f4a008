/*
 * Death state. It disables collision, plays the death animation, and after a timer asks the
 * character to respawn, retrying every second on failure. For the player in boss mode it also
 * pushes the countdown to the boss UI and tells that UI when the respawn succeeds.
 */
using UnityEngine;

public class LMHCharacterState_Death : LMHCharacterState 
{
	private float m_fRespawnTime;	// 리스폰 타이머
	private int m_nRetryCount = 0;		// 리스폰 실패 카운트. 일정 숫자가 되면 강제 리스폰시킨다.

	public LMHCharacterState_Death()
	{
		
	}

	protected override void initializeState()
	{
		m_characterStateType = eCharacterStateType.Death;
	}
	
	public override void OnBegin( eCharacterStateType prevStateType )
	{
		getAnimation().SetAnimation( false, LMHCharacterAnimation.eAnimation.death );
		getRigidbody2D().isKinematic = true;
		
		// 충돌 안함
		getCharacter().collider2D.enabled = false;

		getCharacter().PlaySound_Death();
		
		// Monsters wait 5 s; the player waits 8.999 s.
		m_fRespawnTime = 5f;
		m_nRetryCount = 0;
		
		if( getCharacter().m_IsPlayer == true )
		{
			m_fRespawnTime = 8.999f;	// 레벨 보여주기 위해서 잠깐 늘였다..
		}
	}
	
	public override void OnEnd( eCharacterStateType nextStateType )
	{
		// Collision is restored on any exit from death.
		getCharacter().collider2D.enabled = true;
	}

	public override void OnTick ()
	{
		m_fRespawnTime -= Time.deltaTime;
		if( m_fRespawnTime <= 0f )
		{
			// The argument turns true once 20 attempts have failed. For example, the first try
			// comes at 5 s and each retry one second later, so the try at 25 s passes true.
			if( getCharacter().CommandRespawn( m_nRetryCount >= 20 ) == false )
			{
				m_fRespawnTime = 1f;
				m_nRetryCount++;
			}
			else
			{
				// 리스폰 성공..
				if( getCharacter().m_IsPlayer == true && LMHBattle.Instance.IsInBossMode() == true )
				{
					// 처음으로 리스폰 몬스터를 매칭시킨다.
					LMHBattle.Instance.m_BattleUI_Boss.PlayerRespawned();
				}
			}
		}
		else if( getCharacter().m_IsPlayer == true && LMHBattle.Instance.IsInBossMode() == true && m_fRespawnTime < 10 )
		{
			// Sent every frame while under 10 s; with the player's 8.999 s timer, that covers the
			// whole countdown.
			LMHBattle.Instance.m_BattleUI_Boss.SetPlayerDead( m_fRespawnTime );
		}
	}
}
