/*
 * Drops stones at random points inside a circle around the target's position and shakes the battle
 * view for m_fTotalPlayTime seconds, over a white ground disc that fades in and out.
 * initializeEffect_Sub fixes the collision point, clones the stone template with random sprites,
 * delays and rotations, and starts the sound. Update shakes the view, moves each stone under
 * gravity with bounces, asks the parent effect maker for a burst at 20%, 50% and 80% of the play
 * time, and reports completion at the end. It then resets the shake and waits for the audio source
 * to stop before calling DestroyEffect.
 */
using UnityEngine;
using System.Collections.Generic;

public class LMHEffect_Custom_Earthquake : LMHEffect
{
    public SpriteRenderer m_SpriteRenderer_Stone;
    public SpriteRenderer m_SpriteRenderer_Ground;
    public AudioClip m_AudioClip;

    private AudioSource m_AudioSource;

    private List<Sprite> m_SpriteList_Stones;

    private List<cStoneObj> m_listStoneObjs;

    private bool m_bPlaying;

    // 토탈 재생 시간 설정
    public float m_fTotalPlayTime = 2.0f;
    /// <summary>
    /// Seconds since initialization; drives the burst timing and the ground fade.
    /// </summary>
    private float m_fTime;
    /// <summary>
    /// Radius, in pixels, of each random shake offset.
    /// </summary>
    private float m_fShakeBattleShow_Amount;
    /// <summary>
    /// Countdown to the next shake step.
    /// </summary>
    private float m_fShakeBattleShow_ShotTime;
    private Vector3 m_vecCollisionPosition;
    private bool m_bCheckDestroy;


    public LMHEffect_Custom_Earthquake()
        : base()
    {
    }

    public override Vector3 GetCollisionPosition()
    {
        return m_vecCollisionPosition;
    }

    protected override void initializeEffect_Sub()
    {
        // Captured once, so GetCollisionPosition keeps returning the starting point even if the
        // target moves.
        m_vecCollisionPosition = m_TargetCharacter.GetPosition();

        //------- 발부분에 이펙트 출력
        Vector3 charPos = m_TargetCharacter.GetPosition();
        charPos.y *= LMHBattle.m_fMapAspectRatio;
        this.transform.localPosition = charPos;

        m_SpriteList_Stones = makeSpriteList("Stone");
        // Every clone copies this sort order.
        m_SpriteRenderer_Stone.sortingOrder = 32765;

        //------- 발부분 원형 범위에 떨어지는 돌을 설치
        m_listStoneObjs = new List<cStoneObj>();
        // 20 stones per second of play time, so 40 at the default 2.0 seconds.
        int maxStones = (int)(20 * m_fTotalPlayTime);
        for (int col = 0; col < maxStones; col++)
        {
            //------- 돌 한개 생성
            GameObject newStone = Instantiate(m_SpriteRenderer_Stone.gameObject) as GameObject;

            //------- Y 축은 맵 비율 적용
            Vector3 newPos = Random.insideUnitCircle;
            newPos.y *= LMHBattle.m_fMapAspectRatio;
            newPos *= getSkillRadiusPixel();

            cStoneObj stoneObj = new cStoneObj();
            stoneObj.m_SpriteRendererStone = newStone.GetComponent<SpriteRenderer>();
            stoneObj.m_SpriteRendererStone.sprite = m_SpriteList_Stones[Random.Range(0, m_SpriteList_Stones.Count)];
            stoneObj.m_vPos = newPos;
            stoneObj.m_fHeight = 100;
            // A negative start time is the delay before the stone appears and falls. At 2.0
            // seconds it lies between 0 and 1.5 seconds.
            stoneObj.m_fStoneTime = -Random.Range(0, m_fTotalPlayTime - 0.5f);
            stoneObj.m_fFallSpeed = Random.Range(200f, 400f);
            stoneObj.m_bHaveSpeedXY = false;
            stoneObj.m_vSpeedXY = Vector3.zero;

            newStone.transform.parent = m_SpriteRenderer_Ground.transform.parent;
            newStone.transform.localScale = Vector3.one;
            newStone.transform.Rotate(new Vector3(0, 0, Random.value * 360));
            setStonePos(stoneObj);

            m_listStoneObjs.Add(stoneObj);
        }
        // Hidden only after cloning, so the clones stay active.
        m_SpriteRenderer_Stone.gameObject.SetActive(false);

        //------- 하얀 바닥 표현
        Color groundColor = Color.white;
        groundColor.a = 0.0f;
        m_SpriteRenderer_Ground.color = groundColor;
        // The ground is sized to the skill diameter, with y squashed by the map aspect ratio.
        float groundSize = getSkillRadiusPixel() * 2.0f;
        Vector3 groundScale = Vector3.one;
        groundScale.x = groundSize / m_SpriteRenderer_Ground.sprite.rect.width;
        groundScale.y = groundScale.x * LMHBattle.m_fMapAspectRatio;
        m_SpriteRenderer_Ground.transform.localScale = groundScale;

        // 설정값 리셋
        m_bPlaying = true;
        m_fTime = 0;
        m_fShakeBattleShow_Amount = 14;
        // Starting at 0 makes the first Update shake at once.
        m_fShakeBattleShow_ShotTime = 0;

        //------- 사운드 처리
        m_AudioSource = gameObject.GetComponent<AudioSource>();
        m_AudioSource.volume = PASoundManager.Instance.GetBattleFxVol();
        m_AudioSource.clip = m_AudioClip;
        m_AudioSource.Play();
        m_bCheckDestroy = false;
    }

    private void setStonePos(cStoneObj stoneObj)
    {
        Vector3 newPos = stoneObj.m_vPos;

        newPos.y += stoneObj.m_fHeight;
        stoneObj.m_SpriteRendererStone.transform.localPosition = newPos;

        float progressTime = 0.8f;
        // Alpha follows the stone's own time and keeps its color. The stone is hidden while
        // delayed and opaque for 0.8 seconds, then fades out over 0.1 seconds (0.85 gives 0.5),
        // clamped at 0.
        if (stoneObj.m_fStoneTime < 0)
        {
            Color newColor = stoneObj.m_SpriteRendererStone.color;
            newColor.a = 0.0f;
            stoneObj.m_SpriteRendererStone.color = newColor;
        }
        else if (stoneObj.m_fStoneTime < progressTime)
        {
            Color newColor = stoneObj.m_SpriteRendererStone.color;
            newColor.a = 1.0f;
            stoneObj.m_SpriteRendererStone.color = newColor;
        }
        else
        {
            Color newColor = stoneObj.m_SpriteRendererStone.color;
            newColor.a = 1.0f - ((stoneObj.m_fStoneTime - progressTime) * 10);
            if (newColor.a < 0)
                newColor.a = 0;
            stoneObj.m_SpriteRendererStone.color = newColor;
        }
    }

    void Update()
    {
        if (m_bPlaying)
        {
            //------- 화면 흔들기 처리
            m_fShakeBattleShow_ShotTime -= Time.deltaTime;
            if (m_fShakeBattleShow_ShotTime <= 0)
            {
                // Adding 0.05 rather than assigning it keeps a steady 0.05-second cadence when a
                // frame overshoots.
                m_fShakeBattleShow_ShotTime += 0.05f;
                // Each step tweens the battle parent over 0.05 seconds to a random offset within
                // 14 pixels.
                Vector3 vecShakePos = (Vector3)(Random.insideUnitCircle * m_fShakeBattleShow_Amount);
                // This tweens the parent of the battle object. It is tweened back to zero
                // when the effect ends.
                TweenPosition.Begin(LMHBattle.Instance.m_GO_Battle.transform.parent.gameObject, 0.05f, vecShakePos);
            }

            //------- 돌 효과 처리
            for (int index = m_listStoneObjs.Count - 1; index >= 0; index--)
            {
                cStoneObj stoneObj = m_listStoneObjs[index];

                // Stones are never removed from the list. After fading out they keep being updated
                // at alpha 0.
                stoneObj.m_fStoneTime += Time.deltaTime;
                if (stoneObj.m_fStoneTime < 0)
                    continue;

                // Fall speed is positive downward and grows by 2000 per second each second, so a
                // stone starting at 300 reaches about 700 after 0.2 seconds.
                stoneObj.m_fFallSpeed += 2000 * Time.deltaTime;
                stoneObj.m_fHeight -= stoneObj.m_fFallSpeed * Time.deltaTime;
                stoneObj.m_vPos += stoneObj.m_vSpeedXY * Time.deltaTime;
                // On reaching the ground the height is clamped to 0. The first landing sets a
                // horizontal slide of 100 pixels per second in a random direction, with y squashed
                // by the aspect ratio. Later landings halve that slide.
                if (stoneObj.m_fHeight < 0)
                {
                    stoneObj.m_fHeight = 0;
                    if (stoneObj.m_bHaveSpeedXY == false)
                    {
                        stoneObj.m_bHaveSpeedXY = true;

                        // 여러가지 위치에 떨어진다.
                        float randomRotate = Random.Range(0, Mathf.PI * 2);
                        stoneObj.m_vSpeedXY = new Vector3();
                        stoneObj.m_vSpeedXY.x = Mathf.Cos(randomRotate);
                        stoneObj.m_vSpeedXY.y = Mathf.Sin(randomRotate) * LMHBattle.m_fMapAspectRatio;
                        stoneObj.m_vSpeedXY.z = 0;
                        stoneObj.m_vSpeedXY *= 100;
                    }
                    else
                    {
                        stoneObj.m_vSpeedXY *= 0.5f;
                    }

                    // Reversing and halving the vertical speed makes the stone bounce: landing at
                    // 800 sends it up at 400, and gravity brings it back down.
                    stoneObj.m_fFallSpeed *= -0.5f;
                    setStonePos(stoneObj);
                }
                else
                {
                    setStonePos(stoneObj);
                }
            }

            float oldTime = m_fTime;
            m_fTime += Time.deltaTime;

            // 데미지를 주는 타이밍
            if (oldTime < m_fTotalPlayTime * 0.2f && m_fTime >= m_fTotalPlayTime * 0.2f)
            {
                m_parentEffectMaker.IEM_OnCompleteEffect_customEffect_MakeOnlyBurst(this);
            }
            if (oldTime < m_fTotalPlayTime * 0.5f && m_fTime >= m_fTotalPlayTime * 0.5f)
            {
                m_parentEffectMaker.IEM_OnCompleteEffect_customEffect_MakeOnlyBurst(this);
            }
            if (oldTime < m_fTotalPlayTime * 0.8f && m_fTime >= m_fTotalPlayTime * 0.8f)
            {
                m_parentEffectMaker.IEM_OnCompleteEffect_customEffect_MakeOnlyBurst(this);
            }

            // 소환 시간이 지나면 그만합니다.
            if (m_fTime >= m_fTotalPlayTime)
            {
                m_bPlaying = false;
                // Returns the battle parent to zero offset over 0.05 seconds. No further shake
                // steps run after this.
                TweenPosition.Begin(LMHBattle.Instance.m_GO_Battle.transform.parent.gameObject, 0.05f, Vector3.zero);

                m_parentEffectMaker.IEM_OnCompleteEffect_customEffect_Completed(this);
                m_bCheckDestroy = true;

                m_SpriteRenderer_Ground.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            }
            else
            {
                Color newColor = Color.white;
                // Ground alpha ramps up over the first 0.1 seconds, stays opaque, then ramps down
                // over the last 0.1 seconds.
                if (m_fTime < 0.1f)
                {
                    newColor.a = m_fTime * 10.0f;
                }
                else if (m_fTime < m_fTotalPlayTime - 0.1f)
                {
                    newColor.a = 1.0f;
                }
                else
                {
                    newColor.a = (m_fTotalPlayTime - m_fTime) * 10.0f;
                }
                m_SpriteRenderer_Ground.color = newColor;
            }
        }
        else if (m_bCheckDestroy)
        {
            // 혹시나 소리 재생이 끝나면 Destroy
            if (m_AudioSource.isPlaying == false)
                DestroyEffect();
        }
    }

    private class cStoneObj
    {
        public SpriteRenderer m_SpriteRendererStone;
        public Vector3 m_vPos;
        public float m_fHeight;
        public float m_fFallSpeed;
        public bool m_bHaveSpeedXY;
        public Vector3 m_vSpeedXY;
        public float m_fStoneTime;
    }
}
