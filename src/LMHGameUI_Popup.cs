/*
 * A base popup with a background reference; Open and Close return early when already open or
 * closed, and otherwise do nothing.
 */
using UnityEngine;

public class LMHGameUI_Popup : MonoBehaviour 
{
    public GameObject   m_GO_BlackBg;

    #region public, protected function

    public virtual void Open(GameObject owner)
    {
        if (gameObject.activeSelf)
            return;
    }

    public virtual void Close()
    {
        if (gameObject.activeSelf == false)
            return;
    }
    
    #endregion
}
