/*
 * Plays streamed background music and one-shot sound effects through three AudioSources, and
 * exposes itself to callers through the static Instance that Awake sets. Music is not played when
 * it is requested: PlayBgmStream loads a clip and sets a flag, and Update starts playback once the
 * clip is ready. Update also rotates the lobby tracks, destroys clips that are no longer used, and
 * runs three volume ramps: ducking, heart ducking and the fade-out before a track change. Every
 * volume is scaled by the BGM_Vol or Fx_Vol values from PALocalSettings.instance, so that object
 * must exist before most calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class PASoundManager : MonoBehaviour
{
    public enum eBgmType
    {
        None = 0,
        Main,
        Battle,
        Success1,
        Success2,
        Fail
    }

    public enum eUiSound
    {
        None = 0,
        Click,
        ClickBack,
        OptionOpen,
        OptionBack,
        BossOpen,
        BossBack,
        Blacksmith,
        SkillSet,
        TamGame,
        LuckyPaper,
        QuestOpen,
        QuestBack,
        TamGameStart
    }

    /// <summary>
    /// Set in Awake; a second instance replaces the first.
    /// </summary>
    public static PASoundManager Instance = null;

    public AudioClip m_AudioClip_Click;

    public AudioClip m_AudioClip_ClickBack;

    public AudioClip m_AudioClip_OptionOpen;

    public AudioClip m_AudioClip_OptionBack;

    public AudioClip m_AudioClip_BossOpen;

    public AudioClip m_AudioClip_BossBack;

    public AudioClip m_AudioClip_Blacksmith;

    public AudioClip m_AudioClip_SkillSet;

    public AudioClip m_AudioClip_TamGame;

    public AudioClip m_AudioClip_LuckPaper;

    public AudioClip m_AudioClip_QuestOpen;

    public AudioClip m_AudioClip_QuestBack;

    public AudioClip m_AudioClip_TamGameStart;
    /// <summary>
    /// The clip streamed for the current music, or null while nothing is loaded; SetBgmOnOff
    /// reloads the music when this is null.
    /// </summary>
    private AudioClip m_AudioClip_BGM;
    /// <summary>
    /// Music source; the ramps in Update write its volume every frame while they run.
    /// </summary>
    private AudioSource m_AudioSource;
    /// <summary>
    /// Effects source whose volume follows the heart factor, except in PlayUiSound, which sets it
    /// to Fx_Vol.
    /// </summary>
    private AudioSource m_AudioSource_Sub;
    /// <summary>
    /// Source for one-shots that ignore ducking; each call sets bypassListenerEffects, so the
    /// low-pass filter applies to some calls and not to others.
    /// </summary>
    private AudioSource m_AudioSource_SubBgm;
    /// <summary>
    /// Music ducking target: 1 is full volume, 0.4 is ducked. It starts at 0, so music stays silent
    /// until StartBGM or a ducking call raises it.
    /// </summary>
    private float m_CurrentBgmVol;
    private bool m_bBgmVolFade;
    private float m_fBgmVolFadeTime;
    private float m_fBgmVolFade_From;
    private bool m_bHeartVolFade;
    private float m_fHeartVolFadeTime;
    private float m_fHeartVolFade_From;
    private float m_fHeartVolFade_To;
    /// <summary>
    /// Multiplier from 1 down to 0.25 while the heart ducking runs; it scales both the music and
    /// GetBattleFxVol.
    /// </summary>
    private float m_fHeartVolFade_Current = 1f;
    private eBgmType m_BgmType;
    private eBgmType m_NextBgmType;
    private float m_fBgmChangeTime;
    /// <summary>
    /// Length in seconds of the fade-out before a track change; ChangeBgm sets it to 0.5.
    /// </summary>
    private float m_fBgmChangeTime_Total = 1f;
    private bool m_bCheckReadyToPlay;
    private bool m_bCheckNextLobbyBgm;
    private float m_fCheckNextLobbyBgm_Time;
    private bool m_bLoopBgm;
    /// <summary>
    /// Lobby track selector, either 0 or 1, toggled each time the Main music starts.
    /// </summary>
    private int m_nLobbySoundCount;
    private AudioLowPassFilter m_AudioLowPassFilter;
    private string m_strResourceURL;
    private bool m_bPauseBGM;
    private bool m_bPauseBGM_NeedToResume;
    private AudioClip m_ac_PlayAuioClipDelay;
    /// <summary>
    /// Clips wait here after StopBGM, because Update destroys a clip only once it reports
    /// isReadyToPlay.
    /// </summary>
    private List<AudioClip> m_ListAudioClipsToDestroy = new List<AudioClip>();

    private void Awake()
    {
        Instance = this;
        m_AudioSource = gameObject.AddComponent<AudioSource>();
        m_AudioSource_Sub = gameObject.AddComponent<AudioSource>();
        m_AudioSource_SubBgm = gameObject.AddComponent<AudioSource>();
        m_strResourceURL = "file://" + Application.persistentDataPath + "/UCUpdater";
    }

    private void Start()
    {
        if (PALocalSettings.instance != null)
        {
            SetBgmOnOff();
            SetFxOnOff();
        }

        // The filter is attached to the AudioListener's object, so it muffles every source that
        // does not bypass listener effects.
        m_AudioLowPassFilter = Object.FindObjectOfType<AudioListener>().gameObject.AddComponent<AudioLowPassFilter>();
        m_AudioLowPassFilter.cutoffFrequency = 1000f;
        m_AudioLowPassFilter.lowpassResonaceQ = 1f;
        m_AudioLowPassFilter.enabled = false;
    }

    public void SetBgmOnOff()
    {
        Debug.Log("SetBgmOnOff() m_BgmType = " + m_BgmType);
        // The volume is set before the zero check, so a setting of 0 also silences any remaining
        // output.
        m_AudioSource.volume = PALocalSettings.instance.BGM_Vol * m_CurrentBgmVol;
        if (PALocalSettings.instance.BGM_Vol <= 0f)
        {
            StopBGM();
        }
        else if (m_AudioClip_BGM == null)
        {
            PlayBgmBytType(m_BgmType);
        }
    }

    public void SetBgmVol()
    {
        if (m_AudioSource.isPlaying)
        {
            if (PALocalSettings.instance.BGM_Vol > 0f)
            {
                m_AudioSource.volume = PALocalSettings.instance.BGM_Vol * m_CurrentBgmVol;
            }
            else
            {
                // Clears any remaining lobby gap before SetBgmOnOff stops the music.
                m_fCheckNextLobbyBgm_Time = 0f;
                SetBgmOnOff();
            }
        }
        else
        {
            SetBgmOnOff();
        }
    }

    public void SetFxOnOff()
    {
    }

    public void SetFxVol()
    {
    }

    public void StartBGM()
    {
        m_BgmType = eBgmType.Main;
        m_NextBgmType = eBgmType.Main;
        if (!m_AudioSource.isPlaying)
        {
            PlayBgmBytType(m_BgmType);
            // Overwritten below; volume ends at BGM_Vol × 1 either way.
            m_CurrentBgmVol = 0f;
        }

        m_AudioSource.volume = PALocalSettings.instance.BGM_Vol;
        m_CurrentBgmVol = 1f;
        m_fHeartVolFade_Current = 1f;
        m_AudioLowPassFilter.enabled = false;
    }

    private void StopBGM()
    {
        // The clip may still be loading, so it is queued instead of destroyed here.
        if (m_AudioClip_BGM != null)
        {
            m_ListAudioClipsToDestroy.Add(m_AudioClip_BGM);
            m_AudioClip_BGM = null;
        }

        m_bCheckReadyToPlay = false;
        m_bCheckNextLobbyBgm = false;
        m_fCheckNextLobbyBgm_Time = 0f;
        m_bLoopBgm = false;
        m_AudioSource.Stop();
        m_AudioSource.clip = null;
    }

    /// <summary>
    /// Streams &lt;folder&gt;/&lt;name&gt;.mp3 without looping; bLoop only arms the lobby rotation
    /// in Update. When BGM_Vol is 0 nothing loads, but the music is still stopped.
    /// </summary>
    private void PlayBgmStream(string strFileName, bool bLoop)
    {
        StopBGM();
        if (PALocalSettings.instance.BGM_Vol > 0f)
        {
            Debug.Log("PlayBgmStream ..... m_strResourceURL = " + m_strResourceURL + "/" + strFileName + ".mp3");
            WWW wWW = new WWW(m_strResourceURL + "/" + strFileName + ".mp3");
            // The arguments to GetAudioClip select a 2D clip that streams while it loads; the
            // source cannot play it until isReadyToPlay is true.
            m_AudioClip_BGM = wWW.GetAudioClip(false, true);
            m_AudioSource.clip = m_AudioClip_BGM;
            m_AudioSource.loop = false;
            m_bCheckReadyToPlay = true;
            m_bLoopBgm = bLoop;
            m_bCheckNextLobbyBgm = false;
            m_fCheckNextLobbyBgm_Time = 0f;
        }

        m_fHeartVolFade_Current = 1f;
        m_AudioLowPassFilter.enabled = false;
    }

    /// <summary>
    /// Ramps the music to 40% over 0.5 s. Example: from 1, after 0.125 s the time is 0.25 and the
    /// volume is BGM_Vol × (1 + (0.4 − 1) × 0.25) = 0.85 × BGM_Vol.
    /// </summary>
    public void StartDucking()
    {
        m_bBgmVolFade = true;
        m_fBgmVolFadeTime = 0f;
        m_fBgmVolFade_From = m_CurrentBgmVol;
        m_CurrentBgmVol = 0.4f;
    }

    public void FinishDucking()
    {
        m_bBgmVolFade = true;
        m_fBgmVolFadeTime = 0f;
        m_fBgmVolFade_From = m_CurrentBgmVol;
        m_CurrentBgmVol = 1f;
    }

    /// <summary>
    /// Moves the ramp to its end, so the next Update applies the target volume and stops the fade.
    /// </summary>
    public void FastDucking()
    {
        m_fBgmVolFadeTime = 1f;
    }

    /// <summary>
    /// Fades music and battle effects to 25% over 0.5 s and turns on the low-pass filter at once.
    /// </summary>
    public void StartDucking_Heart()
    {
        m_bHeartVolFade = true;
        m_fHeartVolFadeTime = 0f;
        m_fHeartVolFade_From = 1f;
        m_fHeartVolFade_To = 0.25f;
        m_fHeartVolFade_Current = 1f;
        m_AudioLowPassFilter.enabled = true;
    }

    public void FinishDucking_Heart()
    {
        m_bHeartVolFade = true;
        m_fHeartVolFadeTime = 0f;
        // Starts from the current factor, so a heart ducking cut short still ramps smoothly back
        // to 1.
        m_fHeartVolFade_From = m_fHeartVolFade_Current;
        m_fHeartVolFade_To = 1f;
        m_AudioLowPassFilter.enabled = false;
    }

    public float GetBattleFxVol()
    {
        return PALocalSettings.instance.Fx_Vol * m_fHeartVolFade_Current;
    }

    /// <summary>
    /// Remembers whether anything was actually playing, so ResumeBGM does not start a stopped or
    /// unloaded track. While paused, Update neither starts the music nor rotates the lobby tracks.
    /// </summary>
    public void PauseBGM()
    {
        m_bPauseBGM = true;
        m_bPauseBGM_NeedToResume = false;
        if (m_AudioSource.clip != null && m_AudioSource.isPlaying)
        {
            m_AudioSource.Pause();
            m_bPauseBGM_NeedToResume = true;
        }
    }

    public void ResumeBGM()
    {
        if (m_bPauseBGM_NeedToResume)
        {
            m_AudioSource.Play();
        }

        m_bPauseBGM = false;
        m_bPauseBGM_NeedToResume = false;
    }

    private void Update()
    {
        // Deferred start of the streamed clip from PlayBgmStream. It also requires that the source
        // is not playing and that playback is not paused.
        if (m_bCheckReadyToPlay && !m_bPauseBGM && m_AudioSource.clip != null && !m_AudioSource.isPlaying && m_AudioSource.clip.isReadyToPlay)
        {
            m_AudioSource.Play();
            m_bCheckReadyToPlay = false;
            if (m_bLoopBgm)
            {
                m_bCheckNextLobbyBgm = true;
            }
        }

        if (m_bCheckNextLobbyBgm && !m_bPauseBGM && m_AudioSource.clip != null && !m_AudioSource.isPlaying)
        {
            // After BGM_Lobby2 ends, the 60-second wait runs as silence before the next lobby
            // track; BGM_Lobby sets no wait.
            if (m_fCheckNextLobbyBgm_Time > 0f)
            {
                m_fCheckNextLobbyBgm_Time -= Time.deltaTime;
                if (m_fCheckNextLobbyBgm_Time <= 0f)
                {
                    m_fCheckNextLobbyBgm_Time = 0f;
                }
            }
            else
            {
                m_bCheckNextLobbyBgm = false;
                StopBGM();
                Debug.Log("PlayNextLobbyBgm");
                PlayBgmBytType(m_BgmType);
            }
        }

        // A clip that is not yet ready stays in the list for a later frame.
        for (int i = 0; i < m_ListAudioClipsToDestroy.Count; i++)
        {
            if (m_ListAudioClipsToDestroy[i].isReadyToPlay)
            {
                Object.DestroyObject(m_ListAudioClipsToDestroy[i]);
                m_ListAudioClipsToDestroy.RemoveAt(i);
                i = 0;
            }
        }

        if (m_bHeartVolFade)
        {
            // Both ramps advance at twice the frame time, so each takes 0.5 s.
            m_fHeartVolFadeTime += Time.deltaTime * 2f;
            if (m_fHeartVolFadeTime >= 1f)
            {
                m_fHeartVolFadeTime = 1f;
                m_bHeartVolFade = false;
            }

            m_fHeartVolFade_Current = m_fHeartVolFade_From + (m_fHeartVolFade_To - m_fHeartVolFade_From) * m_fHeartVolFadeTime;
            // This uses the heart factor without m_CurrentBgmVol; if the ducking ramp is also
            // running, the block below overwrites this volume in the same frame.
            m_AudioSource.volume = PALocalSettings.instance.BGM_Vol * m_fHeartVolFade_Current;
        }

        if (m_bBgmVolFade)
        {
            m_fBgmVolFadeTime += Time.deltaTime * 2f;
            if (m_fBgmVolFadeTime >= 1f)
            {
                m_fBgmVolFadeTime = 1f;
                m_bBgmVolFade = false;
            }

            m_AudioSource.volume = PALocalSettings.instance.BGM_Vol * (m_fBgmVolFade_From + (m_CurrentBgmVol - m_fBgmVolFade_From) * m_fBgmVolFadeTime);
        }
        else if (m_BgmType != m_NextBgmType)
        {
            m_fBgmChangeTime += Time.deltaTime;
            if (m_fBgmChangeTime >= m_fBgmChangeTime_Total)
            {
                m_fBgmChangeTime = m_fBgmChangeTime_Total;
                ChangeBgmComplete();
            }
            else
            {
                // Linear fade to silence. Example: 0.25 s into a 0.5 s change, volume = BGM_Vol ×
                // current × 0.25 / 0.5, which is half.
                m_AudioSource.volume = PALocalSettings.instance.BGM_Vol * (m_CurrentBgmVol * (m_fBgmChangeTime_Total - m_fBgmChangeTime) / m_fBgmChangeTime_Total);
            }
        }
    }

    /// <summary>
    /// Requesting the type that is already playing is ignored. The new track starts at full volume
    /// once the fade-out finishes.
    /// </summary>
    public void ChangeBgm(eBgmType bgmType)
    {
        if (m_BgmType != bgmType)
        {
            Debug.Log("ChangeBgm : " + bgmType);
            m_NextBgmType = bgmType;
            m_fBgmChangeTime = 0f;
            m_fBgmChangeTime_Total = 0.5f;
        }
    }

    public void ChangeBgmComplete()
    {
        StopBGM();
        m_BgmType = m_NextBgmType;
        PlayBgmBytType(m_BgmType);
    }

    /// <summary>
    /// None loads nothing. For Main, the returned volume uses m_CurrentBgmVol, which may still be 0
    /// before StartBGM.
    /// </summary>
    private void PlayBgmBytType(eBgmType bgmType)
    {
        switch (bgmType)
        {
            case eBgmType.Main:
                // Alternates between the two lobby tracks: with a count of 0 it plays BGM_Lobby
                // and sets the count to 1; the next Main start plays BGM_Lobby2 and sets it back
                // to 0.
                if (m_nLobbySoundCount == 0)
                {
                    PlayBgmStream("BGM_Lobby", true);
                }
                else
                {
                    PlayBgmStream("BGM_Lobby2", true);
                    m_fCheckNextLobbyBgm_Time = 60f;
                }

                m_nLobbySoundCount = (m_nLobbySoundCount + 1) % 2;
                break;
            case eBgmType.Battle:
                PlayBgmStream("BGM_Battle", false);
                break;
            case eBgmType.Success1:
                PlayBgmStream("BGM_Success1", false);
                break;
            case eBgmType.Success2:
                PlayBgmStream("BGM_Success2", false);
                break;
            case eBgmType.Fail:
                // Fail picks one of two tracks with equal chance.
                if (Random.value < 0.5f)
                {
                    PlayBgmStream("BGM_Fail1", false);
                }
                else
                {
                    PlayBgmStream("BGM_Fail2", false);
                }
                break;
        }

        m_AudioSource.volume = PALocalSettings.instance.BGM_Vol * m_CurrentBgmVol;
    }

    /// <summary>
    /// Uses Fx_Vol without the heart factor and bypasses the listener's low-pass filter.
    /// </summary>
    public void PlayAuioClip_NoDucking(AudioClip ac)
    {
        if (PALocalSettings.instance.Fx_Vol > 0f)
        {
            m_AudioSource_SubBgm.volume =  PALocalSettings.instance.Fx_Vol;
            m_AudioSource_SubBgm.bypassListenerEffects = true;
            m_AudioSource_SubBgm.PlayOneShot(ac);
        }
    }

    /// <summary>
    /// Effect volume follows the heart ducking factor.
    /// </summary>
    public void PlayAuioClip(AudioClip ac)
    {
        if (GetBattleFxVol() > 0f)
        {
            m_AudioSource_Sub.volume = GetBattleFxVol();
            m_AudioSource_Sub.PlayOneShot(ac);
        }
    }

    /// <summary>
    /// Only one clip waits at a time. A second call before the first fires replaces the stored
    /// clip, and the first timer to fire plays the stored clip and clears it.
    /// </summary>
    public void PlayAuioClipDelay(AudioClip ac, float fDelay)
    {
        if (GetBattleFxVol() > 0f)
        {
            m_ac_PlayAuioClipDelay = ac;
            Invoke("onPlayAuioClipDelayComplete", fDelay);
        }
    }

    private void onPlayAuioClipDelayComplete()
    {
        if (m_ac_PlayAuioClipDelay != null && GetBattleFxVol() > 0f)
        {
            m_AudioSource_Sub.volume = GetBattleFxVol();
            m_AudioSource_Sub.PlayOneShot(m_ac_PlayAuioClipDelay);
            m_ac_PlayAuioClipDelay = null;
        }
    }

    /// <summary>
    /// Uses the music volume but no ducking, and lets the listener's low-pass filter apply.
    /// </summary>
    public void PlayAuioClip_BgmVol(AudioClip ac)
    {
        if (PALocalSettings.instance.BGM_Vol > 0f)
        {
            m_AudioSource_SubBgm.volume = PALocalSettings.instance.BGM_Vol;
            m_AudioSource_SubBgm.bypassListenerEffects = false;
            m_AudioSource_SubBgm.PlayOneShot(ac);
        }
    }

    public void PlayUiSound(eUiSound soundType)
    {
        if (PALocalSettings.instance.Fx_Vol <= 0f)
        {
            return;
        }

        AudioClip audioClip = null;
        switch (soundType)
        {
            case eUiSound.Click:
            // None and any unlisted value play the Click sound.
            default:
                audioClip = m_AudioClip_Click;
                break;
            case eUiSound.ClickBack:
                audioClip = m_AudioClip_ClickBack;
                break;
            case eUiSound.OptionOpen:
                audioClip = m_AudioClip_OptionOpen;
                break;
            case eUiSound.OptionBack:
                audioClip = m_AudioClip_OptionBack;
                break;
            case eUiSound.BossOpen:
                audioClip = m_AudioClip_BossOpen;
                break;
            case eUiSound.BossBack:
                audioClip = m_AudioClip_BossBack;
                break;
            case eUiSound.Blacksmith:
                audioClip = m_AudioClip_Blacksmith;
                break;
            case eUiSound.SkillSet:
                audioClip = m_AudioClip_SkillSet;
                break;
            case eUiSound.TamGame:
                audioClip = m_AudioClip_TamGame;
                break;
            case eUiSound.LuckyPaper:
                audioClip = m_AudioClip_LuckPaper;
                break;
            case eUiSound.QuestOpen:
                audioClip = m_AudioClip_QuestOpen;
                break;
            case eUiSound.QuestBack:
                audioClip = m_AudioClip_QuestBack;
                break;
            case eUiSound.TamGameStart:
                audioClip = m_AudioClip_TamGameStart;
                break;
        }

        // Uses plain Fx_Vol, so UI sounds are not lowered by heart ducking.
        m_AudioSource_Sub.volume = PALocalSettings.instance.Fx_Vol;
        m_AudioSource_Sub.PlayOneShot(audioClip);
    }
}
