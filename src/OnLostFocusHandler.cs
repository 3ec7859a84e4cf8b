/*
 * Shows the pause object whenever the application loses focus; if none is assigned it logs a
 * warning and does nothing.
 */
using UnityEngine;

public class OnLostFocusHandler : MonoBehaviour
{
    public GameObject PauseObj;

    void OnApplicationFocus(bool focusStatus)
    {
        if (!focusStatus)
        {
            if (PauseObj == null)
            {
                Debug.LogWarning("OnLostFocusHandler: PauseObj not set!");
                return;
            }
            PauseObj.SetActive(true);
        }
    }
}
