/*
 * Plays a one-shot burst of sprite particles cloned from a template. StartEmitter creates every
 * particle up front, grouped in rings that start one after another and spread outward in a circle.
 * FixedUpdate counts each particle's delay down, then moves, scales and fades it through its
 * lifetime, and destroys the whole object once every particle is gone. StartEmitter has to run
 * before the first FixedUpdate, since the particle list is null until then.
 */
using UnityEngine;
using System.Collections.Generic;

public class RALTENOREmitter : MonoBehaviour
{
    public GameObject m_GO_Particle;
    public Color[] m_ColorList;
    /// <summary>
    /// Total particles are m_TotalStep × m_ParticleCountPerStep, 50 with the defaults.
    /// </summary>
    public int m_TotalStep = 5;
    public int m_ParticleCountPerStep = 10;
    public float m_StepGapTime = 0.1f;
    public float m_LifeTime = 0.5f;
    public float m_Gravity = 0.03f;
    public float m_Speed = 8.0f;
    public float m_StartScale = 1.0f;
    public float m_EndScale = 5.0f;

    private List<cParticle> m_listParticles = null;
    private Color m_Color;

    public class cParticle
    {
        public SpriteRenderer m_SR_Particle;
        /// <summary>
        /// Negative while the particle waits to start, then its lifetime fraction from 0 to 1.
        /// </summary>
        public float m_fTime;
        public Vector3 m_vecSpeed;
    }

    public void StartEmitter()
    {
        m_listParticles = new List<cParticle>();
        m_GO_Particle.SetActive(false);

        if(m_LifeTime <= 0)
        {
            m_LifeTime = 0.1f;
        }

        // One color, picked at random, is shared by all particles of the burst.
        m_Color = m_ColorList[Random.Range(0, m_ColorList.Length)];

        for (int nCount = 0; nCount < m_TotalStep * m_ParticleCountPerStep; nCount++)
        {
            int nStep = nCount / m_ParticleCountPerStep;
            int nIndex = nCount % m_ParticleCountPerStep;

            cParticle particle = new cParticle();
            particle.m_SR_Particle =((GameObject)GameObject.Instantiate(m_GO_Particle)).GetComponent<SpriteRenderer>();
            particle.m_SR_Particle.transform.parent = this.transform;
            particle.m_SR_Particle.transform.localPosition = Vector3.zero;
            particle.m_SR_Particle.transform.localScale = Vector3.one;
            particle.m_SR_Particle.transform.localRotation = Quaternion.identity;
            // Each ring waits m_StepGapTime longer than the one before, e.g. ring 2 starts at
            // −0.201 with a 0.1 gap; the extra −0.001 keeps even ring 0 in the waiting branch for
            // its first tick.
            particle.m_fTime = -nStep * m_StepGapTime - 0.001f;
            particle.m_SR_Particle.gameObject.SetActive(false);
            particle.m_SR_Particle.color = m_Color;

            // Odd rings are turned by half a slot, so with 10 particles per ring (36° apart) they
            // sit at 18°, 54° and so on, between the even rings' directions.
            float fEven = 0.5f * (nStep % 2);

            float fAngle = 2 * Mathf.PI * (nIndex + fEven) / m_ParticleCountPerStep;
            particle.m_vecSpeed = new Vector3(Mathf.Cos(fAngle), Mathf.Sin(fAngle), 0);

            m_listParticles.Add(particle);
        }
    }

    void FixedUpdate()
    {
        // Walks backward so RemoveAt does not skip the next particle.
        for(int nIndex = m_listParticles.Count - 1; nIndex >= 0; nIndex--)
        {
            cParticle particle = m_listParticles[nIndex];
            if(particle.m_fTime < 0)
            {
                // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so delays and
                // lifetimes count in fixed steps.
                particle.m_fTime += Time.deltaTime;
                if(particle.m_fTime >= 0)
                {
                    particle.m_SR_Particle.gameObject.SetActive(true);
                    processParticle(particle);
                }
            }
            else
            {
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
        }

        if(m_listParticles.Count == 0)
        {
            Destroy(gameObject);
        }
    }

    private void processParticle(cParticle particle)
    {
        // Gravity and speed are applied per fixed tick, not scaled by time: with the defaults each
        // tick takes 0.03 off the y speed and moves the particle 8 units along its direction.
        particle.m_vecSpeed.y -= m_Gravity;

        Vector3 vecPos = particle.m_SR_Particle.gameObject.transform.localPosition + particle.m_vecSpeed * m_Speed;
        particle.m_SR_Particle.transform.localPosition = vecPos;
        // Scale runs linearly from m_StartScale at time 0 to m_EndScale at time 1.
        particle.m_SR_Particle.transform.localScale = Vector3.one * (particle.m_fTime * (m_EndScale - m_StartScale) + m_StartScale);

        Color color = m_Color;
        // Alpha ramps up over the first 20% of life, holds until 80%, then falls back to zero at
        // the end.
        if (particle.m_fTime < 0.2f)
        {
            color.a = particle.m_fTime * 5.0f;
        }
        else if (particle.m_fTime < 0.8f)
        {
            color.a = 1.0f;
        }
        else
        {
            color.a = (1.0f - particle.m_fTime) * 5.0f;
        }

        particle.m_SR_Particle.color = color;
    }
}
