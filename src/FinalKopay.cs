/*
 * Shows the result screen after all parts of a dino are found. Start unlocks assembly for that
 * dino and records a new best time. The pad slide-in raises OnComplete when it finishes. A bone
 * click raises OnBoneClickEvent and plays the slide backwards, and the stored scene loads on
 * rewind.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using UnityEngine.SceneManagement;

public class FinalKopay : VScene
{
    public delegate void EmptyDelegate();
    public static event EmptyDelegate OnComplete, OnBoneClickEvent;

    public RectTransform MovePad;

    private Image back;
    Sequence sequence;
    public Image clock;
    public Text lblTimeCur;
    public Text lblTimeRecord;
    public AudioClip record;

    private string scene;


    protected override void Awake()
    {
        base.Awake();
        back = GetComponent<Image>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Disabling auto-kill keeps the finished sequence alive so it can be played backwards
        // later.
        sequence = DOTween.Sequence().SetAutoKill(false);

        VDOTweenHelper.Process(sequence);
        // OnComplete fires when the forward slide ends; OnRewind loads the stored scene after a
        // backward play.
        sequence.Append(back.DOFade(0.5f, 0.5f)).Join(MovePad.DOLocalMoveY(-1349, 0.5f).SetRelative()).OnRewind(() => { SceneManager.LoadScene(scene); }).OnComplete(() => { if(OnComplete != null) OnComplete(); });
    }

    public override bool OnBack()
    {
        scene = "Levels";
        sequence.PlayBackwards();
        return true;
    }

    public void onBoneClick()
    {
        if (OnBoneClickEvent != null)
            OnBoneClickEvent();
        scene = "Game";
        sequence.PlayBackwards();
    }

    void Start()
    {
        // Opening this screen unlocks assembly for the current dino before the time is checked.
        Achievment.SetEnableAssembly(DEngine.dino);

        var record = Achievment.GetTimeKopay(DEngine.dino);
        VTimer.Stop();
        lblTimeCur.text = VTimer.GetStringTime(VTimer.elapsedTime);
        // A stored time of -1 means there is no record yet, so the current time is shown as the
        // record.
        lblTimeRecord.text = record == -1 ? VTimer.GetStringTime(VTimer.elapsedTime) : VTimer.GetStringTime(record);
        if (VTimer.elapsedTime < record || record == -1)
        {
            VSound.PlayWithMusicMute(VSound.New("win"));
            clock.sprite = Resources.Load<Sprite>("clock/record");
            Achievment.SaveTimeKopay(DEngine.dino, VTimer.elapsedTime);
        }
        else
        {
            VSound.PlayWithMusicMute(VSound.New("win"));
        }
    }
}
