using UnityEngine;
using System.Collections.Generic;
using UCUpdater;

/// <summary>
/// Checks on resume that the client is still the released version, through the same updater the
/// update scene uses. An outdated client reports to PAGlobalUI, which shows the version error and
/// quits; a failed check is ignored, since the next start checks again.
/// </summary>
public class LMUpdateCheck : MonoBehaviour
{
	private static LMUpdateCheck m_instance = null;
	public static LMUpdateCheck instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject obj = new GameObject("LMUpdateCheck");
				m_instance = obj.AddComponent<LMUpdateCheck>();
				DontDestroyOnLoad(m_instance);
			}

			return m_instance;
		}
	}

	Updater m_Updater = null;

	/// <summary>
	/// Only the version is checked here: patches wait for the update scene of the next start.
	/// </summary>
	class NoPatchCallback : Updater.IBeforePatch
	{
		bool Updater.IBeforePatch.CheckBeforePatch(long patchSize, Queue<FileInfo> patchFiles)
		{
			return patchSize == 0;
		}
	}

	public void CheckUpdateVersion()
	{
		// A check is still running, or this build does not use the update server (as in the update
		// scene).
		if (m_Updater != null)
			return;

		if (PAPersistent.Instance == null || !PAPersistent.Instance.UseUpdateServer || PAPersistent.Instance.m_SingleVersionForTest)
			return;

		string serverInfo = string.Format("{0};{1};{2};{3};{4};{5};{6};{7}",
			PAPersistent.Instance.UPDATE_SERVER_ADDR,
			PAPersistent.Instance.UPDATE_SERVER_PORT,
			PAPersistent.Instance.UPDATE_COMPANY_ID,
			PAPersistent.Instance.UPDATE_GAME_ID,
			PAPersistent.Instance.ClientVersion,
			PAPersistent.Instance.UPDATE_VERSION_CHECK_ENABLE ? 2 : 0,
			PAPersistent.Instance.UPDATE_VERSION_CHECK_SEQUENCE,
			PAPersistent.Instance.UPDATE_UpdateLogSrvAddr
		);

		Updater.Config config = new Updater.Config();
		config.UpdateServerConnectTimeoutMs = 10000;
		config.UpdaterInfo = Updater.CreateUpdaterInfo(serverInfo);
		config.ExternLogFunc = msg => { Debug.Log(msg); };
		config.ExternErrorLogFunc = msg => { Debug.LogError(msg); };
		config.CheckBeforePatchCallback = new NoPatchCallback();

		m_Updater = new Updater();
		if (m_Updater.Init(config) == false)
		{
			release();
			return;
		}
		m_Updater.Start();
	}

	void Update()
	{
		if (m_Updater == null)
			return;

		switch (m_Updater.StateCode)
		{
			case UC_STATE_CODE.UCUC_UPDATE_CLIENT_VERSION_CHECK:
				// Same rule as the update scene: only a client newer than the release may play on.
				int nLocalVersionCode = PAPersistent.GetVersionCode(m_Updater.ClientLocalVersion);
				int nReleaseVersionCode = PAPersistent.GetVersionCode(m_Updater.ClientReleaseVersion);

				if (nReleaseVersionCode >= nLocalVersionCode && PAGlobalUI.Instance != null)
				{
					PAGlobalUI.Instance.CheckUpdateVersionFailed();
				}
				release();
				break;

			case UC_STATE_CODE.UCUC_UPDATE_FINISHED:
			case UC_STATE_CODE.UCUC_ERROR:
				release();
				break;
		}
	}

	void release()
	{
		m_Updater.Release();
		m_Updater = null;
	}
}
