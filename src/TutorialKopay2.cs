/*
 * Runs the second Kopay tutorial, active at saved stage 1. When FinalKopay completes it moves the
 * button under this object and loops an arrow; a bone click returns the button to its saved
 * parent. ESC is turned off only once a VDOTweenHelper block completes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TutorialKopay2 : MonoBehaviour
{
    public Button button;
    public RectTransform Arrow;
    private Transform parent;

    void Awake()
    {
        if (PlayerPrefs.GetInt("stage", -1) != 1)
        {
            gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        FinalKopay.OnComplete += onCompleteHandle;
        VDOTweenHelper.onBlockComplete += OffESC;
        FinalKopay.OnBoneClickEvent += HandleonBoneClickEvent;
    }

    void HandleonBoneClickEvent()
    {
        button.GetComponent<RectTransform>().SetParent(parent);
    }

    private void OffESC()
    {
        VBack.enableESC = false;
    }

    private void onCompleteHandle()
    {        
        parent = button.GetComponent<RectTransform>().parent;
        // The parent saved just above is the one HandleonBoneClickEvent restores.
        button.GetComponent<RectTransform>().SetParent(GetComponent<RectTransform>());
        Sequence seq = DOTween.Sequence();
        seq.SetLoops(-1);
        seq.Append(Arrow.DOLocalMove(new Vector3(100, 100, 0), .5f).SetRelative());
        seq.Append(Arrow.DOLocalMove(new Vector3(-100, -100, 0), .5f).SetRelative());
    }

    void OnDisable()
    {
        FinalKopay.OnComplete -= onCompleteHandle;
        VDOTweenHelper.onBlockComplete -= OffESC;
        FinalKopay.OnBoneClickEvent -= HandleonBoneClickEvent;

        // Advances the tutorial stage and turns ESC back on when this tutorial closes.
        Achievment.TutorialSetNextStage(GetType().ToString());
        VBack.enableESC = true;
    }
}
