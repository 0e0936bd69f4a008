/*
 * Base for the behaviours a controller switches between; each one reaches its character and target
 * through the owning controller. MakeControllerState builds the concrete class for a type and
 * initializes it.
 */
using UnityEngine;

public abstract class LMHControllerState
{
    public enum eControllerStateType
    {
        None = 0,

        Wander,
        ChaseAttack,
        ChaseSkill,
        ManualWalk,
    }

    protected LMHController             m_owner;
    protected eControllerStateType      m_controllerStateType;

    protected abstract void initializeState();
    public abstract void OnBegin(eControllerStateType prevState);
    public abstract void OnEnd(eControllerStateType nextState);
    public abstract void OnTick();

    protected LMHControllerState() { }
    
    protected LMHController getController()
    {
        return m_owner;
    }

    protected LMHCharacter getCharacter()
    {
        return m_owner.GetCharacter();
    }

    protected LMHCharacter getTargetCharacter()
    {
        return m_owner.GetTargetCharacter();
    }

    protected Vector3 getPosition()
    {
        return m_owner.GetCharacter().transform.localPosition;
    }

    public virtual string GetDebugMsg()
    {
        return "None";
    }

    /// <summary>
    /// The owner is stored before initializeState runs, so subclasses can already read the
    /// character and its data there.
    /// </summary>
    public void Initialize(LMHController owner)
    {
        m_owner = owner;
        initializeState();
    }

    public virtual void OnControllerEventState(LMHControllerEvent controllerEvent)
    {
    }

    public static LMHControllerState MakeControllerState(LMHController owner, eControllerStateType stateType)
    {
        // Stays null for None or any type without a case, and then Initialize is skipped.
        LMHControllerState result = null;

        switch (stateType)
        {
            case eControllerStateType.Wander:           result = new LMHControllerState_Wander();           break;
            case eControllerStateType.ChaseAttack:      result = new LMHControllerState_ChaseAttack();      break;
            case eControllerStateType.ChaseSkill:       result = new LMHControllerState_ChaseSkill();       break;
            case eControllerStateType.ManualWalk:       result = new LMHControllerState_ManualWalk();       break;
        }

        if (result != null )
        {
            result.Initialize(owner);
        }

        return result;
    }
}
