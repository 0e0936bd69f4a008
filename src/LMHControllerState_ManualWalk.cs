/*
 * Walks the character to the point set by SetMoveTarget, which also shows a target marker. Each
 * tick the walk order is sent again whenever the character is waiting and not stunned. The marker
 * is hidden when the controller switches to another state.
 */
using UnityEngine;

public class LMHControllerState_ManualWalk : LMHControllerState
{
    /// <summary>
    /// Starts at the zero vector, so a waiting character ticked before SetMoveTarget is sent toward
    /// that point.
    /// </summary>
    public Vector3                      m_vecMoveTarget = Vector3.zero;

    public LMHControllerState_ManualWalk()
    {
    }

    public override string GetDebugMsg()
    {
        return "ManualWalk";
    }

    protected override void initializeState()
    {
        m_controllerStateType = LMHControllerState.eControllerStateType.ManualWalk;
    }

    public override void OnBegin(eControllerStateType prevState)
    {
    }

    public override void OnEnd(eControllerStateType nextState)
    {
        if (nextState != LMHControllerState.eControllerStateType.ManualWalk)
        {
            LMHBattle.Instance.HideMoveTargetMark();
        }
    }

    public override void OnTick()
    {
        if (getCharacter().IsInStunState())
        {
            return;
        }

        if (getCharacter().IsWaitState())
        {
            getCharacter().CommandWalkTo(m_vecMoveTarget);
        }
    }

    public void SetMoveTarget(Vector3 vecMoveTarget)
    {
        m_vecMoveTarget = vecMoveTarget;
        getCharacter().CommandWalkTo(m_vecMoveTarget);

        LMHBattle.Instance.ShowMoveTargetMark(m_vecMoveTarget);
    }
}
