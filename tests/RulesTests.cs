/*
 * Checks rules kept in PlayerPrefs and static helpers: the tutorial stage counter, per-dinosaur
 * assembly flags and saved times, the pool of wrong bones, the timer's text format and the fixed
 * dinosaur list. The first test calls Player.Reset before it expects unset defaults, so its
 * results depend on starting from that state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests
{
    [Fact]
    public void AchievmentKeepsStagesAssemblyStateAndTimes()
    {
        Player.Reset();
        Achievment.TutorialSetNextStage("test");
        // From that state the first call stores stage 0 and the second stores 1, so each call
        // moves the counter up by one.
        Assert.Equal(0, PlayerPrefs.GetInt("stage", -1));
        Achievment.TutorialSetNextStage("test");
        Assert.Equal(1, PlayerPrefs.GetInt("stage", -1));

        var dino = Dino.DINO.Iguanodon;
        Assert.False(Achievment.IsAssemblyEnabled(dino));
        Achievment.SetEnableAssembly(dino);
        Assert.True(Achievment.IsAssemblyEnabled(dino));
        Assert.False(Achievment.IsAssemblyComplete(dino));
        Achievment.SetAssemblyComplete(dino);
        Assert.True(Achievment.IsAssemblyEnabled(dino) && Achievment.IsAssemblyComplete(dino));

        // A time that was never saved reads back as -1.
        Assert.Equal(-1, Achievment.GetTimeKopay(dino));
        Achievment.SaveTimeKopay(dino, 12);
        // The kopay time is stored under the dinosaur's enum name followed by "TimeKopay".
        Assert.Equal(12, PlayerPrefs.GetFloat("IguanodonTimeKopay"));
        Assert.Equal(-1, Achievment.GetTimeAssembly(dino));
        Achievment.SaveTimeAssembly(dino, 30);
        Assert.Equal(30, Achievment.GetTimeAssembly(dino));
        // Saving the assembly time leaves the kopay time at 12, so the two times use separate
        // keys.
        Assert.Equal(12, Achievment.GetTimeKopay(dino));
    }

    [Fact]
    public void WrongPartsAreDistinctBonesOfOtherDinosaurs()
    {
        var own = Enumerable.Range(1, 5).Select(i => Resources.Load<Sprite>("bones/Spinosaurus/bones (" + i + ")")).ToList();
        // Only bones 1 to 5 exist, so asking for five skips every missing number up to 18.
        var parts = WrongParts.Get(Dino.DINO.Spinosaurus, 5);
        Assert.Equal(5, parts.Length);
        Assert.All(parts, p => Assert.True(p != null && !own.Contains(p)));
        Assert.Equal(5, parts.Select(p => p.name).Distinct().Count());
        // Get also keeps the array it returns in WrongBones, as the same instance.
        Assert.Same(parts, WrongParts.WrongBones);
        // Even when six parts are requested, the result still holds five.
        Assert.Equal(5, WrongParts.Get(Dino.DINO.Spinosaurus, 6).Length);
    }

    [Fact]
    public void TimesShowMinutesAndSeconds()
    {
        Assert.Equal("00:00", VTimer.GetStringTime(0));
        Assert.Equal("01:15", VTimer.GetStringTime(75));
        // 3661 seconds is 61 minutes and 1 second, and it shows as "01:01" because the minutes
        // wrap at 60 and no hours are shown.
        Assert.Equal("01:01", VTimer.GetStringTime(3661));
    }

    [Fact]
    public void DinoListIsTheTwelveInOrder()
    {
        var list = Dino.dinoList;
        Assert.Equal(12, list.Count);
        Assert.Equal(Dino.DINO.Tarbosaurus, list[0]);
        Assert.Equal(Dino.DINO.Stegosaurus, list[11]);
        Assert.DoesNotContain(Dino.DINO.NOT_SET, list);
        // Each read of dinoList returns the same cached list.
        Assert.Same(list, Dino.dinoList);
    }
}
