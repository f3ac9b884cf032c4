/*
 * Walks the menu bar pages (encyclopedia, album, trophies and other) through the console player
 * and checks each page's dump. Outputs are split on the echoed show command, so index 0 is
 * everything before the first show and each later index matches one show in order. The last test
 * also reads the save back to check the trophy rank.
 */
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuBarOpensEachPageAndBackClosesLayersThenAsksToEnd()
    {
        string dir = Player.Save();
        // The first escape closes the open page and the second asks to end the app. OK quits at
        // once, so the final "wait 1" is never echoed.
        string output = Player.Run(dir, "wait 12; press ZukanButton; show NiwasakiMenu; press AlbumButton; show NiwasakiMenu; "
            + "press TorophyButton; show NiwasakiMenu; press MenuButton; show NiwasakiMenu; key escape; show NiwasakiMenu; key escape; show NiwasakiMenu; "
            + "call NiwasakiMenu.AppliEndDialog_OKButton; wait 1; show");
        string[] shows = output.Split("> show NiwasakiMenu");
        Assert.Contains("MenuZukanObj", shows[1]);
        Assert.Contains("MenuAlbumObj", shows[2]);
        Assert.Contains("MenuTorophyObj", shows[3]);
        Assert.Contains("MenuOtherObj", shows[4]);
        Assert.DoesNotContain("MenuObj", shows[5]);
        Assert.Contains("AppliEndDialog", shows[6]);
        Assert.Contains("[Application] quit", shows[6]);
        Assert.DoesNotContain("> wait 1", shows[6]);
    }

    [Fact]
    public void EncyclopediaListsFoundEntriesByGenreWithPagesAndDetail()
    {
        string dir = Player.Save(d => { d.ZukanShowCnt["z001"] = 1; d.ZukanShowCnt["z003"] = 2; d.CharaIsShow["c030"] = true; });
        // A leftward swipe turns to page 2 and setNextGenre changes the title. After setDefault 1,
        // pressing the third content on the second page opens a detail, and its voice button plays
        // se_kaze.
        string output = Player.Run(dir, "wait 12; press ZukanButton; show Zukan; swipe 600 600 100 600; wait 1; show Zukan; "
            + "call Zukan.setNextGenre; show Zukan; call Zukan.setDefault 1; press Pages[1]/ZukanContents[2]; show Zukan; press ZukanDetailScripts[1]/VoiceButtonObj");
        string[] shows = output.Split("> show Zukan");
        Assert.Contains("NameText \"こけまる\"", shows[1]);
        Assert.Contains("NameText \"???\"", shows[1]);
        Assert.Contains("MaxPageNumImage1 [NumSprite[2]]", shows[1]);
        Assert.Contains("PageNumImage1 [NumSprite[2]]", shows[2]);
        Assert.Contains("ZukanTitleImage [TitleSprite[1]]", shows[3]);
        Assert.Contains("NameText \"かぜぼう\"", shows[4]);
        // The detail opened from the second page shows "1/2" and hides the content list.
        Assert.Contains("mituketaText \"1/2\"", shows[4]);
        Assert.DoesNotContain("ZukanContents", shows[4]);
        Assert.Contains("[Sound] play se_kaze", shows[4].Substring(shows[4].IndexOf("> press")));
    }

    [Fact]
    public void AlbumShowsSavedPhotosNewestFirstAndDeletesOne()
    {
        string dir = Player.Save();
        // Six photos give two pages. The oldest name is noted so the delete can be checked against
        // it.
        Player.FillAlbum(dir, 6);
        string oldest = Player.Album(dir).OrderBy(a => a.datetime).First().AlbumName;
        string output = Player.Run(dir, "wait 12; press AlbumButton; show Album; swipe 600 600 100 600; wait 1; show Album; "
            + "press Pages[1]/AlbumContents[1]; show AlbumSSMenu; call AlbumSSMenu.SSDelete; wait 1");
        // Splitting on "> show" covers both the Album and AlbumSSMenu dumps, so shows[3] is the
        // photo menu with its date and door image.
        string[] shows = output.Split("> show");
        Assert.Contains("MaxPageNumImage1 [NumSprite[2]]", shows[1]);
        Assert.Contains("AlbumContents[3]", shows[1]);
        Assert.Contains("PageNumImage1 [NumSprite[2]]", shows[2]);
        Assert.Matches(@"SS_dateText ""さつえい　\d{4}/\d\d/\d\d""", shows[3]);
        Assert.Matches(@"Door_R \[door_r_0\d\]", shows[3]);
        Assert.Equal(5, Player.Album(dir).Count);
        // The deleted entry, the second on the second page, is the oldest one, because the album
        // lists photos newest first.
        Assert.DoesNotContain(Data.AlbumDatas, a => a.AlbumName == oldest);
    }

    [Fact]
    public void ReachingATrophyCountDuringPlayRaisesItsRankAndPopsUpItsTitle()
    {
        // OpenDoorCnt starts at 9, so one swipe makes 10 and raises trophy 1 to rank 2. The popup
        // shows after 2 seconds and is gone 25 seconds later.
        string dir = Player.Save(d => d.OpenDoorCnt = 9);
        string output = Player.Run(dir, "wait 12; swipe 100 600 600 600; wait 2; show Torophy; wait 25; show Torophy; press TorophyButton; show NiwasakiMenu");
        string[] shows = output.Split("> show Torophy");
        Assert.Contains("PopupTitle \"とびらのたつじん\"", shows[1]);
        Assert.DoesNotContain("PopupTitle", shows[2]);
        Assert.Contains("TorophyTitle \"とびらのたつじん\"", Player.LastShow(output));
        Assert.Equal(2, Player.Load(dir).TorophyRanks["1"]);
    }
}
