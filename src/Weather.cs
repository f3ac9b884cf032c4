/*
 * Chooses the weather state for the game. With no live data, getWeather_caseNoData picks a state
 * at random for the month, weighting the eight states with a per-month table from
 * Data.get_Weather_caseNodata, or with the built-in table here row by row. With weather condition
 * IDs, setWeatherStatus maps the first recognized ID onto a state and stores it in
 * GameControll.weatherstatus. check_isGoodWeather sorts states into good and bad.
 */
using UnityEngine;

public class Weather
{
    public enum Status
    {
        clear_sky = 0,
        few_clouds,
        scattered_clouds,
        broken_clouds,
        shower_rain,
        rain,
        thunderstorm,
        snow
    }

    /// <summary>
    /// Fallback weights: one row per month, January first, and one column per Status value in
    /// declaration order. A row is used only when the matching row from Data is null or has fewer
    /// than 8 entries.
    /// </summary>
    private static int[][] Weather_caseNodata = new int[][]
    {
        new int[] {    100,      70,               40,             40,            30,   20,    5,    50 },
		new int[] {    100,      70,               40,             40,            30,   20,    5,    50 },
		new int[] {    120,      90,               40,             40,            30,   30,   10,     5 },
		new int[] {    120,      90,               40,             40,            30,   30,   10,     0 },
		new int[] {    120,      90,               40,             40,            30,   30,   10,     0 },
		new int[] {    100,     110,               90,             90,            80,   60,   30,     0 },
		new int[] {    120,      90,               40,             40,            30,   30,   10,     0 },
		new int[] {    120,      90,               40,             40,            30,   30,   10,     0 },
		new int[] {    120,      90,               40,             40,            30,   30,   10,     0 },
		new int[] {    120,      90,               40,             40,            30,   30,   10,     0 },
		new int[] {    120,      90,               40,             40,            30,   30,   10,     5 },
		new int[] {    100,      70,               40,             40,            30,   20,    5,    50 }
    };

    /// <summary>
    /// オフライン時の天気を決定する
    /// </summary>
    public static Status getWeather_caseNoData(System.DateTime datetime)
	{
        int[][] dividedList = Data.get_Weather_caseNodata();
        int[] dividedList_inMonth;

        // Months above 12 use the December row, and months of 0 or less use the January row. Each
        // branch then replaces a null or short row with the built-in one.
        if(datetime.Month > 12)
        {
            //日付データを取得できなかったときの例外処理
            dividedList_inMonth = dividedList[11];
            if (dividedList_inMonth == null || dividedList_inMonth.Length < 8)
            {
                dividedList_inMonth = Weather_caseNodata[11];
            }
        }
        else if(datetime.Month <= 0)
        {
            //日付データを取得できなかったときの例外処理
            dividedList_inMonth = dividedList[0];
            if (dividedList_inMonth == null || dividedList_inMonth.Length < 8)
            {
                dividedList_inMonth = Weather_caseNodata[0];
            }
        }
        else
        {
            //日付データを取得できなかったときの例外処理
            dividedList_inMonth = dividedList[datetime.Month - 1];
            if (dividedList_inMonth == null || dividedList_inMonth.Length < 8)
            {
                dividedList_inMonth = Weather_caseNodata[datetime.Month - 1];
            }
        }
 
        //TotalValueの算出
        int totalValue = 0;
        // Weights are summed over the whole row, so a row from Data with more than 8 entries also
        // draws its extra columns; those draws fall to the default case below.
        for(int i = 0; i < dividedList_inMonth.Length; i++)
        {
            totalValue += dividedList_inMonth[i];
        }
        int lotteryValue = 0;

        //予期せぬエラー対策
        if(totalValue > 0)
        {
            // Random.Range with ints excludes the maximum, so the draw runs from 0 to totalValue -
            // 1. An all-zero row skips the draw and keeps 0.
            lotteryValue = Random.Range(0, totalValue);
        }

        //判定
        int num = 0;
        // Walks the weights, subtracting each one until the draw falls inside a weight. With the
        // January fallback row, total 355, a draw of 180 passes 100 and 70, leaving 10, which is
        // below 40, so num is 2, scattered_clouds.
        for (num = 0; num < dividedList_inMonth.Length; num++)
        {
            if (lotteryValue < dividedList_inMonth[num])
            {
                break;
            }
            else
            {
                lotteryValue -= dividedList_inMonth[num];
            }
        }
        switch(num)
        {
            case 0:
                return Status.clear_sky;

            case 1:
                return Status.few_clouds;

            case 2:
                return Status.scattered_clouds;

            case 3:
                return Status.broken_clouds;

            case 4:
                return Status.shower_rain;

            case 5:
                return Status.rain;

            case 6:
                return Status.thunderstorm;

            case 7:
                return Status.snow;

            // Reached when the walk runs off the end, as with an all-zero row or a draw landing in
            // a column past the eighth.
            default:
                return Status.clear_sky;
        }
        
	}

    /// <summary>
    /// Scans IDs in array order and takes the first one inside a handled range: 2xx thunderstorm,
    /// 500-519 rain, 520-599 shower rain, 6xx snow, 800 clear sky, 801 few clouds, 802 scattered
    /// clouds and 803-899 broken clouds. Other IDs, such as 3xx or 7xx, are skipped, so [701, 501]
    /// gives rain. A null or empty array, or one with no match, gives clear sky.
    /// </summary>
    public static void setWeatherStatus(int[] weatherIDs)
    {
        //天気情報判定
        //case文にして、気象IDの配列内の優先度順に並べられていれば、forで回して最優先の情報を取ってこれる
        //概要　：　http://openweathermap.org/weather-conditions
        //詳細　：　http://bugs.openweathermap.org/projects/api/wiki/Weather_Condition_Codes
        //↑を見てたらなんか上限と下限がめっちゃ混ざっている

        //多分こっちのほうが本家
        //http://openweathermap.org/guide#weatherCode

        if(weatherIDs != null && weatherIDs.Length > 0)
        {
            for(int i = 0; i < weatherIDs.Length; i++)
            {
                if(weatherIDs[i] >= 200 && weatherIDs[i] < 300)
                {
                    GameControll.weatherstatus = Status.thunderstorm;
                    return;
                }
                else if (weatherIDs[i] >= 500 && weatherIDs[i] < 520)
                {
                    GameControll.weatherstatus = Status.rain;
                    return;
                }
                else if(weatherIDs[i] >= 520 && weatherIDs[i] < 600)
                {
                    GameControll.weatherstatus = Status.shower_rain;
                    return;
                }
                else if (weatherIDs[i] >= 600 && weatherIDs[i] < 700)
                {
                    GameControll.weatherstatus = Status.snow;
                    return;
                }
                else if (weatherIDs[i] >= 800 && weatherIDs[i] < 900)
                {
                    if(weatherIDs[i] == 800)
                    {
                        GameControll.weatherstatus = Status.clear_sky;
                        return;
                    }
                    else if(weatherIDs[i] == 801)
                    {
                        GameControll.weatherstatus = Status.few_clouds;
                        return;
                    }
                    else if(weatherIDs[i] == 802)
                    {
                        GameControll.weatherstatus = Status.scattered_clouds;
                        return;
                    }
                    else if(weatherIDs[i] < 900)
                    {
                        GameControll.weatherstatus = Status.broken_clouds;
                        return;
                    }
                }
            }
        }

        //該当なし、またはエラー時
        GameControll.weatherstatus = Status.clear_sky;
    }

    /// <summary>
    /// Clear sky and every cloudy state count as good, and each precipitation or storm state counts
    /// as bad; a value outside the enum also counts as good.
    /// </summary>
    public static bool check_isGoodWeather(Status weatherstatus)
    {
        switch(weatherstatus)
        {
            case Status.clear_sky:
            case Status.few_clouds:
            case Status.scattered_clouds:
            case Status.broken_clouds:
                return true;

            case Status.shower_rain:
            case Status.rain:
            case Status.thunderstorm:
            case Status.snow:
                return false;

            default:
                return true;
        }
    }
}
