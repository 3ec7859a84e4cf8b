/*
 * Shows the level-screen tutorial only when no stage is saved, moving the button under itself and
 * looping an arrow; disabling advances the stage and restores ESC.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TutorialLevel : MonoBehaviour
{
    public Button button;
    public RectTransform Arrow;

    void Awake()
    {
        if (PlayerPrefs.GetInt("stage", -1) != -1)
        {
            gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        VBack.enableESC = false;
    }

    void Start()
    {
        DOTween.Init();
        // defaultAutoKill is global, so tweens created after this in any scene are kept after they
        // complete unless set otherwise.
        DOTween.defaultAutoKill = false;
        button.GetComponent<RectTransform>().SetParent(GetComponent<RectTransform>());

        Sequence seq = DOTween.Sequence();
        seq.SetLoops(-1);
        seq.Append(Arrow.DOLocalMove(new Vector3(100, 100, 0), .5f).SetRelative());
        seq.Append(Arrow.DOLocalMove(new Vector3(-100, -100, 0), .5f).SetRelative());
    }

    void OnDisable()
    {
        Achievment.TutorialSetNextStage(GetType().ToString());
        VBack.enableESC = true;
    }
}
