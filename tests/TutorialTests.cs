/*
 * Plays a first run through the tutorial and checks the "stage" PlayerPrefs counter after each
 * step. It also checks that a tutorial for a different stage stays hidden. While a tutorial is
 * showing, the highlighted object is moved under the tutorial object and the Back key does not
 * open Pause. Once the tutorial is done, the object returns to its own parent.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
    /// <summary>
    /// -1 means no stage has been saved yet.
    /// </summary>
    static int Stage() { return PlayerPrefs.GetInt("stage", -1); }

    [Fact]
    public void AFirstRunWalksTheTutorialFromStageZeroToThree()
    {
        World.Start();
        World.Tap("Play");
        var tutorial = World.Find("TutorialKopay");
        var pit = tutorial.GetComponent<TutorialKopay>().pit;
        Assert.Same(tutorial.transform, pit.transform.parent);
        World.Back();
        Assert.False(World.Find("Pause").activeSelf);
        // Three taps on the highlighted pit, followed by one second of running time, close the
        // first tutorial and return the pit to FirstLevelPits.
        for (int i = 0; i < 3; i++)
            Player.Tap(pit.gameObject);
        Player.Run(1);
        Assert.False(tutorial.activeSelf);
        Assert.Equal(1, Stage());
        Assert.Equal("FirstLevelPits", pit.transform.parent.name);

        KopayTests.Dig();
        var tutorial2 = World.Find("TutorialKopay2");
        Assert.True(tutorial2.activeSelf);
        Assert.Same(tutorial2.transform, World.Find("BoneButton").transform.parent);
        World.Back();
        Assert.True(World.Find("FinalKopay").activeSelf);
        World.Tap("BoneButton", 1.5f);
        Assert.Equal(2, Stage());

        var assembly = World.Find("TutorialAssembly").GetComponent<TutorialAssembly>();
        Assert.Same(assembly.reference, assembly.Arrow1.parent);
        var bone = Object.FindObjectOfType<Dino>().Bones[0];
        var slot = Object.FindObjectsOfType<DragImage>().First(d => d.BoneImage.sprite == bone.GetComponent<Image>().sprite);
        bool arrow2 = false;
        // At the start of the drag the handler records whether Arrow2 has replaced Arrow1. The
        // finally block unsubscribes it so the static event does not keep the handler after this
        // test.
        DragImage.SpriteDelegate begin = s => arrow2 = assembly.Arrow2.gameObject.activeSelf && !assembly.Arrow1.gameObject.activeSelf;
        DragImage.DragBegin += begin;
        try { GameTests.DragTo(slot, new Vector3(300, 300)); }
        finally { DragImage.DragBegin -= begin; }
        Assert.True(arrow2);
        // A drop away from the slot brings back Arrow1 and leaves the stage at 2. Only a drop on
        // the bone's own position finishes the tutorial.
        Assert.True(assembly.Arrow1.gameObject.activeSelf && !assembly.Arrow2.gameObject.activeSelf);
        Assert.Equal(2, Stage());
        GameTests.DragTo(slot, bone.transform.position);
        Assert.False(assembly.gameObject.activeSelf);
        Assert.Equal(3, Stage());
        Assert.True(VBack.enableESC);
    }

    [Fact]
    public void ATutorialOfAnotherStageStaysHiddenAndKeepsTheStage()
    {
        // Stage is set to 1 before the level runs, so the stage-0 pit tutorial stays hidden and
        // Back opens Pause.
        KopayTests.Kopay(Dino.DINO.Tarbosaurus, () => PlayerPrefs.SetInt("stage", 1));
        Assert.False(World.Find("TutorialKopay").activeSelf);
        World.Back();
        Assert.True(World.Find("Pause").activeSelf);
        World.Load("Game");
        Assert.False(World.Find("TutorialAssembly").activeSelf);
        World.Load("Levels");
        Assert.False(World.Find("TutorialLevel").activeSelf);
        // Loading the other scenes leaves the saved stage unchanged.
        Assert.Equal(1, Stage());
    }
}
