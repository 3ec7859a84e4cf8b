/*
 * Runs one assembly scene for the dino held in the static dino field, which has to be set before
 * Start. Start instantiates the prefab from Resources under "Dinos/", hides each bone and records
 * its sprite with its local target position in bonesDict. It then gives the Scroller those
 * sprites, followed by the wrong parts. Drag events from DragImage are matched against bonesDict:
 * a release, or a drag that comes within DISTANCE, snaps the image to its target, removes the
 * entry and advances the counter. Final is activated once bonesDict is empty.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DEngine : MonoBehaviour
{
    public delegate void EmptyDelegate();

    public static Dino.DINO dino;
    public RectTransform DinoParent;
    public Dictionary<Sprite, Vector3> bonesDict = new Dictionary<Sprite, Vector3>();
    public float DISTANCE;
    public GameObject Final;
    public Text CounterText;
    public RectTransform scrollerRt;

    private int totalParts;
    private int findedParts;
    private Vector2 dropImageLocalPosition;
    private Vector3 rightPos;

    private VSound[] bonecorrect = new VSound[2];

    public static event EmptyDelegate onFillScroler;

    public static event EmptyDelegate onRightBone;

    private void iPadLayout()
    {
        scrollerRt.anchoredPosition += new Vector2(125f, 0f);
    }

    void Start()
    {
        // An aspect ratio below 1.4 gets the iPad layout: 1024x768 gives about 1.33 and shifts the
        // scroller 125 units right, while 1920x1080 gives about 1.78 and does not.
        if ((float)Screen.width / Screen.height < 1.4f)
            iPadLayout();

        switch (iOSDeviceDetector.device)
        {
            case iOSDevice.iPhone: DragImage.yOffset = 100f; break;
            case iOSDevice.iPad: DragImage.yOffset = 150f; break;
        }

        bonecorrect[0] = VSound.New("bonecorrect1");
        bonecorrect[1] = VSound.New("bonecorrect2");

        var d = Instantiate(Resources.Load<GameObject>("Dinos/" + dino));
        d.GetComponent<RectTransform>().SetParent(DinoParent);
        d.GetComponent<RectTransform>().localScale = Vector3.one;
        d.GetComponent<RectTransform>().localPosition = d.GetComponent<Dino>().pos;
        foreach (var bone in d.GetComponent<Dino>().Bones)
        {
            // Sprites are the keys, so two bones that share one sprite would make Add throw.
            bonesDict.Add(bone.GetComponent<Image>().sprite, bone.GetComponent<RectTransform>().localPosition);
            bone.SetActive(false);
        }

        FindObjectOfType<Scroller>().FillScroller(bonesDict);

        // Wrong parts come from WrongParts.WrongBones when it is set, otherwise from
        // WrongParts.Get with this dino and 5.
        if (WrongParts.WrongBones != null) FindObjectOfType<Scroller>().FillScroller(WrongParts.WrongBones);
        else FindObjectOfType<Scroller>().FillScroller(WrongParts.Get(dino, 5));

        if (onFillScroler != null)
        {
            onFillScroler();
        }

        // Counted before any bone is placed, so with 12 bones the text starts as 0/12.
        totalParts = bonesDict.Count;
        CounterText.text = string.Format("{0}/{1}", findedParts, totalParts);
    }

    void OnEnable()
    {
        DragImage.DragEnd += onDragEndHandle;
        DragImage.Drag += onDragHandle;
    }

    void onDragHandle(DragImage dragImage, PointerEventData eventData)
    {
        // Runs on every drag update and converts the dragged image's position into the dino's
        // local space. Once the image comes within DISTANCE of its target, the drop completes
        // without waiting for release.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(FindObjectOfType<Dino>().GetComponent<RectTransform>(), dragImage.draggedImage.position, eventData.enterEventCamera, out dropImageLocalPosition);
        // Sprites with no target, such as wrong parts or bones already placed, are left for
        // DragEnd.
        if (!bonesDict.TryGetValue(dragImage.BoneImage.sprite, out rightPos)) return;

        if (Vector3.Distance(dropImageLocalPosition, rightPos) < DISTANCE)
        {
            onDragEndHandle(dragImage, eventData);
        }
    }

    void onDragEndHandle(DragImage dragImage, PointerEventData eventData)
    {
        // The first handling call marks the image, and later calls for it return at once. A drop
        // already completed from onDragHandle is therefore not handled again when DragEnd fires on
        // release.
        if (!dragImage.isProccess)
            dragImage.isProccess = true;
        else
            return;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(FindObjectOfType<Dino>().GetComponent<RectTransform>(),
                                                                dragImage.draggedImage.position,
                                                                eventData.enterEventCamera,
                                                                out dropImageLocalPosition);

        if (!bonesDict.TryGetValue(dragImage.BoneImage.sprite, out rightPos))
        {
            dragImage.GoBack();
            return;
        }

        // Distance is measured in the dino RectTransform's local units: with DISTANCE 50, a drop
        // at (30, 30) is accepted for a target at (0, 0, 0), about 42.4 away.
        if (Vector3.Distance(dropImageLocalPosition, bonesDict[dragImage.BoneImage.sprite]) < DISTANCE)
        {
            bonecorrect[Random.Range(0, bonecorrect.Length)].play();

            dragImage.draggedImage.GetComponent<RectTransform>().DOShakeScale(0.5f, vibrato: 10, randomness: 90f);
            // Removal and the counter update wait for the 0.5 s move to finish. During that time
            // the sprite is still in bonesDict, and WinCheck runs only after the last tween
            // completes.
            dragImage.draggedImage.GetComponent<RectTransform>().DOLocalMove(bonesDict[dragImage.BoneImage.sprite], 0.5f).OnComplete(() =>
            {
                if (onRightBone != null) onRightBone();

                dragImage.DeleteImage();

                bonesDict.Remove(dragImage.BoneImage.sprite);
                CounterText.text = string.Format("{0}/{1}", ++findedParts, totalParts);
                WinCheck();
            });
        }
        else
        {
            dragImage.GoBack();
        }
    }

    void OnDisable()
    {
        // The events are static, so unsubscribing here stops them from calling handlers on a
        // disabled engine.
        DragImage.DragEnd -= onDragEndHandle;
        DragImage.Drag -= onDragHandle;
    }

    void WinCheck()
    {
        if (bonesDict.Count == 0)
        {
            Final.SetActive(true);
        }
    }
}
