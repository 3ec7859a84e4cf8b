/*
 * Register passes one builder per scene name to Player.RegisterScene and one factory per entry of
 * Dino.dinoList to Player.RegisterPrefab. Each builder starts with Common and then stacks small
 * helpers: Ui makes a sized object at a local position, and Img, Label and Btn add an Image, Text
 * or Button to it. VButton sends clicks to a VButtons method, and Panel makes a full-canvas
 * transparent Image. Components are filled by assigning the objects just built to their fields,
 * and overlay panels are left inactive once built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part: the four scenes and the dinosaur prefabs, built in code with what the scripts
/// look up or are given, wired as the Unity scenes would be. No game logic lives here.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Player.RegisterScene("Menu", Menu);
        Player.RegisterScene("Levels", Levels);
        Player.RegisterScene("Kopay", Kopay);
        Player.RegisterScene("Game", Game);
        // foreach gives each iteration its own dino variable, so every factory builds its own
        // species; Dinos/ plus the enum name is the path it is registered under.
        foreach (var dino in Dino.dinoList)
            Player.RegisterPrefab("Dinos/" + dino, () => DinoPrefab(dino));
    }

    static void Menu()
    {
        var canvas = Common();
        var menu = Ui("Menu", canvas).AddComponent<Menu>();
        menu.logo = Rect(Img("Logo", menu.transform, 0, 300, null, 800, 300));
        Btn("Play", canvas, 0, -100, "Play", menu.EasyStart);
        // Settings is built before the button that opens it so the click handler can capture the
        // panel.
        var settings = Settings(canvas);
        VButton("SettingsButton", canvas, 850, 450, "Settings", b => b.ActiveObject(settings));
        // SettingsButton was created after the panel; moving the panel to the end puts it after
        // the button again in sibling order.
        settings.transform.SetAsLastSibling();

        var go = new GameObject("VMusic");
        var music = go.AddComponent<VMusic>();
        music.MasterMixer = new AudioMixer("SfxVerify", "WinVerify");
        // Both sources loop on the VMusic object; their clips come from sound/music and
        // sound/ambient and are null when no such file exists.
        music.musicAudioSource = Source(go, "music");
        music.ambientAudioSource = Source(go, "ambient");
    }

    static AudioSource Source(GameObject go, string clip)
    {
        var source = go.AddComponent<AudioSource>();
        source.clip = Resources.Load<AudioClip>("sound/" + clip);
        source.loop = true;
        return source;
    }

    static GameObject Settings(Transform canvas)
    {
        var panel = Panel("Settings", canvas);
        var settings = panel.AddComponent<VSettings>();
        // MovePad starts 1920 units right of the panel centre, beyond the 1920-wide canvas.
        var pad = Ui("MovePad", panel.transform, 1920, 0, 900, 700);
        settings.MovePad = Rect(pad);
        Label("Title", pad.transform, 0, 280, "Settings");
        settings.BackButtonImage = VButton("Close", pad.transform, 400, 300, "X", b => b.Back()).GetComponent<Image>();
        Audio("Music", pad.transform, 100, VAudioButton.ControllerAim.Music);
        Audio("Sound", pad.transform, -100, VAudioButton.ControllerAim.Sfx);
        // Inactive until SettingsButton passes it to ActiveObject.
        panel.SetActive(false);
        return panel;
    }

    /// <summary>
    /// Builds one row: a label at x -300, an icon button with VAudioButton, and a slider with
    /// VAudioSlider, both set to the same ControllerAim. Music sits at y 100 and Sound at y -100.
    /// </summary>
    static void Audio(string name, Transform pad, float y, VAudioButton.ControllerAim aim)
    {
        Label(name + "Label", pad, -300, y, name);
        // Empty text means Btn adds no Label child, and the null action leaves OnClick below as
        // the only listener.
        var button = Btn(name + "Button", pad, -150, y, "", null);
        var audio = button.gameObject.AddComponent<VAudioButton>();
        audio.Controller = aim;
        button.onClick.AddListener(audio.OnClick);
        var go = Ui(name + "Slider", pad, 150, y, 400, 40);
        var slider = go.AddComponent<Slider>();
        var audioSlider = go.AddComponent<VAudioSlider>();
        audioSlider.Controller = aim;
        // The new value is not passed on; ChangeValue is called with no argument each time the
        // slider moves.
        slider.onValueChanged.AddListener(v => audioSlider.ChangeValue());
    }

    static void Levels()
    {
        var canvas = Common();
        var levels = Ui("LevelController", canvas).AddComponent<LevelController>();
        var area = Ui("Swipe", canvas, 0, 0, 1920, 1080);
        var swipe = area.AddComponent<VSwipe>();
        levels.vSwipe = swipe;
        swipe.threshold = 1200;
        swipe.swipeParent = Rect(Ui("Pages", area.transform));
        var page = Ui("Page", swipe.swipeParent, 0, 0, 1920, 1080);
        // The Page built under Pages is also the object VSwipe receives as swipePrefab.
        swipe.swipePrefab = page;
        var pad = Ui("DinoPad", page.transform, 0, 0, 600, 700);
        pad.AddComponent<CanvasGroup>();
        var view = pad.AddComponent<DinoPadView>();
        view.NameImage = Img("Name", pad.transform, 0, 250, null);
        view.FindPartsButton = Btn("FindParts", pad.transform, 0, 50, "Find parts", null);
        view.FindPartsBestTimeText = Label("FindPartsTime", pad.transform, 0, -30, "--:--");
        view.AssemblyButton = Btn("Assembly", pad.transform, 0, -150, "Assembly", null);
        view.AssemblyBestTimeText = Label("AssemblyTime", pad.transform, 0, -230, "--:--");
        var dots = Ui("Dots", area.transform, 0, -480);
        // A single 20x20 Dot under Dots is what VSwipe gets as dot, with dot_offset 40.
        var dot = Img("Dot", dots.transform, 0, 0, null, 20, 20);
        dot.gameObject.AddComponent<Dot>();
        swipe.dot = Rect(dot);
        swipe.dot_offset = 40;
        swipe.LeftMoveButton = Btn("Left", area.transform, -850, 0, "<", null);
        swipe.RightMoveButton = Btn("Right", area.transform, 850, 0, ">", null);
        VButton("Back", canvas, -850, 470, "<", b => b.Back());

        var tutorial = Panel("TutorialLevel", canvas);
        var tutorialLevel = tutorial.AddComponent<TutorialLevel>();
        // The tutorial points at the same FindParts button the pad view holds.
        tutorialLevel.button = view.FindPartsButton;
        tutorialLevel.Arrow = Rect(Img("Arrow", tutorial.transform, 150, 0, null));
    }

    static void Kopay()
    {
        var canvas = Common();
        var kopay = Ui("Kopay", canvas, 0, 0, 1920, 1080).AddComponent<Kopay>();
        kopay.Pits = Ui("Pits", kopay.transform);
        // Four columns 300 apart from x -600, and rows 250 apart from y 250; i / 4 is integer
        // division. Pit6 (i = 5) lands at (-300, 0) and Pit12 (i = 11) at (300, -250).
        for (int i = 0; i < 12; i++)
            Pit("Pit" + (i + 1), kopay.Pits.transform, -600 + 300 * (i % 4), 250 - 250 * (i / 4));
        kopay.FirstLevelPits = Ui("FirstLevelPits", kopay.transform);
        var firstPits = new List<Pit>();
        // A 2x2 grid reusing the names Pit1 to Pit4, which also exist under Pits, so Find needs a
        // path or #N to tell them apart; Pit4 (i = 3) sits at (150, -150).
        for (int i = 0; i < 4; i++)
            firstPits.Add(Pit("Pit" + (i + 1), kopay.FirstLevelPits.transform, -150 + 300 * (i % 2), 150 - 300 * (i / 2)));
        kopay.Bag = Rect(Img("Bag", canvas, 800, -400, null, 200, 200));
        kopay.BoneDowncounterText = Label("Counter", canvas, 800, -250, "0/0");
        Timer(canvas);

        var tutorial = Panel("TutorialKopay", canvas);
        var tutorialKopay = tutorial.AddComponent<TutorialKopay>();
        tutorialKopay.pit = firstPits[0];
        tutorialKopay.Arrow = Rect(Img("Arrow", tutorial.transform, 0, 150, null));

        kopay.pause = Pause(canvas);
        var final = Panel("FinalKopay", canvas);
        var finalKopay = final.AddComponent<FinalKopay>();
        // The pad starts 1349 units above the panel centre, outside the 1080-high canvas.
        var pad = Ui("MovePad", final.transform, 0, 1349, 900, 700);
        finalKopay.MovePad = Rect(pad);
        finalKopay.clock = Img("Clock", pad.transform, -250, 150, null);
        // Times returns the current-time label and fills lblTimeRecord through the out parameter.
        finalKopay.lblTimeCur = Times(pad.transform, out finalKopay.lblTimeRecord);
        var bone = Btn("BoneButton", pad.transform, 0, -200, "Assembly", finalKopay.onBoneClick);
        var tutorial2 = Ui("TutorialKopay2", final.transform, 0, 0, 1920, 1080).AddComponent<TutorialKopay2>();
        tutorial2.button = bone;
        tutorial2.Arrow = Rect(Img("Arrow", tutorial2.transform, 150, -100, null));
        final.SetActive(false);
        kopay.final = final;
        // The focus handler is given the same Pause panel as Kopay.
        FocusHandler(kopay.pause);
    }

    static Pit Pit(string name, Transform parent, float x, float y)
    {
        // Each pit starts with the pit/state0 sprite and is clickable through its own Button
        // calling Pit.OnClick.
        var image = Img(name, parent, x, y, Resources.Load<Sprite>("pit/state0"), 200, 150);
        var button = image.gameObject.AddComponent<Button>();
        var pit = image.gameObject.AddComponent<Pit>();
        button.onClick.AddListener(pit.OnClick);
        var holder = Ui("Holder", image.transform, 0, 0, 150, 100);
        // Holder is 150x100 inside the pit and carries the Bone image, which has an
        // AspectRatioFitter; parentAspectFilter is the holder's RectTransform.
        pit.parentAspectFilter = Rect(holder);
        pit.Bone = Img("Bone", holder.transform, 0, 0, null, 150, 100);
        pit.Bone.gameObject.AddComponent<AspectRatioFitter>();
        return pit;
    }

    static void Game()
    {
        var canvas = Common();
        var game = Ui("Game", canvas).AddComponent<Game>();
        var engine = Ui("DEngine", canvas).AddComponent<DEngine>();
        engine.DinoParent = Rect(Ui("DinoParent", canvas, -250, 0, 1200, 900));
        engine.DISTANCE = 50;
        engine.CounterText = Label("Counter", canvas, -850, -450, "0/0");
        var area = Img("Scroller", canvas, 750, 0, null, 260, 800);
        var scroll = area.gameObject.AddComponent<ScrollRect>();
        // Content starts 240 wide and 0 high, tagged scrollcontent and set as the ScrollRect's
        // content.
        var content = Ui("Content", area.transform, 0, 0, 240, 0);
        content.tag = "scrollcontent";
        scroll.content = Rect(content);
        var scroller = area.gameObject.AddComponent<Scroller>();
        scroller.ShakalRatio = 1.5f;
        engine.scrollerRt = Rect(area);
        Btn("Up", canvas, 750, 470, "^", scroller.Up);
        Btn("Down", canvas, 750, -470, "v", scroller.Down);
        Timer(canvas);

        var tutorial = Ui("TutorialAssembly", canvas).AddComponent<TutorialAssembly>();
        tutorial.Arrow1 = Rect(Img("Arrow1", tutorial.transform, 0, 0, null));
        tutorial.Arrow2 = Rect(Img("Arrow2", tutorial.transform, 0, 0, null));
        // Both arrows start at (0, 0) and Arrow2 starts hidden; reference is the scroller's
        // RectTransform.
        tutorial.Arrow2.gameObject.SetActive(false);
        tutorial.reference = engine.scrollerRt;

        game.Pause = Pause(canvas);
        var final = Panel("FInalAssembly", canvas);
        var finalAssembly = final.AddComponent<FInalAssembly>();
        var pad = Ui("MovePad", final.transform, 0, 1349, 900, 700);
        finalAssembly.MovePad = Rect(pad);
        finalAssembly.nameImage = Img("Name", pad.transform, 0, 250, null);
        finalAssembly.clock = Img("Clock", pad.transform, -250, 100, null);
        finalAssembly.lblTimeCur = Times(pad.transform, out finalAssembly.lblTimeRecord);
        Btn("Menu", pad.transform, -250, -200, "Menu", finalAssembly.onMenuClick);
        Btn("Replay", pad.transform, 0, -200, "Replay", finalAssembly.onReplayClick);
        // Only Next is kept in a field; Menu and Replay are wired to their handlers and not
        // stored.
        finalAssembly.btnNext = Btn("Next", pad.transform, 250, -200, "Next", finalAssembly.NextDino);
        final.SetActive(false);
        engine.Final = final;
        FocusHandler(game.Pause);
    }

    static GameObject DinoPrefab(Dino.DINO name)
    {
        var go = Ui(name.ToString(), null, 0, 0, 1000, 700);
        var dino = go.AddComponent<Dino>();
        dino.dinoName = name;
        dino.Bones = new GameObject[5];
        for (int i = 1; i <= 5; i++)
        {
            // x steps by 160 from -320 to 320, and y = (37i + 53 * enum value) % 300 - 150 stays
            // within -150..149. For enum value 2 and i = 3: (111 + 106) % 300 - 150 = 67.
            var bone = Img("bones (" + i + ")", go.transform, -480 + 160 * i, (i * 37 + (int)name * 53) % 300 - 150,
                Resources.Load<Sprite>("bones/" + name + "/bones (" + i + ")"));
            bone.SetNativeSize();
            dino.Bones[i - 1] = bone.gameObject;
        }
        return go;
    }

    // Canvas at the screen centre, EventSystem and VBack: every scene has them.
    static Transform Common()
    {
        // Children's local positions are offsets from the centre, so x runs -960 to 960 and y -540
        // to 540 across the canvas.
        var canvas = Ui("Canvas", null, 960, 540, 1920, 1080);
        canvas.AddComponent<Canvas>();
        // EventSystem and VBack are root objects, outside the canvas.
        new GameObject("EventSystem").AddComponent<EventSystem>();
        new GameObject("VBack").AddComponent<VBack>();
        return canvas.transform;
    }

    static GameObject Pause(Transform canvas)
    {
        var panel = Panel("Pause", canvas);
        var pause = panel.AddComponent<VPause>();
        var pad = Ui("MovePad", panel.transform, 0, 1349, 800, 600);
        pause.MovePad = Rect(pad);
        Label("Title", pad.transform, 0, 200, "Pause");
        VButton("Continue", pad.transform, 0, 0, "Continue", b => b.Back());
        VButton("Levels", pad.transform, 0, -150, "Levels", b => b.LoadLevel("Levels"));
        // The panel is hidden before PauseButton exists; the button is created after it, so the
        // panel is moved back to the end of the sibling order.
        panel.SetActive(false);
        VButton("PauseButton", canvas, 850, 470, "Pause", b => b.ActiveObject(panel));
        panel.transform.SetAsLastSibling();
        return panel;
    }

    static void Timer(Transform canvas)
    {
        Label("Timer", canvas, 0, 480, "00:00").gameObject.AddComponent<VTimer>();
    }

    static Text Times(Transform pad, out Text record)
    {
        // Captions sit at x -100 and values at x 100: the current time on the y 150 row and the
        // record on the y 50 row.
        Label("TimeLabel", pad, -100, 150, "Time");
        Label("RecordLabel", pad, -100, 50, "Record");
        record = Label("TimeRecord", pad, 100, 50, "00:00");
        return Label("TimeCur", pad, 100, 150, "00:00");
    }

    static void FocusHandler(GameObject pause)
    {
        new GameObject("OnLostFocusHandler").AddComponent<OnLostFocusHandler>().PauseObj = pause;
    }

    // A button with VButtons on it, calling one of its methods.
    static Button VButton(string name, Transform parent, float x, float y, string text, Action<VButtons> call)
    {
        var button = Btn(name, parent, x, y, text, null);
        var buttons = button.gameObject.AddComponent<VButtons>();
        button.onClick.AddListener(() => call(buttons));
        return button;
    }

    // A full-screen panel whose see-through background the scripts fade.
    static GameObject Panel(string name, Transform canvas)
    {
        var image = Img(name, canvas, 0, 0, null, 1920, 1080);
        image.color = new Color(0, 0, 0, 0);
        return image.gameObject;
    }

    static GameObject Ui(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100)
    {
        var go = new GameObject(name);
        var rt = go.AddComponent<RectTransform>();
        rt.sizeDelta = new Vector2(w, h);
        // Parent first, then scale and position, so the values are local to the new parent
        // whatever SetParent did to keep the world transform; a null parent makes a root object.
        rt.SetParent(parent);
        rt.localScale = Vector3.one;
        rt.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// The cast holds for objects built by Ui, which always adds a RectTransform.
    /// </summary>
    static RectTransform Rect(Component c) { return (RectTransform)c.transform; }

    static RectTransform Rect(GameObject go) { return (RectTransform)go.transform; }

    static Image Img(string name, Transform parent, float x, float y, Sprite sprite, float w = 100, float h = 100)
    {
        var image = Ui(name, parent, x, y, w, h).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    static Text Label(string name, Transform parent, float x, float y, string text)
    {
        var label = Ui(name, parent, x, y, 300, 60).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Btn(string name, Transform parent, float x, float y, string text, UnityAction onClick)
    {
        var image = Img(name, parent, x, y, null, 240, 80);
        var button = image.gameObject.AddComponent<Button>();
        if (onClick != null)
            button.onClick.AddListener(onClick);
        // Empty text adds no child; otherwise the child is always named Label, so Find must
        // qualify it, as in Play/Label.
        if (text != "")
            Label("Label", image.transform, 0, 0, text);
        return button;
    }
}
