/*
 * Drives the assembly scene through the menu. Game saves a stage inside World.Start, then sets the
 * wrong-part sprites and the dinosaur before loading Game, so each fact starts from a freshly
 * loaded scene with those statics in place. DragTo and Assemble find scroller slots by the sprite
 * they show, drag them onto the skeleton's bones and run time so that snaps, fly-backs and panels
 * finish before anything is read. The facts then check the counter, the sounds printed, the saved
 * achievements and the scene changes that follow.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests
{
    public static void Game(Dino.DINO dino, Sprite[] wrongParts = null, int stage = 3)
    {
        // The lambda runs inside World.Start, so the stage is saved before Menu starts; the two
        // statics after it are set only once Menu is up, right before Game loads.
        World.Start("Menu", () => PlayerPrefs.SetInt("stage", stage));
        WrongParts.WrongBones = wrongParts;
        DEngine.dino = dino;
        World.Load("Game");
    }

    static Sprite Sprite(GameObject go) { return go.GetComponent<Image>().sprite; }

    /// <summary>
    /// First throws when no slot shows the sprite, which fails the fact at once; if two slots share
    /// a sprite, the first one found is used.
    /// </summary>
    static DragImage Slot(Sprite sprite) { return Object.FindObjectsOfType<DragImage>().First(d => d.BoneImage.sprite == sprite); }

    // Drags a slot so that the lifted copy, which floats yOffset above the pointer, ends at a point.
    public static void DragTo(DragImage slot, Vector3 point, float seconds = 1)
    {
        // The pointer is released yOffset below the target, so the lifted copy lands on it: with a
        // bone at y 500 and a yOffset of 100, the release is at y 400. A refused drag fails here
        // instead of later.
        Assert.True(Player.Drag(slot.gameObject, new Vector2(point.x, point.y - DragImage.yOffset)));
        // The run lets the snap or the flight back finish before the caller reads the counter or
        // the slot.
        Player.Run(seconds);
    }

    public static void Assemble()
    {
        // Each slot is dropped exactly on its own bone's world position, so every drop is at
        // distance zero, and the last run leaves time for the win panel to appear.
        foreach (var bone in Object.FindObjectOfType<Dino>().Bones)
            DragTo(Slot(Sprite(bone)), bone.transform.position);
        Player.Run(1);
    }

    static string Counter() { return World.Get<Text>("Counter").text; }

    [Fact]
    public void AWholeAssemblyShowsTheWinPanelAndNextDigsTheNextDinosaur()
    {
        var dino = Dino.DINO.Spinosaurus;
        Game(dino);
        var skeleton = Object.FindObjectOfType<Dino>();
        // Before any drop the counter reads 0 of 5 and every bone is hidden. The ten slots are the
        // five right parts plus five wrong ones.
        Assert.Equal("0/5", Counter());
        Assert.All(skeleton.Bones, b => Assert.False(b.activeSelf));
        Assert.Equal(10, Object.FindObjectsOfType<DragImage>().Length);
        // A wrong slot is one whose sprite matches no bone. Dropping it right on bone 0 must still
        // be refused and leave it in the scroller.
        var wrong = Object.FindObjectsOfType<DragImage>().First(d => skeleton.Bones.All(b => Sprite(b) != d.BoneImage.sprite));
        Assert.Contains("sound boneincorrect", World.Output(() => DragTo(wrong, skeleton.Bones[0].transform.position)));
        Assert.True(wrong.gameObject.activeSelf);
        Assert.Equal("0/5", Counter());

        // Output is captured over the whole assembly, so both the correct-bone sound and the win
        // sound are checked from one string.
        string output = World.Output(Assemble);
        Assert.Contains("sound bonecorrect", output);
        Assert.Equal("5/5", Counter());
        Assert.True(World.Find("FInalAssembly").activeSelf);
        Assert.True(Achievment.IsAssemblyComplete(dino));
        // The saved assembly time must equal the timer as it stands after the final drop.
        Assert.Equal(VTimer.elapsedTime, Achievment.GetTimeAssembly(dino));
        Assert.Same(Dino.GetNameSprite(dino), World.Get<Image>("FInalAssembly/MovePad/Name").sprite);
        Assert.Contains("sound win", output);

        // Next is expected to open the dig scene for the following dinosaur in the list, which is
        // Compsognathus after Spinosaurus.
        World.Tap("Next", 1.5f);
        Assert.NotNull(Object.FindObjectOfType<Kopay>());
        Assert.Equal(Dino.DINO.Compsognathus, DEngine.dino);
    }

    [Fact]
    public void ABoneSnapsOnlyWithinDistanceElseFliesBackAndCanBeDraggedAgain()
    {
        Game(Dino.DINO.Spinosaurus);
        var bone = Object.FindObjectOfType<Dino>().Bones[2];
        var slot = Slot(Sprite(bone));
        float distance = Object.FindObjectOfType<DEngine>().DISTANCE;
        var content = World.Find("Content").transform;
        float y = content.localPosition.y;
        // A drag straight up by 100 is taken as a scroll: the content moves and no lifted copy is
        // made.
        Player.Drag(slot.gameObject, (Vector2)slot.transform.position + new Vector2(0, 100));
        Assert.NotEqual(y, content.localPosition.y);
        Assert.Null(slot.draggedImage);

        // Drops at DISTANCE plus 10 and DISTANCE minus 10 along x fall just outside and just
        // inside the snap radius. The first flies back and leaves the slot usable; the second
        // hides it and counts one.
        Assert.Contains("sound boneincorrect", World.Output(() => DragTo(slot, bone.transform.position + new Vector3(distance + 10, 0))));
        Assert.True(slot.gameObject.activeSelf);
        Assert.Equal("0/5", Counter());
        Assert.Contains("sound bonecorrect", World.Output(() => DragTo(slot, bone.transform.position + new Vector3(distance - 10, 0))));
        Assert.False(slot.gameObject.activeSelf);
        Assert.Equal("1/5", Counter());
    }

    [Fact]
    public void TheScrollerTakesTheDigsWrongPartsAndShrinksOnlySmallBones()
    {
        // Five Tarbosaurus bones are forced in as the wrong parts. Bones 1 and 2 are expected at
        // the fixed sizes 180 by 200 and 228 by 195, and bones 3 to 5 under a parent with a
        // FitInParent fitter.
        var wrong = Enumerable.Range(1, 5).Select(i => Resources.Load<Sprite>("bones/Tarbosaurus/bones (" + i + ")")).ToArray();
        Game(Dino.DINO.Spinosaurus, wrong);
        Assert.Equal(10, Object.FindObjectsOfType<DragImage>().Length);
        Assert.Equal("Shakalim widht: bones (1)", Slot(wrong[0]).name);
        Assert.Equal(new Vector2(180, 200), ((RectTransform)Slot(wrong[0]).BoneImage.transform).sizeDelta);
        Assert.Equal("Shakalim height: bones (2)", Slot(wrong[1]).name);
        Assert.Equal(new Vector2(228, 195), ((RectTransform)Slot(wrong[1]).BoneImage.transform).sizeDelta);
        for (int i = 2; i < 5; i++)
        {
            Assert.Equal("Parent bones (" + (i + 1) + ")", Slot(wrong[i]).name);
            Assert.Equal(AspectRatioFitter.AspectMode.FitInParent, Slot(wrong[i]).BoneImage.GetComponent<AspectRatioFitter>().aspectMode);
        }
    }

    [Fact]
    public void TheWinPanelReplaysOrLeavesAndTheLastDinosaurHasNoNext()
    {
        Game(Dino.DINO.Stegosaurus);
        Assemble();
        // Stegosaurus is expected to have no Next. Each later assembly leaves another way: Replay
        // resets the counter and keeps the dinosaur, Menu opens the menu, and Back after reloading
        // Game opens the level list.
        Assert.False(World.Find("Next").activeSelf);
        World.Tap("Replay", 1.5f);
        Assert.Equal("0/5", Counter());
        Assert.Equal(Dino.DINO.Stegosaurus, DEngine.dino);
        Assemble();
        World.Tap("Menu", 1.5f);
        Assert.NotNull(Object.FindObjectOfType<Menu>());
        World.Load("Game");
        Assemble();
        World.Back(1.5f);
        Assert.NotNull(Object.FindObjectOfType<LevelController>());
    }

    [Fact]
    public void BackOrLostFocusPausesAssemblyAndTheArrowsScrollTheBones()
    {
        Game(Dino.DINO.Spinosaurus);
        // Back toggles the pause panel. Losing focus opens it only once time has run.
        World.Back();
        Assert.True(World.Find("Pause").activeSelf);
        World.Back();
        Assert.False(World.Find("Pause").activeSelf);
        Player.LoseFocus();
        Player.Run(1);
        Assert.True(World.Find("Pause").activeSelf);
        World.Back();

        var scroll = Object.FindObjectOfType<ScrollRect>();
        // The scroller starts at the top, which is 1. Up moves it off the top, and Down, with 5 s
        // of running, brings it back. A position set by hand still holds after a second of
        // running, so the re-layout in Update keeps it.
        Assert.Equal(1, scroll.verticalNormalizedPosition);
        World.Tap("Up");
        Assert.True(scroll.verticalNormalizedPosition < 1);
        World.Tap("Down", 5);
        Assert.Equal(1, scroll.verticalNormalizedPosition);
        scroll.verticalNormalizedPosition = 0.5f;
        Player.Run(1);
        Assert.Equal(0.5f, scroll.verticalNormalizedPosition);
    }
}
