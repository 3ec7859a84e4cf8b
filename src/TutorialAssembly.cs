/*
 * Runs the assembly tutorial, active only at saved stage 2. While it is enabled, filling the
 * scroller loops an arrow at the reference, starting a drag moves a second arrow to that bone's
 * spot on the dino, ending a drag restores the first arrow, and onRightBone closes the tutorial.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TutorialAssembly : MonoBehaviour
{
    public RectTransform Arrow1;
    public RectTransform Arrow2;
    public RectTransform reference;
    private Sequence sequence2;
    private Vector3 pos;

    void Awake()
    {
        // GetInt returns -1 when no stage is saved, so a missing key also hides this tutorial.
        if (PlayerPrefs.GetInt("stage", -1) != 2)
        {
            gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        DEngine.onFillScroler += onFillScrolerHandler;
        DragImage.DragBegin += onDragBeginHandle;
        DragImage.BackComplete += onDragEndHandle;
        DEngine.onRightBone += HandleonRightBone;

        // ESC stays off while the tutorial is enabled and is turned back on in OnDisable.
        VBack.enableESC = false;
    }

    void HandleonRightBone()
    {  
        Arrow2.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }
    private void onDragEndHandle(Sprite sprite)
    {
        Arrow2.gameObject.SetActive(false);
        // Stops the looping bone arrow started in onDragBeginHandle.
        sequence2.Kill();
        Arrow1.gameObject.SetActive(true);
    }

    private void onDragBeginHandle(Sprite sprite)
    {
        Arrow1.gameObject.SetActive(false);
        var curDino = FindObjectOfType<DEngine>();


        // bonesDict maps a sprite to its target local position; only sprites found there get the
        // second arrow, placed 150, 200 from that spot.
        if (curDino.bonesDict.TryGetValue(sprite, out pos))
        {
            Arrow2.SetParent(FindObjectOfType<Dino>().GetComponent<RectTransform>());
            Arrow2.gameObject.SetActive(true);
            Arrow2.localPosition = pos + new Vector3(150, 200, 0);

            sequence2 = DOTween.Sequence();
            // The two relative moves cancel out, so with infinite loops the arrow swings between
            // its start and +100, +100.
            sequence2.SetLoops(-1);
            sequence2.Append(Arrow2.DOLocalMove(new Vector3(100, 100, 0), 0.5f).SetRelative());
            sequence2.Append(Arrow2.DOLocalMove(new Vector3(-100, -100, 0), 0.5f).SetRelative());
        }
    }

    private void onFillScrolerHandler()
    {
        // The first arrow starts at -200, 300 under reference and then swings +100, -100 and back.
        Arrow1.SetParent(reference);
        Arrow1.localPosition = new Vector3(-200, 300);

        Sequence seq = DOTween.Sequence();
        seq.SetLoops(-1);
        seq.Append(Arrow1.DOLocalMove(new Vector3(100, -100, 0), .5f).SetRelative());
        seq.Append(Arrow1.DOLocalMove(new Vector3(-100, 100, 0), .5f).SetRelative());
    }

    void OnDisable()
    {
        DEngine.onFillScroler -= onFillScrolerHandler;
        DragImage.DragBegin -= onDragBeginHandle;
        DragImage.BackComplete -= onDragEndHandle;
        DEngine.onRightBone -= HandleonRightBone;

        // The type name tells Achievment which tutorial finished.
        Achievment.TutorialSetNextStage(GetType().ToString());
        VBack.enableESC = true;
    }
}
