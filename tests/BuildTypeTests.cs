using Xunit;

public class BuildTypeTests
{
    [Fact]
    public void SugotokuShowsUnseenCurrentNewsAndDontShowAgainIsSaved()
    {
        string dir = Player.Save();
        string output = Player.Run(dir, "wait 12; show NiwasakiNews; call NiwasakiNews.pushCheckButton; call NiwasakiNews.CloseNewsDialog; wait 1", "--apk sugotoku", Player.Server());
        string news = Player.LastShow(output);
        Assert.Contains("NewsTitle \"にわのおしらせ\"", news);
        Assert.DoesNotContain("むかしのおしらせ", output);
        Assert.Equal(new[] { "n002" }, Player.Load(dir).showedNewsIDs);
        Assert.DoesNotContain("NewsTitle", Player.LastShow(Player.Run(dir, "wait 12; show NiwasakiNews", "--apk sugotoku", Player.Server())));
    }

    [Fact]
    public void SugotokuHealsFreeOnceADay()
    {
        string dir = Player.Save(d => d.SP = 0);
        string output = Player.Run(dir, "wait 12; call NiwasakiNews.CloseNewsDialog; call NiwasakiMenu.PushHealButton; press window3_Button; "
            + "call NiwasakiMenu.PushHealButton; show NiwasakiMenu; press window3_Button", "--apk sugotoku", Player.Server());
        Assert.Contains("window3_Button_Text \"使用済\"", Player.LastShow(output));
        GameData saved = Player.Load(dir);
        Assert.Equal(GameControll.SP_MAX, saved.SP);
        Assert.Equal(DateTime.Now.Date, saved.datetime_LastHeal_Sugotoku.Date);
    }

    [Fact]
    public void SugotokuWithoutStaminaOffersTheHealWindows()
    {
        string dir = Player.Save(d => { d.SP = 0; d.datetime = DateTime.Now; });
        string output = Player.Run(dir, "wait 12; call NiwasakiNews.CloseNewsDialog; wait 1; swipe 100 600 600 600; wait 1; show NiwasakiMenu", "--apk sugotoku", Player.Server());
        Assert.Contains("window[1]", Player.LastShow(output));
    }

    [Fact]
    public void SugotokuPrivacyPolicyGoesToTheActivationScreenWhichRefuses()
    {
        string dir = Player.Save();
        string output = Player.Run(dir, "wait 12; press MenuButton; call Other.PushPrivacyPolicyButton", "--apk sugotoku");
        Assert.Contains("[Activation] privacy policy shown; activation refused", output);
    }

    [Fact]
    public void SugotokuStampAnimationOffersTheStampDownloadIntoThePictureFolder()
    {
        string dir = Player.Save();
        File.WriteAllLines(Path.Combine(dir, "permissions.txt"), new[] { "android.permission.WRITE_EXTERNAL_STORAGE" });
        string output = Player.Run(dir, "wait 12; call NiwasakiNews.CloseNewsDialog; hold SPHealButton 1.5; call DebugScript.PlayEventButtonPush; type DebugScript.EventId ev005; "
            + "call DebugScript.CloseDebugMenu; wait 1; swipe 100 600 600 600; wait 12; show StampDLControll; call NiwasakiMain.YesButton_StampDLDialog; wait 1; "
            + "hold SPHealButton 1.5; type DebugScript.EventId ev003; call DebugScript.CloseDebugMenu; wait 1; swipe 100 600 600 600; wait 12; show StampDLControll",
            "--apk sugotoku --debug", Player.Server());
        string[] shows = output.Split("> show StampDLControll");
        Assert.Contains("StampDLDialog", shows[1]);
        Assert.DoesNotContain("StampDLDialog", shows[2]);
        string stamp = Path.Combine(dir, "Pictures", "320zan01.png");
        Assert.True(File.Exists(stamp));
        Assert.Contains("[MediaScanner] added " + stamp, output);
    }

    [Fact]
    public void StampDownloadWithTheServerDownSavesNothing()
    {
        string dir = Player.Save();
        File.WriteAllLines(Path.Combine(dir, "permissions.txt"), new[] { "android.permission.WRITE_EXTERNAL_STORAGE" });
        Player.Run(dir, "wait 12; call NiwasakiMain.OpenStampDLDialog; call NiwasakiMain.YesButton_StampDLDialog; wait 1", "--apk sugotoku");
        Assert.False(Directory.Exists(Path.Combine(dir, "Pictures")));
    }
}
