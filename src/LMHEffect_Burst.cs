/*
 * Plays a one-shot burst on a target character as two frame sequences stepped together on the tick
 * manager's ticks, the second drawn one sort order above the first. initializeEffect_Sub registers
 * the effect with the character, places it at the body or head, picks a sound and shows the first
 * frames. tickAnimation reports completion and destroys the effect once both sequences have run
 * past their ends. The DestroyEffect override unregisters it from the character.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 진행중 폭파 에펙트 표현담당
/// </summary>
public class LMHEffect_Burst : LMHEffect
{
    public SpriteRenderer m_SpriteRenderer_Mul;
    public SpriteRenderer m_SpriteRenderer_Scr;

    public AudioClip m_AudioClip_Hide;
    public AudioClip m_AudioClip_ShockStun;

	List<Sprite> m_SpriteList_Mul = null;
	List<Sprite> m_SpriteList_Scr = null;
    private PAFPSTickManager m_tickManager;

    private bool m_bPlaying = false;
	
	int m_currentFrameIdx_Mul;
	int m_currentFrameIdx_Scr;
	
	public LMHEffect_Burst() : base()
	{
	}


    protected override void initializeEffect_Sub()
    {
        m_bPlaying = true;

        // Only the second layer takes the effect data's tint; the first keeps its own color.
        m_SpriteRenderer_Scr.color = m_EffectData.m_SpriteColor;

        // 타이머 설정
        m_tickManager = new PAFPSTickManager();

        m_SpriteList_Mul = makeSpriteList("sun_burst_mu");
        m_SpriteList_Scr = makeSpriteList("sun_burst_sc");

        // -1 so that the first tickAnimation call shows frame 0 of each sequence.
        m_currentFrameIdx_Mul = -1;
        m_currentFrameIdx_Scr = -1;

        tickAnimation();

        m_TargetCharacter.AddBurstEffect(this);

        // character body transform에 설정
        transform.parent = m_TargetCharacter.m_GO_SpriteRoot.transform;
        transform.localScale = Vector3.one;

        // 부위별 기준점
        float posY = 0.0f;

        if (m_EffectData.m_PART == NorvoNix.eEffectPart.body)
            posY = m_TargetCharacter.GetAnimation().GetBodyPos();
        else if (m_EffectData.m_PART == NorvoNix.eEffectPart.head)
            posY = m_TargetCharacter.GetAnimation().GetHeadPos();

        transform.localPosition = new Vector3(0.0f, posY, 0.0f);

        // 사운드 처리
        if( m_parentEffectMaker != null)
        {
            // With a parent effect maker, the skill group chooses between two sounds. Without one,
            // only effect ID 32 plays the hide sound.
            if (m_parentEffectMaker.IEM_GetSkillData().m_GROUP_ID == 15)
                m_TargetCharacter.PlayAudioClipSound(m_AudioClip_Hide);
            else if (m_parentEffectMaker.IEM_GetSkillData().m_GROUP_ID == 16)
                m_TargetCharacter.PlayAudioClipSound(m_AudioClip_ShockStun);
        }
        else if (m_EffectData.m_ID == 32)
            m_TargetCharacter.PlayAudioClipSound(m_AudioClip_Hide);
    }

    public override Vector3 GetCollisionPosition()
    {
        return m_TargetCharacter.GetPosition();
    }

    public override void DestroyEffect()
    {
        m_TargetCharacter.RemoveBurstEffect(this);

        // 부모꺼 실행
        base.DestroyEffect();
    }

    public override void ChangeDepth(int nDepth)
    {
        // 뒷쪽 광선은 지정된 깊이에 출력
        m_SpriteRenderer_Mul.sortingOrder = nDepth;

        // 앞쪽 광선은 뒷쪽 광선보다 한단계 앞쪽에 출력
        m_SpriteRenderer_Scr.sortingOrder = nDepth + 1;
    }
	
	void Update()
	{
        // Ticks are consumed every frame. Once m_bPlaying is cleared, the remaining ticks do
        // nothing.
        int ticknum = m_tickManager.Update(Time.deltaTime);
        for (int i = 0; i < ticknum; i++)
        {
            if (m_bPlaying)
                tickAnimation();
        }
	}
	
    void tickAnimation()
	{
        int completeNum = 0;

        m_currentFrameIdx_Mul++;
        m_currentFrameIdx_Scr++;

        // A sequence that has ended holds its last frame while the other finishes. Trace with 10
        // and 12 frames: from tick 11 the first stays on frame 9, tick 12 shows frame 11 of the
        // second, and tick 13 counts both as complete.
        if( m_currentFrameIdx_Mul >= m_SpriteList_Mul.Count )
        {
            m_currentFrameIdx_Mul = m_SpriteList_Mul.Count - 1;
            completeNum++;
        }

        if (m_currentFrameIdx_Scr >= m_SpriteList_Scr.Count)
        {
            m_currentFrameIdx_Scr = m_SpriteList_Scr.Count - 1;
            completeNum++;
        }

        if (completeNum >= 2)
        {
            m_bPlaying = false;

            // 완료 처리 전달
            onFinishedEffect();

            // 최종 완료시 이펙트 제거
            DestroyEffect();

            return;
        }

        m_SpriteRenderer_Mul.sprite = m_SpriteList_Mul[m_currentFrameIdx_Mul];
        m_SpriteRenderer_Scr.sprite = m_SpriteList_Scr[m_currentFrameIdx_Scr];
	}
}
