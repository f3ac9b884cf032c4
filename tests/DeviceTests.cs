/*
 * Checks device-facing features by reading the log lines the console player prints for the camera,
 * permissions, the media scanner, share intents, sound, notifications, the web view, ads and the
 * store. Most tests make a save with Player.Save, run commands in a child process and read the
 * save back with Player.Load. The last test instead runs ConsolePlayer inside the test process.
 * That is the only way it can set the static StandInStore.pays flag before buying. It resets that
 * flag and PlayerLoop afterwards so later tests are not affected.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class DeviceTests
{
    [Fact]
    public void CameraModeAsksForThePermissionThenShowsTheCameraAndSavesPhotosAsPNG()
    {
        string dir = Player.Save();
        // The first changeNiwasakiMode enters camera mode and the second leaves it. Splitting on
        // the echoed "show NiwasakiBG" gives three parts. shows[0] holds the permission grant but
        // no camera line yet. shows[1] is in camera mode, with the camera playing and no
        // BG_Real_Obj. shows[2] is back out of camera mode, where BG_Real_Obj is present again.
        string output = Player.Run(dir, "wait 12; call NiwasakiMain.changeNiwasakiMode; show NiwasakiBG; call NiwasakiMain.changeNiwasakiMode; show NiwasakiBG; "
            + "swipe 100 600 600 600; wait 1; call NiwasakiScreenShot.push_CameraButton; wait 12; call NiwasakiScreenShot.SaveButton; wait 1; show NiwasakiMenu; "
            + "call NiwasakiScreenShot.pushCloseButton; call NiwasakiMain.changeNiwasakiMode; show NiwasakiMenu");
        string[] shows = output.Split("> show NiwasakiBG");
        Assert.Contains("[Android] permission android.permission.CAMERA granted", shows[0]);
        Assert.DoesNotContain("[Camera]", shows[0]);
        Assert.Contains("[Camera] Stand-in camera playing", shows[1]);
        // In menus[1], after SaveButton, the saved-photo dialog and SavedS_Obj appear and the
        // camera has stopped. In menus[2], after closing and switching mode, the photo menu and
        // its close dialog are gone.
        string[] menus = output.Split("> show NiwasakiMenu");
        Assert.Contains("SaveSSDialogText \"本体に写真を保存しました", menus[1]);
        Assert.Contains("SavedSS_Obj", menus[1]);
        Assert.DoesNotContain("SSMenuObj", menus[2]);
        Assert.DoesNotContain("CloseDialog", menus[2]);
        Assert.Contains("[Camera] Stand-in camera stopped", menus[1]);
        Assert.DoesNotContain("BG_Real_Obj", shows[1]);
        Assert.Contains("BG_Real_Obj", shows[2]);
        Assert.Contains("[Camera] Stand-in camera paused", output);
        // Exactly one PNG must be in Pictures. Its first four bytes, 137 80 78 71, are the start
        // of the PNG signature. The media scanner line must name that same full path.
        string png = Assert.Single(Directory.GetFiles(Path.Combine(dir, "Pictures"), "*.png"));
        byte[] bytes = File.ReadAllBytes(png);
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, bytes.Take(4));
        Assert.Contains("[MediaScanner] added " + png, output);
    }

    [Fact]
    public void AlbumPhotoSavesAsPNGAndSharesOrShowsTheNotInstalledNotice()
    {
        string dir = Player.Save();
        // FillAlbum's loop starts at the current album count. With a count of 1 it adds no copies
        // and leaves only the photo taken in the game.
        Player.FillAlbum(dir, 1);
        string open = "wait 12; press AlbumButton; call AlbumContent.pushThis; ";
        // No GAME_INSTALLED_APPS is set, so the Twitter share shows the not-installed notice and
        // starts no activity. Saving the PNG still writes exactly one ScreenShot file.
        string missing = Player.Run(dir, open + "call AlbumSSMenu.TwitterButton; wait 1; show NotFoundObjScript; call AlbumSSMenu.SavePNGButton; wait 1; show SaveSSDialog");
        Assert.Contains("NotFoundText \"Twitterアプリが", missing);
        Assert.Contains("SaveSSDialogText \"本体に写真を保存しました", Player.LastShow(missing));
        Assert.DoesNotContain("startActivity", missing);
        Assert.Single(Directory.GetFiles(Path.Combine(dir, "Pictures"), "ScreenShot*.png"));
        string shared = Player.Run(dir, open + "call AlbumSSMenu.FaceBookButton; wait 1", env: new() { ["GAME_INSTALLED_APPS"] = "com.facebook.katana" });
        Assert.Matches(@"startActivity action=android.intent.action.SEND type=image/png package=com.facebook.katana .*android.intent.extra.STREAM=file://.*\.png", shared);
    }

    [Fact]
    public void BgmSliderIsSavedAndHeard()
    {
        string dir = Player.Save();
        // Slider values 7 and 2 are saved as they are. The BGM is heard at 0.7, which is the
        // slider value divided by 10.
        string output = Player.Run(dir, "wait 12; press MenuButton; slider Other.BGM 7; slider Other.SE 2");
        Assert.Contains("[Sound] BGM_MENU volume 0.7", output);
        GameData saved = Player.Load(dir);
        Assert.Equal(7, saved.BGMVolume);
        Assert.Equal(2, saved.SEVolume);
    }

    [Fact]
    public void NotificationsOffCancelsTheReminderAndOnSchedulesItAgain()
    {
        // Each check reads only the text after the echo of its own command. So "off" must follow
        // NotificationButtonOff and the new schedule must follow NotificationButtonOn. The save
        // ends with NotificationOn true.
        string dir = Player.Save(d => d.NotificationOn = true);
        string output = Player.Run(dir, "wait 12; press MenuButton; call Other.NotificationButtonOff; call Other.NotificationButtonOn");
        string afterOff = output.Substring(output.IndexOf("NotificationButtonOff"));
        Assert.Contains("[Notification] off", afterOff);
        Assert.Contains("[Notification] scheduled at", afterOff.Substring(afterOff.IndexOf("NotificationButtonOn")));
        Assert.True(Player.Load(dir).NotificationOn);
    }

    [Fact]
    public void NotificationsOffStaysOffAtTheNextStart()
    {
        string dir = Player.Save(d => d.NotificationOn = true);
        Player.Run(dir, "wait 12; press MenuButton; call Other.NotificationButtonOff");
        // This clears the last-notification time in the same folder, leaving the NotificationOn
        // flag as the only thing between the next start and a new schedule.
        Player.Save(d => d.datetime_LastNotification = default, dir);
        Assert.DoesNotContain("[Notification] scheduled", Player.Run(dir, "wait 12"));
        Assert.False(Player.Load(dir).NotificationOn);
    }

    [Fact]
    public void HelpPageOpensInTheWebViewAndBackClosesIt()
    {
        string dir = Player.Save();
        string output = Player.Run(dir, "wait 12; press MenuButton; call WebView.OpenHelpButton; wait 1; show WebView; key escape; show WebView");
        Assert.Contains("[WebView] file://" + dir + "/help_android.html", output);
        Assert.Contains("notTouch", output.Split("> show WebView")[1]);
        Assert.DoesNotContain("notTouch", Player.LastShow(output));
    }

    [Fact]
    public void TipsViewerPagesThroughTheSeenTips()
    {
        string dir = Player.Save(d => { d.IsgetTips["ht001"] = true; d.IsgetTips["ht002"] = true; });
        // Two seen tips give a page count of 2. The three shows are page one, the page after
        // PageUp, and the state after closing, in which no Tips object remains.
        string output = Player.Run(dir, "wait 12; press MenuButton; call Other_TIPS.open_TIPS; show Other_TIPS; call Other_TIPS.PageUp; show Other_TIPS; call Other_TIPS.close_TIPS_Button; show Other_TIPS");
        string[] shows = output.Split("> show Other_TIPS");
        Assert.Contains("MaxPageNumImage1 [NumSprite[2]]", shows[1]);
        // This compares the rest of the line after the first TipsText on each page, so the two
        // pages must show different text.
        Assert.NotEqual(shows[1].Split("TipsText")[1].Split('\n')[0], shows[2].Split("TipsText")[1].Split('\n')[0]);
        Assert.DoesNotContain("Tips", shows[3]);
    }

    [Fact]
    public void VersionLabelTogglesBetweenVersionAndDate()
    {
        string dir = Player.Save();
        // Each press toggles the label: version, then the string from Data.getVersionDate, then
        // version again.
        string output = Player.Run(dir, "wait 12; show VersionText; call VersionTextScript.VersionText_Button; show VersionText; call VersionTextScript.VersionText_Button; show VersionText");
        string[] shows = output.Split("> show VersionText");
        Assert.Contains("VersionText \"ver.1.0.0\"", shows[1]);
        Assert.Contains("VersionText \"" + Data.getVersionDate() + "\"", shows[2]);
        Assert.Contains("VersionText \"ver.1.0.0\"", shows[3]);
    }

    [Fact]
    public void BannerShowsOnTheEncyclopediaDetailOnlyWhereAdsAreOn()
    {
        // z001 is marked found so detail 1 can open. The default build shows and hides the banner.
        // The sugotoku APK and a save with SP type min30 print no ads line at all.
        string dir = Player.Save(d => d.ZukanShowCnt["z001"] = 1);
        string commands = "wait 12; press ZukanButton; call Zukan.setDetail 1; call Zukan.closeDetailButton";
        string gp = Player.Run(dir, commands);
        Assert.Contains("[Ads] banner shown", gp);
        Assert.Contains("[Ads] banner hidden", gp);
        Assert.DoesNotContain("[Ads]", Player.Run(dir, commands, "--apk sugotoku"));
        string paid = Player.Save(d => { d.ZukanShowCnt["z001"] = 1; d.SPType = Data.SPType.min30; });
        Assert.DoesNotContain("[Ads]", Player.Run(paid, commands));
    }

    [Fact]
    public void RewardAnimationOffersTheRewardVideo()
    {
        string dir = Player.Save();
        // Event ev004 plays after the swipe. After 8 seconds the reward dialog is open, and
        // answering yes shows the video and logs the reward.
        string output = Player.Run(dir, "wait 12; hold SPHealButton 1.5; call DebugScript.PlayEventButtonPush; type DebugScript.EventId ev004; "
            + "call DebugScript.CloseDebugMenu; wait 1; swipe 100 600 600 600; wait 8; show NiwasakiMain; call NiwasakiMain.YesButton_RewardVideoDialog; wait 8", "--debug");
        Assert.Contains("RewardVideoDialog", Player.LastShow(output));
        Assert.Contains("[Ads] reward video shown", output);
        Assert.Contains("RewardVideo : rewarded", output);
    }

    [Fact]
    public void ShopPurchaseAnsweredUnpaidShowsTheFailureDialog()
    {
        string dir = Player.Save();
        // BuyConsumable 2 asks for product niwasaki003 and the store answers unpaid. The failure
        // text appears and the saved SP type stays at the new save's min60.
        string output = Player.Run(dir, "wait 12; press MenuButton; call UnityBilling.BillingScriptMain.BuyConsumable 2; wait 1; show BillingScriptMain");
        Assert.Contains("[Store] purchase niwasaki003: unpaid", output);
        Assert.Contains("BillingErrorText \"購入に失敗しました。\"", Player.LastShow(output));
        Assert.Equal(Data.SPType.min60, Player.Load(dir).SPType);
    }

    [Fact]
    public void ShopPurchaseThatThisTestPaysRaisesTheSPTypeAndSavesIt()
    {
        string dir = Player.Save(d => d.SP = 0);
        Scenes.Register();
        StandInStore.pays = true;
        try
        {
            // The commands are newline-separated here because there is no Player.Run to convert ";
            // ". The run starts at the Logo scene, buys product 2 and then product 0.
            ConsolePlayer.Run(new StringReader("wait 12\npress MenuButton\ncall UnityBilling.BillingScriptMain.BuyConsumable 2\nwait 1\ncall UnityBilling.BillingScriptMain.BuyConsumable 0\nwait 1"), "Logo");
            Assert.Empty(PlayerLoop.exceptions);
        }
        finally { StandInStore.pays = false; PlayerLoop.Reset(); }
        // The paid purchases refill SP to SP_MAX in memory, and the save ends with SP type min15.
        Assert.Equal(GameControll.SP_MAX, GameControll.gamedata.SP);
        Assert.Equal(Data.SPType.min15, Player.Load(dir).SPType);
    }
}
