using System.Diagnostics;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Runs the start (example/) as a user would, with its own data folder, and prepares saves
/// through the game's own Data.Save.</summary>
static class Player
{
    static readonly string Example = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory,
        "..", "..", "..", "..", "example", "bin", new DirectoryInfo(AppContext.BaseDirectory).Parent.Name, "net10.0", "example.dll"));

    public static int FreePort()
    {
        var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    static readonly Lazy<StandInServer.Server> server = new Lazy<StandInServer.Server>(() => new StandInServer.Server(FreePort()));
    /// <summary>The stand-in server, started once for all tests: pass it as GAME_SERVER.</summary>
    public static Dictionary<string, string> Server(params (string, string)[] more)
    {
        var env = new Dictionary<string, string> { ["GAME_SERVER"] = server.Value.Url };
        foreach (var (k, v) in more) env[k] = v;
        return env;
    }

    public static string NewDataDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "garden-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>Feeds the commands to the console player and returns what it printed.</summary>
    public static string Run(string dataDir, string commands, string args = "", Dictionary<string, string> env = null)
    {
        var psi = new ProcessStartInfo("dotnet", "\"" + Example + "\" " + args)
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
        };
        psi.Environment["GAME_DATA_PATH"] = dataDir;
        psi.Environment.Remove("GAME_SERVER");
        psi.Environment.Remove("GAME_LOCATION");
        if (env != null) foreach (var e in env) psi.Environment[e.Key] = e.Value;
        using var p = Process.Start(psi);
        p.StandardInput.Write(commands.Replace("; ", "\n") + "\nquit\n");
        p.StandardInput.Close();
        Task<string> errors = p.StandardError.ReadToEndAsync();
        string output = p.StandardOutput.ReadToEnd();
        Assert.True(p.WaitForExit(120000), "the player did not end");
        Assert.DoesNotContain("Exception:", output);
        return output + errors.Result;
    }

    /// <summary>A save made by the game's own Data.Save: past the first run unless told otherwise.</summary>
    public static string Save(Action<GameData> change = null, string dataDir = null)
    {
        dataDir ??= NewDataDir();
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataDir);
        typeof(Data).GetField("isLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Data.Load();
        GameControll.gamedata.ChatchCopy_showed = true;
        GameControll.gamedata.tutorial_showed = true;
        change?.Invoke(GameControll.gamedata);
        Data.Save();
        return dataDir;
    }

    /// <summary>A table or file as the updater stores it under UPDATE/: the IV, then the cipher bytes.</summary>
    public static void Update(string dataDir, string name, byte[] content)
    {
        Directory.CreateDirectory(Path.Combine(dataDir, "UPDATE"));
        Data.EncryptAes(content, out string iv, out byte[] dst);
        byte[] ivBytes = System.Text.Encoding.UTF8.GetBytes(iv);
        using var writer = new BinaryWriter(File.Create(Path.Combine(dataDir, "UPDATE", name)));
        writer.Write(ivBytes.Length);
        writer.Write(ivBytes);
        writer.Write(dst.Length);
        writer.Write(dst);
    }

    /// <summary>The save as the game reads it back.</summary>
    public static GameData Load(string dataDir)
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataDir);
        typeof(Data).GetField("isLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Data.Load();
        return GameControll.gamedata;
    }

    /// <summary>The album file as the game reads it back.</summary>
    public static List<AlbumData> Album(string dataDir)
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataDir);
        typeof(Data).GetField("isLoaded_AlbumData", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Data.Load_AlbumData();
        return Data.AlbumDatas;
    }

    /// <summary>Takes two photos through the game, then fills the album to count entries like them.</summary>
    public static void FillAlbum(string dataDir, int count)
    {
        Run(dataDir, "wait 12; swipe 100 600 600 600; wait 1; call NiwasakiScreenShot.push_CameraButton; wait 12; call NiwasakiScreenShot.SaveSSData");
        AlbumData shot = Album(dataDir)[0];
        MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance);
        var more = new List<AlbumData>();
        for (int i = Data.AlbumDatas.Count; i < count; i++)
        {
            var copy = (AlbumData)clone.Invoke(shot, null);
            copy.AlbumName = shot.AlbumName + "_copy" + i;
            copy.datetime = shot.datetime.AddMinutes(i);
            more.Add(copy);
        }
        Data.Add_AlbumDatas(more.ToArray());
    }

    /// <summary>The text after the last "> show..." line the commands printed.</summary>
    public static string LastShow(string output) { return output.Substring(output.LastIndexOf("> show")); }
}
