/*
 * Lets a bone in a scrolling list either scroll the list or be pulled out as a floating copy.
 * Drags go to the ScrollRect until the pointer moves left past a threshold. Then the list drag is
 * ended, the original is hidden, and a copy follows the pointer on the dino's RectTransform while
 * static events report begin, move and end. Listeners decide the outcome and call GoBack to return
 * the copy or DeleteImage to hide the bone.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class DragImage : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public delegate void DragDelegate(DragImage dragImage, PointerEventData eventData);
    public static event DragDelegate DragEnd, Drag;

    public delegate void SpriteDelegate(Sprite sprite);
    public static event SpriteDelegate DragBegin, BackComplete;

    /// <summary>
    /// Screen pixels the pointer must move left of the press point before the bone leaves the list.
    /// </summary>
    private const float X_INIT_DRAG_OFFSET = 10;
    /// <summary>
    /// Shared world-space lift that places the copy above the pointer rather than under it.
    /// </summary>
    public static float yOffset = 100;
    /// <summary>
    /// While set, drag moves are ignored and the click sound is skipped; GoBack's final callback
    /// and DeleteImage clear it.
    /// </summary>
    public bool isProccess;

    private ScrollRect scrollRect;
    public Image BoneImage;
    private float xInitDrag;
    private bool isDragged;
    private RectTransform dinoRt;
    private Vector3 globalMousePos;
    public RectTransform draggedImage;


    private Sequence sequence;

    
    VSound[] boneclick = new VSound[2];
    VSound[] boneincorrect = new VSound[2];

    void Awake()
    {
        DG.Tweening.DOTween.Init();
        dinoRt = FindObjectOfType<Dino>().transform as RectTransform;
        scrollRect = FindObjectOfType<ScrollRect>();
        boneclick[0] = VSound.New("boneclick1");
        boneclick[1] = VSound.New("boneclick2");
        boneincorrect[0] = VSound.New("boneincorrect1");
        boneincorrect[1] = VSound.New("boneincorrect2");
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Example: a press at x = 300 sets the threshold to 290, so the bone pops out once the
        // pointer reaches x ≤ 290.
        xInitDrag = Input.mousePosition.x - X_INIT_DRAG_OFFSET;
        ExecuteEvents.beginDragHandler(scrollRect, eventData);

        if (!isProccess)
            boneclick[UnityEngine.Random.Range(0, boneclick.Length)].play();
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (isProccess)
            return;

        if (!isDragged)
        {
            // Until the threshold is crossed, the list keeps scrolling with the pointer.
            ExecuteEvents.dragHandler(scrollRect, eventData);

            if (Input.mousePosition.x <= xInitDrag)
            {
                isDragged = true;
                ExecuteEvents.endDragHandler(scrollRect, eventData);
                // Fades to zero over zero seconds, hiding the original at once; GoBack fades it
                // back in.
                BoneImage.DOFade(0, 0);
                var go = new GameObject(name);
                draggedImage = go.AddComponent<RectTransform>();
                draggedImage.SetParent(dinoRt);
                draggedImage.localScale = Vector3.one;
                go.AddComponent<Image>().sprite = BoneImage.sprite;
                go.GetComponent<Image>().SetNativeSize();
                // ignoreLayout keeps any layout group on the dino from repositioning the copy.
                go.AddComponent<LayoutElement>();
                go.GetComponent<LayoutElement>().ignoreLayout = true;

                // The copy moves only when the screen point maps onto the dino's plane; otherwise
                // it keeps its last position.
                if (RectTransformUtility.ScreenPointToWorldPointInRectangle(dinoRt, eventData.position, eventData.pressEventCamera, out globalMousePos))
                {
                    draggedImage.position = globalMousePos + Vector3.up * yOffset;
                }

                if (DragBegin != null)
                    DragBegin(BoneImage.sprite);
            }
        }

        else
        {
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(dinoRt, eventData.position, eventData.pressEventCamera, out globalMousePos))
            {
                draggedImage.position = globalMousePos + Vector3.up * yOffset;
            }
            
            if (Drag != null)
                Drag(this, eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // A drag that never left the list ends as a plain scroll.
        if (!isDragged)
        {
            ExecuteEvents.endDragHandler(scrollRect, eventData);
        }
        else
        {
            if (DragEnd != null)
                DragEnd(this, eventData);
            isDragged = false;
        }
    }



    public void GoBack()
    {
        boneincorrect[UnityEngine.Random.Range(0, boneincorrect.Length)].play();
        // Reparenting under this bone lets the local move to zero fly the copy back onto it, and
        // disabling masking keeps it visible outside any scroll mask.
        draggedImage.SetParent(GetComponent<RectTransform>());
        draggedImage.GetComponent<Image>().maskable = false;

        sequence = DOTween.Sequence();
        sequence.Append(draggedImage.DOLocalMove(Vector3.zero, 0.5f)).Append(BoneImage.DOFade(1, 0)).AppendCallback(() =>
        {
            // The copy is destroyed only after the return flight, and BackComplete then reports
            // this object's own Image sprite.
            Destroy(draggedImage.gameObject);
            isProccess = false;
            if (BackComplete != null)
                BackComplete(GetComponent<Image>().sprite);
        });
    }

    public void DeleteImage()
    {
        gameObject.SetActive(false);
        isProccess = false;
    }
}
