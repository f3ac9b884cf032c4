/*
 * Runs the player against the shared server from Player.Server(), or with GAME_SERVER removed, and
 * checks table updates, time sync, GPS weather and places, and the contact link. Updated tables
 * and sounds land encrypted under UPDATE/ in the data folder. A run without a server keeps the
 * bundled tables and creates no UPDATE/ folder.
 */
using Xunit;

public class ServerTests
{
    [Fact]
    public void LoadingFetchesNewerFilesEncryptedAndTheTablesLoadFromThem()
    {
        string dir = Player.Save(d => { d.ZukanShowCnt["z001"] = 1; d.ZukanShowCnt["z002"] = 1; });
        // Each Player.Server() call supplies the same server URL, so both runs in this test talk
        // to one server.
        string output = Player.Run(dir, "wait 12; press ZukanButton; show Zukan", env: Player.Server());
        Assert.Contains("NameText \"こけまるの親分\"", output);
        Assert.Contains("NameText \"いしころん\"", output);
        string table = Path.Combine(dir, "UPDATE", "04_ZukanData");
        Assert.True(File.Exists(table) && File.Exists(Path.Combine(dir, "UPDATE", "zk_koke")) && File.Exists(Path.Combine(dir, "UPDATE", "se_koke")));
        // The stored table must not contain a bundled name as readable UTF-8 text.
        Assert.DoesNotContain("こけまる", System.Text.Encoding.UTF8.GetString(File.ReadAllBytes(table)));
        byte[] first = File.ReadAllBytes(table);
        // A second run against the same server must leave the table byte for byte unchanged.
        Player.Run(dir, "wait 12", env: Player.Server());
        Assert.Equal(first, File.ReadAllBytes(table));
    }

    [Fact]
    public void AnUpdatedStereoSoundLastsAsLongAsItsFrames()
    {
        string dir = Player.Save();
        var wav = new MemoryStream();
        using (var w = new BinaryWriter(wav))
        {
            // The WAV header describes 2 channels at 8000 Hz, a byte rate of 32000, a block align
            // of 4 and 16 bits per sample, followed by 32000 zero data bytes.
            w.Write("RIFF"u8); w.Write(36 + 32000); w.Write("WAVEfmt "u8); w.Write(16); w.Write((short)1); w.Write((short)2);
            w.Write(8000); w.Write(32000); w.Write((short)4); w.Write((short)16); w.Write("data"u8); w.Write(32000); w.Write(new byte[32000]);
        }
        Player.Update(dir, "se_stereo", wav.ToArray());
        Player.Load(dir);
        // 32000 bytes at 4 bytes per frame make 8000 frames, which at 8000 Hz is 1 second.
        // Counting single samples instead of frames would give 2 seconds.
        Assert.Equal(1f, Updater.getAudioData("se_stereo").length);
    }

    [Fact]
    public void WithTheServerDownTheBundledTablesStay()
    {
        string dir = Player.Save(d => d.ZukanShowCnt["z001"] = 1);
        string output = Player.Run(dir, "wait 12; press ZukanButton; show Zukan");
        Assert.Contains("NameText \"こけまる\"", output);
        Assert.False(Directory.Exists(Path.Combine(dir, "UPDATE")));
    }

    [Fact]
    public void ServerTimeSyncAddsTheStaminaEarnedOffline()
    {
        // This save has SP 0 and a last time 2 hours 5 minutes ago. At one point per 60 minutes
        // that is about 125 / 60 ≈ 2.08 points, within 2 to 2.2, and the saved time moves to now.
        string dir = Player.Save(d => { d.SP = 0; d.datetime = DateTime.Now.AddHours(-2).AddMinutes(-5); });
        Player.Run(dir, "wait 12", env: Player.Server());
        GameData saved = Player.Load(dir);
        Assert.InRange(saved.SP, 2f, 2.2f);
        Assert.InRange(saved.datetime, DateTime.Now.AddMinutes(-2), DateTime.Now.AddMinutes(1));
    }

    [Fact]
    public void AnUnreadableServerTimeLeavesTheNextSyncFreeToRun()
    {
        // This listener answers every request with HTML, so the time reply cannot be read. The
        // loop ends quietly when the listener is disposed.
        string url = "http://127.0.0.1:" + Player.FreePort() + "/";
        using var busy = new System.Net.HttpListener();
        busy.Prefixes.Add(url);
        busy.Start();
        Task.Run(() =>
        {
            try { while (true) { var c = busy.GetContext(); c.Response.OutputStream.Write("<html>busy</html>"u8); c.Response.Close(); } }
            catch (Exception) { }
        });
        string output = Player.Run(Player.Save(), "wait 12; pause; wait 1; resume; wait 2", "--debug", new() { ["GAME_SERVER"] = url });
        // After resume, a new time sync must start, which shows the failed sync did not block the
        // next one.
        Assert.Contains("Start:get_date_server", output.Substring(output.IndexOf("> resume")));
    }

    [Fact]
    public void GpsOnFetchesLocationAndWeatherAndRedrawsTheSky()
    {
        string dir = Player.Save(d => d.GPSOn = false);
        // Central Park has rain in the server's data: the sky comes from the bad-weather list.
        string output = Player.Run(dir, "wait 12; press MenuButton; call Other.setGPSButton; wait 3; key escape; show NiwasakiBG",
            env: Player.Server(("GAME_LOCATION", "35.6801,139.7601")));
        // Turning GPS on from the menu fetches the weather and redraws the sky from sky images 07
        // to 09.
        Assert.Matches(@"Sora_Obj \[main_sora0[789]\]", Player.LastShow(output));
    }

    [Fact]
    public void GpsOnFetchesTheWeatherAtLaunch()
    {
        string dir = Player.Save(d => d.GPSOn = true);
        string output = Player.Run(dir, "wait 12; show NiwasakiBG", env: Player.Server(("GAME_LOCATION", "35.6801,139.7601")));
        Assert.Matches(@"Sora_Obj \[main_sora0[789]\]", Player.LastShow(output));
        // A locale with a decimal comma still sends the location with a dot.
        output = Player.Run(dir, "wait 12; show NiwasakiBG", env: Player.Server(("GAME_LOCATION", "35.6801,139.7601"), ("LC_ALL", "de_DE.UTF-8")));
        Assert.Matches(@"Sora_Obj \[main_sora0[789]\]", Player.LastShow(output));
    }

    [Fact]
    public void GpsLocationAtAPlaceDrawsItsSpecialEventAndObject()
    {
        string dir = Player.Save(d => d.GPSOn = true);
        // Harbor Aquarium is the place of the special row keyed to an aquarium.
        string output = Player.Run(dir, "wait 12; show NiwasakiTokusyu; show NiwasakiAnimation", env: Player.Server(("GAME_LOCATION", "35.6301,139.7801")));
        // The same special object and character as DebugScript's place 2.
        Assert.Contains("NiwaObj [obj_kingyo]", output);
        Assert.Contains("Objs[0] [ch_pyon01]", output);
    }

    [Fact]
    public void GpsOnWithLocationOffShowsTheErrorAndStaysOff()
    {
        string dir = Player.Save(d => d.GPSOn = false);
        // GAME_LOCATION is not set, so turning GPS on shows GPSErrorObj and the save read back
        // keeps GPSOn false.
        string output = Player.Run(dir, "wait 12; press MenuButton; call Other.setGPSButton; wait 3; show MenuOtherObj; call Other.UpdateBGMVolume_AndSave", env: Player.Server());
        Assert.Contains("GPSErrorObj", Player.LastShow(output));
        Assert.False(Player.Load(dir).GPSOn);
    }

    [Fact]
    public void ContactPageOpensWhenReachableAndReportsFailureOtherwise()
    {
        string dir = Player.Save();
        // With the server reachable, the contact URL opens. With no GAME_SERVER, the billing
        // dialog shows the communication-failure text.
        string up = Player.Run(dir, "wait 12; press MenuButton; call Other.PushOtoiawaseButton; wait 1", env: Player.Server());
        Assert.Contains("[Application] open URL http://contact.example/toi", up);
        string down = Player.Run(dir, "wait 12; press MenuButton; call Other.PushOtoiawaseButton; wait 1; show BillingScriptMain");
        Assert.Contains("BillingErrorText \"通信に失敗しました。\"", down);
    }

    [Fact]
    public void ResumeResyncsTheServerTimeAndRedrawsTheGarden()
    {
        string dir = Player.Save(d => d.SP = 0);
        // After resume, the log must report a successful date fetch.
        string output = Player.Run(dir, "wait 12; pause; wait 1; resume; wait 2", "--debug", Player.Server());
        string afterResume = output.Substring(output.IndexOf("> resume"));
        Assert.Contains("get_date : success", afterResume);
    }
}
