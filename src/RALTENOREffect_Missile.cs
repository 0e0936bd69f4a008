/*
 * Moves a projectile from the caster toward a moving target. It flies 800 map units per second in
 * unscaled map space and re-aims every frame. A child sprite draws the projectile at an
 * aspect-scaled position, raised by a height interpolated from the caster's body position to the
 * target's. The launch sound is chosen by skill group id. On arrival it calls onFinishedEffect,
 * hides the sprite and destroys itself once the audio ends. Depth sorting goes through
 * ILMHSpriteSort by transform y.
 */
using UnityEngine;

public class RALTENOREffect_Missile : LMHEffect, ILMHSpriteSort
{
	public SpriteRenderer m_SpriteRenderer;
	private float m_fStartZ = 25f;
	private float m_fEndZ = 25f;

	public AudioClip m_AudioClip_FireArrow;
	public AudioClip m_AudioClip_FireBall;
	public AudioClip m_AudioClip_IceDagger;
	public AudioClip m_AudioClip_StoneArrow;
	public AudioClip m_AudioClip_EnergyBolt;
	private AudioSource m_AudioSource;

	private bool m_bFlying;
	private float m_fStartDist;

	private bool m_bCheckDestroy;

///////////////////////////////////////////////////////////////////////////

	protected override void initializeEffect_Sub()
	{
		// Without a parent maker nothing is set up. m_bFlying and m_bCheckDestroy stay false, so
		// Update does nothing.
		if(m_parentEffectMaker != null) {
			m_SpriteRenderer.sprite = findSprite(m_EffectData.m_SpriteName);
			m_SpriteRenderer.color = m_EffectData.m_SpriteColor;
			this.transform.localPosition = m_parentEffectMaker.IEM_GetOwnerCharacter().GetPosition();
			m_fStartZ = m_parentEffectMaker.IEM_GetOwnerCharacter().GetAnimation().GetBodyPos();
			m_fEndZ = m_TargetCharacter.GetAnimation().GetBodyPos();
			m_fStartDist = (m_TargetCharacter.GetPosition() - this.transform.localPosition).magnitude;
			setSpritePosition();

			m_AudioSource = this.gameObject.GetComponent<AudioSource>();
			m_AudioSource.volume = PASoundManager.Instance.GetBattleFxVol();
			// Only group ids 1, 2, 3, 5 and 7 play a clip. With any other id the source is not
			// playing, so destruction follows right after arrival.
			if(m_parentEffectMaker.IEM_GetSkillData().m_GROUP_ID == 1u) {
				m_AudioSource.clip = m_AudioClip_FireArrow;
				m_AudioSource.Play();
			} else if(m_parentEffectMaker.IEM_GetSkillData().m_GROUP_ID == 2u) {
				m_AudioSource.clip = m_AudioClip_FireBall;
				m_AudioSource.Play();
			} else if(m_parentEffectMaker.IEM_GetSkillData().m_GROUP_ID == 3u) {
				m_AudioSource.clip = m_AudioClip_IceDagger;
				m_AudioSource.Play();
			} else if(m_parentEffectMaker.IEM_GetSkillData().m_GROUP_ID == 5u) {
				m_AudioSource.clip = m_AudioClip_StoneArrow;
				m_AudioSource.Play();
			} else if(m_parentEffectMaker.IEM_GetSkillData().m_GROUP_ID == 7u) {
				m_AudioSource.clip = m_AudioClip_EnergyBolt;
				m_AudioSource.Play();
			}

			m_bFlying = true;

			m_bCheckDestroy = false;
		}
	}

	private void setSpritePosition()
	{
		Vector3 vecPos = this.transform.localPosition;
		float fDist = (m_TargetCharacter.GetPosition() - vecPos).magnitude;
		// Clamping keeps progress in 0..1. For example, start 200, now 50 gives progress 0.75, so
		// the height is m_fStartZ + 0.75 × (m_fEndZ - m_fStartZ).
		if(fDist > m_fStartDist) fDist = m_fStartDist;
		float fZ = m_fStartZ + (1f - fDist / m_fStartDist) * (m_fEndZ - m_fStartZ);

		float fFixedY = vecPos.y * LMHBattle.m_fMapAspectRatio;
		Vector3 vecSpritePos = Vector3.zero;
		// The child offset cancels the unscaled y and adds the aspect-scaled y plus height. For
		// example, y 100 with aspect 0.7 gives -100 + 70 + fZ.
		vecSpritePos.y = -vecPos.y + fFixedY + fZ;
		m_SpriteRenderer.transform.localPosition = vecSpritePos;
	}

	public override Vector3 GetCollisionPosition()
	{
		return this.transform.localPosition;
	}

	void Update()
	{
		if(m_bFlying == true) {
			bool bTargeting = false;
			Vector3 vecTargetPos = m_TargetCharacter.GetPosition();
			Vector3 dirNormalized = vecTargetPos - this.transform.localPosition;
			Vector3 dirNrm = dirNormalized.normalized;
			// Step length is 800 × deltaTime, so a frame of 0.016 s moves 12.8 units.
			Vector3 futurePos = dirNrm * 800f * Time.deltaTime;

			Vector3 vecPos;
			// When the step would reach or pass the target, the projectile snaps to it and counts
			// as arrived, so it never overshoots.
			if(futurePos.sqrMagnitude >= dirNormalized.sqrMagnitude) {
				vecPos = vecTargetPos;
				bTargeting = true;
			} else {
				vecPos = this.transform.localPosition + futurePos;
			}
			this.transform.localPosition = vecPos;
			setSpritePosition();
			m_SpriteRenderer.transform.localScale = Vector3.one;
			// The rotation uses the aspect-scaled direction so that the sprite tilts along the
			// slope it is drawn on.
			m_SpriteRenderer.transform.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(dirNrm.y*LMHBattle.m_fMapAspectRatio, dirNrm.x) * 180f / Mathf.PI);

			if(bTargeting) {
				m_bFlying = false;
				onFinishedEffect();

				m_bCheckDestroy = true;
				m_SpriteRenderer.gameObject.SetActive(false);
			}
		} else if(m_bCheckDestroy == true && m_AudioSource.isPlaying == false) {
			DestroyEffect();
		}
	}

	///////////////////////////////////////////////////////////////////
	#region ILMHSpriteSort

	public void ISS_ChangeDepth(int nDepth)
	{
		if(m_SpriteRenderer == null) {
			Debug.LogError("RALTENOREffect_Missile sprite = null : " + this.name);
		}

		// For example, depth 3 gives sorting order 1030.
		m_SpriteRenderer.sortingOrder = 1000 + nDepth*10;
	}

	public int ISS_CompareSortPositionTo(ILMHSpriteSort compareObj)
	{
		Vector3 vecMyPos = this.transform.localPosition;
		// Orders by unscaled map y. compareObj must be a MonoBehaviour for the cast to give a
		// transform.
		return vecMyPos.y.CompareTo((compareObj as MonoBehaviour).transform.localPosition.y);
	}

	public LMHBattle.eSpriteType ISS_GetSpriteType()
	{
		return LMHBattle.eSpriteType.Effect;
	}

	/// <summary>
	/// The projectile reports no bottom or body overlap, so it is never hit-tested.
	/// </summary>
	public bool ISS_IsIn_Bottom(Vector3 vecPos, float fCheckRadius)
	{
		return false;
	}

	public bool ISS_IsIn_Body(Vector3 vecPos, float fCheckRadius)
	{
		return false;
	}

	#endregion
	///////////////////////////////////////////////////////////////////

}
