/*
 * Checks shared helpers outside any one scene. These cover localized texts and name sprites, the
 * analytics bridge's Java calls, grid placement, shuffling, the frame animator, spawning copies,
 * the screen size in world units and which objects survive a scene load. Facts that change
 * statics, such as the language or the missing-method list, put them back in finally blocks so
 * later facts see the defaults.
 */
using System.Linq;
using FennoLia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LibraryTests
{
    [Fact]
    public void TextsAndNameSpritesFollowTheLanguage()
    {
        Player.Reset();
        // Clearing isLanguageSet makes SetLanguage() choose again. Unknown keys come back
        // unchanged.
        VLocalize.isLanguageSet = false;
        VLocalize.SetLanguage();
        Assert.Equal("开始", LocalizationText.GetText("Play"));
        Assert.Equal("No such key", LocalizationText.GetText("No such key"));
        Assert.Same(Resources.Load<Sprite>("text/特暴龙"), Dino.GetNameSprite(Dino.DINO.Tarbosaurus));
        var text = new GameObject().AddComponent<Text>();
        text.text = "  FIND PARTS ";
        // Translate trims the spaces around the text before the lookup, and a second pass over
        // text that is already translated leaves it as it is. The two-argument form puts its
        // argument in place of $.
        VLocalize.Translate(new[] { text });
        Assert.Equal("寻找骨骼", text.text);
        VLocalize.Translate(new[] { text });
        Assert.Equal("寻找骨骼", text.text);
        text.text = "Level $";
        VLocalize.Translate(text, "3");
        Assert.Equal("Level 3", text.text);

        // The language is switched to EN, which has no name sprites. The finally block restores ZH
        // so later facts still see the expected texts.
        VLocalize.SetLanguage("EN");
        VLocalize.SetLanguage();
        try
        {
            Assert.Equal("Play", LocalizationText.GetText("Play"));
            Assert.Null(Dino.GetNameSprite(Dino.DINO.Tarbosaurus));
        }
        finally { VLocalize.SetLanguage("ZH"); }
    }

    [Fact]
    public void TheBridgeForwardsEventsOnlyAfterStartAndLogsPluginFailures()
    {
        NativeInfo.SetParams("app", "card");
        Assert.Equal("app", NativeInfo.GetAppID());
        // Before StartApp, a click prints nothing. After it, each event goes out as a call on
        // EventGenerator.
        Assert.Equal("", World.Output(() => NativeInfo.buttonClick("Play")));
        Assert.Contains("LifecycleListener.onApplicationStart(com.unity3d.player.UnityPlayer.currentActivity)", World.Output(NativeInfo.StartApp));
        Assert.Contains("AndroidJavaClass com.am.analytics.EventGenerator.generateButtonClickEvent(Play)", World.Output(() => NativeInfo.buttonClick("Play")));
        Assert.Contains("EventGenerator.generateLootConsumeEvent(gold, shop, 5)", World.Output(() => NativeInfo.lootConsume("gold", 5, "shop")));
        Assert.Contains("EventGenerator.generateInAppPurchaseCanceledEvent(item)", World.Output(() => NativeInfo.inappPurchaseCancelled("item")));
        Assert.Contains("LifecycleListener.onApplicationStop()", World.Output(NativeInfo.PauseApp));
        Assert.Contains("LifecycleListener.onApplicationStart(", World.Output(NativeInfo.ResumeApp));

        // The custom-event method is marked missing, so the call fails. The failure must be
        // printed with a NativeInfo prefix rather than thrown, and the list is cleared afterwards.
        AndroidJavaObject.missing.Add("com.am.analytics.EventGenerator.generateCustomEvent");
        try
        {
            string output = World.Output(() => NativeInfo.Custom("data"));
            Assert.Contains("NativeInfo: ", output);
            Assert.Contains("NoSuchMethodError", output);
        }
        finally { AndroidJavaObject.missing.Clear(); }
    }

    [Fact]
    public void MatrixPutsCellsOnTheCornersNamedRowByRow()
    {
        Player.Reset();
        var parent = new GameObject("grid");
        // A 3 by 2 grid between the corners (-2, 1) and (2, -1) is expected to put the columns 2
        // apart at x -2, 0 and 2 and the rows at y 1 and -1. The cells are named 1 to 6 row by
        // row, all at z -1.
        V.Matrix(new GameObject("cell"), parent, new Vector2(3, 2), new Vector2(-2, 1), new Vector2(2, -1));
        var cells = parent.transform.Cast<Transform>().ToList();
        Assert.Equal(new[] { "1", "2", "3", "4", "5", "6" }, cells.Select(c => c.name));
        Assert.Equal(new Vector3(-2, 1, -1), cells[0].localPosition);
        Assert.Equal(new Vector3(0, 1, -1), cells[1].localPosition);
        Assert.Equal(new Vector3(2, -1, -1), cells[5].localPosition);
    }

    [Fact]
    public void RandomizeTakesEachElementOnceAndLeavesTheInput()
    {
        var list = Enumerable.Range(0, 20).ToList();
        // The result must hold the same 20 values, and the input must keep its order.
        var shuffled = V.Randomize(list);
        Assert.Equal(Enumerable.Range(0, 20), list);
        Assert.Equal(list, shuffled.OrderBy(x => x));
    }

    [Fact]
    public void GifEmulatorShowsEachFrameForItsDelayThenPausesBetweenRepeats()
    {
        Player.Reset();
        Sprite a = StateSprite.sprites[0], b = StateSprite.sprites[1];
        var go = new GameObject("gif");
        var image = go.AddComponent<Image>();
        var gif = go.AddComponent<GifEmulator>();
        // With delays of 50 and 100, frame a shows at 0.1 s and b by 0.6 s. b is still up at 3.1 s
        // and a is back by 3.6 s, so the pause before a repeat ends between those two times.
        gif.Frames = new[] { a, b };
        gif.Delays = new[] { 50, 100 };
        Player.Run(0.1f);
        Assert.Same(a, image.sprite);
        Player.Run(0.5f);
        Assert.Same(b, image.sprite);
        Player.Run(2.5f);
        Assert.Same(b, image.sprite);
        Player.Run(0.5f);
        Assert.Same(a, image.sprite);
    }

    [Fact]
    public void SpawnHelpersScreenSizeAndKeptObjects()
    {
        World.Start();
        var dino = V.Insta<Dino>("Dinos/Stegosaurus");
        Assert.Equal(Dino.DINO.Stegosaurus, dino.dinoName);
        Assert.Same(dino.transform, dino.Bones[0].transform.parent);
        var parent = (RectTransform)World.Find("Menu").transform;
        // The copy keeps the name Logo, with no suffix added, and sits under the given parent at
        // unit scale.
        var copy = V.Insta<RectTransform>(World.Find("Logo"), parent);
        Assert.Equal("Logo", copy.name);
        Assert.Same(parent, copy.parent);
        Assert.Equal(Vector3.one, copy.localScale);
        Assert.Same(parent, V.Insta(parent.gameObject).transform.parent);

        new GameObject("Camera").AddComponent<Camera>();
        // The camera's default orthographicSize of 5 gives a height of 10 world units. The width
        // is 10 times the aspect, and 17.78 fits a 16:9 screen.
        var size = V.CalculateScreenSizeInWorldCoords();
        Assert.Equal(17.78f, size.x, 2);
        Assert.Equal(10, size.y, 3);

        var bridge = AMBridge.Instance;
        var debug = new GameObject("debug");
        debug.AddComponent<DinoDebug>();
        World.Load("Levels");
        // The bridge instance must survive the load, while the object holding DinoDebug must be
        // destroyed; it compares equal to null once it is.
        Assert.Same(bridge, AMBridge.Instance);
        Assert.True(debug == null);
    }
}
