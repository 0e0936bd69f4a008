/*
 * Enemy controller that switches between Wander and ChaseAttack. It starts wandering with no
 * target, chases whoever attacks it while wandering, and returns to Wander once the target is gone
 * and the character is not attacking. In boss battles, a wandering enemy also looks for a target
 * once per second. Dead and Hide events stop its own states or drop its target, and Respawn clears
 * the target and restarts Wander from the new position.
 */
using UnityEngine;

public class LMHController_Enemy : LMHController
{
    /// <summary>
    /// Countdown for the boss-mode target search; every state change resets it to one second.
    /// </summary>
    float   m_fWanderCheckTime = 1f;

    public LMHController_Enemy()
    {
    }

    public override string GetControllername()
    {
        return "Enemy";
    }

    protected override void initializeController()
    {
        makeControllerState(LMHControllerState.eControllerStateType.Wander);
        makeControllerState(LMHControllerState.eControllerStateType.ChaseAttack);
        GetCharacter().TargetCharacter = null;
        setCurrentState(LMHControllerState.eControllerStateType.Wander);
    }

    protected override void setCurrentState(LMHControllerState.eControllerStateType stateType)
    {
        base.setCurrentState(stateType);
        m_fWanderCheckTime = 1f;
    }

    protected override void onTickAfterControllerState()
    {
        if (m_currentControllerStateType == LMHControllerState.eControllerStateType.ChaseAttack)
        {
            if (GetCharacter().IsAttackState() == false &&
                GetTargetCharacter() == null)
            {
                setCurrentState(LMHControllerState.eControllerStateType.Wander);
            }
        }

        else if (m_currentControllerStateType == LMHControllerState.eControllerStateType.Wander &&
                 LMHSceneGame.Instance.CurrentGameMode == LMHSceneGame.eGameMode.Battle_Boss)
        {
            m_fWanderCheckTime -= Time.deltaTime;
            if (m_fWanderCheckTime <= 0f)
            {
                m_fWanderCheckTime = 1f;

                // Only enemies with a positive m_CHAOTIC value search for the nearest opposing
                // character within sight. Any enemy still without a target then tries
                // FindFriendlyAttackedMonster, and a found target switches to ChaseAttack.
                if (GetCharacter().TargetCharacter == null && GetCharacter().CharacterStatus.EnemyData.m_CHAOTIC>0)
                {
                    GetCharacter().TargetCharacter = LMHBattle.Instance.FindNearOppositeChracter(GetCharacter(), GetCharacter().CharacterStatus.GetSight());

                    if (GetCharacter().TargetCharacter != null)
                    {
                        setCurrentState(LMHControllerState.eControllerStateType.ChaseAttack);
                    }
                }

                if (GetCharacter().TargetCharacter == null)
                {
                    GetCharacter().TargetCharacter = LMHBattle.Instance.FindFriendlyAttackedMonster(GetCharacter());

                    if (GetCharacter().TargetCharacter != null)
                    {
                        setCurrentState(LMHControllerState.eControllerStateType.ChaseAttack);
                    }
                }
            }

        }
    }

    protected override bool OnControllerEventBeforeState(LMHControllerEvent controllerEvent)
    {
        if (controllerEvent.m_ControllerEventType == LMHControllerEvent.eControllerEventType.AttackedBy)
        {
            // Only a wandering enemy reacts, and only to an attacker that is alive and not hidden;
            // an enemy already chasing keeps its target.
            if (m_currentControllerStateType == LMHControllerState.eControllerStateType.Wander &&
                controllerEvent.m_arg_Character.IsInHide() == false &&
                controllerEvent.m_arg_Character.IsAlive()==true)
            {
                GetCharacter().TargetCharacter = controllerEvent.m_arg_Character;
                setCurrentState(LMHControllerState.eControllerStateType.ChaseAttack);
            }
        }
        else if (controllerEvent.m_ControllerEventType == LMHControllerEvent.eControllerEventType.Dead ||
                 controllerEvent.m_ControllerEventType == LMHControllerEvent.eControllerEventType.Hide)
        {
            if (controllerEvent.m_arg_Character == GetCharacter())
            {
                // Its own death or hiding stops all controller states.
                setCurrentState(LMHControllerState.eControllerStateType.None);

            }
            else if (controllerEvent.m_arg_Character == GetTargetCharacter())
            {
                // Dropping the target lets onTickAfterControllerState move back to Wander once no
                // attack is running.
                GetCharacter().TargetCharacter = null;
            }
        }
        else if (controllerEvent.m_ControllerEventType == LMHControllerEvent.eControllerEventType.Respawn)
        {
            GetCharacter().TargetCharacter = null;
            // Wander is entered first and its spawn point reset afterwards. The wait that Wander's
            // OnBegin starts uses no position, so the first walk already roams around the respawn
            // point.
            setCurrentState(LMHControllerState.eControllerStateType.Wander);
            ( m_dictControllerState[LMHControllerState.eControllerStateType.Wander] as LMHControllerState_Wander).ResetSpawnPosition();
        }

        // Never consumes an event, so the current state still receives it afterwards; for example,
        // Wander still sees WalkFinished.
        return false;
    }
}
