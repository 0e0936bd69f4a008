/*
 * Runs the battle scene. It loads the players, effect prefabs, maps and enemies from asset
 * bundles, and it switches between no battle, normal battle and boss battle. BattleStart begins a
 * chain of asynchronous loads: the player bundle first, then the effect atlas and eight effect
 * prefabs, and the Hellfire callback reports completion to the scene. ChangeGameMode maps scene
 * modes onto battle modes, and changeBattleMode tears down the map and enemies and loads a new
 * map, whose callback requests the enemy bundles. It counts their callbacks until the UI is reset
 * and the scene is told the change is done. m_SortList is the shared registry of every
 * depth-sorted sprite (players, enemies and background objects), and it serves depth ordering, hit
 * tests, targeting, spawn placement and event broadcast. Positions are kept in unsquashed map
 * units, and y is multiplied by m_fMapAspectRatio only for display.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using arca;

/// <summary>
/// Singleton MonoBehaviour: Awake stores the instance in a static field and DestroyAllResources
/// clears it, so it expects one battle object per scene.
/// </summary>
public class LMHBattle : MonoBehaviour {
    
	/// <summary>
	/// Set in Awake and nulled only by DestroyAllResources.
	/// </summary>
	public static LMHBattle Instance;
	
	/// <summary>
	/// To know account is in what battle mode.
	/// </summary>
	public enum eBattleMode{
		/// <summary>
		/// In None the battle root and battle UI are hidden, LateUpdate returns at once and no
		/// touches are routed to this object.
		/// </summary>
		None,
		NormalBattle,
		BossBattle,
	}
	
	
	/// <summary>
	/// Returned by ISS_GetSpriteType. FindEnemyChracterAt accepts only Enemy, findBgObjectAt only
	/// BgObject, and isBgObjectExistsAt treats both BgObject and Player as blockers.
	/// </summary>
	public enum eSpriteType{
		BgObject,	// LMHBgObject : 맵 바닥 이미지들 및 투명 장벽
		
		Effect,		// BuffEffect
		
		Enemy,		// BOSS, Monster
		
		Player,		// player
	}
	/// <summary>
	/// Written only by BattleStart and changeBattleMode, and read by LateUpdate, the load callbacks
	/// and the mode queries.
	/// </summary>
	private eBattleMode m_BattleMode = eBattleMode.None;
	/// <summary>
	/// Stays true from the start of an enemy rebuild until OnCompleteStartNormalUI or the last
	/// boss-unit callback clears it, and it is cleared at once when switching to None.
	/// </summary>
	private bool m_bChangingBattleMode = false;
	/// <summary>
	/// Holds the last battle mode entered, never None after a battle, because the None branch does
	/// not overwrite it. Going Normal, then a menu, then Normal again therefore keeps the existing
	/// enemies.
	/// </summary>
	private eBattleMode m_prevBattleMode = eBattleMode.None;
	
	/// <summary>
	/// Bundle name of the loaded map, which destroyMap releases. It is empty while no map is
	/// loaded.
	/// </summary>
	string m_strMapFileName = string.Empty;
	
	/// <summary>
	/// Vertical squash between map units and display units: a map y of 100 is drawn at 60. Being
	/// static, it is shared by every user of the class.
	/// </summary>
	public static float m_fMapAspectRatio = 0.6f;
	/// <summary>
	/// Units per meter. Sight, patrol range, skill radius and hit tests given in meters are
	/// multiplied by it, so 5 meters is 200 units.
	/// </summary>
	public static float m_OneMeter = 40f;
	
	public Camera m_BattleCamera;
	public GameObject m_GO_Battle;
	public GameObject m_GO_UI;
	public GameObject m_GO_Bg;
	public UILabel m_UILabel_AccountRemainTime;
	public PhysicsMaterial2D m_PhysicsMaterial2D;
	
	/// <summary>
	/// Spawn rectangle for every normal-mode enemy, read in
	/// onNormalModeUnitLoadAssetBundleComplete.
	/// </summary>
	public Rect m_Rect_Map;
	
	// The root of players. Child count will be 5.
	public GameObject m_GO_Players;
	// The root of enemies.
	public GameObject m_GO_Enemies;
	
	// Number of enemies in normal mode.
	public int m_EnemyCountOfNormalMode;
	
	[System.Serializable]
	public class cNormalModeMonster {
		public int m_StageID;		// StageID.
		public int m_MapID;		// Map ID.
		/// <summary>
		/// Cycled by createNormalModeEnemy. It must not be empty, since the index is taken modulo
		/// its count.
		/// </summary>
		public List<int> m_MonsterIDs;
	}
	/// <summary>
	/// Table set in the Inspector. getNormalModeMonster picks an entry by stage ID and falls back
	/// to entry 0.
	/// </summary>
	public List<cNormalModeMonster> m_listNormalModemonster;
	
	
	[System.Serializable]
	public class cInGameUI {
		/// <summary>
		/// Its parent is the home that the attack and last-attack marks are moved back under when
		/// cleared.
		/// </summary>
		public GameObject m_GO_MoveTargetMark;
		public GameObject m_GO_Cursor;
		public GameObject m_GO_AttackTargetMark;
		public GameObject m_GO_LastAttackTargetMark;
		public string m_PrefName_LMHEffect_Missile;
		public string m_PrefName_LMHEffect_Burst;
		public string m_PrefName_LMHEffect_Buff;
		public string m_PrefName_LMHEffect_Custom_Blizzard;
		public string m_PrefName_LMHEffect_Custom_Earthquake;
		public string m_PrefName_LMHEffect_Custom_ThunderStorm;
		public string m_PrefName_LMHEffect_Custom_VampiricTouch;
		public string m_PrefName_LMHEffect_Custom_Hellfire;
		/// <summary>
		/// Kept inactive as a template. CreateDamageText clones it, so sprites assigned to it here
		/// reach every clone.
		/// </summary>
		public RALTENORDamageText m_GO_DamageText;
		public RALTENORGetItem m_GO_GetItem;
	}
	public cInGameUI m_InGameUI;
	
	/// <summary>
	/// Returns the live list itself, so changes a caller makes alter the battle's enemy set.
	/// </summary>
	public List<LMHCharacter> EnemyCharacters{
		get { return m_EnemyList; }
	}
	
	
	/// <summary>
	/// Set when a map bundle finishes loading and read for map size, zones and sky colour.
	/// destroyMap does nothing while it is null.
	/// </summary>
	private LMHMap m_Map = null;
	
	/// <summary>
	/// Effect atlas bundle. GetEffectSpriteDictionary reads it, so that call needs the atlas load
	/// to have finished.
	/// </summary>
	private RALTENORAssetBundleData m_AssetBundleData_EffectSprite = null;
	/// <summary>
	/// Prefab templates filled in by onEffectPrefLoadAssetBundleComplete. The matching CreateEffect
	/// method instantiates each one, so it needs the load to have succeeded first.
	/// </summary>
	private GameObject m_Pref_LMHEffect_Missile = null;
	private GameObject m_Pref_LMHEffect_Burst = null;
	private GameObject m_Pref_LMHEffect_Buff = null;
	private GameObject m_Pref_LMHEffect_Custom_Blizzard = null;
	private GameObject m_Pref_LMHEffect_Custom_Earthquake = null;
	private GameObject m_Pref_LMHEffect_Custom_ThunderStorm = null;
	private GameObject m_Pref_LMHEffect_Custom_VampiricTouch = null;
	private GameObject m_Pref_LMHEffect_Custom_Hellfire = null;
	
	/// <summary>
	/// Both battle UIs are hidden or started on each mode change. Normal mode also uses the boss
	/// UI's stage setting and buff icon manager.
	/// </summary>
	public LMHBattleUI_Normal m_BattleUI_Normal;
	public LMHBattleUI_Boss m_BattleUI_Boss;
	
	// For level up
	public UIPanel m_UIPanel_LevelUP;
	/// <summary>
	/// Root scaled by the level-up bounce tween, while the panel above carries the fade.
	/// </summary>
	public GameObject m_GO_LevelUP;
	public LMUIButtonMessage m_ButtonMessage_CloseLevelUP;
	public UILabel m_UILabel_LevelUP_PrevLevel;
	public UILabel m_UILabel_LevelUP_PrevMP;
	public UILabel m_UILabel_LevelUP_NextLevel;
	public UILabel m_UILabel_LevelUP_NextMP;
	
	/// <summary>
	/// Toast root. Its active state is what IsShowingToastMessage reports.
	/// </summary>
	public GameObject m_GO_ToastMessage;
	public TweenAlpha m_TweenAlpha_ToastMessage;
	public UILabel m_UILabel_ToastMessage;
	
	/// <summary>
	/// Inactive template cloned by MakeNewEmitter, and its parent receives the clones.
	/// </summary>
	public RALTENOREmitter m_Emitter;
	/// <summary>
	/// Template cloned five times by MakeNewEmitter2 for the level-up fireworks.
	/// </summary>
	public RALTENOREmitter2 m_Emitter2;
	
	public AudioClip m_AudioClip_Firework;
	public AudioClip m_AudioClip_TamDrop;
	
	/// <summary>
	/// Debug panel, hidden by BattleStart.
	/// </summary>
	public UIPanel m_Panel_Debug;
	public UILabel m_UILabel_Debug;
	public UIInput m_UIInput_Debug;
	
	// The variables for command
	private Vector3 m_vecCurrentTouchPos = Vector3.zero;
	/// <summary>
	/// Written by OnPress and OnDrag, consumed and advanced once per frame by LateUpdate.
	/// </summary>
	private eTouchState m_TouchState = eTouchState.None;
	
	/// <summary>
	/// The one character whose outline is shown, tracked so the outline can be removed when the
	/// selection changes.
	/// </summary>
	private LMHCharacter m_selectedCharacter = null;		// To find opposite character.
	
	
	/// <summary>
	/// Sets the singleton before BattleStart or any other caller can use it.
	/// </summary>
	void Awake()
	{
		Instance = this;
	}
	
	/// <summary>
	/// Resets all marks and overlays, hides the battle root and UI, and starts the load chain. The
	/// battle begins only later, when the scene calls ChangeGameMode.
	/// </summary>
	public void BattleStart()
	{
		// Marks get the same y squash as the map, giving a scale of (1, 0.6, 1).
		Vector3 markScale = new Vector3(1, m_fMapAspectRatio, 1);
		
		m_InGameUI.m_GO_MoveTargetMark.GetComponentInChildren<SpriteRenderer>().transform.localScale = markScale;
		m_InGameUI.m_GO_LastAttackTargetMark.transform.localScale = markScale;
		m_InGameUI.m_GO_AttackTargetMark.transform.localScale = markScale;
		// Stored so ShowAttackTargetMark can pop the mark from double size back to this scale.
		m_vecAttackTargetmarkScale = markScale;
		
		HideMoveTargetMark();
		HideCursor();
		// With null these remove any outline and park the marks. m_bChangingBattleMode is still
		// false on the first start, so they are not skipped.
		ShowSelectTargetMark(null);
		ShowAttackTargetMark(null);
		ShowLastAttackTargetMark(null);
		
		m_InGameUI.m_GO_DamageText.gameObject.SetActive(false);
		m_InGameUI.m_GO_GetItem.gameObject.SetActive(false);
		
		m_GO_ToastMessage.SetActive(false);
		
		// Modes are reset directly rather than through changeBattleMode, so no UI hide or timer
		// change runs here.
		m_BattleMode = eBattleMode.None;
		m_prevBattleMode = eBattleMode.None;
		m_GO_Battle.SetActive(false);
		m_GO_UI.SetActive(false);
		m_Panel_Debug.gameObject.SetActive(false);
		
		// Player prefs are being loaded.
		LMHAssetBundleManager.Instance.RequestLoadAssetBundle("Player_Deathknight", onPlayerPrefLoadAssetBundleComplete, 0);
	}
	
	/// <summary>
	/// Clones the player bundle five times into fixed formation slots, adds each to the player and
	/// sort lists, and gives it a normal-mode controller. The effect loads are requested only after
	/// this, so they always follow player creation.
	/// </summary>
	private void onPlayerPrefLoadAssetBundleComplete(bool bSuccess, RALTENORAssetBundleData loadedAssetBundle, string strFileName, int userKey){
		// Exactly five players are made from one bundle. Index 0 sits at the centre and the others
		// at the four diagonal corners 400 units out.
		for (int i = 0; i < 5; i++) {
			GameObject clone = Instantiate(loadedAssetBundle.m_AssetBundle.mainAsset) as GameObject;
			clone.name = "Player_" + i;
			clone.transform.parent = m_GO_Players.transform;
			clone.transform.localScale = Vector3.one;
			switch(i){
			case 0:
				clone.transform.localPosition = Vector3.zero;
				break;
			case 1:
				clone.transform.localPosition = new Vector3(-400, -400, 0);
				break;
			case 2:
				clone.transform.localPosition = new Vector3(400, -400, 0);
				break;
			case 3:
				clone.transform.localPosition = new Vector3(400, 400, 0);
				break;
			case 4:
				clone.transform.localPosition = new Vector3(-400, 400, 0);
				break;
			}
			// List order matches the slot index i, which later code treats as the account's
			// character index.
			LMHCharacter newCharacter = clone.GetComponent<LMHCharacter>();
			m_PlayerList.Add(newCharacter);
			m_SortList.Add(newCharacter);
			
			// Passes the slot index and the shared bundle to the character.
			newCharacter.InitializePlayer(i, loadedAssetBundle);
			// Only the first player shows debug output.
			if(i == 0){
				newCharacter.m_ShowDebug = true;
			}
			
			
			// Each player starts with a normal-mode controller. remakeEnemies_BossMode swaps it
			// for the selected player only.
			LMHController controller = new LMHController_PlayerNormalMode();
			controller.Initialize(newCharacter);
			newCharacter.SetController(controller);
		}
		
		// The main effect sprites are loading.
		LMHAssetBundleManager.Instance.RequestLoadAssetBundle("lmh_Atlas_NewBattle_Effect_00", onEffectSpriteLoadAssetBundleComplete, 1);
		
		// All eight prefab requests share one callback, which tells them apart by the returned
		// filename.
		LMHAssetBundleManager.Instance.RequestLoadAssetBundle(m_InGameUI.m_PrefName_LMHEffect_Missile, onEffectPrefLoadAssetBundleComplete, 1);
		LMHAssetBundleManager.Instance.RequestLoadAssetBundle(m_InGameUI.m_PrefName_LMHEffect_Burst, onEffectPrefLoadAssetBundleComplete, 1);
		LMHAssetBundleManager.Instance.RequestLoadAssetBundle(m_InGameUI.m_PrefName_LMHEffect_Buff, onEffectPrefLoadAssetBundleComplete, 1);
		LMHAssetBundleManager.Instance.RequestLoadAssetBundle(m_InGameUI.m_PrefName_LMHEffect_Custom_Blizzard, onEffectPrefLoadAssetBundleComplete, 1);
		LMHAssetBundleManager.Instance.RequestLoadAssetBundle(m_InGameUI.m_PrefName_LMHEffect_Custom_Earthquake, onEffectPrefLoadAssetBundleComplete, 1);
		LMHAssetBundleManager.Instance.RequestLoadAssetBundle(m_InGameUI.m_PrefName_LMHEffect_Custom_ThunderStorm, onEffectPrefLoadAssetBundleComplete, 1);
		LMHAssetBundleManager.Instance.RequestLoadAssetBundle(m_InGameUI.m_PrefName_LMHEffect_Custom_VampiricTouch, onEffectPrefLoadAssetBundleComplete, 1);
		LMHAssetBundleManager.Instance.RequestLoadAssetBundle(m_InGameUI.m_PrefName_LMHEffect_Custom_Hellfire, onEffectPrefLoadAssetBundleComplete, 1);
	}
	
	/// <summary>
	/// Keeps the atlas for GetEffectSpriteDictionary and sets the reflect and resist sprites on the
	/// damage-text template, so every clone made later carries them.
	/// </summary>
	private void onEffectSpriteLoadAssetBundleComplete(bool bSuccess, RALTENORAssetBundleData loadedAssetBundle, string strFileName, int userKey){
		m_AssetBundleData_EffectSprite = loadedAssetBundle;
		
		// Sprites are looked up by key, so the atlas must contain these names or the dictionary
		// throws.
		m_InGameUI.m_GO_DamageText.m_SpriteRenderer_DamageReflect.sprite = m_AssetBundleData_EffectSprite.m_dictSprites["Text_Reflect"];
		m_InGameUI.m_GO_DamageText.m_SpriteRenderer_DamageResist.sprite = m_AssetBundleData_EffectSprite.m_dictSprites["Text_Resist"];
	}
	
	/// <summary>
	/// Returns the atlas dictionary itself, not a copy.
	/// </summary>
	public Dictionary<string, Sprite> GetEffectSpriteDictionary()
	{
		return m_AssetBundleData_EffectSprite.m_dictSprites;
	}
	
	/// <summary>
	/// On failure it logs and returns, leaving that prefab null. On success the first branch whose
	/// configured name equals the filename stores the main asset.
	/// </summary>
	private void onEffectPrefLoadAssetBundleComplete(bool bSuccess, RALTENORAssetBundleData loadedAssetBundle, string strFileName, int userKey){
		if(!bSuccess){
			Debug.LogError("onEffectPrefLoadAssetBundleComplete load fail");
			return;
		}
		if(loadedAssetBundle.m_strFilename == m_InGameUI.m_PrefName_LMHEffect_Missile){
			m_Pref_LMHEffect_Missile = loadedAssetBundle.m_AssetBundle.mainAsset as GameObject;
			
		} else if(loadedAssetBundle.m_strFilename == m_InGameUI.m_PrefName_LMHEffect_Burst){
			m_Pref_LMHEffect_Burst = loadedAssetBundle.m_AssetBundle.mainAsset as GameObject;
			
		} else if(loadedAssetBundle.m_strFilename == m_InGameUI.m_PrefName_LMHEffect_Buff){
			m_Pref_LMHEffect_Buff = loadedAssetBundle.m_AssetBundle.mainAsset as GameObject;
			
		} else if(loadedAssetBundle.m_strFilename == m_InGameUI.m_PrefName_LMHEffect_Custom_Blizzard){
			m_Pref_LMHEffect_Custom_Blizzard = loadedAssetBundle.m_AssetBundle.mainAsset as GameObject;
			
		} else if(loadedAssetBundle.m_strFilename == m_InGameUI.m_PrefName_LMHEffect_Custom_Earthquake){
			m_Pref_LMHEffect_Custom_Earthquake = loadedAssetBundle.m_AssetBundle.mainAsset as GameObject;
			
		} else if(loadedAssetBundle.m_strFilename == m_InGameUI.m_PrefName_LMHEffect_Custom_ThunderStorm){
			m_Pref_LMHEffect_Custom_ThunderStorm = loadedAssetBundle.m_AssetBundle.mainAsset as GameObject;
			
		} else if(loadedAssetBundle.m_strFilename == m_InGameUI.m_PrefName_LMHEffect_Custom_VampiricTouch){
			m_Pref_LMHEffect_Custom_VampiricTouch = loadedAssetBundle.m_AssetBundle.mainAsset as GameObject;
			
		} else if(loadedAssetBundle.m_strFilename == m_InGameUI.m_PrefName_LMHEffect_Custom_Hellfire){
			m_Pref_LMHEffect_Custom_Hellfire = loadedAssetBundle.m_AssetBundle.mainAsset as GameObject;
			
			// Hellfire effect is requested last.
			LMHSceneGame.Instance.OnBattleStartCompleted();
		}
	}
	
	
	/// <summary>
	/// Destroys the data tables and clears the singleton, after which Instance reads null.
	/// </summary>
	private void DestroyAllResources()
	{
		RALTENORDataTableManager.Instance.DestroyDataTables();
		Instance = null;
	}
	
	/// <summary>
	/// Outstanding boss-unit loads. createBossModeEnemy adds one per request and each callback
	/// subtracts one, and reaching zero finishes the boss setup.
	/// </summary>
	private int m_nNumLoadingUnits = 0;
	
	#region Map and Characters
	/// <summary>
	/// Takes the map's background objects out of m_SortList, then destroys the map and releases its
	/// bundle reference. The name is cleared so the next map load starts from empty.
	/// </summary>
	public void destroyMap()
	{
		if(m_Map == null) return;
		LMHBgObject[] bgObjects = m_GO_Bg.GetComponentsInChildren<LMHBgObject>();
		foreach (LMHBgObject bgObj in bgObjects) {
			m_SortList.Remove(bgObj);
		}
		GameObject.Destroy(m_Map.gameObject);
		LMHAssetBundleManager.Instance.DeleteAssetBundle(m_strMapFileName);
		m_strMapFileName = string.Empty;
	}
	
	/// <summary>
	/// Removes the character from the enemy and sort lists, destroys it, and then drops one
	/// reference to its bundle. The bundle name is read first, before the character's resources and
	/// object are torn down.
	/// </summary>
	public void DestroyCharacter(LMHCharacter characterToDestroy)
	{
		string assetBundleFileName = characterToDestroy.PrefFileName;
		// Players are never in m_EnemyList, so for them only the sort-list removal applies.
		if(m_EnemyList.Contains(characterToDestroy)){
			m_EnemyList.Remove(characterToDestroy);
		}
		m_SortList.Remove(characterToDestroy);
		
		characterToDestroy.DestroyAllResources();
		// Destroy gameObject
		GameObject.Destroy(characterToDestroy.gameObject);
		
		
		// Delete AssetBundle) Dereference Asset Bundle, so the asset bundle is removed from memory when all those who are using it die.
		LMHAssetBundleManager.Instance.DeleteAssetBundle(assetBundleFileName);
	}
	
	
	/// <summary>
	/// Destroys each enemy in turn and releases one bundle reference per enemy.
	/// </summary>
	public void DestroyAllEnemies()
	{
		// Iterates over a copy because DestroyCharacter removes from m_EnemyList.
		LMHCharacter[] enemies = m_EnemyList.ToArray();
		foreach(LMHCharacter enemy in enemies){
			DestroyCharacter(enemy);
		}
		m_EnemyList.Clear();
	}
	
	/// <summary>
	/// FindObjectsOfType returns only active objects, so the inactive templates in m_InGameUI
	/// survive while every live damage text and item popup is destroyed.
	/// </summary>
	private void destroyAllDamageTexts(){
		RALTENORDamageText[] damageTexts = GameObject.FindObjectsOfType<RALTENORDamageText>();
		foreach(RALTENORDamageText dt in damageTexts){
			GameObject.Destroy(dt.gameObject);
		}
		RALTENORGetItem[] getItems = GameObject.FindObjectsOfType<RALTENORGetItem>();
		foreach(RALTENORGetItem gi in getItems){
			GameObject.Destroy(gi.gameObject);
		}
	}
	#endregion Map and Enemies
	
	
	#region Change Game Mode
	
	// When game mode is being changed, previous battle is ended and new battle is started.
	public void ChangeGameMode(LMHSceneGame.eGameMode newGameMode)
	{
		// Every listed menu mode maps to None. A mode missing from the switch leaves the battle
		// mode unchanged, but the toast, touch and music steps below still run.
		switch (newGameMode) {
		case LMHSceneGame.eGameMode.None:
		case LMHSceneGame.eGameMode.Login:
		case LMHSceneGame.eGameMode.Option:
		case LMHSceneGame.eGameMode.Tutorial:
		case LMHSceneGame.eGameMode.Account:
		case LMHSceneGame.eGameMode.TamGame:
		case LMHSceneGame.eGameMode.LuckyPaper:
		case LMHSceneGame.eGameMode.BossModeReady:
		case LMHSceneGame.eGameMode.SkillBook:
		case LMHSceneGame.eGameMode.Blacksmith:
        case LMHSceneGame.eGameMode.NewBlacksmith:
        case LMHSceneGame.eGameMode.NewSkillBook:
			changeBattleMode(eBattleMode.None);
			break;
		case LMHSceneGame.eGameMode.Battle_Normal:
			changeBattleMode(eBattleMode.NormalBattle);
			break;
		case LMHSceneGame.eGameMode.Battle_Boss:
			changeBattleMode(eBattleMode.BossBattle);
			break;
		}
		
		// Any toast is hidden on every mode change.
		OnCompleteToastMessage();
		
		// The battle object receives fall-through touches only while a battle mode is active. In
		// menu modes touches are not routed to it.
		if(m_BattleMode == eBattleMode.None){
			m_TouchState = eTouchState.None;
			UICamera.fallThrough = null;
		} else {
			// The touch state is reset in both branches, so a press held across the switch is
			// dropped.
			m_TouchState = eTouchState.None;
			UICamera.fallThrough = this.gameObject;
		}
		
		// Only boss battle plays the battle music, and normal battle and menus both use the main
		// track.
		if(m_BattleMode == eBattleMode.BossBattle) {
			PASoundManager.Instance.ChangeBgm(PASoundManager.eBgmType.Battle);
		} else {
			PASoundManager.Instance.ChangeBgm(PASoundManager.eBgmType.Main);
		}
	}
	
	/// <summary>
	/// Clears marks and the level-up popup, then either shows menus at once (None) or activates the
	/// battle and starts a rebuild whose callbacks finish later. It ends by starting or stopping
	/// the remaining-time label cycle.
	/// </summary>
	private void changeBattleMode(eBattleMode battleMode)
	{
		// This local is the mode just left and may be None, unlike m_prevBattleMode, which
		// remembers the last battle mode.
		eBattleMode prevBattleMode = m_BattleMode;
		
		m_BattleMode = battleMode;
		
		HideMoveTargetMark();
		HideCursor();
		// These run before the flag is set because the Show*TargetMark methods return early while
		// m_bChangingBattleMode is true, and the marks would then stay up.
		ShowSelectTargetMark(null);
		ShowAttackTargetMark(null);
		ShowLastAttackTargetMark(null);
		
		// close level up UI
		m_UIPanel_LevelUP.gameObject.SetActive(false);
		// Alpha is zeroed too, so a later ShowLevelUP fades in from transparent.
		m_UIPanel_LevelUP.alpha = 0f;
		
		// Set before any async loading. LateUpdate and the target-mark methods do nothing until a
		// completion callback clears it.
		m_bChangingBattleMode = true;
		if(m_BattleMode == eBattleMode.None){
			
			// Only the UI of the mode being left is hidden.
			if(prevBattleMode == eBattleMode.NormalBattle){
				m_BattleUI_Normal.HideUI();
			} else if(prevBattleMode == eBattleMode.BossBattle){
				m_BattleUI_Boss.HideUI();
			}
			
			m_GO_Battle.SetActive(false);
			m_GO_UI.SetActive(false);
			
			// None loads nothing, so no callback would clear the flag, and it is cleared here.
			m_bChangingBattleMode = false;
			
		} else if(m_BattleMode == eBattleMode.NormalBattle){
			m_GO_Battle.SetActive(true);
			m_GO_UI.SetActive(true);
			
			// Enemies are rebuilt when coming from another mode or when all are gone. Otherwise
			// the existing enemies stay and only the UI restarts.
			if(m_prevBattleMode != eBattleMode.NormalBattle){
				remakeEnemies_NormalMode();
			}else if (m_EnemyList.Count <= 0) {
				remakeEnemies_NormalMode();
			} else {
				// resets UI of battle mode.
				ResetUI_NormalBattle();
			}
			// Recorded only for battle modes.
			m_prevBattleMode = m_BattleMode;
		} else if(m_BattleMode == eBattleMode.BossBattle){
			m_GO_Battle.SetActive(true);
			m_GO_UI.SetActive(true);
			
			// Boss battle always rebuilds, even when switching from boss to boss.
			remakeEnemies_BossMode();
			m_prevBattleMode = m_BattleMode;
		}
		
		if( m_BattleMode == eBattleMode.None ){
			// CancelInvoke stops the label cycle. A battle mode restarts it with the current
			// character.
			closeShowAccountRemainTime();
		}else{
			restartShowAccountRemainTime();
		}
	}
	
	/// <summary>
	/// Starts the normal UI and hides the boss UI. m_bChangingBattleMode stays set until
	/// OnCompleteStartNormalUI runs.
	/// </summary>
	private void ResetUI_NormalBattle()
	{
		m_BattleUI_Normal.StartUI();
		m_BattleUI_Boss.HideUI();
	}
	
	/// <summary>
	/// Finishes a switch to normal mode. It reselects the stored character, equips weapon slot 0,
	/// enables the account's characters, shows the enemies created inactive, clears the changing
	/// flag and notifies the scene.
	/// </summary>
	public void OnCompleteStartNormalUI(){
		ChangeCurrentPlayer(PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacterIdx());
		PAGameDataManager.instance.GetCurrentAccount().AccountInventory.SetCurrentEquippedWeapon(0);
		for (int i = 0; i < 5; i++) {
			// Slots past the account's character count are disabled and taken out of sorting, so
			// they get no depth and cannot be targeted.
			if (i < PAGameDataManager.instance.GetCurrentAccount().GetCharacterCount()) {
				m_PlayerList[i].gameObject.SetActive(true);
				
				if (!m_SortList.Contains(m_PlayerList[i])) {
					m_SortList.Add(m_PlayerList[i]);
				}
				m_BattleUI_Boss.m_BuffIconManager.ClearIcons();
				m_PlayerList[i].CharacterStatus.SetPlayerPassiveSkillAndWeaponStatus();
			} else {
				m_PlayerList[i].DisableCharacter();
				m_PlayerList[i].gameObject.SetActive(false);
				if (m_SortList.Contains(m_PlayerList[i])) {
					m_SortList.Remove(m_PlayerList[i]);
				}					
			}
		}
		
		// Enemies are created inactive in the load callbacks and appear only here.
		foreach(LMHCharacter enemy in m_EnemyList){
			enemy.gameObject.SetActive(true);
		}
		m_bChangingBattleMode = false;
		LMHSceneGame.Instance.OnCompleteBattleChangeGameMode();
	}
	
	/// <summary>
	/// Called once all boss units have answered. It selects the stored character, swaps the UIs,
	/// keeps only that player, and then lets the boss UI handle monsters and the mission.
	/// </summary>
	private void ResetUI_BossBattle()
	{
		ChangeCurrentPlayer(PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacterIdx());
		m_BattleUI_Normal.HideUI();
		m_BattleUI_Boss.StartUI();
		for (int i = 0; i < 5; i++) {
			// Boss mode keeps only the last selected character active. The others are hidden and
			// not sorted.
			if (i == PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacterIdx()) {
				m_PlayerList[i].gameObject.SetActive(true);
				
				if (!m_SortList.Contains(m_PlayerList[i])) {
					m_SortList.Add(m_PlayerList[i]);
				}
				m_BattleUI_Boss.m_BuffIconManager.ClearIcons();
				m_PlayerList[i].CharacterStatus.SetPlayerPassiveSkillAndWeaponStatus();
			} else {
				m_PlayerList[i].gameObject.SetActive(false);
				if (m_SortList.Contains(m_PlayerList[i])) {
					m_SortList.Remove(m_PlayerList[i]);
				}					
			}
		}
		m_BattleUI_Boss.ShowAndHideMonsters();
		
		m_BattleUI_Boss.MakeBattleMission();
	}
	
	/// <summary>
	/// Reads the stage ID from the boss UI's stored setting and returns the first table entry with
	/// that stage.
	/// </summary>
	private cNormalModeMonster getNormalModeMonster()
	{
		uint uiStageID = m_BattleUI_Boss.GetLatestBossStageUserSetting();
		
		cNormalModeMonster normalModemonster = m_listNormalModemonster.Find(
			delegate(cNormalModeMonster obj){
					return obj.m_StageID == uiStageID;
				});
		// If no entry matches the stored stage, the first entry is used, which needs a non-empty
		// list.
		if(normalModemonster == null){
			normalModemonster = m_listNormalModemonster[0];
		}
		return normalModemonster;
	}
	
	/// <summary>
	/// Tears down the map, enemies and popups, puts the five players back in formation, hidden, and
	/// requests the map. The map callback then creates the enemies.
	/// </summary>
	private void remakeEnemies_NormalMode()
	{
		PAGlobalUI.Instance.ShowLoadingIcon();
		
		destroyMap();
		DestroyAllEnemies();
		destroyAllDamageTexts();
		
		for (int i = 0; i < 5; i++) {
			// Reset character
			LMHCharacter character = m_PlayerList[i];
			character.ResetCharacter();
			switch(i){
			case 0:
				character.transform.localPosition = Vector3.zero;
				break;
			case 1:
				character.transform.localPosition = new Vector3(-400, -400, 0);
				break;
			case 2:
				character.transform.localPosition = new Vector3(400, -400, 0);
				break;
			case 3:
				character.transform.localPosition = new Vector3(400, 400, 0);
				break;
			case 4:
				character.transform.localPosition = new Vector3(-400, 400, 0);
				break;
			}
			
			// A player that was given a boss-mode controller earlier gets a fresh normal
			// controller, and one already in normal mode keeps its controller and state.
			if(!(character.GetController() is LMHController_PlayerNormalMode)){
				LMHController controller = new LMHController_PlayerNormalMode();
				controller.Initialize(character);
				character.SetController(controller);
			}
			
			// All players stay hidden until OnCompleteStartNormalUI enables the right ones.
			character.gameObject.SetActive(false);
		}
		
		// Make map for normal battle
		createMap((uint)getNormalModeMonster().m_MapID);
	}
	
	
	/// <summary>
	/// Same teardown as normal mode, but only the selected player is moved to the origin and given
	/// a manual boss controller. Every player is hidden until ResetUI_BossBattle.
	/// </summary>
	private void remakeEnemies_BossMode()
	{
		PAGlobalUI.Instance.ShowLoadingIcon();
		
		destroyMap();
		DestroyAllEnemies();
		destroyAllDamageTexts();
		
		for (int i = 0; i < 5; i++) {
			// Reset character
			LMHCharacter character = m_PlayerList[i];
			character.ResetCharacter();
			if(i == PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacterIdx()){
				character.transform.localPosition = Vector3.zero;
				
				LMHController controller = new LMHController_PlayerBossMode_Manual();
				controller.Initialize(character);
				character.SetController(controller);
			}
			
			character.gameObject.SetActive(false);
		}
		
		
		// Make map for boss battle
		InstanceBossStage stage = PANetwork.Instance.GetBossStageNetwork().GetInstanceBossStage();
		// The map number comes from the server's boss stage data rather than the local table.
		createMap(stage.map_number);
		
	}
	
	private void createMap(uint uiMapNumber)
	{
		// Map bundle names are zero-padded to four digits. Map 7 becomes PrefMap_0007.
		string strMapFileName = string.Format("PrefMap_{0:0000}", uiMapNumber);
		LMHAssetBundleManager.Instance.RequestLoadAssetBundle(strMapFileName, onMapLoadAssetBundleComplete, 0);
	}
	
	/// <summary>
	/// Places the map under the background root, registers its background objects for sorting,
	/// takes its sky colour, and then starts enemy creation for whichever mode is current when the
	/// callback runs.
	/// </summary>
	private void onMapLoadAssetBundleComplete(bool bSuccess, RALTENORAssetBundleData loadedAssetBundle, string strFileName, int nArg){
		GameObject clone = Instantiate(loadedAssetBundle.m_AssetBundle.mainAsset) as GameObject;
		clone.transform.parent = m_GO_Bg.transform;
		clone.transform.localScale = Vector3.one;
		clone.transform.localPosition = Vector3.zero;
		LMHBgObject[] bgObjects = m_GO_Bg.GetComponentsInChildren<LMHBgObject>();
		// Adds every background object under the Bg root, so destroyMap must take out the same set
		// before a new map loads, or duplicates build up.
		foreach (LMHBgObject bgObj in bgObjects) {
			m_SortList.Add(bgObj);
		}
		m_Map = clone.GetComponent<LMHMap>();
		// Stored so destroyMap can release this bundle.
		m_strMapFileName = strFileName;
		m_BattleCamera.backgroundColor = m_Map.m_ColorSky;
		
		if(m_BattleMode == eBattleMode.NormalBattle){
			createNormalModeEnemy(m_EnemyCountOfNormalMode);
		} else if(m_BattleMode == eBattleMode.BossBattle){
			InstanceBossStage stage = PANetwork.Instance.GetBossStageNetwork().GetInstanceBossStage();
			// Zones are rearranged from the stage's division values before any spawn area is read
			// from them.
			m_Map.ShuffleMapZone((int)stage.devied_x, (int)stage.devied_y);
			
			LMHCharacter character = m_PlayerList[PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacterIdx()];
			// The player spawns in zone 1, at its centre. A zone rect at (0,0) sized 200 by 100
			// puts the player at (100,50).
			character.SetSpawnArea(m_Map.GetZoneRect(1));
			
			// Set Player Position
			Rect zoneRect = character.GetSpawnArea();
			Vector3 vecPlayerPosition = new Vector3(zoneRect.center.x, zoneRect.center.y, 0);
			character.transform.localPosition = vecPlayerPosition;
			
			createBossModeEnemy();
		}
	}
	
	
	#region Dictionary for create boss mode enemy
	/// <summary>
	/// Maps a boss group ID to the first member spawned, so later members of that group are placed
	/// near it. Group 0 is never stored.
	/// </summary>
	private Dictionary<uint, LMHCharacter> m_dictBossGroupMainCharacter = new Dictionary<uint, LMHCharacter>();
	#endregion object
	
	/// <summary>
	/// Requests one bundle per monster entry and passes the entry's index as the user key, so the
	/// callback can find it. Entries with no table data are logged to the message box and skipped
	/// without being counted.
	/// </summary>
	private void createBossModeEnemy()
	{
		m_dictBossGroupMainCharacter.Clear();
		
		for (int i = 0; i < PANetwork.Instance.GetBossStageNetwork().GetInstanceBossStage().monster.Count; i++) {
			arca.InstanceBossStageMonster monster = PANetwork.Instance.GetBossStageNetwork().GetInstanceBossStage().monster[i];
			RALTENORDataTable_Enemy.RALTENOREnemyData enemyTable = RALTENORDataTableManager.Instance.EnemyTable.GetEnemyData(monster.monster_id);
			if (enemyTable != null) {
				string strPrefName = enemyTable.m_PREFNAME;
				Debug.Log(string.Format("monster  idx = {0}  MonsterID = {1}  Name = {2}  MonsterPrefName = {3}  hunting_point = {4}  zone = {5}", i, monster.monster_id, enemyTable.m_NAME, strPrefName, monster.hunting_point, monster.zone));
				if(monster.item_in_loot != null){
					Debug.Log("monster.item_in_loot.item_id = " + monster.item_in_loot.item_id);
					Debug.Log("monster.item_in_loot.item_name_id = " + monster.item_in_loot.item_name_id);
					Debug.Log("monster.item_in_loot.item_amount = " + monster.item_in_loot.item_amount);
				}
				LMHAssetBundleManager.Instance.RequestLoadAssetBundle(strPrefName, onBossModeUnitLoadAssetBundleComplete, i);
				m_nNumLoadingUnits ++;
			} else {
				PAGlobalUI.Instance.m_Messagebox.AddLogMessage("monster table not found. monster_id = " + monster.monster_id);
			}
		}
	}
	
	/// <summary>
	/// Spawns monster.count copies of one entry from a single bundle load. It sets group placement,
	/// boss flags, patrol range, an even share of the rewards and an enemy controller, and every
	/// copy starts inactive.
	/// </summary>
	private void onBossModeUnitLoadAssetBundleComplete(bool bSuccess, RALTENORAssetBundleData loadedAssetBundle, string strFileName, int nMonsterIdx){
		if(bSuccess) {
			InstanceBossStage stage = PANetwork.Instance.GetBossStageNetwork().GetInstanceBossStage();
			arca.InstanceBossStageMonster monster = stage.monster[nMonsterIdx];
			
			// -1 means no copy carries the loot item.
			int nBossMonsterPocketItemCreateIndex = -1;
			
			if(monster.item_in_loot != null)
			{
				// Chooses which copy of this monster carries the loot item. Range with int bounds
				// excludes the maximum, so the index is in 0..count-1.
				nBossMonsterPocketItemCreateIndex = UnityEngine.Random.Range(0, (int)monster.count);
			}
			if(monster.count > 1) {
				// One reference already comes from this load, so count-1 more are added. Each
				// instance can then drop one reference in DestroyCharacter.
				LMHAssetBundleManager.Instance.AddAssetBundleRefCount(strFileName, (int)monster.count - 1);
			}
			
			for (int j = 0; j < monster.count; j++) {
				GameObject clone = Instantiate(loadedAssetBundle.m_AssetBundle.mainAsset) as GameObject;
				LMHCharacter newCharacter = clone.GetComponent<LMHCharacter>();
				newCharacter.InitializeEnemy(monster.monster_id, loadedAssetBundle);
				
				newCharacter.CharacterStatus.BossGroup = monster.boss_group_id;
				
				newCharacter.SetSpawnArea(m_Map.GetZoneRect((int)monster.zone));
				// Names use the running enemy count, so when two enemies already exist the next is
				// Enemy_002.
				clone.name = string.Format ("Enemy_{0:000}", m_EnemyList.Count);
				clone.transform.parent = m_GO_Enemies.transform;
				clone.transform.localScale = Vector3.one;
				
				// Set enemy position
				if(monster.boss_group_id > 0 && m_dictBossGroupMainCharacter.ContainsKey(monster.boss_group_id) ){
					// same group then, assign position near the first character's position
					float findMaxDist = monster.patrol_range * m_OneMeter * 2f;
					if( findMaxDist < m_OneMeter * 6f ){
						findMaxDist = m_OneMeter * 6f;
					}
					clone.transform.localPosition = GetRandomSpawnPos(newCharacter, false, m_dictBossGroupMainCharacter[monster.boss_group_id], findMaxDist);
				} else {
					// first spawned character in a grouop. or no group=0
					clone.transform.localPosition = GetRandomSpawnPos(newCharacter, false, null, 0);
					// The first copy of a grouped entry becomes the anchor, so the entry's later
					// copies and later entries of the same group gather around it.
					if(monster.boss_group_id > 0){
						m_dictBossGroupMainCharacter.Add(monster.boss_group_id, newCharacter);
					}
				}
				
				// Placement happens before this, so GetRandomSpawnPos never tests the new
				// character against itself.
				m_EnemyList.Add(newCharacter);
				m_SortList.Add(newCharacter);
				
				if(monster.monster_type == InstanceBossStageMonster.eBossStageMonsterType.BOSS ){
					Debug.Log("Boss MonsterID = " + monster.monster_id);
					newCharacter.SetBoss(true);
					m_BattleUI_Boss.SetBossMonster(newCharacter);
				} else {
					newCharacter.SetBoss(false);
				}
				//	서브보스 판단
				if(monster.monster_type == InstanceBossStageMonster.eBossStageMonsterType.SEMI_BOSS ){
					Debug.Log("semi Boss MonsterID = " + monster.monster_id);
					newCharacter.SetSemiBoss(true);
				} else {
					newCharacter.SetSemiBoss(false);
				}
				
				// Stored in meters as an int. The follower radius above uses the unconverted
				// value.
				newCharacter.PatrolRange = (int)monster.patrol_range;
				
				///////////////////////
				// Set Pocket items. //
				///////////////////////
				// Account EXP
				newCharacter.Pocket_AccountExp = monster.account_exp / monster.count;
				// Crystal(Medal)
				newCharacter.Pocket_Crystal = monster.crystal / monster.count;
				// HuntingPoint(TAM)
				if(!PAGameDataManager.instance.GetCurrentAccount().IsGhostUser()) {
					// Integer division drops the remainder, so 10 points over 3 copies gives 3
					// each.
					newCharacter.Pocket_HuntingPoint = monster.hunting_point / (ulong)monster.count;
				} else {
					// Ghost users carry no hunting points.
					newCharacter.Pocket_HuntingPoint = 0;
				}
				// ItemID / ItemNameID / ItemAmount
				if(monster.item_in_loot != null && nBossMonsterPocketItemCreateIndex == j)
				{
					newCharacter.Pocket_ItemID = monster.item_in_loot.item_id;
					newCharacter.Pocket_ItemNameID = monster.item_in_loot.item_name_id;
					newCharacter.Pocket_ItemAmount = monster.item_in_loot.item_amount;
				} else {
					newCharacter.Pocket_ItemID = 0;
					newCharacter.Pocket_ItemNameID = 0;
					newCharacter.Pocket_ItemAmount = 0;
				}

				LMHController controller;
				controller = new LMHController_Enemy();
				controller.Initialize(newCharacter);
				newCharacter.SetController(controller);
				
				// The mode is read at callback time. Boss units are set to be destroyed after
				// death, while normal-mode ones are not.
				if(m_BattleMode == eBattleMode.BossBattle){
					newCharacter.DestroyAfterDie(true);
				} else {
					newCharacter.DestroyAfterDie(false);
				}
				
				// Lets DestroyCharacter release this bundle reference later.
				newCharacter.PrefFileName = strFileName;
				newCharacter.gameObject.SetActive(false);
			}
		} else {
			Debug.LogError("Unit AssetBundle loading error : MONSTER_ID " + PANetwork.Instance.GetBossStageNetwork().GetInstanceBossStage().monster[nMonsterIdx].monster_id);
		}
		
		// This runs on failure too, so a failed load still counts down and the boss UI starts once
		// every requested unit has answered.
		m_nNumLoadingUnits--;
		if(m_nNumLoadingUnits <= 0){
			
			// Only anchors for this spawn round are kept, so later rounds cannot attach to dead or
			// destroyed characters.
			m_dictBossGroupMainCharacter.Clear();	// remove dictionary for create boss mode enemy
			
			ResetUI_BossBattle();
			m_bChangingBattleMode = false;
			LMHSceneGame.Instance.OnCompleteBattleChangeGameMode();
		}
	}
	
	/// <summary>
	/// Pending normal-mode enemy loads. Each callback subtracts one, and at zero
	/// ResetUI_NormalBattle runs.
	/// </summary>
	private int m_nNormalMode_NumCreatingEnemies;
	
	/// <summary>
	/// Requests one bundle per enemy, taking IDs from the entry chosen by stage, and passes the
	/// enemy ID as the user key for the callback.
	/// </summary>
	private void createNormalModeEnemy(int nCount)
	{
		m_nNormalMode_NumCreatingEnemies = nCount;
		cNormalModeMonster normalModemonster = getNormalModeMonster();
		int nNumNoData = 0;
		for (int i = 0; i < m_nNormalMode_NumCreatingEnemies; i++) {
			// Monster IDs are used in a cycle. With 3 IDs and 7 enemies the order is A B C A B C
			// A.
			uint enemyID = (uint)normalModemonster.m_MonsterIDs[i % normalModemonster.m_MonsterIDs.Count];
			
			RALTENORDataTable_Enemy.RALTENOREnemyData enemyTable = RALTENORDataTableManager.Instance.EnemyTable.GetEnemyData(enemyID);
			
			if(enemyTable != null) {
				string strPrefName = enemyTable.m_PREFNAME;
				// The same bundle may be requested several times, once per enemy that uses it.
				LMHAssetBundleManager.Instance.RequestLoadAssetBundle(strPrefName, onNormalModeUnitLoadAssetBundleComplete, (int)enemyID);
			} else {
				Debug.LogError("EnemyTableData not found : " + enemyID);
				nNumNoData++;
			}
			
		}
		// Entries with no table data never produce a callback, so they are taken off the pending
		// count, otherwise ResetUI_NormalBattle would never run.
		m_nNormalMode_NumCreatingEnemies -= nNumNoData;
	}
	
	/// <summary>
	/// Places one enemy at a random free point in m_Rect_Map, registers it, initialises it with the
	/// ID from the user key, gives it an enemy controller and leaves it inactive.
	/// </summary>
	private void onNormalModeUnitLoadAssetBundleComplete(bool bSuccess, RALTENORAssetBundleData loadedAssetBundle, string strFileName, int nEnemyID){
		if(bSuccess) {
			GameObject clone = Instantiate(loadedAssetBundle.m_AssetBundle.mainAsset) as GameObject;
			LMHCharacter newCharacter = clone.GetComponent<LMHCharacter>();
			
			newCharacter.SetSpawnArea(m_Rect_Map);
			
			clone.name = string.Format ("Enemy_{0:000}", m_EnemyList.Count);
			clone.transform.parent = m_GO_Enemies.transform;
			clone.transform.localScale = Vector3.one;
			// Called before the enemy joins m_SortList, so it cannot block its own spawn point.
			clone.transform.localPosition = GetRandomSpawnPos(newCharacter, false, null, 0);
			m_EnemyList.Add(newCharacter);
			m_SortList.Add(newCharacter);
			
			newCharacter.InitializeEnemy((uint)nEnemyID, loadedAssetBundle);
			
			LMHController controller;
			controller = new LMHController_Enemy();
			controller.Initialize(newCharacter);
			newCharacter.SetController(controller);
			
			if(m_BattleMode == eBattleMode.BossBattle){
				newCharacter.DestroyAfterDie(true);
			} else {
				newCharacter.DestroyAfterDie(false);
			}
			
			newCharacter.PrefFileName = strFileName;
			newCharacter.gameObject.SetActive(false);
		}
		// Decrements even when the load fails, so the countdown still finishes.
		m_nNormalMode_NumCreatingEnemies--;
		if(m_nNormalMode_NumCreatingEnemies <= 0){
			ResetUI_NormalBattle();
		}
	}
	#endregion Change Game Mode
	
	
	#region Character Change
	/// <summary>
	/// Stores the index on the account and refreshes the normal UI. nIdx indexes m_PlayerList and
	/// must be 0 to 4.
	/// </summary>
	public void ChangeCurrentPlayer(int nIdx){
		PAGameDataManager.instance.GetCurrentAccount().SetLastSelectedCharIdx(nIdx);
		m_BattleUI_Normal.ChangeCurrentPlayer();
		// The camera pan restarts only when the player really changes. The time reset to 0 starts
		// the eased move in LateUpdate.
		if(CurrentPlayerCharacter != m_PlayerList[nIdx]){
			CurrentPlayerCharacter = m_PlayerList[nIdx];
			m_fCharacterChangingTime = 0f;
			// The pan starts from where the battle root is now, so switching mid-pan starts
			// smoothly from the current view.
			m_vecCharacterChangingStartPosition = m_GO_Battle.transform.localPosition;
		}else{
			// Already current player.
		}
	}
	#endregion Character Change
	
	public bool IsInNormalBattleMode()
	{
		return m_BattleMode == eBattleMode.NormalBattle;
	}
	
	public bool IsInBossMode()
	{
		return m_BattleMode == eBattleMode.BossBattle;
	}
	
	/// <summary>
	/// Returns the player at the stored index, the same one remakeEnemies_BossMode gave the manual
	/// controller.
	/// </summary>
	public LMHCharacter GetBossModePlayer()
	{
		return m_PlayerList[PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacterIdx()];
	}
	
	/// <summary>
	/// Ignored outside boss battle.
	/// </summary>
	public void OnBossDead()
	{
		if(m_BattleMode == eBattleMode.BossBattle){
			m_BattleUI_Boss.OnBossDead();
		}
	}
	
	/// <summary>
	/// A null grade is ignored. The new grade is always stored, but the level-up popup and UI
	/// refresh run only when the grade number rises.
	/// </summary>
	public void ResetAccountGrade(arca.ArcaAccountGrade accountGrade)
	{
		if(accountGrade != null){
			arca.ArcaAccountGrade prevAccountGrade = PAGameDataManager.instance.GetCurrentAccount().AccountGrade;
			PAGameDataManager.instance.GetCurrentAccount().SetAccountGrade(accountGrade);
			if(prevAccountGrade.grade < accountGrade.grade){
				m_BattleUI_Normal.ChangeCurrentPlayer();
				ShowLevelUP(prevAccountGrade.grade, prevAccountGrade.max_mana_point, accountGrade.grade, accountGrade.max_mana_point);
			}
		}
	}
	
	/// <summary>
	/// Updates server time, hunting info and the account's TAM in the data manager, then refreshes
	/// the TAM total in the normal UI.
	/// </summary>
	public void ResetHuntingInfoAndTam(long lServerTime, List<arca.HuntingInfo> huntingInfos, ulong ulTam)
	{
		Debug.Log("ResetHuntingInfoAndTam.. Tam = " + ulTam);
		PAGameDataManager.instance.ResetServerTime(lServerTime);
		PAGameDataManager.instance.SetHuntingInfos(huntingInfos, true);
		PAGameDataManager.instance.GetCurrentAccount().SetTam(ulTam);
		m_BattleUI_Normal.SetTotalTam();
	}
	
	public void AddAdditionalHuntingPoint(ulong ulAddTam)
	{
		// Credits the currently selected character, not the account.
		PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacter().AddAdditionalHuntingPoint(ulAddTam);
	}
	
	public void AddAdditionalAccountTam(ulong ulAddTam)
	{
		PAGameDataManager.instance.GetCurrentAccount().AddAdditionalAccountTam(ulAddTam);
	}
	
	public void ShowGetTam(int nGetTam)
	{
	}
	
	#region account remain time
	private void closeShowAccountRemainTime()
	{
		// CancelInvoke with no name stops every pending Invoke on this component, including the
		// firework Invoke scheduled by ShowLevelUP.
		CancelInvoke();
	}
	
	/// <summary>
	/// Cancels first, so only one label cycle ever runs. Ghost users get an empty label and no
	/// cycle.
	/// </summary>
	private void restartShowAccountRemainTime()
	{
		closeShowAccountRemainTime();
		if(PAGameDataManager.instance.GetCurrentAccount().IsGhostUser()){
			m_UILabel_AccountRemainTime.text = string.Empty;
		} else {
			showAccountRamainTime_1();
		}
	}
	
	/// <summary>
	/// Shows the remaining activation time in its largest whole unit, then schedules the second
	/// text. When the time is not specified the label is blank but the cycle continues.
	/// </summary>
	private void showAccountRamainTime_1()
	{
		string strText = string.Empty;
		if(PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacter().arcaCharacter.activation_remain_timeSpecified){
			long lRemainTime = PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacter().arcaCharacter.activation_remain_time;
			// Remaining time is in seconds and shown in the largest whole unit. For example, 90000
			// s gives 1 day, and 7200 s gives 2 hours.
			long lDays = lRemainTime / 60 / 60 / 24;
			if(lDays > 0){
				strText = string.Format(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Account_RemainTime_1_Day"), lDays);
			} else {
				long lHours = lRemainTime / 60 / 60;
				if(lHours > 0){
					strText = string.Format(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Account_RemainTime_1_Hour"), lHours);
				} else {
					// Under an hour falls through to minutes, so 45 seconds shows as 0 minutes.
					long lMinutes = lRemainTime / 60;
					strText = string.Format(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Account_RemainTime_1_Minute"), lMinutes);
				}
			}
		}
		m_UILabel_AccountRemainTime.text = strText;
		// The two label texts take turns, 6 s then 4 s, until CancelInvoke stops them.
		// CancelInvoke also cancels every other Invoke on this component.
		Invoke("showAccountRamainTime_2", 6f);
	}
	
	/// <summary>
	/// Shows one of two texts depending on whether additional activations remain, then returns to
	/// the first text 4 seconds later.
	/// </summary>
	private void showAccountRamainTime_2()
	{
		string strText = string.Empty;
		if(PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacter().arcaCharacter.additional_activation_countSpecified){
			if(PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacter().arcaCharacter.additional_activation_count > 0){
				strText = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Account_RemainTime_2");
			} else {
				strText = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Account_RemainTime_2_No");
			}
		} else {
			strText = PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Account_RemainTime_2_No");
		}
		m_UILabel_AccountRemainTime.text = strText;
		Invoke("showAccountRamainTime_1", 4f);
	}
	#endregion account remain time
	
	/// <summary>
	/// Set only by ChangeCurrentPlayer. LateUpdate reads it every frame in a battle mode, so a
	/// player must be chosen before a battle runs.
	/// </summary>
	public LMHCharacter CurrentPlayerCharacter { get; set; }
	
	/// <summary>
	/// -1 means no pan in progress, and 0 up to 1 is the pan's progress.
	/// </summary>
	private float m_fCharacterChangingTime = -1f;
	private Vector3 m_vecCharacterChangingStartPosition = Vector3.zero;
	/// <summary>
	/// Set in BattleStart, and it is the resting scale the attack mark tweens back to.
	/// </summary>
	private Vector3 m_vecAttackTargetmarkScale = Vector3.one;
	
	// To run battle in every frame.
	void LateUpdate ()
	{
		if(m_BattleMode == eBattleMode.None) return;
		
		if(m_bChangingBattleMode) return;
		
		if(m_fCharacterChangingTime >= 0){
			m_fCharacterChangingTime += Time.deltaTime * 5;
			if( m_fCharacterChangingTime >= 1){
				m_fCharacterChangingTime = -1;
				// At the end the root snaps exactly onto the player.
				m_GO_Battle.transform.localPosition = -CurrentPlayerCharacter.transform.localPosition;
			} else {
				Vector3 vecDestPos = -CurrentPlayerCharacter.transform.localPosition - m_vecCharacterChangingStartPosition;
				// Sine easing over a quarter period moves the view fast at first and settles on
				// the target. The time reaches 1 after 0.2 seconds because it grows at five times
				// delta time.
				m_GO_Battle.transform.localPosition = m_vecCharacterChangingStartPosition + vecDestPos * Mathf.Sin(m_fCharacterChangingTime * 0.5f * Mathf.PI);
			}

			Vector3 vecMapPos = m_GO_Battle.transform.localPosition;
			// The battle root is drawn with y scaled by the aspect ratio, so the camera offset
			// must be squashed the same way as the sprites.
			vecMapPos.y *= m_fMapAspectRatio;
			m_GO_Battle.transform.localPosition = vecMapPos;
		} else {
			// With no pan, the root follows the player directly. A player at (100, 200) puts the
			// root at (-100, -120).
			Vector3 vecMapPos = -CurrentPlayerCharacter.transform.localPosition;
			vecMapPos.y *= m_fMapAspectRatio;
			m_GO_Battle.transform.localPosition = vecMapPos;
		}
		
		// pass touch command to current player.
		if(m_TouchState != eTouchState.None){
			{
				// calculate touch world position to map position.
				Vector3 vecMapPos = m_GO_Battle.transform.InverseTransformPoint(m_vecCurrentTouchPos);
				// Undo the display squash so the command reaches the character in unsquashed map
				// units. A touch at screen y 60 with ratio 0.6 becomes map y 100.
				vecMapPos.y /= m_fMapAspectRatio;
				CurrentPlayerCharacter.CommandTouch(m_TouchState, vecMapPos);
				
			}
			
			// Down is passed once, then becomes Pressing. Up is passed once, then becomes None.
			if(m_TouchState == eTouchState.Down){
				m_TouchState = eTouchState.Pressing;
			} else if(m_TouchState == eTouchState.Up){
				m_TouchState = eTouchState.None;
			}
		}
		
		// Compare results are negated so the list runs in reverse of ISS_CompareSortPositionTo.
		// Depth then rises from 1 in that order, and the last sorted object gets the highest
		// depth.
		m_SortList.Sort(delegate(ILMHSpriteSort x, ILMHSpriteSort y) {
			return -x.ISS_CompareSortPositionTo(y);
		});
		
		// Depth numbering restarts at 1 every frame, so the depths stay contiguous whatever was
		// added or removed.
		int nDepth = 1;
		foreach (ILMHSpriteSort sortedObj in m_SortList) {
			sortedObj.ISS_ChangeDepth(nDepth++);
		}
	}
	
	/// <summary>
	/// Receives presses because ChangeGameMode makes this object the fall-through target in battle
	/// modes. If a press and a release arrive in one frame, Up overwrites Down and the character
	/// sees only Up.
	/// </summary>
	private void OnPress(bool isPressed)
	{
		if(isPressed){
			m_TouchState = eTouchState.Down;
		} else {
			m_TouchState = eTouchState.Up;
		}
		m_vecCurrentTouchPos = UICamera.mainCamera.ScreenToWorldPoint(UICamera.lastTouchPosition);
	}
	
	/// <summary>
	/// Drags update the position only after LateUpdate has turned Down into Pressing.
	/// </summary>
	private void OnDrag(Vector2 delta)
	{
		if(m_TouchState == eTouchState.Pressing){
			m_vecCurrentTouchPos = UICamera.mainCamera.ScreenToWorldPoint(UICamera.lastTouchPosition);
		}
	}
	
	/// <summary>
	/// Takes a position in map units and squashes y for display, so map y 100 is placed at 60.
	/// </summary>
	public void ShowMoveTargetMark(Vector3 vecPos)
	{
		if(!m_InGameUI.m_GO_MoveTargetMark.activeSelf){
			m_InGameUI.m_GO_MoveTargetMark.SetActive(true);
		}
		vecPos.y *= m_fMapAspectRatio;
		m_InGameUI.m_GO_MoveTargetMark.transform.localPosition = vecPos;
	}
	
	public void HideMoveTargetMark()
	{
		m_InGameUI.m_GO_MoveTargetMark.SetActive(false);
	}
	
	/// <summary>
	/// Same conversion as the move mark.
	/// </summary>
	public void ShowCursor(Vector3 vecPos)
	{
		if(!m_InGameUI.m_GO_Cursor.activeSelf){
			m_InGameUI.m_GO_Cursor.SetActive(true);
		}
		vecPos.y *= m_fMapAspectRatio;
		m_InGameUI.m_GO_Cursor.transform.localPosition = vecPos;
	}
	
	public void HideCursor()
	{
		m_InGameUI.m_GO_Cursor.SetActive(false);
	}
	
	/// <summary>
	/// Keeps at most one outlined character. Selecting another removes the old outline, and null
	/// removes it and forgets the selection.
	/// </summary>
	public void ShowSelectTargetMark(LMHCharacter selectedTarget)
	{
		if(m_bChangingBattleMode) return;
		
		if(selectedTarget != null) {
			if(m_selectedCharacter != null && m_selectedCharacter != selectedTarget) {
				m_selectedCharacter.SetVisibleOutline(false);
			}
			m_selectedCharacter = selectedTarget;
			m_selectedCharacter.SetVisibleOutline(true);
		} else if(m_selectedCharacter != null) {
			m_selectedCharacter.SetVisibleOutline(false);
			m_selectedCharacter = null;
		}
	}
	
	public void ShowAttackTargetMark(LMHCharacter attackTarget)
	{
		if(m_bChangingBattleMode) return;
		
		if(attackTarget != null) {
			if(!m_InGameUI.m_GO_AttackTargetMark.activeSelf) {
				m_InGameUI.m_GO_AttackTargetMark.SetActive(true);
			}
			
			// Parented to the target's sprite root so it follows the target with no per-frame
			// update.
			m_InGameUI.m_GO_AttackTargetMark.transform.parent = attackTarget.m_GO_SpriteRoot.transform;
			m_InGameUI.m_GO_AttackTargetMark.transform.localPosition = Vector3.zero;
			// Starts at double size and shrinks to normal in 0.1 s as a pop-in.
			m_InGameUI.m_GO_AttackTargetMark.transform.localScale = m_vecAttackTargetmarkScale*2;
			TweenScale.Begin(m_InGameUI.m_GO_AttackTargetMark, 0.1f, m_vecAttackTargetmarkScale);
		} else {
            // Parented back under the shared mark root so the mark is not destroyed along with the
            // target.
            m_InGameUI.m_GO_AttackTargetMark.transform.parent = m_InGameUI.m_GO_MoveTargetMark.transform.parent;
            m_InGameUI.m_GO_AttackTargetMark.SetActive(false);
		}
	}
	
	/// <summary>
	/// Like the attack mark but without the pop tween. Null parks it under the shared mark root and
	/// hides it.
	/// </summary>
	public void ShowLastAttackTargetMark(LMHCharacter lastSelectedTarget)
	{
		if(m_bChangingBattleMode) return;
		
		if(lastSelectedTarget != null) {
			if(!m_InGameUI.m_GO_LastAttackTargetMark.activeSelf) {
				m_InGameUI.m_GO_LastAttackTargetMark.SetActive(true);
			}
			
			m_InGameUI.m_GO_LastAttackTargetMark.transform.parent = lastSelectedTarget.m_GO_SpriteRoot.transform;
			m_InGameUI.m_GO_LastAttackTargetMark.transform.localPosition = Vector3.zero;
		} else {
			m_InGameUI.m_GO_LastAttackTargetMark.transform.parent = m_InGameUI.m_GO_MoveTargetMark.transform.parent;
			m_InGameUI.m_GO_LastAttackTargetMark.SetActive(false);
		}
	}
	
	#region Battle System
	// Return : nearest character of opposite or null
	public LMHCharacter FindEnemyChracterAt(Vector3 vecPos)
	{
		// Find overlaped character(not dead). If found, return it
		LMHCharacter foundCharacter = null;
		float fFoundDistSqr = 0;
		// Walks from the end, which after sorting holds the highest-depth sprites. Among
		// overlapping enemies the nearest by squared distance wins.
		for (int i = m_SortList.Count - 1; i >= 0; i--) {
			if(m_SortList[i].ISS_GetSpriteType() == eSpriteType.Enemy) {
				if(m_SortList[i].ISS_IsIn_Body(vecPos, m_OneMeter)) {
					if(foundCharacter == null) {
						foundCharacter = m_SortList[i] as LMHCharacter;
						fFoundDistSqr = (foundCharacter.GetPosition() - vecPos).sqrMagnitude;
					} else {
						LMHCharacter character = m_SortList[i] as LMHCharacter;
						float newDistSqr =  (character.GetPosition() - vecPos).sqrMagnitude;
						if(newDistSqr < fFoundDistSqr) {
							foundCharacter = character;
							fFoundDistSqr = newDistSqr;
						}
					}
				}
			}
		}
		return foundCharacter;
	}
	
	/// <summary>
	/// Returns the first background object, scanning from the end, whose base area covers the point
	/// within the radius.
	/// </summary>
	private LMHBgObject findBgObjectAt(Vector3 vecPos, float fCheckRadius)
	{
		for (int i = m_SortList.Count - 1; i >= 0 ; i--) {
			if(m_SortList[i].ISS_GetSpriteType() == eSpriteType.BgObject) {
				if(m_SortList[i].ISS_IsIn_Bottom(vecPos, fCheckRadius)) {
					return m_SortList[i] as LMHBgObject;
				}
			}
		}
		return null;
	}
	
	private bool isBgObjectExistsAt(Vector3 vecPos, float fCheckRadius)
	{
		
		for (int i = m_SortList.Count - 1; i >= 0 ; i--) {
			// Players count as blockers here as well as background objects, so characters do not
			// pick a spot on top of a player.
			if(m_SortList[i].ISS_GetSpriteType() == eSpriteType.BgObject || m_SortList[i].ISS_GetSpriteType() == eSpriteType.Player) {
				if(m_SortList[i].ISS_IsIn_Bottom(vecPos, fCheckRadius)) {
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Clamps a map position so the radius plus 5 stays inside the map. With width 1000 and radius
	/// 20, x is held to ±475.
	/// </summary>
	private void changePositionInsideMap(ref Vector3 vecPos, float fCheckRadius)
	{
		// A 5-unit margin keeps the clamped position strictly inside the edge instead of touching
		// it.
		fCheckRadius += 5;
		
		if(vecPos.x - fCheckRadius < -m_Map.m_MapSize.x/2){
			vecPos.x = -m_Map.m_MapSize.x/2 + fCheckRadius;
		}
		if(vecPos.x + fCheckRadius > m_Map.m_MapSize.x/2){
			vecPos.x = m_Map.m_MapSize.x/2 - fCheckRadius;
		}
		// Y bounds divide the map height by the aspect ratio because character positions are kept
		// unsquashed and only multiplied by the ratio for display. With height 600 and ratio 0.6
		// the limit is ±500.
		if(vecPos.y - fCheckRadius < -(m_Map.m_MapSize.y / m_fMapAspectRatio)/2){
			vecPos.y = -(m_Map.m_MapSize.y / m_fMapAspectRatio)/2 + fCheckRadius;
		}
		if(vecPos.y + fCheckRadius > (m_Map.m_MapSize.y / m_fMapAspectRatio)/2){
			vecPos.y = (m_Map.m_MapSize.y / m_fMapAspectRatio)/2 - fCheckRadius;
		}
	}
	
	
	// BG Collider check (including walls)
	public void FindNoBGObjectPosition(Vector3 vecCurrentPos, float fCharacterRadius, ref Vector3 vecTargetpos)
	{
		changePositionInsideMap(ref vecTargetpos, fCharacterRadius);
		
		// A target within two radii of the current position counts as reached, and the character
		// stays put.
		if( (vecTargetpos - vecCurrentPos).magnitude <= fCharacterRadius * 2 ) {
			vecTargetpos = vecCurrentPos;
			return;
		}
		bool bBgObjectExist = isBgObjectExistsAt(vecTargetpos, fCharacterRadius);
		// Steps back toward the current position one unit at a time until nothing blocks. The loop
		// stops once within two radii, so it always ends.
		while(bBgObjectExist) {
			
			Vector3 vecDir = (vecCurrentPos - vecTargetpos).normalized;
			vecTargetpos += 1f * vecDir;
			if( (vecTargetpos - vecCurrentPos).magnitude <= fCharacterRadius * 2 ) {
				vecTargetpos = vecCurrentPos;
				break;
			}
			bBgObjectExist = isBgObjectExistsAt(vecTargetpos, fCharacterRadius);
		}
	}
	
	/// <summary>
	/// Returns the nearest living, visible character on the other side. A player skips enemies that
	/// another player already targets, which spreads players over several enemies, while enemies do
	/// not apply this filter.
	/// </summary>
	public LMHCharacter FindNearOppositeChracter(LMHCharacter myCharacter, int nSight)
	{
		LMHCharacter retCharacter = null;
		float fFoundDistSqr = 0;
		float fFoundDist = 0;
		for (int i = 0; i < m_SortList.Count; i++)
		{
			if(m_SortList[i] is LMHCharacter) {
				LMHCharacter character = m_SortList[i] as LMHCharacter;
				if(character.IsInHide()){
					continue;	//Invisible skill, pass.
				}
				bool bCharacterIsTargetedByPlayer = false;
				if(character.IsAlive() && myCharacter.m_IsPlayer != character.m_IsPlayer) {
					if(myCharacter.m_IsPlayer){
						foreach(LMHCharacter playerCharacter in m_PlayerList){
							if(playerCharacter != myCharacter){
								if(playerCharacter.TargetCharacter == character){
									bCharacterIsTargetedByPlayer = true;
									break;
								}
							}
						}
					}
					if(!bCharacterIsTargetedByPlayer) {
						fFoundDistSqr = (myCharacter.GetPosition() - character.GetPosition()).sqrMagnitude;
						
						// compare distance
						if(retCharacter == null || fFoundDistSqr < fFoundDist)
						{
							retCharacter = character;
							fFoundDist = fFoundDistSqr;
						}
					}
				}
			} else {
				// Only Characters are target.
			}
		}
		// A sight of zero or less turns off the range check and returns the nearest candidate at
		// any distance.
		if(retCharacter != null && nSight > 0){
			// Sight is in meters and is compared after the square root. Sight 5 accepts up to 200
			// units.
			fFoundDist = Mathf.Sqrt(fFoundDist);
			if(fFoundDist <= nSight * m_OneMeter){
				return retCharacter;
			}
			return null;
		}
		return retCharacter;
	}
	
	/// <summary>
	/// Finds a target for an enemy from its allies. The first pass takes the nearest ally of the
	/// same prefab that has a target and lies within the friendly-call range, and the second takes
	/// any boss-group member with a target.
	/// </summary>
	public LMHCharacter FindFriendlyAttackedMonster(LMHCharacter myCharacter)
	{
		// Characters without enemy data, such as players, get null at once.
		if(myCharacter.CharacterStatus.EnemyData == null) {
            return null;
        }
		
		LMHCharacter retCharacter = null;
		float fFoundDistSqr = 0;
		float fFoundDist = 0;
		
		// First : AI-friendlycall
		RALTENORDataTable_Enemy.RALTENOREnemyAI myAI_FriendlyCall= myCharacter.CharacterStatus.EnemyData.FindAI(NorvoNix.eAI.Friendly);
		if(myAI_FriendlyCall != null) {
			string enemyPrefName = myCharacter.CharacterStatus.EnemyData.m_PREFNAME;
			// The friendly-call range, in meters.
			uint nMyPatrolRange = myAI_FriendlyCall.m_Value;
			
			for (int i = 0; i < m_SortList.Count; i++) {
				if(m_SortList[i] is LMHCharacter) {
					LMHCharacter oppositeCharacter = m_SortList[i] as LMHCharacter;
					// If character is invisible, don't care.
					if (oppositeCharacter.IsInHide()) {
						continue;	//Invisible skill, pass.
					}
					if(oppositeCharacter.IsAlive() && myCharacter.m_IsPlayer == oppositeCharacter.m_IsPlayer)
					{
						if(oppositeCharacter.TargetCharacter != null){
							
							if(oppositeCharacter.CharacterStatus.EnemyData != null && oppositeCharacter.CharacterStatus.EnemyData.m_PREFNAME == enemyPrefName){
								// Found same prefab character. To check range.
								Vector3 vecOppositeDiff = myCharacter.GetPosition() - oppositeCharacter.GetPosition();
								fFoundDistSqr = vecOppositeDiff.sqrMagnitude;
								
								// Squared distances are compared here too. The result is the found
								// ally's target, not the ally itself.
								if(retCharacter == null || fFoundDistSqr < fFoundDist)
								{
									retCharacter = oppositeCharacter;
									fFoundDist = fFoundDistSqr;
								}
							}
						}
					}
				} else {
					// Only Characters are target.
				}
			}
			
			if(retCharacter != null){
				fFoundDist = Mathf.Sqrt(fFoundDist);
				if(fFoundDist <= nMyPatrolRange * m_OneMeter){
					// A found ally outside the range falls through to the boss-group pass rather
					// than returning null.
					return retCharacter.TargetCharacter;
				}
			}
		}
		
		
		retCharacter = null;
		
		// Second : BossGroup
		uint bossgroup = myCharacter.CharacterStatus.BossGroup;
		
		// The boss-group pass returns the first member found in sort order, not the nearest.
		if(bossgroup > 0){
			for (int i = 0; i < m_SortList.Count; i++) {
				if(m_SortList[i] is LMHCharacter) {
					LMHCharacter oppositeCharacter = m_SortList[i] as LMHCharacter;
					// If character is invisible, don't care.
					if(oppositeCharacter.IsInHide()){
						continue;	//Invisible skill, pass.
					}
					if(oppositeCharacter.IsAlive() && myCharacter.m_IsPlayer == oppositeCharacter.m_IsPlayer)
					{
						if(oppositeCharacter.TargetCharacter != null){
						
							if(oppositeCharacter.CharacterStatus.BossGroup == bossgroup){
								// Found my boss group
								return oppositeCharacter.TargetCharacter;
							}
						}
					}
				} else {
					// Only Characters are target.
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Collects living characters on the other side within nRadius meters of the skill point, sorts
	/// them nearest first and appends them until listRet holds nMaxAttack entries. The returned
	/// list is the same object that was passed in.
	/// </summary>
	public List<LMHCharacter> FindSkillAttackedChracterList(LMHCharacter skillUsingCharacter, Vector3 vecSkillPosition, int nRadius, int nMaxAttack, ref List<LMHCharacter> listRet)
	{
		List<cCharacterAndDist> listCharacters = new List<cCharacterAndDist>();
		
		for (int i = 0; i < m_SortList.Count; i++)
		{
			if(m_SortList[i] is LMHCharacter) {
				LMHCharacter character = m_SortList[i] as LMHCharacter;
				if(character.IsAlive() && skillUsingCharacter.m_IsPlayer != character.m_IsPlayer) {
					float fDist = (vecSkillPosition - character.GetPosition()).magnitude;
					if(fDist <= nRadius * m_OneMeter) {
						// For sorting.
						cCharacterAndDist newCharacterAndDist = new cCharacterAndDist();
						newCharacterAndDist.m_Character = character;
						newCharacterAndDist.m_fDist = fDist;
						listCharacters.Add(newCharacterAndDist);
					}
				}
			} else {
				// Only Characters are target.
			}
		}
		
		// sorting by distance
		listCharacters.Sort(delegate(cCharacterAndDist x, cCharacterAndDist y) {
			return x.m_fDist.CompareTo(y.m_fDist);
		});
		
		foreach (cCharacterAndDist obj in listCharacters) {
			// listRet may already hold entries from the caller, and they count toward nMaxAttack.
			if(listRet.Count < nMaxAttack){
				listRet.Add(obj.m_Character);
			} else {
				break;
			}
		}
		return listRet;
	}
	
	/// <summary>
	/// Takes map units and squashes y. With the root at (0,0) the area is x -400 to 400 and y -500
	/// to 500.
	/// </summary>
	public bool IsInScreen(Vector3 vecPos)
	{
		vecPos.y *= m_fMapAspectRatio;
		// Checks an 800 by 1000 area centred on the current view, in display coordinates.
		return new Rect(-m_GO_Battle.transform.localPosition.x - 400, -m_GO_Battle.transform.localPosition.y - 500, 800, 1000).Contains(vecPos);
	}
	
	/// <summary>
	/// Draws points inside the character's spawn area until one lies within fNearbyDist of the
	/// anchor, if one is given, is not covered by any sorted sprite and, when asked, is off the
	/// current screen.
	/// </summary>
	public Vector3 GetRandomSpawnPos(LMHCharacter character, bool bCheckCurrentScreen, LMHCharacter nearbyCharacter, float fNearbyDist)
	{
		Vector3 retVec = new Vector3();
		
		// The screen rectangle is taller than the one in IsInScreen (1700 against 1000) when
		// bCheckCurrentScreen rejects visible points.
		Rect rtCurrentScreen = new Rect(-m_GO_Battle.transform.localPosition.x - 400, -m_GO_Battle.transform.localPosition.y - 850, 800, 1700);
		
		int nTryCounter = 0;
		// Retries random points in the spawn area until none overlaps a sorted sprite. After 100
		// failures the nearby distance grows by 1.5 and the count restarts, or with no nearby
		// character it falls back to the spawn area's corner.
		while(true){
			bool bContinue = false;
			Rect rtSpawnArea = character.GetSpawnArea();
			retVec.Set(UnityEngine.Random.Range(rtSpawnArea.min.x, rtSpawnArea.max.x),
				UnityEngine.Random.Range(rtSpawnArea.min.y, rtSpawnArea.max.y), 0);
			
			if(nearbyCharacter != null) {
				// Anchor distance is checked first, so blocked-sprite tests run only for points
				// near enough.
				if((nearbyCharacter.GetPosition() - retVec).magnitude > fNearbyDist) {
					bContinue = true;
				}
			}
			if(!bContinue){
				for (int i = m_SortList.Count - 1; i >= 0 ; i--) {
					if(m_SortList[i].ISS_IsIn_Bottom(retVec, character.GetRadius())) {
						bContinue = true;
						break;
					}
				}
			}
			// check screen
			if(!bContinue && bCheckCurrentScreen){
				if(rtCurrentScreen.Contains(retVec)){
					bContinue = true;
				}
			}
			
			if(!bContinue) {
				break;
			}
			nTryCounter ++;
			if(nTryCounter > 100){
				Debug.LogError(character.name + " GetRandomSpawnPos failed...");
				if(nearbyCharacter != null){
					fNearbyDist *= 1.5f;
					nTryCounter = 0;
					continue;
				} else {
					// The fallback is the spawn rect's minimum corner, returned without checking
					// overlap.
					retVec.x = rtSpawnArea.x;
					retVec.y = rtSpawnArea.y;
					break;
				}
			}
		}
		return retVec;
	}
	
	/// <summary>
	/// Broadcasts to characters in m_SortList only, so disabled player slots, which were removed
	/// from sorting, do not receive the event.
	/// </summary>
	public void SendControllerEventToAllCharacters(LMHControllerEvent sendEvent)
	{
		foreach (ILMHSpriteSort obj in m_SortList) {
			if( obj is LMHCharacter ){
				(obj as LMHCharacter).GetController().OnControllerEvent(sendEvent);
			}
		}
	}
	#endregion Battle System
	
	
	public LMHEffect CreateEffect_BaseCondition()
	{
		return null;
	}
	
	/// <summary>
	/// Clones the loaded prefab under the enemies root at its origin and swaps instanced materials
	/// back to the shared ones. The other CreateEffect methods follow the same pattern with their
	/// own prefabs.
	/// </summary>
	public LMHEffect CreateEffect_Missile()
	{
		GameObject clone = Instantiate(m_Pref_LMHEffect_Missile) as GameObject;
		clone.transform.parent = m_GO_Enemies.transform;
		clone.transform.localScale = Vector3.one;
		clone.transform.localPosition = Vector3.zero;
		foreach(SpriteRenderer sr in clone.GetComponentsInChildren<SpriteRenderer>()){
			ResetCustomMaterial(sr);
		}
		return clone.GetComponent<LMHEffect>();
	}
	
	public LMHEffect CreateEffect_Burst()
	{
		GameObject clone = Instantiate(m_Pref_LMHEffect_Burst) as GameObject;
		clone.transform.parent = m_GO_Enemies.transform;
		clone.transform.localScale = Vector3.one;
		clone.transform.localPosition = Vector3.zero;
		foreach(SpriteRenderer sr in clone.GetComponentsInChildren<SpriteRenderer>()){
			ResetCustomMaterial(sr);
		}
		return clone.GetComponent<LMHEffect>();
	}
	
	public LMHEffect CreateEffect_Buff()
	{
		GameObject clone = Instantiate(m_Pref_LMHEffect_Buff) as GameObject;
		clone.transform.parent = m_GO_Enemies.transform;
		clone.transform.localScale = Vector3.one;
		clone.transform.localPosition = Vector3.zero;
		foreach(SpriteRenderer sr in clone.GetComponentsInChildren<SpriteRenderer>()){
			ResetCustomMaterial(sr);
		}
		return clone.GetComponent<LMHEffect>();
	}
	
	//Custom BlizzardEffect
	public LMHEffect CreateEffect_Blizzard()
	{
		GameObject clone = Instantiate(m_Pref_LMHEffect_Custom_Blizzard) as GameObject;
		clone.transform.parent = m_GO_Enemies.transform;
		clone.transform.localScale = Vector3.one;
		clone.transform.localPosition = Vector3.zero;
		foreach(SpriteRenderer sr in clone.GetComponentsInChildren<SpriteRenderer>()){
			ResetCustomMaterial(sr);
		}
		return clone.GetComponent<LMHEffect>();
	}
	
	public LMHEffect CreateEffect_Earthquake()
	{
		GameObject clone = Instantiate(m_Pref_LMHEffect_Custom_Earthquake) as GameObject;
		clone.transform.parent = m_GO_Enemies.transform;
		clone.transform.localScale = Vector3.one;
		clone.transform.localPosition = Vector3.zero;
		foreach(SpriteRenderer sr in clone.GetComponentsInChildren<SpriteRenderer>()){
			ResetCustomMaterial(sr);
		}
		return clone.GetComponent<LMHEffect>();
	}
	
	public LMHEffect CreateEffect_ThunderStorm()
	{
		GameObject clone = Instantiate(m_Pref_LMHEffect_Custom_ThunderStorm) as GameObject;
		clone.transform.parent = m_GO_Enemies.transform;
		clone.transform.localScale = Vector3.one;
		clone.transform.localPosition = Vector3.zero;
		foreach(SpriteRenderer sr in clone.GetComponentsInChildren<SpriteRenderer>()){
			ResetCustomMaterial(sr);
		}
		return clone.GetComponent<LMHEffect>();
	}
	
	public LMHEffect CreateEffect_VampiricTouch()
	{
		GameObject clone = Instantiate(m_Pref_LMHEffect_Custom_VampiricTouch) as GameObject;
		clone.transform.parent = m_GO_Enemies.transform;
		clone.transform.localScale = Vector3.one;
		clone.transform.localPosition = Vector3.zero;
		foreach(SpriteRenderer sr in clone.GetComponentsInChildren<SpriteRenderer>()){
			ResetCustomMaterial(sr);
		}
		return clone.GetComponent<LMHEffect>();
	}
	
	public LMHEffect CreateEffect_Hellfire()
	{
		GameObject clone = Instantiate(m_Pref_LMHEffect_Custom_Hellfire) as GameObject;
		clone.transform.parent = m_GO_Enemies.transform;
		clone.transform.localScale = Vector3.one;
		clone.transform.localPosition = Vector3.zero;
		foreach(SpriteRenderer sr in clone.GetComponentsInChildren<SpriteRenderer>()){
			ResetCustomMaterial(sr);
		}
		return clone.GetComponent<LMHEffect>();
	}
	
	/// <summary>
	/// Converts the target's map position to display units, raises it by the body height so the
	/// number appears above the body, and starts the clone with m_GO_Players as its parent
	/// reference.
	/// </summary>
	public void CreateDamageText(LMHCharacter targetCharacter, int nDamage, RALTENORDamageText.eDamageTextType damageTextType, RALTENORDamageText.eDamageReflectResist reflectResist)
	{
		GameObject clone = Instantiate(m_InGameUI.m_GO_DamageText.gameObject) as GameObject;
		Vector3 vecCharPosition = targetCharacter.GetPosition();
		vecCharPosition.y *= m_fMapAspectRatio;
		vecCharPosition.y += targetCharacter.GetAnimation().GetBodyPos();
		clone.GetComponent<RALTENORDamageText>().StartDamageText(damageTextType, reflectResist, nDamage, m_GO_Players, vecCharPosition);
	}
	
	/// <summary>
	/// Like CreateDamageText, but the body height is passed separately. Only TAM items play the
	/// drop sound, and they play it on the target.
	/// </summary>
	public void CreateGetItem(LMHCharacter targetCharacter, RALTENORGetItem.eItemType itemType, uint uiItemNameID)
	{
		GameObject clone = Instantiate(m_InGameUI.m_GO_GetItem.gameObject) as GameObject;
		Vector3 vecCharPosition = targetCharacter.GetPosition();
		vecCharPosition.y *= m_fMapAspectRatio;
		float fBodyPos = targetCharacter.GetAnimation().GetBodyPos();
		clone.GetComponent<RALTENORGetItem>().StartGetItem(itemType, uiItemNameID, m_GO_Players, vecCharPosition, fBodyPos);
		if(itemType == RALTENORGetItem.eItemType.Tam){
			targetCharacter.PlayAudioClipSound(m_AudioClip_TamDrop);
		}
	}
	
	/// <summary>
	/// The first matching prefix wins, so a material name that begins with a shorter shared name
	/// must be tested before it. Materials that match none stay as they are.
	/// </summary>
	public void ResetCustomMaterial(SpriteRenderer sr)
	{
		if(sr == null) return;
		if(sr.material == null) return;
		
		// Instantiated renderers have instance copies of materials, and their names begin with the
		// shared material's name. Matching by prefix puts the shared one back.
		if(sr.material.name.StartsWith(PAPersistent.Instance.m_Material_AdditiveCutoffAlpha.name)){
			sr.material = PAPersistent.Instance.m_Material_AdditiveCutoffAlpha;
		} else if(sr.material.name.StartsWith(PAPersistent.Instance.m_Material_Additive.name)){
			sr.material = PAPersistent.Instance.m_Material_Additive;
		} else if(sr.material.name.StartsWith(PAPersistent.Instance.m_Material_Multiply.name)){
			sr.material = PAPersistent.Instance.m_Material_Multiply;
		} else if(sr.material.name.StartsWith(PAPersistent.Instance.m_Material_Screen.name)){
			sr.material = PAPersistent.Instance.m_Material_Screen;
		} else if(sr.material.name.StartsWith(PAPersistent.Instance.m_Material_Outline.name)){
			sr.material = PAPersistent.Instance.m_Material_Outline;
		} else if(sr.material.name.StartsWith(PAPersistent.Instance.m_Material_Premultiplied.name)){
			sr.material = PAPersistent.Instance.m_Material_Premultiplied;
		}
	}
	
	/// <summary>
	/// The clone goes under the template's parent at vecPos with identity rotation, and it is
	/// activated before its emitter starts.
	/// </summary>
	public void MakeNewEmitter(Vector3 vecPos)
	{
		GameObject clone = Instantiate(m_Emitter.gameObject) as GameObject;
		clone.transform.parent = m_Emitter.transform.parent;
		clone.transform.localPosition = vecPos;
		clone.transform.localScale = Vector3.one;
		clone.transform.localRotation = Quaternion.identity;
		clone.SetActive(true);
		foreach(SpriteRenderer sr in clone.GetComponentsInChildren<SpriteRenderer>()){
			ResetCustomMaterial(sr);
		}
		clone.GetComponent<RALTENOREmitter>().StartEmitter();
	}
	
	/// <summary>
	/// Places five firework emitters at random points within 200 units, stretched 1.5 times
	/// vertically into an ellipse up to 300 tall. Each starts with its index and a value of i times
	/// 0.25, from 0 to 1, and the sound plays once.
	/// </summary>
	public void MakeNewEmitter2()
	{
		GameObject clone;
		for (int i = 0; i < 5; i++) {
			Vector3 vecPos = UnityEngine.Random.insideUnitCircle * 200;
			vecPos.y *= 1.5f;
			clone = Instantiate(m_Emitter2.gameObject) as GameObject;
			clone.transform.parent = m_Emitter2.transform.parent;
			clone.transform.localPosition = vecPos;
			clone.transform.localScale = Vector3.one;
			clone.transform.localRotation = Quaternion.identity;
			clone.SetActive(true);
			foreach(SpriteRenderer sr in clone.gameObject.GetComponentsInChildren<SpriteRenderer>()){
				ResetCustomMaterial(sr);
			}
			clone.GetComponent<RALTENOREmitter2>().StartEmitter(i, i * 0.25f);
		}
		PASoundManager.Instance.PlayAuioClip(m_AudioClip_Firework);
	}
	
	#region level up
	/// <summary>
	/// Fills in the old and new level and MP, then after a 1-second delay fades the panel in over
	/// 0.1 s and bounces the root. The fireworks are scheduled for the same 1 s mark.
	/// </summary>
	public void ShowLevelUP(uint uiPrevGrade, uint uiPrevMP, uint uiGrade, uint uiMP)
	{
		m_UIPanel_LevelUP.gameObject.SetActive(true);
		
		m_UILabel_LevelUP_PrevLevel.text = "Lv " + uiPrevGrade;
		// MP is shown divided by 10000 with integer division. 25000 shows as 2.
		m_UILabel_LevelUP_PrevMP.text = (uiPrevMP / 10000).ToString();
		m_UILabel_LevelUP_NextLevel.text = "Lv " + uiGrade;
		m_UILabel_LevelUP_NextMP.text = (uiMP / 10000).ToString();
		
		
		m_GO_LevelUP.transform.localScale = Vector3.one;
		m_UIPanel_LevelUP.alpha = 0;
		
		// Alpha was zeroed just before, so the fade always starts from transparent.
		TweenAlpha ta = TweenAlpha.Begin(m_UIPanel_LevelUP.gameObject, 0.1f, 1);
		ta.delay = 1f;
		
		TweenScale tween = TweenScale.Begin(m_GO_LevelUP, 0.3f, new Vector3(1.05f, 1.05f, 1f));
		tween.method = UITweener.Method.EaseInOut;
		tween.delay = 1f;
		// Custom keys give an overshoot and bounce, and the curve ends back at 0.
		tween.animationCurve.MoveKey(1, new Keyframe(1f, 0f, 1f, 0f));
		tween.animationCurve.AddKey(new Keyframe(0.07f, (0.5f), 5.3f, 5.3f));
		tween.animationCurve.AddKey(new Keyframe(0.8f, (-0.1f), -0.8f, -0.8f));
		
		Invoke("OnMakeNewEmitterForLevelUp", 1.0f);
	}
	
	private void OnMakeNewEmitterForLevelUp()
	{
		MakeNewEmitter2();
	}
	
	public bool IsShowingLevelUP()
	{
		return m_UIPanel_LevelUP.gameObject.activeSelf;
	}
	
	/// <summary>
	/// Routes the back button through the close button, so closing takes the same path as a tap.
	/// </summary>
	public void OnBackButtonPressedForLevelUpScene()
	{
		// 뒤로가기 - 팝업 닫기
		m_ButtonMessage_CloseLevelUP.OnClick();
	}
	
	/// <summary>
	/// Fades out at once over 0.1 s, and the one-shot finish handler then deactivates the panel,
	/// which makes IsShowingLevelUP false.
	/// </summary>
	private void OnCloseLevelUp(GameObject sender)
	{
		// 팝업 닫기
		TweenAlpha ta = TweenAlpha.Begin(m_UIPanel_LevelUP.gameObject, 0.1f, 0);
		ta.delay = 0;
		EventDelegate.Add(ta.onFinished, () => m_UIPanel_LevelUP.gameObject.SetActive(false), true);
	}
	#endregion level up

	#region game stage change toast message
	/// <summary>
	/// Shows the message at height fY, 100 by default, and replays the alpha tween from the start
	/// with the given duration and delay. A new call restarts one already showing.
	/// </summary>
	public void ShowToastMessage(string strMsg, float fY = 100.0f, float fTime = 1.0f, float fDelay = 0.2f)
	{
		m_GO_ToastMessage.SetActive(true);
		m_GO_ToastMessage.transform.localPosition = new Vector3(0, fY, 0);
		m_UILabel_ToastMessage.text = strMsg;
		m_TweenAlpha_ToastMessage.ResetToBeginning();
		m_TweenAlpha_ToastMessage.duration = fTime;
		m_TweenAlpha_ToastMessage.delay = fDelay;
		m_TweenAlpha_ToastMessage.PlayForward();
	}
	
	/// <summary>
	/// Hides the toast at once whatever the tween's progress. ChangeGameMode calls it on every
	/// switch.
	/// </summary>
	public void OnCompleteToastMessage()
	{
		m_GO_ToastMessage.SetActive(false);
	}
	
	public bool IsShowingToastMessage()
	{
		return m_GO_ToastMessage.activeSelf;
	}
	
	#endregion game stage change toast message
	

    /// <summary>
    /// Pairs a character with its distance from the skill point for sorting in
    /// FindSkillAttackedChracterList.
    /// </summary>
    private class cCharacterAndDist {
        public LMHCharacter m_Character;
        public float m_fDist;
    }

    /// <summary>
    /// A press runs None, Down, Pressing while held, Up, then None. Down and Up each reach the
    /// character for exactly one frame.
    /// </summary>
    public enum eTouchState {
        None,
        Down,
        Pressing,
        Up
    }

    /// <summary>
    /// The five player slots in formation order, and an index here matches the account's character
    /// index.
    /// </summary>
    private List<LMHCharacter> m_PlayerList = new List<LMHCharacter>();

    /// <summary>
    /// Enemies alive in the current battle. Load callbacks add to it and DestroyCharacter removes
    /// from it.
    /// </summary>
    private List<LMHCharacter> m_EnemyList = new List<LMHCharacter>();

    /// <summary>
    /// Players, enemies and map background objects. LateUpdate sorts it each frame and the search
    /// methods scan it, so anything not in it is neither drawn in order nor found.
    /// </summary>
    private List<ILMHSpriteSort> m_SortList = new List<ILMHSpriteSort>();

    /// <summary>
    /// Exposes the live sort list, not a copy.
    /// </summary>
    public List<ILMHSpriteSort> SpriteSortList {
        get { return m_SortList; }
    }
}
