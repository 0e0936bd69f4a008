/*
 * Stun state that holds the breath animation on a kinematic body and reports IsStun as true; ticks
 * and exits do nothing.
 */
using UnityEngine;

public class LMHCharacterState_Stun : LMHCharacterState
{
    public LMHCharacterState_Stun()
    {
    }

    protected override void initializeState()
    {
        m_characterStateType = LMHCharacterState.eCharacterStateType.Stun;
    }

    public override void OnBegin(eCharacterStateType prevStateType)
    {
        // Re-entering from Stun leaves the running animation and the body setting alone, so a
        // repeated stun does not restart breath.
        if (prevStateType != LMHCharacterState.eCharacterStateType.Stun)
        {
            getAnimation().SetAnimation(true, LMHCharacterAnimation.eAnimation.breath);
            getRigidbody2D().isKinematic = true;
        }
    }

    public override void OnEnd(eCharacterStateType nextStateType)
    {
    }

    public override bool IsStun()
    {
        return true;
    }

    public override void OnTick()
    {
    }
}
