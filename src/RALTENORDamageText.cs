/*
 * Shows a damage or heal number built from digit sprites, tinted by damage type, with an optional
 * reflect or resist marker. StartDamageText lays out the digits and arms the animation. Update
 * then runs two phases: the text shrinks from triple size to normal in an eighth of a second,
 * larger still for criticals. It then rises 50 units and fades over half a second before the
 * object destroys itself.
 */
using UnityEngine;

public class RALTENORDamageText : MonoBehaviour
{
    public enum eDamageTextType
    {
        Damage = 0,
        DamageCritical = 1,
        Heal = 2,
    };
    public Color m_DamageColor;
    public Color m_DamageCriticalColor;
    public Color m_HealColor;

    public SpriteRenderer[] m_SpriteRenderer_Numbers;
    public SpriteRenderer m_SpriteRenderer_DamageReflect;
    public SpriteRenderer m_SpriteRenderer_DamageResist;
    /// <summary>
    /// Indexed by digit value, so it needs one sprite for each of 0 to 9.
    /// </summary>
    public Sprite[] m_SpriteNumbers;

    public enum eDamageReflectResist
    {
        None = 0,
        Reflect = 1,
        Resist = 2,
    };

    /// <summary>
    /// Update does nothing until StartDamageText sets this.
    /// </summary>
    private bool m_bStarted = false;
    private eDamageTextType m_DamageType = eDamageTextType.Damage;
    private float m_fTime = 0;
    private int m_nStep = 0;
    private Vector3 m_vecStartPos;
    private Color m_CurrentColor;

    public void StartDamageText(eDamageTextType damageType, eDamageReflectResist reflectResit, int nDamage, GameObject goParent, Vector3 vecPos)
    {
        m_DamageType = damageType;
        m_vecStartPos = vecPos;

        this.transform.parent = goParent.transform;
        transform.localScale = Vector3.one;
        transform.localPosition = vecPos;

        switch (reflectResit)
        {
            default:
                m_SpriteRenderer_DamageReflect.gameObject.SetActive(false);
                m_SpriteRenderer_DamageResist.gameObject.SetActive(false);
                break;

            case eDamageReflectResist.Reflect:
                m_SpriteRenderer_DamageReflect.gameObject.SetActive(true);
                m_SpriteRenderer_DamageResist.gameObject.SetActive(false);
                break;

            case eDamageReflectResist.Resist:
                m_SpriteRenderer_DamageReflect.gameObject.SetActive(false);
                m_SpriteRenderer_DamageResist.gameObject.SetActive(true);
                break;
        }

        int nNumber = 0;
        int nTotalWidth = 0;
        Vector3 vecNumberPos = Vector3.zero;

        switch (m_DamageType)
        {
            case eDamageTextType.Damage:
                m_CurrentColor = m_DamageColor;
                break;
            case eDamageTextType.DamageCritical:
                m_CurrentColor = m_DamageCriticalColor;
                break;
            case eDamageTextType.Heal:
                m_CurrentColor = m_HealColor;
                break;
        }

        // Renderer 0 takes the ones digit, renderer 1 the tens and so on; renderers past the last
        // digit are hidden, but index 0 is always filled so a value of 0 still shows "0".
        for (int nIndex = 0; nIndex < m_SpriteRenderer_Numbers.Length; nIndex++)
        {
            if(nDamage > 0 || nIndex == 0)
            {
                nNumber = nDamage % 10;
                nDamage /= 10;

                m_SpriteRenderer_Numbers[nIndex].sprite = m_SpriteNumbers[nNumber];
                m_SpriteRenderer_Numbers[nIndex].transform.localPosition = vecNumberPos;
                // Each following digit is placed at minus the width of the previous digit's
                // sprite, not at a running total.
                vecNumberPos.x = -m_SpriteRenderer_Numbers[nIndex].sprite.rect.width;

                nTotalWidth += (int)m_SpriteRenderer_Numbers[nIndex].sprite.rect.width;

                m_SpriteRenderer_Numbers[nIndex].color = m_CurrentColor;
            }
            else
            {
                m_SpriteRenderer_Numbers[nIndex].gameObject.SetActive(false);
            }
        }

        // Afterwards the ones digit is moved right by half the summed width; for 123 with 20-wide
        // digits the total is 60, so the ones digit goes to x = 30 while the others stay at −20.
        vecNumberPos.x = nTotalWidth / 2.0f;
        m_SpriteRenderer_Numbers[0].transform.localPosition = vecNumberPos;

        m_nStep = 0;
        m_fTime = 0;
        m_bStarted = true;

        gameObject.SetActive(true);
    }

    void Update()
    {
        if(m_bStarted == false)
        {
            return;
        }

        if(m_nStep == 0)
        {
            if(m_fTime < 1.0f)
            {
                // The first phase advances 8 times faster than real time, so it lasts 0.125 s; on
                // reaching 1 it draws the final size, switches to phase two and draws that phase's
                // first frame at time 0 in the same update.
                m_fTime += Time.deltaTime * 8f;
                if (m_fTime >= 1.0f)
                {
                    m_fTime = 1.0f;
                    process_Step1();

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
                // Phase two lasts 0.5 s; the object is destroyed as soon as time reaches 1, before
                // a last frame is drawn.
                m_fTime += Time.deltaTime * 2f;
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
        for (int nIndex = 0; nIndex < m_SpriteRenderer_Numbers.Length; nIndex++)
        {
            m_SpriteRenderer_Numbers[nIndex].color = m_CurrentColor;
        }

        // Scale runs from 3 at time 0 to 1 at time 1; critical hits multiply this by 1.5, giving
        // 4.5 down to 1.5, so they stay larger after the shrink.
        float fScale = 3.0f - m_fTime * 2;
        if(m_DamageType == eDamageTextType.DamageCritical)
        {
            fScale *= 1.5f;
        }
        gameObject.transform.localScale = new Vector3(fScale, fScale, 1);
    }

    private void process_Step2()
    {
        Vector3 vecPos = m_vecStartPos;
        vecPos.y += m_fTime * 50.0f;
        gameObject.transform.localPosition = vecPos;

        if(m_fTime < 0.5f)
        {
            m_CurrentColor.a = 1;
        }
        else
        {
            // Alpha stays full for the first half, then falls as 1 − sin(2(t − 0.5)); at t = 1 it
            // would be about 0.16, so the text is still faint rather than invisible when
            // destroyed. Only the digit renderers get this color, so the reflect and resist
            // markers neither fade nor take the tint.
            m_CurrentColor.a = 1.0f - Mathf.Sin((m_fTime - 0.5f) * 2);
        }

        for (int nIndex = 0; nIndex < m_SpriteRenderer_Numbers.Length; nIndex++)
        {
            m_SpriteRenderer_Numbers[nIndex].color = m_CurrentColor;
        }
    }
}
