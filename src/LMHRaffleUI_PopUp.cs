/*
 * Shows or hides a raffle popup by toggling its own game object: either the result popup, which
 * carries the prize amount, or the help popup.
 */
using UnityEngine;

public class LMHRaffleUI_PopUp : MonoBehaviour
{
    public enum eRafflePopUpType
    {
        RAFFLE_RESULT,
        RAFFLE_HELP,
    };

    public eRafflePopUpType m_RafflePopUpType;

    public PAUILabel    m_Label_Tam;

    public void OpenPopUpRaffle_Result(ulong prizeTam)
    {
        // A second call while the popup is open is ignored, so the prize already shown is not
        // replaced.
        if (gameObject.activeSelf)
        {
            return;
        }

        m_Label_Tam.text = string.Format("{0:n0}", prizeTam);
        gameObject.SetActive(true);
    }

    public void ClosePopUpRaffle_Result()
    {
        gameObject.SetActive(false);
    }

    public void OpenPopUpRaffle_Help()
    {
        gameObject.SetActive(true);
    }

    public void ClosePopUpRaffle_Help()
    {
        gameObject.SetActive(false);
    }
}
