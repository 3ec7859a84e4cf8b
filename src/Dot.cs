/*
 * Pressing this dot plays a tap sound and asks VSwipe to move to it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Dot : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        VSound.Tap();
        VSwipe.MoveTo(this);
    }
}
