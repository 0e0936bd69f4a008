/*
 * Keeps one character's combat numbers: base stats from the player table or an enemy table entry,
 * a bonus record rebuilt from the account's passive skills and equipped weapon, current HP held
 * within 0 to max, and lists of active buff and burst effects. Stat getters add up base, bonus and
 * live buff values on every call, so adding or removing a buff changes their results at once.
 * GetMeleeAttackDamage rolls damage, doubles it on a critical, subtracts the target's defense and
 * works out absorb; CalcMeleeAttackDamage and CalcSkillAttackDamage adjust an amount by this
 * status's own enemy resist and reflect entries. InitializePlayer or InitializeEnemy must run
 * first, since most members read the owner and base data they set.
 */
#define LOG_ERROR

using arca;
using System.Collections.Generic;
using UnityEngine;

public class LMHCharacterStatus
{
	private LMHCharacter						m_Owner = null;

	private RALTENORCharacterBaseData				m_CharacterStatus_Base = null;
	/// <summary>
	/// Bonuses added on top of the base stats: passive skills and, for players, the equipped
	/// weapon's attack speed. Enemies keep a new, unfilled instance.
	/// </summary>
	private RALTENORCharacterBaseData				m_CharacterStatus_PassiveSkill = null;

	private RALTENORDataTable_Enemy.RALTENOREnemyData			m_EnemyData = null;

	private ItemInfo							m_ArcaItemInfoWeapon = null;
	private RALTENORDataTable_Item.RALTENORItemData			m_TableItemData = null;
	private NorvoNix.cConditionData				m_WeaponConditionData = null;
	/// <summary>
	/// Chance for the weapon's skill, nonzero only in boss mode with a weapon whose option code is
	/// Skill.
	/// </summary>
	private float							m_fItemSkillProb = 0;
	private bool							m_bFever = false;

	private int								m_nHP = 100;
	private List<LMHEffect>					m_listEffect_Burst = new List<LMHEffect>();
	private List<LMHEffect_Buff>			m_listEffect_Buff = new List<LMHEffect_Buff>();

	/// <summary>
	/// Passive attack speed before the weapon's share is added, kept so GetPlayerStat can show
	/// another item's attack speed in place of the equipped one.
	/// </summary>
	private float							m_fPassiveAtkSpdExceptWeapon = 1.0f;

	//================================================================================================
	public LMHCharacterStatus()
	{
	}

	public RALTENORDataTable_Enemy.RALTENOREnemyData	EnemyData
	{
		get { return m_EnemyData; }
	}

	public uint				BossGroup { get; set; }

	public void InitializePlayer( LMHCharacter owner )
	{
		m_Owner = owner;
		// Always reads the player data for ID 1. Passive and weapon bonuses come later from
		// SetPlayerPassiveSkillAndWeaponStatus, which needs the owner set here.
		m_CharacterStatus_Base = RALTENORDataTableManager.Instance.PlayerTable.GetPlayerData( 1 ).m_BaseData;
		m_CharacterStatus_PassiveSkill = new RALTENORCharacterBaseData();

		m_nHP = m_CharacterStatus_Base.m_HP;

		BossGroup = 0;

		m_bFever = false;
	}

	public void InitializeEnemy( LMHCharacter owner, uint uiEnemyID )
	{
		m_Owner = owner;
		m_EnemyData = RALTENORDataTableManager.Instance.EnemyTable.GetEnemyData( uiEnemyID );
		// A non-null m_EnemyData is what the absorb, resist, reflect and element code uses to tell
		// an enemy from a player.
		m_CharacterStatus_Base = m_EnemyData.m_BaseData;
		m_CharacterStatus_PassiveSkill = new RALTENORCharacterBaseData();

		// 몬스터는 HP 게이지가 없으므로 max로
		SetHPToMaxHP();

		BossGroup = 0;	// 몬스터면 그룹이 없으니까 대쉬 스킬이 발동되지 않음

		m_bFever = false;
	}

	// 패시브 스킬과 무기 스탯 적용
	public void SetPlayerPassiveSkillAndWeaponStatus()
	{
		// 패시브 스킬
		List<RALTENORGameData_Skill.cSkillGroup> SkillGroups = PAGameDataManager.instance.GetCurrentAccount().GetSkillGroups();
		// Cleared first, so calling this again rebuilds the bonuses instead of stacking them. Each
		// matching skill assigns its value, so a later skill with the same condition replaces an
		// earlier one.
		m_CharacterStatus_PassiveSkill.ClearValues();
		foreach( RALTENORGameData_Skill.cSkillGroup skillGroup in SkillGroups )
		{
			// 스킬 레벨이 0보다 크고 Passive 일 때만
			if( skillGroup.m_nCurrentLevel > 0 && skillGroup.m_SkillData.m_TYPE == NorvoNix.eSkillType.Passive )
			{
				switch( skillGroup.m_SkillData.m_Condition.m_CONDITION )
				{
				case NorvoNix.eCondition.MaxHP:				m_CharacterStatus_PassiveSkill.m_HP = ( int ) skillGroup.m_SkillData.m_Condition.m_CONDITION_VALUE;		break;
				case NorvoNix.eCondition.AttackDamage:			m_CharacterStatus_PassiveSkill.m_ATK_DMG = ( int ) skillGroup.m_SkillData.m_Condition.m_CONDITION_VALUE;break;
				case NorvoNix.eCondition.Defense:				m_CharacterStatus_PassiveSkill.m_DEF = ( int ) skillGroup.m_SkillData.m_Condition.m_CONDITION_VALUE;	break;
				case NorvoNix.eCondition.AttackSpeed:			m_CharacterStatus_PassiveSkill.m_ATK_SPD = skillGroup.m_SkillData.m_Condition.m_CONDITION_VALUE;		break;
				case NorvoNix.eCondition.MoveSpeed:			m_CharacterStatus_PassiveSkill.m_MOV_SPD = skillGroup.m_SkillData.m_Condition.m_CONDITION_VALUE;		break;

				case NorvoNix.eCondition.AttackDamageDown:
					// 몬스터가 쓰는 조건임
					break;
				}

				// An icon is added for every leveled passive skill in boss mode, including ones
				// whose condition the switch above ignores.
				if( m_Owner.m_IsPlayer == true && LMHBattle.Instance.IsInBossMode() == true )
				{
					LMHBattle.Instance.m_BattleUI_Boss.m_BuffIconManager.AddPassiveBuffIcon( skillGroup.m_SkillData.m_Condition.m_CONDITION );
				}
			}
		}
		m_fPassiveAtkSpdExceptWeapon = m_CharacterStatus_PassiveSkill.m_ATK_SPD;

		m_ArcaItemInfoWeapon = PAGameDataManager.instance.GetCurrentAccount().AccountInventory.CurrentEquippedItem;
		if( m_ArcaItemInfoWeapon != null )
		{
			m_TableItemData = RALTENORDataTableManager.Instance.ItemTable.GetItemData( m_ArcaItemInfoWeapon.name_id );
			// The weapon's condition depends on its enchantment level; the table entry must exist,
			// as it is read without a null check.
			m_WeaponConditionData = m_TableItemData.GetCondition( m_ArcaItemInfoWeapon.enchantment_level );
		}
		else
		{
			m_TableItemData = null;
			m_WeaponConditionData = null;
		}

		// 착용 무기 공속 스탯은 무기 공속에 포함
		if( m_WeaponConditionData != null && m_WeaponConditionData.m_CONDITION == NorvoNix.eCondition.AttackSpeed ) {
			// Folding weapon attack speed into the bonus record makes GetAttackDelayTime include
			// it.
			m_CharacterStatus_PassiveSkill.m_ATK_SPD += m_WeaponConditionData.m_CONDITION_VALUE;
		}

		// 착용 무기 스킬
		if( m_ArcaItemInfoWeapon != null && LMHBattle.Instance.IsInBossMode() == true )
		{
			// Only a weapon whose option code is Skill, in boss mode, passes its option value to
			// ChangeSkill and gets a skill chance; every other case passes 0 and sets the chance
			// to 0.
			if(	m_ArcaItemInfoWeapon.option_codeSpecified == true && m_ArcaItemInfoWeapon.option_code == ItemInfo.eItemOptionCode.Skill )
			{
				m_Owner.ChangeSkill( 3, m_ArcaItemInfoWeapon.option_value );
				m_fItemSkillProb = m_TableItemData.GetAutoSkillProb( m_ArcaItemInfoWeapon.enchantment_level );
			}
			else
			{
				m_Owner.ChangeSkill( 3, 0 );
				m_fItemSkillProb = 0;
			}
		}
		else
		{
			m_Owner.ChangeSkill( 3, 0 );
			m_fItemSkillProb = 0;
		}

		// 위치가 확정된 후에 HPGauge 업데이트
		SetHPToMaxHP();

		// 피버타임
		SetFever( false );
	}

	public float		GetItemSkillProb()
	{
		return m_fItemSkillProb;
	}

	public void			SetFever( bool bFever )
	{
		m_bFever = bFever;
	}

	//================================================================================================
	public bool			IsAlive()
	{
		return m_nHP > 0;
	}

	public bool			IsMaxHP()
	{
		return m_nHP >= GetMaxHP();
	}

	public int			GetHP()
	{
		return m_nHP;
	}

	public int			GetPercentHP()
	{
		// Truncates toward zero: 37 of 120 HP is 30.8 percent and is reported as 30.
		return ( int ) ( ( ( float ) m_nHP / ( float ) GetMaxHP() ) * 100.0f );
	}

	public int			GetMaxHP()
	{
		return m_CharacterStatus_Base.m_HP + m_CharacterStatus_PassiveSkill.m_HP;
	}

	//================================================================================================
	public void			SetHP( int nHP )
	{
		m_nHP = nHP;
		// checkHP clamps into 0 to max before the gauge is updated, so overhealing or overkill
		// never leaves HP outside that range.
		checkHP();
		setHPGauge();
	}

	public void			AddHP( int nAddHP )
	{
		m_nHP += nAddHP;
		checkHP();
		setHPGauge();
	}

	public void			SetHPToMaxHP()
	{
		m_nHP = GetMaxHP();
		setHPGauge();
	}

	private void		setHPGauge()
	{
		// Only a player's HP in boss mode is pushed to the UI gauge.
		if( m_Owner.m_IsPlayer == true && LMHBattle.Instance.IsInBossMode() == true )
		{
			LMHBattle.Instance.m_BattleUI_Boss.SetPlayerHP( m_nHP, GetMaxHP() );
		}
	}

	private void		checkHP()
	{
		if( m_nHP > GetMaxHP() )
		{
			m_nHP = GetMaxHP();
		}
		else if( m_nHP < 0 )
		{
			m_nHP = 0;
		}
	}

	//================================================================================================
	public NorvoNix.eElemental			GetElementalType()
	{
		if( EnemyData != null )
		{
			// Enemies report their table color type; players have no enemy data and report none.
			return EnemyData.m_COLORTYPE;
		}
		return NorvoNix.eElemental.none;
	}

	//================================================================================================
	public int			GetMeleeAttackDamage( LMHCharacter targetCharacter, out bool bCritical, out int nAbsorb )
	{
		// Unity's integer Random.Range excludes its upper bound, so the +1 makes m_ATK_MAX a
		// possible roll.
		int nDamage = Random.Range( m_CharacterStatus_Base.m_ATK_MIN, m_CharacterStatus_Base.m_ATK_MAX + 1 );
		int nPassiveAtk = m_CharacterStatus_PassiveSkill.m_ATK_DMG;					// 패시브스킬
		int nBuffAtk = getBuffAtk();												// 버프 스킬
		int nWeaponAtk = getWeaponAtk();											// 무기 스킬
		// Example: roll 11, passive 3, buffs 2, weapon with enchant 4 (8) and roll 6 gives
		// 11+3+2+14 = 30; a critical makes it 60, and target defense 15 leaves 45.
		nDamage += nPassiveAtk + nBuffAtk + nWeaponAtk;

		// 일반공격 치명타
		if( Random.value < getCriticalRatio() )
		{
			bCritical = true;
			nDamage *= 2;
		}
		else
		{
			bCritical = false;
		}

		// 일반공격 감소
		nDamage -= targetCharacter.CharacterStatus.GetDef();
		// Damage is never below 1, even when defense exceeds it or buffs have made the attack
		// negative.
		if( nDamage < 1 ) { nDamage = 1; }

		// 일반공격 흡수
		nAbsorb = 0;
		// A player's weapon Absorb value is used as a fraction, so 0.1 of 45 gives 4. An enemy's
		// Absorb AI value is a percent, so 10 gives 4. Either result is raised to at least 1. The
		// enemy branch is reached only when there is no weapon data.
		if( m_TableItemData != null && m_WeaponConditionData != null )
		{
			// 플레이어
			if( m_WeaponConditionData.m_CONDITION == NorvoNix.eCondition.Absorb )
			{
				nAbsorb = ( int ) ( nDamage * m_WeaponConditionData.m_CONDITION_VALUE );
				if( nAbsorb <= 0 ) { nAbsorb = 1; }
			}
		}
		else if( m_EnemyData != null )
		{
			// 몬스터
			RALTENORDataTable_Enemy.RALTENOREnemyAI AI = m_EnemyData.FindAI( NorvoNix.eAI.Absorb );
			if( AI != null )
			{
				nAbsorb = ( int ) ( nDamage * ( ( float ) AI.m_Value / 100.0f ) );
				if( nAbsorb <= 0 ) { nAbsorb = 1; }
			}
		}

		return nDamage;
	}

	public int			CalcMeleeAttackDamage( int nDamage, out int nReflectDamage, out RALTENORDamageText.eDamageReflectResist reflectResist )
	{
		int nDecreaseDamage = nDamage;
		nReflectDamage = 0;
		reflectResist = RALTENORDamageText.eDamageReflectResist.None;

		// Uses this status's own enemy AI entries; with no enemy data, damage passes through
		// unchanged with no reflect.
		if( m_EnemyData != null )
		{
			RALTENORDataTable_Enemy.RALTENOREnemyAI meleeResistAI = m_EnemyData.FindAI( NorvoNix.eAI.MeleeResist );
			RALTENORDataTable_Enemy.RALTENOREnemyAI meleeReflectAI = m_EnemyData.FindAI( NorvoNix.eAI.MeleeReflect );
			if( meleeResistAI != null )
			{
				// Example: 50 damage with resist 30 removes 15, leaving 35; reflect 20 is then
				// taken from the reduced 35, giving 7. The removed part and the reflect are each
				// at least 1, and when both entries exist the result flag ends as Reflect.
				int nDX = ( int ) ( nDecreaseDamage * ( ( float ) meleeResistAI.m_Value / 100.0f ) );
				if( nDX <= 0 ) { nDX = 1; }
				nDecreaseDamage -= nDX;
				if( nDecreaseDamage < 1 ) { nDecreaseDamage = 1; }

				reflectResist = RALTENORDamageText.eDamageReflectResist.Resist;
			}
			if( meleeReflectAI != null )
			{
				nReflectDamage = ( int ) ( nDecreaseDamage * ( ( float ) meleeReflectAI.m_Value / 100.0f ) );
				if( nReflectDamage <= 0 ) { nReflectDamage = 1; }

				reflectResist = RALTENORDamageText.eDamageReflectResist.Reflect;
			}
		}
		return nDecreaseDamage;
	}

	public int			CalcSkillAttackDamage( int nDamage, out int nReflectDamage, out RALTENORDamageText.eDamageReflectResist reflectResist )
	{
		int nDecreaseDamage = nDamage;
		nReflectDamage = 0;
		reflectResist = RALTENORDamageText.eDamageReflectResist.None;

		if( m_EnemyData != null )
		{
			// Same steps as the melee version, using the SkillResist and SkillReflect entries.
			RALTENORDataTable_Enemy.RALTENOREnemyAI skillResistAI = m_EnemyData.FindAI( NorvoNix.eAI.SkillResist );
			RALTENORDataTable_Enemy.RALTENOREnemyAI skillReflectAI = m_EnemyData.FindAI( NorvoNix.eAI.SkillReflect );
			if( skillResistAI != null )
			{
				int nDX = ( int ) ( nDecreaseDamage * ( ( float ) skillResistAI.m_Value / 100.0f ) );
				if( nDX <= 0 ) { nDX = 1; }
				nDecreaseDamage -= nDX;
				if( nDecreaseDamage < 1 ) { nDecreaseDamage = 1; }

				reflectResist = RALTENORDamageText.eDamageReflectResist.Resist;
			}
			if( skillReflectAI != null )
			{
				nReflectDamage = ( int ) ( nDecreaseDamage * ( ( float ) skillReflectAI.m_Value / 100.0f ) );
				if( nReflectDamage <= 0 ) { nReflectDamage = 1; }

				reflectResist = RALTENORDamageText.eDamageReflectResist.Reflect;
			}
		}
		return nDecreaseDamage;
	}

	private int		getBuffAtk()
	{
		// Each buff value is truncated to int before summing, and the total can be negative,
		// lowering damage.
		int nAtk = 0;
		foreach( LMHEffect_Buff buff in m_listEffect_Buff )
		{
			if( buff.ConditionData.m_CONDITION == NorvoNix.eCondition.AttackDamage )
			{
				nAtk += ( int ) buff.ConditionData.m_CONDITION_VALUE;
			}
			if( buff.ConditionData.m_CONDITION == NorvoNix.eCondition.AttackDamageDown )
			{
				nAtk -= ( int ) buff.ConditionData.m_CONDITION_VALUE;
			}
		}
		return nAtk;
	}

	private int		getWeaponAtk()
	{
		if( m_ArcaItemInfoWeapon == null )
		{
			return 0;
		}
		// Two attack per enchantment level plus a roll between the item's minimum and maximum
		// damage, both inclusive.
		return ( int ) ( m_ArcaItemInfoWeapon.enchantment_levelSpecified == true ? m_ArcaItemInfoWeapon.enchantment_level : 0 ) * 2
				+ Random.Range( m_TableItemData.m_Dmg_min, m_TableItemData.m_Dmg_max + 1 );
	}

	private float	getCriticalRatio()
	{
		float fCriticalRatio = 0;
		// Base critical chance, plus the weapon's MeleeCritical probability, plus only the first
		// CriticalBuff found.
		fCriticalRatio = m_CharacterStatus_Base.m_CRITICAL;
		if( m_TableItemData != null && m_WeaponConditionData != null && m_WeaponConditionData.m_CONDITION == NorvoNix.eCondition.MeleeCritical )
		{
			fCriticalRatio += m_WeaponConditionData.m_CONDITION_PROB;
		}

		LMHEffect_Buff buffCriticalEffect = FindBuffEffect( NorvoNix.eCondition.CriticalBuff );
		if( buffCriticalEffect != null )
		{
			fCriticalRatio += buffCriticalEffect.ConditionData.m_CONDITION_VALUE;
		}

		return fCriticalRatio;
	}

	public float	GetAttackDelayTime()
	{
		// Speed is base plus bonus (weapon included) plus buff values, then scaled by the product
		// of all Speed and Slow factors and by 1.5 in fever. Example: 1.0 + 0.25 = 1.25, a Slow of
		// 0.5 gives 0.625, a delay of 1.6 s.
		float fAtkSpd = ( m_CharacterStatus_Base.m_ATK_SPD + m_CharacterStatus_PassiveSkill.m_ATK_SPD );
		float fSlow = 1.0f;
		foreach( LMHEffect_Buff buff in m_listEffect_Buff )
		{
			if( buff.ConditionData.m_CONDITION == NorvoNix.eCondition.AttackSpeed )
			{
				fAtkSpd += buff.ConditionData.m_CONDITION_VALUE;
			}
			if( buff.ConditionData.m_CONDITION == NorvoNix.eCondition.AttackSpeedDown )
			{
				fAtkSpd -= buff.ConditionData.m_CONDITION_VALUE;
			}
			if( buff.ConditionData.m_CONDITION == NorvoNix.eCondition.Speed )
			{
				fSlow *= buff.ConditionData.m_CONDITION_VALUE;
			}
			if( buff.ConditionData.m_CONDITION == NorvoNix.eCondition.Slow )
			{
				fSlow *= buff.ConditionData.m_CONDITION_VALUE;
			}
		}
		fAtkSpd *= fSlow;

		if( m_bFever == true )
		{
			fAtkSpd *= 1.5f;
		}

		// A speed of zero or less gives a fixed 2-second delay instead of dividing by it.
		return ( fAtkSpd > 0.0f ? ( 1.0f / fAtkSpd ) : 2.0f );
	}

	public float	GetWalkSpeed()
	{
		// Built the same way as attack speed, then clamped to zero and scaled by 0.4, so a speed
		// of 5 moves at 2.
		float fMoveSpd = m_CharacterStatus_Base.m_MOV_SPD + m_CharacterStatus_PassiveSkill.m_MOV_SPD;
		float fSlow = 1.0f;
		foreach( LMHEffect_Buff buff in m_listEffect_Buff )
		{
			if( buff.ConditionData.m_CONDITION == NorvoNix.eCondition.MoveSpeed )
			{
				fMoveSpd += buff.ConditionData.m_CONDITION_VALUE;
			}
			if( buff.ConditionData.m_CONDITION == NorvoNix.eCondition.MoveSpeedDown )
			{
				fMoveSpd -= buff.ConditionData.m_CONDITION_VALUE;
			}
			if( buff.ConditionData.m_CONDITION == NorvoNix.eCondition.Speed )
			{
				fSlow *= buff.ConditionData.m_CONDITION_VALUE;
			}
			if( buff.ConditionData.m_CONDITION == NorvoNix.eCondition.Slow )
			{
				fSlow *= buff.ConditionData.m_CONDITION_VALUE;
			}
		}
		fMoveSpd *= fSlow;

		if( m_bFever == true )
		{
			fMoveSpd *= 1.5f;
		}

		if( fMoveSpd < 0.0f )
		{
			fMoveSpd = 0.0f;
		}

		return fMoveSpd * 0.4f;
	}

	public int		GetDef()
	{
		// Base plus passive plus buff defense; it can go negative, which adds damage in
		// GetMeleeAttackDamage.
		int nDef = m_CharacterStatus_Base.m_DEF + m_CharacterStatus_PassiveSkill.m_DEF;
		foreach( LMHEffect_Buff buff in m_listEffect_Buff )
		{
			if( buff.ConditionData.m_CONDITION == NorvoNix.eCondition.Defense )
			{
				nDef += ( int ) buff.ConditionData.m_CONDITION_VALUE;
			}
			if( buff.ConditionData.m_CONDITION == NorvoNix.eCondition.DefenseDown )
			{
				nDef -= ( int ) buff.ConditionData.m_CONDITION_VALUE;
			}
		}
		return nDef;
	}

	public int		GetMDef()
	{
		// Magic defense takes no bonuses or buffs.
		return m_CharacterStatus_Base.m_MDEF;
	}

	public int		GetSight()
	{
		return m_CharacterStatus_Base.m_SIGHT + m_CharacterStatus_PassiveSkill.m_SIGHT;
	}

	public int		GetRange()
	{
		return m_CharacterStatus_Base.m_RANGE + m_CharacterStatus_PassiveSkill.m_RANGE;
	}

	//================================================================================================
	public void		GetPlayerStat( ItemInfo item, out int nHP, out int nMinATK, out int nMaxATK, out int nDEF, out float fAtkSpd )
	{
		RALTENORDataTable_Item.RALTENORItemData itemData = null;

		// 장착 정보
		nHP = GetMaxHP();
		nMinATK = m_CharacterStatus_Base.m_ATK_MIN + m_CharacterStatus_PassiveSkill.m_ATK_DMG;
		nMaxATK = m_CharacterStatus_Base.m_ATK_MAX + m_CharacterStatus_PassiveSkill.m_ATK_DMG;
		if( item != null )
		{
			int nUpgradeLevel = ( int ) ( item.enchantment_levelSpecified == true ? item.enchantment_level : 0 ) * 2;
			nMinATK += nUpgradeLevel; // 강화당 공격력 2씩 상승
			nMaxATK += nUpgradeLevel; // 강화당 공격력 2씩 상승
			itemData = RALTENORDataTableManager.Instance.ItemTable.GetItemData( item.name_id );
			if( itemData != null )
			{
				nMinATK += itemData.m_Dmg_min;
				nMaxATK += itemData.m_Dmg_max;
			}
		}
		nDEF = m_CharacterStatus_Base.m_DEF + m_CharacterStatus_PassiveSkill.m_DEF;
		// Starts from the passive attack speed without the equipped weapon, so only this item's
		// AttackSpeed condition is added.
		fAtkSpd = m_CharacterStatus_Base.m_ATK_SPD + m_fPassiveAtkSpdExceptWeapon;
		if( itemData != null )
		{
			NorvoNix.cConditionData condition = itemData.GetCondition( item.enchantment_levelSpecified == true ? item.enchantment_level : 0 );
			if( condition.m_CONDITION == NorvoNix.eCondition.AttackSpeed )
			{
				fAtkSpd += condition.m_CONDITION_VALUE;
			}
		}
	}

	//================================================================================================
	public void		ResetSkill()
	{
		// Buff effects are destroyed before their list is cleared; burst effects are only dropped
		// from their list.
		m_listEffect_Burst.Clear();
		foreach( LMHEffect buff in m_listEffect_Buff )
		{
			buff.DestroyEffect();
		}
		m_listEffect_Buff.Clear();
	}

	public void		AddBurstEffect( LMHEffect burst )
	{
		m_listEffect_Burst.Add( burst );
	}

	public void		RemoveBurstEffect( LMHEffect burst )
	{
		if( m_listEffect_Burst.Contains( burst ) == true )
		{
			m_listEffect_Burst.Remove( burst );
		}
	}

	public void		AddBuffEffect( LMHEffect_Buff buff )
	{
		// Duplicates are allowed, and each copy counts in every sum. Stun puts the owner into wait
		// and Hide starts hiding as soon as the buff is added.
		m_listEffect_Buff.Add( buff );

		switch( buff.ConditionData.m_CONDITION )
		{
		case NorvoNix.eCondition.Stun:
			m_Owner.CommandWait();
			break;
		case NorvoNix.eCondition.Hide:
			m_Owner.CommandHide();
			break;
		}
	}

	public void		RemoveBuffEffect( LMHEffect_Buff buff )
	{
		// Buffs not in the list are ignored. Hide ends before removal; the stun's wait command is
		// issued after removal, so the list no longer holds this buff when CommandWait runs.
		bool bWait = false;
		if( m_listEffect_Buff.Contains( buff ) == true )
		{
			switch( buff.ConditionData.m_CONDITION )
			{
			case NorvoNix.eCondition.Stun:
				bWait = true;
				break;
			case NorvoNix.eCondition.Hide:
				m_Owner.CommandFinishHide();
				break;
			}

			m_listEffect_Buff.Remove( buff );
		}

		if( bWait == true )
		{
			m_Owner.CommandWait();
		}
	}

	public bool HaveStunBuff()
	{
		return ( FindBuffEffect( NorvoNix.eCondition.Stun ) != null );
	}

	public LMHEffect_Buff	FindBuffEffect( NorvoNix.eCondition condition )
	{
		// Returns the earliest-added match, or null when none exists.
		foreach( LMHEffect_Buff buff in m_listEffect_Buff )
		{
			if( buff.ConditionData.m_CONDITION == condition )
			{
				return buff;
			}
		}
		return null;
	}

	public void		ChangeSpriteDepth( int nBurstDepth, int nBuffDepth )
	{
		// Burst and buff effects each take their own depth.
		foreach( LMHEffect burst in m_listEffect_Burst )
		{
			burst.ChangeDepth( nBurstDepth );
		}
		foreach( LMHEffect buff in m_listEffect_Buff )
		{
			buff.ChangeDepth( nBuffDepth );
		}
	}
}
