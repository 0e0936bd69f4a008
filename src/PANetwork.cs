/*
 * Runs the client's connection lifecycle as a state machine that OnMyTick advances once per frame.
 * The transport callbacks inherited from LMNetworkReceiver only set a state, and the matching work
 * runs on the next tick. After connecting, a crypto handshake runs (RSA public key, then AES
 * sync), then the game config is fetched if missing, then login is notified. Once Connected, each
 * received packet goes to every feature sub-handler in m_listNetworkSub. Outgoing requests pass
 * through one pending slot plus one retry slot, so only one request is in flight at a time. A
 * keep-alive is sent after two idle minutes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PANetwork : LMNetworkReceiver
{
    /// <summary>
    /// States ending in _Start are one-shot. OnMyTick moves each one to a steady state before
    /// running its handler, so the handler runs once per event.
    /// </summary>
    public enum ePANetworkState_Connection
    {
        Disconnected_Start,
        WasNotConnected_Start,
        Disconnected,
        WaitConnect,
        TryConnectAgain,
        ConnectFail_Start,
        Connected_Start,
        Connected_SetCrypto,
        Connected_SetCryptoFinished,
        Connected,
        WaitQQLoginProcess,
    }
    private ePANetworkState_Connection stateConnection { get; set; }

    /// <summary>
    /// Post-incremented counter, so the first id handed out is 100, then 101, and so on.
    /// </summary>
    private uint m_uiClientTransactionIdCount = 100;
    private PAPacketAssemble m_Assemble = null;
    public override LMPacketAssemble GetAssemble() { return m_Assemble; }

    /// <summary>
    /// Like the other callbacks here, this only records the new state; the reconnect itself happens
    /// inside OnMyTick.
    /// </summary>
    public override void OnTryConnectAgain() { this.stateConnection = ePANetworkState_Connection.TryConnectAgain; }
    public override void OnConnectSuccess() { this.stateConnection = ePANetworkState_Connection.Connected_Start; }

    /// <summary>
    /// Jumps past the crypto handshake straight to the config and login step.
    /// </summary>
    public void OnConnectSuccess_Already() { this.stateConnection = ePANetworkState_Connection.Connected_SetCryptoFinished; }


    public override void OnConnectFailed() { this.stateConnection = ePANetworkState_Connection.ConnectFail_Start; }
    public override void OnDisconnected() { this.stateConnection = ePANetworkState_Connection.Disconnected_Start; }
    public override void OnWasNotConnected() { this.stateConnection = ePANetworkState_Connection.WasNotConnected_Start; }

    private string m_strAddressIP = "";
    private int m_nAddressPort = 0;
    /// <summary>
    /// Seconds left before a pending connect counts as failed. It is counted down with
    /// Time.deltaTime in WaitConnect.
    /// </summary>
    private float m_fWaitConnectTime = 0f;


    public uint MakeClientTransactionID()
    {
        return m_uiClientTransactionIdCount++;
    }

    /// <summary>
    /// Set by the constructor, so the most recently constructed PANetwork is the one reachable
    /// here.
    /// </summary>
    public static PANetwork Instance = null;

    //////////////////////////////////////////////////////////////////////////////////////////////////////////

    private PANetwork_2_Crypto m_Network_2_Crypto = null;
    private PANetwork_GameConfig m_Network_GameConfig = null;
    private PANetwork_Login m_Network_Login = null;
    private PANetwork_Logout m_Network_Logout = null;
    private PANetwork_Device m_Network_Device = null;
    private PANetwork_Notice m_Network_Notice = null;
    private PANetwork_HuntingInfo m_Network_Huntinginfo = null;
    private PANetwork_CharacterList m_Network_CharacterList = null;
    private PANetwork_TamInfo m_Network_TamInfo = null;
    private PANetwork_Inventory m_Network_Inventory = null;
    private PANetwork_2_BossStage m_Network_2_BossStage = null;
    private PANetwork_2_Skill m_Network_2_Skill = null;
    private PANetwork_2_Quest m_Network_2_Quest = null;
    private PANetwork_2_Achievement m_Network_2_Achievement = null;
    private PANetwork_2_TamGame m_Network_2_TamGame = null;
    private PANetwork_2_RaffleTicket m_Network_2_RaffleTicket = null;
    private PANetwork_2_UserSetting m_Network_2_UserSetting = null;
    private PANetwork_2_Enchant m_Network_2_Enchant = null;
    private PANetwork_Shop m_Network_Shop = null;
    private PANetwork_Event m_Network_Event = null;
    private PANetwork_2_InitMobSdk m_Network_2_InitMobSdk = null;
    private PANetwork_2_MobSdk m_Network_2_MobSdk = null;

    /// <summary>
    /// Holds every sub-handler. List order is the order in which each one gets ProcessPackets in
    /// Connected and Disconnected on disconnect.
    /// </summary>
    private List<PANetworkSub> m_listNetworkSub = null;

    public PANetwork()
    {
        PANetwork.Instance = this;
        m_Assemble = new PAPacketAssemble();
        m_Network_2_Crypto = new PANetwork_2_Crypto();
        m_Network_GameConfig = new PANetwork_GameConfig();
        m_Network_Login = new PANetwork_Login();
        m_Network_Logout = new PANetwork_Logout();
        m_Network_Device = new PANetwork_Device();
        m_Network_Notice = new PANetwork_Notice();
        m_Network_Huntinginfo = new PANetwork_HuntingInfo();
        m_Network_CharacterList = new PANetwork_CharacterList();
        m_Network_TamInfo = new PANetwork_TamInfo();
        m_Network_Inventory = new PANetwork_Inventory();
        m_Network_2_BossStage = new PANetwork_2_BossStage();
        m_Network_2_Skill = new PANetwork_2_Skill();
        m_Network_2_Quest = new PANetwork_2_Quest();
        m_Network_2_Achievement = new PANetwork_2_Achievement();
        m_Network_2_TamGame = new PANetwork_2_TamGame();
        m_Network_2_RaffleTicket = new PANetwork_2_RaffleTicket();
        m_Network_2_UserSetting = new PANetwork_2_UserSetting();
        m_Network_2_Enchant = new PANetwork_2_Enchant();
        m_Network_Shop = new PANetwork_Shop();
        m_Network_Event = new PANetwork_Event();
        m_Network_2_InitMobSdk = new PANetwork_2_InitMobSdk();
        m_Network_2_MobSdk = new PANetwork_2_MobSdk();

        m_listNetworkSub = new List<PANetworkSub>();
        m_listNetworkSub.Add(m_Network_2_Crypto);
        m_listNetworkSub.Add(m_Network_GameConfig);
        m_listNetworkSub.Add(m_Network_Login);
        m_listNetworkSub.Add(m_Network_Logout);
        m_listNetworkSub.Add(m_Network_Device);
        m_listNetworkSub.Add(m_Network_Notice);
        m_listNetworkSub.Add(m_Network_Huntinginfo);
        m_listNetworkSub.Add(m_Network_CharacterList);
        m_listNetworkSub.Add(m_Network_TamInfo);
        m_listNetworkSub.Add(m_Network_Inventory);
        m_listNetworkSub.Add(m_Network_2_BossStage);
        m_listNetworkSub.Add(m_Network_2_Skill);
        m_listNetworkSub.Add(m_Network_2_Quest);
        m_listNetworkSub.Add(m_Network_2_Achievement);
        m_listNetworkSub.Add(m_Network_2_TamGame);
        m_listNetworkSub.Add(m_Network_2_RaffleTicket);
        m_listNetworkSub.Add(m_Network_2_UserSetting);
        m_listNetworkSub.Add(m_Network_2_Enchant);
        m_listNetworkSub.Add(m_Network_2_InitMobSdk);
        m_listNetworkSub.Add(m_Network_2_MobSdk);
        m_listNetworkSub.Add(m_Network_Shop);
        m_listNetworkSub.Add(m_Network_Event);

        m_CurrentSendPacket = null;
        m_CurrentSendPacket_ForRetry = null;

        // A new instance starts idle, with no connection attempt and no pending packet.
        this.stateConnection = ePANetworkState_Connection.Disconnected;
    }

    public void ConnectToServer(string strIP, int nPort)
    {
        m_strAddressIP = strIP;
        m_nAddressPort = nPort;

        this.stateConnection = ePANetworkState_Connection.WaitConnect;
        // The 30-second budget is set only here. ConnectToServer_TryAgain does not reset it, so
        // retries share whatever time is left.
        m_fWaitConnectTime = 30f;
        LMNetworkManager.instance.Connect(m_strAddressIP, m_nAddressPort);
    }
    private void ConnectToServer_TryAgain()
    {
        this.stateConnection = ePANetworkState_Connection.WaitConnect;
        LMNetworkManager.instance.Connect(m_strAddressIP, m_nAddressPort);
    }

    public void ForceDisconnect()
    {
        // Asks the transport to disconnect only when the state is not already Disconnected. The
        // transient states, including the _Start ones, still pass this check.
        if (this.stateConnection != ePANetworkState_Connection.Disconnected)
        {
            Debug.Log("ForceDisconnect");
            LMNetworkManager.instance.DisconnectAndNotify(0);
        }
    }

    public void OnMyTick()
    {
        // Each one-shot case stores its follow-up state before calling its handler. If the handler
        // sets the state again, for example through a synchronous callback, the handler's value
        // wins.
        switch (this.stateConnection)
        {
            case ePANetworkState_Connection.Disconnected_Start:
                this.stateConnection = ePANetworkState_Connection.Disconnected;
                tick_Disconnectted_Start();
                break;

            case ePANetworkState_Connection.WasNotConnected_Start:
                this.stateConnection = ePANetworkState_Connection.Disconnected;
                tick_WasNotConnected_Start();
                break;

            case ePANetworkState_Connection.Disconnected:
                tick_Disconnectted();
                break;

            case ePANetworkState_Connection.WaitConnect:
                tick_WaitConnect_CheckTimeOut();
                break;

            // Goes straight back to WaitConnect without resetting m_fWaitConnectTime.
            case ePANetworkState_Connection.TryConnectAgain:
                ConnectToServer_TryAgain();
                break;

            case ePANetworkState_Connection.ConnectFail_Start:
                this.stateConnection = ePANetworkState_Connection.Disconnected;
                tick_ConnectFail_Start();
                break;

            case ePANetworkState_Connection.Connected_Start:
                // The state changes before the RSA request, so handshake replies are popped by
                // tick_Connected_SetCrypto and reach only the crypto handler.
                this.stateConnection = ePANetworkState_Connection.Connected_SetCrypto;
                tick_Connectted_Start();
                break;

            case ePANetworkState_Connection.Connected_SetCrypto:
                tick_Connected_SetCrypto();
                break;

            case ePANetworkState_Connection.Connected_SetCryptoFinished:
                this.stateConnection = ePANetworkState_Connection.Connected;
                tick_Connectted_SetCryptoFinished();
                break;

            case ePANetworkState_Connection.Connected:
                tick_Connectted();
                break;
        }
    }

    private void tick_WaitConnect_CheckTimeOut()
    {
        // At 60 frames per second deltaTime is about 0.0167, so the 30-second budget runs out
        // after roughly 1800 ticks.
        m_fWaitConnectTime -= Time.deltaTime;

        if (m_fWaitConnectTime <= 0f)
        {
            m_fWaitConnectTime = 0f;

            // Drops the attempt, then moves to ConnectFail_Start, which the next tick handles.
            LMNetworkManager.instance.Disconnect();
            Debug.Log("Connect failed (TimeOut)");
            OnConnectFailed();
        }
    }

    #region Disconnected Flow

    private void tick_Disconnectted_Start()
    {
        // Every sub-handler is told the connection is gone, in list order.
        foreach (var pan in m_listNetworkSub)
            pan.Disconnected();

        // 호출 초기화
        if (m_CurrentSendPacket != null)
        {
            // An unsent request moves to the retry slot, so OnNetworkRetry can queue it again. If
            // one is already in the retry slot, it is left as it is.
            m_CurrentSendPacket_ForRetry = m_CurrentSendPacket;
            m_CurrentSendPacket = null;
        }
        else if (m_CurrentSendPacket_ForRetry != null)
        {
        }

        PAGlobalUI.Instance.OnNetworkDisconnected();
    }
    private void tick_WasNotConnected_Start()
    {
        foreach (var pan in m_listNetworkSub)
            pan.Disconnected();

        if (m_CurrentSendPacket != null)
        {
            m_CurrentSendPacket_ForRetry = m_CurrentSendPacket;
            m_CurrentSendPacket = null;
        }
        else if (m_CurrentSendPacket_ForRetry != null)
        {
        }

        PAGlobalUI.Instance.OnNetworkWasNotConnected();
    }

    private void tick_Disconnectted()
    {
        // While disconnected, a pending request (queued by SendPacket or OnNetworkRetry) triggers
        // a login check by code. A failed check clears the request in OnLoginCheckFinished.
        if (m_CurrentSendPacket != null)
        {
            ////// Disconnect but send packet exist req login again
            m_Network_Login.DoLoginCheckByCode(OnLoginCheckFinished);

        }
    }

    #endregion


    #region ConnectFail Flow

    private void tick_ConnectFail_Start()
    {
        // 호출 초기화
        if (m_CurrentSendPacket != null)
        {
            m_CurrentSendPacket_ForRetry = m_CurrentSendPacket;
            m_CurrentSendPacket = null;
        }
        else if (m_CurrentSendPacket_ForRetry != null)
        {
        }

        PAGlobalUI.Instance.OnNetworkConnectFailed();
    }

    #endregion


    #region Connected Flow

    private void tick_Connectted_Start()
    {
        Debug.Log("tick_Connectted_Start()");
        // Starts the handshake chain: the RSA public key reply calls OnRecvRsaPublicKey, and the
        // AES sync reply calls OnRecvSynAes.
        m_Network_2_Crypto.DoRequestRsaPublicKey(OnRecvRsaPublicKey);
    }

    private void OnRecvRsaPublicKey()
    {
        Debug.Log("OnRecvRsaPublicKey()");
        m_Network_2_Crypto.DoRequestSynAes(OnRecvSynAes);
    }

    private void OnRecvSynAes()
    {
        Debug.Log("OnRecvSynAes()");
        // Handshake done. The next tick loads the config if needed, then notifies login.
        this.stateConnection = ePANetworkState_Connection.Connected_SetCryptoFinished;
    }

    private void tick_Connected_SetCrypto()
    {
        // Pops at most one packet per tick, and only the crypto handler sees it during the
        // handshake.
        if (LMNetworkManager.instance.PacketExists())
        {
            LMPacket packetReceived = LMNetworkManager.instance.PopPacket();
            Debug.Log("crypto packet received : " + ((PAProtocols)packetReceived.Command).ToString());
            m_Network_2_Crypto.ProcessPackets(packetReceived);
        }
    }

    public bool HaveConfig()
    {
        return m_Network_GameConfig.HaveConfig();
    }

    private void tick_Connectted_SetCryptoFinished()
    {
        // A config kept from an earlier connection skips the request, so reconnects go straight to
        // login.
        if (HaveConfig())
            m_Network_Login.ConnectSuccess();
        else
            m_Network_GameConfig.DoRequestGameConfig(OnRecvGameConfig);
    }

    private void OnRecvGameConfig()
    {
        m_Network_Login.ConnectSuccess();
    }

    private void tick_Connectted()
    {
        // One packet per tick is popped, and every sub-handler in the list receives it.
        if (LMNetworkManager.instance.PacketExists())
        {
            LMPacket packetReceived = LMNetworkManager.instance.PopPacket();
            Debug.Log("packet received : " + ((PAProtocols)packetReceived.Command).ToString());

            foreach (var pan in m_listNetworkSub)
                pan.ProcessPackets(packetReceived);
        }

        // 전송요청 패킷이 있으면
        if (m_CurrentSendPacket != null)
        {
            // A queued request stays in the slot until login is complete. Once sent, it moves to
            // the retry slot so the indicator's retry can send it again.
            if (m_Network_Login.IsLogedIn)
            {
                LMNetworkManager.instance.SendPacket(m_CurrentSendPacket);
                m_CurrentSendPacket_ForRetry = m_CurrentSendPacket;
                m_CurrentSendPacket = null;
            }
        }
        else
        {
            // 연결 체크등을 하기위해
            if ((DateTime.UtcNow - LMNetworkManager.instance.LastPacketSentTime).TotalSeconds >= 2 * 60)
            {
                LMNetworkManager.instance.CheckConnection();
                if (LMNetworkManager.instance.isConnected)
                {
                    // 지난 패킷 전송후 2분이 지나서 CheckConnection 한 경우 살아있는지 확인 패킷 전송
                    arca.ARCACLIENT_ALIVE_REQ_PACKET clientAliveRequest = new arca.ARCACLIENT_ALIVE_REQ_PACKET();
                    // The keep-alive uses a fresh transaction id, and sending it also refreshes
                    // LastPacketSentTime for the next 120-second check.
                    clientAliveRequest.transaction_id = (int)MakeClientTransactionID();
                    LMNetworkManager.instance.SendPacket(LMPacket.Factory(1, clientAliveRequest));
                }
            }
        }
    }
    #endregion

    public PANetwork_Login GetLoginNetwork(){ return m_Network_Login; }

    public void DoLoginForOnlyGameConfig(PANetwork_Login.OnLoginForOnlyGameConfigDelegate onLoginForOnlyGameConfigDelegate)
    {
        // In single test mode the config is built locally and the callback fires at once, with no
        // network traffic.
        if (PAPersistent.Instance.m_SingleVersionForTest == false)
            m_Network_Login.DoLoginForOnlyGameConfig(onLoginForOnlyGameConfigDelegate);
        else
        {
            m_Network_GameConfig.MakeGameConfigForSingleMode();
            onLoginForOnlyGameConfigDelegate.Invoke();
        }
    }
    public void DoLogin(string strID, string strPassword, PANetwork_Login.OnLoginDelegate onLoginDelegate)
    {
        m_Network_Login.DoLogin(strID, strPassword, onLoginDelegate);
    }
    public void DoLoginToken(string strLoginInfo, PANetwork_Login.OnLoginDelegate onLoginDelegate)
    {
        m_Network_Login.DoLoginToken(strLoginInfo, onLoginDelegate);
    }
    public void DoLoginCaptcha(string strID, string strPassword, string strCaptchaKey, string strCaptchaText, PANetwork_Login.OnLoginDelegate onLoginDelegate)
    {
        m_Network_Login.DoLoginCaptcha(strID, strPassword, strCaptchaKey, strCaptchaText, onLoginDelegate);
    }
    public void DoLoginCheck(int nLoginDataIndex, PANetwork_Login.OnLoginCheckDelegate onLoginCheckDelegate)
    {
        m_Network_Login.DoLoginCheck(nLoginDataIndex, onLoginCheckDelegate);
    }
    public void DoGuestLogin(PANetwork_Login.OnLoginDelegate onLoginDelegate)
    {
        m_Network_Login.DoGuestLogin(onLoginDelegate);
    }
    public void DoRequestLogout(string strSession, PANetwork_Logout.OnLogoutDelegate onLogoutDelegate)
    {
        // Lets the MobSdk handler handle logout before the logout request is issued.
        PANetwork.Instance.GetModSdkNetwork().ProcessLogout();
        m_Network_Logout.DoRequestLogout(strSession, onLogoutDelegate);
    }

    public void DoRequestRegisterDevice(PAGameData_Account account, PANetwork_Device.OnRegisterDeviceDelegate onRegisterDeviceDelegate)
    {
        m_Network_Device.DoRequestRegisterDevice(account, onRegisterDeviceDelegate);
    }
    public void DoRequestUnregisterDevice(PAGameData_Account account, PANetwork_Device.OnUnregisterDeviceDelegate onUnregisterDeviceDelegate)
    {
        m_Network_Device.DoRequestUnregisterDevice(account, onUnregisterDeviceDelegate);
    }
    public void DoRequestNotice(PANetwork_Notice.OnNoticeDelegate onNoticeDelegate)
    {
        m_Network_Notice.DoRequestNotice(onNoticeDelegate);
    }
    public void DoRequestHuntingInfo(PANetwork_HuntingInfo.OnHuntingInfoDelegate onHuntingInfoDelegate)
    {
        m_Network_Huntinginfo.DoRequestHuntingInfo(onHuntingInfoDelegate);
    }
    public void DoRequestCharacterList(PANetwork_CharacterList.OnCharacterListDelegate onCharacterListDelegate)
    {
        m_Network_CharacterList.DoRequestCharacterList(onCharacterListDelegate);
    }
    public void DoRequestTamInfo(PANetwork_TamInfo.OnTamInfoDelegate onTamInfoDelegate)
    {
        m_Network_TamInfo.DoRequestTamInfo(onTamInfoDelegate);
    }
    public PANetwork_Inventory GetInventoryNetwork(){ return m_Network_Inventory; }
    public PANetwork_2_BossStage GetBossStageNetwork(){ return m_Network_2_BossStage; }
    public PANetwork_2_Skill GetSkillNetwork() { return m_Network_2_Skill; }
    public PANetwork_2_Quest GetQuestNetwork() { return m_Network_2_Quest; }
    public PANetwork_2_Achievement GetAchievementNetwork() { return m_Network_2_Achievement; }
    public PANetwork_2_TamGame GetTamGameNetwork() { return m_Network_2_TamGame; }
    public PANetwork_2_RaffleTicket GetRaffleTicketNetwork() { return m_Network_2_RaffleTicket; }
    public PANetwork_2_UserSetting GetUserSettingNetwork() { return m_Network_2_UserSetting; }
    public PANetwork_2_Enchant GetEnchantNetwork() { return m_Network_2_Enchant; }
    public PANetwork_Shop GetShopNetwork() { return m_Network_Shop; }
    public PANetwork_2_InitMobSdk GetInitMobSdkNetwork() { return m_Network_2_InitMobSdk; }
    public PANetwork_2_MobSdk GetModSdkNetwork() { return m_Network_2_MobSdk; }

    public bool IsLogedIn()
    {
        return m_Network_Login.IsLogedIn;
    }

    ////

    public arca.ARCACLIENT_GAME_CONFIG_ACK_PACKET GetConfigAckPacket()
    {
        return m_Network_GameConfig.GetConfigAckPacket();
    }

    public arca.HuntingConfig GetHuntingConfig()
    {
        return m_Network_GameConfig.GetHuntingConfig();
    }

    public arca.EnchantmentConfig GetEnchantConfig()
    {
        return m_Network_GameConfig.GetEnchantConfig();
    }

    ////
    public PANetwork_2_Crypto GetCryptoNetwork()
    {
        return m_Network_2_Crypto;
    }

    public PANetwork_Event GetEventNetwork() { return m_Network_Event; }

    ////////////////////////////////////////////
    // 전송요청
    // 한개의 송신 패킷만 보낼수 있다.
    // 응답을 받아야 보 낼수 있다.
    private LMPacket m_CurrentSendPacket = null;
    /// <summary>
    /// Holds the last request sent, or one interrupted by a disconnect, so OnNetworkRetry can queue
    /// it again.
    /// </summary>
    private LMPacket m_CurrentSendPacket_ForRetry = null;

    public void SendPacket(LMPacket packet)
    {
        Debug.Log("PANetwork.SendPacket : " + packet.Command.ToString());

        // Sending indicator
        PAGlobalUI.Instance.ShowNetworkIndicator(OnNetworkRetry);

        // A new request replaces any pending one and clears the retry slot. It is actually sent on
        // a later tick, once Connected and logged in.
        m_CurrentSendPacket = packet;
        m_CurrentSendPacket_ForRetry = null;
    }

    private void OnNetworkRetry()
    {
        // Logs "-1" when there is nothing to retry.
        Debug.Log("PANetwork.SendPacket : " + (m_CurrentSendPacket_ForRetry == null ? "-1" : m_CurrentSendPacket_ForRetry.Command.ToString()));

        // Sending indicator
        PAGlobalUI.Instance.ShowNetworkIndicator(OnNetworkRetry);

        // Moves the retry request back into the send slot. If the retry slot is empty, nothing is
        // queued afterwards.
        m_CurrentSendPacket = m_CurrentSendPacket_ForRetry;
        m_CurrentSendPacket_ForRetry = null;
    }

    private void OnLoginCheckFinished(int resultCode, string strErrorNo)
    {
        // Login check fail
        if (resultCode != 0)
        {
            // A failed check drops both the pending and the retry requests, so nothing is resent
            // after the forced disconnect.
            m_CurrentSendPacket = null;
            m_CurrentSendPacket_ForRetry = null;

            // Login indicator 처리
            PAGlobalUI.Instance.HideNetworkIndicator();
            LMNetworkManager.instance.DisconnectAndNotify(0);

            // note. 현재 리면호출 하지 않으면 첫화면으로 가지 않음.
            PAGameDataManager.instance.DeleteCurrentAccount();
            PALocalSettings.instance.OnLoginDatasChanged();

            // Login 실패 메세지 박스 / 메세지 박스 콜백에 접속 시도할 화면 이동(게임모드, 로그인 화면)
            if (string.IsNullOrEmpty(strErrorNo))
            {
                PAGlobalUI.Instance.NetworkError(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "LoginFail") + "(" + resultCode + ")");
            }
            else
            {
                // With resultCode 5 and strErrorNo "E1", the shown text ends with "(5:E1)";
                // without an error number it ends with "(5)".
                PAGlobalUI.Instance.NetworkError(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "LoginFail") + "(" + resultCode + ":" + strErrorNo + ")");
            }


            // The next scene is set to the game scene type after the error is shown.
            PAPersistent.Instance.SetNextSceneType(PAPersistent.eGameSceneType.v2Scene100_Game);
        }
        // Login check success
        else
        {
        }


    }

    public void NetworkError(string strError)
    {
        Debug.LogError(strError);
        PAGlobalUI.Instance.NetworkError(strError);
    }

    /// <summary>
    /// Passes the result of a login check performed elsewhere on to the login handler.
    /// </summary>
    public void DoFinishLoginCheck(int nResultCode, string strErrNo)
    {
        m_Network_Login.FinishedLoginCheck(nResultCode, strErrNo);
    }
}

////

public abstract class PANetworkSub
{
    /// <summary>
    /// Every handler receives each packet popped in Connected, whatever its command, and gets
    /// Disconnected on each disconnect and failed first connection.
    /// </summary>
    public abstract void ProcessPackets(LMPacket packet);
    public abstract void Disconnected();
}
