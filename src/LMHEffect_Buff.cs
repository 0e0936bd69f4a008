/*
 * Shows a status effect such as a heal or a burn on a target character, and applies that condition
 * for the condition's timer. SetBuffConditionValue starts it once: it registers the effect with
 * the character, fires the one-time start condition, then has setBuffAnimation keep only the
 * renderer the effect type needs. ResetBuffConditionValue restarts the timer and the animation
 * with new condition data. Update advances the shared timer, fires the per-second condition on
 * each whole-second crossing and passes tick counts to tickAnimation. Both paths end in
 * onFinishedBuff, which unregisters the effect from the character and destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 진행중 캐릭터에게 표현되는에펙트 표현담당 ( 독, 출혈, 마비 등 ) 에펙트( 연쇄 효과 전달 )
/// </summary>
public class LMHEffect_Buff : LMHEffect
{
    public SpriteRenderer m_SpriteRenderer_Buff;
    public SpriteRenderer m_SpriteRenderer_Text;

    public AudioClip m_AudioClip_Heal;

    /// <summary>
    /// Created only for sprite-type effects. While it stays null, Update itself ends the effect
    /// when the timer runs out, instead of tickAnimation.
    /// </summary>
    private PAFPSTickManager m_tickManager;

    /// <summary>
    /// Gates Update. Set by both condition setters and cleared just before onFinishedBuff.
    /// </summary>
    private bool m_bPlaying = false;

    private List<Sprite> m_listSprite = null;
    /// <summary>
    /// Index of the frame last shown. Resetting it to -1 makes the next tickAnimation show frame 0.
    /// </summary>
    private int m_currentFrameIdx;

    private NorvoNix.cConditionData m_ConditionData = null;

    /// <summary>
    /// Seconds since the condition was set or reset. Update clamps it to the condition's timer.
    /// </summary>
    private float m_fCurrentTime = 0.0f;

    // 반복재생 기능
    private int m_nLoopCount = -1;

	public LMHEffect_Buff() : base()
	{
	}
    
    public NorvoNix.cConditionData ConditionData { get { return m_ConditionData; } }

    protected override void initializeEffect_Sub()
    {
        m_bPlaying = false;

        // character body transform에 설정
        transform.parent = m_TargetCharacter.m_GO_SpriteRoot.transform;
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
    }

    private void findCurrentBuffSpriteIdx()
    {
        m_listSprite = makeSpriteList(m_EffectData.m_SpriteName);
    }

    private void setBuffAnimation()
    {
        // Cleared first, so that a text or empty effect leaves Update in charge of ending the
        // effect.
        m_tickManager = null;

        // With no effect data both renderers are destroyed and nulled. ChangeDepth and
        // tickAnimation then see null, and only the timer ends the effect.
        if (m_EffectData == null)
        {
            // 비어있으면 대상 제거
            Destroy(m_SpriteRenderer_Buff.gameObject);
            m_SpriteRenderer_Buff = null;

            Destroy(m_SpriteRenderer_Text.gameObject);
            m_SpriteRenderer_Text = null;

            return;
        }

        findCurrentBuffSpriteIdx();

        // An empty sprite list is handled like missing data: nothing is drawn and the part-based Y
        // offset below is skipped.
        if (m_listSprite.Count == 0)
        {
            // 리스트가 비어있으면 대상 제거
            Destroy(m_SpriteRenderer_Buff.gameObject);
            m_SpriteRenderer_Buff = null;

            Destroy(m_SpriteRenderer_Text.gameObject);
            m_SpriteRenderer_Text = null;
        }
        else
        {
            // 타입분기 ( 텍스트형, 스프라이트형 )
            if (m_EffectData.m_TYPE == NorvoNix.eEffectType.buff_text)
            {
                // 텍스트 타입은 스프라이트가 필요하지 않다.
                Destroy(m_SpriteRenderer_Buff.gameObject);
                m_SpriteRenderer_Buff = null;

                // 첫 페이지로 지정
                m_SpriteRenderer_Text.sprite = m_listSprite[0];
            }
            else
            {
                // 스프라이트형은 텍스트가 필요없다.
                Destroy(m_SpriteRenderer_Text.gameObject);
                m_SpriteRenderer_Text = null;

                // 틱 체크 생성
                m_tickManager = new PAFPSTickManager();
                // -1 so that the tickAnimation call just below shows frame 0.
                m_currentFrameIdx = -1;

                // 반복 계산 설정
                if (m_EffectData.m_TYPE == NorvoNix.eEffectType.buff_loop4)
                    m_nLoopCount = 4;
                else
                    m_nLoopCount = -1;

                // 틱 계산
                tickAnimation();
            }

            // 부위별 기준점
            float posY = 0.0f;

            // Only the body and head parts get a Y offset from the character's animation. Any
            // other part stays at the sprite root's origin.
            if (m_EffectData.m_PART == NorvoNix.eEffectPart.body)
                posY = m_TargetCharacter.GetAnimation().GetBodyPos();
            else if (m_EffectData.m_PART == NorvoNix.eEffectPart.head)
                posY = m_TargetCharacter.GetAnimation().GetHeadPos();

            transform.localPosition = new Vector3(0.0f, posY, 0.0f);
        }
    }

    public override Vector3 GetCollisionPosition()
    {
        return m_TargetCharacter.GetPosition();
    }

    /// <summary>
    /// 조건 정보로 버프 애니메이션 처리 ( 최초 1회 )
    /// @note 계속 진행시에는 ResetBuffConditionValue()을 통해서 재 호출 처리 요구
    /// </summary>
    public void SetBuffConditionValue(NorvoNix.cConditionData conditionData)
    {
        m_bPlaying = true;

        m_ConditionData = conditionData;
        m_fCurrentTime = 0.0f;

        // Registers the effect with the character; onFinishedBuff makes the matching
        // RemoveBuffEffect call.
        m_TargetCharacter.AddBuffEffect(this);

        // 조건 시작 체크
        onTriggerStartCondition();

        // 버프 에니메이션 설정
        setBuffAnimation();

        // 회복 효과 사운드 재생
        if( m_ConditionData.m_CONDITION == NorvoNix.eCondition.Heal)
        {
            // The heal sound needs effect data with a positive ID. With null data the heal is
            // still applied by onTriggerStartCondition, just without sound.
            if (m_EffectData != null && m_EffectData.m_ID > 0)
                m_TargetCharacter.PlayAudioClipSound(m_AudioClip_Heal);
        }
    }

    /// <summary>
    /// 새 조건 정보로 다시 버프 애니메이션 재생 재 요청 처리
    /// </summary>
    public void ResetBuffConditionValue(NorvoNix.cConditionData conditionData)
    {
        m_bPlaying = true;

        m_ConditionData = conditionData;
        m_fCurrentTime = 0.0f;

        // Reuses the renderers kept by the first setBuffAnimation call rather than rebuilding
        // them. Text effects restart their tween; all others restart the frame cycle at frame 0.
        if (m_EffectData != null && m_EffectData.m_TYPE == NorvoNix.eEffectType.buff_text)
        {
            UITweener tweener = m_SpriteRenderer_Text != null ? m_SpriteRenderer_Text.GetComponent<UITweener>() : null;

            if (tweener != null)
            {
                tweener.ResetToBeginning();
                tweener.PlayForward();
            }
        }
        else
        {
            m_currentFrameIdx = -1;
            tickAnimation();
        }

        // Tells the character that the effect was refreshed, instead of adding it again.
        m_TargetCharacter.ResetBuffEffectValue(this);

        // 조건 시작 체크
        onTriggerStartCondition();

        // 회복 효과 사운드 재생
        if (m_ConditionData.m_CONDITION == NorvoNix.eCondition.Heal)
        {
            if (m_EffectData != null && m_EffectData.m_ID > 0)
                m_TargetCharacter.PlayAudioClipSound(m_AudioClip_Heal);
        }
    }

    private void onFinishedBuff()
    {
        // Unregisters the effect from the character before destroying it.
        m_TargetCharacter.RemoveBuffEffect(this);

        DestroyEffect();
    }

    public override void ChangeDepth(int nDepth)
    {
        // setBuffAnimation may already have destroyed either renderer, hence the null checks.
        if (m_SpriteRenderer_Buff != null)
            m_SpriteRenderer_Buff.sortingOrder = nDepth;
        
        if( m_SpriteRenderer_Text != null)
            m_SpriteRenderer_Text.sortingOrder = nDepth;
    }

	void Update()
	{
        if (m_bPlaying)
        {
            // Whole seconds before this frame's step. Comparing with the value after the step
            // detects a second boundary: 1.98 to 2.01 fires onTriggerCondition once. A frame that
            // spans two boundaries still fires only once.
            int oldTime = (int)m_fCurrentTime;
            m_fCurrentTime += Time.deltaTime;
            if (m_fCurrentTime >= m_ConditionData.m_TIMER)
            {
                // The clamp holds the time at the timer, so tickAnimation keeps seeing it as
                // elapsed. Sprite effects end at their next frame wrap, not here.
                m_fCurrentTime = m_ConditionData.m_TIMER;

                // 텍스트 형일경우 tickManger 없이 이곳에서 처리해줘야한다.
                if (m_tickManager == null)
                {
                    m_bPlaying = false;

                    onFinishedBuff();

                    return;
                }
            }

            // 1초 경과시 조건 판단
            if (oldTime != (int)m_fCurrentTime)
                onTriggerCondition();

            // 틱 관련 업데이트 체크
            if (m_tickManager != null)
            {
                // The tick manager reports how many animation ticks elapsed this frame, and each
                // one is applied in turn.
                int ticknum = m_tickManager.Update(Time.deltaTime);
                for (int i = 0; i < ticknum; i++)
                    tickAnimation();
            }
        }
	}

    private void onTriggerStartCondition()
    {
        switch (m_ConditionData.m_CONDITION)
        {
            // 1회 발동
            case NorvoNix.eCondition.Heal:
                // Heal fires once per set or reset, using the condition value cast to int.
                m_TargetCharacter.CommandHeal((int)m_ConditionData.m_CONDITION_VALUE);
                break;
        }
    }

    private void onTriggerCondition()
    {
        switch (m_ConditionData.m_CONDITION)
        {
            // 1초마다 발동
            case NorvoNix.eCondition.Burn:
                // Burn deals its int-cast condition value as damage on every whole-second
                // crossing, with no source character.
                m_TargetCharacter.CommandDamage(null, (int)m_ConditionData.m_CONDITION_VALUE, false, RALTENORDamageText.eDamageReflectResist.None);
                break;
        }
    }

    void tickAnimation()
    {
        if (m_SpriteRenderer_Buff != null)
        {
            // 계속 정지시에는 마지막 프레임으로 쭉 진행
            m_currentFrameIdx++;
            // Running past the last frame does one of three things: it uses up a loop pass, ends
            // the effect if the timer has elapsed, or restarts at frame 0. So a sprite effect ends
            // only at the end of a full cycle.
            if (m_currentFrameIdx >= m_listSprite.Count)
            {
                // 반복재생에 의한 감소
                if (m_nLoopCount > 0)
                {
                    m_nLoopCount--;

                    m_currentFrameIdx = 0;

                    // 카운트 0이 되면 감춤
                    if (m_nLoopCount <= 0)
                        m_SpriteRenderer_Buff.gameObject.SetActive(false);
                }
                else
                {
                    // 조건이 지속적일경우 다음프레임으로 넘어가지 않고 마지막 ( 비어있지 않은한 ) 프레임으로 진입
                    if (m_fCurrentTime >= m_ConditionData.m_TIMER)
                    {
                        // Points at the last frame before finishing; the return skips assigning a
                        // sprite.
                        m_currentFrameIdx = m_listSprite.Count - 1;

                        m_bPlaying = false;

                        onFinishedBuff();

                        return;
                    }

                    m_currentFrameIdx = 0;
                }
            }

            m_SpriteRenderer_Buff.sprite = m_listSprite[m_currentFrameIdx];
        }
        else
        {
            // 시간 종료시 처리됨.
            if(m_fCurrentTime >= m_ConditionData.m_TIMER)
            {
                m_bPlaying = false;

                onFinishedBuff();

                return;
            }
        }
    }
}
