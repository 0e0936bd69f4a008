/*
 * Runs a character's skill cast as an attack-type state. It plays the spell1 animation when its
 * frames exist and the attack animation otherwise, and it works out which frame fires the skill.
 * Each UpdateAnimation call turns the character toward its target and calls the owner's
 * CommandUseSkill_Shot when the current frame equals that frame. Once the animation finishes, it
 * hands back to waiting.
 */
using UnityEngine;

public class LMHCharacterState_Skill : LMHCharacterState
{
    /// <summary>
    /// Animation played for the cast, set once in initializeState: spell1, or attack when there are
    /// no spell1 frames.
    /// </summary>
    LMHCharacterAnimation.eAnimation            m_SpellAnimation;
    /// <summary>
    /// Frame at which the shot fires. It is the first entry of the matching event-frame list, or
    /// the last frame of the cast animation when no event frames are defined; for example, frames
    /// {0..11} give 11.
    /// </summary>
    int                                         m_nDamageEventFrame;

    public LMHCharacterState_Skill()
    {
    }

    protected override void initializeState()
    {
        m_characterStateType = LMHCharacterState.eCharacterStateType.Attack;

        LMHCharacterAnimation.eAnimation eventFrameAnim;

        if ( getAnimation().AnimationFramesExist(LMHCharacterAnimation.eAnimation.spell1) )
        {
            m_SpellAnimation = LMHCharacterAnimation.eAnimation.spell1;
            eventFrameAnim = LMHCharacterAnimation.eAnimation.spell1EventFrame;
        }
        else
        {
            m_SpellAnimation = LMHCharacterAnimation.eAnimation.attack;
            eventFrameAnim = LMHCharacterAnimation.eAnimation.attackEventFrame;
        }


        if (getAnimation().AnimationFramesExist(eventFrameAnim))
        {
            m_nDamageEventFrame = getAnimation().GetAnimationFrames(eventFrameAnim)[0];
        }
        else
        {
            int[] arrFrame      = getAnimation().GetAnimationFrames(m_SpellAnimation);
            m_nDamageEventFrame = arrFrame[arrFrame.Length-1];
        }
    }

    public override void OnBegin(eCharacterStateType prevStateType)
    {
        getRigidbody2D().isKinematic = true;
        // Plays the cast with the flag false, where Wait, Stun and Walk pass true, and makes the
        // body kinematic so physics forces do not move the caster during the cast.
        getAnimation().SetAnimation(false, m_SpellAnimation);
    }

    public override void OnEnd(eCharacterStateType nextStateType)
    {
    }

    public override void OnTick()
    {
    }

    void onDamageFrame()
    {
        m_owner.CommandUseSkill_Shot();
    }

    public override bool NeedToReceive_ShowDamageAnimation()
    {
        return true;
    }

    public override void ShowDamageAnimation()
    {
    }

    public override void UpdateAnimation()
    {
        if (getCharacter().TargetCharacter != null)
        {
            m_owner.LookAt(getCharacter().TargetCharacter.GetPosition());
        }

        if (getAnimation().IsFinished() == false)
        {
            if (getAnimation().GetCurrentFrame() == m_nDamageEventFrame)
            {
                onDamageFrame();
            }
        }

        if (getAnimation().IsFinished())
        {
            m_owner.CommandWait();
        }
    }
}
