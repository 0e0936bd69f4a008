using UnityEngine;

/// <summary>
/// 콘트롤러 : 보스전 자동 
/// </summary>
public class LMHController_PlayerBossMode_Auto : LMHController
{
	/// <summary>
	/// constructor
	/// </summary>
	public	LMHController_PlayerBossMode_Auto() {}
	/// <summary>
	/// get controller name
	/// </summary>
	public	override	string	GetControllername() { return "PlayerBossAuto"; }
	/// <summary>
	/// initialize controller
	/// </summary>
	protected override	void	initializeController()
	{
		// ChaseAttack is the only state here, so the controller stays in it from the start, and a
		// missing target is the state's to handle.
		makeControllerState(LMHControllerState.eControllerStateType.ChaseAttack);
		GetCharacter().TargetCharacter	=	null;
		setCurrentState(LMHControllerState.eControllerStateType.ChaseAttack);		
	}
	/// <summary>
	/// on tick after controller
	/// </summary>
	protected override	void	onTickAfterControllerState()
	{		
	}
	/// <summary>
	/// on controller event before controller
	/// </summary>
	/// <param name="controllerEvent"></param>
	/// <returns>if (stop deliver this event controller) : return true;</returns>
	protected override	bool	OnControllerEventBeforeState(LMHControllerEvent controllerEvent)
	{
		if( controllerEvent.m_ControllerEventType == LMHControllerEvent.eControllerEventType.Dead	 || 
			controllerEvent.m_ControllerEventType == LMHControllerEvent.eControllerEventType.Hide	    )
		{
			// 본인이 죽었을 경우 : 콘트롤 중단
			if( controllerEvent.m_arg_Character == GetCharacter() )						setCurrentState(LMHControllerState.eControllerStateType.None);
			// 타겟이 죽었을 경우 : 타겟 해제 
			else if( controllerEvent.m_arg_Character == GetTargetCharacter() )		GetCharacter().TargetCharacter	=	null;
		}
		// Returning false always lets the event go on to the current state as well.
		return	false;
	}	
	/// <summary>
	/// need to show target mark
	/// </summary>
	/// <returns></returns>
    public override bool NeedToShowTargetMark()
    {
        return true;
    }
}

/// <summary>
/// 콘트롤러 : 보스전 수동
/// </summary>
public class LMHController_PlayerBossMode_Manual : LMHController
{
	private	LMHCharacter	m_TouchTargetCharacter;                     // 터치로 인해 선택된 캐릭터
	private bool            m_bWasInAttackStateBeforeUsingSkill;        // 스킬 사용 전 AttackState 이었는가
	private bool			m_bAutoMode;								// autoMode 
	/// <summary>
	/// constructor
	/// </summary>
	public	LMHController_PlayerBossMode_Manual() {}
	/// <summary>
	/// get controller name
	/// </summary>
	public	override	string	GetControllername() { return "PlayerBossManual"; }
	/// <summary>
	/// initialize controller
	/// </summary>
	protected override	void	initializeController()
	{
				makeControllerState(LMHControllerState.eControllerStateType.ManualWalk);
		        makeControllerState(LMHControllerState.eControllerStateType.ChaseAttack);
		        makeControllerState(LMHControllerState.eControllerStateType.ChaseSkill);   	
						         
		GetCharacter().TargetCharacter	=	null;
		// Before any state exists, the character is put into waiting. The manual controller starts
		// idle (None) and acts only on touch, skill or auto mode.
		GetCharacter().CommandWait();
				m_TouchTargetCharacter                  =	null;
				setCurrentState(LMHControllerState.eControllerStateType.None);
				m_bWasInAttackStateBeforeUsingSkill     =   false;
				m_bAutoMode								=	false;
	}
	/// <summary>
	/// destory controller
	/// </summary>
	public override void DestroyController()
    {
        // The battle-wide marks and cursor are hidden and both targets cleared, so the next
        // controller does not inherit them.
        LMHBattle.Instance.HideMoveTargetMark();
		LMHBattle.Instance.HideCursor();
        GetCharacter().TargetCharacter = null;
        GetCharacter().LastTargetCharacter = null;
    }
	/// <summary>
	/// on tick after controller
	/// </summary>
	protected override	void	onTickAfterControllerState()
	{
		// A chase with no target left goes back to idle. It waits until the current attack
		// animation ends so the attack is not cut short.
		if( m_currentControllerStateType == LMHControllerState.eControllerStateType.ChaseAttack )
		{
			// 공격이 끝난 후에 타겟이 사라졌을 경우 
			if( !GetCharacter().IsAttackState() && GetTargetCharacter() == null )
			{
				setCurrentState(LMHControllerState.eControllerStateType.None);
				GetCharacter().CommandWait();
			}
		}
		else
		if( m_currentControllerStateType == LMHControllerState.eControllerStateType.ChaseSkill )
		{
			// Only once the skill state reports it finished does the controller choose what
			// follows. Until then the skill keeps running even if its target is lost.
			if( (m_dictControllerState[m_currentControllerStateType] as LMHControllerState_ChaseSkill).IsSkillFinished() )
			{
				// 스킬 시전 후 타겟이 남아있을 경우 
				if( GetTargetCharacter() != null )
				{
					// If a target was already being attacked before the skill, the attack resumes.
					// A target picked only for the skill is dropped, and the character waits.
					if( m_bWasInAttackStateBeforeUsingSkill )		setCurrentState(LMHControllerState.eControllerStateType.ChaseAttack);
					else
					{
						GetCharacter().TargetCharacter	=	null;					
						setCurrentState(LMHControllerState.eControllerStateType.None);		
						GetCharacter().CommandWait(); 
					}
				}
				else
				{
					setCurrentState(LMHControllerState.eControllerStateType.None);		
					GetCharacter().CommandWait();
				}				
			}
		}
		else 
		// 수동모드에서 
		if( m_currentControllerStateType == LMHControllerState.eControllerStateType.None )
		{
			// 자동콘트롤이 켜진 경우 
			if( m_bAutoMode )
			{
				// Auto mode only acts while the character is idle (state None), alive, and the
				// mission is playing. A target already set is kept. Otherwise the last target
				// comes first, then the nearest enemy.
				if( GetCharacter().IsAlive() )
				{
					if( LMHBattle.Instance.m_BattleUI_Boss.IsMissionPlaying() )
					{
						if( GetCharacter().TargetCharacter == null )
						{
							if( GetCharacter().LastTargetCharacter != null ) 
							{
								GetCharacter().TargetCharacter = GetCharacter().LastTargetCharacter;
							}
							else
							{
								GetCharacter().TargetCharacter = LMHBattle.Instance.FindNearOppositeChracter(GetCharacter(), 0);
							}					
						}					
						// ChaseAttack is entered even when no target was found. The ChaseAttack
						// branch above then returns to None on a later tick once no attack is
						// playing.
						setCurrentState(LMHControllerState.eControllerStateType.ChaseAttack);		
					}
				}
			}
		}
	}
	/// <summary>
	/// get auto mode 
	/// </summary>
	/// <returns></returns>
	public override	bool	GetAutoMode()
	{
		return	m_bAutoMode;
	}
	/// <summary>
	/// set auto mode 
	/// </summary>
	/// <param name="bAutoMode"></param>
	public override	void	SetAutoMode(bool bAutoMode)
	{
		m_bAutoMode	=	bAutoMode;
	}

	/// <summary>
	/// 타겟변경
	/// </summary>
	public override void    ChangeTarget()
	{
		if( GetCharacter().IsAlive() )
		{
			if( LMHBattle.Instance.m_BattleUI_Boss.IsMissionPlaying() )
			{
				GetCharacter().TargetCharacter = LMHBattle.Instance.FindNearOppositeChracter(GetCharacter(), 0);
				if( m_currentControllerStateType != LMHControllerState.eControllerStateType.ChaseAttack )		
				{
					setCurrentState(LMHControllerState.eControllerStateType.ChaseAttack);				
				}			
			}
		}
	}
	/// <summary>
	/// on controller event before controller
	/// </summary>
	/// <param name="controllerEvent"></param>
	/// <returns>if (stop deliver this event controller) : return true;</returns>
	protected override	bool	OnControllerEventBeforeState(LMHControllerEvent controllerEvent)
	{		
		if( controllerEvent.m_ControllerEventType == LMHControllerEvent.eControllerEventType.Move )
		{
			// 수동 이동 중 이동명령 : 상태 해제
			if( m_currentControllerStateType == LMHControllerState.eControllerStateType.ManualWalk )		setCurrentState(LMHControllerState.eControllerStateType.None);
		}
		else
		if( controllerEvent.m_ControllerEventType == LMHControllerEvent.eControllerEventType.Dead	 || 
			controllerEvent.m_ControllerEventType == LMHControllerEvent.eControllerEventType.Hide	    )
		{
			// 본인이 죽었을 경우 : 콘트롤 중단 	
			if( controllerEvent.m_arg_Character == GetCharacter() )			setCurrentState(LMHControllerState.eControllerStateType.None);
			// 타겟이 죽었을 경우 : 타겟 해제 
			else 
			if( controllerEvent.m_arg_Character == GetTargetCharacter() )	
			{
				GetCharacter().TargetCharacter=null;
				// The cursor is hidden together with the target so the cursor does not stay on a
				// dead or hidden character.
				LMHBattle.Instance.HideCursor();
			}
			// LastTargetCharacter
			if( controllerEvent.m_arg_Character == GetCharacter().LastTargetCharacter ) GetCharacter().LastTargetCharacter = null;
		}
		return	false;
	}
	/// <summary>
	/// command touch
	/// </summary>
	/// <param name="touchState"></param>
	/// <param name="vecLocalPos"></param>
	public	override	void	CommandTouch(LMHBattle.eTouchState touchState,Vector3 vecLocalPos)
	{
		// With the character dead, or the mission not playing, the touch only clears the cursor,
		// the marks and the selection. No state changes.
		if( GetCharacter().IsDead() ) 
		{
			LMHBattle.Instance.HideCursor();		
			LMHBattle.Instance.HideMoveTargetMark();
			m_TouchTargetCharacter	=	null;
			LMHBattle.Instance.ShowSelectTargetMark(m_TouchTargetCharacter);
			return;
		}
		else
		if( (LMHBattle.Instance.m_BattleUI_Boss.IsMissionPlaying() == false) ) 
		{
			LMHBattle.Instance.HideCursor();		
			LMHBattle.Instance.HideMoveTargetMark();
			m_TouchTargetCharacter	=	null;
			LMHBattle.Instance.ShowSelectTargetMark(m_TouchTargetCharacter);
			return;
		}
		// touch target
		LMHCharacter	oldTouchTarget	=	m_TouchTargetCharacter;
		// Hit-test the touch against enemies at the raw touch point, before FindNoBGObjectPosition
		// can move vecLocalPos, so a tap on an enemy still selects it.
		LMHCharacter	oldTouchCharacter=	LMHBattle.Instance.FindEnemyChracterAt(vecLocalPos);
		// find nearest point that is no bg object
        LMHBattle.Instance.FindNoBGObjectPosition(GetPosition(), GetCharacter().GetRadius(), ref vecLocalPos);
		// logic to decide target character
		if( oldTouchTarget == null )	
		{
			// Touch target logic: touching an enemy selects it, and touching the same enemy again
			// keeps it. Touching empty ground clears the selection, which leads to a walk or to
			// nothing.
			if(oldTouchCharacter != null )	
			{
				 m_TouchTargetCharacter	=	oldTouchCharacter;
			}
		}
		else 
		{
			// old == current
			if( oldTouchCharacter == oldTouchTarget  )	
			{
				// keep
			}
			// select new target
			else if(oldTouchCharacter != null )	
			{
				m_TouchTargetCharacter	=	oldTouchCharacter;
			}
			// clear target
			else
			{
				m_TouchTargetCharacter	=	null;
			}
		}

		// command !
		if( m_TouchTargetCharacter != null )
		{
			// targeting : chase 
			GetCharacter().TargetCharacter=	m_TouchTargetCharacter;
			setCurrentState(LMHControllerState.eControllerStateType.ChaseAttack);		
			LMHBattle.Instance.HideMoveTargetMark();
		}
		else						
		{
			// 터치타겟 없음 
			GetCharacter().TargetCharacter=	null;
			// terget distance is long 
            if ((vecLocalPos - GetPosition()).magnitude > GetCharacter().GetRadius() * 2f )
			{
				setCurrentState(LMHControllerState.eControllerStateType.ManualWalk);		
				(m_dictControllerState[m_currentControllerStateType] as LMHControllerState_ManualWalk).SetMoveTarget(vecLocalPos);
			}
		}
		// command cursor 
		if( touchState == LMHBattle.eTouchState.Up )
		{					
			// The touch selection lasts only while the finger is down. Once it is released, the
			// next touch with no enemy under it starts with no selected target.
			m_TouchTargetCharacter	=	null;			
			LMHBattle.Instance.HideCursor();
		}
		else
		{
			LMHBattle.Instance.ShowCursor(vecLocalPos);
		}

		LMHBattle.Instance.ShowSelectTargetMark(m_TouchTargetCharacter);	
					
	}	
	/// <summary>
	/// command use skill
	/// </summary>
	/// <param name="nSkillIdx"></param>
	public	override	void	CommandUseSkill(int	nSkillIdx)
	{
		if( GetCharacter().IsDead() ) return;
			
		// 같은스킬을 쓰고 있을 경우 : 패스			
		if( m_currentControllerStateType == LMHControllerState.eControllerStateType.ChaseSkill )
		{
			// Repeating the skill that is already being chased is ignored, so OnBeginChaseSkill
			// does not start it over. A different skill replaces the current one.
			if( (m_dictControllerState[m_currentControllerStateType] as LMHControllerState_ChaseSkill).GetSkillIdx() == nSkillIdx ) return;
		}
		
		// 자기 자신이 대상인 스킬인 경우 
		if( GetCharacter().GetSkill(nSkillIdx).GetSkillData().m_TARGET == NorvoNix.eSkillTarget.Self )
		{
			// A self-target skill leaves the current target as it is. The flag only records
			// whether one existed, so the attack resumes after the cast only in that case.
			if( GetCharacter().TargetCharacter == null ) 
				m_bWasInAttackStateBeforeUsingSkill		=	false;
			else 
				m_bWasInAttackStateBeforeUsingSkill		=	true;
		}
		else
		{
			// 마지막 타겟이 없을 경우 가까운 적 찾기 
			if( GetCharacter().LastTargetCharacter == null ) 
			{
				// With no last target, the nearest enemy is chosen, and it counts as a skill-only
				// target. FindNearOppositeChracter may give null here, and the skill state still
				// begins.
				GetCharacter().TargetCharacter = LMHBattle.Instance.FindNearOppositeChracter(GetCharacter(), 0);
				m_bWasInAttackStateBeforeUsingSkill		=	false;
			}
			// 기존타겟이 없는 경우 마지막 타겟 !
			else 
			if( GetCharacter().TargetCharacter == null )
			{
				GetCharacter().TargetCharacter = GetCharacter().LastTargetCharacter;
				m_bWasInAttackStateBeforeUsingSkill		=	false;
			}
			// 기존타겟이 있는 경우
			else
			{
				m_bWasInAttackStateBeforeUsingSkill		=	true;
			}

		}
		setCurrentState(LMHControllerState.eControllerStateType.ChaseSkill);				
		(m_dictControllerState[m_currentControllerStateType] as LMHControllerState_ChaseSkill).OnBeginChaseSkill(nSkillIdx);
	}	
	/// <summary>
	/// need to show target mark
	/// </summary>
	/// <returns></returns>
    public override bool NeedToShowTargetMark()
    {
        return true;
    }
	/// <summary>
	/// get touch target character
	/// </summary>
	/// <returns></returns>
	public	override	LMHCharacter	GetTouchTargetCharacter()
	{
		return	m_TouchTargetCharacter;
	}
}

/// <summary>
/// 콘트롤러 : 일반 모드
/// </summary>
public class LMHController_PlayerNormalMode : LMHController
{
	/// <summary>
	/// constructor
	/// </summary>
	public	LMHController_PlayerNormalMode() {}
	/// <summary>
	/// get controller name
	/// </summary>
	public	override	string	GetControllername() { return "PlayerNormal"; }
	/// <summary>
	/// initialize controller
	/// </summary>
	protected override	void	initializeController()
	{
		makeControllerState(LMHControllerState.eControllerStateType.ChaseAttack);
		GetCharacter().TargetCharacter	=	null;
		setCurrentState(LMHControllerState.eControllerStateType.ChaseAttack);		
	}
	/// <summary>
	/// on tick after controller
	/// </summary>
	protected override	void	onTickAfterControllerState()
	{		
		// 공격상태가 아니고 타겟이 없을 경우 주변에서 붙드라.
		if( GetCharacter().IsAttackState() == false && 	GetCharacter().TargetCharacter == null )
		{
			// Searching for a new target only while not attacking keeps a running attack from
			// switching targets part way through.
			GetCharacter().TargetCharacter	=	LMHBattle.Instance.FindNearOppositeChracter(GetCharacter(), 0);
		}
	}
	/// <summary>
	/// on controller event before controller
	/// </summary>
	/// <param name="controllerEvent"></param>
	/// <returns>if (stop deliver this event controller) : return true;</returns>
	protected override	bool	OnControllerEventBeforeState(LMHControllerEvent controllerEvent)
	{
		if( controllerEvent.m_ControllerEventType == LMHControllerEvent.eControllerEventType.Dead	 || 
			controllerEvent.m_ControllerEventType == LMHControllerEvent.eControllerEventType.Hide	    )
		{
			// 본인이 죽었을 경우 : 무시
			if( controllerEvent.m_arg_Character == GetCharacter() )
			{
			}
			// 타겟이 죽었을 경우 : 타겟 해제 
			else if(controllerEvent.m_arg_Character == GetTargetCharacter() )		
			{
				GetCharacter().TargetCharacter	=	null;
			}
		}
		return	false;
	}
	public override void CommandTouch(LMHBattle.eTouchState touchState,Vector3 vecLocalPos)
	{
		// Normal mode has no manual control. Only touch-down shows the notice, once per touch, and
		// drag or release events do nothing.
		if( touchState == LMHBattle.eTouchState.Down )
		LMHBattle.Instance.ShowToastMessage(
					PADataManager.Instance.GetText(PADataManager.PADataType.CommonText,"Toast_NormalMode"),
					190f,
					1f,
					0f);
	}
}
