/*
 * Animates a picked-up reward. The sprite is chosen by item type, and the item drops and bounces
 * on a ground point while drifting sideways, then rises and fades before destroying itself.
 * StartGetItem sets the random motion values and arms FixedUpdate, which runs process_Step1 for
 * the bounce phase and process_Step2 for the rise.
 */
using UnityEngine;

public class RALTENORGetItem : MonoBehaviour
{
    public Sprite m_Sprite_Tam;         // 탐
    public Sprite m_Sprite_Crystal;     // 크리스탈
    public Sprite m_Sprite_Item;
    /// <summary>
    /// Searched by name suffix for the sprite of a specific item; m_Sprite_Item is the fallback
    /// when none matches.
    /// </summary>
    public Sprite[] m_Sprite_ItemList;

    public enum eItemType
    { 
        Tam = 0,
        Crystal = 1,
        Item = 2,
    }

    private SpriteRenderer m_SpriteRenderer_Item;

    private bool m_bStarted = false;
    private float m_fTime = 0;
    private int m_nStep = 0;
    private Vector3 m_vecStartPos;

    /// <summary>
    /// Height above m_vecStartPos, which serves as the ground point and moves with the sideways
    /// drift.
    /// </summary>
    private float m_fHeight = 0;
    /// <summary>
    /// Vertical speed added to the height each tick; positive means up.
    /// </summary>
    private float m_fFallSpeed = 10;
    private int m_nRemainBounce = 0;
    private float m_fWaitTimeMult = 0.5f;
    private Vector3 m_vecSpeedXY = Vector3.zero;

    public void StartGetItem(eItemType itemType, uint uiItemNameID, GameObject goParent, Vector3 vecPos, float fHeight)
    {
        m_vecStartPos = vecPos;
        m_fHeight = fHeight;

        // The item first moves up at 8 to 12 units per tick; the sideways drift is up to 40 units
        // per second in a random direction on the plane.
        m_fFallSpeed = Random.Range(8.0f, 12.0f);
        m_nRemainBounce = 3;
        m_fWaitTimeMult = Random.Range(0.8f, 1.0f);
        m_vecSpeedXY = Random.insideUnitSphere * 40;
        m_vecSpeedXY.z = 0;

        this.transform.parent = goParent.transform;
        transform.localScale = Vector3.one;
        vecPos.y += fHeight;
        transform.localPosition = vecPos;

        m_SpriteRenderer_Item = this.GetComponent<SpriteRenderer>();
        m_SpriteRenderer_Item.color = Color.white;

        switch (itemType)
        {
            case eItemType.Tam:
                m_SpriteRenderer_Item.sprite = m_Sprite_Tam;
                break;
            case eItemType.Crystal:
                m_SpriteRenderer_Item.sprite = m_Sprite_Crystal;
                break;
            case eItemType.Item:
                {
                    // IDs are zero-padded to five digits, e.g. 42 becomes "00042", while larger
                    // IDs keep all their digits; the first sprite whose name ends in that text is
                    // used.
                    string strEnd = string.Format("{0:00000}", uiItemNameID);
                    Sprite spriteItem = null;
                    for (int nIndex = 0; nIndex < m_Sprite_ItemList.Length; nIndex++)
                    {
                        if (m_Sprite_ItemList[nIndex].name.EndsWith(strEnd))
                        {
                            spriteItem = m_Sprite_ItemList[nIndex];
                            break;
                        }
                    }
                    if (spriteItem == null)
                    {
                        spriteItem = m_Sprite_Item;
                    }
                    m_SpriteRenderer_Item.sprite = spriteItem;
                }
                break;
        }

        m_nStep = 0;
        m_fTime = 0;
        m_bStarted = true;

        gameObject.SetActive(true);
    }

    void FixedUpdate()
    {
        if (m_bStarted == false)
        {
            return;
        }

        if (m_nStep == 0)
        {
            if (m_fTime < 1.0f)
            {
                // The bounce phase lasts 1 / m_fWaitTimeMult seconds, 1 to 1.25 s; on reaching 1
                // the rise phase starts and draws its first frame at time 0 in the same tick.
                m_fTime += Time.deltaTime * m_fWaitTimeMult;
                if (m_fTime >= 1.0f)
                {
                    m_fTime = 0;
                    m_nStep = 1;
                    process_Step2();
                }
                else
                {
                    process_Step1();
                }
            }
        }
        else
        {
            if (m_fTime < 1.0f)
            {
                // The rise lasts 1 / 1.5 ≈ 0.67 s, and the object is destroyed when time reaches
                // 1.
                m_fTime += Time.deltaTime * 1.5f;
                if (m_fTime >= 1.0f)
                {
                    // 종료
                    Destroy(gameObject);
                    return;
                }
            }
            process_Step2();
        }
    }

    private void process_Step1()
    {
        m_SpriteRenderer_Item.color = Color.white;

        if (m_nRemainBounce > 0)
        {
            m_fHeight += m_fFallSpeed;
            // Height moves by the speed each tick, while gravity takes 80 × deltaTime off the
            // speed.
            m_fFallSpeed -= 80 * Time.deltaTime;

            m_vecStartPos += m_vecSpeedXY * Time.deltaTime;

            // On hitting the ground the speed flips and halves, e.g. −10 becomes 5. A rebound
            // under 4 is stopped and costs one of the three bounces, and once none are left the
            // item no longer moves.
            if (m_fHeight < 0)
            {
                m_fHeight = 0;
                m_fFallSpeed *= -0.5f;

                if (Mathf.Abs(m_fFallSpeed) < 4)
                {
                    m_fFallSpeed = 0;
                    m_nRemainBounce--;
                }
            }
        }

        Vector3 vecPos = m_vecStartPos;
        vecPos.y += m_fHeight;
        transform.localPosition = vecPos;
    }

    private void process_Step2()
    {
        Vector3 vecPos = m_vecStartPos;
        // Height is no longer added, so an item still in the air drops to its ground point when
        // the rise begins; it then climbs 100 units over the phase, and after the halfway point
        // alpha falls as 1 − sin(2(t − 0.5)).
        vecPos.y += 100.0f * m_fTime;
        gameObject.transform.localPosition = vecPos;

        if (m_fTime < 0.5f)
        {
            m_SpriteRenderer_Item.color = Color.white;
        }
        else
        {
            Color color = Color.white;
            color.a = 1.0f - Mathf.Sin((m_fTime - 0.5f) * 2);
            m_SpriteRenderer_Item.color = color;
        }
    }
}
