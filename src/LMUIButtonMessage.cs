/*
 * Relays a click to another object: while enabled, OnClick sends the named method to the target
 * with this GameObject as argument, ignoring targets without it, then plays the chosen UI sound.
 */
using UnityEngine;

[AddComponentMenu("ProjectArca/UI/Button Message")]
public class LMUIButtonMessage : MonoBehaviour
{
	public GameObject m_objButtonTarget;
	public PASoundManager.eUiSound m_PlayUiSound;
	public string functionName = "OnButtonClick";

	public void OnClick()
	{
		if(!enabled)
			return;

		// A null target skips the message, but the sound still plays.
		if(m_objButtonTarget != null)
			m_objButtonTarget.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);

		PlayClickSound();
	}

    void PlayClickSound()
    {
        // NONE means no click sound is played.
        if (m_PlayUiSound == PASoundManager.eUiSound.None)
            return;

        PASoundManager.Instance.PlayUiSound(m_PlayUiSound);
    }
}
