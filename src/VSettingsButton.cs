/*
 * A button handler whose OnClick does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class VSettingsButton : MonoBehaviour {

    public void OnClick()
    {
       
    }
}
