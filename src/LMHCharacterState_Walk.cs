/*
 * Moves a character's rigidbody toward the owner's MoveTarget in steps of walk speed times frame
 * time, facing the target as it goes. The walk ends when the target is reached or when the next
 * step would overshoot it. Then the body is snapped onto the target, the owner is told to wait,
 * and the controller gets a WalkFinished event. A sleeping rigidbody instead raises
 * PhysicsSleeping.
 */
using UnityEngine;

public class LMHCharacterState_Walk : LMHCharacterState
{
    /// <summary>
    /// True between OnBegin and OnEnd; the arrival check and movement run only while it is set.
    /// </summary>
    bool        m_bActive;

    public LMHCharacterState_Walk()
    {
    }

    protected override void initializeState()
    {
        m_characterStateType = LMHCharacterState.eCharacterStateType.Walk;
    }

    public override void OnBegin(eCharacterStateType prevStateType)
    {
        if (prevStateType != LMHCharacterState.eCharacterStateType.Walk)
        {
            getAnimation().SetAnimation(true, LMHCharacterAnimation.eAnimation.walk);
            getRigidbody2D().isKinematic = false;
        }

        m_bActive = true;
    }

    public override void OnEnd(eCharacterStateType nextStateType)
    {
        if (nextStateType != LMHCharacterState.eCharacterStateType.Walk)
        {
            // Clears leftover velocity only when leaving walking altogether; a switch from Walk to
            // Walk keeps it.
            getRigidbody2D().velocity = Vector3.zero;
        }

        m_bActive = false;
    }

    Vector3 getMoveTarget()
    {
        return m_owner.MoveTarget;
    }

    float getWalkSpeed()
    {
        return m_owner.CharacterStatus.GetWalkSpeed();
    }

    public override void OnTick()
    {
    }

    void walkFinished(Vector2 vecMoveTarget)
    {
        getRigidbody2D().MovePosition(vecMoveTarget);
        m_owner.CommandWait();

        if (getController() != null)
        {
            LMHControllerEvent controllerEvent = new LMHControllerEvent();
            controllerEvent.m_ControllerEventType = LMHControllerEvent.eControllerEventType.WalkFinished;
            getController().OnControllerEvent(controllerEvent);
        }
    }

    public override void OnFixedTick()
    {
        // MoveTarget is local to the parent transform, so it is converted to world space for the
        // rigidbody calls, while the arrival test below compares local positions.
        Vector2 vecMoveTarget = getCharacter().transform.parent.TransformPoint(getMoveTarget());

        if (m_bActive)
        {
            // Within one local unit (squared distance at most 1), the walk ends at once.
            if ((getMoveTarget() - getPosition()).sqrMagnitude <= 1f)
            {
                m_owner.LookAt(getMoveTarget());
                walkFinished(vecMoveTarget);
                return;
            }
        }

        

        if (getRigidbody2D().IsSleeping())
        {
            Debug.Log("sleeping " + m_owner.name);

            if (getController() != null)
            {
                LMHControllerEvent controllerEvent = new LMHControllerEvent();
                controllerEvent.m_ControllerEventType = LMHControllerEvent.eControllerEventType.PhysicsSleeping;
                getController().OnControllerEvent(controllerEvent);
            }
        }

        if (m_bActive)
        {
            Vector2 vecTempVec2 = vecMoveTarget - getRigidbody2D().position;
        
            Vector2 vecNormalContigous = vecTempVec2.normalized;

            Vector2 vecDestContiguous = vecNormalContigous* getWalkSpeed() * Time.deltaTime;

            m_owner.LookAt(getMoveTarget());
            // Snaps instead of stepping when the step would pass the target. For example, speed
            // 200 and delta 0.02 give a 4-unit step, so with 3 units left the walk finishes.
            if (vecDestContiguous.sqrMagnitude >= vecTempVec2.sqrMagnitude)
            {
                walkFinished(vecMoveTarget);
            }
            else
            {
                getRigidbody2D().MovePosition(getRigidbody2D().position + vecDestContiguous);
            }
        }
    }
}
