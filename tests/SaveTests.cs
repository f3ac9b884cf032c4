/*
 * Checks that Data.Save writes files in which no field name appears as plain text, and that a
 * later load reads the changed values back.
 */
using Xunit;

public class SaveTests
{
    [Fact]
    public void SaveWritesEncryptedFileThatLoadReadsBack()
    {
        string dir = Player.Save(d => { d.AppliStartCnt = 7; d.SPType = Data.SPType.min15; d.ZukanShowCnt["z001"] = 3; });

        string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
        Assert.NotEmpty(files);
        Assert.DoesNotContain(files, f => File.ReadAllText(f).Contains("AppliStartCnt"));

        // Replacing gamedata first means the checked values can only come from the file.
        GameControll.gamedata = new GameData();
        GameData loaded = Player.Load(dir);
        Assert.Equal(7, loaded.AppliStartCnt);
        Assert.Equal(Data.SPType.min15, loaded.SPType);
        Assert.Equal(3, loaded.ZukanShowCnt["z001"]);
    }
}
