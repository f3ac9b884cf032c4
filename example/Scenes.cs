// The scenes, standing in for the scene files: each one's root scripts, the objects the code finds
// by name, the array lengths it indexes and the panels shown from the first frame. The rest of each
// scene is wired by the stand-in (see shared/DESIGN.md).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    private static GameObject Root(string name, params Type[] types) { return new GameObject(name, types); }

    public static void Register()
    {
        SceneManager.Register("Logo", new SceneSetup
        {
            Build = () => Root("LogoMain", typeof(LogoMain)),
        });
        SceneManager.Register("Loading", new SceneSetup
        {
            Build = () =>
            {
                Root("LoadingMain", typeof(LoadingMain));
                Root("LoadingAnimation", typeof(LoadingAnimation));
            },
            ArrayLengths = { ["LoadingAnimation.LoadingDots"] = 3 },
            Shown = { "LoadingMain.LoadingObject" },
            Texts = { ["LoadingMain.text1"] = "とびらのむこうに", ["LoadingMain.text2"] = "だれかがいる" },
            // The Loading scene has no garden: the SP controller's link to it stays empty.
            Empty = { "SPControll.NiwasakiMain" },
        });
        SceneManager.Register("Niwasaki", new SceneSetup
        {
            Build = () =>
            {
                Root("NiwasakiMain", typeof(NiwasakiMain));
                Root("GetGpsObject", typeof(GetGPS));
                Root("Header", typeof(NiwasakiHeaderControll));
                Root("VersionText", typeof(VersionTextScript));
                Root("SaveDeleteButton", typeof(myButton_SaveDelete));
                foreach (string button in new[] { "NiwasakiButton", "ZukanButton", "AlbumButton", "TorophyButton", "MenuButton" })
                    Root(button, typeof(myButton));
            },
            ArrayLengths =
            {
                ["Album.Pages"] = 3, ["AlbumPage.AlbumContents"] = 4, ["Album.NumSprite"] = 10,
                ["NiwasakiAnimation.Objs"] = 3, ["NiwasakiAnimation.TipsText"] = 3,
                ["NiwasakiMain.DoorSprites"] = 6, ["NiwasakiMain.ModeButtonSprites"] = 2,
                ["NiwasakiMenu.window"] = 3,
                ["NiwasakiScreenShot.NumSprite"] = 10, ["NiwasakiScreenShot.Image_frame_Objs"] = 3,
                ["Other.Dots"] = 3, ["Other_TIPS.NumSprite"] = 11,
                ["Torophy.TorophyContents"] = 5, ["Torophy.TorophySprites"] = 4,
                ["Zukan.Pages"] = 3, ["Zukan_Page.ZukanContents"] = 4, ["Zukan.ZukanDetailScripts"] = 3,
                ["Zukan.TitleSprite"] = 3, ["Zukan.NumSprite"] = 10, ["Zukan_Detail.DetailTexts"] = 3,
                ["DebugScript.Pages"] = 3,
            },
            Links =
            {
                ["NiwasakiMain.AppliEndDialog"] = "NiwasakiMenu.AppliEndDialog",
                ["NiwasakiMain.NoHPDialog"] = "NiwasakiMenu.NoHPDialog",
                ["NiwasakiMain.NoSSDialog"] = "NiwasakiMenu.NoSSDialog",
                ["NiwasakiMain.NewsDlalogObj"] = "NiwasakiNews.NewsDialogObj",
                ["Zukan.MenuZukanObj"] = "NiwasakiMenu.MenuZukanObj",
                ["MenuScroll.MenuZukanObj"] = "NiwasakiMenu.MenuZukanObj",
                ["MenuScroll.MenuAlbumObj"] = "NiwasakiMenu.MenuAlbumObj",
                ["AlbumSSMenu.SaveSSDialog"] = "NiwasakiMenu.SaveSSDialog",
                ["CaptureScreenshot.SaveSSDialog"] = "NiwasakiMenu.SaveSSDialog",
            },
            // The menu pages hold their scripts, so a page's script wakes when the page first opens.
            Place =
            {
                ["Zukan"] = "NiwasakiMenu.MenuZukanObj",
                ["Album"] = "NiwasakiMenu.MenuAlbumObj",
                ["Torophy"] = "NiwasakiMenu.MenuTorophyObj",
                ["Other"] = "NiwasakiMenu.MenuOtherObj",
                ["BillingScriptMain"] = "NiwasakiMenu.MenuOtherObj",
                ["NiwasakiMenu.MenuZukanObj"] = "NiwasakiMenu.MenuObj",
                ["NiwasakiMenu.MenuAlbumObj"] = "NiwasakiMenu.MenuObj",
                ["NiwasakiMenu.MenuTorophyObj"] = "NiwasakiMenu.MenuObj",
                ["NiwasakiMenu.MenuOtherObj"] = "NiwasakiMenu.MenuObj",
                ["NiwasakiMain.tutorialObj_RT"] = "NiwasakiMain.tutorialObj",
                ["NiwasakiMain.tutorialImage"] = "NiwasakiMain.tutorialObj_RT",
                ["NiwasakiMain.tutorial_Text"] = "NiwasakiMain.tutorialObj_RT",
            },
            Shown = { "NiwasakiMenu.TopObj" },
            Parents =
            {
                ["NiwasakiScreenShot.Image_frame_Objs"] = "Image_window",
                ["Zukan_Detail.sakuhinText"] = "sakuhinPanel", ["Zukan_Detail.mituketaText"] = "mituketaPanel",
                ["Zukan_Detail.yokuaeruText"] = "yokuaeruPanel", ["Zukan_Detail.kisetsuText"] = "kisetsuPanel",
            },
        });
    }
}
