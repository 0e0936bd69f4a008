/*
 * Drops ice shards at random points inside a circle around the target's position, over a white
 * ground disc that fades in and out, for m_fTotalPlayTime seconds. initializeEffect_Sub fixes the
 * collision point, clones the shard template into a pool and starts the sound. Update moves each
 * shard through wait, fall and shatter states, asks the parent effect maker for a burst at 20%,
 * 50% and 80% of the play time, and reports completion at the end. After that it waits for the
 * audio source to stop before calling DestroyEffect.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 진행중 눈보라 에펙트 표현담당
/// </summary>
public class LMHEffect_Custom_Blizzard : LMHEffect
{
    public SpriteRenderer m_SpriteRenderer_Arrow;
    public SpriteRenderer m_SpriteRenderer_Ground;
    public string m_SpriteName_blizzard_EFF01;
    public string m_SpriteName_blizzard_EFF02;

    private Sprite m_Sprite_blizzard_EFF01;
    private Sprite m_Sprite_blizzard_EFF02;
    public AudioClip m_AudioClip;
    private AudioSource m_AudioSource;
    private List<cArrowObj> m_listArrowObjs;
    private bool m_bPlaying;
    private float m_fTime;
    /// <summary>
    /// Scales the shard count, the latest shard start and the three burst times.
    /// </summary>
    public float m_fTotalPlayTime = 2.0f;
    /// <summary>
    /// Captured once at initialization, so GetCollisionPosition keeps returning the starting point
    /// even if the target moves.
    /// </summary>
    private Vector3 m_vecCollisionPosition;
    /// <summary>
    /// Set when the play time ends. From then on Update only waits for the sound to stop.
    /// </summary>
    private bool m_bCheckDestroy;
	
	public LMHEffect_Custom_Blizzard() : base()
	{
	}

    public override Vector3 GetCollisionPosition()
    {
        return m_vecCollisionPosition;
    }

    protected override void initializeEffect_Sub()
    {
        m_vecCollisionPosition = m_TargetCharacter.GetPosition();

        //------- 발부분에 이펙트 출력
        Vector3 charPos = m_TargetCharacter.GetPosition();
        // Y is scaled by the map aspect ratio, matching how the shard and ground offsets are
        // squashed below.
        charPos.y *= LMHBattle.m_fMapAspectRatio;
        this.transform.localPosition = charPos;

        //------- 에셋 하나로 회전 등을 표현한다
        m_SpriteRenderer_Arrow.sprite = findSprite("blizzard_ICE");
        m_Sprite_blizzard_EFF01 = findSprite(m_SpriteName_blizzard_EFF01);
        m_Sprite_blizzard_EFF02 = findSprite(m_SpriteName_blizzard_EFF02);
        // Clones copy this sort order, so every shard draws at it.
        m_SpriteRenderer_Arrow.sortingOrder = 32765;

        //------- 초당 100개 기준으로 미리 만들어둔다
        createArrows();
        // The template is hidden only after cloning, so the clones stay active while the template
        // itself is not drawn.
        m_SpriteRenderer_Arrow.gameObject.SetActive(false);

        //------- 하얀 바닥 표현
        Color groundColor = Color.white;
        groundColor.a = 0.0f;
        m_SpriteRenderer_Ground.color = groundColor;
        // The ground is sized to the skill diameter. A 100-pixel radius on a 50-pixel-wide sprite
        // gives x scale 4, and y is that times the map aspect ratio.
        float groundSize = getSkillRadiusPixel() * 2.0f;
        Vector3 groundScale = Vector3.one;
        groundScale.x = groundSize / m_SpriteRenderer_Ground.sprite.rect.width;
        groundScale.y = groundScale.x * LMHBattle.m_fMapAspectRatio;
        m_SpriteRenderer_Ground.transform.localScale = groundScale;

        m_bPlaying = true;
        m_fTime = 0;

        //------- 사운드 처리
        m_AudioSource = gameObject.GetComponent<AudioSource>();
        m_AudioSource.volume = PASoundManager.Instance.GetBattleFxVol();
        m_AudioSource.clip = m_AudioClip;
        m_AudioSource.Play();
        m_bCheckDestroy = false;
    }

    private void createArrows()
    {
        m_listArrowObjs = new List<cArrowObj>();

        // 100 shards per second of play time, so 200 at the default 2.0 seconds.
        int max = (int)(100 * m_fTotalPlayTime);
        for (int index = 0; index < max; index++)
        {
            //------- 화살 하나 만들고
            GameObject newArrow = Instantiate(m_SpriteRenderer_Arrow.gameObject) as GameObject;

            //------- 화살 위치는 원형으로
            Vector3 pos = Random.insideUnitCircle;
            Vector3 tempPos = pos;
            tempPos.y *= LMHBattle.m_fMapAspectRatio;
            // A unit-circle point, squashed vertically by the aspect ratio and scaled to the skill
            // radius, gives an elliptical landing area.
            tempPos *= getSkillRadiusPixel();

            cArrowObj arrowObj = new cArrowObj();
            arrowObj.m_SpriteArrow = newArrow.GetComponent<SpriteRenderer>();
            arrowObj.m_vPos = tempPos;
            arrowObj.m_fHeight = 150;
            arrowObj.m_fFallSpeed = Random.Range(600f, 1200f);
            // Start delays stop 0.6 seconds short of the end of play. At the default 2.0 seconds,
            // a shard waits up to 1.4 seconds.
            arrowObj.m_fWaitTime = Random.Range(0, m_fTotalPlayTime - 0.6f);
            arrowObj.m_fDestroyTime = 0.0f;

            newArrow.transform.parent = m_SpriteRenderer_Ground.transform.parent;
            newArrow.transform.localScale = Vector3.one;
            newArrow.transform.localRotation = Quaternion.identity;
            // Tilts each shard by up to 30 degrees according to its offset from the centre. The
            // tilt is cleared when the shard lands.
            Vector3 arrowRotation = new Vector3(-pos.y * 30, 0, -pos.x * 30);
            newArrow.transform.Rotate(arrowRotation);
            setArrowPos(arrowObj);

            m_listArrowObjs.Add(arrowObj);
        }
    }

    private void setArrowPos( cArrowObj arrowObj )
    {
        Vector3 newPos = arrowObj.m_vPos;

        // Offsets spread out with height: at the start height of 150 the ground offset is scaled
        // by 1.5, and at 0 by 1.0. Falling shards therefore close in on their landing points.
        float getDistanceRate = 1.0f + 0.5f * (arrowObj.m_fHeight / 150.0f);
        newPos *= getDistanceRate;

        newPos.y += arrowObj.m_fHeight;
        arrowObj.m_SpriteArrow.transform.localPosition = newPos;

        // Alpha is 0 while the shard waits, and opaque while it falls and shatters up to destroy
        // time 0.75. Above that it fades by 4 per unit.
        if (arrowObj.m_fWaitTime > 0)
        {
            Color newColor = Color.white;
            newColor.a = 0.0f;
            arrowObj.m_SpriteArrow.color = newColor;
        }
        else if (arrowObj.m_fDestroyTime <= 0.75)
        {
            arrowObj.m_SpriteArrow.color = Color.white;
        }
        else
        {
            Color newColor = Color.white;
            newColor.a = 1.0f - ((arrowObj.m_fDestroyTime - 0.75f) * 4);
            arrowObj.m_SpriteArrow.color = newColor;
        }
    }

    void Update()
    {
        if (m_bPlaying)
        {
            //------- 화살 처리
            if (m_listArrowObjs != null)
            {
                // Walks the list backwards because finished shards are removed inside the loop.
                for (int index = m_listArrowObjs.Count - 1; index >= 0; index--)
                {
                    cArrowObj arrowObj = m_listArrowObjs[index];

                    // 화살
                    if (arrowObj.m_fWaitTime > 0)
                    {
                        arrowObj.m_fWaitTime -= Time.deltaTime;
                    }
                    else if (arrowObj.m_fDestroyTime <= 0)
                    {
                        arrowObj.m_fHeight -= arrowObj.m_fFallSpeed * Time.deltaTime;
                        if (arrowObj.m_fHeight < 0)
                        {
                            // 바닥에 떨어진것
                            arrowObj.m_fHeight = 0;
                            // A small positive value sends the shard into the shatter branch on
                            // the next frame. It switches to the first impact sprite right here.
                            arrowObj.m_fDestroyTime = 0.01f;
                            setArrowPos(arrowObj);
                            arrowObj.m_SpriteArrow.transform.localRotation = Quaternion.identity;
                            arrowObj.m_SpriteArrow.sprite = m_Sprite_blizzard_EFF01;
                        }
                        else
                        {
                            // 낙하함
                            setArrowPos(arrowObj);
                        }
                    }
                    else
                    {
                        float beforeTime = arrowObj.m_fDestroyTime;
                        // Shatter time runs at twice real time. The second impact sprite appears
                        // at 0.3 (about 0.15 seconds after landing), and the shard is hidden and
                        // dropped at 0.6 (about 0.3 seconds).
                        arrowObj.m_fDestroyTime += Time.deltaTime * 2;

                        if (beforeTime < 0.3f && arrowObj.m_fDestroyTime >= 0.3f)
                        {
                            arrowObj.m_SpriteArrow.sprite = m_Sprite_blizzard_EFF02;
                        }

                        if (arrowObj.m_fDestroyTime >= 0.6f)
                        {
                            arrowObj.m_fDestroyTime = 0.6f;
                            arrowObj.m_SpriteArrow.gameObject.SetActive(false);
                            m_listArrowObjs.RemoveAt(index);
                        }

                        setArrowPos(arrowObj);
                    }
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

            // 소환 시간이 지나면 그만
            if (m_fTime >= m_fTotalPlayTime)
            {
                m_bPlaying = false;

                m_parentEffectMaker.IEM_OnCompleteEffect_customEffect_Completed(this);
                m_bCheckDestroy = true;
                m_SpriteRenderer_Ground.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            }
            else
            {
                Color newColor = Color.white;
                // Ground alpha ramps up over the first 0.1 seconds (0.05 gives 0.5), stays opaque,
                // then ramps down over the last 0.1 seconds.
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
        else if ( m_bCheckDestroy)
        {
            // 혹시나 소리 재생이 끝나면 Destroy
            if (m_AudioSource.isPlaying == false)
                DestroyEffect();
        }
    }

    //-=-=-=-=-= 화살 정보 저장 MiniClass
    private class cArrowObj
    {
        public SpriteRenderer m_SpriteArrow;
        public Vector3 m_vPos;
        public float m_fHeight;
        public float m_fFallSpeed;
        public float m_fWaitTime;
        public float m_fDestroyTime;
    }
}
