/*
 * Runs the Kopay tutorial, active only at saved stage 0. When Kopay completes it moves the pit
 * under this object and loops an arrow; when the pit completes it restores the pit's old parent
 * and index and hides itself.
 */
using DG.Tweening;
using UnityEngine;

public class TutorialKopay : MonoBehaviour
{
    public Pit pit;
    public RectTransform Arrow;
    private Transform pitParent;
    private int sibling;

    void Awake()
    {
        if (PlayerPrefs.GetInt("stage", -1) != 0)
        {
            gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        Kopay.onComplete += onCompleteKopayHandle;
        Pit.onComplete += onCompletePitHandle;

        VBack.enableESC = false;
    }

    private void onCompletePitHandle()
    {        
        pit.GetComponent<RectTransform>().SetParent(pitParent);
        pit.GetComponent<RectTransform>().SetSiblingIndex(sibling);
        gameObject.SetActive(false);
    }

    private void onCompleteKopayHandle()
    {        
        var rect = pit.GetComponent<RectTransform>();       
        // Parent and index are saved so onCompletePitHandle can put the pit back.
        pitParent = rect.parent;
        sibling = rect.GetSiblingIndex();
        rect.SetParent(transform);
        // SetParent makes the pit the last child; moving it back one index puts it before the
        // previous last child, which then draws over it.
        rect.SetSiblingIndex(rect.GetSiblingIndex() - 1);

        Sequence seq = DOTween.Sequence();
        // SetAutoKill(false) keeps the sequence alive, and infinite loops repeat it until it is
        // killed.
        seq.SetLoops(-1).SetAutoKill(false);
        seq.Append(Arrow.DOLocalMove(new Vector3(100, 100), .5f).SetRelative());
        seq.Append(Arrow.DOLocalMove(new Vector3(-100, -100), .5f).SetRelative());
    }



    void OnDisable()
    {
        Achievment.TutorialSetNextStage(GetType().ToString());
        Kopay.onComplete -= onCompleteKopayHandle;
        Pit.onComplete -= onCompletePitHandle;
        VBack.enableESC = true;
    }
}
