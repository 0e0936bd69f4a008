/*
 * Loads encrypted asset bundles and scene bundles from files under the persistent data path, one
 * at a time, and hands each loaded bundle to every callback that asked for it. Requests wait in a
 * pending list. Update starts a coroutine for the head of that list whenever nothing is in flight.
 * The coroutine reads the file, decrypts its leading block, builds the bundle from memory and
 * moves the request to the completed list. On the next Update each callback on a completed request
 * adds one reference before it is invoked, and DeleteAssetBundle releases references, unloading
 * the bundle at zero. The first request of any kind also queues the UI atlas and localization
 * bundles ahead of itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LMHAssetBundleManager : MonoBehaviour
{
	private static LMHAssetBundleManager m_instance = null;
	/// <summary>
	/// Creates a new GameObject carrying this component on first access. Awake never assigns
	/// m_instance, so only an instance made here is ever returned.
	/// </summary>
	public static LMHAssetBundleManager Instance
	{
		get
		{
			if( m_instance == null )
			{
				GameObject obj = new GameObject( "v2AssetBundleManager" );
				m_instance = obj.AddComponent< LMHAssetBundleManager >();
				// Passing the component keeps its whole GameObject across scene changes, so loaded
				// bundles and queued requests survive the LoadLevel calls this class makes.
				DontDestroyOnLoad( m_instance );
			}
			
			return m_instance;
		}
	}
	
	/**@brief string format : "$(DataPath)/[Folder Name]/" */
	private string m_strAssetBundleURL;
	
	/** @brief key : Asset Bundle 이름, Value : RALTENORAssetBundleData. LoadAssetBundle 함수로 로드 한 데이터들. */
	private Dictionary< string, RALTENORAssetBundleData > m_dictLoadedAssetBundles = new Dictionary<string, RALTENORAssetBundleData>();
	
	//=============================================================================
	// AssetBundle Load Request
	//=============================================================================
	/** @class cRequestLoadAssetBundle
	 *  @brief AssetBundle Load Request (and delegate callbacks)
	 *  => 로딩이 완료되기 전에, 동일한 AssetBundle 로드를 여러번 요청 할 수 있다. 이런 경우 AssetBundle은 한번만 로딩되고, 
	 *  Delegate들만 등록시킨다. 이후 로딩이 끝나면 모든 delegate를 실행한다.
	 */
	public class cRequestLoadAssetBundle
	{
		/// <summary>
		/// Pairs a callback with the caller's key, which is passed back unchanged so one callback
		/// can tell several requests apart.
		/// </summary>
		public class cDelegateData
		{
			public OnLoadAssetBundleDelegate m_delegate;
			public int m_nUserKey;
		}
		
		// 로드할 AssetBundle 이름
		public string							m_strFileName = string.Empty;
		/// <summary>
		/// Picks the coroutine Update starts: Resource goes to loadAssetBundle, and every other
		/// value goes to loadSceneBundle.
		/// </summary>
		public eAssetBundleLoadType 			m_LoadType;
		
		// 이 Request에 대해 등록한 Delegate들
		public List< cDelegateData >			m_listDelegates = new List<cDelegateData>();
	}
	
	/** @enum eAssetBundleLoadType
	 *  @brief Load 방법 설명
	 *  
	 * - Resource : AssetBundle 리소스 로드
	 * - LevelAsync : 새로운 씬을 로드. 현재 씬 지움.
	 * - LevelAdditiveAsync : 새로운 씬을 로드. 현재 씬을 지우지 않고 합침.
	 * - LevelAdditive : LevelAdditiveAsync와 동일.
	 */
	public enum eAssetBundleLoadType
	{
		Resource				= 0,
		LevelAsync				= 1,
		LevelAdditiveAsync		= 2,
		/// <summary>
		/// LevelAdditive and LevelAdditiveAsync both end in Application.LoadLevelAdditive inside
		/// loadSceneBundle.
		/// </summary>
		LevelAdditive			= 3
	}
	
	/// <summary>
	/// While this is set, Update starts no other load; loadComplete clears it. The request also
	/// stays in the pending list until then, so later requests for the same name find it and attach
	/// their callbacks.
	/// </summary>
	private cRequestLoadAssetBundle				m_currentPendingRequestLoad = null;	/// 현재 로딩중인 Request
	private List<cRequestLoadAssetBundle >		m_listRequestLoad_Pending = new List<cRequestLoadAssetBundle>();	/// 로딩 대기중인 Request List
	/// <summary>
	/// Filled by loadComplete on both success and failure, and by RequestLoadAssetBundle for
	/// bundles already in memory. Update copies and empties it every frame.
	/// </summary>
	private List<cRequestLoadAssetBundle >		m_listRequestLoad_Completed = new List<cRequestLoadAssetBundle>(); /// 로딩 완료된 Request List
	
	/// <summary>
	/// On failure the callback receives false, a null bundle and an empty file name; the user key
	/// still comes back.
	/// </summary>
	public delegate void OnLoadAssetBundleDelegate( bool bSuccess, RALTENORAssetBundleData loadedAssetBundle, string strFileName, int nUserKey );
	private string m_strFileExtension = ".lmh";
	/// <summary>
	/// Set before the dependency requests are queued, so the nested RequestLoadAssetBundle calls
	/// made by checkDependencies skip the block instead of recursing.
	/// </summary>
	private bool m_bAssetBundleLoaded_UIAtalas = false;
	
	/// <summary>
	/// Maps a sprite name to its sprite, merged from every localization bundle; when two bundles
	/// share a name, the first one stored stays.
	/// </summary>
	private Dictionary< string, Sprite > m_dictLocalizationSprites = new Dictionary<string, Sprite>();
	
//enc_code start
	private byte[] m_mainKey = {(byte)0x12, (byte)0x20, (byte)0x0C, (byte)0x59, (byte)0x3C, (byte)0x70, (byte)0x3B, (byte)0x3D};	// Key (placeholder of this project)
	
	/// <summary>
	/// Holds the encrypted leading block of each file. Both load coroutines share it, which works
	/// because Update lets only one load run at a time.
	/// </summary>
	public byte[] m_FrontBundleBytes = new byte[1032];
//enc_code end
	
	void Awake()
	{
		// Bundle file names are appended straight to this folder, so it keeps its trailing slash.
		m_strAssetBundleURL = Application.persistentDataPath + "/UCUpdater/";
		m_strFileExtension = ".lmh";
	}
	
	public void ShowDebugLog()
	{
		Debug.Log( string.Format("m_dictLoadedAssetBundles = {0}", m_dictLoadedAssetBundles.Count ) );
		foreach( KeyValuePair< string, RALTENORAssetBundleData > kv in m_dictLoadedAssetBundles )
		{
			Debug.Log( string.Format("  {0} : {1}", kv.Key, kv.Value.m_nRefCount ) );
		}
	}
	
	/** @fn DeleteAssetBundle( string strFileName )
	 *  @brief AssetBundle 삭제
	 */
	public void DeleteAssetBundle( string strFileName )
	{
		// Unknown names are ignored. Each call drops one reference, and the bundle is unloaded
		// only at zero or below. For example, a bundle delivered to two callbacks has a count of
		// 2, so the second DeleteAssetBundle unloads it.
		if( m_dictLoadedAssetBundles.ContainsKey( strFileName ) == true )
		{
			m_dictLoadedAssetBundles[ strFileName ].m_nRefCount--;	// decrease ref count...
			if( m_dictLoadedAssetBundles[ strFileName ].m_nRefCount <= 0 )
			{
				// Unload comes before Remove because after removal the dictionary no longer holds
				// the data object.
				m_dictLoadedAssetBundles[ strFileName ].Unload();
				m_dictLoadedAssetBundles.Remove( strFileName );
			}
		}
	}
			
	/** @fn AddAssetBundleRefCount( string strFileName, int nAddCount )
	 *  @brief RefCount 변경
	 */
	public void AddAssetBundleRefCount( string strFileName, int nAddCount )
	{
		// Only bundles already loaded are changed. A negative count lowers the number but never
		// unloads; unloading is left to DeleteAssetBundle.
		if( m_dictLoadedAssetBundles.ContainsKey( strFileName ) == true )
		{
			m_dictLoadedAssetBundles[ strFileName ].m_nRefCount += nAddCount;	// add ref count...
		}
	}
			
	/** @fn RequestLoadAssetBundle( string strFilename, OnLoadAssetBundleDelegate onLoadAssetBundleDelegate )
	 *  @brief AssetBundle Load.
	 */
	public void RequestLoadAssetBundle( string strFilename, OnLoadAssetBundleDelegate onLoadAssetBundleDelegate, int nUserKey = 0 )
	{
		// Runs before the lookup, so on the very first call the four dependency bundles are queued
		// ahead of the one asked for here.
		checkDependencies();
		
		// 이미 로드된 데이터라면 ref count 증가시키고 delegate 호출.
		cRequestLoadAssetBundle requestLoad = null;
		
		// Even for a bundle already in memory, the callback goes through the completed list. It
		// therefore fires from the next Update rather than inside this call, and its reference is
		// added there.
		if( m_dictLoadedAssetBundles.ContainsKey( strFilename ) == true )
		{
			requestLoad = m_listRequestLoad_Completed.Find( obj => strFilename == obj.m_strFileName );
			if( requestLoad == null )
			{
				requestLoad = new cRequestLoadAssetBundle();
				requestLoad.m_strFileName = strFilename;
				requestLoad.m_LoadType = eAssetBundleLoadType.Resource;
				m_listRequestLoad_Completed.Add( requestLoad );
			}
		}
		else
		{
			// The in-flight request is still in the pending list, so a match here merges
			// duplicates: the file is read once and all callbacks fire together.
			requestLoad = m_listRequestLoad_Pending.Find( obj => strFilename == obj.m_strFileName );
			if( requestLoad == null )
			{
				requestLoad = new cRequestLoadAssetBundle();
				requestLoad.m_strFileName = strFilename;
				requestLoad.m_LoadType = eAssetBundleLoadType.Resource;
				m_listRequestLoad_Pending.Add( requestLoad );
			}
		}
		
		// Every call adds its own entry, so the same callback requested twice is invoked twice and
		// takes two references.
		cRequestLoadAssetBundle.cDelegateData delegateData = new cRequestLoadAssetBundle.cDelegateData();
		delegateData.m_delegate = onLoadAssetBundleDelegate;
		delegateData.m_nUserKey = nUserKey;
		requestLoad.m_listDelegates.Add( delegateData );
	}
	
	/// <summary>
	/// Completed requests are delivered before a new load starts, so callers of a finished load
	/// hear back before the next file is opened.
	/// </summary>
	void Update()
	{
		// Load Completed !
		if( m_listRequestLoad_Completed.Count > 0 )
		{
			// The loop works on a copy and the shared list is emptied first. A callback that
			// requests an already loaded bundle then adds to the fresh list and is served next
			// frame, rather than changing the list being walked.
			List<cRequestLoadAssetBundle> l_listCompleted = new List<cRequestLoadAssetBundle>( m_listRequestLoad_Completed );
			m_listRequestLoad_Completed.Clear();
			foreach( cRequestLoadAssetBundle l_Req in l_listCompleted )
			{
				if( m_dictLoadedAssetBundles.ContainsKey( l_Req.m_strFileName ) == true )
				{
					// A dictionary entry is the only sign of success: loadSucceeded adds one and
					// loadFailed does not. MakeSpriteObjectsDictionary runs before any callback of
					// the request.
					m_dictLoadedAssetBundles[ l_Req.m_strFileName ].MakeSpriteObjectsDictionary();
					foreach( cRequestLoadAssetBundle.cDelegateData delegateData in l_Req.m_listDelegates )
					{
						// The reference is counted before the callback runs, so the callback owns
						// one reference and may release it during the call.
						m_dictLoadedAssetBundles[ l_Req.m_strFileName ].m_nRefCount++;
						delegateData.m_delegate.Invoke( true, m_dictLoadedAssetBundles[ l_Req.m_strFileName ], l_Req.m_strFileName, delegateData.m_nUserKey );
					}
				}
				else
				{
					foreach( cRequestLoadAssetBundle.cDelegateData delegateData in l_Req.m_listDelegates )
					{
						// Failures report an empty name, not the name that was requested.
						delegateData.m_delegate.Invoke( false, null, string.Empty, delegateData.m_nUserKey );
					}
				}
				
				l_Req.m_listDelegates.Clear();
			}
		}
		
		// 로딩 대기중인 RequestLoad 던전이 있다. 로딩 시작..
		if( m_currentPendingRequestLoad == null && m_listRequestLoad_Pending.Count > 0 )
		{
			// The head is taken but left in the pending list; loadComplete removes it later. Scene
			// and bundle requests share this queue, so a scene waits behind bundles queued before
			// it.
			m_currentPendingRequestLoad = m_listRequestLoad_Pending[ 0 ];
			if( m_currentPendingRequestLoad.m_LoadType == eAssetBundleLoadType.Resource )
				StartCoroutine( loadAssetBundle() );
			else
				StartCoroutine( loadSceneBundle() );
		}
	}
	
	/// <summary>
	/// Only moves the request from pending to completed and frees the in-flight slot. Success or
	/// failure is read later from the dictionary.
	/// </summary>
	private void loadComplete()
	{
		m_listRequestLoad_Pending.Remove( m_currentPendingRequestLoad );
		m_listRequestLoad_Completed.Add( m_currentPendingRequestLoad );
		m_currentPendingRequestLoad = null;
	}
	
	/// <summary>
	/// Failure takes the same path but adds no dictionary entry, so Update reports false to every
	/// callback.
	/// </summary>
	private void loadFailed()
	{
		loadComplete();
	}
	
	/// <summary>
	/// The entry starts with zero references; Update adds one per callback on the request.
	/// </summary>
	private void loadSucceeded( AssetBundle loadedAssetBundle )
	{
			// 새로운 데이터!
			RALTENORAssetBundleData pLoadedData = new RALTENORAssetBundleData();
			pLoadedData.m_strFilename = m_currentPendingRequestLoad.m_strFileName;
			pLoadedData.m_nRefCount = 0;
			pLoadedData.m_AssetBundle = loadedAssetBundle;
			
			// 혹시 이미 값이 존재하나?...
			m_dictLoadedAssetBundles.Add( m_currentPendingRequestLoad.m_strFileName, pLoadedData );
		
		loadComplete();
	}
	
	private byte[] decryptBundle( byte[] fileData )
	{
		// Only the leading block read from the file passes through PALocalSettings.DesDecrypt with
		// m_mainKey; the rest of the file is used as stored.
		byte[] decryptedData = PALocalSettings.DesDecrypt( fileData, m_mainKey );
		return decryptedData;
	}
	
	//=============================================================================
	// Load AssetBundle
	//=============================================================================
	private void logLoadError( string strError )
	{
		// Logs the error and shows a quit message box on whichever UI singleton exists, preferring
		// PAGlobalUI. If neither exists, only the log remains.
		Debug.LogError( strError );
		
		if( PAGlobalUI.Instance != null )
			PAGlobalUI.Instance.ShowQuitMessageBox( strError );
		else if( PASceneUpdate.Instance != null )
			PASceneUpdate.Instance.ShowQuitMessageBox( strError );
	}

	private IEnumerator loadAssetBundle()
	{
		string strAssetBundleFilename = string.Empty;
		
		// With the bundle config present, the lowercased request name maps to a stored file name.
		// For example, "Atlas_Normal_UI" looks up "atlas_normal_ui", and the path becomes the
		// folder plus the mapped value plus ".lmh".
		if( PAPersistent.Instance != null && PAPersistent.Instance.m_dictBundleConfig != null )
		{
			Debug.Log("m_currentPendingRequestLoad.m_strFileName = "+m_currentPendingRequestLoad.m_strFileName );
			if( PAPersistent.Instance.m_dictBundleConfig.ContainsKey( m_currentPendingRequestLoad.m_strFileName.ToLower() ) == false )
			{
				logLoadError( "File not found : " + m_currentPendingRequestLoad.m_strFileName );
				loadFailed();
				yield break;
			}
			strAssetBundleFilename = (m_strAssetBundleURL + PAPersistent.Instance.m_dictBundleConfig[ m_currentPendingRequestLoad.m_strFileName.ToLower() ] + m_strFileExtension);
		}
		else
		{
			// Without the config, only the fixed atlas and localization names below resolve. Any
			// other name leaves the path empty, and the existence check that follows fails it.
			if( m_currentPendingRequestLoad.m_strFileName == ("Atlas_NewBattle_UI") )
			{
				strAssetBundleFilename = (m_strAssetBundleURL + ("100000" + m_strFileExtension));
			}
			else if( m_currentPendingRequestLoad.m_strFileName == "Atlas_Normal_UI" )
			{
				strAssetBundleFilename = (m_strAssetBundleURL + ("100001" + m_strFileExtension));	// NormalUI
			}
			else if( m_currentPendingRequestLoad.m_strFileName == "lmh_Atlas_Local_Kor" )
			{
				strAssetBundleFilename = (m_strAssetBundleURL + ("100500" + m_strFileExtension));
			}
			else if( m_currentPendingRequestLoad.m_strFileName == "lmh_Atlas_Local_Kor2" )
				strAssetBundleFilename = (m_strAssetBundleURL + ("100501" + m_strFileExtension));
			else if( m_currentPendingRequestLoad.m_strFileName == "lmh_Atlas_Local_Chn" )
			{
				strAssetBundleFilename = (m_strAssetBundleURL + ("100600" + m_strFileExtension));
			}
			else if( m_currentPendingRequestLoad.m_strFileName == "lmh_Atlas_Local_Twn" )
			{
				strAssetBundleFilename = (m_strAssetBundleURL + ("100700" + m_strFileExtension));
			}
			else
			{
				Debug.LogError("LoadError.. Persistent not exits.. "+m_currentPendingRequestLoad.m_strFileName );
			}
		}
		
		// An empty path also fails here, so every unresolved name ends in loadFailed and frees the
		// slot.
		if( System.IO.File.Exists( strAssetBundleFilename ) == false )
		{
			logLoadError( "File not found : " + System.IO.Path.GetFileName( strAssetBundleFilename ) );
			loadFailed();
			yield break;
		}

		System.IO.FileStream fs = System.IO.File.Open( strAssetBundleFilename, System.IO.FileMode.Open );

		if( fs == null )
		{
			logLoadError( "File open error : " + System.IO.Path.GetFileName( strAssetBundleFilename ) );
			loadFailed();
			yield break;
		}
		
		
		// The length is narrowed to int before it sizes the buffers below.
		int fileLength = (int)fs.Length;
		
//enc_code start
		byte[] arrBundleBytes;
		// For example, a 5000-byte file gives a buffer of 5000 - 1032 + 1024 = 4992 bytes. The
		// first 1032 file bytes are decrypted and copied to offset 0, then the other 3968 bytes
		// fill offsets 1024 to 4991.
		if( fileLength > 1032 )
		{
		    arrBundleBytes = new byte[fileLength - 1032 + 1024];
			
			// read for en/de-code...
			fs.Read( m_FrontBundleBytes, 0, 1032 );
			decryptBundle( m_FrontBundleBytes ).CopyTo( arrBundleBytes, 0 );
			
			// read for completely...
			fs.Read( arrBundleBytes, 1024, fileLength - 1032 );
			
			fs.Close();
		}
		else
		{
			// For files of 1032 bytes or less, the buffer is a fixed 1032 bytes and holds only the
			// decrypted front block.
			arrBundleBytes = new byte[1032];
			
			// read for en/de-code...
			fs.Read( m_FrontBundleBytes, 0, fileLength );
			decryptBundle( m_FrontBundleBytes ).CopyTo( arrBundleBytes, 0 );
			fs.Close();
		}
//enc_code end
		
		AssetBundleCreateRequest request = AssetBundle.CreateFromMemory( arrBundleBytes );

		// Wait for completion
		while( !request.isDone)
		{
			// Yielding the create request suspends the coroutine until Unity finishes building the
			// bundle from memory.
			yield return request;
		}
		
	    // The wait sits above this block because C# forbids yield return inside a try that has a
	    // catch; yield break is allowed, so the failure exits below still work. Any exception in
	    // here ends in loadFailed.
	    try
	    {
			if( request == null )
			{
				logLoadError( "File Open Error : " + System.IO.Path.GetFileName( strAssetBundleFilename ) );
				loadFailed();
				yield break;
			}
			
			if( request.assetBundle == null )
			{
				logLoadError( "file open error : " + System.IO.Path.GetFileName( strAssetBundleFilename ) );
				loadFailed();
				yield break;
			}

			// Loads every asset in the bundle before mainAsset is checked.
			request.assetBundle.LoadAll();

			if( request.assetBundle.mainAsset == null )
			{
				logLoadError( "file open Error : " + System.IO.Path.GetFileName( strAssetBundleFilename ) );
				// A bundle without a main asset is unloaded together with its loaded objects
				// before failing, so nothing from it stays in memory.
				request.assetBundle.Unload( true ); 
				loadFailed();
				yield break;
			}
			
			loadSucceeded( request.assetBundle );
		}
		catch( System.Exception e )
		{
			Debug.LogError("Exception Error : " + e.ToString() );
			loadFailed();
		}
		
		arrBundleBytes = null;
	}
	
	/// <summary>
	/// Runs its block only once per manager. The four requests it queues call back into this method
	/// and find the flag already set.
	/// </summary>
	private void checkDependencies()
	{
		// Create Atlas List
		if( m_bAssetBundleLoaded_UIAtalas == false )
		{
			m_bAssetBundleLoaded_UIAtalas = true;
			RequestLoadAssetBundle( "Atlas_NewBattle_UI", new OnLoadAssetBundleDelegate( onUIAtlasLoaded ), 0 );
			RequestLoadAssetBundle( "Atlas_Normal_UI", new OnLoadAssetBundleDelegate( onUIAtlasLoaded ), 0 );
			// Both localization bundles feed the same sprite dictionary through
			// onLocalizationSpriteLoaded.
			RequestLoadAssetBundle( "lmh_Atlas_Local_Kor", new OnLoadAssetBundleDelegate( onLocalizationSpriteLoaded ), 0 );
			RequestLoadAssetBundle( "lmh_Atlas_Local_Kor2", new OnLoadAssetBundleDelegate( onLocalizationSpriteLoaded ), 0 );
		}
	}

	//=============================================================================
	// Atlas 리스트...
	//=============================================================================
	private void onUIAtlasLoaded( bool bSuccess, RALTENORAssetBundleData loadedAssetBundle, string strFileName, int nUserKey )
	{
		// Only logs. The reference Update added before this call stays held, so the atlas is not
		// unloaded when its count would otherwise drop.
		if( bSuccess == false || loadedAssetBundle == null )
			return;
		
		Debug.Log("onUIAtlasLoaded " + loadedAssetBundle.m_strFilename );
	}
	
	//=========================================================================
	// 한글 Localization Atlas
	private void onLocalizationSpriteLoaded( bool bSuccess, RALTENORAssetBundleData loadedAssetBundle, string strFileName, int nUserKey )
	{
		if( bSuccess == false || loadedAssetBundle == null )
			return;
		
		Debug.Log("onLocalizationSpriteLoaded " + loadedAssetBundle.m_strFilename );
		// When the Kor and Kor2 bundles share a sprite name, the first one added is kept and each
		// later copy logs an error.
		foreach( KeyValuePair< string, Sprite > kv in loadedAssetBundle.m_dictSprites )
		{
			if( m_dictLocalizationSprites.ContainsKey( kv.Key ) == false )
			{
				m_dictLocalizationSprites.Add( kv.Key, kv.Value );
			}
			else
			{
				Debug.LogError("onLocalizationSpriteLoaded. " + kv.Key + " alreadt exists..." );
			}
		}
	}

	/// <summary>
	/// Returns null without logging while no localization sprite has arrived yet. After that, a
	/// missing name returns null and logs an error.
	/// </summary>
	public Sprite FindLocalizationSprite( string strSpriteName )
	{
		if( m_dictLocalizationSprites.Count == 0 )
		{
			return null;
		}
		
		if( m_dictLocalizationSprites.ContainsKey( strSpriteName ) == true )
		{
			return m_dictLocalizationSprites[ strSpriteName ];
		}
		else
		{	
			Debug.LogError("FindLocalizationSprite : Not found " + strSpriteName );
			return null;
		}
	}
	
	
	//=============================================================================
	// Scene Load
	//=============================================================================
	
	public void RequestLoadLevel( string strLevelName )
	{
		// Scene000,010 은 그냥 로딩
		if( PAPersistent.GetSceneTypeBySceneName( strLevelName ) == PAPersistent.eGameSceneType.v2Scene000_Persistent
			|| PAPersistent.GetSceneTypeBySceneName( strLevelName ) == PAPersistent.eGameSceneType.v2Scene010_Update )
		{
			// The persistent and update scenes load directly by name, with no bundle and no queue.
			Application.LoadLevel( strLevelName );
			return;
		}
		
		
		// 기본 번들은 무조건 로드 
		checkDependencies();
		
		// Each scene request is appended as a new entry with no callbacks; loadSceneBundle
		// performs the scene switch itself.
		cRequestLoadAssetBundle loadReq = new cRequestLoadAssetBundle();
		loadReq.m_strFileName = strLevelName;
		loadReq.m_LoadType = eAssetBundleLoadType.LevelAsync;
		
		m_listRequestLoad_Pending.Add( loadReq );
	}
	
	public void RequestLoadLevelAdditive( string strLevelName )
	{
		// Scene000,010 은 그냥 로딩
		if( PAPersistent.GetSceneTypeBySceneName( strLevelName ) == PAPersistent.eGameSceneType.v2Scene000_Persistent
			|| PAPersistent.GetSceneTypeBySceneName( strLevelName ) == PAPersistent.eGameSceneType.v2Scene010_Update )
		{
			Application.LoadLevelAdditive( strLevelName );
			return;
		}
		
		// 기본 번들은 무조건 로드 
		checkDependencies();
		
		cRequestLoadAssetBundle loadReq = new cRequestLoadAssetBundle();
		loadReq.m_strFileName = strLevelName;
		
		if( PAPersistent.GetSceneTypeBySceneName( strLevelName ) == PAPersistent.eGameSceneType.v2Scene050_GlobalUI )
			loadReq.m_LoadType = eAssetBundleLoadType.LevelAdditive;
		else
			loadReq.m_LoadType = eAssetBundleLoadType.LevelAdditive;
		
		// If checkDependencies queued the atlas bundles on this call, the scene waits behind them.
		m_listRequestLoad_Pending.Add( loadReq );
	}
	
	//=============================================================================
	// Load Scene
	//=============================================================================
	private IEnumerator loadSceneBundle()
	{
		// Uses the same path lookup and front-block decryption as loadAssetBundle. It then loads
		// the requested scene by name while its bundle is held, and records the bundle under the
		// scene name.
		string strAssetBundleFilename;
		if( PAPersistent.Instance != null && PAPersistent.Instance.m_dictBundleConfig != null )
		{
			if( PAPersistent.Instance.m_dictBundleConfig.ContainsKey( m_currentPendingRequestLoad.m_strFileName.ToLower() ) == false )
			{
				logLoadError( "File not found : " + m_currentPendingRequestLoad.m_strFileName );
				loadFailed();
				yield break;
			}
			strAssetBundleFilename = (m_strAssetBundleURL + PAPersistent.Instance.m_dictBundleConfig[ m_currentPendingRequestLoad.m_strFileName.ToLower() ] + m_strFileExtension );
		}
		else
		{
			// Without the bundle config, every scene request maps to one fixed file.
			strAssetBundleFilename = (m_strAssetBundleURL + 106002 + m_strFileExtension );	// Battle
		}
		
		
		if( System.IO.File.Exists( strAssetBundleFilename ) == false )
		{
			logLoadError( "File not found : " + System.IO.Path.GetFileName( strAssetBundleFilename ) );
			loadFailed();
			yield break;
		}

		System.IO.FileStream fs = System.IO.File.Open( strAssetBundleFilename, System.IO.FileMode.Open );

		if( fs == null )
		{
			logLoadError( "File open error : " + System.IO.Path.GetFileName( strAssetBundleFilename ) );
			loadFailed();
			yield break;
		}
		
		// Same layout as loadAssetBundle: for example, a 20000-byte file gives a 19992-byte
		// buffer, with the decrypted front block at offset 0 and the remaining 18968 bytes from
		// offset 1024.
		int fileLength = (int)fs.Length;
		
//enc_code start
	    byte[] arrBundleBytes = new byte[fileLength - 1032 + 1024];
		
		// read for en/de-code...
		fs.Read( m_FrontBundleBytes, 0, 1032 );
		decryptBundle( m_FrontBundleBytes ).CopyTo( arrBundleBytes, 0 );
		
		// read for completely...
		fs.Read( arrBundleBytes, 1024, fileLength - 1032 );

		fs.Close();
		
		
		AssetBundleCreateRequest request = AssetBundle.CreateFromMemory( arrBundleBytes );

		// Wait for completion
		while( !request.isDone)
		{
			yield return request;
		}
		
		if( request.assetBundle == null )
		{
			logLoadError( "File Open Error : " + System.IO.Path.GetFileName( strAssetBundleFilename ) );
			loadFailed();
			yield break;
		}
		
		// Both additive types keep the current scene; LevelAsync replaces it through LoadLevel.
		// The scene name resolves against the bundle just created.
		if( m_currentPendingRequestLoad.m_LoadType == eAssetBundleLoadType.LevelAdditive )
			Application.LoadLevelAdditive( m_currentPendingRequestLoad.m_strFileName );
		else if( m_currentPendingRequestLoad.m_LoadType == eAssetBundleLoadType.LevelAdditiveAsync )
		{
			Application.LoadLevelAdditive( m_currentPendingRequestLoad.m_strFileName );
		}
		else
		{
			// This object survives the scene change through DontDestroyOnLoad, so the rest of the
			// coroutine still runs and records the bundle.
			Application.LoadLevel( m_currentPendingRequestLoad.m_strFileName );
		}
		
		arrBundleBytes = null;
		
		Debug.Log("AssetBundle Scene Loaded... " + m_currentPendingRequestLoad.m_strFileName );
		// No callbacks are attached to a scene request, so the recorded scene bundle stays in the
		// dictionary with a reference count of zero.
		loadSucceeded( request.assetBundle );
	}
}
