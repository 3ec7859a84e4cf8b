    /*
     * Sets up the main menu: it applies global runtime settings, translates every Text, bounces
     * the logo into place, and sends the first launch into Kopay with the first dinosaur and later
     * launches to Levels.
     */
    using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using DG.Tweening;

public class Menu : VScene
{
    public RectTransform logo;
    float y;

    protected override void Awake()
    {                
        DOTween.Init();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        QualitySettings.vSyncCount = 1;
        Input.multiTouchEnabled = false;       
    }

    void Start()
    {
        y = logo.localPosition.y;
        // A zero-length tween jumps the logo to y = 2000 so the next tween can bounce it back down
        // to its saved y.
        logo.DOLocalMoveY(2000, 0);
        VLocalize.Translate(FindObjectsOfType<Text>());              
        logo.DOLocalMoveY(y, 1).SetEase(Ease.OutBounce);
    }
       

    public override bool OnBack()
    {
        Application.Quit();
        Debug.Log("Menu: Quit");
        return false;
    }


    public void EasyStart()
    {
        logo.DOLocalMoveY(1350, 0.25f).OnComplete(
            () =>
            {   
                // Launched marks that the game has started before; stage is set to 0 only when
                // absent, which keeps any saved tutorial stage.
                if (!PlayerPrefs.HasKey("Launched"))
                {
                    if (!PlayerPrefs.HasKey("stage")) PlayerPrefs.SetInt("stage", 0);
                    PlayerPrefs.SetInt("Launched", 1);            
                    DEngine.dino = Dino.dinoList[0];
                    SceneManager.LoadScene("Kopay");
                }
                else
                    SceneManager.LoadScene("Levels");
            }
            );
    }    

}
