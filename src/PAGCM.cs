/*
 * Registers the Android device for GCM through static fields and methods on the current Unity
 * activity. It then keeps one saved account's server-side device registration in step with the
 * token the device reports. StartGCM hands over the sender ID and this object's name. The token
 * arrives later through OnRegistered or OnAlreadyRegistered, and only these two set CanUseGCM.
 * CheckAccountGCM then runs a chain of network callbacks: an optional unregister, then a register,
 * then the caller's delegate exactly once. The iPhone branch does nothing.
 */
using UnityEngine;

public class PAGCM : MonoBehaviour 
{
	/// <summary>
	/// Set in every Awake, so the instance that awoke last is the one reached through Instance.
	/// </summary>
	public static PAGCM Instance = null;

	public delegate void OnCheckAccountGCMDelegate();
	
	private bool				m_bCanUseGCM = false;
	

	public 	string				SendID = "SendID";
	private string				m_strDeviceToken = string.Empty;
	
	public bool CanUseGCM	{	get { return m_bCanUseGCM; }	}
	
	public string DeviceToken	{	get { return m_strDeviceToken; }	}
	
	/// <summary>
	/// True when the last token came through OnRegistered. It forces re-registration in
	/// CheckAccountGCM_Check and is cleared when that check finishes.
	/// </summary>
	private bool				m_bNewDeviceToken = false;
	
	public bool IsNewDeviceToken	{	get { return m_bNewDeviceToken; }	}
	
	
	private OnCheckAccountGCMDelegate 	m_OnCheckAccountGCMDelegate = null;
	/// <summary>
	/// Index of the account being checked. Every network callback looks the account up again by
	/// this index.
	/// </summary>
	private int							m_nGCMRegisteredAccountIdx = -1;
	
	void Awake()
	{
		Instance = this;
	}
	
	public void StartGCM() 
	{
		if ( RuntimePlatform.Android == Application.platform )
		{
			if(string.IsNullOrEmpty(SendID))
			{
				m_bCanUseGCM = false;
				return;
			}
			
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			if(null != jc)
			{
				AndroidJavaObject ajo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				
				if(null != ajo)
				{
					// The activity reports whether GCM is available. Only then does it get the
					// sender ID and object name and get asked to register.
					bool bCanUseGCM = ajo.GetStatic<bool>("CanUseGCM");
					if(true == bCanUseGCM)
					{
						Debug.Log("Can use GCM : bCanUseGCM = true");
						
						ajo.SetStatic<string>("StringSendID", SendID);
						ajo.SetStatic<string>("UnityGcmGameObjectName", gameObject.name);
				
						ajo.Call("GcmRegisterID");
					}
					else
					{
						Debug.Log("Cannot use GCM : bCanUseGCM = false");
					}
					
				}
			}
		}
		else if ( RuntimePlatform.IPhonePlayer == Application.platform )
		{
			// iPhone version
		}
	}
	
	
	
	
	
	public void CheckAccountGCM(OnCheckAccountGCMDelegate onCheckAccountGCMDelegate)
	{
		Debug.Log("CheckAccountGCM : CanUseGCM = " + CanUseGCM.ToString() + "   GetAccountCount() = " + PAGameDataManager.instance.GetAccountCount().ToString());
		
		// With no token or no saved account, the delegate runs at once and is not stored, so
		// CheckAccountGCM_Finished will not call it again.
		if(false == CanUseGCM || 0 == PAGameDataManager.instance.GetAccountCount())
		{
			onCheckAccountGCMDelegate();
			return;
		}
		
		m_OnCheckAccountGCMDelegate = onCheckAccountGCMDelegate;
		FindGCMRegisteredAccountIdx();
		CheckAccountGCM_Check();
	}
	
	
	
	/// <summary>
	/// Picks the first account flagged as registered, or 0 when none is. With accounts 0 to 2 and
	/// only account 1 registered, the index is 1.
	/// </summary>
	void FindGCMRegisteredAccountIdx()
	{
		m_nGCMRegisteredAccountIdx = 0;
		for(int i = 0; i < PAGameDataManager.instance.GetAccountCount(); i++)
		{
			Debug.LogWarning("account " + i.ToString() + " name = " + PAGameDataManager.instance.GetAccountByIdx(i).UserName);
			if(true == PAGameDataManager.instance.GetAccountByIdx(i).GcmRegistered)
			{
				m_nGCMRegisteredAccountIdx = i;
				Debug.Log("FindGCMRegisteredAccountIdx()    m_nGCMRegisteredAccountIdx = " + m_nGCMRegisteredAccountIdx.ToString());
				Debug.Log("GetCurrentAccountIdx() = " + PAGameDataManager.instance.GetCurrentAccountIdx().ToString());
				return;
			}
		}
	}
	
	void CheckAccountGCM_Check()
	{
		// Only the current account is handled. In the example above, if account 2 is current, the
		// check finishes without any request.
		if(m_nGCMRegisteredAccountIdx != PAGameDataManager.instance.GetCurrentAccountIdx())
		{
			Debug.Log("m_nGCMRegisteredAccountIdx != PAGameDataManager.instance.GetCurrentAccountIdx()  ->  CheckAccountGCM_Finished()");
			CheckAccountGCM_Finished();
			return;
		}
		
		PAGameData_Account account = PAGameDataManager.instance.GetAccountByIdx(m_nGCMRegisteredAccountIdx);
			
		Debug.LogWarning("m_nGCMRegisteredAccountIdx = " + m_nGCMRegisteredAccountIdx.ToString());
		Debug.LogWarning("account.UserId = " + account.UserId.ToString());
		Debug.LogWarning("account.UserName = " + account.UserName.ToString());
		
		// Order of checks: an unregistered account is registered. A new token, or a stored token
		// that differs from the current one, leads to unregister then register. Otherwise nothing
		// is sent.
		if(false == account.GcmRegistered)
		{
			//등록 필요
			Debug.Log("CheckAccountGCM_Check()      DoRequestRegisterDevice");
			PANetwork.Instance.DoRequestRegisterDevice(account, CheckAccountGCM_RegisterDelegate);
		}
		else if(true == IsNewDeviceToken)
		{
			//등록은 있는데...새로운 디바이스토큰이면 다시 반드시 등록해야한다.
			Debug.Log("CheckAccountGCM_Check()      NewDeviceToken.. DoRequestUnregisterDevice");
			PANetwork.Instance.DoRequestUnregisterDevice(account, CheckAccountGCM_UnregisterDelegate);
		}
		else if(null != account.GcmRegisteredDeviceToken && 
			    account.GcmRegisteredDeviceToken.Length > 0 && 
				account.GcmRegisteredDeviceToken != DeviceToken)
		{
			//DeviceToken이 변경됨..OnRegistered()
			Debug.Log("CheckAccountGCM_Check()      DeviceToken Changed.. DoRequestUnregisterDevice");
			PANetwork.Instance.DoRequestUnregisterDevice(account, CheckAccountGCM_UnregisterDelegate);
		}
		else
		{
			Debug.Log("CheckAccountGCM_Check()      CheckAccountGCM_Finished");
			CheckAccountGCM_Finished();
		}
	}
	
	void CheckAccountGCM_UnregisterDelegate(arca.ARCACLIENT_UNREGISTER_DEVICE_ACK_PACKET ackPacket)
	{
		PAGameData_Account account = PAGameDataManager.instance.GetAccountByIdx(m_nGCMRegisteredAccountIdx);
		// The local flag is cleared whatever the server answered, and registration is requested
		// either way.
		account.SetGcmRegistered(false, string.Empty);
		

		if(null != ackPacket &&
			arca.ARCACLIENT_UNREGISTER_DEVICE_ACK_PACKET.eResult.ARCANET_SUCCESS == ackPacket.result)
		{
			Debug.Log("Account[" + m_nGCMRegisteredAccountIdx.ToString() + "] GCM Unregister old DeviceToken... Success");    
		}
		else
		{
			Debug.Log("Account[" + m_nGCMRegisteredAccountIdx.ToString() + "] GCM Unregister old DeviceToken... Fail");    
		}
		
		PANetwork.Instance.DoRequestRegisterDevice(account, CheckAccountGCM_RegisterDelegate);
	}
	
	void CheckAccountGCM_RegisterDelegate(arca.ARCACLIENT_REGISTER_DEVICE_ACK_PACKET ackPacket)
	{
		PAGameData_Account account = PAGameDataManager.instance.GetAccountByIdx(m_nGCMRegisteredAccountIdx);

		// Only a non-null packet with ARCANET_SUCCESS saves the current token on the account.
		// Anything else leaves the account unregistered.
		if(null != ackPacket && 
			arca.ARCACLIENT_REGISTER_DEVICE_ACK_PACKET.eResult.ARCANET_SUCCESS == ackPacket.result)
		{
			account.SetGcmRegistered(true, m_strDeviceToken);
			Debug.Log("Account[" + m_nGCMRegisteredAccountIdx.ToString() + "] GCM Register... Success");    
		}
		else
		{
			account.SetGcmRegistered(false, string.Empty);
			Debug.Log("Account[" + m_nGCMRegisteredAccountIdx.ToString() + "] GCM Register... Fail");    
		}
		
		CheckAccountGCM_Finished();
	}
	
	
	void CheckAccountGCM_Finished()
	{
		m_bNewDeviceToken = false;
		if(null != m_OnCheckAccountGCMDelegate)
		{
			// The field is cleared before the call, so a CheckAccountGCM started inside the
			// callback keeps its own delegate and the old one runs only once.
			OnCheckAccountGCMDelegate onCheckAccountGCM = m_OnCheckAccountGCMDelegate;
			m_OnCheckAccountGCMDelegate = null;
			onCheckAccountGCM();
		}
	}
	
	
	
	
	
	
	/// <summary>
	/// Called with the token from a fresh registration. A null or empty token is only logged and
	/// changes nothing.
	/// </summary>
	public void OnRegistered(string strDeviceToken)
	{
		if(null != strDeviceToken && strDeviceToken.Length > 0)
		{
			m_bCanUseGCM = true;
			m_strDeviceToken = strDeviceToken;
			m_bNewDeviceToken = true;
			Debug.Log("GCM OnRegistered(). DeviceToken = " + m_strDeviceToken);
		}
		else
		{
			Debug.Log("GCM OnRegistered(). DeviceToken = NULL");
		}
	}

	
	/// <summary>
	/// Unlike OnRegistered, the token is not marked new, so only a mismatch with the account's
	/// stored token causes re-registration.
	/// </summary>
	public void OnAlreadyRegistered(string strDeviceToken)
	{
		if(null != strDeviceToken && strDeviceToken.Length > 0)
		{
			m_bCanUseGCM = true;
			m_strDeviceToken = strDeviceToken;
			m_bNewDeviceToken = false;
			Debug.Log("GCM OnAlreadyRegistered(). DeviceToken = " + m_strDeviceToken);
		}
		else
		{
			Debug.Log("GCM OnAlreadyRegistered(). DeviceToken = NULL");
		}
	}
}
