/*
 * A Unity battle character that builds its collider and one state object per state type on Awake,
 * then is set up as a player or an enemy with a status object and skill slots. Its state machine
 * gives fixed ticks and animation updates to the current state; Update also ticks the states whose
 * type values are 3 through 7, whether current or not. Commands change state through
 * setCurrentState, which a stunned state blocks, or through forceSetCurrentState, which always
 * ends the old state and begins the new one. Damage lowers HP and, at zero, runs death, which pays
 * out any pocketed rewards and broadcasts a Dead event. LateUpdate squashes the drawn sprite
 * vertically, and the sort-interface methods order sprites by y and place dead bodies below living
 * ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class LMHCharacter : MonoBehaviour, ILMHSpriteSort
{
	/// <summary>
	/// One named colour set for the four body renderers; findArrayColorsIdxFromElemental matches
	/// m_TypeName against a one-letter code.
	/// </summary>
	[System.Serializable]
	public class LMHCharacterColor
	{
		public string m_TypeName;
		public Color m_ColorNormal;
		public Color m_ColorNormal2;
		public Color m_ColorScreen;
		public Color m_ColorMultiply;
	}
	
	public string m_CharacterName;

	public GameObject m_GO_SpriteRoot;

	public SpriteRenderer m_SpriteRenderer_Shadow;
	public SpriteRenderer m_SpriteRenderer_Normal;
	public SpriteRenderer m_SpriteRenderer_Normal2;
	public SpriteRenderer m_SpriteRenderer_Screen;
	public SpriteRenderer m_SpriteRenderer_Multiply;
	public SpriteRenderer m_SpriteRenderer_Outline;
	/// <summary>
	/// Indexed by ChangeCharacterColorType, which ignores an index at or past the end.
	/// </summary>
	public LMHCharacterColor[] m_ArrayColors;
	public int m_CurrentColorTypeForDebug;

	// common
	public int PlayerIdx { get; private set; }

	public PAFPSTickManager TickManager { get { return m_TickManager; } }
	public RALTENORAssetBundleData CharAssetBundleData { get; private set; }		// 내가 가진 몬스터가 어떤 에셋데이터를 읽었는지 기억함. ex)던전몬스터 페어리, 보스스테이지몬스터 페어리, 레이드몬스터 페어리, 캐릭터 페어리, 우주펫 페어리
	
	/// <summary>
	/// Collider radius is m_MeterSize * LMHBattle.m_OneMeter * 0.5, so this is a diameter in
	/// meters; 2 gives a radius of one m_OneMeter.
	/// </summary>
	public float m_MeterSize = 1f;
	/// <summary>
	/// Drives target marks, boss-mode buff icons, the survive-at-1-HP rule outside boss mode,
	/// respawn in place, HP regen and the sprite type reported for sorting.
	/// </summary>
	public bool m_IsPlayer;
	
	private PAFPSTickManager m_TickManager;
	private LMHCharacterAnimation m_Animation;
	/// <summary>
	/// Filled in Awake; every lookup by m_currentCharacterStateType assumes the current type is
	/// either None or a key here.
	/// </summary>
	protected Dictionary<LMHCharacterState.eCharacterStateType, LMHCharacterState> m_dictCharacterState;
	/// <summary>
	/// Starts at the enum's default value; None is treated as no active state, and the state
	/// callbacks are skipped for it.
	/// </summary>
	protected LMHCharacterState.eCharacterStateType m_currentCharacterStateType;
	
	private LMHController m_Controller;
	/// <summary>
	/// Sector index 0 to 7 set by LookAt and turned into a sprite direction by GetDirectionString;
	/// 5 is the start value and the value SetController resets to.
	/// </summary>
	private int m_nDirection = 5;
	
	private Vector3 m_vec_MoveTarget = Vector3.zero;
	public Vector3 MoveTarget { get { return m_vec_MoveTarget; } }
	
	private LMHCharacter m_TargetCharacter;
	private LMHCharacter m_LastTargetCharacter;
	/// <summary>
	/// Only for the battle's current player character does setting a target also ask the controller
	/// whether to show the attack mark, so GetController must be non-null then.
	/// </summary>
	public LMHCharacter TargetCharacter { 
		get { return m_TargetCharacter; }
		set { 
			if(m_IsPlayer && LMHBattle.Instance.CurrentPlayerCharacter == this)
			{
				m_TargetCharacter = value; 
				if(GetController().NeedToShowTargetMark())
				{
					LMHBattle.Instance.ShowAttackTargetMark(m_TargetCharacter);
				}
			}
			else
			{
				m_TargetCharacter = value; 
			}
			
			// A non-null target also becomes the last target; a null target reassigns the last
			// target to itself so its setter runs again and, with no current target, shows the
			// last-target mark.
			if(m_TargetCharacter != null)
			{
				LastTargetCharacter = m_TargetCharacter;
			}
			else
			{
				LastTargetCharacter = LastTargetCharacter;
			}
		}
	}
	/// <summary>
	/// While a current target exists the last-target mark is hidden by passing null; otherwise it
	/// is shown on the stored last target.
	/// </summary>
	public LMHCharacter LastTargetCharacter { 
		get { return m_LastTargetCharacter; }
		set { 
			if(m_IsPlayer && (LMHBattle.Instance.CurrentPlayerCharacter == this))
			{
				m_LastTargetCharacter = value; 
				if(GetController().NeedToShowTargetMark())
				{
					if(m_TargetCharacter != null)
						LMHBattle.Instance.ShowLastAttackTargetMark(null);
					else
						LMHBattle.Instance.ShowLastAttackTargetMark(m_LastTargetCharacter);
				}
			}
			else
				m_LastTargetCharacter = value; 
		}
	}
	
	private RALTENORSkill[] m_aSkill;
	/// <summary>
	/// No bounds check: players have 4 slots, enemies one per EnemyData.m_SKILL entry, and an enemy
	/// without skills leaves the array unassigned.
	/// </summary>
	public RALTENORSkill GetSkill(int nSkillIdx)	{ return m_aSkill[nSkillIdx];		}
	private LMHCharacterStatus m_CharacterStatus; public LMHCharacterStatus CharacterStatus { get { return m_CharacterStatus; } }
	/// <summary>
	/// Countdown in seconds for boss-mode player regen; reset to 3 by ResetCharacter and whenever
	/// regen does not apply.
	/// </summary>
	private float m_fHpRegenTime;

	public string PrefFileName { get; set; }
	
	private CircleCollider2D m_CharacterCollider;
	/// <summary>
	/// Default area spans -1024 to 1024 on both axes.
	/// </summary>
	Rect m_Rect_SpawnArea = new Rect(-1024, -1024, 2048, 2048);
	/// <summary>
	/// When true, an out-of-boss-mode respawn destroys the character instead of reviving it.
	/// </summary>
	bool m_bDestroyAfterDie;
	


	/// <summary>
	/// Each pair is played by playSound, which picks one clip at random when both are set.
	/// </summary>
	[System.Serializable]
	public class cCharacterSound
	{
		public AudioClip m_AC_Attack_1;
		public AudioClip m_AC_Attack_2;
		public AudioClip m_AC_Attack_Voice_1;
		public AudioClip m_AC_Attack_Voice_2;
		public AudioClip m_AC_Damage_1;
		public AudioClip m_AC_Damage_2;
		public AudioClip m_AC_Damage_Voice_1;
		public AudioClip m_AC_Damage_Voice_2;
		public AudioClip m_AC_Death_1;
		public AudioClip m_AC_Death_2;
	}
	public cCharacterSound m_Sound;
	AudioSource m_AudioSource;
	
	public bool m_ShowDebug;
	UILabel m_UILabel_Debug;

	// boss
	public bool IsBoss { get; private set; }
	public bool IsSemiBoss { get; private set; }
	public int PatrolRange { get; set; }
	/// <summary>
	/// Rewards carried by this character; CommandDeath pays each one out once and zeroes it.
	/// </summary>
	public ulong Pocket_AccountExp { get; set; }
	public ulong Pocket_Crystal { get; set; }
	public ulong Pocket_HuntingPoint { get; set; }
	public ulong Pocket_ItemID { get; set; }
	public uint Pocket_ItemNameID { get; set; }
	public ulong Pocket_ItemAmount { get; set; }
	
 	// common function 
	void Awake()
	{
		// Radius example: m_MeterSize 1 gives half of LMHBattle.m_OneMeter; InitializeEnemy later
		// scales it for enemies with a scale other than 1.
		m_CharacterCollider = gameObject.AddComponent<CircleCollider2D>();
		m_CharacterCollider.radius = m_MeterSize * LMHBattle.m_OneMeter * 0.5f;
		m_CharacterCollider.sharedMaterial = LMHBattle.Instance.m_PhysicsMaterial2D;
		
		// Falls back to the Normal renderer's parent, so that renderer must be assigned whenever
		// the root is not.
		if( m_GO_SpriteRoot == null )
			m_GO_SpriteRoot = m_SpriteRenderer_Normal.transform.parent.gameObject;

		m_AudioSource = m_GO_SpriteRoot.GetComponent<AudioSource>();
		
		m_TickManager = new PAFPSTickManager();
		m_Animation = new LMHCharacterAnimation(this);
		// Move target starts at the spawn position rather than the origin.
		m_vec_MoveTarget = transform.localPosition;

		// All seven state objects exist before any state is entered; makeCharacterState skips a
		// type already present.
		m_dictCharacterState = new Dictionary<LMHCharacterState.eCharacterStateType, LMHCharacterState>();
		makeCharacterState(LMHCharacterState.eCharacterStateType.Wait);
		makeCharacterState(LMHCharacterState.eCharacterStateType.Walk);
		makeCharacterState(LMHCharacterState.eCharacterStateType.Attack);
		makeCharacterState(LMHCharacterState.eCharacterStateType.Skill);
		makeCharacterState(LMHCharacterState.eCharacterStateType.Damage);
		makeCharacterState(LMHCharacterState.eCharacterStateType.Stun);
		makeCharacterState(LMHCharacterState.eCharacterStateType.Death);

		// The outline stays hidden until SetVisibleOutline(true).
		SetVisibleOutline(false);

		IsBoss = false;
		IsSemiBoss = false;
		PatrolRange = 10;
		Pocket_AccountExp = 0;
		Pocket_Crystal = 0;
		Pocket_HuntingPoint = 0;
		Pocket_ItemID = 0;
		Pocket_ItemNameID = 0;
		Pocket_ItemAmount = 0;
	}
	
	/// <summary>
	/// Shared by InitializePlayer and InitializeEnemy; Wait is entered only when no state is active
	/// yet, so re-initialising keeps the current state.
	/// </summary>
	void InitializeCharacter(RALTENORAssetBundleData assetBundleData)
	{
		CharAssetBundleData = assetBundleData;
		
		LMHBattle.Instance.ResetCustomMaterial(m_SpriteRenderer_Shadow);
		LMHBattle.Instance.ResetCustomMaterial(m_SpriteRenderer_Normal);
		LMHBattle.Instance.ResetCustomMaterial(m_SpriteRenderer_Normal2);
		LMHBattle.Instance.ResetCustomMaterial(m_SpriteRenderer_Screen);
		LMHBattle.Instance.ResetCustomMaterial(m_SpriteRenderer_Multiply);
		LMHBattle.Instance.ResetCustomMaterial(m_SpriteRenderer_Outline);

		// Order 2 keeps the shadow below every living body layer, which ISS_ChangeDepth places at
		// 1000 and up.
		if(m_SpriteRenderer_Shadow != null)
			m_SpriteRenderer_Shadow.sortingOrder = 2;
		
		if(m_currentCharacterStateType == LMHCharacterState.eCharacterStateType.None)
			setCurrentState(LMHCharacterState.eCharacterStateType.Wait);

		createDebugLabel();
	}
	void createDebugLabel()
	{
		m_ShowDebug = false;
		
		if(Application.platform == RuntimePlatform.WindowsEditor  ||  Application.platform == RuntimePlatform.OSXEditor)
		{
			if(m_ShowDebug)
			{
				GameObject goDebug = new GameObject();
				goDebug.name = "Debug";
				goDebug.transform.parent = m_GO_SpriteRoot.transform;
				// The label sits 10 units under the sprite root at a very high depth with a black
				// outline.
				goDebug.transform.localPosition = new Vector3(0f, -10f, 0f);
				goDebug.transform.localScale = Vector3.one;
				
				m_UILabel_Debug = goDebug.AddComponent<PAUILabel>();
				m_UILabel_Debug.trueTypeFont = PAPersistent.Instance.m_Font;
				m_UILabel_Debug.depth = 1000000;
				m_UILabel_Debug.effectStyle = UILabel.Effect.Outline;
				m_UILabel_Debug.effectDistance = Vector2.one;
				m_UILabel_Debug.effectColor = Color.black;
				m_UILabel_Debug.overflowMethod = UILabel.Overflow.ResizeFreely;
				m_UILabel_Debug.pivot = UIWidget.Pivot.Top;
				m_UILabel_Debug.fontSize = 10;
				m_UILabel_Debug.text = "Debug";
			}
		}
	}
	
	/// <summary>
	/// Status is built after InitializeCharacter; slot 3 is the weapon skill slot read by
	/// HaveWeaponSkill and CommandUseWeaponSkill.
	/// </summary>
	public void InitializePlayer(int nPlayerIdx, RALTENORAssetBundleData assetBundleData)
	{
		PlayerIdx = nPlayerIdx;
		m_ShowDebug = true;

		InitializeCharacter(assetBundleData);

		m_CharacterStatus = new LMHCharacterStatus();
		CharacterStatus.InitializePlayer(this);
		m_aSkill = new RALTENORSkill[4];
		m_aSkill[0] = new RALTENORSkill();	m_aSkill[0].InitializeSkill(this, 0, RALTENORDataTableManager.Instance.SkillTable.GetSkillData(20));
		m_aSkill[1] = new RALTENORSkill(); m_aSkill[1].InitializeSkill(this, 1, RALTENORDataTableManager.Instance.SkillTable.GetSkillData(30));
		m_aSkill[2] = new RALTENORSkill(); m_aSkill[2].InitializeSkill(this, 2, RALTENORDataTableManager.Instance.SkillTable.GetSkillData(40));
		m_aSkill[3] = new RALTENORSkill(); m_aSkill[3].InitializeSkill(this, 3, RALTENORDataTableManager.Instance.SkillTable.GetSkillData(1));
	}
	/// <summary>
	/// Replaces the data of an existing slot; nSlot must be within the slot array.
	/// </summary>
	public void ChangeSkill(int nSlot, uint uiSkillID)
	{
		m_aSkill[nSlot].ChangeSkillData(RALTENORDataTableManager.Instance.SkillTable.GetSkillData(uiSkillID));
	}
	/// <summary>
	/// Enemies never report a weapon skill; for players it depends on slot 3 holding skill data.
	/// </summary>
	public bool HaveWeaponSkill()
	{
		if(m_IsPlayer == false)
			return false;
		return ((m_aSkill[3].GetSkillData() == null) ? false : true);
	}
	/// <summary>
	/// Currently gives the same answer as HaveWeaponSkill.
	/// </summary>
	public bool CanUseWeaponSkill()
	{
		if(HaveWeaponSkill())
			return true;
		return false;
	}
	
	public void InitializeEnemy(uint uiEnemyID, RALTENORAssetBundleData assetBundleData)
	{
		PlayerIdx = 0;
		
		InitializeCharacter(assetBundleData);

		m_CharacterStatus = new LMHCharacterStatus();
		CharacterStatus.InitializeEnemy(this, uiEnemyID);
		// Scale multiplies both the collider radius and the sprite root; with m_MeterSize 1 and
		// scale 1.5 the radius becomes 0.75 of m_OneMeter and the sprite draws 1.5 times larger.
		if( CharacterStatus.EnemyData.m_fScale != 1f )
		{
			m_CharacterCollider.radius = m_MeterSize * LMHBattle.m_OneMeter * 0.5f * CharacterStatus.EnemyData.m_fScale;
			m_GO_SpriteRoot.transform.localScale = Vector3.one * CharacterStatus.EnemyData.m_fScale;
		}

		// Recolours only when colour sets exist and the enemy has an element other than none.
		if(m_ArrayColors.Length > 0 && CharacterStatus.EnemyData.m_COLORTYPE != NorvoNix.eElemental.none)			
		{
			ChangeCharacterColorType(findArrayColorsIdxFromElemental(CharacterStatus.EnemyData.m_COLORTYPE));
		}

		// An enemy with no skills keeps whatever m_aSkill held before.
		if(CharacterStatus.EnemyData.m_SKILL.Length > 0)
		{
			m_aSkill = new RALTENORSkill[CharacterStatus.EnemyData.m_SKILL.Length];
			for(int i=0; i<CharacterStatus.EnemyData.m_SKILL.Length; i++)
			{
				m_aSkill[i] = new RALTENORSkill();
				m_aSkill[i].InitializeSkill(this, i, RALTENORDataTableManager.Instance.SkillTable.GetSkillData(CharacterStatus.EnemyData.m_SKILL[i].m_SkillID));
			}
		}
	}
	/// <summary>
	/// IsBoss is read in CommandDeath, where a boss death in boss mode calls OnBossDead.
	/// </summary>
	public void SetBoss(bool bBoss)
	{
		IsBoss = bBoss;
		if(IsBoss && m_ShowDebug == false)
		{
			m_ShowDebug = true;
			createDebugLabel();
		}
	}
	public void SetSemiBoss(bool bSemiBoss)
	{
		IsSemiBoss = bSemiBoss;
		if(IsSemiBoss && m_ShowDebug == false)
		{
			m_ShowDebug = true;
			createDebugLabel();
		}
	}
	/// <summary>
	/// Unlisted elements fall back to "F"; the first set whose name matches is returned, and with
	/// no match index 0 is the fallback.
	/// </summary>
	private int findArrayColorsIdxFromElemental(NorvoNix.eElemental elemental)
	{
		string typeName = "F";
		switch(elemental)
		{
		case NorvoNix.eElemental.fire:		typeName = "F";		break;
		case NorvoNix.eElemental.earth:	typeName = "E";		break;
		case NorvoNix.eElemental.wind:		typeName = "W";		break;
		case NorvoNix.eElemental.water:	typeName = "I";		break;
		}

		for(int i=0; i<m_ArrayColors.Length; i++)
		{
			if(m_ArrayColors[i].m_TypeName == typeName)
				return i;
		}
		return 0;
	}

	public void DestroyAllResources()
	{
		resetSkill();
	}
	
	/// <summary>
	/// The previous controller is destroyed before the swap; CommandWait reads CharacterStatus, so
	/// this must follow InitializePlayer or InitializeEnemy.
	/// </summary>
	public void SetController(LMHController controller)
	{
		if(m_Controller != null)
			m_Controller.DestroyController();
			
		m_Controller = controller;
		CommandWait();
		m_nDirection = 5;
	}
	public LMHController GetController()		{		return m_Controller;	}


	/// <summary>
	/// Targets are cleared through the properties so the marks update, then the character returns
	/// to Wait, or Stun if a stun buff remains.
	/// </summary>
	public void ResetCharacter()
	{
		TargetCharacter = null;
		LastTargetCharacter = null;
		resetSkill();
		setSpriteAlpha(1f);
		m_fHpRegenTime = 3f;
		CommandWait();
	}

	/// <summary>
	/// Tolerates a missing skill array and empty slots, but CharacterStatus must already exist.
	/// </summary>
	private void resetSkill()
	{
		if(m_aSkill != null)
		{
			for(int i=0; i<m_aSkill.Length; i++)
			{
				if(m_aSkill[i] != null)
					m_aSkill[i].ResetSkill();
			}
		}
		CharacterStatus.ResetSkill();
	}

	// burst skill처리
	public void AddBurstEffect(LMHEffect burst)		{		CharacterStatus.AddBurstEffect(burst);		}
	public void RemoveBurstEffect(LMHEffect burst)	{		CharacterStatus.RemoveBurstEffect(burst);	}

	// buff 처리
	public void AddBuffEffect(LMHEffect_Buff buff)			
	{ 
		CharacterStatus.AddBuffEffect(buff);		
		if(m_IsPlayer && LMHBattle.Instance.IsInBossMode())			
			LMHBattle.Instance.m_BattleUI_Boss.m_BuffIconManager.AddBuffIcon(buff);
	}
	public void ResetBuffEffectValue(LMHEffect_Buff buff)
	{
		if(m_IsPlayer && LMHBattle.Instance.IsInBossMode())			
			LMHBattle.Instance.m_BattleUI_Boss.m_BuffIconManager.ResetBuffIcon(buff);
	}
	/// <summary>
	/// The icon is removed before the status drops the buff.
	/// </summary>
	public void RemoveBuffEffect(LMHEffect_Buff buff)		
	{ 
		if(m_IsPlayer && LMHBattle.Instance.IsInBossMode())			
			LMHBattle.Instance.m_BattleUI_Boss.m_BuffIconManager.RemoveBuffIcon(buff);
		CharacterStatus.RemoveBuffEffect(buff);		
	}
	public LMHEffect_Buff FindBuffEffect(NorvoNix.eCondition condition)		{		return CharacterStatus.FindBuffEffect(condition);	}

	/// <summary>
	/// Moves the slot to the skill the table lists after the current skill ID.
	/// </summary>
	public void DebugChangeSkill(int nSkillIdx)
	{
		uint skillID = m_aSkill[nSkillIdx].GetSkillData().m_ID;
		m_aSkill[nSkillIdx].ChangeSkillData(RALTENORDataTableManager.Instance.SkillTable.DebugGetSkillDataNextOf(skillID));
	}
	
	public bool IsAlive()									{		return CharacterStatus.IsAlive();			}
	public bool IsDead()									{		return !CharacterStatus.IsAlive();			}
	public bool IsMaxHP()									{		return CharacterStatus.IsMaxHP();			}
	/// <summary>
	/// Uses the character transform's scale; enemy scale is already folded into the collider
	/// radius, not into this transform.
	/// </summary>
	public float GetRadius()								{		return m_CharacterCollider.radius * transform.localScale.x;	}

	public void SetSpawnArea(Rect rectArea)					{		m_Rect_SpawnArea = rectArea;				}
	public Rect GetSpawnArea()								{		return m_Rect_SpawnArea;					}

	public void DestroyAfterDie(bool bDestroy)				{		m_bDestroyAfterDie = bDestroy;				}
	public bool GetDestroyAfterDie()						{		return m_bDestroyAfterDie;					}
	
	public LMHCharacterAnimation GetAnimation()				{		return m_Animation;							}

	private void makeCharacterState(LMHCharacterState.eCharacterStateType stateType)
	{
		if(m_dictCharacterState.ContainsKey(stateType) == false)
			m_dictCharacterState.Add(stateType, LMHCharacterState.MakeCharacterState(this, stateType));
	}
	/// <summary>
	/// Relies on the Attack entry being an LMHCharacterState_Attack; otherwise the cast yields null
	/// and the call throws.
	/// </summary>
	public float GetAttackDelayTime()		{		return (m_dictCharacterState[LMHCharacterState.eCharacterStateType.Attack] as LMHCharacterState_Attack).GetAttackDelayTime();		}
	public void ResetAttackDelayTime()		{		(m_dictCharacterState[LMHCharacterState.eCharacterStateType.Attack] as LMHCharacterState_Attack).ResetAttackDelayTime();			}
	
	/// <summary>
	/// Shadow and outline keep their colours; a negative index would throw, since only the upper
	/// bound is checked.
	/// </summary>
	public void ChangeCharacterColorType(int nType)
	{
		if(m_ArrayColors.Length <= nType)
			return;
			
		if(m_SpriteRenderer_Normal != null)		m_SpriteRenderer_Normal.color = m_ArrayColors[nType].m_ColorNormal;
		if(m_SpriteRenderer_Normal2 != null)	m_SpriteRenderer_Normal2.color = m_ArrayColors[nType].m_ColorNormal2;
		if(m_SpriteRenderer_Screen != null)		m_SpriteRenderer_Screen.color = m_ArrayColors[nType].m_ColorScreen;
		if(m_SpriteRenderer_Multiply != null)	m_SpriteRenderer_Multiply.color = m_ArrayColors[nType].m_ColorMultiply;

		// Unity never resets hasChanged by itself, so code polling it sees the recolour.
		transform.hasChanged = true;
	}
	
	/// <summary>
	/// While the current state reports stun, requests are dropped; Wait, Damage and Death use
	/// forceSetCurrentState to get past this.
	/// </summary>
	protected void setCurrentState(LMHCharacterState.eCharacterStateType stateType)
	{
		if(m_currentCharacterStateType != LMHCharacterState.eCharacterStateType.None &&
			m_dictCharacterState[m_currentCharacterStateType].IsStun())
		{
			return;
		}
		forceSetCurrentState(stateType);
	}
	
	/// <summary>
	/// OnEnd receives the next type and OnBegin the previous; going from Walk to Attack calls
	/// Walk.OnEnd(Attack), then Attack.OnBegin(Walk).
	/// </summary>
	protected void forceSetCurrentState(LMHCharacterState.eCharacterStateType stateType)
	{
		if(m_currentCharacterStateType != LMHCharacterState.eCharacterStateType.None)
			m_dictCharacterState[m_currentCharacterStateType].OnEnd(stateType);
		
		LMHCharacterState.eCharacterStateType prevState = m_currentCharacterStateType;
		m_currentCharacterStateType = stateType;
		
		if(m_currentCharacterStateType != LMHCharacterState.eCharacterStateType.None)
			m_dictCharacterState[m_currentCharacterStateType].OnBegin(prevState);
	}
	

	public Vector3 GetPosition()
	{
		return transform.localPosition;
	}

	/// <summary>
	/// Requires a controller to have been set.
	/// </summary>
	public void CommandTouch(LMHBattle.eTouchState touchState, Vector3 vecLocalPos)
	{		
		m_Controller.CommandTouch(touchState, vecLocalPos);
	}
	
	/// <summary>
	/// A held stun buff sends the character straight to Stun, bypassing the stun guard of
	/// setCurrentState.
	/// </summary>
	public void CommandWait()
	{
		if(CharacterStatus.HaveStunBuff())
			forceSetCurrentState(LMHCharacterState.eCharacterStateType.Stun);
		else
			forceSetCurrentState(LMHCharacterState.eCharacterStateType.Wait);
	}

	/// <summary>
	/// Keeps each layer's RGB and changes only alpha; shadow and outline are left as they are.
	/// </summary>
	private void setSpriteAlpha(float fAlpha)
	{
		Color color;
		if(m_SpriteRenderer_Normal != null)
		{
			color = m_SpriteRenderer_Normal.color;
			color.a = fAlpha;
			m_SpriteRenderer_Normal.color = color;
		}
		if(m_SpriteRenderer_Normal2 != null)
		{
			color = m_SpriteRenderer_Normal2.color;
			color.a = fAlpha;
			m_SpriteRenderer_Normal2.color = color;
		}
		if(m_SpriteRenderer_Multiply != null)
		{
			color = m_SpriteRenderer_Multiply.color;
			color.a = fAlpha;
			m_SpriteRenderer_Multiply.color = color;
		}
		if(m_SpriteRenderer_Screen != null)
		{
			color = m_SpriteRenderer_Screen.color;
			color.a = fAlpha;
			m_SpriteRenderer_Screen.color = color;
		}
	}

	/// <summary>
	/// Half alpha marks the hiding character; the Hide event naming this character goes to every
	/// character through the battle.
	/// </summary>
	public void CommandHide()
	{
		setSpriteAlpha(0.5f);
		
		TargetCharacter = null;
		LastTargetCharacter = null;
		
		LMHControllerEvent controllerEvent = new LMHControllerEvent();
		controllerEvent.m_ControllerEventType = LMHControllerEvent.eControllerEventType.Hide;
		controllerEvent.m_arg_Character = this;
		
		LMHBattle.Instance.SendControllerEventToAllCharacters(controllerEvent);
	}

	/// <summary>
	/// Restores only alpha; IsInHide reads the Hide buff, so the visual and the buff are tracked
	/// separately.
	/// </summary>
	public void CommandFinishHide()
	{
		setSpriteAlpha(1f);
	}
	public bool IsInHide()
	{
		return (FindBuffEffect(NorvoNix.eCondition.Hide) != null);
	}

	/// <summary>
	/// Goes through setCurrentState, so it has no effect while stunned.
	/// </summary>
	public void CommandAttack(LMHCharacter attackTarget)
	{
		setCurrentState(LMHCharacterState.eCharacterStateType.Attack);
	}

	/// <summary>
	/// Set by CommandUseSkill and read by CommandUseSkill_Shot, so the skill fires later at the
	/// last target recorded when the command was given, even if targets change in between.
	/// </summary>
	int m_nReservedSkillIdx;
	LMHCharacter m_ReservedSkillTarget;
	public void CommandUseSkill(int nSkillIdx)
	{
		m_nReservedSkillIdx = nSkillIdx;
		m_ReservedSkillTarget = LastTargetCharacter;
		setCurrentState(LMHCharacterState.eCharacterStateType.Skill);
	}
	/// <summary>
	/// Self-target skills always fire on this character; any other skill fires only if a target was
	/// reserved, and the target is cleared afterwards while the index stays.
	/// </summary>
	public void CommandUseSkill_Shot()
	{
		if(m_aSkill[m_nReservedSkillIdx].GetSkillData().m_TARGET == NorvoNix.eSkillTarget.Self)
			m_aSkill[m_nReservedSkillIdx].UseSkill(this);
		else if(m_ReservedSkillTarget != null)
			m_aSkill[m_nReservedSkillIdx].UseSkill(m_ReservedSkillTarget);

		m_ReservedSkillTarget = null;
	}
	/// <summary>
	/// Fires slot 3 on the current target, not the last one, and does nothing without one.
	/// </summary>
	public void CommandUseWeaponSkill()
	{
		if(m_aSkill[3].GetSkillData() == null)
			return;

		if(TargetCharacter != null)
			m_aSkill[3].ForceUseSkill(TargetCharacter);
	}

	public bool IsWaitState()					{		return (m_currentCharacterStateType == LMHCharacterState.eCharacterStateType.Wait);		}
	public bool IsAttackState()					{		return (m_currentCharacterStateType == LMHCharacterState.eCharacterStateType.Attack);	}
	public bool IsSkillState()					{		return (m_currentCharacterStateType == LMHCharacterState.eCharacterStateType.Skill);		}
	/// <summary>
	/// Asks the state object, so any state that reports stun counts, not only Stun.
	/// </summary>
	public bool IsInStunState()					{		if(m_currentCharacterStateType != LMHCharacterState.eCharacterStateType.None)		return m_dictCharacterState[m_currentCharacterStateType].IsStun();		return false;		}
	/// <summary>
	/// These two Attack-state queries return false in every other state.
	/// </summary>
	public bool IsAttackStateFinished()			{		if(IsAttackState())			return ((m_dictCharacterState[m_currentCharacterStateType]) as LMHCharacterState_Attack).IsAttackStateFinished();		return false;	}
	public bool IsShowingAttackAnimation()		{		if(IsAttackState())			return ((m_dictCharacterState[m_currentCharacterStateType]) as LMHCharacterState_Attack).IsShowingAttackAnimation();	return false;	}
	public bool IsDamageState()					{		return (m_currentCharacterStateType == LMHCharacterState.eCharacterStateType.Damage);		}




	/// <summary>
	/// The state changes before the target is stored, so Walk's OnBegin still sees the previous
	/// target; the target is stored even when a stun refuses the state change.
	/// </summary>
	public void CommandWalkTo(Vector3 vecTarget)
	{
		setCurrentState(LMHCharacterState.eCharacterStateType.Walk);
		m_vec_MoveTarget = vecTarget;
	}
	
	/// <summary>
	/// Dead characters are not healed; heal text appears only in boss mode.
	/// </summary>
	public void CommandHeal(int nHeal)
	{
		if(IsDead() == false)
		{
			CharacterStatus.AddHP(nHeal);

			if(LMHBattle.Instance.IsInBossMode())
				LMHBattle.Instance.CreateDamageText(this, nHeal, RALTENORDamageText.eDamageTextType.Heal, RALTENORDamageText.eDamageReflectResist.None);
		}
	}
	
	public void CommandDamage(LMHCharacter attackedBy, int nDamage, bool bCritical, RALTENORDamageText.eDamageReflectResist reflectResist)
	{
		if(IsDead())
			return;

		makeDamageEffect();
		CharacterStatus.AddHP(-nDamage);

		// Outside boss mode a player who drops to zero is put back to 1 HP: a player at 5 HP
		// taking 8 goes to -3, then to 1, and follows the damage path instead of dying.
		if(LMHBattle.Instance.IsInBossMode())
			LMHBattle.Instance.CreateDamageText(this, nDamage, bCritical ? RALTENORDamageText.eDamageTextType.DamageCritical : RALTENORDamageText.eDamageTextType.Damage, reflectResist);
		else if(m_IsPlayer && IsDead())
			CharacterStatus.SetHP(1);

		// In normal battle mode, a kill by a player on a non-ghost account notifies that player's
		// account character and drops a Tam item; the return skips the damage reaction and the
		// AttackedBy event.
		if(IsDead())
		{
			CommandDeath();
			if(LMHBattle.Instance.IsInNormalBattleMode() && 
				attackedBy != null && attackedBy.m_IsPlayer && 
				PAGameDataManager.instance.GetCurrentAccount().IsGhostUser() == false)
			{
				PAGameDataManager.instance.GetCurrentAccount().GetCharacter(attackedBy.PlayerIdx).OnNotifyNpcDeath();
				LMHBattle.Instance.CreateGetItem(this, RALTENORGetItem.eItemType.Tam, 0);
			}
			return;
		}

		// Needs an active state here; the state either plays the damage animation itself or is
		// forced into Damage, even while stunned.
		if(m_dictCharacterState[m_currentCharacterStateType].NeedToReceive_ShowDamageAnimation())
			m_dictCharacterState[m_currentCharacterStateType].ShowDamageAnimation();
		else
			forceSetCurrentState(LMHCharacterState.eCharacterStateType.Damage);
		
		// The controller is told who attacked so it can react, only when both a controller and an
		// attacker exist.
		if(m_Controller != null && attackedBy != null)
		{
			LMHControllerEvent controllerEvent = new LMHControllerEvent();
			controllerEvent.m_ControllerEventType = LMHControllerEvent.eControllerEventType.AttackedBy;
			controllerEvent.m_arg_Character = attackedBy;
			m_Controller.OnControllerEvent(controllerEvent);
		}
	}
	
	public void CommandDeath()
	{
		// Only enemies have EnemyData; a FinalSpell AI entry fires the first skill whose ID equals
		// its value at the current target, with the cooldown reset first.
		if(CharacterStatus.EnemyData != null)
		{
			// 죽기 전 파이널 스펠
			RALTENORDataTable_Enemy.RALTENOREnemyAI finalSpellAI = CharacterStatus.EnemyData.FindAI(NorvoNix.eAI.FinalSpell);
			if((finalSpellAI != null) && TargetCharacter != null)
			{
				for(int i=0; i<m_aSkill.Length; i++)
				{
					if(m_aSkill[i].GetSkillData().m_ID == finalSpellAI.m_Value)
					{
						Debug.Log(name + " uses finalspell " + m_aSkill[i].GetSkillData().m_NAME + " to " + TargetCharacter.name);
						m_aSkill[i].ResetCooltime();
						m_aSkill[i].UseSkill(TargetCharacter);
						break;
					}
				}
			}

			// BOSS데드 보상 처리
			if(LMHBattle.Instance.IsInBossMode())
			{
				if(IsBoss)					LMHBattle.Instance.OnBossDead();
				LMHBattle.Instance.m_BattleUI_Boss.OnMonsterDead(m_CharacterName);
			}
		}

		// Each pocket is zeroed after payout, so a second CommandDeath pays nothing. The network
		// gets the full hunting points, the UI the cast value divided by 100: 250 shows as 2.
		if(Pocket_HuntingPoint > 0)
		{
			PANetwork.Instance.GetBossStageNetwork().AddReward_HuntingPoint(Pocket_HuntingPoint);
			LMHBattle.Instance.m_BattleUI_Boss.AddRewardTam((int)Pocket_HuntingPoint/100);
			Pocket_HuntingPoint = 0;
			LMHBattle.Instance.CreateGetItem(this, RALTENORGetItem.eItemType.Tam, 0);
		}
		if(Pocket_Crystal > 0)
		{
			PANetwork.Instance.GetBossStageNetwork().AddReward_Crystal(Pocket_Crystal);
			LMHBattle.Instance.m_BattleUI_Boss.AddRewardCrystal((int)Pocket_Crystal);
			Pocket_Crystal = 0;
			LMHBattle.Instance.CreateGetItem(this, RALTENORGetItem.eItemType.Crystal, 0);
		}
		// Non-instance items are reported to the network by item ID and to the UI by amount;
		// instance items are used at once by the boss-mode player. All three item fields are
		// cleared even when the lookup fails.
		if(Pocket_ItemNameID > 0)
		{
			RALTENORDataTable_Item.RALTENORItemData itemData = RALTENORDataTableManager.Instance.ItemTable.GetItemData(Pocket_ItemNameID);
			if(itemData != null)
			{
				LMHBattle.Instance.CreateGetItem(this, RALTENORGetItem.eItemType.Item, Pocket_ItemNameID);
				
				if(itemData.m_InventoryType != NorvoNix.eInventoryType.instance)
				{
					PANetwork.Instance.GetBossStageNetwork().AddReward_Item(Pocket_ItemID);
					LMHBattle.Instance.m_BattleUI_Boss.AddRewardItem((int)Pocket_ItemAmount);
				}
				else
				{
					LMHBattle.Instance.GetBossModePlayer().UseInstanceItem(itemData);
				}
			}
			Pocket_ItemID = 0;
			Pocket_ItemNameID = 0;
			Pocket_ItemAmount = 0;
		}
		if(Pocket_AccountExp > 0)
		{
			PANetwork.Instance.GetBossStageNetwork().AddReward_AccountExp(Pocket_AccountExp);
			Pocket_AccountExp = 0;
		}

		// Fever gauge grows by 0.05 per non-player death in boss mode.
		CharacterStatus.SetHP(0);
		if(LMHBattle.Instance.IsInBossMode() && (m_IsPlayer==false))
		{
			LMHBattle.Instance.m_BattleUI_Boss.AddFeverGauge(0.05f);
		}

		// Targets are cleared and Dead is broadcast before Death is forced, so a stunned character
		// still enters Death.
		DisableCharacter();
		forceSetCurrentState(LMHCharacterState.eCharacterStateType.Death);

		// A boss-mode player also loses skill status and every buff and debuff icon.
		if(m_IsPlayer && LMHBattle.Instance.IsInBossMode())
		{
			CharacterStatus.ResetSkill();
			LMHBattle.Instance.m_BattleUI_Boss.m_BuffIconManager.RemoveAllBuffAndDebuffIcons();
		}
	}

	/// <summary>
	/// Only instance-type items apply; the item's condition becomes an instant buff on this
	/// character.
	/// </summary>
	public void UseInstanceItem(RALTENORDataTable_Item.RALTENORItemData itemData)
	{
		if(itemData == null)
			return;

		if(itemData.m_InventoryType != NorvoNix.eInventoryType.instance)
			return;

		LMHSkillInstance_BuffOnly instanceBuff = new LMHSkillInstance_BuffOnly();
		instanceBuff.StartSkillInstant(this, itemData.GetCondition(), itemData.m_EFFECT_CONDITION);
	}
	
	public void DisableCharacter()
	{
		TargetCharacter = null;
		LastTargetCharacter = null;
		CharacterStatus.ResetSkill();
		
		LMHControllerEvent controllerEvent = new LMHControllerEvent();
		controllerEvent.m_ControllerEventType = LMHControllerEvent.eControllerEventType.Dead;
		controllerEvent.m_arg_Character = this;
		LMHBattle.Instance.SendControllerEventToAllCharacters(controllerEvent);
	}

	/// <summary>
	/// A boss-mode player always revives in place. Others refuse an unforced respawn while on
	/// screen, returning false; destroy-after-die characters leave their state through
	/// setCurrentState(None), which ends it without beginning another, and are destroyed.
	/// </summary>
	public bool CommandRespawn(bool bForce)
	{
		if(m_IsPlayer && LMHBattle.Instance.IsInBossMode())
		{
		}
		else
		{
			if(bForce == false &&
				LMHBattle.Instance.IsInScreen(GetPosition()))
			{
				return false;
			}

			if(m_bDestroyAfterDie)
			{
				setCurrentState(LMHCharacterState.eCharacterStateType.None);
				LMHBattle.Instance.DestroyCharacter(this);
				return true;
			}
		}

		// Revival fills HP, returns to Wait, moves non-boss-mode characters to a random spawn
		// position and sends the controller a Respawn event.
		CharacterStatus.SetHPToMaxHP();
		setCurrentState(LMHCharacterState.eCharacterStateType.Wait);

		if(m_IsPlayer && LMHBattle.Instance.IsInBossMode())
		{
			// 가만히 있음
			makeHideBuff();
		}
		else
		{
			transform.localPosition = LMHBattle.Instance.GetRandomSpawnPos(this, true, null, 0f);
		}

		if(GetController() != null)
		{
			LMHControllerEvent controllerEvent = new LMHControllerEvent();

			controllerEvent.m_ControllerEventType = LMHControllerEvent.eControllerEventType.Respawn;
			controllerEvent.m_arg_Character = this;
			
			GetController().OnControllerEvent(controllerEvent);
		}
		return true;
	}

	/// <summary>
	/// The three-second Hide condition, with probability 1, goes to the battle's boss-mode player
	/// rather than explicitly to this character; the effect is created on this character.
	/// </summary>
	void makeHideBuff()
	{
		LMHSkillInstance_BuffOnly instanceBuff = new LMHSkillInstance_BuffOnly();
		
		NorvoNix.cConditionData conditionData = new NorvoNix.cConditionData();
		conditionData.m_CONDITION = NorvoNix.eCondition.Hide;
		conditionData.m_CONDITION_PROB = 1;
		conditionData.m_CONDITION_VALUE = 0;
		conditionData.m_TIMER = 3f;
		instanceBuff.StartSkillInstant(LMHBattle.Instance.GetBossModePlayer(), conditionData, 0);
		LMHEffect.CreateEffect(null, 32, this);
	}

	void makeDamageEffect()
	{
	}


	/// <summary>
	/// Only the current state gets fixed ticks.
	/// </summary>
	void FixedUpdate()
	{
		if(m_currentCharacterStateType != LMHCharacterState.eCharacterStateType.None)
			m_dictCharacterState[m_currentCharacterStateType].OnFixedTick();
	}
	
	void Update()
	{
		// Only state types with values 3 through 7 are ticked here: the current one gets OnTick,
		// the others OnTick_NotCurrentState, and types outside that range get neither call.
		for(int i=3; i<8; i++)
		{
			LMHCharacterState characterState;
			m_dictCharacterState.TryGetValue((LMHCharacterState.eCharacterStateType)i, out characterState);
			if(characterState == null)
				continue;

			if(i == (int)m_currentCharacterStateType)
				characterState.OnTick();
			else
				characterState.OnTick_NotCurrentState();
		}

		if(m_Controller != null)
			m_Controller.OnTick();

		// TickManager returns how many animation ticks are due this frame, so a long frame
		// advances the animation several steps.
		int nTickIdx = TickManager.Update(Time.deltaTime);
		for(int i=0; i<nTickIdx; i++)
		{
			UpdateAnimation();
		}
		
		if(m_aSkill != null)
		{
			for(int i=0; i<m_aSkill.Length; i++)
			{
				if(m_aSkill[i] != null)
					m_aSkill[i].OnTick(Time.deltaTime);
			}
		}
		
		// Regen heals 1 + grade / 5 in integer math every 3 seconds, so grade 12 heals 3. Adding 3
		// keeps leftover time, and the reset means a player damaged from full HP waits a whole 3
		// seconds.
		if(m_IsPlayer && LMHBattle.Instance.IsInBossMode())
		{
			if(IsAlive() && IsMaxHP() == false)
			{
				m_fHpRegenTime -= Time.deltaTime;
				if(m_fHpRegenTime <= 0)
				{
					m_fHpRegenTime += 3f;
					CommandHeal(1 + (int)PAGameDataManager.instance.GetCurrentAccount().AccountGrade.grade / 5);
				}
			}
			else
			{
				m_fHpRegenTime = 3f;
			}
		}

		if(m_ShowDebug)
		{
			if(m_UILabel_Debug != null)
			{
				// The debug text reads the controller, so one must be set while the label exists.
				m_UILabel_Debug.text = string.Format("HP : {0}   CState = {1}\n{2} : {3}", CharacterStatus.GetHP(), m_currentCharacterStateType.ToString(), GetController().GetControllername(), GetController().GetControllerStateDebugMsg());
			}
		}
	}
	
	/// <summary>
	/// The sprite root is offset by y * (ratio - 1): at y 100 with ratio 0.5 the offset is -50 and
	/// the sprite draws at 50 while the logical position stays 100. Running in LateUpdate picks up
	/// this frame's moves.
	/// </summary>
	void LateUpdate()
	{
		Vector3 vecMeshLocalPos = Vector3.zero;
		float fOriginalY = transform.localPosition.y;
		vecMeshLocalPos.y = -fOriginalY + fOriginalY * LMHBattle.m_fMapAspectRatio;
		m_GO_SpriteRoot.transform.localPosition = vecMeshLocalPos;
	}
	
	/// <summary>
	/// Splits the angle into 45-degree sectors: right is 3, up 1, down 5, left 7; a look point
	/// equal to the position gives Atan2(0,0) = 0 and so 3.
	/// </summary>
	public void LookAt(Vector3 vecLookAt)
	{
		Vector3 vecDist = vecLookAt - GetPosition();
		
		float fVecAngle = Mathf.Atan2(vecDist.y, vecDist.x) * 180 / Mathf.PI;
		
		if(fVecAngle > 157.5f)				m_nDirection = 7;
		else if(fVecAngle > 112.5f)			m_nDirection = 0;
		else if(fVecAngle > 67.5f)			m_nDirection = 1;
		else if(fVecAngle > 22.5f)			m_nDirection = 2;
		else if(fVecAngle > -22.5f)			m_nDirection = 3;
		else if(fVecAngle > -67.5f)			m_nDirection = 4;
		else if(fVecAngle > -112.5f)		m_nDirection = 5;
		else if(fVecAngle > -157.5f)		m_nDirection = 6;
		else								m_nDirection = 7;
	}
	
	private void UpdateAnimation()
	{
		m_Animation.tickAnimation();
		
		if(m_currentCharacterStateType != LMHCharacterState.eCharacterStateType.None)
			m_dictCharacterState[m_currentCharacterStateType].UpdateAnimation();
	}
	
	/// <summary>
	/// Five sprite letters cover eight directions by mirroring: 0 mirrors 2, 6 mirrors 4 and 7
	/// mirrors 3; any value outside 0 to 7 falls to 5.
	/// </summary>
	public void GetDirectionString(out string strDir, out bool bFlipX)
	{
		switch(m_nDirection)
		{
		case 0:	strDir = "c";	bFlipX = true;	break;
		case 1:	strDir = "b";	bFlipX = false;	break;
		case 2:	strDir = "c";	bFlipX = false;	break;
		case 3:	strDir = "d";	bFlipX = false;	break;
		case 4:	strDir = "e";	bFlipX = false;	break;
		default:
		case 5:	strDir = "f";	bFlipX = false;	break;
		case 6:	strDir = "e";	bFlipX = true;	break;
		case 7:	strDir = "d";	bFlipX = true;	break;
		}
	}

	/// <summary>
	/// Each body gets a block of 10 orders with layers at +0 to +3; living bodies add 1000, so they
	/// always draw above dead ones, and only they move status sprites to +5 and +7. At nDepth 4 a
	/// living body uses 1040 to 1043. The outline at 2000 stays above living layers only while
	/// nDepth is 99 or less.
	/// </summary>
	public void ISS_ChangeDepth(int nDepth)
	{
		if(IsDead()) // 시체위치에 탭 하더라도 Enemy가 간섭하지 않도록 처리 
		{
			if(m_SpriteRenderer_Normal != null)			m_SpriteRenderer_Normal.sortingOrder = nDepth*10;
			if(m_SpriteRenderer_Normal2 != null)		m_SpriteRenderer_Normal2.sortingOrder = nDepth*10 + 1;
			if(m_SpriteRenderer_Multiply != null)		m_SpriteRenderer_Multiply.sortingOrder = nDepth*10 + 2;
			if(m_SpriteRenderer_Screen != null)			m_SpriteRenderer_Screen.sortingOrder = nDepth*10 + 3;
			if(m_SpriteRenderer_Outline != null)		m_SpriteRenderer_Outline.sortingOrder = 2000;
		}
		else
		{
			if(m_SpriteRenderer_Normal != null)			m_SpriteRenderer_Normal.sortingOrder = 1000 + nDepth*10;
			if(m_SpriteRenderer_Normal2 != null)		m_SpriteRenderer_Normal2.sortingOrder = 1000 + nDepth*10 + 1;
			if(m_SpriteRenderer_Multiply != null)		m_SpriteRenderer_Multiply.sortingOrder = 1000 + nDepth*10 + 2;
			if(m_SpriteRenderer_Screen != null)			m_SpriteRenderer_Screen.sortingOrder = 1000 + nDepth*10 + 3;
			if(m_SpriteRenderer_Outline != null)		m_SpriteRenderer_Outline.sortingOrder = 2000;
			CharacterStatus.ChangeSpriteDepth(1000 + nDepth*10 + 5, 1000 + nDepth*10 + 7);
		}
	}

	/// <summary>
	/// Compares logical y, not the squashed sprite position; compareObj must be a MonoBehaviour, or
	/// the cast yields null and this throws.
	/// </summary>
	public int ISS_CompareSortPositionTo(ILMHSpriteSort compareObj)
	{
		Vector3 vecPos = GetPosition();
		return vecPos.y.CompareTo((compareObj as MonoBehaviour).transform.localPosition.y);
	}

	public LMHBattle.eSpriteType ISS_GetSpriteType()
	{
		return (m_IsPlayer ? LMHBattle.eSpriteType.Player : LMHBattle.eSpriteType.Enemy);
	}

	/// <summary>
	/// Dead characters never register; otherwise it is a circle test with radius GetRadius plus
	/// fCheckRadius.
	/// </summary>
	public bool ISS_IsIn_Bottom(Vector3 vecPos, float fCheckRadius)	// 스프라이트의 바닥 중앙 기준으로 체크
	{
		if(IsDead())
			return false;
		
		if( (vecPos - transform.localPosition).magnitude > (GetRadius() + fCheckRadius) )
			return false;
		
		return true;
	}

	/// <summary>
	/// Doubles the radius for a larger touch area around the body.
	/// </summary>
	public bool ISS_IsIn_Body(Vector3 vecPos, float fCheckRadius)	// 스프라이트의 몸통 중앙 기준으로 체크. 터치할 때 
	{
		if(IsDead())
			return false;

		if( (vecPos - transform.localPosition).magnitude > (GetRadius() * 2f + fCheckRadius) )
			return false;

		return true;
	}

	public void SetVisibleOutline(bool bVisible)
	{
		if(m_SpriteRenderer_Outline == null)
			return;
		
		m_SpriteRenderer_Outline.enabled = bVisible;
	}

	public void PlayAudioClipSound(AudioClip ac)
	{
		m_AudioSource.volume = PASoundManager.Instance.GetBattleFxVol();
		m_AudioSource.PlayOneShot(ac);
	}

	/// <summary>
	/// Skips when battle effects volume is zero. A fProb of 0.5 skips whenever Random.value exceeds
	/// 0.5, about half the time; with only one clip set that clip plays, and with both set each has
	/// an even chance.
	/// </summary>
	void playSound(AudioClip ac1, AudioClip ac2, float fProb)
	{
		if(PASoundManager.Instance.GetBattleFxVol() <= 0)
		{
			return;
		}

		if(fProb < 1f && Random.value > fProb)
			return;

		if(ac1 == null && ac2 == null)
			return;

		AudioClip ac = null;
		if(ac1 != null && ac2 == null)
			ac = ac1;
		else if(ac1 == null && ac2 != null)
			ac = ac2;
		else if(Random.value < 0.5f)
			ac = ac1;
		else
			ac = ac2;

		m_AudioSource.volume = PASoundManager.Instance.GetBattleFxVol();
		m_AudioSource.PlayOneShot(ac);
	}
	
	/// <summary>
	/// The attack sound plays whenever a clip exists; the voice plays about half the time.
	/// </summary>
	public void PlaySound_Attack()
	{
		playSound(m_Sound.m_AC_Attack_1, m_Sound.m_AC_Attack_2, 1f);
		playSound(m_Sound.m_AC_Attack_Voice_1,	m_Sound.m_AC_Attack_Voice_2,	0.5f);
	}
	
	public void PlaySound_Damage()
	{
		playSound(m_Sound.m_AC_Damage_1, m_Sound.m_AC_Damage_2, 1f);
		playSound(m_Sound.m_AC_Damage_Voice_1, m_Sound.m_AC_Damage_Voice_2, 0.5f);
	}

	/// <summary>
	/// Death has no voice line, only a sound at full probability.
	/// </summary>
	public void PlaySound_Death()
	{
		playSound(m_Sound.m_AC_Death_1, m_Sound.m_AC_Death_2, 1f);
	}
}
