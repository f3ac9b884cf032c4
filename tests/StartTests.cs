/*
 * xUnit tests that drive the game's start sequence through the Player helper: each test prepares a
 * save directory, runs a semicolon-separated script of waits, taps, holds, pinches, show and call
 * commands, then checks the printed log and the save reloaded from that directory.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void StartGoesFromLogoThroughLoadingToTheGardenAndCountsTheStart()
    {
        string dir = Player.Save();
        string output = Player.Run(dir, "wait 4.5; show LoadingMain; wait 6; show NiwasakiMain");
        Assert.Contains("Scene loaded: Logo", output);
        // IndexOf gives -1 when a scene never loads, so requiring loading > 0 and garden > loading
        // checks both presence and the order Loading then Niwasaki.
        int loading = output.IndexOf("Scene loaded: Loading"), garden = output.IndexOf("Scene loaded: Niwasaki");
        Assert.True(loading > 0 && garden > loading);
        Assert.Contains("LoadingObject", output);
        Assert.DoesNotContain("text1", output);
        // Only the final show is checked, and it must list the door image with a name of door_r_0
        // plus one digit.
        Assert.Matches(@"Door_R_Image \[door_r_0\d\]", Player.LastShow(output));
        Assert.Equal(1, Player.Load(dir).AppliStartCnt);
    }

    [Fact]
    public void TapEndsTheLogoWaitEarly()
    {
        string dir = Player.Save();
        string output = Player.Run(dir, "wait 0.6; tap; wait 1");
        Assert.Contains("Scene loaded: Loading", output);
    }

    [Fact]
    public void FirstRunShowsBothTaglinesInTurnThenRecordsThem()
    {
        string dir = Player.NewDataDir();
        string output = Player.Run(dir, "wait 4.5; show LoadingMain; wait 2; show LoadingMain; wait 14");
        // Splitting on the show marker makes shows[1] the log between the two shows and shows[2]
        // everything after the second, so text2 must first appear after the second show.
        string[] shows = output.Split("> show LoadingMain");
        Assert.Contains("text1 \"とびらのむこうに\"", shows[1]);
        Assert.DoesNotContain("text2", shows[1]);
        Assert.Contains("text2 \"だれかがいる\"", shows[2]);
        Assert.Contains("Scene loaded: Niwasaki", output);
        Assert.True(Player.Load(dir).ChatchCopy_showed);
    }

    [Fact]
    public void TutorialStepsOnWaitBreakPlaysBothOpeningsAndIsRecorded()
    {
        string dir = Player.Save(d => d.tutorial_showed = false);
        // One tutorial round is four waitBreak calls in a row.
        string steps = string.Concat(Enumerable.Repeat("call NiwasakiMain.waitBreak; ", 4));
        string output = Player.Run(dir, "wait 12; show NiwasakiMain; " + steps + "pinch out; wait 15; show NiwasakiMain; "
            + steps + "pinch out; wait 15; " + string.Concat(Enumerable.Repeat("call NiwasakiMain.waitBreak; wait 1; ", 8)) + "show NiwasakiMain");
        Assert.Contains("tutorial_Text \"ようこそニワサキへ！\"", output);
        Assert.Contains("[Sound] play se_koke", output);
        Assert.Contains("[Sound] play se_zuku", output);
        Assert.DoesNotContain("tutorial_Text", Player.LastShow(output));
        GameData saved = Player.Load(dir);
        Assert.True(saved.tutorial_showed);
        Assert.True(saved.CharaIsShow["c010"] && saved.CharaIsShow["c040"]);
    }

    [Fact]
    public void HoldingTheDeleteButtonTwoSecondsResetsTheSaveAndRestartsAtLogo()
    {
        string dir = Player.Save(d => { d.OpenDoorCnt = 5; d.AppliStartCnt = 4; });
        string output = Player.Run(dir, "wait 12; hold SaveDeleteButton 1; hold SaveDeleteButton 2.5; wait 2");
        // Splitting yields one more piece than there are matches, so this expects exactly two Logo
        // loads: the first start and one restart after the reset.
        Assert.Equal(2, output.Split("Scene loaded: Logo").Length - 1);
        GameData saved = Player.Load(dir);
        Assert.Equal(0, saved.OpenDoorCnt);
        // The counter reads 1, not 0, because the restart after the reset counts as a new start.
        Assert.Equal(1, saved.AppliStartCnt);
    }

    [Fact]
    public void StartSchedulesTheNextReminderAndSavesIt()
    {
        string dir = Player.Save();
        string output = Player.Run(dir, "wait 12");
        Assert.Contains("[Notification] scheduled at", output);
        Assert.NotEqual(default, Player.Load(dir).datetime_LastNotification);
    }
}
