/*
 * Holds the game's UI panels, loaded as an additive sub-scene, and shows the one that matches the
 * current game mode. Start either loads the game scene, when this scene runs alone, or hands over
 * to LMHSceneGame, which then calls InitializeSubUI. InitializeSubUI moves the UI under the game
 * scene's holder, fills empty panel references from the game scene, builds the mode-to-panel
 * dictionary and hides everything. ChangeGameMode and OnBackButtonPressed go through that
 * dictionary. The inventory and character status panels are shared between modes and are opened
 * and closed on their own, with the inventory placed according to the mode.
 */
using UnityEngine;
using System.Collections.Generic;

//-------------------------------
// 게임 UI ( Battle, 인벤토리 등 )
//-------------------------------
public class LMHSubSceneGameUI : MonoBehaviour
{
  /// <summary>
  /// Set in Awake; LMHSceneGame checks it for null to decide whether it still has to load this
  /// sub-scene.
  /// </summary>
  public static LMHSubSceneGameUI Instance = null;      // singleton instance
  
  public GameObject m_GO_SubUI;
  public LMHGameUI_Login m_Login;
  public LMHGameUI_Option m_Option;
  public LMHGameUI_Account m_Account;
  public LMHGameUI_TamGame m_TamGame;
  public LMHGameUI_LuckyPaper m_LuckyPaper;
  public LMHGameUI_BossModeReady m_BossModeReady;
  public LMHGameUI_SkillBook m_SkillBook;
  public LMHGameUI_Blacksmith m_Blacksmith;
  public LMHGameUI_NewSkillBook m_NewSkillBook;
  public LMHGameUI_NewBlacksmith m_NewBlacksmith;
  public LMHGameUI_Tutorial m_Tutorial;

  // 공용 
  public LMHGameUI_Inventory m_Inventory;
  public LMHGameUI_CharacterStatus m_CharacterStatus;

  /// <summary>
  /// Moved by OpenInventory and UpdateInventoryPosition; its first child is looked up for
  /// LMHGameUI_Inventory, with a null check before each use.
  /// </summary>
  public UIPanel m_Panel_Inventory;

  void Awake()
  {
    Instance = this;
  }
  
  void Start()
  {
    if( LMHSceneGame.Instance == null )   // 테스트 환경인 경우 GameScene을 Additive로 로드한다.
    {
      PAPersistent.PALoadLevelAdditive(PAPersistent.eGameSceneType.v2Scene100_Game);
    }
    else
    {
      LMHSceneGame.Instance.OnLoadedSubSceneGameUI();
    }
  }

  public void InitializeSubUI()
  {
    // The sub-scene's root is found before m_GO_SubUI moves under the game scene's holder and
    // destroyed afterwards; scale is reset because reparenting keeps world scale.
    GameObject goHolder = NGUITools.GetRoot(m_GO_SubUI);
    m_GO_SubUI.transform.parent = LMHSceneGame.Instance.m_GO_SubUI.transform;
    m_GO_SubUI.transform.localScale = Vector3.one;
    GameObject.Destroy(goHolder);

    if (m_Login == null)
      m_Login = LMHSceneGame.Instance.m_Login;

    if (m_Option == null)
      m_Option = LMHSceneGame.Instance.m_Option;

    if (m_Account == null)
      m_Account = LMHSceneGame.Instance.m_Account;

    if (m_TamGame == null)
      m_TamGame = LMHSceneGame.Instance.m_TamGame;

    if (m_LuckyPaper == null)
      m_LuckyPaper = LMHSceneGame.Instance.m_LuckyPaper;
    
    if (m_BossModeReady == null)
      m_BossModeReady = LMHSceneGame.Instance.m_BossModeReady;

    if (m_SkillBook == null)
      m_SkillBook = LMHSceneGame.Instance.m_SkillBook;

    if (m_NewSkillBook == null)
      m_NewSkillBook = LMHSceneGame.Instance.m_NewSkillBook;

    if (m_Blacksmith == null)
      m_Blacksmith = LMHSceneGame.Instance.m_Blacksmith;

    if (m_NewBlacksmith == null)
      m_NewBlacksmith = LMHSceneGame.Instance.m_NewBlacksmith;

    if (m_Tutorial == null)
      m_Tutorial = LMHSceneGame.Instance.m_Tutorial;

    // Rebuilt on each call, with each mode added once, since Add throws on a duplicate key. Battle
    // modes and None get no entry.
    m_dictSubUI = new Dictionary<LMHSceneGame.eGameMode, cDataSubUI>();
    m_dictSubUI.Add(LMHSceneGame.eGameMode.Login, new cDataSubUI(m_Login));
    m_dictSubUI.Add(LMHSceneGame.eGameMode.Option, new cDataSubUI(m_Option));
    m_dictSubUI.Add(LMHSceneGame.eGameMode.Account, new cDataSubUI(m_Account));
    m_dictSubUI.Add(LMHSceneGame.eGameMode.TamGame, new cDataSubUI(m_TamGame));
    m_dictSubUI.Add(LMHSceneGame.eGameMode.LuckyPaper, new cDataSubUI(m_LuckyPaper));
    m_dictSubUI.Add(LMHSceneGame.eGameMode.BossModeReady, new cDataSubUI(m_BossModeReady));
    m_dictSubUI.Add(LMHSceneGame.eGameMode.SkillBook, new cDataSubUI(m_SkillBook));
    m_dictSubUI.Add(LMHSceneGame.eGameMode.NewSkillBook, new cDataSubUI(m_NewSkillBook));
    m_dictSubUI.Add(LMHSceneGame.eGameMode.Blacksmith, new cDataSubUI(m_Blacksmith));
    m_dictSubUI.Add(LMHSceneGame.eGameMode.NewBlacksmith, new cDataSubUI(m_NewBlacksmith));
    m_dictSubUI.Add(LMHSceneGame.eGameMode.Tutorial, new cDataSubUI(m_Tutorial));

    hideAllUI();
  }

  /// <summary>
  /// Pairs a mode's game UI with the UIPanel that NGUITools.FindInParents finds from its transform;
  /// the panel's GameObject is what gets turned on or off.
  /// </summary>
  class cDataSubUI
  {
    public LMHGameUI m_GameUI;
    public UIPanel m_UIPanel;

    public cDataSubUI(LMHGameUI gameUI)
    {
      m_GameUI = gameUI;
      m_UIPanel = NGUITools.FindInParents<UIPanel>(gameUI.transform);
    }
  }
  
  /// <summary>
  /// Hides the two shared panels and every mode panel, so nothing shows until ChangeGameMode
  /// activates one.
  /// </summary>
  void hideAllUI()
  {
    setActiveMultiUsingUI(m_Inventory, false);
    setActiveMultiUsingUI(m_CharacterStatus, false);
    
    foreach (KeyValuePair<LMHSceneGame.eGameMode, cDataSubUI> data in m_dictSubUI)
    {
      data.Value.m_UIPanel.gameObject.SetActive(false);
    }
  }
  
  /// <summary>
  /// Filled only by InitializeSubUI, so hideAllUI, ChangeGameMode and OnBackButtonPressed need that
  /// call first.
  /// </summary>
  Dictionary<LMHSceneGame.eGameMode, cDataSubUI> m_dictSubUI;
  
  /// <summary>
  /// The previous panel is told to stop, with the target mode, before any panel is switched. Then
  /// every panel is deactivated except the new one, which is activated before its start calls. For
  /// Option to Battle_Normal, Option stops and all panels are hidden, and no start runs because
  /// Battle_Normal has no entry.
  /// </summary>
  public void ChangeGameMode(LMHSceneGame.eGameMode newGameMode, LMHSceneGame.eGameMode prevGameMode)
  {
    if (m_dictSubUI.ContainsKey(prevGameMode))
    {
      m_dictSubUI[prevGameMode].m_GameUI.StopLMHGameUI();
      m_dictSubUI[prevGameMode].m_GameUI.StopLMHGameUI_Next(newGameMode);
    }
    foreach (KeyValuePair<LMHSceneGame.eGameMode, cDataSubUI> data in m_dictSubUI)
    {
      if (data.Key == newGameMode)
      {
        data.Value.m_UIPanel.gameObject.SetActive(true);

        data.Value.m_GameUI.StartLMHGameUI();
        data.Value.m_GameUI.StartLMHGameUI_Prev(prevGameMode);
      }
      else
      {
        data.Value.m_UIPanel.gameObject.SetActive(false);
      }
    }
  }

  /// <summary>
  /// Returns false when the mode has no panel here, for example None.
  /// </summary>
  public bool OnBackButtonPressed(LMHSceneGame.eGameMode currentGameMode)
  {
    if (m_dictSubUI.ContainsKey(currentGameMode))
    {
      return m_dictSubUI[currentGameMode].m_GameUI.OnBackButtonPressed();
    }
    return false;
  }

  /// <summary>
  /// Only Battle_Normal and BossModeReady react to the index; other modes ignore it.
  /// </summary>
  public void ChangeCurrentPlayer( int nIdx )
  {
    switch( LMHSceneGame.Instance.CurrentGameMode )
    {
    case LMHSceneGame.eGameMode.Battle_Normal:
      LMHBattle.Instance.ChangeCurrentPlayer( nIdx );
      break;

    case LMHSceneGame.eGameMode.BossModeReady:
      m_BossModeReady.OnChangeCurrentPlayer();
      break;
    }
  }

  /// <summary>
  /// Does nothing when no UIPanel is found above ui.
  /// </summary>
  void setActiveMultiUsingUI(LMHGameUI ui, bool bActive)
  {
    UIPanel panel = NGUITools.FindInParents<UIPanel>(ui.transform);
    if (panel != null) panel.gameObject.SetActive(bActive);
  }
  
  public void ToggleCharacterStatus()
  {
    if (m_CharacterStatus.IsOpened == true)
    {
      CloseCharacterStatus();
    }
    else
    {
      OpenCharacterStatus();
    }
  }
  /// <summary>
  /// Activation comes before StartLMHGameUI here, while CloseCharacterStatus stops before
  /// deactivating, in mirror order.
  /// </summary>
  public void OpenCharacterStatus()
  {
    setActiveMultiUsingUI(m_CharacterStatus, true);
    m_CharacterStatus.StartLMHGameUI();
  }
  public void CloseCharacterStatus()
  {
    m_CharacterStatus.StopLMHGameUI();
    setActiveMultiUsingUI(m_CharacterStatus, false);
  }
  public void SetVisibleInstantlyStatus(bool bVisible)
  {
    m_CharacterStatus.SetVisibleInstantly( bVisible );
  }
  
  /// <summary>
  /// Returns without opening when there is no game scene or the mode is None. Blacksmith uses y 0
  /// with normal clipping. NewBlacksmith uses y 310 with list clipping in ItemList and y 0 with
  /// normal clipping otherwise. BossModeReady uses normal mode, height 5 and y 140. Other modes
  /// keep the last position.
  /// </summary>
  public void OpenInventory()
  {
    if (LMHSceneGame.Instance == null)
      return;

    switch (LMHSceneGame.Instance.CurrentGameMode)
    {
      case LMHSceneGame.eGameMode.None:
        {
          return;
        }

      case LMHSceneGame.eGameMode.Blacksmith:
        {
          m_Panel_Inventory.transform.localPosition = new Vector3(0f, 0f, 0f);
          if (m_Panel_Inventory.transform.GetChild(0).GetComponent<LMHGameUI_Inventory>() != null)
          {
            m_Panel_Inventory.transform.GetChild(0).GetComponent<LMHGameUI_Inventory>().SetClipping_NormalView();
          }
        }
        break;

      case LMHSceneGame.eGameMode.NewBlacksmith:
        {
          if (m_NewBlacksmith.CurrentState == LMHGameUI_NewBlacksmith.eBlacksmithMode.ItemList)
          {
            m_Panel_Inventory.transform.localPosition = new Vector3(0f, 310f, 0f);
            if (m_Panel_Inventory.transform.GetChild(0).GetComponent<LMHGameUI_Inventory>() != null)
            {
              m_Panel_Inventory.transform.GetChild(0).GetComponent<LMHGameUI_Inventory>().SetClipping_ListView();
            }
          }
          else
          {
            m_Panel_Inventory.transform.localPosition = new Vector3(0f, 0f, 0f);
            if (m_Panel_Inventory.transform.GetChild(0).GetComponent<LMHGameUI_Inventory>() != null)
            {
              m_Panel_Inventory.transform.GetChild(0).GetComponent<LMHGameUI_Inventory>().SetClipping_NormalView();
            }
          }
        }
        break;

      case LMHSceneGame.eGameMode.BossModeReady:
      {
        if (m_Panel_Inventory.transform.GetChild(0).GetComponent<LMHGameUI_Inventory>() != null)
        {
          m_Panel_Inventory.transform.GetChild(0).GetComponent<LMHGameUI_Inventory>().ChangeInventory_NormalMode();
          m_Panel_Inventory.transform.GetChild(0).GetComponent<LMHGameUI_Inventory>().ChangeInventoryHeight(5);
        }

        m_Panel_Inventory.transform.localPosition = new Vector3(0f, 140f, 0f);
      }
      break;
    }

    setActiveMultiUsingUI(m_Inventory, true);
    m_Inventory.StartLMHGameUI();
  }

  /// <summary>
  /// Sets only the vertical offset; x and z are forced to 0.
  /// </summary>
  public void UpdateInventoryPosition(float height)
  {
      m_Panel_Inventory.transform.localPosition =  new Vector3(0, height, 0);
  }
  public void CloseInventory()
  {
    m_Inventory.StopLMHGameUI();
    setActiveMultiUsingUI(m_Inventory, false);
  }

  /// <summary>
  /// Shows or hides the inventory panel without the StartLMHGameUI and StopLMHGameUI calls that
  /// Open and Close make.
  /// </summary>
  public void SetActiveInventory(bool bActive)
  {
    setActiveMultiUsingUI(m_Inventory, bActive);
  }

  /// <summary>
  /// Only Blacksmith and BossModeReady receive item details; every other mode ignores the id.
  /// </summary>
  public void SetItemDetailInfo(ulong itemId)
  {
    switch (LMHSceneGame.Instance.CurrentGameMode)
    {
      case LMHSceneGame.eGameMode.Blacksmith:
        m_Blacksmith.SetItemDetailInfo(itemId);
        break;

      case LMHSceneGame.eGameMode.BossModeReady:
        m_BossModeReady.SetItemDetailInfo(itemId);
        break;
    }
  }

  public void SetItemTotalCount(int nCount)
  {
    if (LMHSceneGame.Instance.CurrentGameMode == LMHSceneGame.eGameMode.Blacksmith)
    {
      m_Blacksmith.SetItemTotalCount(nCount);
    }
    else if (LMHSceneGame.Instance.CurrentGameMode == LMHSceneGame.eGameMode.NewBlacksmith)
    {
      m_NewBlacksmith.SetItemTotalCount(nCount);
    }
  }

  /// <summary>
  /// Reads the older Blacksmith panel whatever the current mode is.
  /// </summary>
  public LMHGameUI_Blacksmith.eSmithMode GetInventorySmithMode()
  {
    return m_Blacksmith.CurSmithMode;
  }

  public void SetMaterialItems(List<LMHInvenUI.MatItemInfo> matItemInfoList)
  {
    m_Blacksmith.SetMateiralItems(matItemInfoList);
  }

  public void FinishEnchantMode()
  {
    m_Blacksmith.FinishEnchantMode();
  }

  /// <summary>
  /// Forwards the settings loaded at the user-setting step of LMHSceneGame's request chain to the
  /// boss-ready panel.
  /// </summary>
  public void OnLoadUserSettingComplete(arca.UserSetting userSetting)
  {
    m_BossModeReady.OnLoadUserSettingComplete(userSetting);
  }
}
