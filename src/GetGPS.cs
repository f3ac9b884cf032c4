/*
 * Gets the device position on request and then, if that works, the current weather there from
 * OpenWeatherMap. Results go to GameControll, and the weather ids are passed to Weather. The
 * static Created flag keeps a single instance across scene loads. get_GPS starts get_All_cor,
 * which runs get_GPS_cor and then GetWeather in turn. Both steps stop early once
 * GameControll.gamedata.GPSOn turns false, and a location failure or any timeout sets it false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class GetGPS : MonoBehaviour
{
    /// <summary>
    /// Busy flags per step: index 0 for the location step and index 1 for the weather step.
    /// </summary>
    bool[] isGetting = new bool[4];
    public static bool Created = false;

    void Awake()
    {
        // A later instance destroys its own object, so only the first one survives.
        if (Created)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(this);
            Created = true;
        }
    }

	void Start()
	{
        GameControll.resetGPSDatas();
        Data.Load();
	}
    public void get_GPS()
    {
        // A new request starts only when neither step is running. Each step clears its flag on
        // every way out.
        if (!isGetting[0] && !isGetting[1] && !isGetting[2])
        {
            isGetting[0] = true;
            StartCoroutine(get_All_cor());
        }
    }
    IEnumerator get_All_cor()
    {
        yield return get_GPS_cor();
        // Weather is fetched only if isSuccess_GetGPS is true, and get_GPS_cor sets it only on a
        // successful fix and never clears it.
        if (GameControll.isSuccess_GetGPS)
        {
            yield return GetWeather();
        }
    }
    public IEnumerator get_GPS_cor()
    {
        //位置情報取得開始
        Input.location.Start();

        //位置情報取得が許可されていなければ終了
        if (!Input.location.isEnabledByUser)
        {
            isGetting[0] = false;
            GameControll.gamedata.GPSOn = false;
            yield break;
        }
        // Polls once a second for up to 60 s, and clearing GPSOn elsewhere cancels the wait within
        // a second.
        int wait = 60;
        //Service起動中ならwait
        while (Input.location.status == LocationServiceStatus.Initializing && wait > 0 && GameControll.gamedata.GPSOn)
        {
            yield return new WaitForSeconds(1);
            wait--;
        }
        if (!GameControll.gamedata.GPSOn)
        {
            isGetting[0] = false;
            yield break;
        }
        //取得失敗
        if (wait < 1)
        {
            Input.location.Stop();
            isGetting[0] = false;
            GameControll.gamedata.GPSOn = false;
            yield break;
        }
        //GPS status取得エラー
        if (Input.location.status == LocationServiceStatus.Failed)
        {
            Input.location.Stop();
            isGetting[0] = false;
            GameControll.gamedata.GPSOn = false;
            yield break;
        }
        //値をセット
        GameControll.GPS_lat = Input.location.lastData.latitude;
        GameControll.GPS_lon = Input.location.lastData.longitude;
        GameControll.isSuccess_GetGPS = true;
        //位置情報取得停止
        Input.location.Stop();

        isGetting[0] = false;

        yield break;
    }
    public IEnumerator GetWeather()
    {
        isGetting[1] = true;
        // Coordinates are put into the query with a dot as the decimal point, whatever the locale.
        string query = "http://api.openweathermap.org/data/2.5/weather?lat=" + GameControll.GPS_lat.ToString(System.Globalization.CultureInfo.InvariantCulture) + "&lon=" + GameControll.GPS_lon.ToString(System.Globalization.CultureInfo.InvariantCulture);
        string url = query + "&APPID=" + Data.OpenWeatherMap_APPID;
		// Only the query is logged; the APPID is added to url alone.
		if(Data.isDebug)Debug.Log(query);
        WWW www = new WWW(url);
        // Up to 10 one-second polls. A timeout here also turns GPSOn off, not just the weather.
        int wait = 10;
        while (!www.isDone && wait > 0 && GameControll.gamedata.GPSOn)
        {
            yield return new WaitForSeconds(1);
            wait--;
        }
        if (!GameControll.gamedata.GPSOn)
        {
            www.Dispose();
            isGetting[1] = false;
            yield break;
        }
        if (wait < 1)
        {
            www.Dispose();
            isGetting[1] = false;
            GameControll.gamedata.GPSOn = false;
            yield break;
        }

        // エラーがあったら
        if (www.error != null)
        {
			if(Data.isDebug)Debug.Log(www.error);
        }
        // 通信終了
        else if (www.isDone)
        {
            // isDone is already true here, since the other two ways out of the loop returned
            // above. The success flag is set before the response is parsed.
            GameControll.isSuccess_GetWeather = true;

            JsonData json = JsonMapper.ToObject(www.text);
            // Each entry of the "weather" array gives one id, parsed from its string form, so two
            // entries give a two-element array in response order.
            var i_max = json["weather"].Count;
            List<int> weatherIDs = new List<int>();
            for (int i = 0; i < i_max; i++)
            {
                weatherIDs.Add(Data.myParseInt(json["weather"][i]["id"].ToString()));
				if(Data.isDebug)Debug.Log("weather:" + weatherIDs[i]);
            }
            Weather.setWeatherStatus(weatherIDs.ToArray());

			if(Data.isDebug)Debug.Log(www.text);
        }

        www.Dispose();
        isGetting[1] = false;
    }
}
