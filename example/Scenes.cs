// The scenes, standing in for the scene files: each one's root scripts, the objects the code finds
// by name, the array lengths it indexes and the panels shown from the first frame. The rest of each
// scene is wired by the stand-in (see shared/DESIGN.md).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Each scene is one SceneSetup: Build makes its top-level objects, and the tables name a script's
/// field as "Type.field" text, an array element as "Type.field[i]", and a whole script by its type
/// name alone, as with "Zukan" or "WebCameraController". These strings are not checked by the
/// compiler, so a renamed script or field must be renamed here too, and an index must stay below
/// the length given for that array in ArrayLengths. Listeners pair a control with the method it
/// calls, such as Other.BGM with Other.UpdateBGMVolume_AndSave, and Parents give the name of the
/// object a field's object sits in, such as Zukan_Detail.sakuhinText in "sakuhinPanel".
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Makes a top-level object with the given name and adds one component for each type passed.
    /// The object's name can differ from its script's type, as with "GetGpsObject" holding GetGPS,
    /// and lookups by name see the object's name.
    /// </summary>
    private static GameObject Root(string name, params Type[] types) { return new GameObject(name, types); }

    /// <summary>
    /// Program.Main calls this after reading its options and before ConsolePlayer.Run starts on
    /// "Logo". That way all three scenes, keyed by the names given to SceneManager.Register, are in
    /// place before the first one is built.
    /// </summary>
    public static void Register()
    {
        // This is the scene Program runs first. It declares just one root script, LogoMain, and
        // fills no tables.
        SceneManager.Register("Logo", new SceneSetup
        {
            Build = () => Root("LogoMain", typeof(LogoMain)),
        });
        // The loading screen opens with LoadingObject visible and both caption lines hidden but
        // already holding their words, so they show those words as soon as they appear.
        // LoadingAnimation's LoadingDots array has three entries, indexed 0 to 2.
        SceneManager.Register("Loading", new SceneSetup
        {
            Build = () =>
            {
                // LoadingMain and LoadingAnimation sit on separate roots, so the LoadingMain.*
                // entries below belong to a different object than LoadingAnimation.LoadingDots.
                Root("LoadingMain", typeof(LoadingMain));
                Root("LoadingAnimation", typeof(LoadingAnimation));
            },
            ArrayLengths = { ["LoadingAnimation.LoadingDots"] = 3 },
            Shown = { "LoadingMain.LoadingObject" },
            Hidden = { "LoadingMain.text1", "LoadingMain.text2" },
            Texts = { ["LoadingMain.text1"] = "とびらのむこうに", ["LoadingMain.text2"] = "だれかがいる" },
            // The Loading scene has no garden: the SP controller's link to it stays empty.
            Empty = { "SPControll.NiwasakiMain" },
        });
        // This is the garden scene. Place nests objects, often several deep:
        // NiwasakiMenu.window3_Button_Text sits in window3_Button, which sits in window[2], which
        // sits in NoHPDialog. The Zukan script sits in MenuZukanObj, which sits in MenuObj. Every
        // indexed key keeps within its ArrayLengths entry: Torophy.TorophyContents has 5 and is
        // placed [0] to [4], NiwasakiMenu.window has 4 and is placed [0] to [3], and
        // NiwasakiAnimation.Objs and TipsText have 3 and are linked [0] to [2].
        SceneManager.Register("Niwasaki", new SceneSetup
        {
            Build = () =>
            {
                // NiwasakiMain's dialog fields are Links to objects held by other scripts:
                // AppliEndDialog, NoHPDialog and NoSSDialog are NiwasakiMenu's, and NewsDlalogObj
                // is NiwasakiNews.NewsDialogObj. Its DoorSprites come by asset name, six of them
                // in order. Its Door_R_Image is shared by NiwasakiAnimation.DoorRight and
                // NiwasakiScreenShot.Door_R. Its tutorialImage and tutorial_Text sit in
                // tutorialObj_RT, which sits in tutorialObj.
                Root("NiwasakiMain", typeof(NiwasakiMain));
                Root("GetGpsObject", typeof(GetGPS));
                Root("Header", typeof(NiwasakiHeaderControll));
                Root("VersionText", typeof(VersionTextScript));
                Root("SaveDeleteButton", typeof(myButton_SaveDelete));
                Root("SPHealButton", typeof(myButton_SPHeal));
                // These five roots share the myButton type and are created with nothing but their
                // names. The cell buttons (Zukan_ListContent, AlbumContent,
                // Zukan_Detail.VoiceButtonObj) are not roots; they get their button scripts
                // through Buttons, and the detail voice button's type field is preset to
                // "voiceButton" through Values.
                foreach (string button in new[] { "NiwasakiButton", "ZukanButton", "AlbumButton", "TorophyButton", "MenuButton" })
                    Root(button, typeof(myButton));
            },
            ArrayLengths =
            {
                ["Album.Pages"] = 3, ["AlbumPage.AlbumContents"] = 4, ["Album.NumSprite"] = 10,
                ["NiwasakiAnimation.Objs"] = 3, ["NiwasakiAnimation.TipsText"] = 3,
                ["NiwasakiMain.ModeButtonSprites"] = 2,
                ["NiwasakiMenu.window"] = 4,
                ["NiwasakiScreenShot.NumSprite"] = 10, ["NiwasakiScreenShot.Image_frame_Objs"] = 3,
                ["Other.Dots"] = 3, ["Other_TIPS.NumSprite"] = 11,
                ["Torophy.TorophyContents"] = 5, ["Torophy.TorophySprites"] = 4,
                ["Zukan.Pages"] = 3, ["Zukan_Page.ZukanContents"] = 4, ["Zukan.ZukanDetailScripts"] = 3,
                ["Zukan.TitleSprite"] = 3, ["Zukan.NumSprite"] = 10, ["Zukan_Detail.DetailTexts"] = 3,
                ["DebugScript.Pages"] = 3,
            },
            AssetNames = { ["NiwasakiMain.DoorSprites"] = new[] { "door_r_01", "door_r_02", "door_r_03", "door_r_04", "door_r_05", "door_r_06" } },
            Own =
            {
                "AlbumContent.setAlbumDataScript", "SSMenuImage_frame.setAlbumDataScript", "AlbumSSMenu.setAlbumDataScript", "SNS.setAlbumDataScript",
                "Zukan.PagesParentScrollRect", "Zukan.DetailsParentScrollRect", "Album.PagesParentScrollRect",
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
                ["NiwasakiScreenShot.SSMenuObj"] = "NiwasakiMenu.SSMenuObj",
                ["NiwasakiScreenShot.AlbumSSMenuObj"] = "AlbumSSMenu.AlbumSSMenuObj",
                ["NiwasakiAnimation.DoorRight"] = "NiwasakiMain.Door_R_Image",
                ["NiwasakiAnimation.DoorLeft"] = "NiwasakiMain.Door_L_Image",
                // The screenshot reads the garden's own images.
                ["NiwasakiScreenShot.Door_R"] = "NiwasakiMain.Door_R_Image",
                ["NiwasakiScreenShot.SoraBG"] = "NiwasakiBG.Sora_Obj",
                ["NiwasakiScreenShot.Yama"] = "NiwasakiBG.Yama_Obj",
                ["NiwasakiScreenShot.BG"] = "NiwasakiBG.BG_Obj",
                ["NiwasakiScreenShot.EffectA"] = "NiwasakiEffect.Effect_Obj_A",
                ["NiwasakiScreenShot.EffectA2"] = "NiwasakiEffect.Effect_Obj_A2",
                ["NiwasakiScreenShot.EffectB"] = "NiwasakiEffect.Effect_Obj_B",
                ["NiwasakiScreenShot.CharacterA"] = "NiwasakiAnimation.Objs[0]",
                ["NiwasakiScreenShot.CharacterB"] = "NiwasakiAnimation.Objs[1]",
                ["NiwasakiScreenShot.CharacterC"] = "NiwasakiAnimation.Objs[2]",
                ["NiwasakiScreenShot.CA_TipsText"] = "NiwasakiAnimation.TipsText[0]",
                ["NiwasakiScreenShot.CB_TipsText"] = "NiwasakiAnimation.TipsText[1]",
                ["NiwasakiScreenShot.CC_TipsText"] = "NiwasakiAnimation.TipsText[2]",
                ["NiwasakiScreenShot.EngawaObj"] = "NiwasakiObject.Obj_Engawa",
                ["NiwasakiScreenShot.SoraObj"] = "NiwasakiObject.Obj_Sora",
                ["NiwasakiScreenShot.Silhouette"] = "NiwasakiObject.Obj_Silhouette",
                ["NiwasakiScreenShot.SoraTokusyuObj"] = "NiwasakiTokusyu.SoraObj",
                ["NiwasakiScreenShot.NiwaTokusyuObj"] = "NiwasakiTokusyu.NiwaObj",
                ["DoorShadow.CharaA_Obj"] = "NiwasakiAnimation.Objs[0]",
                ["DoorShadow.CharaB_Obj"] = "NiwasakiAnimation.Objs[1]",
                ["DoorShadow.CharaC_Obj"] = "NiwasakiAnimation.Objs[2]",
                ["DoorShadow.TokusyuObj"] = "NiwasakiTokusyu.NiwaObj",
            },
            // The menu pages hold their scripts, so a page's script wakes when the page first opens.
            Place =
            {
                ["Zukan"] = "NiwasakiMenu.MenuZukanObj",
                ["Album"] = "NiwasakiMenu.MenuAlbumObj",
                // The trophy script watches the counts all through play; only its rows sit in the page.
                ["Torophy.TorophyContents[0]"] = "NiwasakiMenu.MenuTorophyObj",
                ["Torophy.TorophyContents[1]"] = "NiwasakiMenu.MenuTorophyObj",
                ["Torophy.TorophyContents[2]"] = "NiwasakiMenu.MenuTorophyObj",
                ["Torophy.TorophyContents[3]"] = "NiwasakiMenu.MenuTorophyObj",
                ["Torophy.TorophyContents[4]"] = "NiwasakiMenu.MenuTorophyObj",
                // The settings script reads the settings and fetches GPS at start; only its contents sit in the page.
                ["Other/*"] = "NiwasakiMenu.MenuOtherObj",
                ["BillingScriptMain"] = "NiwasakiMenu.MenuOtherObj",
                ["NiwasakiMenu.MenuZukanObj"] = "NiwasakiMenu.MenuObj",
                ["NiwasakiMenu.MenuAlbumObj"] = "NiwasakiMenu.MenuObj",
                ["NiwasakiMenu.MenuTorophyObj"] = "NiwasakiMenu.MenuObj",
                ["NiwasakiMenu.MenuOtherObj"] = "NiwasakiMenu.MenuObj",
                ["NiwasakiNews.NewsTitle"] = "NiwasakiNews.NewsDialogObj",
                ["NiwasakiNews.NewsImage"] = "NiwasakiNews.NewsDialogObj",
                ["NiwasakiNews.NewsText"] = "NiwasakiNews.NewsDialogObj",
                ["NiwasakiNews.checkmark"] = "NiwasakiNews.NewsDialogObj",
                ["NiwasakiMenu.window[0]"] = "NiwasakiMenu.NoHPDialog",
                ["NiwasakiMenu.window[1]"] = "NiwasakiMenu.NoHPDialog",
                ["NiwasakiMenu.window[2]"] = "NiwasakiMenu.NoHPDialog",
                ["NiwasakiMenu.window[3]"] = "NiwasakiMenu.NoHPDialog",
                ["NiwasakiMenu.window3_Button"] = "NiwasakiMenu.window[2]",
                ["NiwasakiMenu.window3_Button_Text"] = "NiwasakiMenu.window3_Button",
                ["BillingScriptMain.BillingErrorText"] = "BillingScriptMain.BillingErrorDialogObj",
                ["DebugScriptGPS.PlacesText"] = "DebugScriptGPS.GPSMenuObj",
                ["DebugScript.Pages[0]"] = "DebugScript.DebugMenu",
                ["DebugScript.Pages[1]"] = "DebugScript.DebugMenu",
                ["DebugScript.Pages[2]"] = "DebugScript.DebugMenu",
                ["NiwasakiScreenShot/Image_window[0]"] = "NiwasakiMenu.SSMenuObj",
                ["NiwasakiScreenShot/Image_window[1]"] = "NiwasakiMenu.SSMenuObj",
                ["NiwasakiScreenShot/Image_window[2]"] = "NiwasakiMenu.SSMenuObj",
                ["NiwasakiMain.tutorialObj_RT"] = "NiwasakiMain.tutorialObj",
                ["NiwasakiMain.tutorialImage"] = "NiwasakiMain.tutorialObj_RT",
                ["NiwasakiMain.tutorial_Text"] = "NiwasakiMain.tutorialObj_RT",
                ["Zukan.Pages"] = "Zukan.ListObj", ["Zukan.PagesParentScrollRect"] = "Zukan.ListObj",
                ["Zukan.ZukanDetailScripts"] = "Zukan.DetailObj", ["Zukan.DetailsParentScrollRect"] = "Zukan.DetailObj",
                ["Torophy.PopupTitle"] = "Torophy.PopupObject", ["Torophy.PopupImage"] = "Torophy.PopupObject",
                ["Other_TIPS.TipsTitle"] = "Other_TIPS.TIPS_Obj", ["Other_TIPS.TipsText"] = "Other_TIPS.TIPS_Obj",
                ["Other_TIPS.ArrowsObj"] = "Other_TIPS.TIPS_Obj", ["Other_TIPS.pageObj"] = "Other_TIPS.TIPS_Obj",
                ["Other_TIPS.SlashObj"] = "Other_TIPS.pageObj",
                ["Other_TIPS.PageNumImage1"] = "Other_TIPS.TIPS_Obj", ["Other_TIPS.PageNumImage10"] = "Other_TIPS.TIPS_Obj",
                ["Other_TIPS.PageNumImage100"] = "Other_TIPS.TIPS_Obj", ["Other_TIPS.MaxPageNumImage1"] = "Other_TIPS.TIPS_Obj",
                ["Other_TIPS.MaxPageNumImage10"] = "Other_TIPS.TIPS_Obj", ["Other_TIPS.MaxPageNumImage100"] = "Other_TIPS.TIPS_Obj",
                ["NiwasakiMenu.SSOKButton"] = "NiwasakiMenu.SSMenuObj", ["NiwasakiMenu.SSDeleteButton"] = "NiwasakiMenu.SSMenuObj",
                ["NiwasakiMenu.SSCloseButton"] = "NiwasakiMenu.SSMenuObj", ["NiwasakiMenu.SSSaveButton"] = "NiwasakiMenu.SSMenuObj",
                ["NiwasakiMenu.SaveSSDialogText"] = "NiwasakiMenu.SaveSSDialog",
                ["DebugScript.pageText"] = "DebugScript.DebugMenu", ["DebugScript.SEButtonText"] = "DebugScript.DebugMenu",
                ["DebugScript.BGMButtonText"] = "DebugScript.DebugMenu", ["DebugScript.DebugButtonText"] = "DebugScript.DebugMenu",
                ["DebugScript.SetDateButtonText"] = "DebugScript.DebugMenu", ["DebugScript.SetTimeButtonText"] = "DebugScript.DebugMenu",
                ["DebugScript.PlayEventButtonText"] = "DebugScript.DebugMenu", ["DebugScript.SetWeatherButtonText"] = "DebugScript.DebugMenu",
                ["DebugScript.SetPlaceButtonText"] = "DebugScript.DebugMenu", ["DebugScript.animationspeedText"] = "DebugScript.DebugMenu",
                ["DebugScript.DemoModeButtonText"] = "DebugScript.DebugMenu", ["DebugScript.CenterLineText"] = "DebugScript.DebugMenu",
                ["DebugScript.DoorCntPlus_Text"] = "DebugScript.DebugMenu", ["DebugScript.SPInfButtonText"] = "DebugScript.DebugMenu",
                ["DebugScript.DateImputField"] = "DebugScript.DebugMenu", ["DebugScript.TimeImputField"] = "DebugScript.DebugMenu",
                ["DebugScript.EventIdInputField"] = "DebugScript.DebugMenu", ["DebugScript.WeatherImputField"] = "DebugScript.DebugMenu",
                ["DebugScript.PlaceImputField"] = "DebugScript.DebugMenu",
                ["DebugScript.Date_year"] = "DebugScript.DateImputField", ["DebugScript.Date_month"] = "DebugScript.DateImputField",
                ["DebugScript.Date_day"] = "DebugScript.DateImputField", ["DebugScript.Time_h"] = "DebugScript.TimeImputField",
                ["DebugScript.Time_m"] = "DebugScript.TimeImputField", ["DebugScript.EventId"] = "DebugScript.EventIdInputField",
                ["DebugScript.WeatherText"] = "DebugScript.WeatherImputField", ["DebugScript.PlaceText"] = "DebugScript.PlaceImputField",
                ["AlbumSSMenu.SS_dateText"] = "AlbumSSMenu.AlbumSSMenuObj", ["AlbumSSMenu.SSframeObj"] = "AlbumSSMenu.AlbumSSMenuObj",
                ["AlbumSSMenu.DeleteDialog"] = "AlbumSSMenu.AlbumSSMenuObj", ["AlbumSSMenu.setAlbumDataScript"] = "AlbumSSMenu.SSframeObj",
                ["SNS.setAlbumDataScript"] = "SNS.SSCanvas",
                // The live camera is the camera-mode background.
                ["WebCameraController"] = "NiwasakiBG.BG_Real_Obj",
            },
            Listeners =
            {
                ["Other.BGM"] = "Other.UpdateBGMVolume_AndSave", ["Other.SE"] = "Other.UpdateSEVolume_AndSave",
                ["NiwasakiMenu.window3_Button"] = "NiwasakiMenu.HPHeal",
                ["Zukan_ListContent"] = "Zukan_ListContent.push_thisListContent",
            },
            // Each cell is its own button.
            Buttons = { ["Zukan_ListContent"] = "myButton_Zukan", ["AlbumContent"] = "myButton_Album", ["Zukan_Detail.VoiceButtonObj"] = "myButton_ZukanDetail" },
            Values = { ["myButton_ZukanDetail.type"] = "voiceButton" },
            Shown =
            {
                "NiwasakiMenu.TopObj", "NiwasakiMain.MenuHeaderObj", "NiwasakiMain.MenuButtonObj", "NiwasakiMain.DoorText_obj", "AlbumSSMenu.SSframeObj",
                // Re-skinned by the code (a blank sprite when empty), never shown or hidden.
                "NiwasakiObject.Obj_Engawa", "NiwasakiObject.Obj_Sora", "NiwasakiObject.Obj_Silhouette", "NiwasakiTokusyu.SoraObj", "NiwasakiTokusyu.NiwaObj",
            },
            Parents =
            {
                ["NiwasakiScreenShot.Image_frame_Objs"] = "Image_window",
                ["DebugScript.DebugText_Header"] = "DebugTextPanel",
                ["Zukan_Detail.sakuhinText"] = "sakuhinPanel", ["Zukan_Detail.mituketaText"] = "mituketaPanel",
                ["Zukan_Detail.yokuaeruText"] = "yokuaeruPanel", ["Zukan_Detail.kisetsuText"] = "kisetsuPanel",
            },
        });
    }
}
