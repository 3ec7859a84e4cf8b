/*
 * Shows the result screen after a dino is assembled. Start marks the assembly complete, stops the
 * timer, shows the current time against the stored best, and saves a new best. OnEnable slides a
 * pad in over a half-faded backdrop. Each button stores a target scene and plays that slide
 * backwards, and the scene loads once the rewind finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System.Linq;

public class FInalAssembly : VScene
{
    
    public RectTransform MovePad;

    private Image back; 
    Sequence sequence;
    public Image nameImage;
    public Image clock;
    public Text lblTimeCur;
    public Text lblTimeRecord;    
    public AudioClip record;
    public AudioClip complete;
    public Button btnNext;

    private string scene;

    protected override void Awake()
    {
        base.Awake();
        DG.Tweening.DOTween.Init();
        back = GetComponent<Image>();
        // Global DOTween setting: later sequences, including the one built in OnEnable, survive
        // completion so PlayBackwards can still rewind them.
        DOTween.defaultAutoKill = false;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        sequence = DOTween.Sequence();
        VDOTweenHelper.Process(sequence);
        // Rewinding to the start loads whichever scene was stored last, so scene must be set
        // before PlayBackwards.
        sequence.Append(back.DOFade(0.5f, 0.5f)).Join(MovePad.DOLocalMoveY(-1349, 0.5f).SetRelative()).OnRewind(() => { SceneManager.LoadScene(scene);});
    }

    public override bool OnBack()
    {
        scene = "Levels";
        sequence.PlayBackwards();
        return true;
    }


    void Start()
    {
        
        Achievment.SetAssemblyComplete(DEngine.dino);
        
        nameImage.sprite = Dino.GetNameSprite(DEngine.dino);
        nameImage.SetNativeSize();

        var record = Achievment.GetTimeAssembly(DEngine.dino);
        VTimer.Stop();
        lblTimeCur.text = VTimer.GetStringTime(VTimer.elapsedTime);
        // A stored time of -1 means there is no record yet, so the current time is shown as the
        // record.
        lblTimeRecord.text = record == -1 ? VTimer.GetStringTime(VTimer.elapsedTime) : VTimer.GetStringTime(record);

        // Example: a current time of 40 against a stored 55, or against -1, counts as a new best
        // and is saved.
        if (VTimer.elapsedTime < record || record == -1)
        {
            VSound.PlayWithMusicMute(VSound.New("win"));
            clock.sprite = Resources.Load<Sprite>("clock/record");

            Achievment.SaveTimeAssembly(DEngine.dino, VTimer.elapsedTime);
        }
        else
        {
           
            VSound.PlayWithMusicMute(VSound.New("win"));
        }

        // The last dino in the list has no successor, so the Next button is hidden.
        if(Dino.dinoList.IndexOf(DEngine.dino) == Dino.dinoList.Count - 1)
        {
            btnNext.gameObject.SetActive(false);
        }
    }
  

    public void onReplayClick()
    {
        scene = "Game";
        sequence.PlayBackwards();
    }

    public void onMenuClick()
    {
        scene = "Menu";
        sequence.PlayBackwards();
    }

    public void NextDino()
    {
        int curDinoLocation = 0;
        foreach (Dino.DINO dino in Dino.dinoList)
        {
            if (dino == DEngine.dino)
                break;
            curDinoLocation++;
        }
        // Moves to the list entry after the current dino; this relies on Next being hidden for the
        // last one.
        DEngine.dino = Dino.dinoList[++curDinoLocation];

        scene = "Kopay";
        sequence.PlayBackwards();
    }
}
