/*
 * Drives an in-game debug panel whose pages of buttons toggle static flags for date, time,
 * weather, place, event playback and infinite SP. setEvent reads the matching text fields and
 * pushes the resulting date, weather and event into NiwasakiMain. setEvent runs when the menu
 * closes, or when Update sees run_DebugsetEvent raised, and only while NiwasakiMain reports it is
 * not running. Demo mode ignores the text fields and takes every value from the DemoData row
 * chosen by DemoNum. Static setters let other code record what is on screen, and DebugTextUpdate
 * prints those values each frame while the overlay is on.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class DebugScript : MonoBehaviour {
	[SerializeField] DoorShadow DoorShadowScript;

	[SerializeField] GameObject[] Pages;
	/// <summary>
	/// Index of the visible page in Pages; OpenPage only assigns an index that is in range.
	/// </summary>
	private int NowPage = 0;
	[SerializeField] Text pageText;

	[SerializeField] GameObject DebugMenu;

	/// <summary>
	/// Whatever value this starts with, setDefault sets it to false at Start, so only
	/// DemoModeButtonPush turns demo mode on.
	/// </summary>
	public bool DemoMode = true;
	[SerializeField] Text SEButtonText;
	[SerializeField] Text BGMButtonText;
	[SerializeField] Text DebugText_BG;

	/// <summary>
	/// Static, so the static setters can store what is showing without an instance; DebugTextUpdate
	/// prints these each frame while the overlay is on.
	/// </summary>
	static private string calling_eventid;
	static private string calling_CAid;
	static private string calling_CBid;
	static private string calling_CCid;
	private bool DebugText_ON = false;
	[SerializeField] Text DebugText_Header;
	static private string calling_ShowCnt;
	[SerializeField] Text DebugButtonText;

	/// <summary>
	/// One-shot request: Update clears it on the next frame and calls setEvent only if NiwasakiMain
	/// is not running, so a request made while it runs is dropped, not retried.
	/// </summary>
	public static bool run_DebugsetEvent;
	[SerializeField] Text SetDateButtonText;
	/// <summary>
	/// Each *_ON flag is static and starts false; its Push method flips it, relabels its button and
	/// shows or hides its input field.
	/// </summary>
	public static bool SetDate_ON = false;
	[SerializeField] GameObject DateImputField;
	[SerializeField] Text Date_year;
	[SerializeField] Text Date_month;
	[SerializeField] Text Date_day;
	[SerializeField] Text SetTimeButtonText;
	public static bool SetTime_ON = false;
	[SerializeField] GameObject TimeImputField;
	[SerializeField] Text Time_h;
	[SerializeField] Text Time_m;
	[SerializeField] Text PlayEventButtonText;
	public static bool PlayEvent_ON = false;
	[SerializeField] Text EventId;
	[SerializeField] NiwasakiMain NiwasakiMain;
	[SerializeField] NiwasakiTokusyu NiwasakiTokusyu;
	[SerializeField] GameObject EventIdInputField;
	[SerializeField] Text SetWeatherButtonText;
	public static bool SetWeather_ON = false;
	[SerializeField] GameObject WeatherImputField;
	[SerializeField] Text WeatherText;
	[SerializeField] Text SetPlaceButtonText;
	public static bool SetPlace_ON = false;
	[SerializeField] GameObject PlaceImputField;
	[SerializeField] Text PlaceText;
	[SerializeField] Text animationspeedText;
	[SerializeField] Text DemoModeButtonText;
	[SerializeField] GameObject CenterLineObj;
	[SerializeField] Text CenterLineText;
	[SerializeField] DebugScriptGPS DebugScriptGPS;
	[SerializeField] Text DoorCntPlus_Text;
	[SerializeField] Text SPInfButtonText;
	/// <summary>
	/// While true, SPInf_Update raises GameControll.gamedata.SP to SP_MAX every frame.
	/// </summary>
	public static bool Debug_SPInf = false;

	/// <summary>
	/// True from OpenDebugMenu until CloseDebugMenu.
	/// </summary>
	public static bool isOnDebugMenu = false;

	/// <summary>
	/// Row of DemoData used by setEvent in demo mode; DemoNumPlus advances it with wrap-around.
	/// </summary>
	private int DemoNum = 0;
	/// <summary>
	/// Each row is event id, month, hour, minute and weather code; a month of 0 keeps the current
	/// month, so row 0 gives month 12 at 12:00, clear sky and event ev500.
	/// </summary>
	private string[][] DemoData = {
		new string[]{ "ev500", "12", "12", "00", "0" },
		new string[]{ "ev501", "1", "12", "00", "0" },
		new string[]{ "ev502", "2", "14", "00", "0" },
		new string[]{ "ev503", "3", "14", "00", "0" },
		new string[]{ "ev504", "4", "16", "00", "0" },
		new string[]{ "ev505", "5", "16", "00", "0" },
		new string[]{ "ev506", "6", "18", "00", "0" },
		new string[]{ "ev507", "7", "18", "00", "0" },
		new string[]{ "ev508", "8", "20", "00", "0" },
		new string[]{ "ev509", "9", "20", "00", "0" },
		new string[]{ "ev510", "9", "15", "00", "0" },
		new string[]{ "ev511", "9", "15", "00", "0" },
		new string[]{ "ev512", "9", "15", "00", "0" },
		new string[]{ "ev513", "9", "15", "00", "0" },
		new string[]{ "ev514", "9", "15", "00", "0" },
		new string[]{ "ev515", "9", "15", "00", "0" }

	};

	/// <summary>
	/// Brings the debug UI to its resting state at Start: demo mode off, overlay and button label
	/// matched to DebugText_ON, door count label refreshed and infinite SP off.
	/// </summary>
	private void setDefault(){
		setDemoMode(false);
		if(DemoMode){run_DebugsetEvent=true;}

		if(DebugText_ON){
			DebugButtonText.text="ON";
			DebugText_BG.gameObject.SetActive(true);
			DebugText_Header.transform.parent.gameObject.SetActive(true);
		} else {
			DebugButtonText.text="OFF";
			DebugText_BG.gameObject.SetActive(false);
			DebugText_Header.transform.parent.gameObject.SetActive(false);
		}

		Update_DoorCntPlus_Text();

		SPInfOFF();
	}
	// Use this for initialization
	void Start () {
		setDefault();
	}

	// Update is called once per frame
	void Update () {
		DebugTextUpdate();

		if(run_DebugsetEvent){
			run_DebugsetEvent=false;
			if(NiwasakiMain.isNiwasakiRun()==false){
				setEvent();
			}
		}

		SPInf_Update();
	}


	public void ShadowOnButton(int DoorNum){
		DoorShadowScript.shadowOn(DoorNum);
	}
	public void ShadowOffButton(){
		DoorShadowScript.shadowOff();
	}

	/// <summary>
	/// Hides every page first, so an out-of-range n leaves all pages hidden and leaves NowPage and
	/// the counter text unchanged.
	/// </summary>
	private void OpenPage(int n){
		foreach(GameObject Page in Pages){
			Page.SetActive(false);
		}

		if(n>=0 && n<Pages.Length){
			Pages[n].SetActive(true);
			NowPage = n;
			Update_Text();
		}
			
	}

	public void OpenPage_Up(){
		// Wraps forward: with 3 pages, NowPage 2 opens page 0.
		OpenPage((NowPage+1)%Pages.Length);
	}

	public void OpenPage_Down(){
		// Pages.Length is added before the modulo so page 0 moves to the last page instead of a
		// negative index: (0-1+3)%3 = 2.
		OpenPage((NowPage-1+Pages.Length)%Pages.Length);
	}

	private void Update_Text(){
		// One-based position, e.g. "2/3" when NowPage is 1.
		pageText.text = (NowPage+1) + "/" + Pages.Length;
	}



	/// <summary>
	/// Always opens on the first page and refreshes the label so it shows the current OpenDoorCnt.
	/// </summary>
	public void OpenDebugMenu(){
		DebugMenu.SetActive(true);
		OpenPage(0);
		Update_DoorCntPlus_Text();
		isOnDebugMenu = true;
	}

	public void CloseDebugMenu(){
		DebugMenu.SetActive(false);
		isOnDebugMenu = false;
		// Closing applies the chosen settings through setEvent unless NiwasakiMain reports it is
		// running.
		if(NiwasakiMain.isNiwasakiRun()==false){
			setEvent();
		}
	}

	public void SEButtonPush(){
		// Only sets the label from the current volume, OFF when it is above zero; the volume
		// itself is not changed here.
		if(GameControll.getSEVolume()>0){
			SEButtonText.text="OFF";
		} else {
			SEButtonText.text="ON";
		}
	}

	public void BGMButtonPush(){
		// Same labelling rule as SEButtonPush, using the BGM volume.
		if(GameControll.getBGMVolume()>0){
			BGMButtonText.text="OFF";
		} else {
			BGMButtonText.text="ON";
		}
	}

	////////////////////////////////////////////////////////

	public static void set_calling_eventid(string eventid){
		calling_eventid = eventid;
	}

	public static void set_calling_CAid(string CAid){
		calling_CAid = CAid;
	}

	public static void set_calling_CBid(string CBid){
		calling_CBid = CBid;
	}

	public static void set_calling_CCid(string CCid){
		calling_CCid = CCid;
	}

	public static void set_ShowCnt(int ShowCnt){
		// Kept as text because it is only concatenated into the overlay header.
		calling_ShowCnt = ShowCnt.ToString();
	}

	private void DebugTextUpdate(){
		// Nothing is written while the overlay is off; values stored meanwhile appear once it is
		// switched back on.
		if(DebugText_ON){
			DebugText_BG.text = "EV:" + calling_eventid +
						"\nCharaA:" + calling_CAid+
						"\nCharaB:" + calling_CBid+
						"\nCharaC:" + calling_CCid;
			DebugText_Header.text = "見つけた動き総数:" + calling_ShowCnt;
		}
	}

	public void DebugButtonPush(){
		// These objects are the same ones setDefault shows or hides, so both places must change
		// together.
		if(DebugText_ON){
			DebugText_ON=false;
			DebugButtonText.text="OFF";
			DebugText_BG.gameObject.SetActive(false);
			DebugText_Header.transform.parent.gameObject.SetActive(false);
		} else {
			DebugText_ON=true;
			DebugButtonText.text="ON";
			DebugText_BG.gameObject.SetActive(true);
			DebugText_Header.transform.parent.gameObject.SetActive(true);
		}
	}

	//////////////////////////
	private void setEvent(){
		// Demo branch: date, weather and event all come from the current DemoData row, and the
		// input fields are ignored.
		if(DemoMode){
			System.DateTime nowDateTime = GameControll.getDateTime();
			// A default DateTime from GameControll.getDateTime is replaced by January 1 of year 1
			// at a random hour and minute.
			if(DateTime.Equals(nowDateTime, new System.DateTime())){
				nowDateTime = new System.DateTime(1,1,1,UnityEngine.Random.Range(0,24),UnityEngine.Random.Range(0,60),0);
			}

			int month = Data.myParseInt(DemoData[DemoNum][1]);
			if(month==0){
				month = nowDateTime.Month;
			}

			int hour = Data.myParseInt(DemoData[DemoNum][2]);
			int minute = Data.myParseInt(DemoData[DemoNum][3]);

			string Weatherstr = DemoData[DemoNum][4];
			// Day is clamped to the target month: current day 31 with a row month of 2 in a
			// non-leap year becomes 28; seconds carry over unchanged.
			NiwasakiMain.setNiwasaki(new System.DateTime(nowDateTime.Year,month,Mathf.Min(nowDateTime.Day, DateTime.DaysInMonth(nowDateTime.Year, month)), hour, minute, nowDateTime.Second), getWeather_byInput(Weatherstr));

			string eventIdtxt = DemoData[DemoNum][0];
			// Accepts exactly "ev" plus three digits as is, or three bare digits with "ev"
			// prefixed; any other id starts no event.
			MatchCollection eventIdtxt_ev = Regex.Matches (eventIdtxt, @"^ev\d{3}$");
			MatchCollection eventIdtxt_num = Regex.Matches (eventIdtxt, @"^\d{3}$");
			if (eventIdtxt_ev.Count > 0) {
				NiwasakiMain.DebugSetEvent(eventIdtxt	);
			} else if (eventIdtxt_num.Count > 0) {
				NiwasakiMain.DebugSetEvent("ev"+eventIdtxt);
			}

		}else{
			// Without a date or time override the date is left as it is and only weather may be
			// applied.
			if(SetTime_ON || SetDate_ON){
			System.DateTime nowDateTime = GameControll.getDateTime();
			if(DateTime.Equals(nowDateTime, new System.DateTime())){
				nowDateTime = new System.DateTime(1,1,1,UnityEngine.Random.Range(0,24),UnityEngine.Random.Range(0,60),0);
			}

			int year	= nowDateTime.Year;
			int month	= nowDateTime.Month;
			int day		= nowDateTime.Day;
			int hour	= nowDateTime.Hour;
			int minute	= nowDateTime.Minute;
			int tmp;
			string txt=string.Empty;

			if(SetDate_ON){
				tmp = Data.myParseInt(Date_year.text);
				// A parsed 0 keeps the current year; any other value, negative included, replaces
				// it.
				if(tmp!=0){
					year = tmp;
				}

				tmp = Data.myParseInt(Date_month.text);
				// Only 1 to 12 is taken, so 13 keeps the current month.
				if(tmp>0 && tmp<=12){
					month = tmp;
				}

				tmp = Data.myParseInt(Date_day.text);
				// A parsed 0 keeps the current day; larger days are clamped below.
				if(tmp!=0){
					day = tmp;
				}
			}
			// A day past the month's end becomes its last day.
			day = Mathf.Min(day, DateTime.DaysInMonth(year, month));

			if(SetTime_ON){
				if(Time_h.text.Equals(string.Empty)==false){
					txt = Time_h.text;
					// Only all-digit input below 24 is accepted, so a blank, malformed or
					// out-of-range entry keeps the current hour.
					MatchCollection mc = Regex.Matches (txt, @"^\d+$");
					if (mc.Count > 0) {
						tmp = Data.myParseInt(txt);
						if (tmp < 24) { hour = tmp; }
					}
				}

				// Same rule as the hour, with minutes below 60.
				if(Time_m.text.Equals(string.Empty)==false){
					txt = Time_m.text;
					MatchCollection mc = Regex.Matches (txt, @"^\d+$");
					if (mc.Count > 0) {
						tmp = Data.myParseInt(txt);
						if (tmp < 60) { minute = tmp; }
					}
				}
			}

				// Both setNiwasaki calls keep the current second.
				if(SetWeather_ON){
					NiwasakiMain.setNiwasaki(new System.DateTime(year,month,day, hour, minute, nowDateTime.Second), getWeather_byInput());
				} else {
					NiwasakiMain.setNiwasaki(new System.DateTime(year,month,day, hour, minute, nowDateTime.Second));
				}
			} else {
				// Weather alone goes through the overload without a DateTime.
				if(SetWeather_ON){
					NiwasakiMain.setNiwasaki(getWeather_byInput());
				}
			}

			if(SetPlace_ON){
				// NiwasakiTokusyu.setDefault runs before setPlaceObj places objects for the new
				// place.
				NiwasakiTokusyu.setDefault();
				setPlaceObj();
			}

			if(PlayEvent_ON){
				// Same id rules as the demo branch, read from EventId.text.
				string eventIdtxt = EventId.text;
				MatchCollection eventIdtxt_ev = Regex.Matches (eventIdtxt, @"^ev\d{3}$");
				MatchCollection eventIdtxt_num = Regex.Matches (eventIdtxt, @"^\d{3}$");
				if (eventIdtxt_ev.Count > 0) {
					NiwasakiMain.DebugSetEvent(EventId.text);
				} else if (eventIdtxt_num.Count > 0) {
					NiwasakiMain.DebugSetEvent("ev"+EventId.text);
				}
			}
		}
	}

	//////////////////////////
	#region SetChara

	public void SetDateButtonPush(){
		if( SetDate_ON){
			SetDateOFF();
		}else {
			SetDateON();
		}
	}

	private void SetDateON(){
		SetDate_ON = true;
		SetDateButtonText.text = "ON";
		DateImputField.SetActive(true);
	}

	private void SetDateOFF(){
		SetDate_ON = false;
		SetDateButtonText.text = "OFF";
		DateImputField.SetActive(false);
	}



	public void SetTimeButtonPush(){
		if(SetTime_ON){
			SetTimeOFF();
		}else{
			SetTimeON();
		}
	}

	private void SetTimeON(){
		SetTime_ON = true;
		SetTimeButtonText.text = "ON";
		TimeImputField.SetActive(true);
	}

	private void SetTimeOFF(){
		SetTime_ON = false;
		SetTimeButtonText.text = "OFF";
		TimeImputField.SetActive(false);
	}



	public void PlayEventButtonPush(){
		if(PlayEvent_ON){
			PlayEventOFF();
		}else{
			PlayEventON();
		}
	}

	private void PlayEventON(){
		PlayEvent_ON = true;
		PlayEventButtonText.text = "ON";
		EventIdInputField.SetActive(true);
	}

	private void PlayEventOFF(){
		PlayEvent_ON = false;
		PlayEventButtonText.text = "OFF";
		EventIdInputField.SetActive(false);
	}


	public void SetWeatherButtonPush(){
		if(SetWeather_ON){
			SetWeatherOFF();
		}else{
			SetWeatherON();
		}
	}

	private void SetWeatherON(){
		SetWeather_ON = true;
		SetWeatherButtonText.text = "ON";
		WeatherImputField.SetActive(true);
	}

	private void SetWeatherOFF(){
		SetWeather_ON = false;
		SetWeatherButtonText.text = "OFF";
		WeatherImputField.SetActive(false);
	}

	/// <summary>
	/// A null or empty argument falls back to the weather field text; "0" to "7" map to statuses
	/// and anything else, blank included, gives clear_sky.
	/// </summary>
	private Weather.Status getWeather_byInput(string weatherNum=""){
		string num;
		if(weatherNum==null || weatherNum.Equals(string.Empty)){
			num = WeatherText.text;
		} else {
			num = weatherNum;
		}

		Weather.Status WeatherStr;

		switch(num){
			case "0":
				WeatherStr=Weather.Status.clear_sky;
				break;
			case "1":
				WeatherStr=Weather.Status.few_clouds;
				break;
			case "2":
				WeatherStr=Weather.Status.scattered_clouds;
				break;
			case "3":
				WeatherStr=Weather.Status.broken_clouds;
				break;
			case "4":
				WeatherStr=Weather.Status.shower_rain;
				break;
			case "5":
				WeatherStr=Weather.Status.rain;
				break;
			case "6":
				WeatherStr=Weather.Status.thunderstorm;
				break;
			case "7":
				WeatherStr=Weather.Status.snow;
				break;
			default:
				WeatherStr=Weather.Status.clear_sky;
				break;
		}
		return WeatherStr;
	}

	public void SetPlaceButtonPush(){
		if(SetPlace_ON){
			SetPlaceOFF();
		}else{
			SetPlaceON();
		}
	}

	private void SetPlaceON(){
		SetPlace_ON = true;
		SetPlaceButtonText.text = "ON";
		PlaceImputField.SetActive(true);
	}

	private void SetPlaceOFF(){
		SetPlace_ON = false;
		SetPlaceButtonText.text = "OFF";
		PlaceImputField.SetActive(false);
	}

	private void setPlaceObj(){
		// Blank text or a parsed 0 leaves the scene unchanged.
		if(SetPlace_ON && !PlaceText.text.Equals(string.Empty)){
			int placeType = Data.myParseInt(PlaceText.text);
			if(placeType != 0){
				OpenListTokusyuData[] OpenListTokusyuDatas = Data.getOpenListTokusyuData_All();

				Dictionary<string, int > placeTokusyu_IDs = new Dictionary<string, int>();
				bool IsCreate_SoraObj = false;
				bool IsCreate_NiwaObj = false;

				// In mode 1 both flags start true, so no sky or garden object is placed, but event
				// weights are still gathered.
				if(NiwasakiMain.getNiwasakiMode()==1){
					IsCreate_SoraObj = true;
					IsCreate_NiwaObj = true;
				}

				// Every entry with the matching placeType adds its event weights; the first entry
				// whose setSoraObj or setNiwaObj returns true supplies that object and later
				// entries are not asked.
				foreach(OpenListTokusyuData data in OpenListTokusyuDatas){
					if(data.placeType == placeType){
						if(data.eventIDs != null && data.eventIDs.Length > 0){
							foreach(string[] set in data.eventIDs){
								// Each pair is an id and an integer weight; ids must be unique
								// across all matching entries because Dictionary.Add throws on a
								// repeated key.
								placeTokusyu_IDs.Add(set[0], Data.myParseInt(set[1]));
							}
						}
						if(!IsCreate_SoraObj
							&& data.SoraObjName != null && !data.SoraObjName.Equals(string.Empty)
							&& NiwasakiTokusyu.setSoraObj(data))
						{
							IsCreate_SoraObj=true;
						}

						if(!IsCreate_NiwaObj
							&& data.NiwaObjName != null && !data.NiwaObjName.Equals(string.Empty)
							&& NiwasakiTokusyu.setNiwaObj(data))
						{
							IsCreate_NiwaObj=true;
						}
					}
				}

				if(placeTokusyu_IDs.Count > 0){
					int allper=0;
					foreach(string id in placeTokusyu_IDs.Keys){
						allper += placeTokusyu_IDs[id];
					}

					if(allper>0){
						// Weighted pick: weights a=30 and b=70 give allper 100; r=45 drops to 15
						// after a and to -55 after b, so b is chosen and the method returns.
						int r = UnityEngine.Random.Range(0,allper);
						foreach(string id in placeTokusyu_IDs.Keys){
							r -= placeTokusyu_IDs[id];
							if(r<0){
								NiwasakiMain.DebugSetEvent(id);
								return;
							}
						}
					}
				}
			}
		}
	}

	public float getAnimationSpeed(){
		// The field is a percentage: "150" gives 1.5 times speed.
		float a = Data.myParseFloat(animationspeedText.text)/100;
		if(a <= 0){
			return 1f;	// bug回避として、入力を無視しても1倍の指定とする
		}else{
			return a;
		}

	}
	public void DemoModeButtonPush(){
		if(DemoMode){
			setDemoMode(false);
		} else {
			setDemoMode(true);
		}
	}

	private void setDemoMode(bool setbool){
		DemoMode = setbool;
		if(setbool){
			DemoModeButtonText.text = "ON";
		} else{
			DemoModeButtonText.text = "OFF";
		}
	}

	public void DemoNumPlus(){
		if(DemoMode){
			// Wraps from the 16th row back to row 0; does nothing outside demo mode.
			DemoNum = (DemoNum+1)%DemoData.Length;
		}
	}

	/// <summary>
	/// Marks every encyclopedia entry as seen at least once: missing ids are added with 1, a count
	/// of 0 becomes 1 and higher counts stay, then the data is saved.
	/// </summary>
	public void Zukan_AllGet(){
		ZukanData[] zukanDatas = Data.getZukanData_All();
		foreach(ZukanData zukanData in zukanDatas){
			if(GameControll.gamedata.ZukanShowCnt.ContainsKey(zukanData.id)){
				if(GameControll.gamedata.ZukanShowCnt[zukanData.id] == 0){
					GameControll.gamedata.ZukanShowCnt[zukanData.id]+=1;
				}
			} else {
				GameControll.gamedata.ZukanShowCnt.Add(zukanData.id, 1);
			}
		}
		Data.Save();
	}
	#endregion

	//////////////////////////
	#region tool
	public void CenterLineButtonPush(){
		if(CenterLineObj.activeSelf){
			CenterLineObj.SetActive(false);
			CenterLineText.text = "OFF";
		} else{
			CenterLineObj.SetActive(true);
			CenterLineText.text = "ON";
		}
	}


	public void openDebugGPS(){
		DebugScriptGPS.openGPSMenu();
	}

	private void Update_DoorCntPlus_Text(){
		DoorCntPlus_Text.text = "障子開いた回数増加(現在 " + GameControll.gamedata.OpenDoorCnt + " 回)";
	}

	public void OpenDoorCntPlus(int n){
		// A non-positive n adds nothing but still saves and refreshes the label.
		if(n>0){
			for(int i = 0 ; i < n ; i++){
				GameControll.IncrementOpenDoorCnt();
			}
		}
		Data.Save();
		Update_DoorCntPlus_Text();
	}

	public void SPInfButtonPush(){
		if(Debug_SPInf){
			SPInfOFF();
		} else {
			SPInfON();
		}
	}

	private void SPInfON(){
		Debug_SPInf = true;
		SPInfButtonText.text = "ON";
	}

	private void SPInfOFF(){
		Debug_SPInf = false;
		SPInfButtonText.text = "OFF";
	}

	private void SPInf_Update(){
		// Only raises SP; a value at or above SP_MAX is left as it is.
		if(Debug_SPInf && GameControll.gamedata.SP < GameControll.SP_MAX)
		{
			GameControll.gamedata.SP = GameControll.SP_MAX;
		}
	}

	public void requestBilling(){
		// Calls the static Java method requestBilling on the named class; the using block disposes
		// the AndroidJavaClass handle afterwards.
		using(AndroidJavaClass cls = new AndroidJavaClass( "com.unity3d.player.myUnityPlayerNativeActivity" )){
			cls.CallStatic( "requestBilling");
		}
	}

	#endregion
	//////////////////////////

}
