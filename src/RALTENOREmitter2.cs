/*
 * Plays a one-shot burst of sprite particles that all start together after an optional delay.
 * StartEmitter clones the template into every particle at the center with a random direction and
 * one shared color. FixedUpdate waits out the delay and shows them all at once. It then moves,
 * scales and fades each particle over its lifetime and destroys the object when the last has
 * expired. m_bPlaying keeps FixedUpdate idle until StartEmitter runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class RALTENOREmitter2 : MonoBehaviour
{
    public GameObject m_GO_Particle;
    public Color[] m_ColorList;
    public int m_TotalParticle = 100;
    public float m_LifeTime = 0.5f;
    /// <summary>
    /// Lifetime fraction at which particles switch from the slow first speed to the decaying main
    /// speed.
    /// </summary>
    public float m_TimeFirst = 0.2f;
    public float m_SpeedFirst = 2;
    public float m_Speed = 8.0f;
    /// <summary>
    /// Fraction of its velocity a particle gains each tick after m_TimeFirst; −0.1 keeps 90% per
    /// tick.
    /// </summary>
    public float m_Accel = -0.1f;
    public float m_StartScale = 1.0f;
    public float m_EndScale = 5.0f;

    private List<cParticle> m_listParticles = null;
    private bool m_bPlaying = false;

    private float m_fStartDelayTime = 0;

    public class cParticle
    {
        public SpriteRenderer m_SR_Particle;
        public float m_fTime;
        public Vector3 m_vecSpeed;
    }

    public void StartEmitter(int nColorType, float fStartDelay)
    {
        m_listParticles = new List<cParticle>();
        m_GO_Particle.SetActive(false);

        m_bPlaying = true;
        m_fStartDelayTime = fStartDelay;

        if (m_LifeTime <= 0)
        {
            m_LifeTime = 0.1f;
        }

        // The index wraps around the list, so with three colors type 4 uses the second.
        Color color = m_ColorList[nColorType % m_ColorList.Length];

        for (int nCount = 0; nCount < m_TotalParticle; nCount++)
        {
            cParticle particle = new cParticle();
            particle.m_SR_Particle = ((GameObject)GameObject.Instantiate(m_GO_Particle)).GetComponent<SpriteRenderer>();
            particle.m_SR_Particle.transform.parent = this.transform;
            particle.m_SR_Particle.transform.localPosition = Vector3.zero;
            particle.m_SR_Particle.transform.localScale = Vector3.one;
            particle.m_SR_Particle.transform.localRotation = Quaternion.identity;
            particle.m_fTime = 0;
            // A random point inside the unit sphere, so directions vary in length from 0 to 1 and
            // may have a z part.
            particle.m_vecSpeed = Random.insideUnitSphere;

            if (m_fStartDelayTime > 0)
            {
                particle.m_SR_Particle.gameObject.SetActive(false);
            }
            else
            {
                particle.m_SR_Particle.gameObject.SetActive(true);
            }
            particle.m_SR_Particle.color = color;

            m_listParticles.Add(particle);
        }
    }

    void FixedUpdate()
    {
        if(m_bPlaying == false)
        {
            return;
        }

        if (m_fStartDelayTime > 0)
        {
            // Lifetimes do not advance during the delay; once it runs out every particle is shown
            // and the first lifetime step happens in the same tick.
            m_fStartDelayTime -= Time.deltaTime;
            if (m_fStartDelayTime > 0)
            {
                return;
            }

            m_fStartDelayTime = 0;
            for (int nIndex = 0; nIndex < m_listParticles.Count; nIndex++)
            {
                m_listParticles[nIndex].m_SR_Particle.gameObject.SetActive(true);
            }
        }

        // Walks backward so RemoveAt does not skip an entry.
        for(int nIndex = m_listParticles.Count - 1; nIndex >= 0; nIndex--)
        {
            cParticle particle = m_listParticles[nIndex];
            particle.m_fTime += Time.deltaTime / m_LifeTime;
            if (particle.m_fTime >= 1.0f)
            {
                Destroy(particle.m_SR_Particle.gameObject);
                m_listParticles.RemoveAt(nIndex);
            }
            else
            {
                processParticle(particle);
            }
        }

        if(m_listParticles.Count == 0)
        {
            m_bPlaying = false;
            Destroy(gameObject);
        }
    }

    private void processParticle(cParticle particle)
    {
        Vector3 vecPos = particle.m_SR_Particle.gameObject.transform.localPosition;

        if(particle.m_fTime < m_TimeFirst)
        {
            // Movement is per fixed tick: early on a particle moves m_SpeedFirst units along its
            // direction. After that it moves m_Speed times a velocity that shrinks by 10% each
            // tick with the defaults, e.g. to about 35% of its start after ten ticks.
            vecPos += particle.m_vecSpeed * m_SpeedFirst;
        }
        else
        {
            particle.m_vecSpeed += particle.m_vecSpeed * m_Accel;
            vecPos += particle.m_vecSpeed * m_Speed;
        }

        particle.m_SR_Particle.transform.localPosition = vecPos;
        particle.m_SR_Particle.transform.localScale = Vector3.one * (particle.m_fTime * (m_EndScale - m_StartScale) + m_StartScale);

        // Alpha is written into the particle's current color, so its shared tint is kept; it fades
        // in over the first 20% of life, holds until 50%, then drops linearly to zero at the end.
        Color color = particle.m_SR_Particle.color;
        if (particle.m_fTime < 0.2f)
        {
            color.a = particle.m_fTime * 5.0f;
        }
        else if (particle.m_fTime < 0.5f)
        {
            color.a = 1.0f;
        }
        else
        {
            color.a = (1.0f - particle.m_fTime) * 2.0f;
        }

        particle.m_SR_Particle.color = color;
    }
}
