/*
 * Base for the objects that drive a character. It keeps one controller state per type in a
 * dictionary, runs the current state each tick and then the subclass hook
 * onTickAfterControllerState. It forwards events to the current state unless the subclass pre-hook
 * consumes them. Initialize must run first: it sets the owner and creates the dictionary, then
 * calls initializeController, where subclasses create states with makeControllerState and pick a
 * starting one. The touch, skill, target and auto-mode members are empty defaults for subclasses.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class LMHController
{
    protected LMHCharacter                                      m_owner;

    protected Dictionary<LMHControllerState.eControllerStateType, LMHControllerState>         m_dictControllerState;
    /// <summary>
    /// None means no state is running. Any other value must be a key already created in the
    /// dictionary, or the lookups below throw.
    /// </summary>
    protected LMHControllerState.eControllerStateType           m_currentControllerStateType;

    public abstract string GetControllername();
    protected abstract void initializeController();
    protected abstract void onTickAfterControllerState();

    protected LMHController() {}
    
    public LMHCharacter GetCharacter()
    {
        return m_owner;
    }

    public LMHCharacter GetTargetCharacter()
    {
        return m_owner.TargetCharacter;
    }

    public Vector3 GetPosition()
    {
        return m_owner.transform.localPosition;
    }

    public LMHControllerState.eControllerStateType GetCurrentControllerStateType()
    {
        return m_currentControllerStateType;
    }

    public string GetControllerStateDebugMsg()
    {
        if (m_currentControllerStateType == LMHControllerState.eControllerStateType.None)
        {
            return "None";
        }
        
        return m_dictControllerState[m_currentControllerStateType].GetDebugMsg();
    }

    public void Initialize(LMHCharacter owner)
    {
        m_owner                     = owner;
        m_dictControllerState       = new Dictionary<LMHControllerState.eControllerStateType, LMHControllerState>();
        
        initializeController();
    }

    public virtual void DestroyController()
    {
    }

    public void OnTick()
    {
        if (m_currentControllerStateType != LMHControllerState.eControllerStateType.None)
        {
            m_dictControllerState[m_currentControllerStateType].OnTick();
        }

        onTickAfterControllerState();
    }

    public void OnControllerEvent(LMHControllerEvent controllerEvent)
    {
        // A true result from the pre-hook consumes the event, so the current state never sees it.
        if (OnControllerEventBeforeState(controllerEvent) == false)
        {
            if (m_currentControllerStateType != LMHControllerState.eControllerStateType.None)
            {
                m_dictControllerState[m_currentControllerStateType].OnControllerEventState(controllerEvent);
            }
        }
    }

    protected virtual bool OnControllerEventBeforeState(LMHControllerEvent controllerEvent)
    {
        return false;
    }
    
    protected void makeControllerState(LMHControllerState.eControllerStateType stateType)
    {
        // Creates each state type at most once; later calls for the same type keep the existing
        // instance and its fields.
        if (m_dictControllerState.ContainsKey(stateType) == false)
        {
            m_dictControllerState.Add(stateType, LMHControllerState.MakeControllerState(this, stateType));
        }
    }

    protected virtual void setCurrentState(LMHControllerState.eControllerStateType stateType)
    {
        if (m_currentControllerStateType != LMHControllerState.eControllerStateType.None)
        {
            m_dictControllerState[m_currentControllerStateType].OnEnd(stateType);
        }

        m_currentControllerStateType = stateType;

        if (m_currentControllerStateType != LMHControllerState.eControllerStateType.None)
        {
            m_dictControllerState[m_currentControllerStateType].OnBegin(stateType);
        }
    }

    public virtual void CommandTouch(LMHBattle.eTouchState touchState, Vector3 vecLocalPos)
    {
    }

    public virtual bool NeedToShowTargetMark()
    {
        return false;
    }

    public virtual LMHCharacter GetTouchTargetCharacter()
    {
        return null;
    }

    public virtual void CommandUseSkill(int nSkillIdx)
    {
    }

    public virtual bool GetAutoMode()
    {
        return false;
    }

    public virtual void SetAutoMode(bool bAutoMode)
    {
    }

    public virtual void ChangeTarget()
    {
    }
}

public class LMHControllerEvent
{
    public enum eControllerEventType
    {
        WalkFinished = 0,
        PhysicsSleeping,
        AttackedBy,
        Hide,
        Dead,
        Respawn,
        Move
    }

    public eControllerEventType     m_ControllerEventType;

    /// <summary>
    /// Character the event concerns, such as the attacker for AttackedBy, or the one that died or
    /// hid for Dead and Hide.
    /// </summary>
    public LMHCharacter             m_arg_Character;

    public LMHControllerEvent()
    {
    }
}
