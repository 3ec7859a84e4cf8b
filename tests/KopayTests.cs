/*
 * Drives the dig scene. Kopay saves stage 3 and any extra prefs inside World.Start, sets the
 * dinosaur and loads Kopay. Dig taps every pit three times and then runs time so the found bones
 * can land. The facts cover the pits and their bones, the win panel with its saved record, how
 * taps open a pit, pause and the back stack.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class KopayTests
{
    public static void Kopay(Dino.DINO dino, Action prefs = null)
    {
        // Extra prefs run after the stage is saved, so a fact can seed saved times or achievements
        // before Menu starts.
        World.Start("Menu", () => { PlayerPrefs.SetInt("stage", 3); if (prefs != null) prefs(); });
        DEngine.dino = dino;
        World.Load("Kopay");
    }

    // Taps every pit three times; the bones land 1.5 s later.
    public static void Dig(float seconds = 3)
    {
        foreach (var pit in Object.FindObjectsOfType<Pit>())
            for (int i = 0; i < 3; i++)
                Player.Tap(pit.gameObject);
        // All taps happen before any time runs. The default 3 s covers the landing with room to
        // spare, while the 1.6 s used below cuts it close.
        Player.Run(seconds);
    }

    static string Counter() { return World.Get<Text>("Counter").text; }

    static Sprite Bone(Dino.DINO dino, int i) { return Resources.Load<Sprite>("bones/" + dino + "/bones (" + i + ")"); }

    [Fact]
    public void AWholeDigShowsTheWinPanelSavesTheTimeAndEnablesAssembly()
    {
        var dino = Dino.DINO.Spinosaurus;
        Kopay(dino);
        // Spinosaurus is expected to have 12 pits, 8 of them holding a bone, and bones 1 to 5 of
        // its set must be among those 8. The other three are not pinned down.
        Assert.Equal("0/8", Counter());
        var bones = Object.FindObjectsOfType<Pit>().Select(p => p.Bone.sprite).Where(s => s != null).ToList();
        Assert.Equal(12, Object.FindObjectsOfType<Pit>().Length);
        Assert.Equal(8, bones.Count);
        Assert.All(Enumerable.Range(1, 5), i => Assert.Contains(Bone(dino, i), bones));

        Player.Run(2);
        string output = World.Output(() => Dig(1.6f));
        Assert.Equal("8/8", Counter());
        Assert.True(World.Find("FinalKopay").activeSelf);
        // Right after the win panel appears, its bone button refuses a tap; it is pressed later,
        // after more time has run.
        Assert.False(Player.Tap(World.Find("BoneButton")));
        Player.Run(1);
        Assert.Contains("sound win", output);
        Assert.True(Achievment.IsAssemblyEnabled(dino));
        Assert.Equal(VTimer.elapsedTime, Achievment.GetTimeKopay(dino));
        // The record text is the formatted elapsed time, and the record clock shows because a new
        // record was set. In the next fact, a kept record leaves the clock empty.
        Assert.Equal(VTimer.GetStringTime(VTimer.elapsedTime), World.Get<Text>("TimeRecord").text);
        Assert.Same(Resources.Load<Sprite>("clock/record"), World.Get<Image>("Clock").sprite);

        // After 0.2 s the dig scene is still there; the assembly scene, with the same dinosaur, is
        // up after one more second.
        World.Tap("BoneButton", 0.2f);
        Assert.NotNull(Object.FindObjectOfType<Kopay>());
        Player.Run(1);
        Assert.NotNull(Object.FindObjectOfType<DEngine>());
        Assert.Equal(dino, DEngine.dino);
    }

    [Fact]
    public void TheFirstDinosaurDigsFourBonesAndASlowerTimeKeepsTheRecord()
    {
        var dino = Dino.DINO.Tarbosaurus;
        // A saved dig time of 1 s beats this dig, so the record stays 1 and reads 00:01.
        Kopay(dino, () => PlayerPrefs.SetFloat("TarbosaurusTimeKopay", 1));
        Assert.Equal("0/4", Counter());
        // For the first dinosaur the Pits group starts hidden. Its four pits hold exactly bones 1
        // to 4, compared sorted by name so that the order found does not matter.
        Assert.False(World.Find("Kopay/Pits").activeSelf);
        var bones = Object.FindObjectsOfType<Pit>().Select(p => p.Bone.sprite).ToList();
        Assert.Equal(Enumerable.Range(1, 4).Select(i => Bone(dino, i)).OrderBy(s => s.name), bones.OrderBy(s => s.name));

        Dig();
        Assert.Equal(1, Achievment.GetTimeKopay(dino));
        Assert.Equal("00:01", World.Get<Text>("TimeRecord").text);
        Assert.Null(World.Get<Image>("Clock").sprite);
        World.Back();
        Assert.NotNull(Object.FindObjectOfType<LevelController>());
    }

    [Fact]
    public void DiggingAnAssembledDinosaurAgainKeepsTheNextPadPlayable()
    {
        // Assembly is marked complete before the dig. Digging again must not undo it, and after
        // Back the next pad's FindParts button must still take a press.
        Kopay(Dino.DINO.Tarbosaurus, () => Achievment.SetAssemblyComplete(Dino.DINO.Tarbosaurus));
        Dig();
        World.Back(2);
        Assert.True(Achievment.IsAssemblyComplete(Dino.DINO.Tarbosaurus));
        Assert.True(World.Get<Button>("Swipe1/DinoPad/FindParts").IsInteractable());
    }

    [Fact]
    public void APitOpensInThreeTapsAndAnEmptyPitSoundsEmpty()
    {
        Kopay(Dino.DINO.Spinosaurus);
        var pits = Object.FindObjectsOfType<Pit>();
        var empty = pits.First(p => p.Bone.sprite == null).gameObject;
        var image = empty.GetComponent<Image>();
        // An unopened empty pit is invisible at alpha 0. The first tap shows it with a dig sound,
        // the second shows sprite 1, the third shows sprite 2 with the empty sound, and a fourth
        // tap is refused.
        Assert.Equal(0, image.color.a);
        Assert.Contains("sound dig", World.Output(() => World.Tap(empty)));
        Assert.Equal(1, image.color.a);
        World.Tap(empty);
        Assert.Same(StateSprite.sprites[1], image.sprite);
        Assert.Contains("sound empty", World.Output(() => World.Tap(empty)));
        Assert.Same(StateSprite.sprites[2], image.sprite);
        Assert.False(Player.Tap(empty));

        var full = pits.First(p => p.Bone.sprite != null);
        // A full pit, after three taps and one second, shows its bone on a holder whose parent is
        // Bag. The counter rises only a second later, when the bone has landed.
        for (int i = 0; i < 3; i++)
            Player.Tap(full.gameObject);
        Player.Run(1);
        Assert.True(full.Bone.enabled);
        Assert.Same(World.Find("Bag").transform, full.Bone.transform.parent.parent);
        Assert.Equal("0/8", Counter());
        Player.Run(1);
        Assert.Equal("1/8", Counter());
    }

    [Fact]
    public void PauseStopsTimeAndFlyingBonesWhileItsPanelStillMoves()
    {
        Kopay(Dino.DINO.Spinosaurus);
        var full = Object.FindObjectsOfType<Pit>().First(p => p.Bone.sprite != null);
        for (int i = 0; i < 3; i++)
            Player.Tap(full.gameObject);
        // After 0.2 s the pause panel is partway in, between 0 and 1349. A Back pressed 0.1 s
        // later, while it is still moving, leaves the pause on.
        World.Tap("PauseButton", 0.2f);
        float y = World.Find("Pause/MovePad").transform.localPosition.y;
        Assert.True(y > 0 && y < 1349);
        World.Back(0.1f);
        Player.Run(3);
        Assert.True(World.Find("Pause").activeSelf);
        // For 2 s of pause the timer, the bone's holder and the counter stay as they were. After
        // closing, they resume and the bone lands.
        float elapsed = VTimer.elapsedTime;
        var holder = full.Bone.transform.parent.localPosition;
        Player.Run(2);
        Assert.Equal(elapsed, VTimer.elapsedTime);
        Assert.Equal(holder, full.Bone.transform.parent.localPosition);
        Assert.Equal("0/8", World.Get<Text>("Counter").text);

        World.Back();
        Assert.False(World.Find("Pause").activeSelf);
        Player.Run(2);
        Assert.True(VTimer.elapsedTime > elapsed);
        Assert.Equal("1/8", World.Get<Text>("Counter").text);
        Player.LoseFocus();
        Player.Run(1);
        Assert.True(World.Find("Pause").activeSelf);
    }

    [Fact]
    public void TheLastPanelHandlesBackAndLeavesTheStackOnlyWhenItSaysSo()
    {
        Kopay(Dino.DINO.Spinosaurus);
        // Layers holds only Kopay at first. Back pushes a VPause on top of it, and a second Back
        // removes it again.
        Assert.IsType<Kopay>(Assert.Single(VBack.Layers));
        World.Back();
        Assert.Equal(2, VBack.Layers.Count);
        Assert.IsType<VPause>(VBack.Layers[1]);
        World.Back();
        Assert.IsType<Kopay>(Assert.Single(VBack.Layers));
        Assert.False(World.Find("Pause").activeSelf);
    }
}
