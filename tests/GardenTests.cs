/*
 * Plays the garden through the console player and checks the screen dumps and saves. It covers the
 * scene drawn from tables for the game clock, door opening by horizontal swipe and its SP cost,
 * refill timing, the no-SP window, and photos taken while the doors are open. One test calls
 * GameControll directly after loading a save in the test process, without running the player.
 */
using Xunit;

public class GardenTests
{
    [Fact]
    public void GardenIsDrawnFromTheTablesForTheMonthAndHour()
    {
        string dir = Player.Save();
        string output = Player.LastShow(Player.Run(dir, "wait 12; show"));
        // Without the time server the game clock starts at 0001-01-01 00:00: a winter month at midnight.
        Assert.Matches(@"BG_Obj \[(main_bg_fuyu|main_bg01)\]", output);
        Assert.Matches(@"Yama_Obj \[(main_yama_fuyu|main_yama02)\]", output);
        Assert.Matches(@"Sora_Obj \[(main_sora06|main_sora08|main_sora09)\]", output);
        Assert.Matches(@"Effect_Obj_A \[main_ef\d\d\]", output);
        Assert.Matches(@"Objs\[0\] \[ch_(koke|ishi|kaze|wata|zuku|pyon)0\d\]", output);
    }

    [Fact]
    public void SwipeOpensTheDoorsSpendingOnePointAndRecordsWhatWasSeen()
    {
        string dir = Player.Save();
        // A swipe from x100 to x600 at the same height opens the doors. The saved SP lands between
        // 2 and 2.1: one point spent, with a small margin for refill during the run.
        string output = Player.Run(dir, "wait 12; swipe 100 600 600 600; wait 1; show Header; wait 12");
        Assert.Contains("SPGuage [hp_frame03]", output);
        Assert.Contains("[Sound] play se02", output);
        GameData saved = Player.Load(dir);
        Assert.Equal(1, saved.OpenDoorCnt);
        Assert.InRange(saved.SP, 2f, 2.1f);
        Assert.Contains(saved.CharaIsShow, c => c.Value);
        Assert.Contains(saved.ZukanShowCnt, z => z.Value > 0);
    }

    [Fact]
    public void WhenOnlyTheLastEventIsLeftItIsDrawnAgain()
    {
        string dir = Player.Save();
        // The table is cut to ev003 with weight 1 and ev002 with weight 0. Both swipes must count,
        // so running out of other events does not stop the doors from opening.
        Player.Update(dir, "02_OpenData_Base", System.Text.Encoding.UTF8.GetBytes("0:00,23:59,0,ev003,1,ev002,0,-,-,-,-,-,-"));
        Player.Run(dir, "wait 12; swipe 100 600 600 600; wait 12; swipe 100 600 600 600; wait 12");
        Assert.Equal(2, Player.Load(dir).OpenDoorCnt);
    }

    [Fact]
    public void ShortVerticalMovesDoNotOpenTheDoors()
    {
        string dir = Player.Save();
        // A 20-pixel move straight down opens nothing.
        Player.Run(dir, "wait 12; swipe 300 600 300 620; wait 5");
        Assert.Equal(0, Player.Load(dir).OpenDoorCnt);
    }

    [Fact]
    public void StaminaRefillsAtTheRateOfTheSPType()
    {
        // Starting at SP 1 with type min1, the gauge moves from hp_frame02 to hp_frame03 after 61
        // seconds. The timer text shows 0:00 followed by seconds.
        string dir = Player.Save(d => { d.SP = 1f; d.SPType = Data.SPType.min1; });
        string output = Player.Run(dir, "wait 12; show Header; wait 61; show Header");
        Assert.Contains("SPGuage [hp_frame02]", output);
        Assert.Contains("SPGuage [hp_frame03]", Player.LastShow(output));
        Assert.Matches(@"SPMax_Text ""\\n0:00:\d\d""", output);
    }

    [Fact]
    public void AtAWholeSPBelowTheMaximumTheNextPointIsAFullRefillAway()
    {
        // With SP exactly 2 and below the maximum, the next point is a full base interval away. At
        // SP_MAX there is no next point, so the time is 0.
        Player.Load(Player.Save(d => d.SP = 2));
        Assert.Equal(GameControll.Get_SP_base(), GameControll.get_nextSP_time());
        GameControll.gamedata.SP = GameControll.SP_MAX;
        Assert.Equal(0f, GameControll.get_nextSP_time());
    }

    [Fact]
    public void SwipeWithoutStaminaOpensTheNoSPWindowInstead()
    {
        // Half a point is not enough to open the doors. The swipe opens NoHPDialog as window[3]
        // and the door count stays at 0.
        string dir = Player.Save(d => d.SP = 0.5f);
        string output = Player.Run(dir, "wait 12; swipe 100 600 600 600; wait 1; show NiwasakiMenu");
        Assert.Contains("NoHPDialog", Player.LastShow(output));
        Assert.Contains("window[3]", Player.LastShow(output));
        Assert.Equal(0, Player.Load(dir).OpenDoorCnt);
    }

    [Fact]
    public void PhotosTakenWhileTheDoorsAreOpenGoToTheAlbumOnOK()
    {
        string dir = Player.Save();
        // Four camera presses 0.5 seconds apart. The photo menu lists image windows up to index 2
        // with a character and the OK button, and the album ends with three photos.
        string output = Player.Run(dir, "wait 12; swipe 100 600 600 600; wait 1; call NiwasakiScreenShot.push_CameraButton; wait 0.5; "
            + "call NiwasakiScreenShot.push_CameraButton; wait 0.5; call NiwasakiScreenShot.push_CameraButton; wait 0.5; "
            + "call NiwasakiScreenShot.push_CameraButton; wait 12; show NiwasakiMenu; call NiwasakiMenu.CloseSSMenu; call NiwasakiScreenShot.SaveSSData; show NiwasakiMenu");
        string[] shows = output.Split("> show NiwasakiMenu");
        Assert.Contains("Image_window[2]", shows[1]);
        Assert.Contains("CharacterA [ch_", shows[1]);
        Assert.Contains("SSOKButton", shows[1]);
        // After CloseSSMenu the OK button is gone. SaveSSData then writes the photos to the album
        // file.
        Assert.DoesNotContain("SSOKButton", shows[2]);
        List<AlbumData> album = Player.Album(dir);
        Assert.Equal(3, album.Count);
        Assert.All(album, a => Assert.StartsWith("ScreenShot", a.AlbumName));
        // Each saved photo has a ScreenShot name and a door position above zero.
        Assert.All(album, a => Assert.True(a.DoorPos > 0));
    }

    [Fact]
    public void DeletingAPhotoInThePhotoMenuKeepsItOutOfTheAlbum()
    {
        string dir = Player.Save();
        // Two photos are taken and one is deleted, so only one reaches the album.
        Player.Run(dir, "wait 12; swipe 100 600 600 600; wait 1; call NiwasakiScreenShot.push_CameraButton; wait 0.5; "
            + "call NiwasakiScreenShot.push_CameraButton; wait 12; call NiwasakiScreenShot.DeleteButton; wait 1; call NiwasakiScreenShot.SaveSSData");
        Assert.Single(Player.Album(dir));
    }

    [Fact]
    public void FullAlbumAsksFirstAndYesStillOpensTheDoors()
    {
        string dir = Player.Save();
        // FillAlbum's own swipe is the first opening. After it, 394 entries make the next swipe
        // ask with NoSSDialog. Answering yes still opens the doors, which brings the count to 2.
        Player.FillAlbum(dir, 394);
        string output = Player.Run(dir, "wait 12; swipe 100 600 600 600; wait 1; show NiwasakiMenu; call NiwasakiMenu.pushYes_NoSSDialog; wait 12");
        Assert.Contains("NoSSDialog", Player.LastShow(output));
        Assert.Equal(2, Player.Load(dir).OpenDoorCnt);
    }
}
