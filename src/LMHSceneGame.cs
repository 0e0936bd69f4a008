/*
 * Runs the game scene's startup, its first network loading and every switch between game modes.
 * PAInitializeScene loads the UI sub-scene additively, or calls OnLoadedSubSceneGameUI at once if
 * it is already loaded, and that call sets up the sub UI and starts the battle. When the battle
 * reports back through OnBattleStartCompleted, the scene either shows Login or checks the stored
 * account with the server. A passed check leads to a chain of requests in which each callback
 * stores its data and sends the next request, ending in the delegate kept in
 * m_OnCompleteBattleNetworkInit. Mode changes fade out, shift next into current and current into
 * previous, then tell both LMHSubSceneGameUI and LMHBattle.
 */
using UnityEngine;
using System.Collections.Generic;

//-------------------------------
// 게임 메인( Game Scene )
//-------------------------------
public class LMHSceneGame : PAScene
{
  /// <summary>
  /// Set in Awake and cleared in PADestroyAllResources; LMHSubSceneGameUI.Start checks it for null
  /// to decide whether it must load this scene itself.
  /// </summary>
  public static LMHSceneGame Instance = null;    // singleton instance

  /// <summary>
  /// These panel references are fallbacks: LMHSubSceneGameUI.InitializeSubUI copies each one whose
  /// counterpart is empty on its own side.
  /// </summary>
  public GameObject m_GO_SubUI;
  public LMHGameUI_Login m_Login;
  public LMHGameUI_Option m_Option;
  public LMHGameUI_Account m_Account;
  public LMHGameUI_TamGame m_TamGame;
  public LMHGameUI_LuckyPaper m_LuckyPaper;
  public LMHGameUI_BossModeReady m_BossModeReady;
  public LMHGameUI_SkillBook m_SkillBook;
  public LMHGameUI_NewSkillBook m_NewSkillBook;
  public LMHGameUI_Blacksmith m_Blacksmith;
  public LMHGameUI_NewBlacksmith m_NewBlacksmith;
  public LMHGameUI_Tutorial m_Tutorial;
  public LMHWebView m_WebView;

  /// <summary>
  /// Changes only in OnCompleteFadeOut and stays None until the first mode change, so
  /// ChangeGameMode skips the fade out exactly once.
  /// </summary>
  eGameMode m_CurrentGameMode = eGameMode.None;
  public eGameMode CurrentGameMode
  {
    get { return m_CurrentGameMode; }
  }
  /// <summary>
  /// Holds the target between the start of a fade out and OnCompleteFadeOut, which resets it to
  /// None after applying it.
  /// </summary>
  eGameMode m_NextGameMode = eGameMode.None;
  /// <summary>
  /// Stays None after the first applied change, which is how OnCompleteBattleChangeGameMode tells
  /// the first change from later ones.
  /// </summary>
  eGameMode m_PrevGameMode = eGameMode.None;
  public eGameMode PrevGameMode
  {
    get { return m_PrevGameMode; }
  }

  void Awake()
  {
    Instance = this;
  }

  public override void PAInitializeScene()
  {
    // Once loaded, the sub-scene's Start calls OnLoadedSubSceneGameUI itself, so both branches end
    // in the same call.
    if( LMHSubSceneGameUI.Instance == null )
    {
      PAPersistent.PALoadLevelAdditive_byString("v2Scene110_GameUI");
    }
    else
    {
      OnLoadedSubSceneGameUI();
    }
  }

  public void OnLoadedSubSceneGameUI()
  {
    LMHSubSceneGameUI.Instance.InitializeSubUI();

    LMHBattle.Instance.BattleStart();
  }

  public void OnBattleStartCompleted()
  {
    if( PASoundManager.Instance != null )
      PASoundManager.Instance.StartBGM();

    // The null check after this call decides between the Login screen and a server check of the
    // stored account.
    PAGameDataManager.instance.MakeSureHaveCurrentAccount();
    if( PAGameDataManager.instance.GetCurrentAccount() == null )
    {
      ChangeGameMode(eGameMode.Login);

      if( PASoundManager.Instance != null )
        PASoundManager.Instance.FastDucking();
    }
    else
    {
        PANetwork.Instance.DoLoginCheck(-1, OnLoginCheckFinished);
    }
  }

  public override void PACloseScene()
  {
    BaseFinishCloseScene();
  }

  public override void PADestroyAllResources()
  {
    Instance = null;
  }

  protected override void PATick()
  {
  }

  void OnComplete_ProcessBattleNetworkInit()
  {
    ChangeGameMode(eGameMode.Battle_Normal);
  }

  /// <summary>
  /// Type of the delegate that ProcessBattleNetworkInit stores and OnCheckGCMComoplete calls once
  /// the whole request chain has finished.
  /// </summary>
  public delegate void OnCompleteBattleNetworkInit();
  void OnComplete_MobSdk_Login()
  {
    ProcessBattleNetworkInit(OnComplete_ProcessBattleNetworkInit);
  }
  /// <summary>
  /// Code 0 goes on to the SDK login and then to ProcessBattleNetworkInit. Any other code deletes
  /// the current account and shows LoginFail with the code. If accounts remain, a current account
  /// is set again and checked through this same callback, so checks repeat until one passes or none
  /// are left, which shows Login.
  /// </summary>
  void OnLoginCheckFinished(int nResultCode, string strErrorNo)
  {
    Debug.Log("LMHSceneGame.OnLoginCheckFinished(" + nResultCode.ToString() + ")" );
    if( nResultCode == 0 )
    {
      PANetwork.Instance.GetModSdkNetwork().ProcessLogin(OnComplete_MobSdk_Login);
    }
    else
    {
      PAGameDataManager.instance.DeleteCurrentAccount();
      PALocalSettings.instance.OnLoginDatasChanged();

      // A null or empty error number gives "(5)" for code 5; otherwise it is appended, so code 5
      // with "E1" gives "(5:E1)".
      if( strErrorNo == null || strErrorNo.Length <= 0 )
        PAGlobalUI.Instance.NetworkError(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "LoginFail") + "(" + nResultCode.ToString() + ")");
      else
        PAGlobalUI.Instance.NetworkError(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "LoginFail") + "(" + nResultCode.ToString() + ":" + strErrorNo + ")");

      if( PAGameDataManager.instance.GetAccountCount() > 0 )
      {

        Debug.Log( "LMHSceneGame DoLoginCheck" );
        Debug.Log( "PAGameDataManager.instance.GetAccountCount() = " + PAGameDataManager.instance.GetAccountCount().ToString() );
        Debug.Log( "PAGameDataManager.instance.GetCurrentAccountIdx() = " + PAGameDataManager.instance.GetCurrentAccountIdx().ToString() );

        PAGameDataManager.instance.MakeSureHaveCurrentAccount();
        PANetwork.Instance.DoLoginCheck(-1, OnLoginCheckFinished);
      }
      else
      {
        ChangeGameMode(eGameMode.Login);
      }
    }
  }

  public OnCompleteBattleNetworkInit m_OnCompleteBattleNetworkInit = null;
  /// <summary>
  /// Order of the chain: character list, hunting info, Tam, account inventory, skill list, user
  /// setting, GCM check. A second call before the chain ends replaces the stored delegate, so only
  /// the latest one runs.
  /// </summary>
  public void ProcessBattleNetworkInit(OnCompleteBattleNetworkInit completeDelegate)
  {
    m_OnCompleteBattleNetworkInit = completeDelegate;
    PANetwork.Instance.DoRequestCharacterList(OnCharacterListComplete);
  }
  void OnShopGoodsListComplete()
  {
    PANetwork.Instance.DoRequestCharacterList(OnCharacterListComplete);
  }
  void OnCharacterListComplete(List<arca.ArcaCharacter> listCharacter, arca.ArcaAccountGrade accountGrade, ulong ulCrystal)
  {
    PAGameDataManager.instance.GetCurrentAccount().SetAccountGrade(accountGrade);
    PAGameDataManager.instance.GetCurrentAccount().SetAccountCrystal(ulCrystal);
    PAGameDataManager.instance.GetCurrentAccount().InitCharacters( listCharacter );

    PANetwork.Instance.DoRequestHuntingInfo(OnHuntingInfoComplete);
  }

  void OnHuntingInfoComplete(arca.ARCACLIENT_HUNTING_INFO_ACK_PACKET huntingInfoAck)
  {
    Debug.Log( "OnHuntingInfoComplete()  huntingInfoAck.hunting_info_list.Count = " + huntingInfoAck.hunting_info_list.Count.ToString() );

    PAGameDataManager.instance.ResetServerTime( huntingInfoAck.server_time );
    PAGameDataManager.instance.SetHuntingInfos(huntingInfoAck.hunting_info_list, true);

    PANetwork.Instance.DoRequestTamInfo(OnTamInfoComplete);
  }
  void OnTamInfoComplete(ulong uiTam)
  {
      Debug.LogWarning("OnTamInfoComplete. Tam = " + uiTam.ToString());

    // Tam is stored only when an account exists, but the chain continues to the inventory request
    // either way.
    if( PAGameDataManager.instance.GetCurrentAccount() != null )
    {

      PAGameDataManager.instance.GetCurrentAccount().SetTam(uiTam);

      LMHBattle.Instance.m_BattleUI_Normal.SetTotalTam();
    }

    DoRequestAccountInventory();
  }

  void DoRequestAccountInventory()
  {
    PANetwork.Instance.GetInventoryNetwork().DoRequestAccountInventory(OnCharacterInventoryComplete);      
  }
  void OnCharacterInventoryComplete(arca.ARCACLIENT_ACCOUNT_INVENTORY_ACK_PACKET ackPacket)
  {
    // A null inventory leaves the account's earlier inventory as it was, yet the battle still
    // rebuilds character data from the account.
    if( ackPacket.inventory != null )
    {
      PAGameDataManager.instance.GetCurrentAccount().SetInventoryInfo( ackPacket.inventory );
    }

    LMHBattle.Instance.m_BattleUI_Normal.MakeCharacterDatasFromAccount();

    DoRequestAccountSkill();
  }

  void DoRequestAccountSkill()
  {
      PANetwork.Instance.GetSkillNetwork().DoRequestAccountSkillList(OnAccountSkillComplete);
  }
  void OnAccountSkillComplete(arca.ARCACLIENT_ACCOUNT_SKILL_LIST_ACK_PACKET ackPacket)
  {
      PAGameDataManager.instance.GetCurrentAccount().SetSkillInfoList(ackPacket.skill_info);
    
    DoRequestLoadUserSetting();
  }

  void DoRequestLoadUserSetting()
  {
    PANetwork.Instance.GetUserSettingNetwork().DoRequestLoadUserSetting(OnLoadUserSettingComplete);
  }
  void OnLoadUserSettingComplete(arca.UserSetting userSetting)
  {
    PAGameDataManager.instance.GetCurrentAccount().OnSkillSlotLoaded( userSetting.skill_set_list );
    LMHSubSceneGameUI.Instance.OnLoadUserSettingComplete(userSetting);

    // The Specified flags say whether the server sent a value: a missing auto-attack flag changes
    // nothing, and a missing boss stage falls back to stage 1.
    if( userSetting.is_auto_attackSpecified == true )
    {
      LMHBattle.Instance.m_BattleUI_Boss.OnAutoModeUserSettingLoaded( userSetting.is_auto_attack );
    }

    if( userSetting.latest_boss_stage_idSpecified == true )
    {
      LMHBattle.Instance.m_BattleUI_Boss.ChangeLatestBossStageUserSetting(userSetting.latest_boss_stage_id);
    }
    else
    {
      LMHBattle.Instance.m_BattleUI_Boss.ChangeLatestBossStageUserSetting(1);
    }

    CheckAccountGCM();
  }
  
  void CheckAccountGCM()
  {
    PAGCM.Instance.CheckAccountGCM(OnCheckGCMComoplete);
  }
  
  void OnCheckGCMComoplete()
  {
    // Cleared before the call, so a new ProcessBattleNetworkInit started inside func keeps its own
    // delegate and the old one cannot run twice.
    if( m_OnCompleteBattleNetworkInit != null )
    {
      OnCompleteBattleNetworkInit func = m_OnCompleteBattleNetworkInit;
      m_OnCompleteBattleNetworkInit = null;

      func();
    }
  }
  
  /// <summary>
  /// The first request for Battle_Normal before the tutorial is finished becomes Tutorial, and the
  /// tutorial is marked finished at once, so this redirect happens only once.
  /// </summary>
  public void ChangeGameMode(eGameMode newGameMode)
  {
    if (newGameMode == eGameMode.Battle_Normal && !PALocalSettings.instance.Tutorial_Finished)
    {
      newGameMode = eGameMode.Tutorial;
      PALocalSettings.instance.SetTutorialFinished();
    }
    m_NextGameMode = newGameMode;

    if( m_CurrentGameMode == eGameMode.None )
      OnCompleteFadeOut();
    else
      PAGlobalUI.Instance.FadeOut(OnCompleteFadeOut, false);
  }
  
  /// <summary>
  /// The sub UI receives both modes so it can stop the previous mode's panel before starting the
  /// new one.
  /// </summary>
  public void OnCompleteFadeOut()
  {
    m_PrevGameMode = m_CurrentGameMode;
    m_CurrentGameMode = m_NextGameMode;
    m_NextGameMode = eGameMode.None;

    LMHSubSceneGameUI.Instance.ChangeGameMode( m_CurrentGameMode, m_PrevGameMode );
    LMHBattle.Instance.ChangeGameMode( m_CurrentGameMode);
  }

  /// <summary>
  /// Ends a mode change: the first change completes scene initialisation instead of fading in,
  /// since no fade out came before it.
  /// </summary>
  public void OnCompleteBattleChangeGameMode()
  {
    if( m_PrevGameMode == eGameMode.None ) // 처음 한번만 실행됨
    {
      BaseFinishInitialize();
    }
    else
    {
      PAGlobalUI.Instance.FadeIn(null);
    }
  }
  
  /// <summary>
  /// Checks handlers in priority order: web view, level-up screen, the battle UI of the current
  /// battle mode, then the sub UI panel. It returns true when the press was handled.
  /// </summary>
  public bool OnBackButtonPressed()
  {
      if (m_WebView.IsShowing())
      {
          m_WebView.OnBackButtonPressed();
          return true;
      }

      if( LMHBattle.Instance.IsShowingLevelUP() == true )
      {
          LMHBattle.Instance.OnBackButtonPressedForLevelUpScene();
          return true;
      }
      else if( m_CurrentGameMode == eGameMode.Battle_Normal )
      {
        return LMHBattle.Instance.m_BattleUI_Normal.OnBackButtonPressed();
      }
      else if (m_CurrentGameMode == eGameMode.Battle_Boss)
      {
        return LMHBattle.Instance.m_BattleUI_Boss.OnBackButtonPressed();
      }

      return LMHSubSceneGameUI.Instance.OnBackButtonPressed(m_CurrentGameMode);
  }

  /// <summary>
  /// On an account switch, the mode panels are hidden, the full request chain runs again, and the
  /// game then goes straight to Battle_Normal.
  /// </summary>
  public void AccountChanged()
  {
    PAGlobalUI.Instance.FadeOut(OnCompleteFadeOut_AccountChanged, true);
  }

  void OnCompleteFadeOut_AccountChanged()
  {
    LMHSubSceneGameUI.Instance.ChangeGameMode( eGameMode.None, m_CurrentGameMode );

    ProcessBattleNetworkInit(OnComplete_AccountChangedProcessBattleNetworkInit);
  }

  void OnComplete_AccountChangedProcessBattleNetworkInit()
  {
    // Set directly instead of through ChangeGameMode, so there is no tutorial redirect and no
    // second fade out; m_CurrentGameMode is unchanged since the switch, so it becomes the previous
    // mode.
    m_NextGameMode = eGameMode.Battle_Normal;

    LMHBattle.Instance.DestroyAllEnemies();

    OnCompleteFadeOut();
  }

  /// <summary>
  /// Keys for LMHSubSceneGameUI's panel dictionary; None, Battle_Normal and Battle_Boss have no
  /// panel there, so switching to them hides every mode panel.
  /// </summary>
  public enum eGameMode
  {
    None,  
    Login,
    Battle_Normal,
    Option,
    Tutorial,
    Account,
    TamGame,
    LuckyPaper,
    BossModeReady,
    Battle_Boss,
    SkillBook,
    Blacksmith,
    NewBlacksmith,
    NewSkillBook
  }
}
