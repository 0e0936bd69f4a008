/*
 * Plays a fire burst centred on the target character. initializeEffect_Sub places the effect at
 * the target, assigns the two fire sprites, sizes the ground sprite to the skill radius and starts
 * the sound. Update then shakes the battle view's parent every 0.05 s, calls the maker's burst
 * callback at 20%, 50% and 80% of m_fTotalPlayTime, and fades the sprites in and out. At the end
 * it resets the shake and reports completion, then waits for the audio to stop before
 * DestroyEffect. m_bPlaying and m_bCheckDestroy split Update into a playing phase and a
 * waiting-to-destroy phase.
 */
using UnityEngine;

public class RALTENOREffect_Custom_Hellfire : LMHEffect
{
	public SpriteRenderer m_SpriteRenderer_Fire1;
	public SpriteRenderer m_SpriteRenderer_Fire2;
	public SpriteRenderer m_SpriteRenderer_Ground;

	public float m_fTotalPlayTime = 2.0f;

	public AudioClip m_AudioClip;
	private AudioSource m_AudioSource;

	private bool m_bPlaying;
	private float m_fTime;
	private float m_fShakeBattleShow_Amount;
	private float m_fShakeBattleShow_ShotTime;

	private Vector3 m_vecCollisionPosition;

	private bool m_bCheckDestroy;

///////////////////////////////////////////////////////////////////////////

	public override Vector3 GetCollisionPosition()
	{
		return m_vecCollisionPosition;
	}

	protected override void initializeEffect_Sub()
	{
		// The collision point keeps the unscaled map position; only the displayed transform has
		// its y multiplied by the map aspect ratio.
		m_vecCollisionPosition = m_TargetCharacter.GetPosition();
		Vector3 vecPos = m_TargetCharacter.GetPosition();
		vecPos.y *= LMHBattle.m_fMapAspectRatio;
		this.transform.localPosition = vecPos;

		m_SpriteRenderer_Fire1.sprite = findSprite("hellfire.0001");
		m_SpriteRenderer_Fire2.sprite = findSprite("hellfire.0000");
		m_SpriteRenderer_Fire1.sortingOrder = (32000 + 764);
		// Fire2's order is one above Fire1's, so Fire2 draws on top.
		m_SpriteRenderer_Fire2.sortingOrder = (32000 + 765);

		Color color = Color.white;
		color.a = 0f;
		m_SpriteRenderer_Ground.color = color;
		float fScale = getSkillRadiusPixel() * 2.0f;
		Vector3 vecScale = Vector3.one;
		// The ground sprite spans the skill diameter. For example, radius 100 px gives 200 px;
		// with a 400 px wide sprite the x scale is 0.5, and y is 0.5 times the aspect ratio.
		vecScale.x = fScale / m_SpriteRenderer_Ground.sprite.rect.width;
		vecScale.y = vecScale.x * LMHBattle.m_fMapAspectRatio;
		m_SpriteRenderer_Ground.transform.localScale = vecScale;

		m_bPlaying = true;
		m_fTime = 0f;
		m_fShakeBattleShow_Amount = 14;
		// Starting at zero makes the first Update shake at once.
		m_fShakeBattleShow_ShotTime = 0.0f;

		m_AudioSource = this.gameObject.GetComponent<AudioSource>();
		m_AudioSource.volume = PASoundManager.Instance.GetBattleFxVol();
		m_AudioSource.clip = m_AudioClip;
		m_AudioSource.Play();

		m_bCheckDestroy = false;
	}

	void Update()
	{
		if(m_bPlaying == true) {

			m_fShakeBattleShow_ShotTime -= Time.deltaTime;
			if(m_fShakeBattleShow_ShotTime <= 0.0f) {
				// Adding the interval rather than resetting it keeps the average shake rate at one
				// per 0.05 s when a frame overshoots.
				m_fShakeBattleShow_ShotTime += 0.05f;
				Vector3 vecShakeAmount = Random.insideUnitCircle * m_fShakeBattleShow_Amount;
				TweenPosition.Begin(LMHBattle.Instance.m_GO_Battle.transform.parent.gameObject, 0.05f, vecShakeAmount);
			}

			float fOldTime = m_fTime;
			m_fTime += Time.deltaTime;

			// Each threshold fires once, in the frame that crosses it. With a total of 2 s the
			// thresholds are 0.4, 1.0 and 1.6 s. A long frame that crosses several thresholds
			// fires all of them in that frame.
			if(fOldTime < m_fTotalPlayTime * 0.2f && m_fTime >= m_fTotalPlayTime * 0.2f) {
				m_parentEffectMaker.IEM_OnCompleteEffect_customEffect_MakeOnlyBurst(this);
			}
			if(fOldTime < m_fTotalPlayTime * 0.5f && m_fTime >= m_fTotalPlayTime * 0.5f) {
				m_parentEffectMaker.IEM_OnCompleteEffect_customEffect_MakeOnlyBurst(this);
			}
			if(fOldTime < m_fTotalPlayTime * 0.8f && m_fTime >= m_fTotalPlayTime * 0.8f) {
				m_parentEffectMaker.IEM_OnCompleteEffect_customEffect_MakeOnlyBurst(this);
			}

			if(m_fTime >= m_fTotalPlayTime) {
				m_bPlaying = false;
				// Tweens the shaken parent back to zero offset.
				TweenPosition.Begin(LMHBattle.Instance.m_GO_Battle.transform.parent.gameObject, 0.05f, Vector3.zero);
				m_parentEffectMaker.IEM_OnCompleteEffect_customEffect_Completed(this);
				m_bCheckDestroy = true;
				m_SpriteRenderer_Ground.color = new Color(1f, 1f, 1f, 0f);
			} else {
				Color color = Color.white;
				color.a = 0f;
				// Alpha ramps up over the first 0.1 s and down over the last 0.1 s. For example,
				// time 0.05 gives 0.5, and with a total of 2 s, time 1.95 gives 0.5.
				if(m_fTime < 0.1f) {
					color.a = m_fTime * 10f;
				} else if(m_fTime < m_fTotalPlayTime - 0.1f) {
					color.a = 1f;
				} else {
					color.a = (m_fTotalPlayTime - m_fTime) * 10f;
				}
				m_SpriteRenderer_Ground.color = color;
				m_SpriteRenderer_Fire1.color = color;
				// (1 - cos(30t)) / 2 swings between 0 and 1 roughly every 0.21 s. It scales
				// Fire2's RGB and alpha together, which makes it flicker.
				m_SpriteRenderer_Fire2.color = color * (1f - Mathf.Cos(m_fTime * 30f)) * 0.5f;
			}
		} else if(m_bCheckDestroy == true && m_AudioSource.isPlaying == false) {
			DestroyEffect();
		}
	}
}
