/*
 * Checks the menu and its settings panel. The logo's entry and where Play leads on a first and a
 * later run are covered first. The settings facts check how the music and sound mutes, the
 * sliders, the mixer level and PlayerPrefs stay in step, and that they survive a reload. The last
 * facts check the saved music settings at start, the fade for a win sound, and the sound pool and
 * its voice cap.
 */
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void PlayDigsTheFirstDinosaurOnAFirstRunAndOpensLevelsLater()
    {
        // Only 0.1 s has run, so the logo is still above its resting y of 300; it has settled
        // there a second later.
        World.Start(seconds: 0.1f);
        var logo = World.Find("Logo").transform;
        Assert.True(logo.localPosition.y > 300);
        Player.Run(1);
        Assert.Equal(300, logo.localPosition.y, 1);
        Assert.Equal("开始", World.Get<Text>("Play/Label").text);

        // On a first run Play goes straight to digging Tarbosaurus and saves stage 0. Once that
        // stage is saved, Play opens the level list, and reloading Menu must not add a second
        // VMusic.
        World.Tap("Play");
        Assert.NotNull(Object.FindObjectOfType<Kopay>());
        Assert.Equal(Dino.DINO.Tarbosaurus, DEngine.dino);
        Assert.Equal(0, PlayerPrefs.GetInt("stage", -1));

        World.Load("Menu");
        Assert.Single(Object.FindObjectsOfType<VMusic>());
        World.Tap("Play");
        Assert.NotNull(Object.FindObjectOfType<LevelController>());

        World.Load("Menu");
        World.Back();
        Assert.True(Player.quit);
    }

    [Fact]
    public void SettingsMuteByButtonOrSliderAndRestoreTheVolumeOnUnmute()
    {
        World.Start();
        // The button plays Click. While the panel opens it refuses taps and ESC stays off, and
        // after one second it is usable.
        Assert.Contains("sound Click", World.Output(() => World.Tap("SettingsButton", 0.1f)));
        Assert.False(Player.Tap(World.Find("MusicButton")));
        Assert.False(VBack.enableESC);
        Player.Run(1);
        var slider = World.Get<Slider>("MusicSlider");
        var button = World.Get<Image>("MusicButton");
        Assert.Equal(0.5f, slider.normalizedValue);

        World.Tap("MusicButton");
        // Muting sets the mixer to minus infinity dB, saves musicmute 1, drops the slider to 0 and
        // halves the button's alpha. Unmuting restores the slider to 0.5.
        float db;
        VMusic.instance.MasterMixer.GetFloat("MusicVolume", out db);
        Assert.True(VMusic.mute && float.IsNegativeInfinity(db));
        Assert.Equal(1, PlayerPrefs.GetInt("musicmute"));
        Assert.Equal(0, slider.normalizedValue);
        Assert.Equal(0.5f, button.color.a);
        World.Tap("MusicButton");
        Assert.False(VMusic.mute);
        Assert.Equal(0.5f, slider.normalizedValue);
        Assert.Equal(1, button.color.a);

        // Sliding to 0 mutes as well, and any value above 0 unmutes and saves the volume.
        Assert.True(Player.Slide(World.Find("MusicSlider"), 0));
        Assert.True(VMusic.mute);
        Assert.Equal(0.5f, button.color.a);
        Assert.True(Player.Slide(World.Find("MusicSlider"), 0.8f));
        Assert.False(VMusic.mute);
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("musicvolume"), 3);
        // After a mute by the slider, unmuting with the button is expected to set 0.2.
        Player.Slide(World.Find("MusicSlider"), 0);
        World.Tap("MusicButton");
        Assert.Equal(0.2f, slider.normalizedValue, 3);

        // Muting sound silences the click of its own tap, and unmuting plays it.
        Assert.DoesNotContain("sound click", World.Output(() => World.Tap("SoundButton")));
        Assert.True(VSound.Mute);
        Assert.Equal(1, PlayerPrefs.GetInt("soundmute"));
        Assert.Contains("sound click", World.Output(() => World.Tap("SoundButton")));

        World.Back();
        Assert.False(World.Find("Settings").activeSelf);
        World.Load("Menu");
        World.Tap("SettingsButton");
        // After a reload the saved 0.2 shows on the music slider, and the sound slider shows 1.
        Assert.Equal(0.2f, World.Get<Slider>("MusicSlider").normalizedValue, 3);
        Assert.Equal(1, World.Get<Slider>("SoundSlider").normalizedValue);
    }

    [Fact]
    public void MusicStartsWithTheSavedSettingsAndFadesOutForAWinSound()
    {
        World.Start("Menu", () => { PlayerPrefs.SetFloat("musicvolume", 0.3f); PlayerPrefs.SetInt("musicmute", 1); });
        var music = VMusic.instance;
        Assert.True(music.musicAudioSource.isPlaying && music.ambientAudioSource.isPlaying);
        float db;
        music.MasterMixer.GetFloat("MusicVolume", out db);
        Assert.True(float.IsNegativeInfinity(db));
        VMusic.mute = false;
        music.MasterMixer.GetFloat("MusicVolume", out db);
        // A saved volume of 0.3 maps to 20 times log10(0.3), about -10.46 dB, once unmuted.
        Assert.Equal(20 * System.Math.Log10(0.3), db, 3);

        // The music drops to 0 within a second of the win sound and is back at 1 after three more
        // seconds.
        Assert.Contains("sound win", World.Output(() => VSound.PlayWithMusicMute(VSound.New("win"))));
        Player.Run(1);
        Assert.Equal(0, music.musicAudioSource.volume);
        Player.Run(3);
        Assert.Equal(1, music.musicAudioSource.volume);
    }

    [Fact]
    public void SoundsArePooledPerClipAndCappedAtTenVoices()
    {
        World.Start();
        // Setting voices to 0 by reflection makes the count start from zero whatever earlier facts
        // played.
        typeof(VSound).GetField("voices", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        var dig = VSound.New("dig1");
        // Sounds are cached per clip name. NewRandom finds the three dig variants, and win has
        // only one.
        Assert.Same(dig, VSound.New("dig1"));
        Assert.NotSame(dig, VSound.New("dig2"));
        Assert.Equal(3, VSound.NewRandom("dig").Length);
        Assert.Equal("win", VSound.NewRandom("win").Single().name);
        for (int round = 0; round < 2; round++)
        {
            // Twelve plays in one burst must give exactly 10 sounds. The same holds in the second
            // round after a run, so the voices are freed again.
            string output = World.Output(() => { for (int i = 0; i < 12; i++) dig.play(); });
            Assert.Equal(10, Regex.Matches(output, "sound dig1").Count);
            Player.Run(1);
        }
    }
}
