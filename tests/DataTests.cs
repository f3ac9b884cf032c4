/*
 * Checks the static Data tables and lookups inside the test process, without starting the player.
 * The first two tests load tables from a data folder and then call Data.LoadAllData(true). The
 * second test first writes encrypted overrides for two tables under UPDATE/ with Player.Update,
 * and Player.Load must come after those writes so the reload reads them. The last test resolves
 * sprites by name and checks the blank fallback.
 */
using UnityEngine;
using Xunit;

public class DataTests
{
    [Fact]
    public void EveryTableLoadsThroughDataGetters()
    {
        // Player.Load points GAME_DATA_PATH at a new empty folder and clears Data's isLoaded flag,
        // so the tables load from a folder with no UPDATE/ overrides.
        Player.Load(Player.NewDataDir());
        Data.LoadAllData(true);
        Assert.NotNull(Data.getEventData_byid("ev100"));
        Assert.NotNull(Data.getEventData_byid("ev171"));
        Assert.True(Data.getZukanDatas_bygenre(1).Length > 4);
        Assert.NotEmpty(Data.getZukanDatas_bygenre(2));
        Assert.NotEmpty(Data.getZukanDatas_bygenre(3));
        // Levels 0, 1, 2 and 100 are tried at half past every hour. The returned row must report
        // the level that was asked for, and the first item of each event pair must be an id that
        // getEventData_byid finds.
        foreach (int lv in new[] { 0, 1, 2, 100 })
            for (int h = 0; h < 24; h++)
            {
                OpenListData open = Data.getOpenListData_bydatetime(new System.DateTime(2026, 5, 1, h, 30, 0), lv);
                Assert.Equal(lv, open.LV);
                foreach (string[] ev in open.eventIDs) Assert.NotNull(Data.getEventData_byid(ev[0]));
            }
        for (int h = 0; h < 24; h++)
        {
            Assert.NotEmpty(Data.get_BGNameList_GoodWeather_byHour(h));
            Assert.NotEmpty(Data.get_BGNameList_BadWeather_byHour(h));
        }
        // These fixed counts follow the table sizes: 5 trophies, 12 mountain settings, 2 news rows
        // and 2 special open-list rows. Any change to those tables must change these numbers too.
        Assert.Equal(5, Data.getTorophyData_All().Length);
        Assert.Equal(12, Data.get_BGSettingData_BGYama_All().Length);
        Assert.All(Data.get_Weather_caseNodata(), Assert.NotNull);
        Assert.NotNull(Data.getTipsData_byId("ht001"));
        Assert.Equal(2, Data.getNewsData_All().Length);
        Assert.Equal(2, Data.getOpenListTokusyuData_All().Length);
    }

    [Fact]
    public void RowsEndingBeforeTheirLastPairStillLoad()
    {
        string dir = Player.Save();
        // The event row fills unused pair slots with "-" and stops short of its last pair. The
        // test expects c020 as the first CB animation, so dash pairs are skipped and the short row
        // still loads.
        Player.Update(dir, "01_EventData", System.Text.Encoding.UTF8.GetBytes(
            "ev900,1,4,-150,-200,1,0,0,-220,1,0.3,150,-200,1,0.6,-,-,-,c010,1,-,-,-,-,-,-,-,-,c020,1,-,-,-,-"));
        // This open-list row covers the whole day with ev900 as its only event, so the 9:00 lookup
        // below must pick it.
        Player.Update(dir, "02_OpenData_Base", System.Text.Encoding.UTF8.GetBytes("0:00,23:59,0,ev900,1,-,-,-,-,-,-,-"));
        Player.Load(dir);
        Data.LoadAllData(true);
        Assert.Equal("c020", Data.getEventData_byid("ev900").CB_animations[0][0]);
        Assert.Equal("ev900", Data.getOpenListData_bydatetime(new System.DateTime(2026, 5, 1, 9, 0, 0)).eventIDs[0][0]);
    }

    [Fact]
    public void SpriteWithNoFileFallsBackToBlank()
    {
        // A known name returns that sprite. An unknown name returns the sprite named "blank"
        // rather than null. The two-argument form looks the name up under the given folder prefix.
        Assert.Equal("ch_koke01", Data.getSprite_bypath("ch_koke01").name);
        Assert.Equal("blank", Data.getSprite_bypath("no_such_sprite").name);
        Assert.Equal("hp_frame01", Data.getSprite_bypath("UI/", "hp_frame01").name);
        Assert.Null(Resources.Load("CSV/no_such_table"));
    }
}
