/*
 * Runs a character's attack cycle. Each swing is timed from the character's attack delay, and the
 * attack animation plays at a speed scaled to that delay. Damage is applied on one event frame,
 * and the state hands back to Wait when the swing ends or the target is gone. The delay keeps
 * counting down through OnTick_NotCurrentState while other states are current, so re-entering
 * starts a swing at once only if enough time has passed.
 */
using UnityEngine;

public class LMHCharacterState_Attack : LMHCharacterState
{
	private bool m_bShowingAttackAnimation = false;	/// 현재 애니메이션 중인가.
	/// <summary>
	/// Seconds until the next swing may start. It is set to the full delay when a swing begins;
	/// OnTick lets it go below zero, and only the inactive countdown clamps it to zero.
	/// </summary>
	private float m_fAttackDelayTime = 0;	/// 공격 속도.
	
	// For Event
	private int m_nDamageEventFrame;
	private int m_nNumAttackFrames;
	
	public LMHCharacterState_Attack() : base()
	{
		
	}

	protected override void initializeState()
	{
		m_characterStateType = eCharacterStateType.Attack;
		
		// The damage frame is the first attackEventFrame entry when one exists, otherwise the last
		// attack frame number. For example, attack frames {3,4,5,6} give frame 6.
		if( getAnimation().AnimationFramesExist( LMHCharacterAnimation.eAnimation.attackEventFrame ) == true )
		{
			m_nDamageEventFrame = getAnimation().GetAnimationFrames( LMHCharacterAnimation.eAnimation.attackEventFrame )[0];
		}
		else
		{
			int[] t = getAnimation().GetAnimationFrames( LMHCharacterAnimation.eAnimation.attack );
			m_nDamageEventFrame = t[t.Length-1];
		}
		
		m_nNumAttackFrames = getAnimation().GetAnimationFrames( LMHCharacterAnimation.eAnimation.attack ).Length;
	}
	
	public override void OnBegin( eCharacterStateType prevStateType )
	{
		getRigidbody2D().isKinematic = true;
		
		m_bShowingAttackAnimation = false;
		
		// Entering while the delay is still running shows breath, and OnTick holds off the swing.
		if( m_fAttackDelayTime > 0 )
		{
			getAnimation().SetAnimation( true, LMHCharacterAnimation.eAnimation.breath );
		}
	}
	
	public override void OnEnd( eCharacterStateType nextStateType )
	{
		
	}
	
	/** @fn GetAttackDelayTime
	 * 	@brief 	WaitState에서는 이 값이 감소한다. 이 값이 0일때만 공격 가능.
	 *			이 값이 0일때 공격이 가능하고 애니메이션을 재생하면, 애니메이션 재생시간을 값으로 넣는다.
	 *			(공격 속도 빨라지면 값 감소)
	 */
	public float GetAttackDelayTime()
	{
		return m_fAttackDelayTime;
	}
	
	/** @fn ResetAttackDelayTime()
	 *  @brief
	 */
	public void ResetAttackDelayTime()
	{
		m_fAttackDelayTime = getCharacter().CharacterStatus.GetAttackDelayTime();
	}
	
	
	public override void OnTick_NotCurrentState()
	{
		if( m_fAttackDelayTime > 0 )
		{
			m_fAttackDelayTime -= Time.deltaTime;
			if( m_fAttackDelayTime < 0 )
				m_fAttackDelayTime = 0;
		}
	}
	
	public override void OnTick()
	{
		// Counts down even during a swing.
		m_fAttackDelayTime -= Time.deltaTime;

		// Target 죽었다...
		if( getCharacter().TargetCharacter == null )
		{
			attackAnimationFinished();
			return;
		}
		
		if( m_fAttackDelayTime <= 0 )
		{
			// 새로운 공격 시작함.
			if( m_bShowingAttackAnimation == false )
			{
				// 공격 속도 만큼 애니메이션 재생.. 그런데 공격 속도 애니메이션이 너무 느리면 12로 맞춰준다. -_-
				float fAttackDelayTime = getCharacter().CharacterStatus.GetAttackDelayTime();
				m_fAttackDelayTime = fAttackDelayTime;
				
				// The speed is in frames per second. For example, 8 frames over a 0.5 s delay
				// gives 16; 8 frames over a 1 s delay gives 8, which is raised to 12, so the
				// animation ends before the delay does.
				float fAttackAnimationSpeed = (float)(m_nNumAttackFrames) / m_fAttackDelayTime;

				if( fAttackAnimationSpeed < 12 )
					fAttackAnimationSpeed = 12;

				getAnimation().SetAnimation( false, LMHCharacterAnimation.eAnimation.attack, fAttackAnimationSpeed );
				m_bShowingAttackAnimation = true;
				
				getCharacter().PlaySound_Attack();
				
				// 아이템 스킬 확률로 스킬 사용 - 우선 보스에서 사용
				if( getCharacter().m_IsPlayer && LMHBattle.Instance.IsInBossMode() 
					&& getCharacter().CanUseWeaponSkill() && (Random.value <= getCharacter().CharacterStatus.GetItemSkillProb()) )
				{
					// Rolled once per swing, only for the player in boss mode and only when a
					// weapon skill is usable. For example, with GetItemSkillProb at 0.2, about one
					// swing in five uses the skill.
					getCharacter().CommandUseWeaponSkill();
				}
			}
			// 현재 공격 애니메이션 중이다...
			else if( m_bShowingAttackAnimation == true
					&& getAnimation().IsFinished() == true )
			{
				// A finished swing always leads to CommandWait, so each entry into Attack plays at
				// most one swing.
				if( attackAnimationFinished() == true )
					return;
			}
		}
		else
		{
			if( m_bShowingAttackAnimation == true )
			{
				if( getAnimation().IsFinished() && attackAnimationFinished() == true )
					return;
			}
			else
			{
				// While the delay runs and no swing is playing, breath is set again each time the
				// current animation reports finished.
				if( getAnimation().IsFinished())
					getAnimation().SetAnimation( true, LMHCharacterAnimation.eAnimation.breath );
			}
		}
	}

	private void onDamageFrame()
	{
		if( m_owner.TargetCharacter != null )
		{
			// The attacker's damage is computed first and then adjusted by the target's
			// CalcMeleeAttackDamage, which also yields reflected damage. nMeleeHeal heals the
			// attacker, and reflected damage hits the attacker with the target as its source.
			bool bCritical;
			int nMeleeHeal;
			int nDamageAmount = m_owner.CharacterStatus.GetMeleeAttackDamage( m_owner.TargetCharacter, out bCritical, out nMeleeHeal );
			
			int nReflectDamage = 0;
			
			RALTENORDamageText.eDamageReflectResist damageReflectResist;
			nDamageAmount = m_owner.TargetCharacter.CharacterStatus.CalcMeleeAttackDamage( nDamageAmount, 
																					      out nReflectDamage, out damageReflectResist );
			
			m_owner.TargetCharacter.CommandDamage( m_owner, nDamageAmount, bCritical, damageReflectResist );
			
			if( nMeleeHeal > 0 )
			{
				m_owner.CommandHeal( nMeleeHeal );
			}
			
			if( nReflectDamage > 0 )
			{
				m_owner.CommandDamage( m_owner.TargetCharacter, nReflectDamage, false, RALTENORDamageText.eDamageReflectResist.None );
				
			}
		}
	}
	
	private bool attackAnimationFinished()
	{
		m_owner.CommandWait();
		
		return true;
	}

	public bool IsAttackStateFinished()
	{
		// Counts as finished only when the target is gone and no swing is playing.
		return getCharacter().TargetCharacter == null && IsShowingAttackAnimation() == false;
	}
	
	
	public bool IsShowingAttackAnimation()
	{
		return m_bShowingAttackAnimation;
	}
	
	public override bool NeedToReceive_ShowDamageAnimation()
	{
		return true;
	}

	public override void ShowDamageAnimation()
	{
		// During a swing, a hit shows no damage animation, so the swing is not interrupted.
		if( m_bShowingAttackAnimation == false )
		{
			getAnimation().SetAnimation(false, LMHCharacterAnimation.eAnimation.damage );
			getCharacter().PlaySound_Damage();
		}
		else
		{
			// 지금이 공격 애니메이션 중이면, 데미지 애니메이션을 보여줄 필요는 없다.
		}
	}

	public override void UpdateAnimation ()
	{
		if( getCharacter().TargetCharacter != null )
		{
			m_owner.LookAt( getCharacter().TargetCharacter.GetPosition() );
			
			// Event 처리...
			if( getAnimation().IsFinished() == false && getAnimation().GetCurrentFrame() == m_nDamageEventFrame )
			{
				// Damage follows the animation reaching m_nDamageEventFrame while it is still
				// playing, not a timer.
				onDamageFrame();
			}
		}
	}
}
