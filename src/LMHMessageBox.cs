using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Modal message box with one or two buttons, plus a log line for short messages that fade by
/// themselves. The buttons send OnButtonClick here (LMUIButtonMessage) and are told apart by name:
/// "Button_MessageBox_1" is the left button, or the only one, "Button_MessageBox_2" the right one.
/// </summary>
public class LMHMessageBox : MonoBehaviour
{
	public delegate void OnMessageBoxButtonClickDelegate();

	const string BUTTON_1 = "Button_MessageBox_1";
	const string BUTTON_2 = "Button_MessageBox_2";
	// Seconds a log message stays on screen.
	const float LOG_MESSAGE_TIME = 3f;

	public GameObject		m_GO_Box;				// the dialog, shown by ShowMessageBox
	public UILabel			m_UILabel_Message;
	public GameObject		m_GO_Button_1;
	public UILabel			m_UILabel_Button_1;
	public GameObject		m_GO_Button_2;
	public UILabel			m_UILabel_Button_2;
	public UILabel			m_UILabel_Log;			// shown apart from the dialog

	OnMessageBoxButtonClickDelegate m_OnButton_1 = null;
	OnMessageBoxButtonClickDelegate m_OnButton_2 = null;
	bool m_bShow = false;

	// Expiry time and text of each log message, oldest first.
	List<KeyValuePair<float, string>> m_listLog = new List<KeyValuePair<float, string>>();

	public bool IsShow
	{
		get { return m_bShow; }
	}

	void Awake()
	{
		m_GO_Box.SetActive(false);
		m_UILabel_Log.gameObject.SetActive(false);
	}

	void Update()
	{
		if (m_listLog.Count == 0 || m_listLog[0].Key > Time.time)
			return;

		m_listLog.RemoveAll(log => log.Key <= Time.time);
		refreshLog();
	}

	/// <summary>
	/// Shows the plain box with one OK button; SetOneButtonMode or SetTwoButtonMode after this changes it.
	/// </summary>
	public void ShowMessageBox()
	{
		m_bShow = true;
		m_GO_Box.SetActive(true);
		// Before the text tables load, the button keeps its label.
		SetOneButtonMode(PADataManager.Instance != null ? PADataManager.Instance.GetText(PADataManager.PADataType.CommonText, "Ok") : m_UILabel_Button_1.text, null);
	}

	public void SetMessage(string strMsg)
	{
		m_UILabel_Message.text = strMsg;
	}

	public void SetOneButtonMode(string strButton, OnMessageBoxButtonClickDelegate onButton)
	{
		m_UILabel_Button_1.text = strButton;
		m_OnButton_1 = onButton;
		m_OnButton_2 = null;

		m_GO_Button_1.SetActive(true);
		m_GO_Button_2.SetActive(false);
	}

	public void SetTwoButtonMode(string strButton1, string strButton2, OnMessageBoxButtonClickDelegate onButton1, OnMessageBoxButtonClickDelegate onButton2)
	{
		m_UILabel_Button_1.text = strButton1;
		m_UILabel_Button_2.text = strButton2;
		m_OnButton_1 = onButton1;
		m_OnButton_2 = onButton2;

		m_GO_Button_1.SetActive(true);
		m_GO_Button_2.SetActive(true);
	}

	public void HideMessageBox()
	{
		m_bShow = false;
		m_GO_Box.SetActive(false);

		m_OnButton_1 = null;
		m_OnButton_2 = null;
	}

	/// <summary>
	/// Hides the dialog and the log without calling any button callback.
	/// </summary>
	public void ForceHideMessageBox()
	{
		HideMessageBox();

		m_listLog.Clear();
		refreshLog();
	}

	/// <summary>
	/// Back key: acts as the left button, or the only one.
	/// </summary>
	public void CancelMessageBox()
	{
		pressButton(m_OnButton_1);
	}

	public void AddLogMessage(string strMsg)
	{
		m_listLog.Add(new KeyValuePair<float, string>(Time.time + LOG_MESSAGE_TIME, strMsg));
		refreshLog();
	}

	void OnButtonClick(GameObject sender)
	{
		if (sender.name == BUTTON_1)
		{
			pressButton(m_OnButton_1);
		}
		else if (sender.name == BUTTON_2)
		{
			pressButton(m_OnButton_2);
		}
	}

	void pressButton(OnMessageBoxButtonClickDelegate onButton)
	{
		// Hidden before the callback, which may show this box again with new contents.
		HideMessageBox();

		if (onButton != null)
			onButton();
	}

	void refreshLog()
	{
		string[] lines = new string[m_listLog.Count];
		for (int i = 0; i < m_listLog.Count; i++)
			lines[i] = m_listLog[i].Value;

		m_UILabel_Log.text = string.Join("\n", lines);
		m_UILabel_Log.gameObject.SetActive(m_listLog.Count > 0);
	}
}
