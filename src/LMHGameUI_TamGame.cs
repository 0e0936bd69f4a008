/*
 * Runs a ball-draw minigame in which the player bets mana for a number of draws. A pile of physics
 * balls is kept inside a ring, and each draw drops an animated ball onto a slot. StartLMHGameUI
 * builds the balls and drop slots once and puts the state machine in Ready. The Start button moves
 * to WaitServer, which sends the bet; the server reply either returns to Ready on failure or
 * stores the result and moves to Playing. Update then shakes the pile and drops one ball per
 * result entry, and moves to Result once every drop animation has settled. Update and LateUpdate
 * both check the shared m_State, and StopLMHGameUI stops all per-frame work by setting it to None.
 */
using UnityEngine;

public class LMHGameUI_TamGame : LMHGameUI
{
    public LMUIButtonScale  m_LMUIButtonScale_BackButton;

    public LMUIButtonImage  m_LMUIButtonImage_ResultOk;

    public GameObject       m_GO_Tip;
    public LMUIButtonMessage m_LMUIButtonMessage_CloseTip;

    public GameObject   m_GO_Balls;
    public GameObject   m_GO_Ball_TAM;       // Template of TAM Ball
    public GameObject   m_GO_Ball_EXP;       // Template of Exp Ball
    public GameObject   m_GO_Ball_ITEM;      // Template of ITEM Ball

    /// <summary>
    /// Per-slot UI for one account character. setCharacters and setMP index this array in step with
    /// the account's character list, and setMP writes at most five entries.
    /// </summary>
    [System.Serializable]
    public class cCharacter
    {
        public LMUIButtonImage  m_CharacterSelectButton;
        public UISprite         m_UISprite_Character;
        public UISprite         m_UISprite_Selected;

        public GameObject       m_GO_MP;
        public UISprite         m_UISprite_GaugeMP;
        public UILabel          m_UILabel_MP;
    }

    public cCharacter[] m_Characters;

    /// <summary>
    /// Pixel widths of the MP gauge at zero and at full mana. setMP interpolates linearly between
    /// them.
    /// </summary>
    public int          m_nGaugeMP_MinWidth;
    public int          m_nGaugeMP_MaxWidth;

    public UILabel      m_UILabel_GameCount;
    public UILabel      m_UILabel_GameCountMana;

    public LMUIButtonImage m_ButtonImage_Start;

    public UITweener    m_Tween_Dragon;

    public GameObject   m_GO_Collider;


    public GameObject   m_GO_DropBallStartPosition;
    public GameObject[] m_GO_DropBalls;

    public GameObject   m_GO_Popup_Result;

    
    public AudioClip    m_AudioClip_TamAmb;
    public AudioClip    m_AudioClip_TamShake;
    public AudioClip    m_AudioClip_TamSuccess;
    public AudioClip    m_AudioClip_DoorOpen;
    public AudioClip    m_AudioClip_BallDrop;

    /// <summary>
    /// Rigidbodies of every ball under m_GO_Balls, gathered once by initBalls. LateUpdate keeps
    /// them inside the ring, and activeBalls re-shows them.
    /// </summary>
    private Rigidbody2D[]  m_RB_Balls;
    /// <summary>
    /// Pools of physics balls by kind. Element 0 is the scene template and the rest are clones.
    /// dropBall hides one active ball from the matching pool for each draw.
    /// </summary>
    private GameObject[]   m_GO_TamBalls;
    private GameObject[]   m_GO_ExpBalls;
    private GameObject[]   m_GO_ItemBalls;
    /// <summary>
    /// When false, the next LateUpdate gives the pile one random kick and then sets it to true.
    /// </summary>
    private bool           m_bBallInitied = false;

    /// <summary>
    /// Number of draws to bet. resetGameCount and betOneGameCount keep it between 1 and the number
    /// of drop slots, and it is sent as the ball count in the request.
    /// </summary>
    private uint m_uiGameCount = 1;
    
    private enum eState
    {
        None = 0,

        Ready,
        WaitServer,
        Playing,
        Result
    }

    private eState              m_State;

    /// <summary>
    /// Last successful server reply. Only onPlayTamGameComplete assigns it, and only when the
    /// result is OK, so Playing and Result always read the reply that started them.
    /// </summary>
    private arca.ARCACLIENT_PLAY_TAM_GAME_ACK_PACKET m_ackPacket;


    /// <summary>
    /// Per-play timers driven by Update: the countdown to the next shake tick, the index of the
    /// next ball to drop, the shake ticks left before that drop, and the elapsed play time.
    /// </summary>
    private float               m_fShowTime = 0.1f;
    private int                 m_nCurrentShowBallIdx;
    private int                 m_nRotateCount = 20;
    private float               m_fPlayTime;

    /// <summary>
    /// Set once the server reply carries new hunting info. The Back button then refreshes the whole
    /// account instead of only switching the game mode.
    /// </summary>
    private bool                m_bHuntingInfoChaged;

    /// <summary>
    /// Animation record for one drop slot. It moves None to Drop, Bounce, Wait and then Finished.
    /// Update treats only None and Finished as settled.
    /// </summary>
    public class  cDropBall
    {
        public enum eState
        {
            None = 0,
            Drop,
            Bounce,
            Wait,
            Finished,
        }
        public GameObject m_GO_DropBall;
        public Vector3    m_vecTargetPos;
        public Vector3    m_vecScale;
        public float      m_fTime;
        public eState     m_State;
        public int        m_nBounceCount = 0;
    }

    private cDropBall[] m_aDropBalls;

    /// <summary>
    /// Local position where every dropped ball starts, read from the scene once in initDropBalls.
    /// </summary>
    private Vector3    m_vecDropBallStartPosition;

    private AudioSource        m_AudioSource;
    
    /// <summary>
    /// initDropBalls must run before resetGameCount, because the count is clamped to the number of
    /// drop slots. setCharacters also reaches resetGameCount through selectCharacter.
    /// </summary>
    public override void StartLMHGameUI()
    {
        m_GO_Tip.SetActive(false);

        m_AudioSource = gameObject.GetComponent<AudioSource>();
        m_AudioSource.volume = PALocalSettings.instance.Fx_Vol;
        m_AudioSource.clip = this.m_AudioClip_TamAmb;
        m_AudioSource.loop = true;
        m_AudioSource.Play();

        initBalls();
        initDropBalls();

        setCharacters();
        resetGameCount();

        m_Tween_Dragon.ResetToBeginning();
        m_Tween_Dragon.enabled = false;

        // Makes the first LateUpdate after each start give the pile one random kick.
        m_bBallInitied = false;

        changeState(LMHGameUI_TamGame.eState.Ready);

        PASoundManager.Instance.PauseBGM();

        m_bHuntingInfoChaged = false;

        // Tells the scene that the mode switch has finished, after the UI is fully set up.
        LMHSceneGame.Instance.OnCompleteBattleChangeGameMode();
    }

    /// <summary>
    /// Sets m_State directly instead of calling changeState. The drop balls are therefore left as
    /// they are, and Update and LateUpdate return early from the next frame.
    /// </summary>
    public override void StopLMHGameUI()
    {
        m_AudioSource.Stop();
        m_State = LMHGameUI_TamGame.eState.None;

        m_GO_Collider.SetActive(false);

        m_Tween_Dragon.ResetToBeginning();
        m_Tween_Dragon.enabled = false;


        PASoundManager.Instance.ResumeBGM();
    }


    // 그 회색덩어리 물체 Init
    private void initBalls()
    {
        // On later starts the existing balls are reused and only moved back to the centre, so
        // their count and clones persist across sessions.
        if (m_RB_Balls != null)
        {   // 두번째 부터는 위치만 초기화 해준다.
            foreach (Rigidbody2D rb in m_RB_Balls)
            {
                rb.gameObject.transform.localPosition = Vector3.zero;
            }
        }
        else
        {   // 한번만 수행되는 것으로 instantiate 시킨다.
            
            // The TAM template's position becomes the centre of the ring. The distance from the
            // TAM template to the ITEM template becomes its radius, and the escape limit is 5%
            // further out. For example, a radius of 0.24 gives a limit of 0.252.
            m_vec2_RBPos_zero  = m_GO_Ball_TAM.rigidbody2D.position;
            m_fRBDist_set      = (m_GO_Ball_ITEM.rigidbody2D.position - m_vec2_RBPos_zero).magnitude * 1.0f;
            m_fRBDist_max      = m_fRBDist_set * 1.05f;

            // Makes the templates dynamic so impulses and collisions move them, and the clones
            // copy this setting.
            m_GO_Ball_TAM.rigidbody2D.isKinematic = false;
            m_GO_Ball_ITEM.rigidbody2D.isKinematic = false;
            m_GO_Ball_EXP.rigidbody2D.isKinematic = false;

            // Creates 20 TAM balls and 3 each of EXP and ITEM. The loop makes 19 TAM clones and,
            // only for i of 1 and 2, two clones of each other kind.
            m_GO_TamBalls  = new GameObject[20];
            m_GO_ExpBalls  = new GameObject[3];
            m_GO_ItemBalls = new GameObject[3];

            m_GO_TamBalls[0]  = m_GO_Ball_TAM;
            m_GO_ExpBalls[0]  = m_GO_Ball_EXP;
            m_GO_ItemBalls[0] = m_GO_Ball_ITEM;

            for (int i = 1; i < 20; ++i)
            {
                GameObject goTamBall = (GameObject)GameObject.Instantiate(m_GO_TamBalls[0]);
                // The parent is set before the local position and scale are reset, so the values
                // apply in m_GO_Balls space.
                goTamBall.transform.parent = m_GO_Balls.transform;
                goTamBall.transform.localPosition = Vector3.zero;
                goTamBall.transform.localScale = Vector3.one;

                m_GO_TamBalls[i] = goTamBall;

                if (i < 3)
                {
                    GameObject goExpBall = (GameObject)GameObject.Instantiate(m_GO_ExpBalls[0]);
                    goExpBall.transform.parent = m_GO_Balls.transform;
                    goExpBall.transform.localPosition = Vector3.zero;
                    goExpBall.transform.localScale = Vector3.one;

                    m_GO_ExpBalls[i] = goExpBall;


                    GameObject goItemBall = (GameObject)GameObject.Instantiate(m_GO_ItemBalls[0]);
                    goItemBall.transform.parent = m_GO_Balls.transform;
                    goItemBall.transform.localPosition = Vector3.zero;
                    goItemBall.transform.localScale = Vector3.one;

                    m_GO_ItemBalls[i] = goItemBall;
                }
            }

            // Gathers the rigidbodies from m_GO_Balls' children, so the templates count only if
            // they sit under that object.
            m_RB_Balls = m_GO_Balls.GetComponentsInChildren<Rigidbody2D>();
        }
    }

    /// <summary>
    /// Re-enables every ball that dropBall hid during play, so the pile is full again at Result.
    /// </summary>
    private void activeBalls()
    {
        for (int i = 0; i < m_RB_Balls.Length; i++)
        {
            m_RB_Balls[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Defaults used only until the first initBalls run replaces them with values measured from the
    /// templates.
    /// </summary>
    private Vector2 m_vec2_RBPos_zero = Vector2.zero;
    private float m_fRBDist_set = 0.24f;
    private float m_fRBDist_max = 0.25f;

    /// <summary>
    /// Runs once. It records each drop slot's scene position and scale as its landing target and
    /// final size, so moving the slots in the scene changes where the balls land.
    /// </summary>
    private void initDropBalls()
    {
        if (m_aDropBalls == null)
        {
            m_vecDropBallStartPosition = m_GO_DropBallStartPosition.transform.localPosition;

            m_aDropBalls = new cDropBall[m_GO_DropBalls.Length];
            for (int i = 0; i< m_aDropBalls.Length; ++i)
            {
                m_aDropBalls[i] = new cDropBall();

                m_aDropBalls[i].m_GO_DropBall     = m_GO_DropBalls[i];
                m_aDropBalls[i].m_vecTargetPos    = m_GO_DropBalls[i].transform.localPosition;
                m_aDropBalls[i].m_vecScale        = m_GO_DropBalls[i].transform.localScale;
                m_aDropBalls[i].m_nBounceCount    = 0;

                m_aDropBalls[i].m_GO_DropBall.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Puts every slot back to None at the start position, hidden and at unit scale, ready for the
    /// next play.
    /// </summary>
    private void resetDropBalls()
    {
        for (int i = 0; i< m_aDropBalls.Length; ++i)
        {
            m_aDropBalls[i].m_fTime           = 0.0f;
            m_aDropBalls[i].m_State           = cDropBall.eState.None;
            m_aDropBalls[i].m_nBounceCount    = 0;

            m_aDropBalls[i].m_GO_DropBall.transform.localPosition = m_vecDropBallStartPosition;
            m_aDropBalls[i].m_GO_DropBall.transform.localScale = Vector3.one;

            m_aDropBalls[i].m_GO_DropBall.SetActive(false);
        }
    }
    
    /// <summary>
    /// Shows one slot for each existing character and hides the rest. It then restores the last
    /// selected character and fills the MP gauges. With no account or no characters it returns
    /// before touching the slots.
    /// </summary>
    private void setCharacters()
    {
        PAGameData_Account curAccount = PAGameDataManager.instance.GetCurrentAccount();
        if(curAccount == null || curAccount.GetCharacterCount() <= 0)
        {
          return;
        }

        for (int i = 0; i < m_Characters.Length; ++i)
        {
            if (curAccount.GetCharacterCount() > i)
            {
                m_Characters[i].m_UISprite_Character.gameObject.SetActive(true);
                m_Characters[i].m_UISprite_Character.spriteName = curAccount.GetCharacter(i).GetCharacterSpriteName();
                m_Characters[i].m_GO_MP.SetActive(true);
            }
            else
            {
                m_Characters[i].m_UISprite_Character.gameObject.SetActive(false);
                m_Characters[i].m_GO_MP.SetActive(false);
            }
        }

        selectCharacter(PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacterIdx());
        setMP();
    }
    
    /// <summary>
    /// Stores the choice on the account, moves the highlight, and recomputes the bet, because the
    /// affordable count depends on the selected character's mana.
    /// </summary>
    private void selectCharacter(int nIdx)
    {
        if (PAGameDataManager.instance.GetCurrentAccount().GetCharacterCount() == 0)
        {
            return;
        }

        PAGameDataManager.instance.GetCurrentAccount().SetLastSelectedCharIdx(nIdx);

        for (int i = 0; i < m_Characters.Length; ++i)
        {
            if (i == nIdx)
            {
                m_Characters[i].m_UISprite_Selected.gameObject.SetActive(true);
            }
            else
            {
                m_Characters[i].m_UISprite_Selected.gameObject.SetActive(false);
            }
        }

        resetGameCount();
    }

    /// <summary>
    /// Scales mana down by 10000 for display. For example, a max of 1,000,000 shows as 100, and a
    /// character holding 250,000 shows 100*250000/1000000 = 25. With a gauge of 10 to 210 px, the
    /// width is 200*(25/100)+10 = 60.
    /// </summary>
    private void setMP()
    {
        uint uiAccountManaMax = PAGameDataManager.instance.GetCurrentAccount().AccountGrade.max_mana_point;
        uint uiDisplayMaxMP = uiAccountManaMax / 10000;

        for (int i = 0; i < PAGameDataManager.instance.GetCurrentAccount().GetCharacterCount(); ++i)
        {
            // Stops at five characters.
            if( i >= 5)
            {
              break;
            }

            uint uiCharMP = PAGameDataManager.instance.GetCurrentAccount().GetCharacter(i).DisplayManaPoint;

            uint uiDisplayMP = (uint)((float)uiDisplayMaxMP * (float)uiCharMP / (float)uiAccountManaMax);

            m_Characters[i].m_UILabel_MP.text = string.Format("{0} / {1}", uiDisplayMP, uiDisplayMaxMP);
            m_Characters[i].m_UISprite_GaugeMP.width = ((int)((float)(m_nGaugeMP_MaxWidth - m_nGaugeMP_MinWidth) * ((float)uiDisplayMP / uiDisplayMaxMP))) + m_nGaugeMP_MinWidth;
        }
    }

    /// <summary>
    /// Steps the bet up by one and wraps it back to 1 when it exceeds any of three limits. For
    /// example, with a display max of 100, display mana of 25 and a cost of 10, the limits are 10,
    /// 2 and the slot count, so a bet of 2 steps to 3 and wraps to 1.
    /// </summary>
    private void betOneGameCount()
    {
        m_uiGameCount++;

        uint uiAccountManaMax = PAGameDataManager.instance.GetCurrentAccount().AccountGrade.max_mana_point;
        uint uiDisplayMaxMP = uiAccountManaMax / 10000;
        uint uiCharMP = PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacter().DisplayManaPoint;

        uint uiDisplayMP = (uint)((float) uiDisplayMaxMP * (float)uiCharMP / (float)uiAccountManaMax);

        // 서버에서 설정한 대로 처리 해야한다.
        ulong ulManaPerTamGame = PANetwork.Instance.GetConfigAckPacket().mana_cost_per_tam_game / 10000;

        // 베팅할 수 있는 명수를 넘어서면 1부터 다시 시작.
        if (m_uiGameCount > uiDisplayMaxMP / ulManaPerTamGame)
        {
            // This limit uses the account's maximum mana.
            m_uiGameCount = 1;
        }
        
        // 실제 보유마나로 베팅할 수 있는 명수 넘어서면 1부터 다시 시작
        if (m_uiGameCount > uiDisplayMP / ulManaPerTamGame)
        {
            // This limit uses the selected character's current mana, so the cycle is 1 up to what
            // it can afford.
            m_uiGameCount = 1;
        }
        
        // There must be a slot for each ball, otherwise dropBall would skip its animation.
        if(m_uiGameCount > (uint)m_aDropBalls.Length)
        {
            m_uiGameCount = 1;
        }

        checkGameCount();

        return;
    }

    private void resetGameCount()
    {
        uint uiAccountManaMax = PAGameDataManager.instance.GetCurrentAccount().AccountGrade.max_mana_point;
        uint uiDisplayMaxMP = uiAccountManaMax / 10000;
        uint uiCharMP = PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacter().DisplayManaPoint;

        uint uiDisplayMP = (uint)((float)uiDisplayMaxMP * (float)uiCharMP / (float)uiAccountManaMax);

        // 서버에서 설정한 대로 처리 해야한다.
        ulong ulManaPerTamGame = PANetwork.Instance.GetConfigAckPacket().mana_cost_per_tam_game / 10000;

        // Starts at the largest affordable bet. For example, display mana of 25 with a cost of 10
        // gives 2. It is raised to 1 when nothing is affordable, so the Start button is then shown
        // disabled rather than the count reading 0.
        m_uiGameCount = (uint)(uiDisplayMP / ulManaPerTamGame);
        
        if (m_uiGameCount < 1)
        {
            m_uiGameCount = 1;
        }
        
        // 드롭볼 개수 이상은 화면 구성상 불가능.
        if(m_uiGameCount > (uint)m_aDropBalls.Length)
        {
            m_uiGameCount = (uint)m_aDropBalls.Length;
        }
        
        checkGameCount();
        
        return;
    }


    /// <summary>
    /// Refreshes the count labels and enables Start only when the bet is affordable. It runs every
    /// frame from Update, so the button state is toggled only when it actually changes.
    /// </summary>
    private void checkGameCount()
    {
        uint uiAccountManaMax = PAGameDataManager.instance.GetCurrentAccount().AccountGrade.max_mana_point;
        uint uiDisplayMaxMP = uiAccountManaMax / 10000;
        uint uiCharMP = PAGameDataManager.instance.GetCurrentAccount().GetLastSelectedCharacter().DisplayManaPoint;

        uint uiDisplayMP = (uint)((float)uiDisplayMaxMP * (float)uiCharMP / (float)uiAccountManaMax);

        // 서버에서 설정한 대로 처리 해야한다.
        ulong ulManaPerTamGame = PANetwork.Instance.GetConfigAckPacket().mana_cost_per_tam_game / 10000;

        // Pads the count to two digits and the mana cost to three. For example, a bet of 3 at a
        // cost of 10 shows "03" and "030".
        m_UILabel_GameCount.text = string.Format("{0:00}", m_uiGameCount);
        m_UILabel_GameCountMana.text = string.Format("{0:000}", m_uiGameCount * ulManaPerTamGame);

        // 마나가 모자라면 'GO' 버튼 비활성화
        if (uiDisplayMP < m_uiGameCount * ulManaPerTamGame)
        {
            // For example, a bet of 1 at a cost of 10 with display mana of 5 greys the labels and
            // disables Start.
            m_UILabel_GameCount.color = Color.gray;
            m_UILabel_GameCountMana.color = Color.gray;

            if (m_ButtonImage_Start.IsButtonDisabled() == false)
            {
                m_ButtonImage_Start.DisableButton();
            }
        }
        else
        {
            m_UILabel_GameCount.color = Color.white;
            m_UILabel_GameCountMana.color = Color.white;

            if (m_ButtonImage_Start.IsButtonDisabled() == true)
            {
                m_ButtonImage_Start.EnableButton();
            }
        }
    }
    

    /// <summary>
    /// Entering a state also applies its side effects, so re-entering the same state repeats them.
    /// For example, entering WaitServer sends the request again.
    /// </summary>
    private void changeState(eState newState)
    {
        m_State = newState;

        switch (m_State)
        {
            case eState.None:
                m_GO_Collider.SetActive(false);
                m_GO_Popup_Result.gameObject.SetActive(false);
                resetDropBalls();

                break;
            case eState.Ready:
                m_GO_Collider.SetActive(false);
                m_GO_Popup_Result.gameObject.SetActive(false);
                resetDropBalls();

                break;

            case eState.WaitServer:
                m_GO_Collider.SetActive(true);
                m_GO_Popup_Result.gameObject.SetActive(false);

                // Sends the bet. onPlayTamGameComplete later moves to Playing, or back to Ready if
                // the result is not OK.
                playTamGame(m_uiGameCount);
                
                Time.fixedDeltaTime = 0.005f;    // 서버와 맞추기 위해. 물론 Default 는 0.02;

                break;

            case eState.Playing:
                PASoundManager.Instance.PlayAuioClip(m_AudioClip_TamShake);

                m_GO_Collider.SetActive(true);
                m_GO_Popup_Result.gameObject.SetActive(false);

                // Resets the drop sequence. Starting from 10, six 0.1 s ticks use the centre push.
                // Then four 0.12 s ticks use random pushes, and the first ball drops when the
                // counter reaches 0.
                m_nCurrentShowBallIdx = 0;
                m_fShowTime = 0.1f;
                m_fPlayTime = 0.0f;
                m_nRotateCount = 10;

                m_Tween_Dragon.ResetToBeginning();
                m_Tween_Dragon.PlayForward();


                break;
            case eState.Result:
                Time.fixedDeltaTime = 0.02f;     // 원래대로
                PASoundManager.Instance.PlayAuioClip_BgmVol(m_AudioClip_TamSuccess);
                
                // Refills the pile that was emptied draw by draw, before the result popup appears.
                activeBalls();
                m_GO_Collider.SetActive(true);
                makeResultWindow();

                m_Tween_Dragon.ResetToBeginning();


                break;
        }
    }

    /// <summary>
    /// Plays the drop sound even when the index is past the slots. The index advances in every
    /// case, so Update still counts each result entry as shown.
    /// </summary>
    private void dropBall()
    {
        PASoundManager.Instance.PlayAuioClip(m_AudioClip_BallDrop);

        if (m_nCurrentShowBallIdx < m_aDropBalls.Length)
        {
            m_aDropBalls[m_nCurrentShowBallIdx].m_State = cDropBall.eState.Drop;
            m_aDropBalls[m_nCurrentShowBallIdx].m_fTime = 0.0f;
            m_aDropBalls[m_nCurrentShowBallIdx].m_nBounceCount = 0;
            m_aDropBalls[m_nCurrentShowBallIdx].m_GO_DropBall.SetActive(true);
            m_aDropBalls[m_nCurrentShowBallIdx].m_GO_DropBall.transform.localPosition = m_vecDropBallStartPosition;
            m_aDropBalls[m_nCurrentShowBallIdx].m_GO_DropBall.transform.localScale = Vector3.one * 0.5f;

            GameObject[] goBallList = m_GO_TamBalls;

            UISprite sprite = m_aDropBalls[m_nCurrentShowBallIdx].m_GO_DropBall.GetComponent<UISprite>();

            if(sprite != null)
            {
                // Hunting point divided by 100 chooses the ball kind: 5000 or more is ITEM, 1000
                // or more is EXP, and anything lower is TAM. For example, 120000 gives 1200, which
                // is EXP. Without a UISprite, a TAM ball is removed.
                ulong ulHuntingPoint = m_ackPacket.hunting_point[m_nCurrentShowBallIdx].hunting_point / 100;

                if(ulHuntingPoint >= 5000) // ITEM
                {
                    sprite.spriteName = "ball_ITM";
                    goBallList = m_GO_ItemBalls;
                }
                else if(ulHuntingPoint >= 1000) // EXP
                {
                    sprite.spriteName = "ball_EXP";
                    goBallList = m_GO_ExpBalls;
                }
                else // TAM
                {
                    sprite.spriteName = "ball_TAM";
                    goBallList = m_GO_TamBalls;
                }
            }

            // Hides the first still-active ball of that kind, so the pile visibly loses the ball
            // that was drawn. When all balls of that kind are hidden, none is removed.
            for(int i=0;i<goBallList.Length;++i)
            {
                if(goBallList[i].activeSelf)
                {
                    goBallList[i].SetActive(false);
                    break;
                }
            }
        }

        m_nCurrentShowBallIdx++;
    }

    /// <summary>
    /// Advances every active slot once per frame. Slots in None or Finished are left untouched.
    /// </summary>
    private void onTickDropBall()
    {
        Vector3 vecPos = Vector3.zero;

        float fTime = 0.0f;
        float fScale = 1.0f;

        foreach (cDropBall dropBall in m_aDropBalls)
        {
            switch (dropBall.m_State)
            {
                case cDropBall.eState.Drop:

                    // The drop takes 0.2 s because time is scaled by 5. x moves linearly, while y
                    // follows 1-cos(t·π/2), so the fall starts slowly and speeds up.
                    dropBall.m_fTime += Time.deltaTime * 5.0f;

                    if (dropBall.m_fTime >= 1.0f)
                    {
                        dropBall.m_fTime = 1.0f;
                    }

                    fTime = Mathf.Cos(dropBall.m_fTime * Mathf.PI * 0.5f);

                    vecPos.x = m_vecDropBallStartPosition.x + ((dropBall.m_vecTargetPos.x - m_vecDropBallStartPosition.x) * dropBall.m_fTime);
                    vecPos.y = m_vecDropBallStartPosition.y + ((dropBall.m_vecTargetPos.y - m_vecDropBallStartPosition.y) * (1.0f - fTime));

                    dropBall.m_GO_DropBall.transform.localPosition = vecPos;


                    // The ball grows from 0.5 at 5 units per unit of t and stops at the slot's own
                    // scale. For example, at t=0.1 the scale is 1.0.
                    fScale = 0.5f + (dropBall.m_fTime * 5.0f);
                    if (fScale >= dropBall.m_vecScale.x)
                    {
                        fScale = dropBall.m_vecScale.x;
                    }

                    dropBall.m_GO_DropBall.transform.localScale = Vector3.one * fScale;


                    if (dropBall.m_fTime >= 1.0f)
                    {
                        dropBall.m_State = cDropBall.eState.Bounce;
                        dropBall.m_fTime = 0.0f;
                        dropBall.m_nBounceCount = 0;
                    }

                    break;

                case cDropBall.eState.Bounce:

                    bounceBall(dropBall);

                    // After six bounces (counts 0 to 5), the ball is snapped exactly onto its
                    // target. It then waits 0.2 s before it counts as Finished.
                    if (dropBall.m_nBounceCount > 5)
                    {
                        dropBall.m_GO_DropBall.transform.localPosition = dropBall.m_vecTargetPos;

                        dropBall.m_State = cDropBall.eState.Wait;
                        dropBall.m_fTime = 0.0f;
                    }

                    break;

                case cDropBall.eState.Wait:

                    dropBall.m_fTime += Time.deltaTime * 5.0f;

                    if (dropBall.m_fTime >= 1.0f)
                    {
                        dropBall.m_State = cDropBall.eState.Finished;
                        dropBall.m_fTime = 0.0f;
                    }

                    break;
            }
        }
    }

    /// <summary>
    /// Each bounce is a sin(tπ) arc that lifts from the target and returns to it. The height is
    /// 0.4^(n+1) of the drop height, so 40%, 16%, 6.4% and so on. Arc n lasts 1/(5+n) seconds, so
    /// bounces get lower and quicker.
    /// </summary>
    private void bounceBall(cDropBall dropBall)
    {
        dropBall.m_fTime += Time.deltaTime * (5.0f + dropBall.m_nBounceCount);

        if (dropBall.m_fTime >= 1.0f)
        {
            dropBall.m_fTime = 1.0f;
        }

        Vector3 vecPos = dropBall.m_vecTargetPos;

        float fTime = Mathf.Sin(dropBall.m_fTime * Mathf.PI);
        float fRatio = 1.0f;

        for (int i = 0; i < dropBall.m_nBounceCount + 1; ++i)
        {
            fRatio *= 0.4f;
        }

        vecPos.y = dropBall.m_vecTargetPos.y + ((m_vecDropBallStartPosition.y - dropBall.m_vecTargetPos.y) * fTime * fRatio);

        dropBall.m_GO_DropBall.transform.localPosition = vecPos;

        if (dropBall.m_fTime >= 1.0f)
        {
            dropBall.m_fTime = 0.0f;
            dropBall.m_nBounceCount++;
        }
    }
    
    /// <summary>
    /// Hands the hunting points to the reward popup. showEmitter runs when the popup's motion
    /// finishes.
    /// </summary>
    private void makeResultWindow()
    {
        m_GO_Popup_Result.gameObject.SetActive(true);

        LMHBattleUI_BattleReward uiResult = m_GO_Popup_Result.gameObject.GetComponent<LMHBattleUI_BattleReward>();
        if (uiResult != null)
        {
            uiResult.InitializeTamGame(m_ackPacket.hunting_point, new LMHBattleUI_BattleReward.OnFinishMotion(showEmitter));
        }
    }

    private void showEmitter()
    {
        LMHBattle.Instance.MakeNewEmitter2();
    }

    /// <summary>
    /// Routes the hardware back key to the visible button for the current screen: the open tip
    /// first, then Back in Ready, then OK in Result. It returns true in every state, so the key is
    /// consumed even in WaitServer and Playing, where nothing happens.
    /// </summary>
    public override bool OnBackButtonPressed()
    {
        if (m_GO_Tip.activeSelf == true)
        {
            m_LMUIButtonMessage_CloseTip.OnClick();
        }
        else if (m_State == eState.Ready)
        {
            m_LMUIButtonScale_BackButton.OnClick();
        }
        else if( m_State == eState.Result)
        {
            m_LMUIButtonImage_ResultOk.OnClick();
        }

        return true;
    }

    /// <summary>
    /// Dispatches on the sender's GameObject name, so renaming a button in the scene stops its case
    /// from matching.
    /// </summary>
    private void OnButtonClick(GameObject sender)
    {
        switch (sender.name)
        {
            case "Button_Back":
                // Leaving is allowed only in Ready. After a server reply changed hunting info, the
                // account is refreshed instead of only switching the mode.
                if (m_State == eState.Ready)
                {
                    if (m_bHuntingInfoChaged == true)
                    {
                        LMHSceneGame.Instance.AccountChanged();
                    }
                    else
                    {
                        LMHSceneGame.Instance.ChangeGameMode(LMHSceneGame.eGameMode.Battle_Normal);
                    }
                }

                break;

            case "Button_Char_0":

                // Slot 0 has no count check, because selectCharacter itself returns when the
                // account has no characters.
                selectCharacter(0);
                break;

            case "Button_Char_1":

                if (PAGameDataManager.instance.GetCurrentAccount().GetCharacterCount() > 1)
                {
                    selectCharacter(1);
                }
                else
                {
                    showNoCharacterButtonClickMsg();
                }
                break;

            case "Button_Char_2":
                if (PAGameDataManager.instance.GetCurrentAccount().GetCharacterCount() > 2)
                {
                    selectCharacter(2);
                }
                else
                {
                    showNoCharacterButtonClickMsg();
                }
                break;

            case "Button_Char_3":
                if (PAGameDataManager.instance.GetCurrentAccount().GetCharacterCount() > 3)
                {
                    selectCharacter(3);
                }
                else
                {
                    showNoCharacterButtonClickMsg();
                }
                break;

            case "Button_Char_4":
                if (PAGameDataManager.instance.GetCurrentAccount().GetCharacterCount() > 4)
                {
                    selectCharacter(4);
                }
                else
                {
                    showNoCharacterButtonClickMsg();
                }
                break;

            case "Button_BetOne":
                betOneGameCount();
                break;

            case "Button_Start":
                // When the equipment count has reached the configured inventory size, a message is
                // shown and the request is never sent.
                int nInvenSize = System.Convert.ToInt32(PANetwork.Instance.GetConfigAckPacket().max_inventory_size);
                if (PAGameDataManager.instance.GetCurrentAccount().AccountInventory.GetEquipItemCount() >= nInvenSize)
                {
                    PAGlobalUI.Instance.m_Messagebox.AddLogMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "InventoryFull"));
                    return;
                }

                changeState(eState.WaitServer);
                break;

            case "Button_Result_Ok":

                // The bet is recomputed before entering Ready, because the play has spent mana.
                resetGameCount();
                changeState(eState.Ready);

                break;

            case "Button_Tip":
                m_GO_Tip.SetActive(true);
                break;

            case "Button_CloseTip":
                m_GO_Tip.SetActive(false);
                break;

        }

    }

    private void showNoCharacterButtonClickMsg()
    {
        PAGlobalUI.Instance.m_Messagebox.AddLogMessage(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "EmptyCharacter"));
    }
    
    // Balls Function list
    private void moveBalls(int nMoveMethod)
    {
        // Only methods 1 and 3 are used in this file. Every ball receives one impulse per call.
        foreach(Rigidbody2D rb in m_RB_Balls)
        {
            switch (nMoveMethod)
            {
                // default - 중앙에서 살짝 뜬 상태에서 발산
                case 1:
                default:
                {
                    // Subtracting π/2 from the ball's angle around the local origin gives a
                    // clockwise tangent, so the push swirls the pile around the centre.
                    float fDirection = Mathf.Atan2(rb.transform.localPosition.y, rb.transform.localPosition.x) - Mathf.PI * 0.5f;

                    float fX = Mathf.Cos(fDirection);
                    float fY = Mathf.Sin(fDirection);

                    // 10 위치가 중요함.
                    // 바닥에서 튐이 조금씩 있기 때문에 10보단 작고, 7보단 큰 수치가 필요함.
                    rb.AddForce(10f * new Vector2(fX, fY), ForceMode2D.Impulse);
                }
                break;

                // 아주 임의로 발산
                case 2:
                {
                    // A random direction in the upper half, with a strength of 0 to 5.
                    float fDirection = (UnityEngine.Random.value * Mathf.PI);

                    float fX = Mathf.Cos(fDirection);
                    float fY = Mathf.Sin(fDirection);

                    rb.AddForce(UnityEngine.Random.Range(0f, 5f) * new Vector2(fX, fY), ForceMode2D.Impulse);
                }
                break;

                // true Random 발산
                case 3:
                {
                  // A random vector inside the unit circle, scaled by 10, so the direction is
                  // random and the strength is up to 10.
                  rb.AddForce(UnityEngine.Random.insideUnitCircle * 10f, ForceMode2D.Impulse);
                }
                break;

                // 위쪽에서 어느정도 메꿔버리고 시작
                case 4:
                {
                    // The clockwise tangent turned by a random angle between -90° and +90°, with a
                    // strength of 5 to 10.
                    float fDirection = Mathf.Atan2(rb.transform.localPosition.y, rb.transform.localPosition.x) - Mathf.PI * 0.5f;
                    fDirection += (-Mathf.PI * 0.5f) + UnityEngine.Random.value * Mathf.PI* 1f;

                    float fX = Mathf.Cos(fDirection);
                    float fY = Mathf.Sin(fDirection);
                    
                    rb.AddForce(UnityEngine.Random.Range(5f, 10f) * new Vector2(fX, fY), ForceMode2D.Impulse);
                }
                break;

            }
        }
    }

    /// <summary>
    /// Mana and the bet are refreshed every frame, so a server-side mana change updates the Start
    /// button without any input.
    /// </summary>
    private void Update()
    {
        if (m_State == eState.None)
        {
            return;
        }

        if( PAGameDataManager.instance.GetCurrentAccount().GetCharacterCount() > 0 )
        {
            setMP();
            checkGameCount();
        }

        if (m_State == eState.Playing)
        {
            // The door sound fires only on the frame where play time crosses 0.7 s.
            if (m_fPlayTime < 0.7f && m_fPlayTime + Time.deltaTime >= 0.7f)
            {
                PASoundManager.Instance.PlayAuioClip(m_AudioClip_DoorOpen);
            }

            m_fPlayTime += Time.deltaTime;

            // Drop balls count animation
            onTickDropBall();

            // Keeps shaking and dropping until one ball per result entry has been shown. After
            // each drop, the counter is reset to 5 minus the drop index and clamped to 2..4. So
            // the first two waits are four 0.12 s ticks, then three, then two for all later drops.
            if (m_nCurrentShowBallIdx < m_ackPacket.hunting_point.Count)
            {
                m_fShowTime -= Time.deltaTime;
                if (m_fShowTime < 0)
                {
                    m_nRotateCount--;

                    if (m_nRotateCount < 4)
                    {
                        m_fShowTime = 0.12f;

                        moveBalls(3);

                        // Drop a ball
                        if (m_nRotateCount <= 0)
                        {
                            m_nRotateCount = (5 - m_nCurrentShowBallIdx);
                            if (m_nRotateCount < 2)
                            {
                                m_nRotateCount = 2;
                            }
                            else if (m_nRotateCount > 4)
                            {
                                m_nRotateCount = 4;
                            }

                            dropBall();
                        }
                    }
                    else
                    {
                        m_fShowTime = 0.1f;
                        moveBalls(1);
                    }
                }
            }
            else
            {
                // 공이 다 떨어졌는지 체크
                bool bAllMoveDone = true;
                // Moves to Result only when every slot is either unused or Finished, so the last
                // ball's bounce ends before the popup appears.
                foreach (cDropBall dropBall in m_aDropBalls)
                {
                    if (dropBall.m_State == cDropBall.eState.None || dropBall.m_State == cDropBall.eState.Finished)
                    {
                        continue;
                    }

                    bAllMoveDone = false;
                    break;
                }

                if (bAllMoveDone == true)
                {
                    changeState(eState.Result);
                }
            }
        }
    }


    /// <summary>
    /// Runs after the physics and animation of the frame.
    /// </summary>
    private void LateUpdate()
    {
        if (m_State == eState.None)
        {
            return;
        }

        if (m_bBallInitied == false)
        {
            m_bBallInitied = true;
            moveBalls(3);
        }

        // 탐 계를 멀리 날아가지 않도록 제지
        float fDist = 0.0f;
        // A ball beyond the escape limit is pulled back to the ring radius along its own direction
        // and hidden for that frame. For example, with a radius of 0.24 and a limit of 0.252, a
        // ball at 0.3 is placed at 0.24 and gets alpha 0. It shows again once it stays inside the
        // limit.
        foreach (Rigidbody2D rb in m_RB_Balls)
        {
            Vector2 vec2RBPos = rb.position - m_vec2_RBPos_zero;

            fDist = vec2RBPos.magnitude;

            UISprite sprite = rb.gameObject.GetComponentInChildren<UISprite>();

            
            if (fDist > m_fRBDist_max)
            {
                rb.position = m_vec2_RBPos_zero + (vec2RBPos.normalized * m_fRBDist_set);

                if (sprite != null)
                {
                    sprite.alpha = 0.0f;
                }
            }
            else
            {
                if (sprite != null)
                {
                    sprite.alpha = 1.0f;
                }
            }
        }
    }

    /// <summary>
    /// The callback receives the reply, which decides whether the game moves on to Playing.
    /// </summary>
    private void playTamGame(uint uiBallCount)
    {
        PANetwork.Instance.GetTamGameNetwork().DoRequestPlayTamGame(uiBallCount, onPlayTamGameComplete);
    }

    private void onPlayTamGameComplete(arca.ARCACLIENT_PLAY_TAM_GAME_ACK_PACKET ackPacket)
    {
        //Debug
        Debug.Log("TamGame result = " + ackPacket.result.ToString());
        
        foreach(arca.HuntingPoint hp in ackPacket.hunting_point)
        {
            Debug.Log("               hunting_point = " + hp.hunting_point.ToString());
        }


        // Hunting info and the tam value are applied before the result code is checked, so they
        // update even when the play itself fails.
        if (ackPacket.server_timeSpecified == true && ackPacket.tamSpecified == true)
        {
            LMHBattle.Instance.ResetHuntingInfoAndTam(ackPacket.server_time, ackPacket.hunting_info_list, ackPacket.tam);
            m_bHuntingInfoChaged = true;
        }
        
        // On failure, the result code is shown and the game returns to Ready without replacing
        // m_ackPacket.
        if (ackPacket.result != arca.ARCACLIENT_PLAY_TAM_GAME_ACK_PACKET.eResultCode.OK)
        {
            PAGlobalUI.Instance.m_Messagebox.AddLogMessage(ackPacket.result.ToString());
            changeState(eState.Ready);
            return;
        }
        
        m_ackPacket = ackPacket;

        changeState(eState.Playing);
    }
}
