/*
 * Idle state: entering from any other state switches to the breath animation and makes the body
 * kinematic, a repeated Wait leaves both untouched, and ticks do nothing.
 */
using UnityEngine;

public class LMHCharacterState_Wait : LMHCharacterState
{
    public LMHCharacterState_Wait()
    {
    }

    protected override void initializeState()
    {
        m_characterStateType = LMHCharacterState.eCharacterStateType.Wait;
    }

    public override void OnBegin(eCharacterStateType prevStateType)
    {
        if (prevStateType != LMHCharacterState.eCharacterStateType.Wait)
        {
            getAnimation().SetAnimation(true, LMHCharacterAnimation.eAnimation.breath);
            getRigidbody2D().isKinematic = true;
        }
    }

    public override void OnEnd(eCharacterStateType nextStateType)
    {
    }

    public override void OnTick()
    {
    }
}
