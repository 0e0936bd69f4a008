/*
 * Keeps the player's local options (volumes, notification toggle, tutorial flag, banner
 * suppression, inventory sort, install-log flag), the non-guest login accounts and per-character
 * request codes, and stores them in an encrypted file under Application.persistentDataPath.
 * InitializeLocalSettings must run first. It derives the device key, sets defaults, and then
 * LoadDatas strips the encryption layers while LoadDatas_Sub overwrites the defaults from XML.
 * Setters mostly change memory only, and SaveLocalSettings writes the file and pushes the
 * notification flag to the Android activity. Each character's request code is multiplied by ten to
 * give it three Android local notification slots, which SetArcaCharacter schedules or clears; slot
 * 0 belongs to the mana notification.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;
using System.Linq;  // using LINQ

using arca;

[CryptoObfuscatorHelper.Obfuscation(Feature = "encryptmethod", Exclude = false)]
public class PALocalSettings
{
    /// <summary>
    /// IsInitialized stays false until InitializeLocalSettings has loaded the file and applied
    /// sound settings.
    /// </summary>
    public PALocalSettings()
    {
        IsInitialized = false;
    }

    /// <summary>
    /// Links a character ID to the request code that numbers its notification slots. The ID is
    /// stored both here and as the dictionary key.
    /// </summary>
    private class cCharacterRequestCode
    {
        public UInt64 m_ulArcaCharacterId;
        public int m_nRequestCode;
    }


    /// <summary>
    /// These four characters open the inner payload, and LoadDatas checks them after removing the
    /// two outer encryption layers. Files that only open with the single-layer fallback are checked
    /// against m_SaveSign_Old instead.
    /// </summary>
    private char[] m_SaveSign = {'N', 'L', 'M', 'H'};      // for New Encryption
    private char[] m_SaveSign_Old = {'L', 'M', 'H', 'S'};    // for "LMHS"
    /// <summary>
    /// makeDeviceID replaces this value. It must be exactly 16 hex characters, because
    /// StringToByteArray turns it into the 8-byte m_DeviceKey.
    /// </summary>
    private string m_strDeviceID = "0011223344556677";
    /// <summary>
    /// This 8-byte key is the outermost encryption layer of the save file. It stays null until
    /// makeDeviceID runs, so saving or loading needs InitializeLocalSettings to have started first.
    /// </summary>
    private byte[] m_DeviceKey;


    //---------------------------------------------------------------------------------------------
    public static PALocalSettings instance = new PALocalSettings ();
    //---------------------------------------------------------------------------------------------

    public bool IsInitialized { get; private set; }

    /// <summary>
    /// Both volumes default to 1.0. Files that only have the BGM or Fx boolean attributes map to
    /// 1.0 or 0.0.
    /// </summary>
    public float BGM_Vol { get; private set; }
    public float Fx_Vol { get; private set; }

    public bool NotySystem_On { get; private set; }

    public bool Tutorial_Finished { get; private set; }

    /// <summary>
    /// Holds the URL and time of the last "do not show" choice. CheckDoNotShowBanner hides the same
    /// URL for less than three days after that time.
    /// </summary>
    public string DoNotShowBanner_URL { get; private set; }
    public DateTime DoNotShowBanner_LastTime { get; private set; }

    public LMHGameUI_Inventory.SortingType InventorySortingType { get; private set; }

    public bool MOBSDK_FinishedSendInstallLog { get; private set; }

    /// <summary>
    /// Keyed by character ID. It is filled from the file and by GetCharacterRequestCode, and
    /// SaveDatas writes it back.
    /// </summary>
    private Dictionary<UInt64, cCharacterRequestCode> m_dictCharacterRequestCode = new Dictionary<UInt64, cCharacterRequestCode>();

    //---------------------------------------------------------------------------------------------
    private byte[] MainKey()
    {
        // This fixed 8-byte key is the middle encryption layer of current files and the only layer
        // of old-format files.
        byte[] nMainKeyNum = {0x01, 0x23, 0x45, 0x67, 0x89, 0xAB, 0xCD, 0xEF};

        return nMainKeyNum;
    }

    //---------------------------------------------------------------------------------------------
    public void InitializeLocalSettings()
    {
        // The device key must exist before LoadDatas, because the outer decryption layer uses it.
        this.makeDeviceID();

        // Set Default Settings
        this.BGM_Vol = 1.0f;
        this.Fx_Vol = 1.0f;
        this.NotySystem_On = true;
        this.Tutorial_Finished = false;
        this.DoNotShowBanner_URL = string.Empty;
        this.DoNotShowBanner_LastTime = DateTime.Now;
        this.MOBSDK_FinishedSendInstallLog = false;

        // LoadDatas overwrites only the values it finds in the file. When there is no file, or it
        // cannot be decrypted or verified, the current defaults are written back to disk.
        LoadDatas();

        // The Android activity gets the notification flag on every start, even when nothing
        // changed.
        this.SaveSettings_ForPlugin();

        

        // The sound manager is asked to apply the loaded settings. If it does not exist yet, this
        // step is skipped and nothing here retries it.
        if ( PASoundManager.Instance != null )
        {
            PASoundManager.Instance.SetBgmOnOff();            
            PASoundManager.Instance.SetFxOnOff();
        }

        this.IsInitialized = true;
    }

    //---------------------------------------------------------------------------------------------
    private void makeDeviceID()
    {
        // This fallback is kept on platforms other than Android and iOS, and whenever the platform
        // gives no usable identifier.
        string tempID = "0011223344556677";

        // On Android the ID comes from the static field StringAndroidID of the current Unity
        // activity, read through JNI.
        if ( Application.platform == RuntimePlatform.Android )
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            if ( unityPlayer != null )
            {
                AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                if ( unityActivity != null )
                {
                    tempID = unityActivity.GetStatic<string>("StringAndroidID");
                }
            }
        }
        else if ( Application.platform == RuntimePlatform.IPhonePlayer )
        {
            tempID = SystemInfo.deviceUniqueIdentifier;
            Debug.Log("SystemInfo.deviceUniqueIdentifier = " + tempID);
        }

        if ( tempID != null )
        {
            // Hyphens are removed and the result is cut to 16 characters. For example, a
            // 36-character identifier with four hyphens becomes 32 characters, and only the first
            // 16 are kept.
            tempID = tempID.Replace("-", string.Empty);
            if ( tempID.Length > 16 )
            {
                tempID = tempID.Substring(0, 16);
            }
            Debug.Log("strDeviceID = " + tempID);
        }

        // Only the length is checked. The characters must also be hex digits for StringToByteArray
        // to convert them.
        if ( tempID == null || tempID.Length != 16 )
        {
            tempID = "0011223344556677";
        }

        // The key derives from the ID, so the same device always gives the same key. A file copied
        // to another device fails the outer decryption there.
        m_strDeviceID = tempID;
        m_DeviceKey = StringToByteArray(m_strDeviceID);

        Debug.Log("Device ID = " + this.m_strDeviceID);
        Debug.Log("Device ID Key = " + BitConverter.ToString(this.m_DeviceKey));
    }

    //---------------------------------------------------------------------------------------------
    public static byte[] StringToByteArray(string hex)
    {
        // Each pair of hex digits becomes one byte, taken from the even indices. For example,
        // "0AFF" gives {0x0A, 0xFF}. The input must have an even length, because an odd final
        // index makes Substring go past the end.
        return Enumerable.Range(0, hex.Length)
                         .Where(x => x % 2 == 0)
                         .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                         .ToArray();
    }

    public void OnLoginDatasChanged()
    {
    }

     //---------------------------------------------------------------------------------------------
    public void SaveLocalSettings()
    {
        // The file is written first, then the plugin copy of the notification flag is pushed.
        SaveDatas();
        SaveSettings_ForPlugin();
    }

    //---------------------------------------------------------------------------------------------
    public void SetBgmVol(float fVol)
    {
        // The new volume is held in memory until SaveLocalSettings, and the sound manager is told
        // to apply it right away when one exists.
        this.BGM_Vol = fVol;
        if ( PASoundManager.Instance != null )
        {
            PASoundManager.Instance.SetBgmVol();
        }
    }

    //---------------------------------------------------------------------------------------------
    public void SetFxVol(float fVol)
    {
        this.Fx_Vol = fVol;
        if ( PASoundManager.Instance != null )
        {
            PASoundManager.Instance.SetFxVol();
        }
    }

    //---------------------------------------------------------------------------------------------
    public void ToggleNotySystem()
    {
        // The plugin copy updates at once, but the file only changes on the next
        // SaveLocalSettings.
        NotySystem_On = !NotySystem_On;

        SaveSettings_ForPlugin();
    }

    //---------------------------------------------------------------------------------------------
    public void SetTutorialFinished()
    {
        // Set in memory only; it persists only after SaveLocalSettings.
        this.Tutorial_Finished = true;
    }

    //---------------------------------------------------------------------------------------------
    public void SetDoNotShowBanner(string strUrl)
    {
        this.DoNotShowBanner_URL = strUrl;
        // This timestamp starts the three-day suppression window that CheckDoNotShowBanner checks.
        this.DoNotShowBanner_LastTime = DateTime.Now;
    }

    //---------------------------------------------------------------------------------------------
    public bool CheckDoNotShowBanner(string strUrl)
    {
        Debug.Log("CheckDoNotShowBanner..  DoNotShowBanner_URL = " + this.DoNotShowBanner_URL);
        Debug.Log("CheckDoNotShowBanner..  strUrl = " + strUrl);
        // Returns true only when a non-empty stored URL matches and less than three days have
        // passed. A choice made 2.5 days ago returns true, and one made exactly 3 days ago returns
        // false. Every false result clears the stored URL, so checking a different URL also ends
        // the suppression of the stored one.
        if ( this.DoNotShowBanner_URL != string.Empty && this.DoNotShowBanner_URL == strUrl )
        {
            if ( (DateTime.Now - this.DoNotShowBanner_LastTime).TotalDays < 3 )
            {
                return true;
            }
        }
        this.DoNotShowBanner_URL = string.Empty;
        this.DoNotShowBanner_LastTime = DateTime.Now;
        return false;
    }

    //---------------------------------------------------------------------------------------------
    public void SetInventorySortingType(LMHGameUI_Inventory.SortingType sortType)
    {
        this.InventorySortingType = sortType;
    }

    //---------------------------------------------------------------------------------------------
    public void SetMOBSDK_FinishedSendInstallLog()
    {
        this.MOBSDK_FinishedSendInstallLog = true;
    }
    
    //---------------------------------------------------------------------------------------------
    public static bool CheckSign(char[] sign1, char[] sign2)
    {
        // Compares ordinally, element by element, and arrays of different length never match. Both
        // arrays must be non-null.
        if ( sign1.Length != sign2.Length )
        {
            return false;
        }

        for ( int i = 0; i < sign1.Length; ++i )
        {
            if ( sign1[i] != sign2[i] )
            {
                return false;
            }
        }
        return true;
    }

    //---------------------------------------------------------------------------------------------
    public static byte[] DesEncrypt(byte[] orgDatas, byte[] key)
    {
        // The same 8 bytes serve as both key and IV, so the key must be 8 bytes long for DES. With
        // the library's default CBC mode and PKCS7 padding, the output is the next multiple of 8
        // above the input length. For example, 20 bytes give 24, and 16 bytes also give 24.
        DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
        provider.Key = key;
        provider.IV = key;
        ICryptoTransform ct = provider.CreateEncryptor();

        MemoryStream ms = new MemoryStream();
        CryptoStream cs = new CryptoStream(ms, ct, CryptoStreamMode.Write);
        cs.Write(orgDatas, 0, orgDatas.Length);
        // FlushFinalBlock writes the padded last block into the memory stream. It must come before
        // ToArray, or the final block would be missing.
        cs.FlushFinalBlock();

        // 암호화 결과 읽기.
        byte[] encDatas = ms.ToArray();
        ms.Close();
        cs.Close();

        return encDatas;
    }

    //---------------------------------------------------------------------------------------------
    public static byte[] DesDecrypt(byte[] orgDatas, byte[] key)
    {
        // A null result marks failure. A wrong key usually fails the padding check and throws,
        // which is logged here. LoadDatas uses that null to tell the file formats apart.
        byte[] decDatas = null;

        try
        {
            DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
            provider.Key = key;
            provider.IV = key;
            ICryptoTransform ct = provider.CreateDecryptor();

            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, ct, CryptoStreamMode.Write);
            cs.Write(orgDatas, 0, orgDatas.Length);
            cs.FlushFinalBlock();

            // 복호화 결과 읽기.
            decDatas = ms.ToArray();
            ms.Close();
            cs.Close();
        }
        catch ( Exception ex )
        {
            Debug.LogError("DesDecrypt Exception Error : " + ex.ToString());
        }
        return decDatas;
    }

    //---------------------------------------------------------------------------------------------
    private void SaveDatas()
    {
        // The whole XML document is built in memory, and nothing reaches disk until every
        // encryption layer is done.
        XmlDocument xmlDoc = new XmlDocument();
        XmlElement root = xmlDoc.CreateElement("ArcaSave");
        xmlDoc.AppendChild(root);

        XmlElement settings = xmlDoc.CreateElement("Settings");
        // Values are written with ToString. LoadDatas_Sub parses them back with TryParse, and
        // anything it cannot parse falls back to the defaults chosen there.
        settings.SetAttribute("BGM_Vol", this.BGM_Vol.ToString());
        settings.SetAttribute("Fx_Vol", this.Fx_Vol.ToString());
        settings.SetAttribute("NotySystem", NotySystem_On.ToString());
        settings.SetAttribute("TutorialFinished_2", Tutorial_Finished.ToString());
        settings.SetAttribute("DoNotShowBanner_URL", this.DoNotShowBanner_URL);
        settings.SetAttribute("DoNotShowBanner_LastTime", this.DoNotShowBanner_LastTime.ToString());
        settings.SetAttribute("InventorySortingType", this.InventorySortingType.ToString());
        settings.SetAttribute("MOBSDK_FinishedSendInstallLog", this.MOBSDK_FinishedSendInstallLog.ToString());         
        root.AppendChild(settings);

        // Guest accounts are skipped, so only non-guest accounts come back on the next load.
        List<PAGameData_Account> account_list = PAGameDataManager.instance.GetAccountList();
        foreach ( PAGameData_Account account in account_list )
        {
            if ( account.GuestLogin == true )
            {
                continue;       // We never save guest account on local.
            }

            XmlElement xmlAccount = xmlDoc.CreateElement("LoginData");
            xmlAccount.SetAttribute("ServerType", account.ServerType.ToString());
            xmlAccount.SetAttribute("Session", account.Session);
            xmlAccount.SetAttribute("SessionSecret", account.SessionSecret);
            xmlAccount.SetAttribute("ExpireAt", account.ExpireAt);
            xmlAccount.SetAttribute("LastSelectedCharID", account.GetLastSelectedCharacter_ArcaID().ToString());
            // Each account is compared by reference with the current account, so only that one is
            // written as True.
            xmlAccount.SetAttribute("CurrentLogin", (PAGameDataManager.instance.GetCurrentAccount() == account).ToString());

            xmlAccount.SetAttribute("GcmRegistered", account.GcmRegistered.ToString());

            // An account with no stored token but marked as registered saves the current PAGCM
            // token. An unregistered account without a token saves an empty string.
            string dev_token = account.GcmRegisteredDeviceToken;
            if ( dev_token == null || dev_token.Length == 0 || dev_token == string.Empty )
            {
                dev_token = string.Empty;
                if ( account.GcmRegistered == true )
                {
                    dev_token = PAGCM.Instance.DeviceToken;
                }
            }
            xmlAccount.SetAttribute("GcmDeviceToken", dev_token);
            root.AppendChild(xmlAccount);
        }

        // Every request code is saved, including codes created this session by
        // GetCharacterRequestCode.
        foreach ( KeyValuePair<UInt64, cCharacterRequestCode> kv in m_dictCharacterRequestCode )
        {
            XmlElement xmlRequestCode = xmlDoc.CreateElement("CharacterRequestCode");
            xmlRequestCode.SetAttribute("ID", kv.Value.m_ulArcaCharacterId.ToString());
            xmlRequestCode.SetAttribute("RequestCode", kv.Value.m_nRequestCode.ToString());

            root.AppendChild(xmlRequestCode);
        }


        // The inner payload is laid out as four signature characters, the first 4 random key
        // bytes, an Int32 length, the encrypted XML, and then the last 4 random key bytes.
        // LoadDatas reads it back in exactly this order.
        MemoryStream m = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(m);
        writer.Write(m_SaveSign);

        // DeviceKey 외에 Random 8 Bytes 까지 지정한 Key 이용.
        byte[] key_bytes = new byte[8];
        using ( RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider() )
        {
            // A fresh random key is made on every save, so the file bytes differ each time even
            // when the settings are the same. The key is split around the ciphertext.
            rng.GetBytes(key_bytes);
        }
        writer.Write(key_bytes, 0, 4);

        char[] data = xmlDoc.InnerXml.ToCharArray();
        // The XML is encrypted as UTF-8 with the random key, and LoadDatas_Sub decodes it back as
        // UTF-8.
        byte[] encDatas = PALocalSettings.DesEncrypt(Encoding.UTF8.GetBytes(data), key_bytes);
        // The length prefix lets LoadDatas read exactly the ciphertext before the trailing key
        // bytes.
        writer.Write(encDatas.Length);
        writer.Write(encDatas);

        writer.Write(key_bytes, 4, 4);
        

        byte[] total_datas = m.ToArray();
        m.Close();
        writer.Close();

        // Two more layers wrap the payload: MainKey inside and the device key outside. LoadDatas
        // removes them in reverse order. Each layer pads up to the next multiple of 8, so a 16+N
        // byte payload grows by up to 8 bytes per layer.
        byte[] enc_datas = PALocalSettings.DesEncrypt(PALocalSettings.DesEncrypt(total_datas, this.MainKey()), this.m_DeviceKey);
        

        string savePath = Path.Combine(Application.persistentDataPath, "localsetting.dat");
        // FileMode.Create replaces any earlier file completely.
        FileStream outFile = new FileStream(savePath, System.IO.FileMode.Create, FileAccess.Write);
        outFile.Write(enc_datas, 0, enc_datas.Length);
        outFile.Close();
    }

    //---------------------------------------------------------------------------------------------
    private void LoadDatas()
    {
        // The dictionary is cleared first, so only codes from this file remain after loading. If
        // the file is missing or rejected, it ends up empty.
        this.m_dictCharacterRequestCode.Clear();
        
        byte[] load_datas;
        string loadPath = Path.Combine(Application.persistentDataPath, "localsetting.dat");
        // On first run, an account is ensured and a file with the defaults is written right away.
        // InitializeLocalSettings then pushes the plugin settings.
        if ( File.Exists(loadPath) == false )
        {
            // 처음이라면 새로 저장함... 
            PAGameDataManager.instance.MakeSureHaveCurrentAccount();
            SaveDatas();
            return;
        }

        Debug.Log("LoadLocalSetting at " + loadPath);        
        FileStream inFile = new FileStream(loadPath, FileMode.Open, FileAccess.Read);
        load_datas = new byte[inFile.Length];
        inFile.Read(load_datas, 0, (int)inFile.Length);
        inFile.Close();

        
        // The current format is tried first: the device-key layer, then MainKey. If the outer
        // layer fails, the file is treated as the old format, encrypted once with MainKey, and
        // checked against the old signature.
        byte[] dec_datas = PALocalSettings.DesDecrypt(load_datas, this.m_DeviceKey);
        char[] sign = m_SaveSign;
        if ( dec_datas != null )
        {
            dec_datas = PALocalSettings.DesDecrypt(dec_datas, this.MainKey());
        }
        else
        {
            Debug.Log("Load Old SaveData");
            dec_datas = PALocalSettings.DesDecrypt(load_datas, this.MainKey());
            sign = m_SaveSign_Old;
        }        
        

        // If neither format decrypts, the file is overwritten with the in-memory values, which are
        // still the defaults at this point.
        if ( dec_datas == null )
        {
            PAGameDataManager.instance.MakeSureHaveCurrentAccount();
            SaveLocalSettings();
            return;
        }

        MemoryStream m = new MemoryStream(dec_datas);
        BinaryReader reader = new BinaryReader(m);        
        char[] signature = reader.ReadChars(4);
        // A signature mismatch is handled the same way as a decryption failure: the file is
        // rewritten from current values.
        if ( PALocalSettings.CheckSign(signature, sign) == false )
        {
            reader.Close();
            m.Close();
            PAGameDataManager.instance.MakeSureHaveCurrentAccount();
            SaveLocalSettings();
            return;
        }

        // DeviceKey 외에 Random 8 Bytes 까지 지정한 Key 이용.
        byte[] key_bytes = new byte[8];
        // The random key is put back together in the same split order SaveDatas wrote it in.
        reader.ReadBytes(4).CopyTo(key_bytes, 0);
        int nDataSize = reader.ReadInt32();
        // If the stream ends early, ReadBytes returns fewer bytes. Decrypting the short ciphertext
        // then usually fails, and the null result triggers a rewrite.
        byte[] enc_datas = reader.ReadBytes(nDataSize);
        reader.ReadBytes(4).CopyTo(key_bytes, 4);

        reader.Close();
        m.Close();

        // On success the XML is handed to LoadDatas_Sub, which only updates memory and does not
        // save.
        load_datas = PALocalSettings.DesDecrypt(enc_datas, key_bytes);    
        if ( load_datas == null )
        {
            PAGameDataManager.instance.MakeSureHaveCurrentAccount();
            SaveLocalSettings();
            return;
        }

        this.LoadDatas_Sub(load_datas);
        
    }

    //---------------------------------------------------------------------------------------------
    private void LoadDatas_Sub(byte[] datas)
    {
        try
        {   
            XmlDocument xmlDoc = new XmlDocument();
            // With a null resolver, the parser does not fetch external DTDs or entities.
            xmlDoc.XmlResolver = null;
            xmlDoc.InnerXml = Encoding.UTF8.GetString(datas);

            // If the Settings element is missing, every value keeps its default.
            XmlElement settings = xmlDoc.SelectSingleNode("ArcaSave/Settings") as XmlElement;
            if ( settings != null )
            {
                float vol = 1.0f;
                bool b = true;
                // The volume attribute is tried first, then the older BGM boolean. bool.TryParse
                // sets its output to false on failure, so when both attributes are missing or
                // unreadable the volume becomes 0.0, not 1.0. The Fx pair below works the same
                // way.
                if ( float.TryParse(settings.GetAttribute("BGM_Vol"), out vol) )
                {
                    this.BGM_Vol = vol;
                }
                else
                {
                    b = true;
                    bool.TryParse(settings.GetAttribute("BGM"), out b);
                    if ( b == true )
                    {
                        this.BGM_Vol = 1.0f;
                    }
                    else
                    {
                        this.BGM_Vol = 0.0f;
                    }
                }

                if ( float.TryParse(settings.GetAttribute("Fx_Vol"), out vol) )
                {
                    this.Fx_Vol = vol;
                }
                else
                {
                    b = true;
                    bool.TryParse(settings.GetAttribute("Fx"), out b);
                    if ( b == true )
                    {
                        this.Fx_Vol = 1.0f;
                    }
                    else
                    {
                        this.Fx_Vol = 0.0f;
                    }
                }

                b = true;
                // A missing or unreadable NotySystem attribute also ends as false, because the
                // failed TryParse overwrites the true set just above.
                bool.TryParse(settings.GetAttribute("NotySystem"), out b);
                this.NotySystem_On = b;
                
                b = false;               
                bool.TryParse(settings.GetAttribute("TutorialFinished_2"), out b);
                this.Tutorial_Finished = b;

                DateTime tempDateTime;
                // The URL is taken only when the time parses. Otherwise both reset, so no
                // suppression is active.
                if ( DateTime.TryParse(settings.GetAttribute("DoNotShowBanner_LastTime"), out tempDateTime) )
                {
                    this.DoNotShowBanner_URL = settings.GetAttribute("DoNotShowBanner_URL");
                    this.DoNotShowBanner_LastTime = tempDateTime;
                    Debug.Log("loaded DoNotShowBanner_URL = " + this.DoNotShowBanner_URL);
                    Debug.Log("loaded DoNotShowBanner_LastTime = " + this.DoNotShowBanner_LastTime);
                }
                else
                {
                    this.DoNotShowBanner_URL = string.Empty;
                    this.DoNotShowBanner_LastTime = DateTime.Now;
                }

                LMHGameUI_Inventory.SortingType inventorySortingType = LMHGameUI_Inventory.SortingType.Acquired;
                string tempString = settings.GetAttribute("InventorySortingType");
                // GetAttribute returns an empty string for a missing attribute, so parsing still
                // runs. Enum.Parse throws ArgumentException on empty or unknown text, which falls
                // back to Acquired, and letter case is ignored.
                if ( tempString != null )
                {
                    try 
                    {
                        inventorySortingType = (LMHGameUI_Inventory.SortingType)System.Enum.Parse(typeof(LMHGameUI_Inventory.SortingType), tempString, true);
                    }
                    catch ( System.ArgumentException )
                    {
                        // ignore          
                        inventorySortingType = LMHGameUI_Inventory.SortingType.Acquired;
                    }
                    
                }
                this.InventorySortingType = inventorySortingType;

                b = false;
                bool.TryParse(settings.GetAttribute("MOBSDK_FinishedSendInstallLog"), out b);
                this.MOBSDK_FinishedSendInstallLog = b;
            }


            // When m_SingleVersionForTest is true, no accounts or request codes load, and the
            // dictionary stays empty after the clear in LoadDatas.
            if ( PAPersistent.Instance.m_SingleVersionForTest == false )
            {
                XmlNodeList loginDatas = xmlDoc.SelectNodes("ArcaSave/LoginData");
                if ( loginDatas != null )
                {
                    foreach ( XmlNode node in loginDatas )
                    {
                        XmlElement loginData = node as XmlElement;
                        // Every LoginData element creates a new account through MakeNewAccount.
                        PAGameData_Account account = PAGameDataManager.instance.MakeNewAccount();

                        int serverType = 0;
                        if ( loginData.GetAttribute("ServerType") != null )
                        {
                            // A missing or non-numeric server type stays 0.
                            int.TryParse(loginData.GetAttribute("ServerType"), out serverType);
                        }
                        account.ServerType = serverType;
                        account.Session = loginData.GetAttribute("Session");
                        account.SessionSecret = loginData.GetAttribute("SessionSecret");
                        account.ExpireAt = loginData.GetAttribute("ExpireAt");

                        account.SetLastSelectedCharacter_ArcaID( loginData.GetAttribute("LastSelectedCharID") );

                        if ( loginData.GetAttribute("CurrentLogin") != null )
                        {
                            bool currentLogin = false;
                            bool.TryParse(loginData.GetAttribute("CurrentLogin"), out currentLogin);
                            if ( currentLogin == true )
                            {
                                // SetCurrentAccount is called for every element whose CurrentLogin
                                // reads True.
                                PAGameDataManager.instance.SetCurrentAccount(account);
                            }
                        }

                        bool gcmRegistered = false;
                        if ( loginData.GetAttribute("GcmRegistered") != null )
                        {
                            bool.TryParse(loginData.GetAttribute("GcmRegistered"), out gcmRegistered);
                        }
                        // A missing token arrives as an empty string and is passed on to
                        // SetGcmRegistered together with the flag.
                        string gcmRegDevToken = loginData.GetAttribute("GcmDeviceToken");

                        account.SetGcmRegistered(gcmRegistered, gcmRegDevToken);
                    }
                }
                
                XmlNodeList requestCodes = xmlDoc.SelectNodes("ArcaSave/CharacterRequestCode");
                if ( requestCodes != null )
                {
                    foreach ( XmlNode node in requestCodes )
                    {
                        XmlElement requestCode = node as XmlElement;
                        cCharacterRequestCode characterRCode = new cCharacterRequestCode();

                        // Entries whose ID or code does not parse are skipped. A repeated ID makes
                        // Add throw, and the outer catch then stops all remaining parsing.
                        if ( UInt64.TryParse(requestCode.GetAttribute("ID"), out characterRCode.m_ulArcaCharacterId) == false )
                        {
                            continue;
                        }
                        if ( int.TryParse(requestCode.GetAttribute("RequestCode"), out characterRCode.m_nRequestCode) == false )
                        {
                            continue;
                        }
                        this.m_dictCharacterRequestCode.Add(characterRCode.m_ulArcaCharacterId, characterRCode);
                        Debug.Log("cCharacterRequestCode.ID = " + characterRCode.m_ulArcaCharacterId);
                        Debug.Log("cCharacterRequestCode.RequestCode = " + characterRCode.m_nRequestCode);
                    }
                }
            }
            
        }
        catch ( Exception e )
        {
            // Any exception ends parsing early, but values already assigned stay in effect.
            Debug.LogError("LoadDatas Exception Error : " + e.ToString());
        }

        // Runs whether parsing succeeded or not, so a current account always exists afterwards.
        PAGameDataManager.instance.MakeSureHaveCurrentAccount();
    }

    //---------------------------------------------------------------------------------------------
    cCharacterRequestCode GetCharacterRequestCode(UInt64 ulID)
    {
        // An existing code is reused, so a character keeps the same notification slots across
        // sessions, as long as the dictionary is saved.
        if ( this.m_dictCharacterRequestCode.ContainsKey(ulID) == true )
        {
            return this.m_dictCharacterRequestCode[ulID];
        }

        // A new code is the larger of 100 and the highest existing code plus one. With codes 100
        // and 104 it gives 105, and with none it gives 100. Slots therefore start at 1000 and
        // never collide with mana slot 0. Codes are never reused, and a new entry reaches disk
        // only on the next save.
        int nNextReqCode = 100;
        foreach ( KeyValuePair<UInt64, cCharacterRequestCode> kv in this.m_dictCharacterRequestCode )
        {
            if ( nNextReqCode <= kv.Value.m_nRequestCode )
            {
                nNextReqCode = kv.Value.m_nRequestCode + 1;
            }
        }
        

        cCharacterRequestCode charaRC = new cCharacterRequestCode();
        charaRC.m_ulArcaCharacterId = ulID;
        charaRC.m_nRequestCode = nNextReqCode;

        this.m_dictCharacterRequestCode.Add( ulID, charaRC );

        return charaRC;
    }

    //---------------------------------------------------------------------------------------------
    public void SetArcaCharacter(arca.ArcaCharacter arcaCharacter)
    {
        // The character gets a request code, which is created and kept in memory if it did not
        // have one.
        cCharacterRequestCode charaRC = this.GetCharacterRequestCode(arcaCharacter.arca_character_id);
        

        // A character with no activation time specified has all three of its slots cleared.
        if ( arcaCharacter.activation_remain_timeSpecified == false )     // 활성화가 필요없는 캐릭터
        {
            this.ClearLocalPush(charaRC.m_nRequestCode * 10);
            this.ClearLocalPush(charaRC.m_nRequestCode * 10 + 1);
            this.ClearLocalPush(charaRC.m_nRequestCode * 10 + 2);
            return;
        }

        // A positive additional activation count also clears all three slots without scheduling
        // anything.
        if ( arcaCharacter.additional_activation_countSpecified == true && arcaCharacter.additional_activation_count > 0 )     // 부개체 사용 가능
        {
            this.ClearLocalPush(charaRC.m_nRequestCode * 10);
            this.ClearLocalPush(charaRC.m_nRequestCode * 10 + 1);
            this.ClearLocalPush(charaRC.m_nRequestCode * 10 + 2);
            return;
        }

        // The remaining time is in seconds. With 10 days (864000), slot 0 fires after 3 days
        // (259200), slot 1 after 7 days (604800), and slot 2 at 864000 with message type 1. With 5
        // days left, only slots 1 and 2 are scheduled.
        Int64 nRemainTime = arcaCharacter.activation_remain_time;
        if ( nRemainTime > 60 * 60 * 24 * 7 )        // 7 days
        {
            this.MakeLocalPush_RemainActivation(0, charaRC.m_nRequestCode * 10, arcaCharacter.name, nRemainTime - 60 * 60 * 24 * 7);
        }
        if ( nRemainTime > 60 * 60 * 24 * 3 )        // 3 days
        {
            this.MakeLocalPush_RemainActivation(0, charaRC.m_nRequestCode * 10 + 1, arcaCharacter.name, nRemainTime - 60 * 60 * 24 * 3);
        }
        if ( nRemainTime > 0 )
        {
            this.MakeLocalPush_RemainActivation(1, charaRC.m_nRequestCode * 10 + 2, arcaCharacter.name, nRemainTime);
        }
    }



    //---------------------------------------------------------------------------------------------
    void SaveSettings_ForPlugin()
    {
        // Android only. The same flag is written to two static fields, and then the activity's
        // SaveLocalSettings is called. On iOS and other platforms nothing happens.
        if ( Application.platform == RuntimePlatform.Android )
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            if ( unityPlayer != null )
            {
                AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                if ( unityActivity != null )
                {
                    unityActivity.SetStatic<bool>("LocalSetting_NotySystem", NotySystem_On);
                    unityActivity.SetStatic<bool>("LocalSetting_NotyMana", NotySystem_On);
                    unityActivity.Call("SaveLocalSettings");
                }
            }
        }
        else if ( Application.platform == RuntimePlatform.IPhonePlayer )
        {
        }
    }

    //---------------------------------------------------------------------------------------------
    public void ClearLocalPush(int nRequestCode)
    {
        // Android only. Request code 0 is the mana slot, and code*10+0..2 are a character's slots.
        if ( Application.platform == RuntimePlatform.Android )
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            if ( unityPlayer != null )
            {
                AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                if ( unityActivity != null )
                {
                    unityActivity.Call("ClearLocalPush", nRequestCode);                    
                }
            }
        }
        else if ( Application.platform == RuntimePlatform.IPhonePlayer )
        {            
        }
    }

    //---------------------------------------------------------------------------------------------
    public void MakeLocalPush_Mana()
    {
        // This is the longest mana recharge time in seconds. Zero or less cancels slot 0 instead
        // of scheduling it.
        Int64 nRemain = PAGameDataManager.instance.GetLongestManaRechargeTime();

        if ( nRemain <= 0 )
        {
            this.ClearLocalPush(0);
            return;
        }

        // The message text comes from PADataManager, so nothing is scheduled without it.
        if ( PADataManager.Instance == null )
        {            
            return;
        }

        Debug.Log("MakeLocalPush_Mana : " + nRemain);

        if ( Application.platform == RuntimePlatform.Android )
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            if ( unityPlayer != null )
            {
                AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                if ( unityActivity != null )
                {
                    // Seconds become milliseconds, so 90 becomes 90000. The value is Int64, which
                    // leaves plenty of range.
                    nRemain = nRemain * 1000;   // To millisecond
                    unityActivity.Call("MakeLocalPush", new object[] { 0, PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "LocalPush_ManaFull"), nRemain });
                }
            }
        }
        else if ( Application.platform == RuntimePlatform.IPhonePlayer )
        {            
        }
    }

    //---------------------------------------------------------------------------------------------
    // used for test 
    public void MakeLocalPush_Mana__test()
    {
        // The delay is fixed at 5 seconds, so on Android the mana message is scheduled 5000 ms
        // ahead on slot 0, following the same path as MakeLocalPush_Mana.
        Int64 nRemain = 5;

        if ( nRemain <= 0 )
        {
            this.ClearLocalPush(0);
            return;
        }

        if ( PADataManager.Instance == null )
        {
            return;
        }

        Debug.Log("MakeLocalPush_Mana__test : " + nRemain);

        if ( Application.platform == RuntimePlatform.Android )
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            if ( unityPlayer != null )
            {
                AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                if ( unityActivity != null )
                {
                    nRemain = nRemain * 1000;   // To millisecond

                    unityActivity.Call("MakeLocalPush", new object[] { 0, PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "LocalPush_ManaFull"), nRemain });
                }
            }
        }
        else if ( Application.platform == RuntimePlatform.IPhonePlayer )
        {
        }
    }

    //---------------------------------------------------------------------------------------------
    void MakeLocalPush_RemainActivation(int nMsgType, int nRequestCode, string strName, Int64 lTime)
    {
        if ( PADataManager.Instance == null )
        {
            return;
        }

        // The text key ends in the message type, _0 for the advance warnings and _1 for the final
        // one. The character name fills {0} in that text.
        string strMsg = string.Format(PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "LocalPush_RemainActivation_" + nMsgType.ToString()), strName);
        Debug.Log(string.Format("LocalPush (code={0}, {1}sec) : {2}", nRequestCode, lTime, strMsg));

        if ( Application.platform == RuntimePlatform.Android )
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            if ( unityPlayer != null )
            {
                AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                if ( unityActivity != null )
                {
                    // Seconds become milliseconds. The request code chooses the slot, the same
                    // code SetArcaCharacter passes to ClearLocalPush.
                    lTime = lTime * 1000;   // To millisecond
                    unityActivity.Call("MakeLocalPush", nRequestCode, strMsg, lTime );
                }
            }
        }
        else if ( Application.platform == RuntimePlatform.IPhonePlayer )
        {
        }
    }
}
