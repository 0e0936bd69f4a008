/*
 * Keeps the client's accounts in one shared instance, tracks which account is current, and keeps
 * an estimate of server time. A login ack finds or creates the account by user id and makes it
 * current. Check and refresh acks then overwrite that current account, so it must already be set.
 * ResetServerTime stores the offset between server and device clocks. CalcCurrentServerTime,
 * called repeatedly, applies the offset, hands whole elapsed seconds to every account and, in the
 * game scene, ticks the current account.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using arca;
using System.Xml.Serialization;
using ProtoBuf;


public class PAGameDataManager{
    
    /// <summary>
    /// Created when the type is first initialized; all callers share this one manager and its
    /// account list.
    /// </summary>
    static public PAGameDataManager instance = new PAGameDataManager();
    private List<PAGameData_Account>    m_listAccount = new List<PAGameData_Account>();
	private PAGameData_Account			m_CurrentAccount;

    /// <summary>
    /// The Unix epoch, the base for server times given in seconds. DateTime subtraction ignores
    /// Kind, so comparing values built on it with UtcNow behaves as UTC.
    /// </summary>
    private DateTime UNIX_BASE_TIME = new DateTime(1970, 1, 1, 0, 0, 0, 0);
    
	public DateTime GET_UNIX_BASE_TIME 
    {
        get { return UNIX_BASE_TIME; }
    }

	/// <summary>
	/// Server time minus device UTC time. It stays zero until one of the ResetServerTime methods
	/// runs.
	/// </summary>
	private TimeSpan	m_ServerTimeSpan = new TimeSpan(0);
	private DateTime	m_CurrentServerTime = DateTime.UtcNow;
	/// <summary>
	/// The server time up to which elapsed seconds have already been handed to the accounts.
	/// </summary>
	private DateTime    m_prevServerTime;
	public DateTime CurrentServerTime
	{
        get { return m_CurrentServerTime; }
	}
	
	
	public List<PAGameData_Account> GetAccountList()
	{
		return m_listAccount;
	}
	/// <summary>
	/// Linear search by user id. On a miss it appends a new account with that id, so it never
	/// returns null.
	/// </summary>
	private PAGameData_Account GetAccountByUserID(string strUserID)
	{
		for(int i = 0; i < m_listAccount.Count; i++ )
		{
			if( m_listAccount[i].UserId == strUserID )
			{
				return m_listAccount[i];
			}
		}
		
		PAGameData_Account account = MakeNewAccount();
		account.UserId = strUserID;
		return account;
	}
	public PAGameData_Account MakeNewAccount()
	{
		PAGameData_Account newAccount = new PAGameData_Account();
		m_listAccount.Add(newAccount);
		return newAccount;
	}
	
	/// <summary>
	/// Negative indices are ignored, which covers the -1 from GetCurrentAccountIdx when nothing is
	/// current. The current reference is cleared first so it cannot point at a removed account.
	/// </summary>
	public void DeleteAccountByIdx(int nIdx)
	{
		if( nIdx < 0 )
		{
			return;
		}
		
		if( m_CurrentAccount == m_listAccount[nIdx] )
		{
			m_CurrentAccount = null;
		}
		
		m_listAccount.RemoveAt(nIdx);
	}
	
	public void DeleteCurrentAccount()
	{
		DeleteAccountByIdx(GetCurrentAccountIdx());
	}
	
	
	/// <summary>
	/// A negative index gives null; an index at or past Count makes the list indexer throw.
	/// </summary>
	public PAGameData_Account GetAccountByIdx(int nIdx)
	{
		if(nIdx < 0)
		{		
			return null;
		}
		
		return m_listAccount[nIdx];
	}
	public int GetAccountCount()
	{
		return m_listAccount.Count;
	}
	
	public PAGameData_Account GetCurrentAccount()
	{
		return m_CurrentAccount;
	}
	
	
	public void SetCurrentAccount( PAGameData_Account currentAccount )
	{
		m_CurrentAccount = currentAccount;
	}
	
	/// <summary>
	/// Falls back to the first account when none is current. With an empty list the current account
	/// stays null.
	/// </summary>
	public void MakeSureHaveCurrentAccount( )
	{
		if( m_CurrentAccount != null )
		{
			return;
		}
		
		if( GetAccountCount() > 0)
		{
			SetCurrentAccount(0);
		}
		else
		{
			SetCurrentAccount(-1);
		}
		
	}
	
	/// <summary>
	/// A negative index clears the current account instead of indexing the list.
	/// </summary>
	public void SetCurrentAccount(int nIdx)
	{
		if( nIdx < 0 )
		{
			m_CurrentAccount = null;
			return;
		}
		
		m_CurrentAccount = m_listAccount[nIdx];
	}
	
	/// <summary>
	/// Matches by reference. It returns -1 when the current account is null or no longer in the
	/// list.
	/// </summary>
	public int GetCurrentAccountIdx()
	{
		for( int i = 0 ; i < m_listAccount.Count ; ++ i )
		{
			if( m_listAccount[i] == m_CurrentAccount )
			{
				return i;
			}
		}
		
		return -1;
	}
	
	public void RecvLoginAck(ARCACLIENT_LOGIN_ACK_PACKET packet, int nServerType, bool bGuestLogin)
	{
		// Current must be assigned before SetArcaAccountInfo, because that method writes through
		// m_CurrentAccount.
		m_CurrentAccount = GetAccountByUserID(packet.account_info.user_id);
		m_CurrentAccount.ServerType = nServerType;
		
		SetArcaAccountInfo(packet.account_info, bGuestLogin);
	}
	
	public void RecvLoginCheckAck( ARCACLIENT_LOGIN_CHECK_ACK_PACKET packet )
	{
		SetArcaAccountInfo(packet.account_info, false);
	}
	
	public void RecvLoginRefreshAck( ARCACLIENT_LOGIN_REFRESH_ACK_PACKET packet )
	{
		SetArcaAccountInfo(packet.account_info, false);
	}
	
	/// <summary>
	/// The user id is always overwritten. Every other field is copied only when the packet flags it
	/// as specified, so absent fields keep their previous values.
	/// </summary>
	private void SetArcaAccountInfo( ArcaAccount arcaAccount, bool bGuestLogin )
	{
		m_CurrentAccount.UserId = arcaAccount.user_id;
		if( arcaAccount.user_centerSpecified ){m_CurrentAccount.UserCenter = arcaAccount.user_center;}
		if( arcaAccount.user_nameSpecified ){m_CurrentAccount.UserName = arcaAccount.user_name;}
		if( arcaAccount.portal_nameSpecified ){m_CurrentAccount.PortalName = arcaAccount.portal_name;}
		if( arcaAccount.statusSpecified ){m_CurrentAccount.Status = arcaAccount.status;}
		if( arcaAccount.sessionSpecified ){m_CurrentAccount.Session = arcaAccount.session;}
		if( arcaAccount.session_secretSpecified ){m_CurrentAccount.SessionSecret = arcaAccount.session_secret;}
		if( arcaAccount.expire_atSpecified ){m_CurrentAccount.ExpireAt = arcaAccount.expire_at;}
		
		m_CurrentAccount.GuestLogin = bGuestLogin;
	}
	

	public void SetHuntingInfos( List<HuntingInfo> listHuntingInfo, bool bSetDisplayHuntingPoint)
	{
		// Needs a current account. The mana local push is rebuilt afterwards so it reflects the
		// new hunting data.
		m_CurrentAccount.SetHuntingInfos(listHuntingInfo, bSetDisplayHuntingPoint);
		
		PALocalSettings.instance.MakeLocalPush_Mana();
	}

	/// <summary>
	/// Seconds are added to the epoch; for example, ut = 90 gives the epoch plus one minute and
	/// thirty seconds.
	/// </summary>
	public DateTime UnixtimeToDatetime(long ut)
	{
	    return UNIX_BASE_TIME.AddSeconds(ut);
	}
	
	/// <summary>
	/// The device time is sampled before conversion. For example, if the server reports a time 1000
	/// s ahead of the device clock, the span becomes +1000 s and later calls add it to UtcNow.
	/// </summary>
	public void ResetServerTime(long nServerTime)
	{
		DateTime dt = DateTime.UtcNow;

	    m_CurrentServerTime = UnixtimeToDatetime(nServerTime);

        m_prevServerTime = m_CurrentServerTime;
	    Debug.Log("Server Time = " + m_CurrentServerTime);
	    Debug.Log("Client Time = " + dt);
	    m_ServerTimeSpan = m_CurrentServerTime - dt;
	}
	
	/// <summary>
	/// Treats the device clock as server time. UtcNow is read twice, so the stored span is near
	/// zero rather than exactly zero.
	/// </summary>
	public void ResetServerTime_TourMode()
	{
		DateTime dt = DateTime.UtcNow;
	
		m_CurrentServerTime = System.DateTime.UtcNow;
		m_prevServerTime = m_CurrentServerTime;
	    Debug.Log("TourMode Server Time = " + m_CurrentServerTime);
	    Debug.Log("TourMode Client Time = " + dt);
	    m_ServerTimeSpan = m_CurrentServerTime - dt;
	}

    public void CalcCurrentServerTime()
	{
		m_CurrentServerTime = System.DateTime.UtcNow + m_ServerTimeSpan;
	
		// Truncated to whole seconds. A negative difference, as when the device clock moves back,
		// passes nothing on and leaves the baseline in place.
		int  nElapsedSeconds = (int)(m_CurrentServerTime - m_prevServerTime).TotalSeconds;

        if (nElapsedSeconds > 0)
        {
            // The baseline advances only by the whole seconds reported, so fractions carry over.
            // For example, prev 10.0 and current 12.7 report 2 and move prev to 12.0; a later call
            // at 13.1 then reports 1.
            m_prevServerTime = m_prevServerTime.AddSeconds(nElapsedSeconds);
            for( int i = 0 ; i < m_listAccount.Count ; i ++ )
            {
                m_listAccount[ i ].ElapsedSeconds(nElapsedSeconds);
            }

            if (PAPersistent.Instance.CurrentSceneType == PAPersistent.eGameSceneType.v2Scene100_Game)
            {
	            if (m_CurrentAccount != null && m_CurrentAccount.HaveExpiredCharacter() && GetCurrentAccount().HaveExpiredCharacter())
	            {
	                if( LMHSceneGame.Instance != null ) { LMHSceneGame.Instance.AccountChanged(); }
	            }
            }
        }
        
		// The current account is ticked on every call in the game scene, even when no whole second
		// has passed.
		if( PAPersistent.Instance.CurrentSceneType == PAPersistent.eGameSceneType.v2Scene100_Game )
		{
	        if( m_CurrentAccount != null )
	        {
	            m_CurrentAccount.MyTick();
	        }
		}
	}

    /// <summary>
    /// True as soon as any account reports an expired character.
    /// </summary>
    private bool HaveExpiredCharacter()
    {
        for (int i = 0; i < m_listAccount.Count; i++)
        {
            if( m_listAccount[ i ].HaveExpiredCharacter() )
            {
                return true;
            }
        }
        return false;
    }
    
	/// <summary>
	/// Maximum over all accounts; 0 when the list is empty.
	/// </summary>
	public uint GetLongestManaRechargeTime()
	{
		uint longestTime = 0;
		uint tempTime = 0;
		for( int i = 0 ; i < m_listAccount.Count ; ++i )
		{
			tempTime = m_listAccount[i].GetLongestManaRechargeTime();
			if( tempTime > longestTime )
			{
				longestTime = tempTime;
			}
		}
		return longestTime;
	}
}
