/*
 * Defines the state objects a character switches between, such as waiting, walking, attacking,
 * being hit, stunned or dead. MakeCharacterState builds the concrete state for a type, stores its
 * owner and runs its setup, and every accessor below reads through that owner. Subclasses
 * implement begin, end and per-tick behaviour and receive the neighbouring state type. The virtual
 * hooks let a state keep timers running while inactive and answer stun and damage-animation
 * queries; the defaults report no stun and no damage animation.
 */
using UnityEngine;

/**
* @class		LMHCharacterState.
* @brief		캐릭터 상태(동작) 관리.
*/
public abstract class LMHCharacterState
{
	public enum eCharacterStateType
	{
		None = 0,
		Wait,
		Walk,
		Attack,
		Skill,
		Damage,
		Stun,
		Death,
		Max
	}
	
	
	/// <summary>
	/// Stays null until Initialize. Every protected getter dereferences it, so a state must be
	/// built through MakeCharacterState or Initialize before use.
	/// </summary>
	protected LMHCharacter m_owner = null;
	protected eCharacterStateType m_characterStateType = eCharacterStateType.None;
	
	protected abstract void initializeState();
	public abstract void OnBegin( eCharacterStateType prevStateType );
	public abstract void OnEnd( eCharacterStateType nextStateType );
	public abstract void OnTick();
	
	protected LMHCharacterState()
	{}
	
	protected LMHCharacter getCharacter()
	{
		return m_owner;
	}
	
	protected LMHCharacterAnimation getAnimation()
	{
		return m_owner.GetAnimation();
	}

	protected Rigidbody2D getRigidbody2D()
	{
		return m_owner.rigidbody2D;
	}

	protected Vector3 getPosition()
	{
		return m_owner.transform.localPosition;
	}
	
	protected LMHController getController()
	{
		return m_owner.GetController();
	}

	/// <summary>
	/// The owner must be set before initializeState, because setup such as the attack state's frame
	/// lookup reads the animation through it.
	/// </summary>
	public void Initialize( LMHCharacter owner )
	{
		m_owner = owner;
		initializeState();
	}
	
	public virtual void OnTick_NotCurrentState()
	{}
	
	public virtual void UpdateAnimation()
	{}

	public virtual void OnFixedTick()
	{}
	
	/** @fn IsStun
	 * 	@brief Stun 상태인가?
	 */
	public virtual bool IsStun()
	{
		return false;
	}
	
	/** @fn NeedToReceive_ShowDamageAnimation
	 *  @brief Attack State. 피해를 입으면 Damage 모션을 보여줘야 하는가?
	 */
	public virtual bool NeedToReceive_ShowDamageAnimation()
	{
		return false;
	}

	/** @fn ShowDamageAnimation
	 * 	@brief Attack State에서 Damage 모션을 보여줄때 호출.
	 */
	public virtual void ShowDamageAnimation()
	{}






	/// <summary>
	/// None, Max and any unlisted value return null and skip Initialize.
	/// </summary>
	public static LMHCharacterState MakeCharacterState( LMHCharacter owner, eCharacterStateType stateType )
	{
		LMHCharacterState newState = null;
		switch( stateType )
		{
		case eCharacterStateType.Wait:	newState = new LMHCharacterState_Wait();	break;
		case eCharacterStateType.Walk:	newState = new LMHCharacterState_Walk();	break;
		case eCharacterStateType.Attack:	newState = new LMHCharacterState_Attack();	break;
		case eCharacterStateType.Skill:	newState = new LMHCharacterState_Skill();	break;
		case eCharacterStateType.Damage:	newState = new LMHCharacterState_Damage();	break;
		case eCharacterStateType.Stun:		newState = new LMHCharacterState_Stun();	break;
		case eCharacterStateType.Death:	newState = new LMHCharacterState_Death();	break;
		}
		if( newState != null )
			newState.Initialize( owner );
		
		return newState;
	}
}
