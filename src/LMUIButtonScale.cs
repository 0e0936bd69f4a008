using UnityEngine;

/// <summary>
/// Button that sends its click to a target GameObject, as LMUIButtonImage does; the target's
/// handler tells buttons apart by the sender's name.
/// </summary>
[AddComponentMenu("ProjectArca/UI/Button Scale")]
public class LMUIButtonScale : MonoBehaviour
{
	public GameObject					m_ButtonMessageTarget;
	public string						m_OnClickFunctionName = "OnButtonClick";
	public PASoundManager.eUiSound		m_PlayUiSound;
	// Extra values the handler reads from the button, e.g. the package name of an app link.
	public string[]						m_AdditionalDatas = new string[0];

	public void OnClick()
	{
		if (!enabled)
			return;

		if (m_ButtonMessageTarget != null)
			m_ButtonMessageTarget.SendMessage(m_OnClickFunctionName, gameObject, SendMessageOptions.DontRequireReceiver);

		PlayClickSound();
	}

	void PlayClickSound()
	{
		if (m_PlayUiSound == PASoundManager.eUiSound.None)
			return;

		PASoundManager.Instance.PlayUiSound(m_PlayUiSound);
	}
}
