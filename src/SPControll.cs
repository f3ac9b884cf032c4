/*
 * Keeps the SP resource and the in-game clock in step with time. On start, a coroutine fetches the
 * server date with a 3-second timeout; on a parseable reply it credits SP for the time since
 * gamedata.datetime and makes the server time the new base. Each frame after that credits SP for
 * the real time passed and advances gamedata.datetime in whole seconds.
 */
using UnityEngine;
using System.Collections;
using System;

public class SPControll : MonoBehaviour {

	#region for WWW
	bool connecting = false;
	string AppCode = "AppCode";
	bool time_out = false;
	#endregion
	
	#region time
	private long timestamp;
	private float UnitytimeOld=0;
	private float timestamp_plus=0;
	#endregion
	
	[SerializeField]
	private Notification Notification;
	
	[SerializeField]
	private NiwasakiMain NiwasakiMain;

	void Start () {
		get_date();
	}
	
	void Update () {
		SP_Plus_by_Unitytime();
	}
	
	public void get_date(){
		StartCoroutine(get_date_server());
	}
	public IEnumerator get_date_cor(){
		// Yielding the inner enumerator lets a calling coroutine wait for the sync; if a request
		// is already running, get_date_server ends at once and the caller does not wait for that
		// request.
		yield return get_date_server();
	}
	
	// サーバ時刻を取得して日付を設定する
	private IEnumerator get_date_server(){
		if(connecting == false){
			if(Data.isDebug){
				Debug.Log("Start:get_date_server");
			}
			connecting = true;
			string url = "http://time.example/link/get_date.php?code="+AppCode;
			WWW www =new WWW(url);
			time_out = false;

			// check_timeout コルーチンに timeout 時間を指定し、コルーチンを開始
			StartCoroutine(check_timeout(www, 3.0f));

			// Ends on completion or when check_timeout, polling the same flags, sets time_out
			// after 3 s of real time.
			while(!www.isDone&&!time_out){
				yield return null;
			}
			
			// Cleared before the outcome checks and set again only after a successful parse, so a
			// timeout, an error or a bad body all leave it false.
			GameControll.isSuccessConnect = false;			
			if(time_out == true){
				if(Data.isDebug){
					Debug.Log("get_date : timeout");
				}
			}else if(www.error != null){
				if(Data.isDebug){
					Debug.Log("get_date : error");
					Debug.Log(www.error);
				}
			}else if(www.isDone == true){
				if(Data.isDebug){
					Debug.Log("get_date : success");
					Debug.Log(www.text);
				}
				// The server body must be exactly "yyyy-MM-dd HH:mm:ss"; any other text leaves the
				// sync failed, and connecting is still set back to false below.
				DateTime serverDatetime;
				if(DateTime.TryParseExact(www.text, "yyyy-MM-dd HH:mm:ss", null, System.Globalization.DateTimeStyles.None, out serverDatetime)){
					SP_Plus_by_datetime(serverDatetime);
					GameControll.isSuccessConnect = true;
				}
			}else{
				if(Data.isDebug){
					Debug.Log("get_date : failed");
				}
			}
			connecting = false;
			if(Data.isDebug){
				Debug.Log("End:get_date_server");
			}
		}
	}
	
	// タイムアウト判定 Coroutine
	private IEnumerator check_timeout(WWW www, float timeout)
	{
		float request_time = Time.realtimeSinceStartup;
		while( !www.isDone && !time_out ) {
			if ( Time.realtimeSinceStartup - request_time >= timeout ) {
				time_out = true;
				if(Data.isDebug){
					Debug.LogWarning( "TimeOut" );
				}
				break;
			}
			yield return null;
		}
	}

	// SPの加算と制限
	public void SP_Plus(float Point){
		// Negative amounts are ignored, and the sum is clamped to 0..GameControll.SP_MAX, so any
		// gain past the cap is lost.
		if(Point<0){
			return ;
		}
		float temp_SP = GameControll.gamedata.SP;
		temp_SP += Point;
		GameControll.gamedata.SP = Mathf.Clamp(temp_SP,0,GameControll.SP_MAX);
	}

	private void SP_Plus_by_datetime(DateTime datetime){
		TimeSpan ts = datetime - GameControll.gamedata.datetime;
		
		if(ts.TotalSeconds>0){
			int elapsed_sec = (int)ts.TotalSeconds;
			// Whole seconds divided by the seconds per point, so a part point is added too; only the
			// part second is dropped.
			SP_Plus(elapsed_sec/GameControll.Get_SP_base());
		}
		// Server time becomes the game clock even when it is earlier than the stored one, and the
		// real-time bases are reset so Update counts only from here.
		GameControll.gamedata.datetime = datetime;
		GameControll.Unitytime = Time.realtimeSinceStartup;
		UnitytimeOld = Time.realtimeSinceStartup;
		
		Data.Save();
	}

	private void SP_Plus_by_Unitytime(){
		float ts = Time.realtimeSinceStartup-UnitytimeOld;
		if(ts>0){
			SP_Plus(ts/GameControll.Get_SP_base());
			timestamp_plus+=ts;
			UnitytimeOld = Time.realtimeSinceStartup;
			// Fractions carry over: four frames of 0.3 s reach 1.2, so one second is added to the
			// game clock and 0.2 stays for later.
			if(timestamp_plus>=1){
				int GameTimeHourOld = GameControll.gamedata.datetime.Hour;
				int plus_time = Mathf.FloorToInt(timestamp_plus);
				GameControll.gamedata.datetime = GameControll.gamedata.datetime.AddSeconds(plus_time);
				GameControll.Unitytime+=plus_time;
				timestamp_plus-=plus_time;
				
				// 1時間ごとにチェックを開始
				if(NiwasakiMain != null && GameTimeHourOld != GameControll.gamedata.datetime.Hour && !NiwasakiMain.isNiwasakiRun()){
					NiwasakiMain.setNiwasaki();
				}
			}
		}
	}
	
	public bool get_isConnect(){
		return connecting;
	} 
}
