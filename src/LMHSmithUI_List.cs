/*
 * Shows or hides the list panel; each call returns at once when the panel is already in the
 * requested state, and Initialize and Clear are empty.
 */
using arca;
using UnityEngine;

public class LMHSmithUI_List : MonoBehaviour
{
    public void Initialize()
    {
    }

    public void Clear()
    {
    }

    public void OpenUI()
    {
        if (gameObject.activeSelf)
        {
            return;
        }

        gameObject.SetActive(true);
    }

    public void CloseUI()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        gameObject.SetActive(false);
    }
}
