/*
 * Fills one level pad with a name picture and two best-time strings, and can center the pad
 * horizontally or dim and lock it. Init sets the content, and the other two methods only touch the
 * pad's RectTransform and CanvasGroup.
 */
using UnityEngine;
using UnityEngine.UI;

public class DinoPadView : MonoBehaviour
{
    public Image NameImage;
    public Text AssemblyBestTimeText;
    public Text FindPartsBestTimeText;
    public Button FindPartsButton;
    public Button AssemblyButton;
    /// <summary>
    /// Opacity the pad uses while it is not interactable.
    /// </summary>
    public float Alpha = 0.5f;
    

    public void Init(Sprite nameSprite, string timeFindParts, string timeAssembly, bool assemblyOpened)
    {
        NameImage.sprite = nameSprite;
        NameImage.SetNativeSize();
        FindPartsBestTimeText.text = timeFindParts;
        AssemblyBestTimeText.text = timeAssembly;
        AssemblyButton.interactable = assemblyOpened;
    }

    public void MoveToCenter()
    {
        GetComponent<RectTransform>().localPosition = new Vector3(0, GetComponent<RectTransform>().localPosition.y, 
                GetComponent<RectTransform>().localPosition.z);
    }

    public void SetInteractable(bool interactable)
    {
        GetComponent<CanvasGroup>().alpha = interactable ? 1 : Alpha;
        GetComponent<CanvasGroup>().interactable = interactable;
    }
}
