//-------------------------------------------
// 構造体定義
//-------------------------------------------

using UnityEngine;
using System.Collections.Generic;

// ゲームデータ
public class GameData
{
	/// <summary>
	/// Held in GameControll.gamedata; DebugScript reads and writes SP, OpenDoorCnt and ZukanShowCnt
	/// on it directly.
	/// </summary>
	public bool ChatchCopy_showed = false;
	public bool tutorial_showed = false;
	/// <summary>
	/// The debug infinite-SP mode raises this to GameControll.SP_MAX every frame whenever it falls
	/// below.
	/// </summary>
	public float SP = 0f;
	/// <summary>
	/// Keyed by ZukanData.id; Zukan_AllGet treats a missing key like a count of 0 and raises both
	/// to 1.
	/// </summary>
	public Dictionary<string, int > ZukanShowCnt;
	public Dictionary<string, bool> CharaIsShow;
	public Dictionary<string, bool> IsgetTips;
	public Dictionary<string, int> TorophyRanks;
	/// <summary>
	/// Each DateTime defaults to new DateTime(), midnight on January 1 of year 1.
	/// </summary>
	public System.DateTime datetime = new System.DateTime();
	public System.DateTime datetime_LastNotification = new System.DateTime();
	public System.DateTime datetime_LastHeal_Sugotoku = new System.DateTime();
	public System.DateTime datetime_LastShow_Reward = new System.DateTime();
	public System.DateTime datetime_ItemExpirationDate = new System.DateTime();
	public int BGMVolume = 0;
	public int SEVolume = 0;
	public bool NotificationOn;
	public bool GPSOn;
	/// <summary>
	/// The debug menu raises it through GameControll.IncrementOpenDoorCnt, one call per step.
	/// </summary>
	public int OpenDoorCnt = 0;
	public int ScreenShotCnt = 0;
	public int AppliStartCnt = 0;
	public List<string> showedNewsIDs = new List<string>();

	public Data.SPType SPType;	// 敷地ポイントの種類
}
/// <summary>
/// Flat, serializable counterpart of GameData: DateTime fields become *_str strings, the SPType
/// enum becomes its name, and each dictionary becomes a key array and a value array of matching
/// element types.
/// </summary>
public class GameDataJSON
{
	public bool ChatchCopy_showed = false;
	public bool tutorial_showed = false;
	public float SP = 0f;
	public string datetime_str;
	public string datetime_LastNotification_str;
	public string datetime_LastHeal_Sugotoku_str;
	public string datetime_LastShow_Reward_str;
	public int BGMVolume = 0;
	public int SEVolume = 0;
	/// <summary>
	/// Defaults to the enum name of Data.SPType.min60.
	/// </summary>
	public string SPType_str = Data.SPType.min60.ToString();
	public bool NotificationOn;
	public bool GPSOn;
	public int OpenDoorCnt = 0;
	public int ScreenShotCnt = 0;
	public int AppliStartCnt = 0;

	public string datetime_BuyItem_str = string.Empty;

	/// <summary>
	/// Empty array initializers keep these fields non-null on a fresh instance.
	/// </summary>
	public string[] ZukanShowCnt_KeyList = { };
	public int[] ZukanShowCnt_ValueList = { };
	public string[] CharaIsShow_KeyList = { };
	public bool[] CharaIsShow_ValueList = { };
	public string[] IsgetTips_KeyList = { };
	public bool[] IsgetTips_ValueList = { };
	public string[] TorophyRanks_KeyList = { };
	public int[] TorophyRanks_ValueList = { };
	public string[] showedNewsIDs_strList = { };
}

// 特殊庭オープンリストデータ
public class OpenListTokusyuData
{
	public string start_date;
	public string end_date;
	public string start_time;
	public string end_time;
	public string week;
	public string weather;
	/// <summary>
	/// Matched against the place number typed into the debug menu by DebugScript.setPlaceObj, where
	/// 0 means no place.
	/// </summary>
	public int placeType;
	public string server;
	public float percent;
	/// <summary>
	/// DebugScript.setPlaceObj reads each inner array as an event id at [0] and an integer weight
	/// at [1].
	/// </summary>
	public string[][] eventIDs;
	/// <summary>
	/// A null or empty name skips the sky object for this entry; NiwaObjName works the same way for
	/// the garden object.
	/// </summary>
	public string SoraObjName;
	public Vector2 SoraObjPos;
	public string NiwaObjName;
	public Vector2 NiwaObjPos;
	/// <summary>
	/// 1 shows the premium door; 10 to 29 shows the shadow door and is handed to DoorShadow.shadowOn.
	/// </summary>
	public int Shoji_flg;
}

// オープンリストデータ
public class OpenListData
{
	public string start_time;
	public string end_time;
	public int LV;
	public string[][] eventIDs;
}

// イベントデータ
public class EventData
{
	public string id;							// イベントID
	public int Character_Length;				// キャラクターの総数
	public float AnimationTime;					// イベーントアニメーション時間
	public Vector2 CA_pos;						// CAの表示位置
	public float CA_scale;						// CAの大きさ
	public float CA_delay;						// CAの遅延時間
	public Vector2 CB_pos;						// CBの表示位置
	public float CB_scale;						// CBの大きさ
	public float CB_delay;						// CBの遅延時間
	public Vector2 CC_pos;						// CCの表示位置
	public float CC_scale;						// CCの大きさ
	public float CC_delay;						// CCの遅延時間
	public string kakuteiObj;					// 発生するオブジェクト
	public Vector2 ObjPos;						// オブジェクトの表示位置
	public string[][] CA_animations;			// CAの表示アニメーション
	public string[][] CB_animations;			// CBの表示アニメーション
	public string[][] CC_animations;			// CCの表示アニメーション
}

// 妖怪アニメーションデータ
public class AnimationData
{
	public enum animationTypes { 非アニメ = 0 };		// 0:画像が切り替わらない
	public enum animationLoop { 折り返し = 2 };		// 2:最後から2番目の画像に戻る
	public string id;						// キャラクター毎のイベントID
	public string name;						// キャラクターの名前
	public string zukanId;
	/// <summary>
	/// 0 keeps the first frame; NiwasakiAnimation moves types 2 to 5 and acts on 7 (warp), 8 (tip),
	/// 9 (reward) and 10 (stamp).
	/// </summary>
	public int AnimationType;				// アニメーションの種類フラグ  今のところ0:通常増殖　1:平行移動のみ　4:ループ（増殖なし・移動なし）
	/// <summary>
	/// What follows the last frame in the garden: 1 starts again, 2 goes back to the second-to-last
	/// frame, 3 plays back and forth, any other value holds it. The encyclopedia list only tells 2
	/// from a restart.
	/// </summary>
	public int loop;						// ループ回数
	public string[][] Animations;			// 移り変わる画像一覧
	public Vector2 movePos;					// 目的地
	public float Scale;						// 表示する大きさ
	public bool ReverseImage;
	public string SE_name;					// SEのファイル名
	public float SE_time;					// SEを鳴らすタイミング（秒）
}

// 図鑑データ
public class ZukanData
{
	/// <summary>
	/// Key into GameData.ZukanShowCnt.
	/// </summary>
	public string id;
	public string use;						// 遭遇するチャンスがあるか
	public int genre;						// 動きのジャンル
	public string ZukanAnimationId;
	public string ImageFName;				// 妖怪の図鑑画像ファイル名
	public string soundFName;				// 妖怪の鳴き声
	public string Name;						// 妖怪の名前
	public string TextData1;				// 妖怪のテキスト
	public string TextData2;				// 妖怪のテキスト
	public string TextData3;				// 妖怪のテキスト
	public List<string> animationIds;
}

// TIPSデータ
public class TipsData
{
	public string id;
	public string booskatxt;
	public string tipstitle;
	public string tipstxt;
}

// TOROPHYデータ
public class TorophyData
{
	public string id ;
	public string BTitle;
	public string STitle;
	public string GTitle;
	public string tTex;
	public string BCnt;
	public string SCnt;
	public string GCnt;
}

// アルバムデータのJSON文字列
public class AlbumDataJsonStr
{
	public string[] Strs;
}

// アルバムデータ
public class AlbumData
{
	public string AlbumName;
	public System.DateTime datetime;
	public string fName_DoorImage;
	public string fName_BG;
	public string fName_SoraBG;
	public string fName_Yama;
	public float DoorPos;
	public string fName_EffectA;
	public Vector2 EffectA_Pos;
	public string fName_EffectA2;
	public Vector2 EffectA2_Pos;
	public string fName_EffectB;
	public Vector2 EffectB_Pos;

	public ObjectData CharacterA;
	public string CA_TipsText;

	public ObjectData CharacterB;
	public string CB_TipsText;

	public ObjectData CharacterC;
	public string CC_TipsText;

	public ObjectData Object_Engawa;
	public ObjectData Object_Sora;
	public ObjectData Silhouette;
	public ObjectData Object_SoraTokusyu;
	public ObjectData Object_NiwaTokusyu;
}
/// <summary>
/// One placed image in an album, with file name, position, scale and rotation; AlbumDataJson
/// spreads these into prefixed _fName, _PosX, _PosY, _Scale and, for the characters, _RotationX,
/// _RotationY and _RotationZ fields.
/// </summary>
public class ObjectData
{
	public string Object_fName;
	public Vector2 Object_Pos;
	public float Object_Scale;
	public Vector3 ObjectRotation;
}

/// <summary>
/// Serializable form of AlbumData: the DateTime becomes a long, each Vector2 becomes separate X and
/// Y floats, and each ObjectData becomes prefixed fields; the engawa, sky, silhouette and special
/// objects keep no rotation.
/// </summary>
public class AlbumDataJson
{
	public string AlbumName = string.Empty;
	public long datetime = 0;
	/// <summary>
	/// The only file name with a non-empty default; every other name here starts empty.
	/// </summary>
	public string fName_DoorImage = "door_r_01";
	public string fName_BG = string.Empty;
	public string fName_SoraBG = string.Empty;
	public string fName_Yama = string.Empty;
	public float DoorPos;
	public string fName_EffectA = string.Empty;
	public float EffectA_PosX;
	public float EffectA_PosY;
	public string fName_EffectA2 = string.Empty;
	public float EffectA2_PosX;
	public float EffectA2_PosY;
	public string fName_EffectB = string.Empty;
	public float EffectB_PosX;
	public float EffectB_PosY;

	public string CA_fName = string.Empty;
	public float CA_PosX;
	public float CA_PosY;
	public float CA_Scale;
	public float CA_RotationX;
	public float CA_RotationY;
	public float CA_RotationZ;
	public string CA_TipsText = string.Empty;

	public string CB_fName = string.Empty;
	public float CB_PosX;
	public float CB_PosY;
	public float CB_Scale;
	public float CB_RotationX;
	public float CB_RotationY;
	public float CB_RotationZ;
	public string CB_TipsText = string.Empty;

	public string CC_fName = string.Empty;
	public float CC_PosX;
	public float CC_PosY;
	public float CC_Scale;
	public float CC_RotationX;
	public float CC_RotationY;
	public float CC_RotationZ;
	public string CC_TipsText = string.Empty;

	public string ObjEngawa_fName = string.Empty;
	public float ObjEngawa_PosX;
	public float ObjEngawa_PosY;
	public float ObjEngawa_Scale;

	public string ObjSora_fName = string.Empty;
	public float ObjSora_PosX;
	public float ObjSora_PosY;
	public float ObjSora_Scale;

	public string Silhouette_fName = string.Empty;
	public float Silhouette_PosX;
	public float Silhouette_PosY;
	public float Silhouette_Scale;

	public string ObjectSoraTokusyu_fName = string.Empty;
	public float ObjectSoraTokusyu_PosX;
	public float ObjectSoraTokusyu_PosY;
	public float ObjectSoraTokusyu_Scale;

	public string ObjectNiwaTokusyu_fName= string.Empty;
	public float ObjectNiwaTokusyu_PosX;
	public float ObjectNiwaTokusyu_PosY;
	public float ObjectNiwaTokusyu_Scale;
}

// 背景空のデータリスト
public class BGSettingData_BGSora
{
	public int Hour = -1;

	/// <summary>
	/// Both dictionaries start empty, so a fresh instance has no keys rather than null maps.
	/// </summary>
	public Dictionary<string, int> GoodWeatherBG = new Dictionary<string, int>();
	public Dictionary<string, int> BadWeatherBG = new Dictionary<string, int>();
}

// 背景山のデータ
public class BGSettingData_BGYama
{
	public int Month;

	public BGYama_Data[] BGData;	// 背景データ
}
public class BGYama_Data
{
	public int p;	// 出現確率
	public string fName_mainBG = string.Empty;		// メイン背景
	public string fName_yama = string.Empty;		// 山の背景
}

// 場所データ
public class Place	// JSONマッピング用
{
	public float Likelihood;
	public float latitude;
	public float longitude;
	public string name = string.Empty;
	/// <summary>
	/// Starts as a zero-length array, so a Place built without Types can still be iterated.
	/// </summary>
	public int[] Types = new int[0];
}

// オブジェクト場所データ
public class ObjectPosData	// JSONマッピング用
{
	public int genre;
	public int Not_ZukanGenre;
	public string name = string.Empty;
	public Vector3 pos = Vector3.zero;
	/// <summary>
	/// Both lists start empty rather than null.
	/// </summary>
	public List<string> Not_ZukanIDs = new List<string>();
	public List<string> pairBG = new List<string>();
	public string flashImage_name;
}

// ニュースデータ
public class NewsData
{
	public string newsID = string.Empty;
	/// <summary>
	/// Both bounds default to new DateTime(), the minimum DateTime value.
	/// </summary>
	public System.DateTime startDateTime = new System.DateTime();
	public System.DateTime endDateTime = new System.DateTime();
	public string Title = string.Empty;
	public string ImageName = string.Empty;
	public string Text = string.Empty;
}
