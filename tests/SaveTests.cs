using System.Reflection;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void SaveWritesEncryptedFileThatLoadReadsBack()
    {
        string dir = Path.Combine(Path.GetTempPath(), "garden-save-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
        Data.Load();
        GameControll.gamedata.AppliStartCnt = 7;
        GameControll.gamedata.SPType = Data.SPType.min15;
        GameControll.gamedata.ZukanShowCnt["z001"] = 3;
        Data.Save();

        string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
        Assert.NotEmpty(files);
        Assert.DoesNotContain(files, f => File.ReadAllText(f).Contains("AppliStartCnt"));

        GameControll.gamedata = new GameData();
        typeof(Data).GetField("isLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Data.Load();
        Assert.Equal(7, GameControll.gamedata.AppliStartCnt);
        Assert.Equal(Data.SPType.min15, GameControll.gamedata.SPType);
        Assert.Equal(3, GameControll.gamedata.ZukanShowCnt["z001"]);
    }
}
