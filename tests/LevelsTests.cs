/*
 * Checks the level list: one DinoPadView per dinosaur in list order, best times, and which buttons
 * unlock as achievements are saved. It also checks that taps on the pads open the right scene and
 * dinosaur. The second fact moves between pages by drag, arrows and dots, measuring a page as
 * shown when its world x sits at the screen centre.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelsTests
{
    /// <summary>
    /// Index i is taken to be the i-th dinosaur of dinoList, and the first fact checks exactly that
    /// order.
    /// </summary>
    static DinoPadView[] Pads() { return Object.FindObjectsOfType<DinoPadView>(); }

    /// <summary>
    /// World x equals screen pixels, so 960 is the centre of the screen; a page counts as shown
    /// when its x is within 1 of that.
    /// </summary>
    static float PageX(int page) { return World.Find("Swipe" + page).transform.position.x; }

    [Fact]
    public void PadsFollowTheListWithTimesAndUnlockInTurn()
    {
        // WrongBones is made non-null first, to show that starting Levels clears it. A saved dig
        // time of 75 s reads 01:15.
        WrongParts.WrongBones = new Sprite[0];
        World.Start("Levels", () => PlayerPrefs.SetFloat("TarbosaurusTimeKopay", 75));
        Assert.Null(WrongParts.WrongBones);
        var pads = Pads();
        Assert.Equal(12, pads.Length);
        for (int i = 0; i < 12; i++)
            Assert.Same(Dino.GetNameSprite(Dino.dinoList[i]), pads[i].NameImage.sprite);
        Assert.Equal("01:15", pads[0].FindPartsBestTimeText.text);
        Assert.Equal("--:--", pads[0].AssemblyBestTimeText.text);
        Assert.True(pads[0].FindPartsButton.IsInteractable());
        Assert.False(pads[0].AssemblyButton.IsInteractable());
        Assert.False(pads[1].FindPartsButton.IsInteractable());
        Assert.Equal(0.5f, pads[1].GetComponent<CanvasGroup>().alpha);
        Assert.True(World.Find("TutorialLevel").activeSelf);

        // Completing the Tarbosaurus assembly, then reloading, is expected to open its assembly
        // button and the next pad, hide the tutorial and leave stage at 0.
        Achievment.SetAssemblyComplete(Dino.DINO.Tarbosaurus);
        World.Load("Levels");
        Assert.Equal(0, PlayerPrefs.GetInt("stage", -1));
        Assert.False(World.Find("TutorialLevel").activeSelf);
        pads = Pads();
        Assert.True(pads[0].AssemblyButton.IsInteractable());
        Assert.True(pads[1].FindPartsButton.IsInteractable());
        Assert.Equal(1, pads[1].GetComponent<CanvasGroup>().alpha);
        Assert.False(pads[2].FindPartsButton.IsInteractable());

        World.Tap("Swipe1/DinoPad/FindParts");
        Assert.NotNull(Object.FindObjectOfType<Kopay>());
        Assert.Equal(Dino.DINO.Spinosaurus, DEngine.dino);
        World.Load("Levels");
        World.Tap("Swipe0/DinoPad/Assembly");
        Assert.NotNull(Object.FindObjectOfType<DEngine>());
        Assert.Equal(Dino.DINO.Tarbosaurus, DEngine.dino);
        World.Load("Levels");
        World.Tap("Back");
        Assert.NotNull(Object.FindObjectOfType<Menu>());
    }

    [Fact]
    public void ButtonsDotsAndDragsMoveOnePageAtATime()
    {
        World.Start("Levels", () => PlayerPrefs.SetInt("stage", 3));
        // The page centred at start is whichever one the saved stage shows. Dragging it to the
        // left edge must bring it back centred, with no exception thrown.
        int shown = System.Array.FindIndex(Pads(), p => System.Math.Abs(p.transform.position.x - 960) < 1);
        Assert.True(Player.Drag(World.Find("Swipe" + shown), new Vector2(0, 540)));
        Player.Run(1);
        Assert.Equal(960, PageX(shown), 1);
        Assert.Equal(0, Player.exceptions);

        World.Tap("Dot");
        Assert.Equal(960, PageX(0), 1);
        Assert.False(World.Find("Left").activeSelf);
        Assert.Contains("sound click", World.Output(() => World.Tap("Right")));
        Assert.Equal(960, PageX(1), 1);
        Assert.True(World.Find("Left").activeSelf);
        World.Tap("Left");
        Assert.Equal(960, PageX(0), 1);
        World.Tap("Dot#12");
        Assert.Equal(960, PageX(11), 1);
        Assert.False(World.Find("Right").activeSelf);
        // On the last page, Dot#12 and Dot#13 must share an x within 1.
        Assert.Equal(World.Find("Dot#12").transform.position.x, World.Find("Dot#13").transform.position.x, 1);

        World.Tap("Dot");
        // A drag of about 260 pixels to the left from the first page moves on by exactly one page.
        Player.Drag(World.Find("Swipe0"), new Vector2(-700, 540));
        Player.Run(1);
        Assert.Equal(960, PageX(1), 1);

        // Reloading keeps the page last shown.
        World.Load("Levels");
        Assert.Equal(960, PageX(1), 1);
        World.Back();
        Assert.NotNull(Object.FindObjectOfType<Menu>());
    }
}
