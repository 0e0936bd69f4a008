/*
 * Plays a storm of lightning bolts over the target's area. initializeEffect_Sub clones the thunder
 * template into 20 bolts per second of play time. It scatters the clones inside the skill radius,
 * gives each a random negative start time, then hides the template. Update advances every bolt's
 * own timer to pick its animation frame, calls the maker's burst callback at 20%, 50% and 80% of
 * m_fTotalPlayTime, and fades the ground sprite. At the end it reports completion and destroys the
 * effect once the audio has stopped.
 */
using UnityEngine;
using System.Collections.Generic;

public class RALTENOREffect_Custom_ThunderStorm : LMHEffect
{
	public SpriteRenderer m_SpriteRenderer_Thunder;
	public SpriteRenderer m_SpriteRenderer_Ground;

	public float m_fTotalPlayTime = 2.0f;

	public AudioClip m_AudioClip;
	private AudioSource m_AudioSource;

	private List<Sprite> m_SpriteList_Thunder;
	/// <summary>
	/// One spawned bolt: its renderer and its own animation clock, which is negative while the bolt
	/// waits to appear.
	/// </summary>
	private class cThunderObj {
		public SpriteRenderer m_SpriteRendererThunder;

		public float m_fFrameTime;
	}
	private List<cThunderObj> m_listThunderObjs;

	private bool m_bPlaying;
	private float m_fTime;

	private Vector3 m_vecCollisionPosition;

	private bool m_bCheckDestroy;

///////////////////////////////////////////////////////////////////////////

	public override Vector3 GetCollisionPosition()
	{
		return m_vecCollisionPosition;
	}

	protected override void initializeEffect_Sub()
	{
		Color color = Color.white;

		m_vecCollisionPosition = m_TargetCharacter.GetPosition();
		Vector3 vecPos = m_TargetCharacter.GetPosition();
		vecPos.y *= LMHBattle.m_fMapAspectRatio;
		this.transform.localPosition = vecPos;

		m_SpriteList_Thunder = makeSpriteList("ThunderStorm");
		m_SpriteRenderer_Thunder.sortingOrder = (32000 + 765);

		m_listThunderObjs = new List<cThunderObj>();
		// A total of 2 s gives 40 bolts. The cast truncates, so 1.03 s gives 20.
		int nCount = (int)(20f * m_fTotalPlayTime);
		for(int i=0; i<nCount; ++i) {
			GameObject goTemp = Instantiate(m_SpriteRenderer_Thunder.gameObject) as GameObject;
			// A random point in the unit circle, squashed vertically by the map aspect ratio and
			// then scaled to the skill radius in pixels, so bolts fill the ground ellipse.
			Vector3 vecThunderPos = Random.insideUnitCircle;
			vecThunderPos.y *= LMHBattle.m_fMapAspectRatio;
			vecThunderPos *= getSkillRadiusPixel();

			cThunderObj thunderObj = new cThunderObj();
			thunderObj.m_SpriteRendererThunder = goTemp.GetComponent<SpriteRenderer>();
			thunderObj.m_SpriteRendererThunder.sprite = m_SpriteList_Thunder[0];
			// The delay is up to m_fTotalPlayTime - 0.2 s, so every bolt starts at least 0.2 s
			// before the play time ends.
			thunderObj.m_fFrameTime = -1 * Random.Range(0f, m_fTotalPlayTime - 0.2f);
			color = Color.white;
			color.a = 0f;
			thunderObj.m_SpriteRendererThunder.color = color;

			// Clones share the ground sprite's parent, so their local positions are relative to
			// the same origin.
			goTemp.transform.parent = m_SpriteRenderer_Ground.transform.parent;
			// Half the bolts are mirrored horizontally, chosen at random.
			if(Random.Range(0, 2) == 0) {
				goTemp.transform.localScale = Vector3.one;
			} else {
				goTemp.transform.localScale = new Vector3(-1f, 1f, 1f);
			}
			goTemp.transform.localPosition = vecThunderPos;

			m_listThunderObjs.Add(thunderObj);
		}
		// The template is hidden so that only the clones show.
		m_SpriteRenderer_Thunder.gameObject.SetActive(false);

		color = Color.white;
		color.a = 0f;
		m_SpriteRenderer_Ground.color = color;
		float fScale = getSkillRadiusPixel() * 2.0f;
		Vector3 vecScale = Vector3.one;
		vecScale.x = fScale / m_SpriteRenderer_Ground.sprite.rect.width;
		vecScale.y = vecScale.x * LMHBattle.m_fMapAspectRatio;
		m_SpriteRenderer_Ground.transform.localScale = vecScale;

		m_bPlaying = true;
		m_fTime = 0f;

		m_AudioSource = this.gameObject.GetComponent<AudioSource>();
		m_AudioSource.volume = PASoundManager.Instance.GetBattleFxVol();
		m_AudioSource.clip = m_AudioClip;
		m_AudioSource.Play();

		m_bCheckDestroy = false;
	}

	void Update()
	{
		Color color = Color.white;

		if(m_bPlaying == true) {
			// A bolt is hidden while its timer is negative. It shows for 0.08 s per frame and is
			// hidden again after the last frame. With 5 frames a bolt shows for 0.4 s; at a timer
			// of 0.17 it shows frame index 2.
			for(int i=m_listThunderObjs.Count-1; i>=0; --i) {
				cThunderObj thunderObj = m_listThunderObjs[i];
				thunderObj.m_fFrameTime += Time.deltaTime;
				if(thunderObj.m_fFrameTime < 0) {
					color = Color.white;
					color.a = 0f;
					thunderObj.m_SpriteRendererThunder.color = color;
				} else if(thunderObj.m_fFrameTime < 0.08f * m_SpriteList_Thunder.Count) {
					thunderObj.m_SpriteRendererThunder.color = Color.white;
					thunderObj.m_SpriteRendererThunder.sprite = m_SpriteList_Thunder[(int)(thunderObj.m_fFrameTime / 0.08f)];
				} else {
					color = Color.white;
					color.a = 0f;
					thunderObj.m_SpriteRendererThunder.color = color;
				}
			}

			float fOldTime = m_fTime;
			m_fTime += Time.deltaTime;

			// These are the same single-crossing burst triggers as the fire effect, fired in the
			// frame that passes each fraction of the total time.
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
				m_parentEffectMaker.IEM_OnCompleteEffect_customEffect_Completed(this);
				m_bCheckDestroy = true;
				m_SpriteRenderer_Ground.color = new Color(1f, 1f, 1f, 0f);
			} else {
				color = Color.white;
				// The ground sprite fades in over the first 0.1 s, holds, then fades out over the
				// last 0.1 s.
				if(m_fTime < 0.1f) {
					color.a = m_fTime * 10f;
				} else if(m_fTime < m_fTotalPlayTime - 0.1f) {
					color.a = 1f;
				} else {
					color.a = (m_fTotalPlayTime - m_fTime) * 10f;
				}
				m_SpriteRenderer_Ground.color = color;
			}
		} else if(m_bCheckDestroy == true && m_AudioSource.isPlaying == false) {
			DestroyEffect();
		}
	}
}
