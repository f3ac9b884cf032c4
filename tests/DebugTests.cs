/*
 * Drives the debug panel through the console player. Each test starts from a new save, opens the
 * panel with OpenPanel, calls DebugScript methods and types values into its fields. It then reads
 * the screen dump printed after each show command. Every test passes --debug except the second run
 * of the first test, which checks that the panel is absent without it.
 */
using Xunit;

public class DebugTests
{
    /// <summary>
    /// Waits 12 seconds of play, then holds the heal button for 1.5 seconds to open the panel.
    /// Player.Run turns each "; " into a line break, so this prefix and the commands after it
    /// become separate lines.
    /// </summary>
    const string OpenPanel = "wait 12; hold SPHealButton 1.5; ";

    [Fact]
    public void HoldingTheHealButtonOpensThePanelOnlyInTheDebugBuild()
    {
        string dir = Player.Save();
        // Both runs use the same save. With --debug the DebugScript dump includes DebugMenu;
        // without the flag, neither the menu nor its button text appears anywhere in the dump.
        Assert.Contains("DebugMenu", Player.LastShow(Player.Run(dir, OpenPanel + "show DebugScript", "--debug")));
        string plain = Player.LastShow(Player.Run(dir, OpenPanel + "show"));
        Assert.DoesNotContain("DebugMenu", plain);
        Assert.DoesNotContain("DebugButtonText", plain);
    }

    [Fact]
    public void DateTimeWeatherAndEventOverridesRedrawTheGarden()
    {
        string dir = Player.Save();
        // Sets a July day at 17:30, weather 5 and event 003, then closes the panel. The checks
        // accept either the summer background or the default one, sky 08 or 09, and event 003's
        // character in the first slot.
        string output = Player.Run(dir, OpenPanel + "call DebugScript.SetDateButtonPush; type DebugScript.Date_year 2026; type DebugScript.Date_month 7; type DebugScript.Date_day 1; "
            + "call DebugScript.SetTimeButtonPush; type DebugScript.Time_h 17; type DebugScript.Time_m 30; call DebugScript.SetWeatherButtonPush; type DebugScript.WeatherText 5; "
            + "call DebugScript.PlayEventButtonPush; type DebugScript.EventId 003; call DebugScript.CloseDebugMenu; wait 1; show", "--debug");
        string screen = Player.LastShow(output);
        Assert.Matches(@"BG_Obj \[(main_bg_natsu|main_bg01)\]", screen);
        Assert.Matches(@"Sora_Obj \[main_sora0[89]\]", screen);
        Assert.Contains("Objs[0] [ch_zuku01]", screen);
    }

    [Fact]
    public void EventWithAnObjectShowsItOnTheVeranda()
    {
        string dir = Player.Save();
        // Event ev007 puts obj_furin into the Obj_Engawa slot.
        string output = Player.Run(dir, OpenPanel + "call DebugScript.PlayEventButtonPush; type DebugScript.EventId ev007; call DebugScript.CloseDebugMenu; wait 1; show NiwasakiObject", "--debug");
        Assert.Contains("Obj_Engawa [obj_furin]", Player.LastShow(output));
    }

    [Fact]
    public void PlaceOverrideDrawsThatPlacesSpecialEventAndObject()
    {
        string dir = Player.Save();
        // Place 2 draws that place's special object and animation. ServerTests expects the same
        // pair at the aquarium location.
        string output = Player.Run(dir, OpenPanel + "call DebugScript.SetPlaceButtonPush; type DebugScript.PlaceText 2; call DebugScript.CloseDebugMenu; wait 1; "
            + "show NiwasakiTokusyu; show NiwasakiAnimation", "--debug");
        Assert.Contains("NiwaObj [obj_kingyo]", output);
        Assert.Contains("Objs[0] [ch_pyon01]", output);
    }

    [Fact]
    public void DemoModePlaysTheDemoEventsInTurn()
    {
        string dir = Player.Save();
        string output = Player.Run(dir, OpenPanel + "call DebugScript.DemoModeButtonPush; call DebugScript.CloseDebugMenu; wait 1; show NiwasakiAnimation; "
            + "call DebugScript.OpenDebugMenu; call DebugScript.DemoNumPlus; call DebugScript.CloseDebugMenu; wait 1; show NiwasakiAnimation", "--debug");
        // The output is split on the echoed show command, so shows[1] holds the first demo event
        // and shows[2] the event after DemoNumPlus.
        string[] shows = output.Split("> show NiwasakiAnimation");
        Assert.Contains("Objs[0] [ch_ishi01]", shows[1]);
        Assert.Contains("Objs[0] [ch_pyon01]", shows[2]);
    }

    [Fact]
    public void InfiniteSPAllEntriesFoundAndDoorCountPlusAreSaved()
    {
        // With SP at 0 a swipe would normally be refused, but infinite SP lets it open the doors
        // while the gauge stays at hp_frame04. OpenDoorCntPlus 10 plus the swipe must leave at
        // least 10 openings in the save.
        string dir = Player.Save(d => d.SP = 0);
        string output = Player.Run(dir, OpenPanel + "call DebugScript.SPInfButtonPush; call DebugScript.Zukan_AllGet; call DebugScript.OpenDoorCntPlus 10; "
            + "call DebugScript.CloseDebugMenu; wait 1; swipe 100 600 600 600; wait 1; show Header", "--debug");
        Assert.Contains("SPGuage [hp_frame04]", Player.LastShow(output));
        GameData saved = Player.Load(dir);
        Assert.True(saved.OpenDoorCnt >= 10);
        // Every row of the encyclopedia table must have a show count above zero in the save read
        // back.
        Assert.All(Data.getZukanData_All(), z => Assert.True(saved.ZukanShowCnt[z.id] > 0));
    }

    [Fact]
    public void GpsPlaceListShowsThePlacesNearTheDevice()
    {
        string dir = Player.Save();
        // GAME_LOCATION is given as latitude,longitude. The place list for that point must include
        // Central Park with its ID and leave out Mountain Trail.
        string output = Player.Run(dir, OpenPanel + "call DebugScript.openDebugGPS; call DebugScriptGPS.getPlaces_gp; wait 0.1; show DebugScriptGPS", "--debug",
            new() { ["GAME_LOCATION"] = "35.6801,139.7601" });
        string places = Player.LastShow(output);
        Assert.Contains("Central Park(ID:", places);
        Assert.DoesNotContain("Mountain Trail", places);
    }
}
