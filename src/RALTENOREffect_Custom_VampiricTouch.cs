/*
 * Plays a touch effect that starts at the caster and is rotated to face the target. Awake disables
 * all child tweeners; initializeEffect_Sub restarts them from the beginning, positions and rotates
 * the effect, and starts the sound. Update runs a fixed 1 s alpha envelope on both sprites and
 * calls the burst callback once at m_fHitTime. At 1 s it reports completion, then destroys the
 * effect after the audio ends.
 */
using UnityEngine;

public class RALTENOREffect_Custom_VampiricTouch : LMHEffect
{
	public GameObject m_GO_RootForRotationZ;
	public SpriteRenderer m_SpriteRenderer_1;
	public SpriteRenderer m_SpriteRenderer_2;

	public float m_fHitTime = 0.8f;

	public AudioClip m_AudioClip;
	private AudioSource m_AudioSource;

	private bool m_bPlaying;
	private float m_fTime;

	private bool m_bCheckDestroy;

///////////////////////////////////////////////////////////////////////////

	void Awake()
	{
		// Keeps the tweeners from playing on spawn; they are started only by initializeEffect_Sub.
		UITweener[] tws = this.gameObject.GetComponentsInChildren<UITweener>();
		foreach(UITweener tw in tws) {
			tw.enabled = false;
		}
	}

	public override Vector3 GetCollisionPosition()
	{
		// Returns the transform position, which is the owner's position with y scaled by the
		// aspect ratio.
		return this.transform.localPosition;
	}

	protected override void initializeEffect_Sub()
	{
		Vector3 vecPos = m_parentEffectMaker.IEM_GetOwnerCharacter().GetPosition();
		vecPos.y *= LMHBattle.m_fMapAspectRatio;
		this.transform.localPosition = vecPos;

		Vector3 vecTargetPos = m_TargetCharacter.GetPosition();
		Vector3 vecNormal = vecTargetPos - m_parentEffectMaker.IEM_GetOwnerCharacter().GetPosition();
		// The angle uses the aspect-scaled direction, converted to degrees and minus 90 so that
		// local up points at the target. For example, a target straight to the right gives -90
		// degrees.
		m_GO_RootForRotationZ.transform.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(vecNormal.y * LMHBattle.m_fMapAspectRatio, vecNormal.x) * 180f / Mathf.PI - 90f);

		m_SpriteRenderer_1.sprite = findSprite("chilltouch_mu");
		m_SpriteRenderer_2.sprite = findSprite("chilltouch_sc");

		Color color = Color.white;
		color.a = 0f;
		m_SpriteRenderer_1.color = color;
		m_SpriteRenderer_2.color = color;

		m_bPlaying = true;
		m_fTime = 0f;

		UITweener[] tws = this.gameObject.GetComponentsInChildren<UITweener>();
		foreach(UITweener tw in tws) {
			tw.ResetToBeginning();
			tw.PlayForward();
		}

		m_AudioSource = this.gameObject.GetComponent<AudioSource>();
		m_AudioSource.volume = PASoundManager.Instance.GetBattleFxVol();
		m_AudioSource.clip = m_AudioClip;
		m_AudioSource.Play();

		m_bCheckDestroy = false;
	}

	void Update()
	{
		if(m_bPlaying == true) {

			float fOldTime = m_fTime;
			m_fTime += Time.deltaTime;

			// The burst fires only in a frame that crosses m_fHitTime. The check runs before the 1
			// s end test, so a crossing in the final frame still fires.
			if(fOldTime < m_fHitTime && m_fTime >= m_fHitTime) {
				m_parentEffectMaker.IEM_OnCompleteEffect_customEffect_MakeOnlyBurst(this);
			}

			if(m_fTime >= 1f) {
				m_fTime = 1f;

				m_bPlaying = false;
				m_parentEffectMaker.IEM_OnCompleteEffect_customEffect_Completed(this);
				m_bCheckDestroy = true;
				m_SpriteRenderer_1.color = new Color(1f, 1f, 1f, 0f);
				m_SpriteRenderer_2.color = new Color(1f, 1f, 1f, 0f);
			} else {
				Color color = Color.white;
				color.a = 0f;
				// Alpha fades in over 0–0.15 s and holds until 0.4 s. It then falls from 1 to 0.1
				// by 0.55 s (for example, 0.5 s gives 0.4), and finally drifts from 0.1 to about 0
				// by 1 s.
				if(m_fTime < 0.15f) {
					color.a = m_fTime / 0.15f;
				} else if(m_fTime < 0.4f) {
					color.a = 1f;
				} else if(m_fTime < 0.55f) {
					color.a = 1f - (m_fTime - 0.4f) * 6f;
				} else if(m_fTime < 1f) {
					color.a = 0.1f - (m_fTime - 0.55f) * 0.2222f;
				}
				m_SpriteRenderer_1.color = color;
				m_SpriteRenderer_2.color = color;
			}
		} else if(m_bCheckDestroy == true && m_AudioSource.isPlaying == false) {
			DestroyEffect();
		}
	}
}
