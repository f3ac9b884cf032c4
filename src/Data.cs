/*
 * Loads the game's comma-separated tables (events, animations, open lists, encyclopedia entries,
 * tips, trophies, weather odds, object positions, backgrounds, news) into lazily filled static
 * arrays, and saves and loads the player's game data and album. Each table takes the same path:
 * getData_byfname returns rows from Updater text or a Resources CSV, each row is split on commas
 * and its "-" cells are normalised, a data_to_* converter builds an object, a check_* predicate
 * accepts or rejects it, and rejected row numbers are logged only in debug. Query methods reach
 * each array through its getter, so the first query loads the table; LoadAllData loads most tables
 * at once, optionally clearing them first, and then adds new table ids to the save. Save and album
 * data are mapped to JSON with LitJson, AES-encrypted with a fresh random IV per write, and
 * written through a temporary file. Nearby places, the app and SDK versions and the notification
 * setting come from Android Java calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;

using System.IO;
using System.Security.Cryptography;

using LitJson;

/// <summary>
/// Every member is static, so each table cache, the album list and the place list are process-wide
/// shared state. A loaded table stays in memory for the rest of the process unless
/// LoadAllData(true) clears its field.
/// </summary>
public class Data {
    public enum ApkType {gp, ausp, sugotoku, ios};
    /// <summary>
    /// Within this class only CheckTokusyu_server reads the build type. With sugotoku, every
    /// special open-list entry whose server column is "1" is rejected.
    /// </summary>
    public static ApkType apkType = ApkType.gp;
    //ausp = Androidメインアプリ=au one market用のApkタイプ
    //sugotoku = マジキュー素ゴトゥク用
    //gp =  Google Play用Apkタイプ
    //ios = iOSのApkタイプ

    public const float Min_deltaTime = 0.1f;
    public const string OpenWeatherMap_APPID = "YOUR_OPENWEATHERMAP_APPID";

    private static string version = "1.0.0g";
    private static string versionDate = "20161101"; //最終更新日

    /// <summary>
    /// Every table loader collects the row numbers its converter rejected and prints them through
    /// Debug.Log only while this is true. While it is false, bad rows are dropped without any
    /// message.
    /// </summary>
    public static bool isDebug = false;

    public readonly static string SAVESS_PLUGIN_CLASS_PATH = "priritec.zaltatec.niwasaki.PluginConnector";
    /// <summary>
    /// Combined with ".myUnityPlayerNativeActivity" to name the Java class whose static methods
    /// supply nearby places and the notification option, and start the GCM check.
    /// </summary>
    public const string AndroidNativePackage = "com.unity3d.player";

    //アップデートサーバーのurl
    public const string url_release_gp = "https://updates.example/apk_files/niwasaki_gp";
    public const string url_release_ausp = "https://updates.example/apk_files/niwasaki";
    public const string url_release_sugo = "https://updates.example/apk_files/niwasaki"; //素ゴトゥク
    public const string url_release_ios = "https://updates.example/apk_files/niwasaki_ios";


    public const string url_debug = "http://test-server.example/niwasaki_test";
    public const string fName_updatelist = "UpdateFileList.csv";
    //CSVファイルのフォルダパス
    private const string dirCSV = "CSV/";

    //アップデート時に差し替え拡張子png以外は　差し替え対象外です　
    //ファイル名増やさない場合はIMAGE/ のまま
    public const string dirScreenShot = "IMAGE/";
    //スクリーンショットの画像フォルダパス
    public const string dirSNSImage = "TMP_IMAGE/";

    /// <summary>
    /// 60 × 60 × 24 × 31 = 2,678,400 seconds, that is 31 days. The product is computed in int and
    /// then cast to double.
    /// </summary>
    public static double item_time = (double)(60 * 60 * 24 * 31);
    /// <summary>
    /// 30 × 60 = 1,800 seconds, i.e. 30 minutes, stored as a double.
    /// </summary>
    public static double rewardInterval_setting = 30 * 60;

    public static int DefaultPrice_SPmax = 120;
    public static int DefaultPrice_min30 = 120;
    public static int DefaultPrice_min15 = 360;
    public static int DefaultPrice_min1 = 600;

    /// <summary>
    /// Built once from Application.streamingAssetsPath when the class is initialised. It ends with
    /// a slash, so callers append a file name directly.
    /// </summary>
    public static string path_Html = Application.streamingAssetsPath + "/Html/";
    public static string path_Stamp = Application.streamingAssetsPath + "/Stamp/";


    /// <summary>
    /// getData_byfname joins the lines of a CSV asset with this marker and then splits on it again.
    /// A source line that itself contained the marker would be cut into two rows at that point.
    /// </summary>
    private const string str_return = "$line$"; // csvファイルの改行マークを置き換える文字列
    /// <summary>
    /// Most loaders turn a cell equal to this into an empty string. The special open-list loader
    /// instead turns it, and empty cells too, into "0".
    /// </summary>
    private const string NULL_STRING = "-"; //nullのときに代用する文字列

    /// <summary>
    /// Fallback sprite and texture name for the Resources loaders below. It is also the single
    /// frame name given to an animation row that has no complete frame pair.
    /// </summary>
    public const string NoSpriteName = "blank";
    public const string WarpSpriteName = "warp";

    #region Open各リスト変換用のファイル名(const)
    //オープンリスト_特殊＋オープンリスト

    private const string FNAME_OPENLIST_TOKUSYU = "03_OpenData_Tokusyu";
    //オープンリスト_特殊＋オープンリスト～～～～にしちゃうと変更した時めんどいので略
    //オープンリスト～～～～の～～の部分を削った名称にしました


    private const string FNAME_OPENLIST_BASE = "02_OpenData_Base";
    //02_OpenData_Baseのファイルを開く
    private const string FNAME_EVENTLIST = "01_EventData";
    //CSVに変更したファイルの名前
    //フォルダは /ReourcesのCSVフォルダ
    //アップデート差し替え場所は　Assets/StreamingAssets/Updates/

    private const string FNAME_ANIMATIONLIST = "00_CharacterData";
    //CSVに変更したファイルの名前
    //図鑑データのCSVファイル名は04_ZukanData みたいにしてください
    //アップデート差し替え場所は　Assets/StreamingAssets/Updates/
    private const string FNAME_ZUKANDATALIST = "04_ZukanData";
    //豆知識のCSVファイル名
    //アップデート差し替え場所は　Assets/StreamingAssets/Updates/
    private const string FNAME_TIPS = "06_TIPS";
    //トロフィーのCSVファイル名
    //アップデート差し替え場所は　Assets/StreamingAssets/Updates/
    private const string FNAME_TOROPHY = "07_Torophy";

    //ランダム天気のCSVファイル名
    //アップデート差し替え場所は　Assets/StreamingAssets/Updates/
    private const string FNAME_RANDOM_WEATHER = "08_RandomWeather";

    //イメージオブジェクトポジションのCSVファイル名
    //アップデート差し替え場所は　Assets/StreamingAssets/Updates/
    private const string FNAME_OBJECT_POS = "09_ObjectPos";


    //背景設定のCSVファイル名
    //アップデート差し替え場所は　Assets/StreamingAssets/Updates/
    private const string FNAME_BG_SETTING = "10_BGSetting";
    //アップデート差し替え場所は　Assets/StreamingAssets/Updates/
    private const string FNAME_BG_SETTING_BGYAMA = "11_BGSetting_BGyama";
    //ニュースのCSVファイル名
    //アップデート差し替え場所は　Assets/StreamingAssets/Updates/
    private const string FNAME_NEWS = "12_News";

    /// <summary>
    /// An animation frame pair whose first element equals this is a jump. Its second element is the
    /// id of the animation to continue with, which the getJumpAnimationData methods follow.
    /// </summary>
    public const string COMMAND_JUMP = "jump";
    #endregion

    


    /// <summary>
    /// Set to true at the start of Load_AlbumData, before the file is checked. A missing file
    /// therefore still counts as loaded, and AlbumDatas keeps its empty initial list.
    /// </summary>
    private static bool isLoaded_AlbumData = false;
    /// <summary>
    /// Live album list. The getters hand out this same list, and Add_AlbumDatas and
    /// DeleteAlbumData_byAlbumName change it in place before writing it with Save_AlbumData.
    /// </summary>
    public static List<AlbumData> AlbumDatas = new List<AlbumData>() ;


    /// <summary>
    /// AlbumDataの保存上限数
    /// </summary>
    public static int AlbumData_Max = 396;

    /// <summary>
    /// SSの枚数を保存できる
    /// </summary>
    public static int SScnt_Max = 3;

    /// <summary>
    /// SNS機能＝AlbumData機能
    /// アルバム保存名
    /// </summary>
    private static string AlbumData_fName = "AlbumData";





    /// <summary>
    /// その場にいる確率の判定に使う値
    /// </summary>
    private static float Likelihood = 0.15f; // その場にいる確率

    /// <summary>
    /// Starts as an empty array, not null. getNearPlaces_All(false) returns it unchanged,
    /// getNearPlaces_All(true) replaces it from the plugin, and isNearPlace reads it without
    /// refreshing.
    /// </summary>
    public static Place[] NearPlaces_All = new Place[0];


    /// <summary>
    /// JSONで保存するときのフォルダ名
    /// </summary>
    private static string storage_name = "SAVE";
    /// <summary>
    /// JSONで保存するときのファイル名
    /// </summary>
    private static string savedata_name = "SaveData.bin";


    /// <summary>
    /// Load sets this before reading anything, so it runs once per process. Save calls Load first
    /// while this is false, which replaces GameControll.gamedata with defaults or the stored file
    /// before anything is written.
    /// </summary>
    private static bool isLoaded = false;
    /// <summary>
    /// ゲーム上で使っているGameDataのパスワード
    /// </summary>
    private static readonly string EncryptKey = "PLACEHOLDER_ENCRYPT_KEY_32_BYTES";
    /// <summary>
    /// ゲームデータのパスワード文字数
    /// </summary>
    private static readonly int EncryptPasswordCount = 16;
    /// <summary>
    /// 暗号化したゲームデータはこの配列内の文字列で出来ています
    /// </summary>
    private static readonly string PasswordChars = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
    /// <summary>
    /// ゲームデータの暗号文字の数
    /// </summary>
    private static readonly int PasswordCharsLength = PasswordChars.Length;
    /// <summary>
    /// settingJson registers the LitJson converters only while this is false. Save, Load, the album
    /// code and the place code all call it, but the converters are registered once.
    /// </summary>
    private static bool isJsonSetting = false;

    /// <summary>
    /// 場所のタイプ用の配列
    /// 値が対応したタイプが呼び出される
    /// </summary>
    /// <value>The type of the place.</value>
    public static int[] placeType = new int[] { 0, 8, 10, 26, 86, 92 };
    /// <summary>
    /// Zero means the SDK level has not been read yet. GetAndroidVersion fills it on the first call
    /// and returns the cached value afterwards.
    /// </summary>
    private static int AndroidVer = 0;
    /// <summary>
    /// バージョン日付を返す
    /// </summary>
    /// <returns>The version date.</returns>
    public static string getVersionDate()
    {
        return versionDate;
    }

    /// <summary>
    /// Returns the raw rows of a table. Text from Updater.getScriptData wins when it is not null;
    /// otherwise the TextAsset at Resources "CSV/"+fname is read. The result is null when neither
    /// exists. The table getters then leave their cache null, so the next call tries the sources
    /// again.
    /// </summary>
    private static string[] getData_byfname(string fname)
    {
        string[] strs = Updater.getScriptData(fname);
        if (strs != null) { return strs; }
        TextAsset txtasset = Resources.Load(dirCSV + fname) as TextAsset;
        if (txtasset != null)
        {
            // StringReader.ReadLine accepts "\n", "\r\n" and "\r" line ends. Rows therefore come
            // out without line-end characters, whichever form the asset uses.
            StringReader reader = new StringReader(txtasset.text);
            string all_str = string.Empty;
            while (reader.Peek() > -1)
            {
                string line = reader.ReadLine();
                // The first non-empty line starts the text. While the text is still empty, each
                // line replaces it, so blank lines at the top of the asset are dropped. Blank
                // lines further down become empty rows, which every converter rejects for being
                // too short.
                if (all_str.Equals(string.Empty))
                {
                    //最初の行の特別処理
                    all_str = line;
                }
                else
                {
                    all_str += str_return + line;
                }
            }
            // StringSplitOptions.None keeps empty entries, so each row keeps its position, and the
            // loaders report rejected rows as index + 1. An asset with no lines still yields one
            // empty row.
            return all_str.Split(new string[] { str_return }, StringSplitOptions.None);
        }

        // Null tells every table getter that the table has no source at all. This is different
        // from a table whose rows were all rejected.
        return null;
    }

    private static OpenListTokusyuData[] OpenListTokusyuData_All = null;
    /// <summary>
    /// 時間から開放場所を決める　決めた開放場所からイベントIDのリストを取得する
    /// 複数指定可能
    /// </summary>
    /// <returns>The OpenListTokusyuData array.</returns>
    /// <param name="datetime">Datetime.</param>
    public static OpenListTokusyuData[] getOpenListTokusyuData_bydatetime(DateTime datetime)
    {
        // Returns every special open-list entry that passes all filters for datetime, in file
        // order, or null when none pass. Each call first refreshes the nearby places through the
        // plugin, so isNearPlace works on current data. The filters are joined with &&, so each
        // later check runs only when the earlier ones passed: the date and time window, then the
        // weekday, weather, place type and server rule.
        OpenListTokusyuData_All = getOpenListTokusyuData_All();
        OpenListTokusyuData[] resdatas = null;
        //初期化時に必要な値の取得
        NearPlaces_All = getNearPlaces_All(true);

        foreach (OpenListTokusyuData tokusyudata in OpenListTokusyuData_All)
        {
            // The placeType column is an index into the placeType array. The bounds test runs
            // before the lookup, so an index past the end rejects the entry instead of throwing.
            // The chosen type code is matched against nearby places at the 0.15 likelihood
            // threshold. Index 0 picks code 0, which isNearPlace treats as always present.
            if (CheckTokusyu_datetime(tokusyudata, datetime) && check_DayOfWeek(tokusyudata, datetime) && check_Weather(tokusyudata.weather)
                && tokusyudata.placeType < placeType.Length && isNearPlace(placeType[tokusyudata.placeType], Likelihood)
            && CheckTokusyu_server(tokusyudata))
            {
                if (resdatas == null)
                {
                    resdatas = new OpenListTokusyuData[] { tokusyudata };
                }
                else
                {
                    // The result grows by one element per match, copied into a new array one
                    // longer. For example, the third match copies two entries and stores the new
                    // one at index 2.
                    OpenListTokusyuData[] tmp = resdatas;
                    resdatas = new OpenListTokusyuData[tmp.Length + 1];
                    for (int i = 0; i < tmp.Length; i++)
                    {
                        resdatas[i] = tmp[i];
                    }

                    resdatas[tmp.Length] = tokusyudata;
                }
            }
        }
        return resdatas;
    }

    /// <summary>
    /// 曜日チェック
    /// </summary>
    /// <returns><c>true</c>, if of week was checked, <c>false</c> otherwise.</returns>
    /// <param name="tokusyudata">Tokusyudata.</param>
    /// <param name="datetime">Datetime.</param>
    private static bool check_DayOfWeek(OpenListTokusyuData tokusyudata, DateTime datetime)
    {
        // "0" and empty both mean any weekday. The loader has already turned empty and "-" cells
        // into "0".
        if (tokusyudata.week.Equals("0") || tokusyudata.week.Equals(string.Empty)) { return true; }

        int nWeek = (int)datetime.DayOfWeek;
        // DayOfWeek numbers Sunday as 0. Remapping it to 7 gives the week column the digits 1
        // (Monday) through 7 (Sunday).
        if (nWeek == 0) { nWeek = 7; }

        MatchCollection tmpMC;
        // The weekday digit is used as a regex pattern and may match anywhere in the week text. So
        // "135" allows Monday, Wednesday and Friday, and "1:3:5" does the same.
        tmpMC = Regex.Matches(tokusyudata.week, nWeek.ToString());
        if (tmpMC.Count > 0) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 天候チェック
    /// </summary>
    /// <returns><c>true</c>, if weather was checked, <c>false</c> otherwise.</returns>
    /// <param name="weather_str">Weather string.</param>
    private static bool check_Weather(string weather_str)
    {
        // "0" means any weather. Spaces are removed before the name is compared.
        if (weather_str.Equals("0")) { return true; }
        string findstr = weather_str.Replace(" ", string.Empty);
        switch (findstr)
        {
            case "clear_sky":
                // Each named case needs both a successful weather fetch and an equal current
                // status. When the fetch failed, every named weather rejects the entry.
                if (GameControll.isSuccess_GetWeather && GameControll.weatherstatus == Weather.Status.clear_sky)
                {
                    return true;
                }
                break;

            case "few_clouds":
                if (GameControll.isSuccess_GetWeather && GameControll.weatherstatus == Weather.Status.few_clouds)
                {
                    return true;
                }
                break;

            case "scattered_clouds":
                if (GameControll.isSuccess_GetWeather && GameControll.weatherstatus == Weather.Status.scattered_clouds)
                {
                    return true;
                }
                break;

            case "broken_clouds":
                if (GameControll.isSuccess_GetWeather && GameControll.weatherstatus == Weather.Status.broken_clouds)
                {
                    return true;
                }
                break;

            case "shower_rain":
                if (GameControll.isSuccess_GetWeather && GameControll.weatherstatus == Weather.Status.shower_rain)
                {
                    return true;
                }
                break;

            case "rain":
                if (GameControll.isSuccess_GetWeather && GameControll.weatherstatus == Weather.Status.rain)
                {
                    return true;
                }
                break;

            case "thunderstorm":
                if (GameControll.isSuccess_GetWeather && GameControll.weatherstatus == Weather.Status.thunderstorm)
                {
                    return true;
                }
                break;

            case "snow":
                if (GameControll.isSuccess_GetWeather && GameControll.weatherstatus == Weather.Status.snow)
                {
                    return true;
                }
                break;

            // A name outside the eight listed ones falls here and passes, so an unknown weather
            // name does not filter anything.
            default:
                return true;

        }

        return false;
    }

    /// <summary>
    /// 特殊データが使えるかサーバー毎にチェックする
    /// </summary>
    /// <returns><c>true</c>, if tokusyu_server was checked, <c>false</c> otherwise.</returns>
    /// <param name="tokusyuData">Tokusyu data.</param>
    private static bool CheckTokusyu_server(OpenListTokusyuData tokusyuData)
    {
        // Only server "1" carries a rule. The entry is refused under the sugotoku build and is
        // otherwise allowed only while SP is below 1. Every other value, including "0" from an
        // empty cell, passes.
        switch (tokusyuData.server)
        {
            case "1": //素ゴトゥクだったら　SP1未満を保証している以上素ゴトゥクじゃだめ
                if (apkType == ApkType.sugotoku) { return false; }
                if (GameControll.gamedata.SP < 1f) { return true; }
                else { return false; }

            default:break;
        }
        return true;
    }
    /// <summary>
    /// 時間から開放状態をチェック
    /// </summary>
    /// <returns><c>true</c>, if i s open new was checked_daytime, <c>false</c> otherwise.</returns>
    /// <param name="tokusyuData">Tokusyu data.</param>
    /// <param name="datetime">Datetime.</param>
    private static bool CheckTokusyu_datetime(OpenListTokusyuData tokusyuData, DateTime datetime)
    {
        // If any of the four date or time columns is missing or malformed, the entry is
        // unrestricted in time: the method returns true before any comparison. Empty cells reach
        // here as "0", which fails these patterns, so leaving them blank has the same effect.
        MatchCollection tmpMC;

        tmpMC = Regex.Matches(tokusyuData.start_date, "^\\d+/\\d+/\\d+$"); // 未設定なら飛ばす
        if (tmpMC.Count == 0) { return true; }

        tmpMC = Regex.Matches(tokusyuData.end_date, "^\\d+/\\d+/\\d+$");
        if (tmpMC.Count == 0) { return true; }

        tmpMC = Regex.Matches(tokusyuData.start_time, "^\\d+:\\d+$");
        if (tmpMC.Count == 0) { return true; }

        tmpMC = Regex.Matches(tokusyuData.end_time, "^\\d+:\\d+$");
        if (tmpMC.Count == 0) { return true; }

        // Dates are read as year/month/day for the DateTime constructor, and times as hour:minute.
        string[] s_date = tokusyuData.start_date.Split('/');
        string[] e_date = tokusyuData.end_date.Split('/');

        string[] s_time = tokusyuData.start_time.Split(':');
        string[] e_time = tokusyuData.end_time.Split(':');

        // Seconds since midnight. For example, 14:05:30 gives 14×3600 + 5×60 + 30 = 50,730.
        int time = datetime.Hour * 3600 + datetime.Minute * 60 + datetime.Second;

        // A default DateTime argument never falls into a window, so a fully specified entry is
        // rejected for it.
        if (!DateTime.Equals(datetime, default(DateTime)))
        {
            if (new DateTime(myParseInt(s_date [0]), myParseInt(s_date [1]), myParseInt(s_date [2])) <= datetime)
            {
                // AddDays(1) turns the end date into midnight of the following day, so the whole
                // end day is inside the window. An entry ending on day E admits 23:59:59 on E but
                // not 00:00 on the day after.
                if (datetime < new DateTime(myParseInt(e_date [0]), myParseInt(e_date [1]), myParseInt(e_date [2])).AddDays(1))
                {
                    // Start and end times are both inclusive but have no seconds. An end of
                    // "18:30" is 66,600, so 18:30:00 passes and 18:30:01 fails. The window does
                    // not wrap past midnight: start "22:00" with end "2:00" needs 79,200 ≤ t ≤
                    // 7,200 and never matches.
                    if (myParseInt(s_time [0]) * 3600 + myParseInt(s_time [1]) * 60 <= time && time <= myParseInt(e_time [0]) * 3600 + myParseInt(e_time [1]) * 60)
                    {

                        return true;
                    }
                }
            }
        }
        return false;
    }

    #region データがここに存在しているうちに初期ロードをやっておく用データ

    /// <summary>
    /// Loads every table listed below. With Update true, it first clears those cached tables so
    /// they are read again from Updater or Resources. The trophy table and the BGYama table are in
    /// neither list, so they keep what they had and still load on first use. The method ends by
    /// merging new ids into the save, so GameControll.gamedata must already exist when it is
    /// called.
    /// </summary>
    public static void LoadAllData(bool Update = false)
    {
        if (Update)
        {
            //リスト削除
            AnimationData_All = null;
            EventData_All = null;
            OpenListData_All = null;
            OpenListTokusyuData_All = null;
            ZukanData_All = null;
            TipsData_All = null;
            Weather_caseNodata = null;
            ObjectPosData_All = null;
            BGSoraList = null;
            NewsData_All = null;
        }
        getAnimationData_All();
        getEventData_All();
        getOpenListData_All();
        getOpenListTokusyuData_All();
        getZukanData_All();
        getTipsData_All();
        get_Weather_caseNodata();
        getObjectPosData_All();
        Load_BGNameList_BothWeather();
        getNewsData_All();
        // Runs last because UpdateSaveData_byScript walks AnimationData_All and ZukanData_All,
        // which the calls above have just filled.
        UpdateSaveData_byScript();
    }

    #endregion


    #region OPENLISTデータ
    /// <summary>
    /// Loads the special open-list table once and returns the cached array afterwards. On a missing
    /// source it returns null and leaves the cache null, so a later call retries. Unlike the other
    /// loaders, it turns empty and "-" cells into "0". That is the value check_DayOfWeek,
    /// check_Weather and the event-pair test look for.
    /// </summary>
    public static OpenListTokusyuData[] getOpenListTokusyuData_All()
    {

        if (OpenListTokusyuData_All == null)
        {
            string[] strs = getData_byfname(FNAME_OPENLIST_TOKUSYU);
            if (strs != null)
            {
                List<OpenListTokusyuData> list = new List<OpenListTokusyuData>();

                string errorLine = string.Empty;
                int n;
                for (n = 0; n < strs.Length; n++)
                {
                    string[] strsub = strs[n].Split(',');
                    for (int i = 0; i < strsub.Length; i++)
                    {
                        if (strsub[i].Equals(NULL_STRING) || strsub[i].Equals(string.Empty))
                        {
                            strsub[i] = "0";
                        }
                    }

                    OpenListTokusyuData tmp = data_to_OpenListTokusyuData(strsub);
                    if (tmp != null)
                    {
                        list.Add(tmp);
                    }
                    else
                    {
                        // The first rejected row starts the message with the file name, and later
                        // ones append ",n". Rejected rows 3, 7 and 12 therefore end the message
                        // with "3,7,12" (1-based).
                        if (errorLine == null || errorLine.Equals(string.Empty))
                        {
                            errorLine = "不適切なデータ:\n\tファイル名:" + FNAME_OPENLIST_TOKUSYU + "\n\t行数:" + (n + 1);
                        }
                        else
                        {
                            errorLine += "," + (n + 1);
                        }
                    }
                }

                if (isDebug && !errorLine.Equals(string.Empty))
                {
                    Debug.Log(errorLine);
                }

                // Rejected rows are absent from the array, so its indexes need not match file row
                // numbers.
                OpenListTokusyuData_All = new OpenListTokusyuData[list.Count];
                n = 0;
                foreach (OpenListTokusyuData tmp in list)
                {
                    OpenListTokusyuData_All[n] = tmp;
                    n++;
                }
            }
            else
            {

                return null;
            }
        }

        return OpenListTokusyuData_All;
    }

    /// <summary>
    /// Needs at least 20 columns; shorter rows, including blank ones, are rejected. Layout: 0–3
    /// start date, end date, start time, end time; 4 weekdays; 5 weather; 6 place-type index; 7
    /// server; 8 percent; 9–12 two event pairs; 13–15 SoraObjName and its x, y; 16–18 NiwaObjName
    /// and its x, y; 19 Shoji_flg.
    /// </summary>
    private static OpenListTokusyuData data_to_OpenListTokusyuData(string[] data)
    {
        if (data != null && data.Length >= 20)
        {
            OpenListTokusyuData tmpData = new OpenListTokusyuData();
            tmpData.start_date = data[0];
            tmpData.end_date = data[1];
            tmpData.start_time = data[2];
            tmpData.end_time = data[3];
            tmpData.week = data[4];
            tmpData.weather = data[5];
            tmpData.placeType = myParseInt(data[6]);
            tmpData.server = data[7];
            tmpData.percent = myParseFloat(data[8]);
            List<string[]> eventIDs_tmp = new List<string[]>();
            for (int i = 0; i < 2; i++)
            {
                // An event pair is kept only when neither of its cells is "0". Blanks were already
                // turned into "0", so a half-filled pair is dropped, and an entry may end up with
                // no pairs.
                if (!data[9 + i * 2].Equals("0") && !data[10 + i * 2].Equals("0"))
                {
                    eventIDs_tmp.Add(new string[] { data[9 + i * 2], data[10 + i * 2] });
                }
            }
            tmpData.eventIDs = new string[eventIDs_tmp.Count][];
            int n = 0;
            foreach (string[] tmp in eventIDs_tmp)
            {
                tmpData.eventIDs[n] = tmp;
                n++;
            }
            tmpData.SoraObjName = data[13];
            tmpData.SoraObjPos = new Vector2(myParseFloat(data[14]), myParseFloat(data[15]));
            tmpData.NiwaObjName = data[16];
            tmpData.NiwaObjPos = new Vector2(myParseFloat(data[17]), myParseFloat(data[18]));
            tmpData.Shoji_flg = myParseInt(data[19]);

            if (check_OpenListTokusyuData(tmpData)) { return tmpData; }
            else { return null; }
        }
        else
        {
            return null;
        }
    }

    private static bool check_OpenListTokusyuData(OpenListTokusyuData openlisttokusyudata)
    {
        return true;
    }
    #endregion


    /// <summary>
    /// 時刻から該当するオープンリストを返す
    /// 同じLVがあればそれを、無ければLVが一番高いものを返す
    /// </summary>
    /// <returns>The open list data_bydatetime.</returns>
    /// <param name="datetime">Datetime.</param>
    /// <param name="LV">LV.</param>
    public static OpenListData getOpenListData_bydatetime(DateTime datetime, int LV = 0)
    {
        // The current time is written as "HH:mm" and converted by time_to_int to minutes since
        // midnight, the same unit as the rows' times.
        OpenListData_All = getOpenListData_All();
        int time = time_to_int(datetime.Hour.ToString("D2") + ":" + datetime.Minute.ToString("D2"));
        OpenListData resdata = null;
        foreach (OpenListData tmp in OpenListData_All)
        {
            // Both bounds are inclusive. A time that time_to_int cannot parse becomes -1, so a bad
            // start time matches from midnight on and a bad end time never matches.
            if (time_to_int(tmp.start_time) <= time && time <= time_to_int(tmp.end_time))
            {
                // The first in-window row whose LV equals the request is returned at once.
                // Otherwise the result is the in-window row with the highest LV, the earliest one
                // on ties. At 10:15 (615), with rows LV1 9:00–12:00, LV3 10:00–11:00 and LV2
                // 0:00–23:59, a request for LV 2 returns the LV2 row and LV 5 returns the LV3 row.
                // The result is null when no row covers the time.
                if (LV == tmp.LV)
                {
                    return tmp;
                }
                if (resdata == null || tmp.LV > resdata.LV)
                {
                    resdata = tmp;
                }
            }
        }
        return resdata;
    }

    /// <summary>
    /// 時刻の文字列を分単位の数値に変換する
    /// 変換できなければ -1
    /// </summary>
    /// <returns>The to int.</returns>
    /// <param name="time">Time.</param>
    public static int time_to_int(string time)
    {
        // Accepts "H:MM" or "HH:MM" and returns hour × 60 + minutes, so "9:05" gives 545. Minutes
        // must be two digits: the "?" after {2} is a lazy quantifier and does not make them
        // optional. A bare hour such as "7" gives 420. Ranges are not checked, so "25:99" gives
        // 1,599. Anything else, including text with surrounding spaces, gives -1.
        if (System.Text.RegularExpressions.Regex.Matches(time, "^\\d{1,2}:\\d{2}?$").Count > 0 && time.Equals(Regex.Matches(time, "^\\d{1,2}:\\d{2}?$")[0].Value))
        {
            string[] timedata = time.Split(':');
            return myParseInt(timedata[0]) * 60 + myParseInt(timedata[1]);
        }
        else if (System.Text.RegularExpressions.Regex.Matches(time, "^\\d{1,2}$").Count > 0 && time.Equals(Regex.Matches(time, "^\\d{1,2}$")[0].Value))
        {
            return myParseInt(time) * 60;
        }
        return -1;
    }

    #region 他の豆知識文言などのデータ

    private static OpenListData[] OpenListData_All = null;

    /// <summary>
    /// Loads the base open-list table once. "-" cells become empty strings and empty cells stay
    /// empty, so the event-pair test here looks for empty cells rather than "0".
    /// </summary>
    public static OpenListData[] getOpenListData_All()
    {
        if (OpenListData_All == null)
        {
            string[] strs = getData_byfname(FNAME_OPENLIST_BASE);

            if (strs != null)
            {
                List<OpenListData> list = new List<OpenListData>();

                string errorLine = string.Empty;
                int n;
                for (n = 0; n < strs.Length; n++)
                {
                    string[] strsub = strs[n].Split(',');
                    for (int i = 0; i < strsub.Length; i++)
                    {
                        if (strsub[i].Equals(NULL_STRING))
                        {
                            strsub[i] = string.Empty;
                        }
                    }

                    OpenListData tmp = data_to_OpenListData(strsub);
                    if (tmp != null)
                    {
                        list.Add(tmp);
                    }
                    else
                    {
                        if (errorLine == null || errorLine.Equals(string.Empty))
                        {
                            errorLine = "不適切なデータ:\n\tファイル名:" + FNAME_OPENLIST_BASE + "\n\t行数:" + (n + 1);
                        }
                        else
                        {
                            errorLine += "," + (n + 1);
                        }
                    }
                }

                if (isDebug && !errorLine.Equals(string.Empty))
                {
                    Debug.Log(errorLine);
                }

                OpenListData_All = new OpenListData[list.Count];
                n = 0;
                foreach (OpenListData tmp in list)
                {
                    OpenListData_All[n] = tmp;
                    n++;
                }
            }
            else
            {
                return null;
            }
        }

        return OpenListData_All;
    }

    /// <summary>
    /// Needs at least 12 columns: 0 start time, 1 end time, 2 LV, then up to five event pairs from
    /// column 3. The loop stops before a pair whose second cell lies past the row end. A 12-column
    /// row therefore reads pairs 3/4 through 9/10 only, because i = 4 needs column 12; a 13-column
    /// row reads all five.
    /// </summary>
    private static OpenListData data_to_OpenListData(string[] data)
    {
        if (data != null && data.Length >= 12)
        {
            OpenListData tmpData = new OpenListData();
            tmpData.start_time = data[0];
            tmpData.end_time = data[1];
            tmpData.LV = myParseInt(data[2]);

            List<string[]> eventIDs_tmp = new List<string[]>();
            for (int i = 0; i < 5 && 4 + i * 2 < data.Length; i++)
            {
                if (!data[3 + i * 2].Equals(string.Empty) && !data[4 + i * 2].Equals(string.Empty))
                {
                    eventIDs_tmp.Add(new string[] { data[3 + i * 2], data[4 + i * 2] });
                }
            }
            tmpData.eventIDs = new string[eventIDs_tmp.Count][];
            int n = 0;
            foreach (string[] tmp in eventIDs_tmp)
            {
                tmpData.eventIDs[n] = tmp;
                n++;
            }

            if (check_OpenListData(tmpData)) { return tmpData; }
            else { return null; }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// A row is usable only with non-empty start and end cells and at least one complete event
    /// pair. The time text itself is not validated here.
    /// </summary>
    private static bool check_OpenListData(OpenListData openlistdata)
    {
        if (!openlistdata.start_time.Equals(string.Empty) &&
           !openlistdata.end_time.Equals(string.Empty) &&
           openlistdata.eventIDs != null && openlistdata.eventIDs.Length > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion

    #region EventData
    private static EventData[] EventData_All = null;
    /// <summary>
    /// idから完全一致するイベントデータを取得
    /// </summary>
    /// <returns>The event data_byid.</returns>
    /// <param name="eventId">Event identifier.</param>
    public static EventData getEventData_byid(string eventId)
    {
        // Linear scan for the first row whose id equals eventId, compared ordinally and
        // case-sensitively; null when none matches. Each call goes through getEventData_All, so
        // the first lookup loads the table.
        EventData_All = getEventData_All();

        foreach (EventData tmp in EventData_All)
        {
            if (eventId.Equals(tmp.id))
            {
                return tmp;
            }
        }

        return null;
    }

    public static EventData[] getEventData_All()
    {

        if (EventData_All == null)
        {
            string[] strs = getData_byfname(FNAME_EVENTLIST);
            if (strs != null)
            {
                List<EventData> list = new List<EventData>();

                string errorLine = string.Empty;
                int n;
                for (n = 0; n < strs.Length; n++)
                {
                    string[] strsub = strs[n].Split(',');
                    for (int i = 0; i < strsub.Length; i++)
                    {
                        if (strsub[i].Equals(NULL_STRING))
                        {
                            strsub[i] = string.Empty;
                        }
                    }

                    EventData tmp = data_to_EventData(strsub);
                    if (tmp != null)
                    {
                        list.Add(tmp);
                    }
                    else
                    {
                        if (errorLine == null || errorLine.Equals(string.Empty))
                        {
                            errorLine = "不適切なデータ:\n\tファイル名:" + FNAME_EVENTLIST + "\n\t行数:" + (n + 1);
                        }
                        else
                        {
                            errorLine += "," + (n + 1);
                        }
                    }
                }

                if (isDebug && !errorLine.Equals(string.Empty))
                {
                    Debug.Log(errorLine);
                }

                EventData_All = new EventData[list.Count];
                n = 0;
                foreach (EventData tmp in list)
                {
                    EventData_All[n] = tmp;
                    n++;
                }
            }
            else
            {

                return null;
            }
        }

        return EventData_All;
    }

    /// <summary>
    /// 行データからEventDataに変換
    /// </summary>
    /// <returns>The to event data.</returns>
    /// <param name="data">Data.</param>
    private static EventData data_to_EventData(string[] data)
    {
        // Needs at least 34 columns. Layout: 0 id, 1 Character_Length, 2 AnimationTime; 3–6 CA x,
        // y, scale, delay; 7–10 the same for CB; 11–14 for CC; 15–17 kakuteiObj name and x, y;
        // 18–27 five CA animation pairs; 28–37 five CB pairs; 38–47 five CC pairs.
        if (data != null && data.Length >= 34)
        {
            EventData tmpData = new EventData();
            tmpData.id = data[0];
            tmpData.Character_Length = myParseInt(data[1]);
            tmpData.AnimationTime = myParseFloat(data[2]);

            tmpData.CA_pos = new Vector2(myParseFloat(data[3]), myParseFloat(data[4]));
            tmpData.CA_scale = myParseFloat(data[5]);
            tmpData.CA_delay = myParseFloat(data[6]);

            tmpData.CB_pos = new Vector2(myParseFloat(data[7]), myParseFloat(data[8]));
            tmpData.CB_scale = myParseFloat(data[9]);
            tmpData.CB_delay = myParseFloat(data[10]);

            tmpData.CC_pos = new Vector2(myParseFloat(data[11]), myParseFloat(data[12]));
            tmpData.CC_scale = myParseFloat(data[13]);
            tmpData.CC_delay = myParseFloat(data[14]);
            // kakuteiObj and ObjPos are set only when column 15 is non-empty; otherwise they keep
            // their EventData defaults.
            if (!data[15].Equals(string.Empty))
            {
                tmpData.kakuteiObj = data[15];
                tmpData.ObjPos = new Vector2(myParseFloat(data[16]), myParseFloat(data[17]));
            }
            List<string[]> CA_animations_tmps = new List<string[]>();
            // CA pairs are read without a length test, because the 34-column minimum already
            // covers index 27.
            for (int i = 0; i < 5; i++)
            {
                if (!data[18 + i * 2].Equals(string.Empty) && !data[19 + i * 2].Equals(string.Empty))
                {
                    CA_animations_tmps.Add(new string[] { data[18 + i * 2], data[19 + i * 2] });
                }
            }
            tmpData.CA_animations = new string[CA_animations_tmps.Count][];
            int n = 0;
            foreach (string[] tmp in CA_animations_tmps)
            {
                tmpData.CA_animations[n] = tmp;
                n++;
            }

            List<string[]> CB_animations_tmps = new List<string[]>();
            // CB pairs stop when a pair's second cell would lie past the row end. A 34-column row
            // yields pairs 28/29, 30/31 and 32/33 only, and 38 columns are needed for all five.
            for (int i = 0; i < 5 && 29 + i * 2 < data.Length; i++)
            {
                if (!data[28 + i * 2].Equals(string.Empty) && !data[29 + i * 2].Equals(string.Empty))
                {
                    CB_animations_tmps.Add(new string[] { data[28 + i * 2], data[29 + i * 2] });
                }
            }
            tmpData.CB_animations = new string[CB_animations_tmps.Count][];
            n = 0;
            foreach (string[] tmp in CB_animations_tmps)
            {
                tmpData.CB_animations[n] = tmp;
                n++;
            }
            List<string[]> CC_animations_tmps = new List<string[]>();
            // CC pairs start at column 38, so a row shorter than 40 columns has none. Each further
            // two columns add one pair, up to 48 columns for all five.
            for (int i = 0; i < 5 && 39 + i * 2 < data.Length; i++)
            {
                if (!data[38 + i * 2].Equals(string.Empty) && !data[39 + i * 2].Equals(string.Empty))
                {
                    CC_animations_tmps.Add(new string[] { data[38 + i * 2], data[39 + i * 2] });
                }
            }
            tmpData.CC_animations = new string[CC_animations_tmps.Count][];
            n = 0;
            foreach (string[] tmp in CC_animations_tmps)
            {
                tmpData.CC_animations[n] = tmp;
                n++;
            }
            if (check_EventData(tmpData)) { return tmpData; }
            else { return null; }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Requires a positive Character_Length, at least one CA animation pair and a positive
    /// AnimationTime. The CB and CC lists may be empty whatever Character_Length says.
    /// </summary>
    private static bool check_EventData(EventData eventdata)
    {
        if (eventdata.Character_Length > 0 &&
           eventdata.CA_animations != null && eventdata.CA_animations.Length > 0 &&
           eventdata.AnimationTime > 0f)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion

    #region AnimationData
    private static AnimationData[] AnimationData_All = null;
    /// <summary>
    /// idから完全一致するアニメーションデータを取得
    /// </summary>
    /// <returns>The animation data_byid.</returns>
    /// <param name="animationId">Animation identifier.</param>
    public static AnimationData getAnimationData_byid(string animationId)
    {
        // Same first-match scan as getEventData_byid, over the animation table.
        AnimationData_All = getAnimationData_All();

        foreach (AnimationData tmp in AnimationData_All)
        {
            if (animationId.Equals(tmp.id))
            {
                return tmp;
            }
        }

        return null;
    }
    /// <summary>
    /// jumpコマンドのあるアニメーションから再帰的にジャンプ先のアニメーションを調べていく
    /// </summary>
    /// <returns>The jump animation data.</returns>
    /// <param name="animationdata">Animationdata.</param>
    public static AnimationData[] getJumpAnimationData_byAnimationData(AnimationData animationdata)
    {
        // Walks the jump chain from animationdata. The result begins with it, then each jump
        // target in turn, and only the first jump entry of each frame list is followed. The walk
        // stops when an animation has no jump, when a target id was already visited (a cycle), or
        // when the target id is not in the table. For example, if A jumps to B and B jumps back to
        // A, the result is [A, B].
        List<AnimationData> jumpAnimationDataList = new List<AnimationData>();
        List<string> callIdList = new List<string>();
        jumpAnimationDataList.Add(animationdata);
        callIdList.Add(animationdata.id);
        string jumpId = string.Empty;
        for (int i = 0; i < animationdata.Animations.Length; i++)
        {
            if (animationdata.Animations[i][0].Equals(COMMAND_JUMP))
            {
                jumpId = animationdata.Animations[i][1];
                break;
            }
        }
        while (!jumpId.Equals(string.Empty))
        {
            if (callIdList.Contains(jumpId))
            {
                jumpId = string.Empty;
            }
            else
            {
                AnimationData jumpAnimationData = getAnimationData_byid(jumpId);
                // A jump to an id missing from the table ends the walk there.
                if (jumpAnimationData == null) { break; }
                callIdList.Add(jumpId);
                jumpAnimationDataList.Add(jumpAnimationData);
                jumpId = string.Empty;
                for (int i = 0; i < jumpAnimationData.Animations.Length; i++)
                {
                    if (jumpAnimationData.Animations[i][0].Equals(COMMAND_JUMP))
                    {
                        jumpId = jumpAnimationData.Animations[i][1];
                        break;
                    }
                }
            }
        }
        return jumpAnimationDataList.ToArray();

    }

    /// <summary>
    /// Same walk for each input, with one visited list shared by all inputs. An animation reachable
    /// from several inputs, or listed twice, therefore appears once. The order is each new input
    /// followed by its chain. Null entries are skipped, and a null array returns null.
    /// </summary>
    public static AnimationData[] getJumpAnimationData_byAnimationDatas(AnimationData[] animationdatas)
    {
        if (animationdatas == null) { return null; }
        List<AnimationData> jumpAnimationDataList = new List<AnimationData>();
        List<string> callIdList = new List<string>();


        foreach (AnimationData animationdata in animationdatas)
        {
            if (animationdata != null && !callIdList.Contains(animationdata.id))
            {
                jumpAnimationDataList.Add(animationdata);
                callIdList.Add(animationdata.id);
                string jumpId = string.Empty;
                for (int i = 0; i < animationdata.Animations.Length; i++)
                {
                    if (animationdata.Animations[i][0].Equals(COMMAND_JUMP))
                    {
                        jumpId = animationdata.Animations[i][1];
                        break;
                    }
                }
                while (!jumpId.Equals(string.Empty))
                {
                    if (callIdList.Contains(jumpId))
                    {
                        jumpId = string.Empty;
                    }
                    else
                    {
                        AnimationData jumpAnimationData = getAnimationData_byid(jumpId);
                        callIdList.Add(jumpId);
                        jumpAnimationDataList.Add(jumpAnimationData);
                        jumpId = string.Empty;
                        for (int i = 0; i < jumpAnimationData.Animations.Length; i++)
                        {
                            if (jumpAnimationData.Animations[i][0].Equals(COMMAND_JUMP))
                            {
                                jumpId = jumpAnimationData.Animations[i][1];
                                break;
                            }
                        }
                    }
                }
            }
        }
        return jumpAnimationDataList.ToArray();

    }
    /// <summary>
    /// アニメーションデータを全て取得する
    /// </summary>
    /// <returns>The animation data_ all.</returns>
    public static AnimationData[] getAnimationData_All()
    {

        // Loads the animation table once, with "-" cells turned into empty strings. Other code
        // reaches it through getAnimationData_byid, so the encyclopedia loader and
        // getDefaultGamedata trigger this load if it has not happened yet.
        if (AnimationData_All == null)
        {
            string[] strs = getData_byfname(FNAME_ANIMATIONLIST);
            if (strs != null)
            {
                List<AnimationData> list = new List<AnimationData>();

                string errorLine = string.Empty;
                int n;
                for (n = 0; n < strs.Length; n++)
                {
                    string[] strsub = strs[n].Split(',');
                    for (int i = 0; i < strsub.Length; i++)
                    {
                        if (strsub[i].Equals(NULL_STRING))
                        {
                            strsub[i] = string.Empty;
                        }
                    }

                    AnimationData tmp = data_to_AnimationData(strsub);
                    if (tmp != null)
                    {
                        list.Add(tmp);
                    }
                    else
                    {
                        if (errorLine == null || errorLine.Equals(string.Empty))
                        {
                            errorLine = "不適切なデータ:\n\tファイル名:" + FNAME_ANIMATIONLIST + "\n\t行数:" + (n + 1);
                        }
                        else
                        {
                            errorLine += "," + (n + 1);
                        }
                    }
                }

                if (isDebug && !errorLine.Equals(string.Empty))
                {
                    Debug.Log(errorLine);
                }

                AnimationData_All = new AnimationData[list.Count];
                n = 0;
                foreach (AnimationData tmp in list)
                {
                    AnimationData_All[n] = tmp;
                    n++;
                }
            }
            else
            {

                return null;
            }
        }

        return AnimationData_All;
    }

    /// <summary>
    /// テキストファイルの行数1行を「AnimationData」に変換
    /// </summary>
    /// <returns>The to animation data.</returns>
    /// <param name="data">Data.</param>
    private static AnimationData data_to_AnimationData(string[] data)
    {
        // Needs at least 39 columns: 0 id, 1 name, 2 zukanId, 3 AnimationType, 4 loop, 5–32
        // fourteen frame pairs, 33–34 movePos x and y, 35 Scale, 36 ReverseImage flag, 37 SE_time,
        // 38 SE_name.
        if (data != null && data.Length >= 39)
        {
            AnimationData tmpData = new AnimationData();
            tmpData.id = data[0];
            tmpData.name = data[1];
            tmpData.zukanId = data[2];
            tmpData.AnimationType = myParseInt(data[3]);
            tmpData.loop = myParseInt(data[4]);
            List<string[]> AnimationTmp = new List<string[]>();
            for (int i = 0; i < 14; i++)
            {
                // A frame pair is kept only when both of its cells are non-empty. Kept pairs stay
                // in column order, and the gaps between them close up.
                if (!data[5 + i * 2].Equals(string.Empty) && !data[6 + i * 2].Equals(string.Empty))
                {
                    AnimationTmp.Add(new string[] { data[5 + i * 2], data[6 + i * 2] });
                }
            }
            // With no complete pair, the animation gets the single frame {NoSpriteName, "0"}, so
            // Animations is never empty. check_AnimationData then passes, and callers can always
            // read Animations[0].
            if (AnimationTmp.Count == 0)
            {
                tmpData.Animations = new string[][] { new string[] { Data.NoSpriteName, "0" } };
            }
            else
            {
                tmpData.Animations = new string[AnimationTmp.Count][];
                int n = 0;
                foreach (string[] tmp in AnimationTmp)
                {
                    tmpData.Animations[n] = tmp;
                    n++;
                }
            }
            tmpData.movePos = new Vector2(myParseFloat(data[33]), myParseFloat(data[34]));
            tmpData.Scale = myParseFloat(data[35]);
            // Only the exact value 1 sets ReverseImage. Zero, any other number, and text that
            // myParseInt turns into 0 all leave it false.
            if (myParseInt(data[36]) == 1)
            {
                tmpData.ReverseImage = true;
            }
            else
            {
                tmpData.ReverseImage = false;
            }
            tmpData.SE_time = myParseFloat(data[37]);
            tmpData.SE_name = data[38];

            if (check_AnimationData(tmpData)) { return tmpData; }
            else { return null; }
        }
        else
        {
            return null;
        }
    }

    private static bool check_AnimationData(AnimationData animationdata)
    {
        if (animationdata.Animations != null && animationdata.Animations.Length > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion

    #region ZukanData
    private static ZukanData[] ZukanData_All = null;
    /// <summary>
    /// IDから図鑑データを返す
    /// </summary>
    /// <returns>The zukan data_byid.</returns>
    /// <param name="ZukanId">Zukan identifier.</param>
    public static ZukanData getZukanData_byid(string ZukanId)
    {
        // Same first-match scan as the other by-id lookups, over the encyclopedia table; null when
        // no id matches.
        ZukanData_All = getZukanData_All();

        foreach (ZukanData tmp in ZukanData_All)
        {
            if (ZukanId.Equals(tmp.id))
            {
                return tmp;
            }
        }

        return null;
    }

    /// <summary>
    /// ジャンルID、使用場所ID（クッキー保存場所）から配列で図鑑ID配列を返す
    /// </summary>
    /// <returns>The zukan datas_bygenre.</returns>
    /// <param name="genre">Genre.</param>
    /// <param name="use">Use.</param>
    public static ZukanData[] getZukanDatas_bygenre(int genre, int use = 0)
    {
        // Keeps entries of the given genre whose use cell is neither "0" nor empty. With use 0
        // every such entry is returned. Otherwise the decimal digits of use must occur somewhere
        // in the use cell, so 2 matches "2" and "12", and 12 matches "120" but not "1:2". Returns
        // an empty array when nothing matches.
        ZukanData_All = getZukanData_All();
        List<ZukanData> res_datas = new List<ZukanData>();
        foreach (ZukanData tmp in ZukanData_All)
        {
            if (tmp.genre == genre && !tmp.use.Equals("0") && !tmp.use.Equals(string.Empty))
            {
                if (use == 0)
                {
                    res_datas.Add(tmp);
                }
                else
                {
                    MatchCollection tmpMC;
                    tmpMC = Regex.Matches(tmp.use, use.ToString());
                    if (tmpMC.Count > 0)
                    {
                        res_datas.Add(tmp);
                    }
                }
            }
        }

        ZukanData[] datas = new ZukanData[res_datas.Count];
        int n = 0;
        foreach (ZukanData tmp in res_datas)
        {
            datas[n] = tmp;
            n++;
        }

        return datas;
    }

    /// <summary>
    /// CSVの中身を全て取得
    /// </summary>
    /// <returns>The zukan data_ all.</returns>
    public static List<string> ImageName_ObjEngawa = new List<string>();
    /// <summary>
    /// Loads the encyclopedia table once. ImageName_ObjEngawa is emptied at the start of a load and
    /// receives the ImageFName of every accepted genre-3 row. Converting rows looks up animations,
    /// so this also loads the animation table when needed.
    /// </summary>
    public static ZukanData[] getZukanData_All()
    {
        if (ZukanData_All == null)
        {
            ImageName_ObjEngawa = new List<string>();
            string[] strs = getData_byfname(FNAME_ZUKANDATALIST);
            if (strs != null)
            {
                List<ZukanData> list = new List<ZukanData>();

                string errorLine = string.Empty;
                int n;
                for (n = 0; n < strs.Length; n++)
                {
                    string[] strsub = strs[n].Split(',');
                    for (int i = 0; i < strsub.Length; i++)
                    {
                        if (strsub[i].Equals(NULL_STRING))
                        {
                            strsub[i] = string.Empty;
                        }
                    }

                    ZukanData tmp = data_to_ZukanData(strsub);
                    if (tmp != null)
                    {
                        list.Add(tmp);
                        if (tmp.genre == 3)
                        {
                            ImageName_ObjEngawa.Add(tmp.ImageFName);
                        }
                    }
                    else
                    {
                        if (errorLine == null || errorLine.Equals(string.Empty))
                        {
                            errorLine = "不適切なデータ:\n\tファイル名:" + FNAME_ZUKANDATALIST + "\n\t行数:" + (n + 1);
                        }
                        else
                        {
                            errorLine += "," + (n + 1);
                        }
                    }
                }

                if (isDebug && errorLine != null && !errorLine.Equals(string.Empty))
                {
                    Debug.Log(errorLine);
                }

                ZukanData_All = new ZukanData[list.Count];
                n = 0;
                foreach (ZukanData tmp in list)
                {
                    ZukanData_All[n] = tmp;
                    n++;
                }
            }
            else
            {

                return null;
            }
        }

        return ZukanData_All;
    }

    /// <summary>
    /// 1行のstring配列から図鑑データに変換
    /// </summary>
    /// <returns>The to zukan data.</returns>
    /// <param name="data">Data.</param>
    private static ZukanData data_to_ZukanData(string[] data)
    {
        // Needs at least 12 columns: 0 id, 1 use, 3 genre, 4 ZukanAnimationId, 5 ImageFName, 6 the
        // id of an animation whose SE_name becomes soundFName, 7 Name, 9–11 TextData1 to
        // TextData3. Columns 2 and 8 are not read.
        if (data != null && data.Length >= 12)
        {
            ZukanData tmpData = new ZukanData();
            tmpData.id = data[0];
            tmpData.use = data[1];
            tmpData.genre = myParseInt(data[3]);
            tmpData.ZukanAnimationId = data[4];
            tmpData.ImageFName = data[5];
            tmpData.soundFName = string.Empty;
            // soundFName stays empty when column 6 is empty or names an animation that is not in
            // the table.
            if (!data[6].Equals(string.Empty))
            {
                AnimationData soundData = getAnimationData_byid(data[6]);
                if (soundData != null)
                {
                    tmpData.soundFName = soundData.SE_name;
                }
            }
            tmpData.Name = data[7];
            tmpData.TextData1 = data[9];
            tmpData.TextData2 = data[10];
            tmpData.TextData3 = data[11];
            // animationIds comes from the animation table, not from this row; see
            // getAnimationIds_byZukanId.
            tmpData.animationIds = getAnimationIds_byZukanId(tmpData.id);

            if (check_ZukanData(tmpData)) { return tmpData; }
            else { return null; }
        }
        else
        {
            return null;
        }
    }

    private static bool check_ZukanData(ZukanData zukandata)
    {
        return true;
    }

    /// <summary>
    /// Collects the ids of animations whose zukanId equals zukanId and whose own id ends in the
    /// character '0', in table order and without repeats. For example, ids "a10", "a11" and "a20"
    /// with that zukanId give ["a10", "a20"]. A null or empty zukanId gives an empty list.
    /// </summary>
    private static List<string> getAnimationIds_byZukanId(string zukanId)
    {
        List<string> resultIds = new List<string>();
        if (zukanId != null && !zukanId.Equals(string.Empty))
        {
            AnimationData_All = getAnimationData_All();

            foreach (AnimationData tmp in AnimationData_All)
            {
                MatchCollection tmpMC;
                tmpMC = Regex.Matches(tmp.id, "0$");
                if (tmpMC.Count > 0 && tmp.zukanId.Equals(zukanId) && !resultIds.Contains(tmp.id))
                {
                    resultIds.Add(tmp.id);
                }
            }
        }
        return resultIds;
    }
    #endregion

    #region TipsData
    private static TipsData[] TipsData_All = null;
    /// <summary>
    /// アプリ内の豆知識データをすべて返す
    /// </summary>
    /// <returns>The tips data_ all.</returns>
    public static TipsData[] getTipsData_All()
    {
        // Loads the tips table once, with "-" cells turned into empty strings. A missing source
        // returns null and leaves the cache empty for a retry.
        if (TipsData_All == null)
        {
            string[] strs = getData_byfname(FNAME_TIPS);
            if (strs != null)
            {
                List<TipsData> list = new List<TipsData>();
                string errorLine = string.Empty;
                int n;
                for (n = 0; n < strs.Length; n++)
                {
                    string[] strsub = strs[n].Split(',');
                    for (int i = 0; i < strsub.Length; i++)
                    {
                        if (strsub[i].Equals(NULL_STRING))
                        {
                            strsub[i] = string.Empty;
                        }
                    }
                    TipsData tmp = data_to_TipsData(strsub);
                    if (tmp != null)
                    {
                        list.Add(tmp);
                    }
                    else
                    {
                        if (errorLine == null || errorLine.Equals(string.Empty))
                        {
                            errorLine = "不適切なデータ:\n\tファイル名:" + FNAME_TIPS + "\n\t行数:" + (n + 1);
                        }
                        else
                        {
                            errorLine += "," + (n + 1);
                        }
                    }
                }
                if (isDebug && errorLine != null && !errorLine.Equals(string.Empty))
                {
                    Debug.Log(errorLine);
                }

                TipsData_All = new TipsData[list.Count];

                n = 0;
                foreach (TipsData tmp in list)
                {
                    TipsData_All[n] = tmp;
                    n++;
                }

            }
            else
            {
                return null;
            }
        }

        return TipsData_All;
    }

    /// <summary>
    /// 豆知識IDから豆知識データを返す
    /// </summary>
    /// <returns>The tips data_by identifier.</returns>
    /// <param name="TipId">Tip identifier.</param>
    public static TipsData getTipsData_byId(string TipId)
    {
        // Linear scan for the first tip whose id equals TipId; null when none does.
        TipsData[] datas = getTipsData_All();
        foreach (TipsData tmp in datas)
        {
            if (tmp.id.Equals(TipId))
            {
                return tmp;
            }
        }
        return null;
    }

    /// <summary>
    /// 行データからTipsデータに変換
    /// </summary>
    /// <returns>The to tips data.</returns>
    /// <param name="data">Data.</param>
    private static TipsData data_to_TipsData(string[] data)
    {
        // Needs at least 4 columns: 0 id, 1 booskatxt, 2 tipstitle, 3 tipstxt. Any extra columns
        // are ignored.
        if (data != null && data.Length >= 4)
        {
            TipsData tmpData = new TipsData();
            tmpData.id = data[0];
            tmpData.booskatxt = data[1];
            tmpData.tipstitle = data[2];
            tmpData.tipstxt = data[3];


            if (check_TipsData(tmpData)) { return tmpData; }
            else { return null; }
        }
        else
        {
            return null;
        }
    }

    private static bool check_TipsData(TipsData tipsdata)
    {
        MatchCollection tmpMC;
        // The id must be "ht" followed only by digits. "ht12" passes, while "HT12", "ht" and
        // "ht1a" fail, as does any row, such as a heading, whose first cell has another form.
        tmpMC = Regex.Matches(tipsdata.id, "^ht\\d+$");
        if (tmpMC.Count > 0)
        {
            return true;
        }
        return false;
    }
    #endregion

    #region TorophyData
    /// <summary>
    /// Neither cleared nor loaded by LoadAllData. It loads on the first getTorophyData_All call and
    /// then stays.
    /// </summary>
    private static TorophyData[] TorophyData_All = null;
    /// <summary>
    /// トロフィーデータを全て返す
    /// </summary>
    /// <returns>The torophy data_ all.</returns>
    public static TorophyData[] getTorophyData_All()
    {
        if (TorophyData_All == null)
        {

            string[] strs = getData_byfname(FNAME_TOROPHY);
            if (strs != null)
            {

                List<TorophyData> list = new List<TorophyData>();

                string errorLine = string.Empty;

                for (int n = 0; n < strs.Length; n++)
                {
                    string[] strsub = strs[n].Split(',');
                    for (int i = 0; i < strsub.Length; i++)
                    {
                        if (strsub[i].Equals(NULL_STRING))
                        {
                            strsub[i] = string.Empty;
                        }
                    }
                    TorophyData tmp = data_to_TorophyData(strsub);
                    if (tmp != null)
                    {

                        list.Add(tmp);
                    }
                    else
                    {

                        if (errorLine == null || errorLine.Equals(string.Empty))
                        {
                            errorLine = "不適切なデータ:\n\tファイル名:" + FNAME_TOROPHY + "\n\t行数:" + (n + 1);
                        }
                        else
                        {

                            errorLine += "," + (n + 1);
                        }
                    }
                }

                if (isDebug && errorLine != null && !errorLine.Equals(string.Empty))
                {
                    Debug.Log(errorLine);
                }



                // ToArray keeps the accepted rows in file order; rejected rows leave no gaps.
                TorophyData_All = list.ToArray();
            }
            else
            {
                return null;
            }

        }

        return TorophyData_All;
    }
    /// <summary>
    /// 行データからトロフィーデータに変換
    /// </summary>
    /// <returns>The to torophy data.</returns>
    /// <param name="data">Data.</param>
    private static TorophyData data_to_TorophyData(string[] data)
    {
        // Needs at least 8 columns: 0 id, 1–3 BTitle, STitle, GTitle, 4 tTex, 5–7 BCnt, SCnt,
        // GCnt. The counts stay strings, and check_TorophyData only verifies that they are digits.
        if (data != null && data.Length >= 8)
        {
            TorophyData tmpData = new TorophyData();
            tmpData.id = data[0];
            tmpData.BTitle = data[1];
            tmpData.STitle = data[2];
            tmpData.GTitle = data[3];
            tmpData.tTex = data[4];
            tmpData.BCnt = data[5];
            tmpData.SCnt = data[6];
            tmpData.GCnt = data[7];

            if (check_TorophyData(tmpData)) { return tmpData; }
            else { return null; }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// The id and all three counts must be digit-only. "10" passes, while "10a", "-1" and empty
    /// cells fail.
    /// </summary>
    private static bool check_TorophyData(TorophyData torophydata)
    {
        if (torophydata.id == null) { return false; }

        MatchCollection tmpMC;
        MatchCollection BMC;
        MatchCollection SMC;
        MatchCollection GMC;

        tmpMC = Regex.Matches(torophydata.id, "^\\d+$");
        BMC = Regex.Matches(torophydata.BCnt, "^\\d+$");
        SMC = Regex.Matches(torophydata.SCnt, "^\\d+$");
        GMC = Regex.Matches(torophydata.GCnt, "^\\d+$");

        if (tmpMC.Count > 0 && BMC.Count > 0
           && SMC.Count > 0 && GMC.Count > 0)
        {
            return true;
        }

        return false;
    }
    #endregion


    #region Weather_caseNodataData
    /// <summary>
    /// Twelve slots, indexed by case number minus one. A case with no valid row leaves its slot
    /// null, so readers must expect null entries.
    /// </summary>
    private static int[][] Weather_caseNodata = null;

    /// <summary>
    /// データ毎にランダムな天気になる確立を格納した一次元配列の
    /// 二次元配列
    /// </summary>
    /// <returns>The weather_case nodata.</returns>
    public static int[][] get_Weather_caseNodata()
    {
        // Each row names its case in column 0. A row is stored only when it has at least 9 columns
        // and a case from 1 to 12; case 3, for example, goes to index 2. A later row with the same
        // case overwrites an earlier one, and all other rows are reported as rejected.
        if (Weather_caseNodata == null)
        {

            string[] strs = getData_byfname(FNAME_RANDOM_WEATHER);
            if (strs != null)
            {

                Weather_caseNodata = new int[12][];

                string errorLine = string.Empty;

                for (int n = 0; n < strs.Length; n++)
                {
                    string[] strsub = strs[n].Split(',');
                    for (int i = 0; i < strsub.Length; i++)
                    {
                        if (strsub[i].Equals(NULL_STRING))
                        {
                            strsub[i] = string.Empty;
                        }
                    }
                    int[] weatherdata_int = data_to_WeatherData(strsub);
                    int case_n = 0;
                    if (strsub != null && strsub.Length > 0) { case_n = myParseInt(strsub[0]); }
                    if (weatherdata_int != null && case_n > 0 && case_n <= 12)
                    {
                        Weather_caseNodata[case_n - 1] = weatherdata_int;
                    }
                    else
                    {
                        if (errorLine == null || errorLine.Equals(string.Empty))
                        {
                            errorLine = "不適切なデータ:\n\tファイル名:" + FNAME_RANDOM_WEATHER + "\n\t行数:" + (n + 1);
                        }
                        else
                        {

                            errorLine += "," + (n + 1);
                        }
                    }
                }

                if (isDebug && errorLine != null && !errorLine.Equals(string.Empty))
                {
                    Debug.Log(errorLine);
                }

            }
            else
            {
                return null;
            }
        }
        //そらのデータ
        return Weather_caseNodata;
    }
    /// <summary>
    /// 行の値から数値の配列に変換
    /// </summary>
    /// <returns>The to weather data.</returns>
    /// <param name="data">Data.</param>
    private static int[] data_to_WeatherData(string[] data)
    {
        // Columns 1–8 become the eight values in order; column 0, the case number, is read by the
        // caller instead. Non-numeric cells become 0.
        if (data != null && data.Length >= 9)
        {
            int[] Cdata = new int[8];
            Cdata[0] = myParseInt(data[1]);
            Cdata[1] = myParseInt(data[2]);
            Cdata[2] = myParseInt(data[3]);
            Cdata[3] = myParseInt(data[4]);
            Cdata[4] = myParseInt(data[5]);
            Cdata[5] = myParseInt(data[6]);
            Cdata[6] = myParseInt(data[7]);
            Cdata[7] = myParseInt(data[8]);

            return Cdata;
        }
        else
        {
            return null;
        }
    }


    #endregion

    #region ObjectPos
    /// <summary>
    /// Loaded once by getObjectPosData_All. The three name lists below are rebuilt during that
    /// load.
    /// </summary>
    private static ObjectPosData[] ObjectPosData_All = null;
    /// <summary>
    /// Names of accepted object rows, grouped by genre: genre 2 goes here, 3 to
    /// ImageName_Silhouette and 4 to ImageName_ObjTokusyu. Other genres appear only in
    /// ObjectPosData_All.
    /// </summary>
    public static List<string> ImageName_ObjSora = new List<string>();
    public static List<string> ImageName_Silhouette = new List<string>();
    public static List<string> ImageName_ObjTokusyu = new List<string>();
    /// <summary>
    /// オブジェクトポジションを全て返す
    /// </summary>
    /// <returns>The object position data_ all.</returns>
    public static ObjectPosData[] getObjectPosData_All()
    {
        // Loads the object-position table once. The three name lists are reset before the source
        // is read. With no source they stay empty, the method returns null, and the cache stays
        // null for a later retry.
        if (ObjectPosData_All == null)
        {
            ImageName_ObjSora = new List<string>();
            ImageName_Silhouette = new List<string>();
            ImageName_ObjTokusyu = new List<string>();
            string[] strs = getData_byfname(FNAME_OBJECT_POS);
            if (strs != null)
            {
                List<ObjectPosData> list = new List<ObjectPosData>();

                string errorLine = string.Empty;
                for (int n = 0; n < strs.Length; n++)
                {
                    string[] strsub = strs[n].Split(',');
                    for (int i = 0; i < strsub.Length; i++)
                    {
                        if (strsub[i].Equals(NULL_STRING))
                        {
                            strsub[i] = string.Empty;
                        }
                    }

                    ObjectPosData tmp = data_to_ObjectPosData(strsub);
                    if (tmp != null)
                    {
                        list.Add(tmp);
                        switch (tmp.genre)
                        {
                            case 2: ImageName_ObjSora.Add(tmp.name); break;
                            case 3: ImageName_Silhouette.Add(tmp.name); break;
                            case 4: ImageName_ObjTokusyu.Add(tmp.name); break;
                            default: break;
                        }
                    }
                    else
                    {
                        if (errorLine == null || errorLine.Equals(string.Empty))
                        {
                            errorLine = "不適切なデータ:\n\tファイル名:" + FNAME_OBJECT_POS + "\n\t行数:" + (n + 1);
                        }
                        else
                        {
                            errorLine += "," + (n + 1);
                        }
                    }
                }

                if (isDebug && errorLine != null && !errorLine.Equals(string.Empty))
                {
                    Debug.Log(errorLine);
                }
                // ToArray keeps file order, which getObjectPosData_byname relies on to return the
                // first row with a given name.
                ObjectPosData_All = list.ToArray();
            }
        }

        return ObjectPosData_All;
    }

    /// <summary>
    /// Returns the entries of one genre in table order, or an empty array when there are none.
    /// </summary>
    public static ObjectPosData[] getObjectPosData_bygenre(int genre)
    {
        ObjectPosData_All = getObjectPosData_All();

        List<ObjectPosData> resultList = new List<ObjectPosData>();

        foreach (ObjectPosData data in ObjectPosData_All)
        {
            if (data.genre == genre)
            {
                resultList.Add(data);
            }
        }
        return resultList.ToArray();
    }

    /// <summary>
    /// Returns the first entry whose name equals name exactly, or null.
    /// </summary>
    public static ObjectPosData getObjectPosData_byname(string name)
    {
        ObjectPosData_All = getObjectPosData_All();

        List<ObjectPosData> resultList = new List<ObjectPosData>();

        foreach (ObjectPosData data in ObjectPosData_All)
        {
            if (data.name.Equals(name))
            {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// 行データからCSVデータに変換
    /// </summary>
    /// <returns>The to object position data.</returns>
    /// <param name="data">Data.</param>
    private static ObjectPosData data_to_ObjectPosData(string[] data)
    {
        // Needs at least 8 columns: 0 name, 1 genre, 2–3 x and y (z is 0), 4 Not_ZukanGenre, 5
        // colon-separated ids, 6–7 up to two pairBG names. An optional column 8 gives
        // flashImage_name, which is empty when the column is absent.
        if (data != null && data.Length >= 8)
        {
            ObjectPosData tmpData = new ObjectPosData();

            tmpData.name = data[0];
            tmpData.genre = myParseInt(data[1]);
            tmpData.pos = new Vector3(myParseFloat(data[2]), myParseFloat(data[3]), 0);
            tmpData.Not_ZukanGenre = myParseInt(data[4]);
            if (tmpData.Not_ZukanIDs == null) { tmpData.Not_ZukanIDs = new List<string>(); }
            if (!data[5].Equals(string.Empty))
            {
                // "z1:z2" gives ["z1", "z2"]. Because of StringSplitOptions.None, "z1::z2" also
                // keeps an empty id between the two.
                string[] strs = data[5].Split(new string[] { ":" }, StringSplitOptions.None);
                foreach (string str in strs) { tmpData.Not_ZukanIDs.Add(str); }
            }
            // Only non-empty cells are added, so pairBG may hold zero, one or two names.
            if (!data[6].Equals(string.Empty)) { tmpData.pairBG.Add(data[6]); }
            if (!data[7].Equals(string.Empty)) { tmpData.pairBG.Add(data[7]); }
            if (data.Length > 8) // 光らせる画像名の列がある場合
            {
                tmpData.flashImage_name = data[8];
            }
            else
            {
                tmpData.flashImage_name = string.Empty;
            }
            if (check_ObjectPosData(tmpData)) { return tmpData; }
            else { return null; }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// The name is the only required cell; it is the key getObjectPosData_byname searches by.
    /// </summary>
    private static bool check_ObjectPosData(ObjectPosData objectposdata)
    {
        if (objectposdata.name == null || objectposdata.name.Equals(string.Empty))
        {
            return false;
        }
        return true;
    }

    #endregion

    #region BGNameData

    /// <summary>
    /// One entry per accepted hour row of the BGSetting table.
    /// </summary>
    private static BGSettingData_BGSora[] BGSoraList = null;

    /// <summary>
    /// Loads the hour table once. With no source it returns and leaves BGSoraList null.
    /// </summary>
    public static void Load_BGNameList_BothWeather()
    {
        if (BGSoraList == null)
        {
            string[] strs = getData_byfname(FNAME_BG_SETTING);
            if (strs != null)
            {
                List<BGSettingData_BGSora> list = new List<BGSettingData_BGSora>();

                string errorLine = string.Empty;
                for (int n = 0; n < strs.Length; n++)
                {
                    string[] strsub = strs[n].Split(',');
                    for (int i = 0; i < strsub.Length; i++)
                    {
                        if (strsub[i].Equals(NULL_STRING))
                        {
                            strsub[i] = string.Empty;
                        }
                    }

                    BGSettingData_BGSora tmp = data_to_BGSettingSoraData(strsub);
                    if (tmp != null)
                    {
                        list.Add(tmp);
                    }
                    else
                    {
                        if (errorLine == null || errorLine.Equals(string.Empty))
                        {
                            errorLine = "不適切なデータ:\n\tファイル名:" + FNAME_BG_SETTING + "\n\t行数:" + (n + 1);
                        }
                        else
                        {
                            errorLine += "," + (n + 1);
                        }
                    }
                }

                if (isDebug && errorLine != null && !errorLine.Equals(string.Empty))
                {
                    Debug.Log(errorLine);
                }
                BGSoraList = list.ToArray();
            }
            else
            {
                return;
            }
        }
    }


    /// <summary>
    /// 時間に応じた晴れ天気背景画像リストを返す
    /// </summary>
    /// <returns>The B gname list_ good weathe r_by hour.</returns>
    /// <param name="Hour">Hour.</param>
    public static Dictionary<string, int> get_BGNameList_GoodWeather_byHour(int Hour)
    {
        // Loads the table on demand, then returns the GoodWeatherBG dictionary of the first row
        // for Hour. This is the stored instance, so changes made by a caller alter the cached
        // data. An hour with no row gives a new empty dictionary.
        if (BGSoraList == null) { Load_BGNameList_BothWeather(); }
        foreach (BGSettingData_BGSora tmp in BGSoraList)
        {
            if (tmp.Hour == Hour)
            {
                return tmp.GoodWeatherBG;
            }
        }
        return new Dictionary<string, int>();
    }
    /// <summary>
    /// 時間に応じた雨曇天候背景画像リストを返す
    /// </summary>
    /// <returns>The B gname list_ bad weathe r_by hour.</returns>
    /// <param name="Hour">Hour.</param>
    public static Dictionary<string, int> get_BGNameList_BadWeather_byHour(int Hour)
    {
        // Same lookup as the good-weather version, but returns the row's BadWeatherBG dictionary.
        if (BGSoraList == null) { Load_BGNameList_BothWeather(); }
        foreach (BGSettingData_BGSora tmp in BGSoraList)
        {
            if (tmp.Hour == Hour)
            {
                return tmp.BadWeatherBG;
            }
        }
        return new Dictionary<string, int>();
    }
    /// <summary>
    /// 行データから時刻から背景画像リストに変換
    /// </summary>
    /// <returns>The to BGS etting sora data.</returns>
    /// <param name="data">Data.</param>
    private static BGSettingData_BGSora data_to_BGSettingSoraData(string[] data)
    {
        // Needs at least 11 columns: 0 hour, 1–6 up to three good-weather (name, number) pairs,
        // 7–10 up to two bad-weather pairs. The hour must be digits only, so "-1" or a non-numeric
        // first cell rejects the row here.
        if (data != null && data.Length >= 11)
        {
            BGSettingData_BGSora tmpData = new BGSettingData_BGSora();
            MatchCollection tmpMC = Regex.Matches(data[0], "^\\d+$");
            if (tmpMC.Count > 0)
            {
                tmpData.Hour = myParseInt(data[0]);
            }
            else
            {
                return null;
            }

            Dictionary<string, int> GoodWeatherBG_tmp = new Dictionary<string, int>();
            Dictionary<string, int> BadWeatherBG_tmp = new Dictionary<string, int>();
            // Pairs are read left to right and stop at the first incomplete one, so a pair after a
            // gap is ignored. A repeated name keeps its first number. Once "-" cells are empty,
            // the row "6,a,3,b,1,-,-,c,2,-,-" gives good {a: 3, b: 1} and bad {c: 2}.
            for (int i = 0; i < 3; i++)
            {
                if (!data[1 + i * 2].Equals(string.Empty) && !data[2 + i * 2].Equals(string.Empty))
                {
                    if (!GoodWeatherBG_tmp.ContainsKey(data[1 + i * 2]))
                    {
                        GoodWeatherBG_tmp.Add(data[1 + i * 2], myParseInt(data[2 + i * 2]));
                    }
                }
                else
                {
                    break;
                }
            }
            tmpData.GoodWeatherBG = GoodWeatherBG_tmp;
            for (int i = 0; i < 2; i++)
            {
                if (!data[7 + i * 2].Equals(string.Empty) && !data[8 + i * 2].Equals(string.Empty))
                {
                    if (!BadWeatherBG_tmp.ContainsKey(data[7 + i * 2]))
                    {
                        BadWeatherBG_tmp.Add(data[7 + i * 2], myParseInt(data[8 + i * 2]));
                    }
                }
                else
                {
                    break;
                }
            }
            tmpData.BadWeatherBG = BadWeatherBG_tmp;
            if (check_BGSettingData_BGSora(tmpData)) { return tmpData; }
            else { return null; }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Requires an hour from 0 to 23 and at least one entry in each dictionary, so every accepted
    /// hour has both lists.
    /// </summary>
    private static bool check_BGSettingData_BGSora(BGSettingData_BGSora BGSettingSoraData)
    {
        if (BGSettingSoraData.Hour >= 0 && BGSettingSoraData.Hour < 24 &&
           BGSettingSoraData.GoodWeatherBG.Count > 0 &&
           BGSettingSoraData.BadWeatherBG.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Shares its name with its element type. It is not cleared by LoadAllData(true) and is loaded
    /// only on the first get_BGSettingData_BGYama_All call.
    /// </summary>
    private static BGSettingData_BGYama[] BGSettingData_BGYama = null;

    /// <summary>
    /// Loads the BGYama table once. With no source it returns null and leaves the cache null for a
    /// retry.
    /// </summary>
    public static BGSettingData_BGYama[] get_BGSettingData_BGYama_All()
    {
        if (BGSettingData_BGYama == null)
        {
            string[] strs = getData_byfname(FNAME_BG_SETTING_BGYAMA);
            if (strs != null)
            {
                List<BGSettingData_BGYama> list = new List<BGSettingData_BGYama>();

                string errorLine = string.Empty;
                for (int n = 0; n < strs.Length; n++)
                {
                    string[] strsub = strs[n].Split(',');
                    for (int i = 0; i < strsub.Length; i++)
                    {
                        if (strsub[i].Equals(NULL_STRING))
                        {
                            strsub[i] = string.Empty;
                        }
                    }

                    BGSettingData_BGYama tmp = data_to_BGSettingYamaData(strsub);
                    if (tmp != null)
                    {
                        list.Add(tmp);
                    }
                    else
                    {
                        if (errorLine == null || errorLine.Equals(string.Empty))
                        {
                            errorLine = "不適切なデータ:\n\tファイル名:" + FNAME_BG_SETTING_BGYAMA + "\n\t行数:" + (n + 1);
                        }
                        else
                        {
                            errorLine += "," + (n + 1);
                        }
                    }
                }

                if (isDebug && errorLine != null && !errorLine.Equals(string.Empty))
                {
                    Debug.Log(errorLine);
                }
                BGSettingData_BGYama = list.ToArray();
            }
            else
            {
                return null;
            }
        }

        return BGSettingData_BGYama;
    }
    /// <summary>
    /// 行データから背景画像リストに変換
    /// </summary>
    /// <returns>The to BGS etting yama data.</returns>
    /// <param name="data">Data.</param>
    private static BGSettingData_BGYama data_to_BGSettingYamaData(string[] data)
    {
        // Needs at least 7 columns: 0 Month, then up to two triples at columns 1–3 and 4–6, each
        // giving fName_mainBG, fName_yama and p. Reading stops at the first incomplete triple, and
        // a row with no complete triple is rejected.
        if (data != null && data.Length >= 7)
        {
            BGSettingData_BGYama tmpData = new BGSettingData_BGYama();
            tmpData.Month = myParseInt(data[0]);
            List<BGYama_Data> BGDatas_tmp = new List<BGYama_Data>();
            for (int i = 0; i < 2; i++)
            {
                if (!data[1 + i * 3].Equals(string.Empty) && !data[2 + i * 3].Equals(string.Empty) && !data[3 + i * 3].Equals(string.Empty))
                {
                    BGYama_Data tmp = new BGYama_Data();
                    tmp.fName_mainBG = data[1 + i * 3];
                    tmp.fName_yama = data[2 + i * 3];
                    tmp.p = myParseInt(data[3 + i * 3]);
                    BGDatas_tmp.Add(tmp);
                }
                else
                {
                    break;
                }
            }
            if (BGDatas_tmp.Count > 0) { tmpData.BGData = BGDatas_tmp.ToArray(); }
            else { return null; }
            if (check_BGSettingData_BGYama(tmpData)) { return tmpData; }
            else { return null; }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Month must lie between 1 and 12.
    /// </summary>
    private static bool check_BGSettingData_BGYama(BGSettingData_BGYama BGSettingData)
    {
        if (BGSettingData.Month > 0 && BGSettingData.Month <= 12 &&
           BGSettingData.BGData != null && BGSettingData.BGData.Length > 0)
        {
            return true;
        }
        return false;

    }

    #endregion

    #region 型変換

    /// <summary>
    /// 文字列的に数値に変換できるものだったら
    /// 強制でint型に変換できる
    /// </summary>
    /// <returns>The m yP arse int.</returns>
    /// <param name="str">String.</param>
    public static int myParseInt(string str)
    {
        // Removes ASCII and full-width spaces, then accepts only an optional minus followed by
        // digits. "12 3" gives 123 and "-4" gives -4, while "+5", "1.5", "" and null give 0. A
        // digit string beyond the int range passes the pattern, and int.Parse then throws
        // OverflowException.
        if (str != null)
        {
            str = str.Replace (" ", string.Empty);
            str = str.Replace ("　", string.Empty);
            MatchCollection tmpMC = Regex.Matches(str, @"^-?\d+$");
            if (tmpMC.Count > 0)
            {
                return int.Parse(str);
            }
            else { return 0; }
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// 文字列的に数値に変換できるものだったら
    /// 強制でfloat方に変換できる
    /// </summary>
    /// <returns>The m yP arse float.</returns>
    /// <param name="str">String.</param>
    public static float myParseFloat(string str)
    {
        // Removes the same spaces, then accepts an optional minus, digits, and an optional point
        // followed by more digits. "2.5" and "-3" parse, while ".5", "1e3" and "1,5" give 0.
        // InvariantCulture makes '.' the decimal separator whatever the device locale.
        if (str != null)
        {
            str = str.Replace (" ", string.Empty);
            str = str.Replace ("　", string.Empty);
            MatchCollection tmpMC = Regex.Matches(str, @"^-?\d+\.?\d*$");
            if (tmpMC.Count > 0)
            {
                return float.Parse(str, System.Globalization.CultureInfo.InvariantCulture);
            }
            else { return 0f; }
        }
        else
        {
            return 0f;
        }
    }
    #endregion

    #region PNG関係
    /// <summary>
    /// 必要に応じて指定パスのPNGデータをbyte配列で返す
    /// </summary>
    /// <returns>The png file.</returns>
    /// <param name="path">Path.</param>
    public static byte[] ReadPngFile(string path)
    {

        // Reads the whole file into one array sized from the stream length. Closing the
        // BinaryReader also closes the FileStream. If opening or reading throws, the exception
        // reaches the caller.
        FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
        BinaryReader bin = new BinaryReader(fileStream);
        byte[] values = bin.ReadBytes((int)bin.BaseStream.Length);

        bin.Close();

        return values;
    }
    #endregion

    #region GameDataをJSON形式でファイルに保存する用


    /// <summary>
    /// JSON形式でデータをファイルに保存する
    /// </summary>
    public static void Save()
    {
        // Layout of the stored file, shared with Load: an int32 byte count, the IV as UTF-8 bytes,
        // another int32 byte count, then the Base64 text of the ciphertext as UTF-8 bytes. Loading
        // first ensures gamedata has been read from disk before the file is overwritten.
        if (!isLoaded)
        {
            Load();
        }

        // With no game data nothing is written, and any existing file is left as it is.
        if (GameControll.gamedata != null)
        {
            string storageFolderPath = Application.persistentDataPath + "/" + storage_name;
            string savePath = storageFolderPath + "/" + savedata_name;
            string tmpPath = storageFolderPath + "/tmp_" + savedata_name;

            // 保存先ディレクトリを作成する
            Directory.CreateDirectory(storageFolderPath);

            // Registers the converters before ToJson, so float fields are written through the
            // double overload.
            settingJson();
            string json_str = JsonMapper.ToJson(GameData_To_GameDataJSON(GameControll.gamedata));
            string iv, base64;
            EncryptAesBase64(json_str, out iv, out base64);
            byte[] saveFileIv = System.Text.Encoding.UTF8.GetBytes(iv);
            byte[] saveFileData = System.Text.Encoding.UTF8.GetBytes(base64);

            // The record is written to tmp_SaveData.bin first and copied over the save afterwards.
            // A failure while writing therefore leaves the previous save file intact.
            using (FileStream fileStream = new FileStream(tmpPath, FileMode.Create, FileAccess.Write))
            using (BinaryWriter binaryWriter = new BinaryWriter(fileStream))
            {
                binaryWriter.Write(saveFileIv.Length);
                binaryWriter.Write(saveFileIv);
                binaryWriter.Write(saveFileData.Length);
                binaryWriter.Write(saveFileData);
                // Closing the writer here flushes every byte into the temp file before File.Copy
                // reads it. The using blocks then dispose objects that are already closed.
                binaryWriter.Close();
                // overwrite true replaces an existing save, and the temp file is removed
                // afterwards.
                File.Copy(tmpPath, savePath, true);
                File.Delete(tmpPath);
            }

        }
    }

    /// <summary>
    /// JSON形式でデータファイルを読み込む
    /// </summary>
    public static void Load()
    {
        // gamedata is first set to defaults and check_SPTypeItem runs on them. Only when the save
        // file exists are the defaults replaced by the stored data. If reading or decrypting
        // throws, the defaults stay in gamedata, and because the flag is already set, Load does
        // not try again.
        if (!isLoaded)
        {
            isLoaded = true;
            GameControll.gamedata = getDefaultGamedata();
            GameControll.check_SPTypeItem();

            string filePath = Application.persistentDataPath + "/" + storage_name + "/" + savedata_name;

            if (File.Exists(filePath))
            {
                byte[] loadFileData = null;
                byte[] loadFileIv = null;
                using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                using (BinaryReader binaryReader = new BinaryReader(fileStream))
                {
                    int count;
                    // Reads the two length-prefixed blocks in the order Save wrote them: the IV
                    // first, then the Base64 ciphertext.
                    count = binaryReader.ReadInt32();
                    loadFileIv = binaryReader.ReadBytes(count);
                    count = binaryReader.ReadInt32();
                    loadFileData = binaryReader.ReadBytes(count);
                    binaryReader.Close();
                }
                string decodeStr;
                string iv = System.Text.Encoding.UTF8.GetString(loadFileIv);
                string base64 = System.Text.Encoding.UTF8.GetString(loadFileData);
                DecryptAesBase64(base64, iv, out decodeStr);

                //GameDataをJSON化できるクラスに変換
                settingJson();
                // The conversion starts from getDefaultGamedata. Ids added to the tables since the
                // file was written get default entries, and stored ids keep their saved values.
                GameControll.gamedata = GameDataJSON_To_GameData(JsonMapper.ToObject<GameDataJSON>(decodeStr));

            }
        }

    }

    /// <summary>
    /// 暗号化してBase64形式に変換する
    /// </summary>
    /// <param name="json">変換したい文字列</param>
    /// <param name="iv">暗号化に使った初期化ベクトル</param>
    /// <param name="base64">ベース64に変換されたデータ</param>
    public static void EncryptAesBase64(string json, out string iv, out string base64)
    {
        // The pipeline is UTF-8 bytes, then AES-CBC with a fresh IV, then Base64 so the ciphertext
        // can be stored as text. The IV is returned separately and must be stored with the data.
        byte[] jsonBin = System.Text.Encoding.UTF8.GetBytes(json);
        byte[] signed;
        EncryptAes(jsonBin, out iv, out signed);
        base64 = Convert.ToBase64String(signed);
    }

    /// <summary>
    /// 暗号化されたデータと鍵から暗号を解読する
    /// </summary>
    /// <param name="base64">暗号が解除できるデータ</param>
    /// <param name="iv">解読できる鍵</param>
    /// <param name="json">正解の文章</param>
    public static void DecryptAesBase64(string base64, string iv, out string json)
    {
        byte[] signed = Convert.FromBase64String(base64);
        byte[] jsonBin;
        DecryptAes(signed, iv, out jsonBin);
        // DecryptAes leaves zero bytes after the plaintext, and Trim('\0') removes them. It would
        // also strip '\0' characters at either end of genuine text.
        json = System.Text.Encoding.UTF8.GetString(jsonBin).Trim('\0');
    }

    /// <summary>
    /// ゲームデータを暗号化するメソッド
    /// </summary>
    /// <param name="src">暗号化したいバイト配列のデータ</param>
    /// <param name="iv">初期化ベクトル</param>
    /// <param name="dst">暗号された文字列データ</param>
    public static void EncryptAes(byte[] src, out string iv, out byte[] dst)
    {
        // Each call draws a new 16-character IV. Its characters are ASCII, one UTF-8 byte each,
        // giving the 16 bytes a 128-bit block needs. The key's UTF-8 encoding must be 32 bytes
        // long to match KeySize 256.
        iv = CreatePassword(EncryptPasswordCount);
        dst = null;

        using (RijndaelManaged rijndael = new RijndaelManaged())
        {
            rijndael.Padding = PaddingMode.PKCS7;
            // PKCS7 adds 1–16 bytes of padding up to the next multiple of 16, so 100 plaintext
            // bytes give 112 ciphertext bytes and 32 give 48.
            rijndael.Mode = CipherMode.CBC;
            rijndael.KeySize = 256;
            rijndael.BlockSize = 128;

            byte[] key = System.Text.Encoding.UTF8.GetBytes(EncryptKey);
            byte[] vec = System.Text.Encoding.UTF8.GetBytes(iv);

            using (ICryptoTransform encryptor = rijndael.CreateEncryptor(key, vec))
            using (MemoryStream memoryStream = new MemoryStream())
            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
            {
                cryptoStream.Write(src, 0, src.Length);
                // FlushFinalBlock writes the padded last block. Without it, the array read next
                // would lack that final block.
                cryptoStream.FlushFinalBlock();
                dst = memoryStream.ToArray();
            }
        }

    }

    /// <summary>
    /// ゲームデータを復号化するメソッド
    /// </summary>
    /// <param name="src">復号化したいゲームデータのデータ</param>
    /// <param name="iv">復号に必要な初期化ベクトル</param>
    /// <param name="dst">ゲームデータを復号して文字列になったデータ</param>
    public static void DecryptAes(byte[] src, string iv, out byte[] dst)
    {
        // The key and IV must be the same ones EncryptAes used for this data. dst is sized to the
        // ciphertext, which is always longer than the plaintext.
        dst = new byte[src.Length];

        using (RijndaelManaged rijndael = new RijndaelManaged())
        {
            rijndael.Padding = PaddingMode.PKCS7;
            rijndael.Mode = CipherMode.CBC;
            rijndael.KeySize = 256;
            rijndael.BlockSize = 128;

            byte[] key = System.Text.Encoding.UTF8.GetBytes(EncryptKey);
            byte[] vec = System.Text.Encoding.UTF8.GetBytes(iv);

            using (ICryptoTransform decryptor = rijndael.CreateDecryptor(key, vec))
            using (MemoryStream memoryStream = new MemoryStream(src))
            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
            {
                // Read may return part of the plaintext, so it is called until it returns 0. dst is
                // sized to the ciphertext length, which is longer than the plaintext by the PKCS7
                // padding (1 to 16 bytes). The unused tail stays zero, and DecryptAesBase64 trims
                // those '\0' bytes.
                int offset = 0, readCnt;
                while ((readCnt = cryptoStream.Read(dst, offset, dst.Length - offset)) > 0)
                {
                    offset += readCnt;
                }
            }
        }

    }

    /// <summary>
    /// ランダムな文字列を生成する
    /// </summary>
    /// <param name="count">生成する文字数</param>
    public static string CreatePassword(int count)
    {
        // Appends count characters, each chosen by UnityEngine.Random.Range(0, 62). Its upper
        // bound is exclusive, so any of the 62 alphabet characters can appear. The loop counts
        // down, but only the number of passes matters.
        StringBuilder stringBuilder = new StringBuilder(count);
        for (int i = count - 1; i >= 0; --i)
        {
            stringBuilder.Append(PasswordChars[UnityEngine.Random.Range(0, PasswordCharsLength)]);
        }

        return stringBuilder.ToString();
    }
    /// <summary>
    /// JSONファイルの設定用メソッド
    /// </summary>
    public static void settingJson()
    {
        // Registered once per process. Float values are exported as double, JSON doubles are
        // imported into float fields, and JSON ints are imported into long fields, which lets
        // LitJson fill long members from small numbers.
        if (!isJsonSetting)
        {
            isJsonSetting = true;
            JsonMapper.RegisterExporter<float>((obj, writer) => { writer.Write(Convert.ToDouble(obj)); });
            JsonMapper.RegisterImporter<double, float>((input) => { return Convert.ToSingle(input); });
            JsonMapper.RegisterImporter<Int32, Int64>((input) => { return Convert.ToInt64(input); });
        }
    }


    /// <summary>
    /// デフォルトのゲームデータを返す
    /// </summary>
    /// <returns>The default gamedata.</returns>
    public static GameData getDefaultGamedata()
    {
        // Builds a fresh save: SP at GameControll.SP_MAX, flags false, counters 0, dates default,
        // BGM volume 4, SE volume 10, notifications and GPS on, SPType min60. The encyclopedia,
        // animation and tip dictionaries get one entry (0 or false) per current table id, which
        // loads those tables if needed. TorophyRanks and showedNewsIDs start empty.
        GameData res_data = new GameData();
        res_data.ChatchCopy_showed = false;
        res_data.tutorial_showed = false;
        res_data.SP = GameControll.SP_MAX;
        res_data.datetime = default(System.DateTime);
        res_data.datetime_LastHeal_Sugotoku = default(System.DateTime);
        res_data.datetime_LastNotification = default(System.DateTime);
        res_data.datetime_LastShow_Reward = default(System.DateTime);
        ZukanData_All = getZukanData_All();
        res_data.ZukanShowCnt = new Dictionary<string, int>();
        foreach (ZukanData tmp in ZukanData_All)
        {
            if (!res_data.ZukanShowCnt.ContainsKey(tmp.id))
            {
                res_data.ZukanShowCnt.Add(tmp.id, 0);
            }
        }
        AnimationData_All = getAnimationData_All();
        res_data.CharaIsShow = new Dictionary<string, bool>();
        foreach (AnimationData tmp in AnimationData_All)
        {
            if (!res_data.CharaIsShow.ContainsKey(tmp.id))
            {
                res_data.CharaIsShow.Add(tmp.id, false);
            }
        }
        TipsData_All = getTipsData_All();
        res_data.IsgetTips = new Dictionary<string, bool>();
        foreach (TipsData tmp in TipsData_All)
        {
            if (!res_data.IsgetTips.ContainsKey(tmp.id))
            {
                res_data.IsgetTips.Add(tmp.id, false);
            }
        }
        res_data.TorophyRanks = new Dictionary<string, int>();
        res_data.BGMVolume = 4;
        res_data.SEVolume = 10;
        res_data.NotificationOn = true;
        res_data.GPSOn = true;
        res_data.OpenDoorCnt = 0;
        res_data.ScreenShotCnt = 0;
        res_data.AppliStartCnt = 0;
        res_data.SPType = SPType.min60;
        res_data.datetime_ItemExpirationDate = default(System.DateTime);
        res_data.showedNewsIDs = new List<string>();
        return res_data;
    }

    /// <summary>
    /// アップデート時に追加されたデータをセーブデータに反映する
    /// </summary>
    public static void UpdateSaveData_byScript()
    {
        // Adds save entries for ids that appeared in the animation and encyclopedia tables after
        // the save was made, keeping existing values; tip ids are not merged here. Both helpers
        // read the cached arrays directly, so those tables must be loaded first, as LoadAllData
        // does.
        UpdateSaveData_AnimationData();
        UpdateSaveData_ZukanData();

    }

    /// <summary>
    /// Adds a false entry for each animation id the save lacks; an id already in the save keeps its
    /// value.
    /// </summary>
    private static void UpdateSaveData_AnimationData()
    {
        foreach (AnimationData animationdata in AnimationData_All)
        {
            if (!GameControll.gamedata.CharaIsShow.ContainsKey(animationdata.id))
            {
                GameControll.gamedata.CharaIsShow.Add(animationdata.id, false);
            }
        }
    }

    /// <summary>
    /// Adds a 0 count for each encyclopedia id the save lacks; existing counts are untouched.
    /// </summary>
    private static void UpdateSaveData_ZukanData()
    {
        foreach (ZukanData zukandata in ZukanData_All)
        {
            if (!GameControll.gamedata.ZukanShowCnt.ContainsKey(zukandata.id))
            {
                GameControll.gamedata.ZukanShowCnt.Add(zukandata.id, 0);
            }
        }
    }

    /// <summary>
    /// Uses the fixed pattern that StringToDatetime recognises. A default DateTime becomes
    /// "0001-01-01 00:00:00", which parses back to the default. Fractions of a second are not kept.
    /// </summary>
    private static string DatetimeToString(System.DateTime datetime)
    {
        return datetime.ToString("yyyy-MM-dd HH:mm:ss");
    }

    /// <summary>
    /// Only text in exactly that pattern is parsed. Null or any other text gives default(DateTime)
    /// rather than an exception.
    /// </summary>
    private static System.DateTime StringToDatetime(string str)
    {
        if (str != null)
        {
            MatchCollection tmpMC;
            tmpMC = Regex.Matches(str, "^\\d{4}-\\d{2}-\\d{2} \\d{2}:\\d{2}:\\d{2}$");
            if (tmpMC.Count > 0)
            {
                return System.DateTime.ParseExact(str, "yyyy-MM-dd HH:mm:ss", null);
            }
            else { return default(System.DateTime); }
        }
        else
        {
            return default(System.DateTime);
        }
    }

    /// <summary>
    /// ゲームデータか JSON用に変換されたクラスの受取りパターンに変換する
    /// </summary>
    /// <returns>The to game data JSO.</returns>
    /// <param name="gamedata">Gamedata.</param>
    private static GameDataJSON GameData_To_GameDataJSON(GameData gamedata)
    {
        // Flattens GameData into JSON-friendly fields. Each dictionary becomes parallel key and
        // value arrays. A Dictionary's Keys and Values enumerate in the same order, so index i of
        // both arrays forms one entry. Dates become text, and SPType becomes its member name.
        GameDataJSON savedata = new GameDataJSON();
        savedata.ChatchCopy_showed = gamedata.ChatchCopy_showed;
        savedata.tutorial_showed = gamedata.tutorial_showed;
        savedata.SP = gamedata.SP;
        savedata.datetime_str = DatetimeToString(gamedata.datetime);
        savedata.datetime_LastNotification_str = DatetimeToString(gamedata.datetime_LastNotification);
        savedata.datetime_LastHeal_Sugotoku_str = DatetimeToString(gamedata.datetime_LastHeal_Sugotoku);
        savedata.datetime_LastShow_Reward_str = DatetimeToString(gamedata.datetime_LastShow_Reward);

        savedata.ZukanShowCnt_KeyList = gamedata.ZukanShowCnt.Keys.ToArray();
        savedata.ZukanShowCnt_ValueList = gamedata.ZukanShowCnt.Values.ToArray();

        savedata.CharaIsShow_KeyList = gamedata.CharaIsShow.Keys.ToArray();
        savedata.CharaIsShow_ValueList = gamedata.CharaIsShow.Values.ToArray();

        savedata.IsgetTips_KeyList = gamedata.IsgetTips.Keys.ToArray();
        savedata.IsgetTips_ValueList = gamedata.IsgetTips.Values.ToArray();

        savedata.TorophyRanks_KeyList = gamedata.TorophyRanks.Keys.ToArray();
        savedata.TorophyRanks_ValueList = gamedata.TorophyRanks.Values.ToArray();

        savedata.SEVolume = gamedata.SEVolume;
        savedata.BGMVolume = gamedata.BGMVolume;
        savedata.NotificationOn = gamedata.NotificationOn;
        savedata.GPSOn = gamedata.GPSOn;

        savedata.OpenDoorCnt = gamedata.OpenDoorCnt;
        savedata.ScreenShotCnt = gamedata.ScreenShotCnt;
        savedata.AppliStartCnt = gamedata.AppliStartCnt;

        // An SPType value outside the four named members leaves SPType_str unset.
        // GameDataJSON_To_GameData then reads it back as min60.
        switch (gamedata.SPType)
        {
            case SPType.min60: savedata.SPType_str = "min60"; break;
            case SPType.min30: savedata.SPType_str = "min30"; break;
            case SPType.min15: savedata.SPType_str = "min15"; break;
            case SPType.min1: savedata.SPType_str = "min1"; break;
        }

        // The expiry date is stored under the datetime_BuyItem_str name and read back from that
        // name in GameDataJSON_To_GameData.
        savedata.datetime_BuyItem_str = DatetimeToString(gamedata.datetime_ItemExpirationDate);
        savedata.showedNewsIDs_strList = gamedata.showedNewsIDs.ToArray();
        return savedata;
    }
    /// <summary>
    /// JSONからもらったデータをゲームデータの型に変換する
    /// </summary>
    /// <returns>The from game data JSO n_ to game data.</returns>
    /// <param name="gamedata_json">Gamedata json.</param>
    private static GameData GameDataJSON_To_GameData(GameDataJSON gamedata_json)
    {
        // Merges stored values into a default save. Stored keys overwrite defaults or are added,
        // and defaults absent from the file remain. Each value array is read at its key's index,
        // so it must be at least as long as its key array.
        GameData gamedata = getDefaultGamedata();
        gamedata.ChatchCopy_showed = gamedata_json.ChatchCopy_showed;
        gamedata.tutorial_showed = gamedata_json.tutorial_showed;
        gamedata.SP = gamedata_json.SP;
        gamedata.datetime = StringToDatetime(gamedata_json.datetime_str);
        gamedata.datetime_LastNotification = StringToDatetime(gamedata_json.datetime_LastNotification_str);
        gamedata.datetime_LastHeal_Sugotoku = StringToDatetime(gamedata_json.datetime_LastHeal_Sugotoku_str);
        gamedata.datetime_LastShow_Reward = StringToDatetime(gamedata_json.datetime_LastShow_Reward_str);




        for (int i = 0; i < gamedata_json.ZukanShowCnt_KeyList.Length; i++)
        {
            if (gamedata.ZukanShowCnt.ContainsKey(gamedata_json.ZukanShowCnt_KeyList[i]))
            {
                gamedata.ZukanShowCnt[gamedata_json.ZukanShowCnt_KeyList[i]] = gamedata_json.ZukanShowCnt_ValueList[i];
            }
            else
            {
                gamedata.ZukanShowCnt.Add(gamedata_json.ZukanShowCnt_KeyList[i], gamedata_json.ZukanShowCnt_ValueList[i]);
            }
        }

        for (int i = 0; i < gamedata_json.CharaIsShow_KeyList.Length; i++)
        {
            if (gamedata.CharaIsShow.ContainsKey(gamedata_json.CharaIsShow_KeyList[i]))
            {
                gamedata.CharaIsShow[gamedata_json.CharaIsShow_KeyList[i]] = gamedata_json.CharaIsShow_ValueList[i];
            }
            else
            {
                gamedata.CharaIsShow.Add(gamedata_json.CharaIsShow_KeyList[i], gamedata_json.CharaIsShow_ValueList[i]);
            }
        }

        for (int i = 0; i < gamedata_json.IsgetTips_KeyList.Length; i++)
        {
            if (gamedata.IsgetTips.ContainsKey(gamedata_json.IsgetTips_KeyList[i]))
            {
                gamedata.IsgetTips[gamedata_json.IsgetTips_KeyList[i]] = gamedata_json.IsgetTips_ValueList[i];
            }
            else
            {
                gamedata.IsgetTips.Add(gamedata_json.IsgetTips_KeyList[i], gamedata_json.IsgetTips_ValueList[i]);
            }
        }

        for (int i = 0; i < gamedata_json.TorophyRanks_KeyList.Length; i++)
        {
            if (gamedata.TorophyRanks.ContainsKey(gamedata_json.TorophyRanks_KeyList[i]))
            {
                gamedata.TorophyRanks[gamedata_json.TorophyRanks_KeyList[i]] = gamedata_json.TorophyRanks_ValueList[i];
            }
            else
            {
                gamedata.TorophyRanks.Add(gamedata_json.TorophyRanks_KeyList[i], gamedata_json.TorophyRanks_ValueList[i]);
            }
        }

        gamedata.SEVolume = gamedata_json.SEVolume;
        gamedata.BGMVolume = gamedata_json.BGMVolume;
        gamedata.NotificationOn = gamedata_json.NotificationOn;
        gamedata.GPSOn = gamedata_json.GPSOn;

        gamedata.OpenDoorCnt = gamedata_json.OpenDoorCnt;
        gamedata.ScreenShotCnt = gamedata_json.ScreenShotCnt;
        gamedata.AppliStartCnt = gamedata_json.AppliStartCnt;

        // Unrecognised or missing SPType text falls back to min60, the default.
        switch (gamedata_json.SPType_str)
        {
            case "min60": gamedata.SPType = SPType.min60; break;
            case "min30": gamedata.SPType = SPType.min30; break;
            case "min15": gamedata.SPType = SPType.min15; break;
            case "min1": gamedata.SPType = SPType.min1; break;
            default: gamedata.SPType = SPType.min60; break;
        }

        gamedata.datetime_ItemExpirationDate = StringToDatetime(gamedata_json.datetime_BuyItem_str);
        // Copied into a new list, so the game data keeps no reference to the JSON object's array.
        gamedata.showedNewsIDs = new List<string>(gamedata_json.showedNewsIDs_strList);
        return gamedata;
    }
    #endregion

    #region TextureDataFetch用のリソース読み込み

    /// <summary>
    /// カスタマイズダウンロードオブジェクトか普通のオブジェクト ファイルから
    /// 指定のファイル画像なければ代わりの画像を返す
    /// </summary>
    /// <returns>The sprite_bypath.</returns>
    /// <param name="fName">F name.</param>
    public static Sprite getSprite_bypath(string fName, string NoData_fname)
    {
        // Lookup order: Updater's downloaded sprite, then Resources at fName, then Resources at
        // NoData_fname when that is not empty, then NoSpriteName. The result is null only if even
        // NoSpriteName cannot be loaded.
        Sprite res = Updater.getSpriteData(fName);
        if (res != null) { return res; }
        res = Resources.Load<Sprite>(fName);
        if (res == null)
        {
            if (!NoData_fname.Equals(string.Empty))
            {
                res = Resources.Load<Sprite>(NoData_fname);
            }
            if (res == null)
            {
                res = Resources.Load<Sprite>(NoSpriteName);
                return res;
            }
            else
            {
                return res;
            }
        }
        else
        {
            return res;
        }
    }
    /// <summary>
    /// カスタマイズダウンロードオブジェクトか普通のオブジェクト ファイルから
    /// 指定の画像なければから画像を返す
    /// </summary>
    /// <returns>The sprite_bypath.</returns>
    /// <param name="fName">F name.</param>
    public static Sprite getSprite_bypath(string fName)
    {
        // Same as the two-argument overload, without the NoData_fname step.
        Sprite res = Updater.getSpriteData(fName);
        if (res != null) { return res; }
        res = Resources.Load<Sprite>(fName);
        if (res != null) { return res; }
        else { return Resources.Load<Sprite>(NoSpriteName); }
    }

    /// <summary>
    /// テクスチャを返す
    /// </summary>
    /// <returns>The texture_bypath.</returns>
    /// <param name="fName">F name.</param>
    public static Texture getTexture_bypath(string fName)
    {
        // Textures come only from Resources, with no Updater step. A missing one falls back to
        // NoSpriteName.
        Texture res = Resources.Load<Texture>(fName);
        if (res == null)
        {
            return Resources.Load<Texture>(NoSpriteName);
        }
        else
        {
            return res;
        }
    }
    #endregion

    #region albumdatas(SNS Share Movie)


    /// <summary>
    /// アルバム用データ取得用(本処理は別にある)
    /// </summary>
    /// <returns>The album datas_ all.</returns>
    public static List<AlbumData> getAlbumDatas_All()
    {
        // Loads the albums on first use and returns the live list, so changes made by a caller are
        // written by the next Save_AlbumData.
        if (!isLoaded_AlbumData)
        {

            Load_AlbumData();
        }
        return AlbumDatas;
    }

    /// <summary>
    /// SSが上限値を多くオーバーしちゃわないか判定する
    /// </summary>
    /// <returns><c>true</c>, if SS allow was checked, <c>false</c> otherwise.</returns>
    public static bool checkSSAllow()
    {
        // When NiwasakiMain reports mode 1, the limit is skipped.
        if (NiwasakiMain.getNiwasakiMode() == 1) { return true; }
        if (!isLoaded_AlbumData) { Load_AlbumData(); }
        // Refuses when SScnt_Max more albums would exceed AlbumData_Max. With 3 and 396, a list of
        // 393 albums passes (393 + 3 = 396) and 394 fails (397).
        if (AlbumDatas.Count + SScnt_Max > AlbumData_Max)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// ロードしているアルバム情報から指定の番号のアルバムやりたい時取る
    /// 見つからなかったら　Nullが帰ってきます
    /// </summary>
    /// <returns>The album data_by number.</returns>
    /// <param name="n">N.</param>
    public static AlbumData getAlbumData_byNum(int n)
    {
        if (!isLoaded_AlbumData) { Load_AlbumData(); }
        // n indexes the list in load-then-add order. An n at or past the end gives null.
        if (AlbumDatas != null && n < AlbumDatas.Count)
        {
            return AlbumDatas[n];
        }
        else
        {
            return null;
        }

    }

    /// <summary>
    /// ロードしているアルバム名から完全一致するアルバムデータを取得する
    /// 見つからなかったら　Nullが帰ってきます
    /// </summary>
    /// <returns>The album data_by album name_.</returns>
    /// <param name="AlbumName">Album name.</param>
    public static AlbumData getAlbumData_byAlbumName(string AlbumName)
    {
        //ロードしてない場合
        if (!isLoaded_AlbumData) { Load_AlbumData(); }

        // Returns the first album whose name equals AlbumName, or null. Later albums with the same
        // name cannot be reached through this method.
        foreach (AlbumData albumdata in AlbumDatas)
        {
            if (albumdata.AlbumName.Equals(AlbumName))
            {
                return albumdata;
            }

        }
        return null;
    }

    /// <summary>
    /// 暗号化されたアルバム情報をファイルから読み込む
    /// </summary>
    public static void Load_AlbumData()
    {
        // The album file is AlbumData directly under persistentDataPath, in the same
        // length-prefixed IV and Base64 layout as the save. Its JSON is an object whose Strs array
        // holds one JSON string per album, each decoded separately.
        if (!isLoaded_AlbumData)
        {
            isLoaded_AlbumData = true;

            string filePath = Application.persistentDataPath + "/" + AlbumData_fName;

            if (File.Exists(filePath))
            {
                byte[] loadFileData = null;
                byte[] loadFileIv = null;
                using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                using (BinaryReader binaryReader = new BinaryReader(fileStream))
                {
                    int count;
                    count = binaryReader.ReadInt32();
                    loadFileIv = binaryReader.ReadBytes(count);
                    count = binaryReader.ReadInt32();
                    loadFileData = binaryReader.ReadBytes(count);
                    binaryReader.Close();
                }
                string decodeStr;
                string iv = System.Text.Encoding.UTF8.GetString(loadFileIv);
                string base64 = System.Text.Encoding.UTF8.GetString(loadFileData);
                DecryptAesBase64(base64, iv, out decodeStr);

                // The list is replaced only when a file exists. Without one, the initial empty
                // list stays.
                AlbumDatas = new List<AlbumData>();

                settingJson();
                AlbumDataJsonStr tmpJsonStr = JsonMapper.ToObject<AlbumDataJsonStr>(decodeStr);
                for (int i = 0; i < tmpJsonStr.Strs.Length; i++)
                {
                    AlbumData tmpD = AlbumDataJson_To_AlbumData(JsonMapper.ToObject<AlbumDataJson>(tmpJsonStr.Strs[i]));
                    // Albums whose name is missing or empty come back as null and are dropped
                    // while loading.
                    if (tmpD != null)
                    {
                        AlbumDatas.Add(tmpD);
                    }
                }


            }
        }
    }

    /// <summary>
    /// アルバムデータを暗号化して保存する
    /// </summary>
    public static void Save_AlbumData()
    {
        // Writes the whole list. With an empty list, the existing file is deleted instead of
        // written empty; when there is no file, nothing happens.
        if (!isLoaded_AlbumData)
        {
            Load_AlbumData();
        }
        if (AlbumDatas != null)
        {
            string savePath = Application.persistentDataPath + "/" + AlbumData_fName;
            string tmpPath = Application.persistentDataPath + "/tmp_" + AlbumData_fName;
            if (AlbumDatas.Count > 0)
            {
                AlbumDataJsonStr tmpJsonStr = new AlbumDataJsonStr();

                tmpJsonStr.Strs = new string[AlbumDatas.Count];
                int i = 0;

                settingJson();

                foreach (AlbumData tmp in AlbumDatas)
                {
                    // Each album is serialised to its own JSON string, and the strings are wrapped
                    // in one object. This is the nested form Load_AlbumData unpacks.
                    tmpJsonStr.Strs[i] = JsonMapper.ToJson(AlbumData_To_AlbumDataJson(tmp));
                    i++;
                }

                string json_str = JsonMapper.ToJson(tmpJsonStr);
                string iv, base64;
                EncryptAesBase64(json_str, out iv, out base64);
                byte[] saveFileIv = System.Text.Encoding.UTF8.GetBytes(iv);
                byte[] saveFileData = System.Text.Encoding.UTF8.GetBytes(base64);

                // Same temp-file-then-copy order as Save, using tmp_AlbumData beside the album
                // file.
                using (FileStream fileStream = new FileStream(tmpPath, FileMode.Create, FileAccess.Write))
                using (BinaryWriter binaryWriter = new BinaryWriter(fileStream))
                {
                    binaryWriter.Write(saveFileIv.Length);
                    binaryWriter.Write(saveFileIv);
                    binaryWriter.Write(saveFileData.Length);
                    binaryWriter.Write(saveFileData);
                    binaryWriter.Close();
                    File.Copy(tmpPath, savePath, true);
                    File.Delete(tmpPath);
                }
            }
            else if (File.Exists(savePath))
            {
                File.Delete(savePath);
            }
        }
    }

    /// <summary>
    /// アルバムデータをJSON形式に変換する
    /// </summary>
    /// <returns>The to album data json.</returns>
    /// <param name="albumdata">Albumdata.</param>
    private static AlbumDataJson AlbumData_To_AlbumDataJson(AlbumData albumdata)
    {
        // Vectors are split into separate x, y and z numbers, and the date is kept as Ticks so it
        // survives the round trip exactly. Rotations are stored only for the three characters.
        AlbumDataJson resData = new AlbumDataJson()
        {
            AlbumName = albumdata.AlbumName,
            datetime = albumdata.datetime.Ticks,
            fName_DoorImage = albumdata.fName_DoorImage,
            fName_BG = albumdata.fName_BG,
            fName_SoraBG = albumdata.fName_SoraBG,
            fName_Yama = albumdata.fName_Yama,
            DoorPos = albumdata.DoorPos,
            fName_EffectA = albumdata.fName_EffectA,
            EffectA_PosX = albumdata.EffectA_Pos.x,
            EffectA_PosY = albumdata.EffectA_Pos.y,
            fName_EffectA2 = albumdata.fName_EffectA2,
            EffectA2_PosX = albumdata.EffectA2_Pos.x,
            EffectA2_PosY = albumdata.EffectA2_Pos.y,
            fName_EffectB = albumdata.fName_EffectB,
            EffectB_PosX = albumdata.EffectB_Pos.x,
            EffectB_PosY = albumdata.EffectB_Pos.y,
            CA_fName = albumdata.CharacterA.Object_fName,
            CA_PosX = albumdata.CharacterA.Object_Pos.x,
            CA_PosY = albumdata.CharacterA.Object_Pos.y,
            CA_Scale = albumdata.CharacterA.Object_Scale,
            CA_RotationX = albumdata.CharacterA.ObjectRotation.x,
            CA_RotationY = albumdata.CharacterA.ObjectRotation.y,
            CA_RotationZ = albumdata.CharacterA.ObjectRotation.z,
            CA_TipsText = albumdata.CA_TipsText,
            CB_fName = albumdata.CharacterB.Object_fName,
            CB_PosX = albumdata.CharacterB.Object_Pos.x,
            CB_PosY = albumdata.CharacterB.Object_Pos.y,
            CB_Scale = albumdata.CharacterB.Object_Scale,
            CB_RotationX = albumdata.CharacterB.ObjectRotation.x,
            CB_RotationY = albumdata.CharacterB.ObjectRotation.y,
            CB_RotationZ = albumdata.CharacterB.ObjectRotation.z,
            CB_TipsText = albumdata.CB_TipsText,
            CC_fName = albumdata.CharacterC.Object_fName,
            CC_PosX = albumdata.CharacterC.Object_Pos.x,
            CC_PosY = albumdata.CharacterC.Object_Pos.y,
            CC_Scale = albumdata.CharacterC.Object_Scale,
            CC_RotationX = albumdata.CharacterC.ObjectRotation.x,
            CC_RotationY = albumdata.CharacterC.ObjectRotation.y,
            CC_RotationZ = albumdata.CharacterC.ObjectRotation.z,
            CC_TipsText = albumdata.CC_TipsText,
            ObjEngawa_fName = albumdata.Object_Engawa.Object_fName,
            ObjEngawa_PosX = albumdata.Object_Engawa.Object_Pos.x,
            ObjEngawa_PosY = albumdata.Object_Engawa.Object_Pos.y,
            ObjEngawa_Scale = albumdata.Object_Engawa.Object_Scale,
            ObjSora_fName = albumdata.Object_Sora.Object_fName,
            ObjSora_PosX = albumdata.Object_Sora.Object_Pos.x,
            ObjSora_PosY = albumdata.Object_Sora.Object_Pos.y,
            ObjSora_Scale = albumdata.Object_Sora.Object_Scale,
            Silhouette_fName = albumdata.Silhouette.Object_fName,
            Silhouette_PosX = albumdata.Silhouette.Object_Pos.x,
            Silhouette_PosY = albumdata.Silhouette.Object_Pos.y,
            Silhouette_Scale = albumdata.Silhouette.Object_Scale,
            ObjectSoraTokusyu_fName = albumdata.Object_SoraTokusyu.Object_fName,
            ObjectSoraTokusyu_PosX = albumdata.Object_SoraTokusyu.Object_Pos.x,
            ObjectSoraTokusyu_PosY = albumdata.Object_SoraTokusyu.Object_Pos.y,
            ObjectSoraTokusyu_Scale = albumdata.Object_SoraTokusyu.Object_Scale,
            ObjectNiwaTokusyu_fName = albumdata.Object_NiwaTokusyu.Object_fName,
            ObjectNiwaTokusyu_PosX = albumdata.Object_NiwaTokusyu.Object_Pos.x,
            ObjectNiwaTokusyu_PosY = albumdata.Object_NiwaTokusyu.Object_Pos.y,
            ObjectNiwaTokusyu_Scale = albumdata.Object_NiwaTokusyu.Object_Scale
        };
        return resData;
    }
    /// <summary>
    /// JSONデータから通常のアルバムデータに変換する
    /// </summary>
    /// <returns>The album data json_ to_ album data.</returns>
    /// <param name="albumdata_json">Albumdata json.</param>
    private static AlbumData AlbumDataJson_To_AlbumData(AlbumDataJson albumdata_json)
    {
        AlbumData res_data = new AlbumData();
        // A missing or empty AlbumName rejects the whole entry.
        if (albumdata_json.AlbumName != null && !albumdata_json.AlbumName.Equals(string.Empty))
        {
            res_data.AlbumName = albumdata_json.AlbumName;

        }
        else
        {
            return null;
        }
        // The Ticks written by AlbumData_To_AlbumDataJson restore the same moment, but the
        // DateTimeKind is not restored.
        res_data.datetime = new DateTime(albumdata_json.datetime);
        res_data.fName_DoorImage = albumdata_json.fName_DoorImage;
        res_data.fName_BG = albumdata_json.fName_BG;
        res_data.fName_SoraBG = albumdata_json.fName_SoraBG;
        res_data.fName_Yama = albumdata_json.fName_Yama;
        res_data.DoorPos = albumdata_json.DoorPos;
        res_data.fName_EffectA = albumdata_json.fName_EffectA;
        res_data.EffectA_Pos = new Vector2(albumdata_json.EffectA_PosX, albumdata_json.EffectA_PosY);
        res_data.fName_EffectA2 = albumdata_json.fName_EffectA2;
        res_data.EffectA2_Pos = new Vector2(albumdata_json.EffectA2_PosX, albumdata_json.EffectA2_PosY);


        res_data.fName_EffectB = albumdata_json.fName_EffectB;
        res_data.EffectB_Pos = new Vector2(albumdata_json.EffectB_PosX, albumdata_json.EffectB_PosY);
        res_data.CharacterA = new ObjectData();
        res_data.CharacterA.Object_fName = albumdata_json.CA_fName;
        res_data.CharacterA.Object_Pos = new Vector2(albumdata_json.CA_PosX, albumdata_json.CA_PosY);
        res_data.CharacterA.Object_Scale = albumdata_json.CA_Scale;
        res_data.CharacterA.ObjectRotation = new Vector3(albumdata_json.CA_RotationX, albumdata_json.CA_RotationY
                                                        , albumdata_json.CA_RotationZ);
        res_data.CA_TipsText = albumdata_json.CA_TipsText;
        res_data.CharacterB = new ObjectData();
        res_data.CharacterB.Object_fName = albumdata_json.CB_fName;
        res_data.CharacterB.Object_Pos = new Vector2(albumdata_json.CB_PosX, albumdata_json.CB_PosY);
        res_data.CharacterB.Object_Scale = albumdata_json.CB_Scale;
        res_data.CharacterB.ObjectRotation = new Vector3(albumdata_json.CB_RotationX, albumdata_json.CB_RotationY
                                                        , albumdata_json.CB_RotationZ);
        res_data.CB_TipsText = albumdata_json.CB_TipsText;
        res_data.CharacterC = new ObjectData();
        res_data.CharacterC.Object_fName = albumdata_json.CC_fName;
        res_data.CharacterC.Object_Pos = new Vector2(albumdata_json.CC_PosX, albumdata_json.CC_PosY);
        res_data.CharacterC.Object_Scale = albumdata_json.CC_Scale;
        res_data.CharacterC.ObjectRotation = new Vector3(albumdata_json.CC_RotationX, albumdata_json.CC_RotationY
                                                        , albumdata_json.CC_RotationZ);
        res_data.CC_TipsText = albumdata_json.CC_TipsText;
        res_data.Object_Engawa = new ObjectData();
        res_data.Object_Engawa.Object_fName = albumdata_json.ObjEngawa_fName;
        res_data.Object_Engawa.Object_Pos = new Vector2(albumdata_json.ObjEngawa_PosX, albumdata_json.ObjEngawa_PosY);
        res_data.Object_Engawa.Object_Scale = albumdata_json.ObjEngawa_Scale;
        res_data.Object_Sora = new ObjectData();
        res_data.Object_Sora.Object_fName = albumdata_json.ObjSora_fName;
        res_data.Object_Sora.Object_Pos = new Vector2(albumdata_json.ObjSora_PosX, albumdata_json.ObjSora_PosY);
        res_data.Object_Sora.Object_Scale = albumdata_json.ObjSora_Scale;
        res_data.Silhouette = new ObjectData();
        res_data.Silhouette.Object_fName = albumdata_json.Silhouette_fName;
        res_data.Silhouette.Object_Pos = new Vector2(albumdata_json.Silhouette_PosX, albumdata_json.Silhouette_PosY);
        res_data.Silhouette.Object_Scale = albumdata_json.Silhouette_Scale;
        res_data.Object_SoraTokusyu = new ObjectData();
        res_data.Object_SoraTokusyu.Object_fName = albumdata_json.ObjectSoraTokusyu_fName;
        res_data.Object_SoraTokusyu.Object_Pos = new Vector2(albumdata_json.ObjectSoraTokusyu_PosX, albumdata_json.ObjectSoraTokusyu_PosY);
        res_data.Object_SoraTokusyu.Object_Scale = albumdata_json.ObjectSoraTokusyu_Scale;
        res_data.Object_NiwaTokusyu = new ObjectData();
        res_data.Object_NiwaTokusyu.Object_fName = albumdata_json.ObjectNiwaTokusyu_fName;
        res_data.Object_NiwaTokusyu.Object_Pos = new Vector2(albumdata_json.ObjectNiwaTokusyu_PosX, albumdata_json.ObjectNiwaTokusyu_PosY);
        res_data.Object_NiwaTokusyu.Object_Scale = albumdata_json.ObjectNiwaTokusyu_Scale;

        return res_data;
    }

    /// <summary>
    /// アルバム情報に登録データ情報を追加して保存する
    /// </summary>
    /// <param name="albumdatas">Albumdatas.</param>
    public static void Add_AlbumDatas(AlbumData[] albumdatas)
    {
        // Appends every given album without checking its name against existing ones, then writes
        // the file once at the end.
        if (!isLoaded_AlbumData) { Load_AlbumData(); }
        for (int i = 0; i < albumdatas.Length; i++)
        {
            Add_AlbumData(albumdatas[i]);
        }
        Save_AlbumData();
    }

    /// <summary>
    /// Recreates the list if it has been set to null, then appends.
    /// </summary>
    private static void Add_AlbumData(AlbumData albumdata)
    {
        if (AlbumDatas == null) { AlbumDatas = new List<AlbumData>(); }
        AlbumDatas.Add(albumdata);

    }

    /// <summary>
    /// アルバム名から完全一致したアルバムデータを削除する
    /// </summary>
    /// <param name="AlbumName">Album name.</param>
    public static void DeleteAlbumData_byAlbumName(string AlbumName)
    {
        if (!isLoaded_AlbumData) { Load_AlbumData(); }
        if (AlbumDatas != null)
        {
            // Removes every album with that exact name, and the file is rewritten even if none
            // matched. If the last album goes, Save_AlbumData deletes the file.
            AlbumDatas.RemoveAll(x => x.AlbumName.Equals(AlbumName));
        }
        Save_AlbumData();
    }


    #endregion


    #region ニュース関連


    /// <summary>
    /// Filled once by getNewsData_All and cleared by LoadAllData(true).
    /// </summary>
    private static NewsData[] NewsData_All = null;

    /// <summary>
    /// ニューステキストをすべて返す
    /// </summary>
    /// <returns>The news data_ all.</returns>
    public static NewsData[] getNewsData_All()
    {
        // Loads the news table once, with "-" cells turned into empty strings. A missing source
        // returns null and leaves the cache null.
        if (NewsData_All == null)
        {
            string[] strs = getData_byfname(FNAME_NEWS);
            if (strs != null)
            {
                List<NewsData> list = new List<NewsData>();
                string errorLine = string.Empty;
                for (int n = 0; n < strs.Length; n++)
                {
                    string[] strsub = strs[n].Split(',');
                    for (int i = 0; i < strsub.Length; i++)
                    {
                        if (strsub[i].Equals(NULL_STRING) || strsub[i].Equals(string.Empty))
                        {
                            strsub[i] = string.Empty;
                        }
                    }
                    NewsData tmp = data_to_NewsData(strsub);
                    if (tmp != null)
                    {
                        list.Add(tmp);
                    }
                    else
                    {
                        if (errorLine == null || errorLine.Equals(string.Empty))
                        {
                            errorLine = "不適切なデータ:\n\tファイル名:" + FNAME_NEWS + "\n\t行数:" + (n + 1);
                        }
                        else
                        {
                            errorLine += "," + (n + 1);
                        }
                    }
                }
                if (isDebug && !errorLine.Equals(string.Empty))
                {
                    Debug.Log(errorLine);
                }

                NewsData_All = list.ToArray();

            }
            else
            {
                return null;
            }

        }

        return NewsData_All;
    }

    /// <summary>
    /// 行データをニュースデータの型に変換する
    /// </summary>
    /// <returns>The to news data.</returns>
    /// <param name="data">Data.</param>
    private static NewsData data_to_NewsData(string[] data)
    {
        // Needs at least 6 columns: 0 newsID, 1 start date and 2 end date (both year/month/day), 3
        // Title, 4 ImageName, 5 Text. A date in any other form rejects the row.
        if (data != null && data.Length >= 6)
        {
            NewsData tmpData = new NewsData();
            tmpData.newsID = data[0];
            if (Regex.Matches(data[1], "^\\d+/\\d+/\\d+$").Count > 0)
            {
                string[] sd = data[1].Split('/');
                tmpData.startDateTime = new DateTime(myParseInt(sd[0]), myParseInt(sd[1]), myParseInt(sd[2]));
            }
            else { return null; }
            if (Regex.Matches(data[2], "^\\d+/\\d+/\\d+$").Count > 0)
            {
                string[] sd = data[2].Split('/');
                tmpData.endDateTime = new DateTime(myParseInt(sd[0]), myParseInt(sd[1]), myParseInt(sd[2]));
            }
            else { return null; }
            tmpData.Title = data[3];
            tmpData.ImageName = data[4];
            tmpData.Text = data[5];
            if (check_NewsData(tmpData)) { return tmpData; }
            else { return null; }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// All four text cells must be non-empty.
    /// </summary>
    private static bool check_NewsData(NewsData newsdata)
    {
        if (newsdata.newsID != null && !newsdata.newsID.Equals(string.Empty) &&
           newsdata.Title != null && !newsdata.Title.Equals(string.Empty) &&
           newsdata.ImageName != null && !newsdata.ImageName.Equals(string.Empty) &&
           newsdata.Text != null && !newsdata.Text.Equals(string.Empty))
        {

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 時刻から該当のニュース一覧を取得する
    /// </summary>
    /// <returns>The news data_by datetime.</returns>
    /// <param name="datetime">Datetime.</param>
    public static List<NewsData> getNewsData_byDatetime(DateTime datetime)
    {
        NewsData[] allNewsDatas = getNewsData_All();
        List<NewsData> resListData = new List<NewsData>();
        foreach (NewsData data in allNewsDatas)
        {
            // The start bound is exclusive and the end day is included. An item starting on day S
            // appears from just after 00:00 on S, and one ending on day E stays until the end of
            // E.
            if (data.startDateTime < datetime && datetime < data.endDateTime.AddDays(1))
            {
                resListData.Add(data);
            }
        }
        // Both branches return a list. An empty result is a new empty list, never null.
        if (resListData.Count > 0)
        {
            return resListData;
        }
        else { return new List<NewsData>(); }
    }
    #endregion

    #region android用プラグイン用


    /// <summary>
    /// PluginConnector用の型
    /// Plugin関連で使うよ
    /// </summary>
    public enum SPType { min60, min30, min15, min1 };

    /// <summary>
    /// 現在地周辺情報を取得
    /// </summary>
    /// <returns>The near places all.</returns>
    public static Place[] getNearPlaces_All(bool update = false)
    {
        //更新しないフラグがあり前回の情報があれば そこから見つける
        if (NearPlaces_All != null && !update) { return NearPlaces_All; }

        // Fetches nearby places as a JSON string from the plugin's static getNearPlacesFromUnity,
        // through the Android Java bridge.
        string str = string.Empty;
        using (AndroidJavaClass plugin = new AndroidJavaClass(AndroidNativePackage + ".myUnityPlayerNativeActivity"))
        {
            str = plugin.CallStatic<string>("getNearPlacesFromUnity");
        }


        // An empty reply keeps the previous array, so callers get the last known places, which is
        // an empty array at start.
        if (str.Equals(string.Empty)) { return NearPlaces_All; }

        settingJson();

        JsonData jsondata = JsonMapper.ToObject(str);
        // Expects a top-level "places" array. Each element is serialised again and mapped onto
        // Place, and the result replaces the whole cache.
        NearPlaces_All = new Place[jsondata["places"].Count];
        for (int i = 0; i < NearPlaces_All.Length; i++)
        {
            NearPlaces_All[i] = JsonMapper.ToObject<Place>(JsonMapper.ToJson(jsondata["places"][i]));
        }
        return NearPlaces_All;
    }

    /// <summary>
    /// 現在地周辺のジャンル、確立を基に場所探し
    /// </summary>
    /// <returns>The near places.</returns>
    public static Place[] getNearPlaces() { return getNearPlaces(0, 0.1f); }
    /// <summary>
    /// Overloads that fill in Type 0 or the 0.1 threshold.
    /// </summary>
    public static Place[] getNearPlaces(int Type) { return getNearPlaces(Type, 0.1f); }
    public static Place[] getNearPlaces(float Likelihood) { return getNearPlaces(0, Likelihood); }
    /// <summary>
    /// Type 0 accepts any type. The overloads without a threshold use 0.1, as isNearPlace does.
    /// Every call here re-reads places through the plugin.
    /// </summary>
    public static Place[] getNearPlaces(int Type, float Likelihood)
    {
        Place[] allDatas = getNearPlaces_All(true);
        if (allDatas == null) { return new Place[0]; }
        List<Place> resList = new List<Place>();
        for (int i = 0; i < allDatas.Length; i++)
        {
            // The threshold is inclusive, so a place at exactly the given likelihood is kept.
            if (allDatas[i].Likelihood >= Likelihood)
            {
                if (Type == 0)
                {
                    resList.Add(allDatas[i]);
                }
                else
                {
                    if (0 <= Array.IndexOf(allDatas[i].Types, Type))
                    {
                        resList.Add(allDatas[i]);
                    }
                }
            }
        }
        return resList.ToArray();

    }

    /// <summary>
    /// 指定のジャンルの場所がその場に存在する確立を計算して 存在する確率が高いカモ?な判定結果を返す
    /// 街中の場合は 特別に全探索
    /// https://developers.google.com/places/supported_types#table1
    /// </summary>
    /// <returns><c>true</c>, if near place was ised, <c>false</c> otherwise.</returns>
    /// <param name="Type">Type.</param>
    /// <param name="Likelihood">Likelihood.</param>
    public static bool isNearPlace(int Type, float Likelihood = 0.1f)
    {
        //街中
        if (Type == 0) { return true; }
        // Reads the cached places without refreshing, so the answer reflects the last refresh.
        // getOpenListTokusyuData_bydatetime refreshes just before it calls this.
        Place[] allDatas = getNearPlaces_All(false);
        if (allDatas == null) { return false; }
        for (int i = 0; i < allDatas.Length; i++)
        {
            // True for the first place that both reaches the threshold (inclusive) and lists Type
            // among its types.
            if (allDatas[i].Likelihood >= Likelihood &&
               0 <= Array.IndexOf(allDatas[i].Types, Type))
            {
                return true;
            }

        }
        return false;
    }
    /// <summary>
    /// アプリのバージョンを返す
    /// </summary>
    /// <returns></returns>
    public static string getAppVer()
    {
        // Reads the versionName of the running package through the current activity's
        // PackageManager.
        var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        var appContext = activity.Call<AndroidJavaObject>("getApplicationContext");
        var packageManager = appContext.Call<AndroidJavaObject>("getPackageManager");
        var packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", appContext.Call<string>("getPackageName"), packageManager.GetStatic<int>("GET_ACTIVITIES"));
        return packageInfo.Get<string>("versionName");
    }

    /// <summary>
    /// アンドロイドのスマホのバージョンを 数値で返す
    /// </summary>
    /// <returns>The android version.</returns>
    public static int GetAndroidVersion()
    {
        // Reads Build.VERSION.SDK_INT once and caches it; later calls return the cached value.
        if (AndroidVer == 0)
        {
            AndroidVer = new AndroidJavaClass("android.os.Build$VERSION").GetStatic<int>("SDK_INT");
            return AndroidVer;
        }
        else
        {
            return AndroidVer;
        }
    }
    /// <summary>
    /// プライバシーポリシーを兼ねたドコモアクティベーションを呼び出します
    /// </summary>
    public static void OpenPrivacyPolicy()
    {
        // Calls the activation class's static showPrivacyPolicy with the current activity,
        // disposing each Java reference after the call.
        using (var docomoActivation = new AndroidJavaClass("jp.priritec.activation.DocomoActivation"))
        {
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    docomoActivation.CallStatic("showPrivacyPolicy", activity);
                }
            }
        }
    }

    /// <summary>
    /// プッシュ通知OnorOFFの更新
    /// </summary>
    public static void UpdateGamedataNotificationOn()
    {
        // Copies the plugin's getGCMOption result into gamedata.NotificationOn. Nothing is saved
        // here; a later Save stores the value.
        using (AndroidJavaClass plugin = new AndroidJavaClass(AndroidNativePackage + ".myUnityPlayerNativeActivity"))
        {
            GameControll.gamedata.NotificationOn = plugin.CallStatic<bool>("getGCMOption");

        }
    }
    /// <summary>
    /// GCMのチェックを開始する
    /// </summary>
    public static void startGCMcheck()
    {
        // Asks the plugin's static startGCMcheck to begin; nothing is returned.
        using (AndroidJavaClass plugin = new AndroidJavaClass(AndroidNativePackage + ".myUnityPlayerNativeActivity"))
        {
            plugin.CallStatic("startGCMcheck");
        }
    }
    #endregion

}
