/*
 * Runs level selection: it clears the stored wrong bones, asks VSwipe to build its pages, and when
 * generation ends fills each DinoPadView with a dinosaur's name sprite, best times and buttons
 * that store the dinosaur in DEngine and load its scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelController : VScene
{
    public VSwipe vSwipe;

    protected override void Awake()
    {       
        base.Awake();                
        WrongParts.WrongBones = null;
        vSwipe.Init(12);
    }

    protected override void OnEnable()
    {
        base.OnEnable();                

        vSwipe.OnGenerationEnd += OnEndGenHandle;
    }

    void OnClickFindPartsButtonHandle(Dino.DINO dinoName)
    {
        DEngine.dino = dinoName;
        SceneManager.LoadScene("Kopay");
    }

    void OnClickAssemblyButtonHandle(Dino.DINO dinoName)
    {
        DEngine.dino = dinoName;
        SceneManager.LoadScene("Game");
    }

    void OnEndGenHandle(RectTransform[] swipes)
    {              
        var count=0;

        foreach (var item in swipes)
        {
            var lp = item.GetComponentsInChildren<DinoPadView>();

            foreach (var pad in lp)
            {
                // Pads match Dino.dinoList in the order they are found, so there must be no more
                // pads than list entries.
                Dino.DINO dino = Dino.dinoList[count++];
                // dino is declared inside the loop, so each lambda captures its own pad's value.
                pad.FindPartsButton.onClick.AddListener(()=>{OnClickFindPartsButtonHandle(dino);});
                pad.AssemblyButton.onClick.AddListener(() => { OnClickAssemblyButtonHandle(dino); });                
                // A stored time of -1 means no record and shows as --:--.
                pad.Init(Dino.GetNameSprite(dino), 
                         Achievment.GetTimeKopay(dino) == -1 ? "--:--" : VTimer.GetStringTime(Achievment.GetTimeKopay(dino)),
                         Achievment.GetTimeAssembly(dino) == -1 ? "--:--" : VTimer.GetStringTime(Achievment.GetTimeAssembly(dino)), Achievment.IsAssemblyEnabled(dino) || AMBridge.BuildConfig.unlock);
                // count is already incremented, so count == 1 is the first pad and count - 2 is
                // the previous dinosaur; a pad is usable if it is first, the previous assembly is
                // complete, or the build unlocks all.
                pad.SetInteractable(count == 1 || Achievment.IsAssemblyComplete(Dino.dinoList[count - 2]) || AMBridge.BuildConfig.unlock);
            }
        }       
    }

    

    public override bool OnBack()
    {
        SceneManager.LoadScene("Menu");

        return false;
    }
}
