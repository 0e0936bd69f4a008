using UnityEngine;

/// <summary>
/// Base class for scenes. Start asks the persistent manager to set the scene up, and PATick runs
/// only after PAStartScene.
/// </summary>
public abstract class PAScene : MonoBehaviour
{
	bool m_bInitialized;
	bool m_bPlaying;
	bool m_bCheckPersistentInstance;
	bool m_bSceneClosed;

	public abstract void PAInitializeScene();
	public abstract void PACloseScene();
	public abstract void PADestroyAllResources();
	protected abstract void PATick();

	void Start()
	{
		BaseStart();
	}

	protected void BaseStart()
	{
		m_bInitialized = false;
		// Data Manager Instance가 초기화되어있는지 확인 후 초기화 진행
		if ( PAPersistent.Instance == null )
		{
			// The persistent scene loads additively, so its Instance may appear only in a later
			// frame; Update polls for it.
			PAPersistent.PALoadLevelAdditive( PAPersistent.eGameSceneType.v2Scene000_Persistent );
			
			// 현재 씬이 끝나지 않은 상태에서 PAPersistent가 초기화되면 Scene의 Tick은 진행되지 않는다
			// PAPersistent가 생성되면 PAPersistent의 Instance를 변수에 저장해 Update에서 PAPersistent에 Loaded됨을 알린다
			m_bCheckPersistentInstance = true;
		}
		// 이미 PAPersistent가 초기화되어있으면 바로 초기화 하도록 한다
		else
		{
			PAPersistent.Instance.OnStateLoaded( this );
		}
	}

	// 다른 Scene의 Refer 초기화가 다 끝났는지 체크한 후에 Initialzie를 호출하도록 한다.
	protected void BaseFinishInitialize()
	{
		m_bInitialized = true;
	}

	protected void BaseFinishCloseScene()
	{
		m_bSceneClosed = true;
	}

	public virtual void PACloseSceneForce()
	{}

	public void PAStartScene()
	{
		m_bPlaying = true;		
	}

	public bool IsInitialized()
	{
		return (m_bInitialized);
	}

	public bool IsPlaying()
	{
		return (m_bPlaying);
	}

	public bool IsSceneClosed()
	{
		return ( m_bSceneClosed );
	}

	void Update()
	{
		// PAPersistent와 관계없이 Scene의 Tick은 Initialize된 상태이면 발생
		if ( m_bPlaying == true)
		{
			// Ticking depends only on the playing flag, not on the persistent manager.
			PATick();
		}
		else if ( m_bCheckPersistentInstance == true && PAPersistent.Instance != null )
		{
			// Cleared first so OnStateLoaded is sent just once per scene.
			m_bCheckPersistentInstance = false;

			// PAPersistent 인스턴스가 생성된 후에 이벤트를 보내야 하므로 Update에서 처리되도록 한다.
			PAPersistent.Instance.OnStateLoaded( this );
		}
	}
}
