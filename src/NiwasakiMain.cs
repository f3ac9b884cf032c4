/*
 * Drives the main door screen: at start it loads data, then either runs the scripted tutorial or
 * draws a scene, sometimes after an interstitial ad. Drawing a scene (_setNiwasaki) picks an event
 * by weighted random for the current time and level. Outside the tutorial, a special event rolled
 * by percentage may replace it. setEvent then rolls each character's animation, and setOthers
 * fills in background, objects and effects. A pinch-out gesture or pushDoorButton starts
 * OpenDoorButton, which spends SP, counts the shown characters, plays the open and close
 * animation, offers screenshot, reward and stamp dialogs, then draws the next scene. isAnimation
 * and isrun_tutorial gate the drawing and gesture entry points, and LastEventId keeps the event
 * just shown out of the next draw.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class NiwasakiMain : MonoBehaviour {
	/// <summary>
	/// True from the start of a door sequence until its UI is restored. While it is set,
	/// _setNiwasaki, setOthers and setOthers_BG_Effect return without changing the scene, and
	/// isNiwasaki reports false so gestures are ignored.
	/// </summary>
	private bool isAnimation = false;

	[SerializeField]
	private GameObject NiwasakiBG_Obj;
	[SerializeField]
	private NiwasakiAnimation NiwasakiAnimation;
	[SerializeField]
	private NiwasakiScreenShot NiwasakiScreenShot;
	[SerializeField]
	private FadeManager FadeManager;
	[SerializeField]
	private WaitInput WaitInput;
	[SerializeField]
	private GameObject MenuHeaderObj;
	[SerializeField]
	private GameObject MenuButtonObj;
	[SerializeField]
	private GameObject DoorText_obj;

	[SerializeField]
	private NiwasakiMenu NiwasakiMenu;
	[SerializeField]
	private NiwasakiObject NiwasakiObject;
	[SerializeField]
	private NiwasakiEffect NiwasakiEffect;
	[SerializeField]
	private NiwasakiBG NiwasakiBG;
	[SerializeField]
	private NiwasakiTokusyu NiwasakiTokusyu;
	[SerializeField]
	private NiwasakiNews NiwasakiNewsScript;
	[SerializeField]
	private BGMControll BGMControll;
	[SerializeField]
	private WebView WebView;
	[SerializeField]
	private Notification Notification;
	[SerializeField]
	private DoorShadow DoorShadowScript;
	[SerializeField]
	private AdMobScript AdMobScript;

	[SerializeField]
	private GameObject AppliEndDialog;
	[SerializeField]
	private GameObject NoHPDialog;
	[SerializeField]
	private GameObject NoSSDialog;
	[SerializeField]
	private GameObject NewsDlalogObj;

	[SerializeField]
	private Image Door_R_Image;
	[SerializeField]
	private Image Door_L_Image;
	[SerializeField]
	private Sprite[] DoorSprites;
	/// <summary>
	/// Static, so the chosen mode outlives this component. Flag.niwasakiMode.Normal draws from the
	/// normal lists. Mode 1 is the camera mode: changeNiwasakiMode enters it only with camera
	/// permission, and it makes getEventId_byDateTime use level 100.
	/// </summary>
	private static int NiwasakiMode = Flag.niwasakiMode.Normal;
	[SerializeField]
	private Sprite DoorSpriteReal;
	[SerializeField]
	private GameObject PositiveButton;
	[SerializeField]
	private GameObject NegativeButton;
	[SerializeField]
	private Sprite[] ModeButtonSprites;

	/// <summary>
	/// Set true only at the end of setEvent, once a scene is fully staged. It is cleared at the
	/// start of each redraw and on resume, so pushDoorButton cannot open a door whose animation
	/// data is half-built.
	/// </summary>
	private bool isReady_openDoor;
	/// <summary>
	/// Set when the chosen special event's server field is "1". On gp and ios builds it lets the
	/// door open with SP below 1. Update redraws once SP reaches 1, and OpenDoorButton turns
	/// screenshots off for such events.
	/// </summary>
	private bool is_SP0event;
	/// <summary>
	/// Id of the event currently staged behind the door, written by setEvent. OpenDoorButton copies
	/// it into LastEventId only when the door actually opens.
	/// </summary>
	private string settingEventId = string.Empty;
	/// <summary>
	/// Excluded from the next weighted draws so the same event is not shown twice in a row.
	/// _setNiwasaki clears it when excluding it leaves nothing to draw.
	/// </summary>
	private string LastEventId = string.Empty;
	/// <summary>
	/// Read after the door animation in OpenDoorButton to show the reward video or stamp dialog.
	/// Both flags are reset when the door closes.
	/// </summary>
	public bool openReward = false;
	public bool openStamp = false;

	//exec_nextanimation
	private float Animation_time;

	/// <summary>
	/// Time of the last fixed-event draw. The parameterless setEvent reuses it when it has to roll
	/// a replacement event.
	/// </summary>
	private System.DateTime settingDatetime;

	/// <summary>
	/// True for the whole tutorial coroutine. It stops Update's gesture handling and special
	/// events, and forces door sprite 0.
	/// </summary>
	private bool isrun_tutorial;

	public static int getNiwasakiMode(){
		return NiwasakiMode;
	}

	/// <summary>
	/// Reports whether a door sequence or the tutorial is in progress. NiwasakiResume uses it to
	/// avoid redrawing the scene under a running animation.
	/// </summary>
	public bool isNiwasakiRun(){
		if (this.isAnimation == true) {
			return true;
		}
		if (this.isrun_tutorial == true) {
			return true;
		}
		return false;
	}

	public bool isNiwasakiTutorial(){
		if (this.isrun_tutorial == true) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Data must be loaded before notifications, BGM and the tutorial check read it. Once the
	/// tutorial has been seen, the ad path needs ads on, AppliStartCnt of at least 3, a loaded
	/// interstitial and a 30% roll: Random.Range(0, 100) yields 0 to 99, and 30 of those values
	/// pass.
	/// </summary>
	void Start () {
		Data.startGCMcheck ();
		Data.Load ();
		Notification.setNotification ();
		StartCoroutine (FadeManager.FadeIn (0.3f));
		BGMControll.PlayBGM_Main ();

		if (GameControll.gamedata.tutorial_showed == true) {
			if (GameControll.get_AdsOn () && GameControll.gamedata.AppliStartCnt >= 3 && AdMobScript.InterstitialLoaded () == true && Random.Range (0, 100) < 30) {
				// The door hint text is hidden while the ad may appear, and Start_cor shows it
				// again at its end.
				this.DoorText_obj.SetActive (false);
				StartCoroutine (Start_cor ());
			} else {
				NiwasakiNewsScript.OpenNews ();
				setNiwasaki ();
			}
		} else {
			StartCoroutine (start_tutorial ());
		}
	}

	/// <summary>
	/// Polls each frame for up to 3 seconds. The ad is shown only after 2 seconds have passed and
	/// only if it is still loaded; after a 0.1 second pause the loop ends early. Either way, news
	/// opens and the scene is drawn afterwards, so an ad that never loads delays the screen by
	/// about 3 seconds.
	/// </summary>
	IEnumerator Start_cor(){
		float wt = 0f;
		while (wt < 3f) {
			if (wt > 2f && AdMobScript.InterstitialLoaded () == true) {
				AdMobScript.showInterstitial ();
				yield return new WaitForSeconds (0.1f);
				break;
			}
			wt += Time.deltaTime;
			yield return new WaitForEndOfFrame ();
		}
		NiwasakiNewsScript.OpenNews ();
		setNiwasaki ();

		DoorText_obj.SetActive(true);
	}

	/// <summary>
	/// A completed pinch-out opens the door, except in debug builds while the debug menu is open.
	/// The SP check redraws an SP-free special scene once SP reaches 1; the redraw clears
	/// is_SP0event first, so this fires once unless the new draw picks another such event.
	/// </summary>
	void Update () {
		if (isrun_tutorial == false) {
			if (check_pinchout () == true) {
				if (Data.isDebug == true) {
					if (DebugScript.isOnDebugMenu == false) {
						pushDoorButton ();
					}
				} else {
					pushDoorButton ();
				}
			}
			if (is_SP0event == true && isAnimation == false && GameControll.gamedata.SP >= 1f) {
				setNiwasaki ();
			}
		}
	}

	//起動時、起動中チェック
	public bool isNiwasaki(){
		// True only when idle: no animation, no open menu, no web view overlay and none of the
		// four dialogs. check_pinchout resets its touch tracking whenever this is false.
		if(this.isAnimation == false
			&& NiwasakiMenu.check_isOpenMenus() == false
			&& WebView.notTouch.activeSelf == false
			&& AppliEndDialog.activeSelf == false
			&& NoHPDialog.activeSelf == false
			&& NoSSDialog.activeSelf == false
			&& NewsDlalogObj.activeSelf == false
			){
			//通常
			return true;
		}
		return false;
	}

	////////////////////////////////
	/// 障子(Main関連)
	////////////////////////////////
	void setDoorImage(){
		// Camera mode uses the single DoorSpriteReal for both panels; any other mode value gets
		// the randomized normal door.
		if (NiwasakiMode == Flag.niwasakiMode.Normal) {
			setDoorImageNormal ();
		} else {
			setDoorImageReal ();
		}
	}

	void setDoorImageNormal(){
		if (this.isrun_tutorial == true) {
			Door_R_Image.sprite = DoorSprites [0];
			Door_L_Image.sprite = DoorSprites [0];
		} else {
			// Walks the weights 55, 15, 4, 1, 25 (total 100), subtracting each miss from rand. For
			// rand 60: 60 is not below 55, so rand becomes 5, which is below 15, giving sprite 1.
			// For rand 80 the walk ends at index 4, which falls back to sprite 0 if DoorSprites
			// has fewer than five entries.
			int rand = Random.Range (0, 100);

			//色味0を55%にする
			int[] randtable = new int[]{ 55, 15, 4, 1, 25 };
			for(int i = 0; i < randtable.Length; i++){
				if (rand < randtable [i]) {
					if (i < DoorSprites.Length) {
						Door_R_Image.sprite = DoorSprites [i];
						Door_L_Image.sprite = DoorSprites [i];
					} else {
						Door_R_Image.sprite = DoorSprites [0];
						Door_L_Image.sprite = DoorSprites [0];
					}
					break;
				} else {
					rand -= randtable [i];
				}
			}
		}
		// The left panel uses the same sprite turned 180 degrees about Z; the premium and camera
		// doors flip it about Y instead.
		Door_L_Image.gameObject.transform.localRotation = Quaternion.Euler (0f, 0f, 180f);
	}

	/// <summary>
	/// Door used by shadow special events (Shoji_flg 10 to 29). The range 0 to 74 matches the four
	/// weights' total of 75, so only the first four sprites can come up. For example, rand 72
	/// becomes 17 after 55, then 2 after 15, and picks sprite 2. Outside normal mode and outside
	/// the tutorial, the sprites are left as they were and only the rotation is reset.
	/// </summary>
	void setDoorImageShadow(){
		if (this.isrun_tutorial == true) {
			Door_R_Image.sprite = DoorSprites [0];
			Door_L_Image.sprite = DoorSprites [0];
		} else if(getNiwasakiMode() == Flag.niwasakiMode.Normal){
			int rand = Random.Range (0, 75);//完全ランダムよりちょっと黒めにしてみる

			int[] randtable = new int[]{ 55, 15, 4, 1 };
			for(int i = 0; i < randtable.Length; i++){
				if (rand < randtable [i]) {
					if (i < DoorSprites.Length) {
						Door_R_Image.sprite = DoorSprites [i];
						Door_L_Image.sprite = DoorSprites [i];
					} else {
						Door_R_Image.sprite = DoorSprites [0];
						Door_L_Image.sprite = DoorSprites [0];
					}
					break;
				} else {
					rand -= randtable [i];
				}
			}
		}
		Door_L_Image.gameObject.transform.localRotation = Quaternion.Euler (0f, 0f, 180f);
	}

	/// <summary>
	/// Door for Shoji_flg 1, using sprite 5 when it exists. With fewer sprites the current door
	/// stays as it is, rotation included.
	/// </summary>
	void setDoorImagePremium(){
		if (5 < DoorSprites.Length) {
			Door_R_Image.sprite = DoorSprites [5];
			Door_L_Image.sprite = DoorSprites [5];

			Door_L_Image.gameObject.transform.localRotation = Quaternion.Euler (0f, 180f, 0f);
		}
	}
	void setDoorImageReal(){
		if (DoorSpriteReal != null) {
			Door_R_Image.sprite = DoorSpriteReal;
			Door_L_Image.sprite = DoorSpriteReal;

			Door_L_Image.gameObject.transform.localRotation = Quaternion.Euler (0f, 180f, 0f);
		}
	}

	/// <summary>
	/// Toggles between normal and camera mode. Entering camera mode needs the camera permission;
	/// without it, mode and buttons stay unchanged, but the scene is still redrawn and the sound
	/// still plays. The positive and negative buttons swap their two sprites to show which mode is
	/// active.
	/// </summary>
	public void changeNiwasakiMode(){
		if (NiwasakiMode == Flag.niwasakiMode.Normal) {
			if (GameControll.CheckPermission ("android.permission.CAMERA") == true) {
				NiwasakiMode = 1;
				setDoorImage ();
				if (ModeButtonSprites != null && ModeButtonSprites.Length >= 2) {
					PositiveButton.GetComponent<Image>().sprite = ModeButtonSprites[1];
					NegativeButton.GetComponent<Image>().sprite = ModeButtonSprites[0];
				}
			}
		} else {
			NiwasakiMode = Flag.niwasakiMode.Normal;
			setDoorImage ();
			if (ModeButtonSprites != null && ModeButtonSprites.Length >= 2) {
				PositiveButton.GetComponent<Image>().sprite = ModeButtonSprites[0];
				NegativeButton.GetComponent<Image>().sprite = ModeButtonSprites[1];
			}
		}
		setNiwasaki ();
		if (Data.isDebug == true) {
			DebugScript.run_DebugsetEvent = true;
		}
		SoundControll.PlaySE (SoundControll.fName_submit , 3f);
	}

	/// <summary>
	/// When GameControll.getDateTime returns the default value, a time of day is made up: a random
	/// hour 0 to 23 and minute 0 to 59 on day 1 of year 1. The time-based event, background and
	/// effect lookups then still get a usable hour.
	/// </summary>
	System.DateTime getDatetimeDefault(){
		System.DateTime datetime = GameControll.getDateTime ();
		if (System.DateTime.Equals (datetime, default(System.DateTime))) {
			datetime = new System.DateTime (1, 1, 1, Random.Range (0, 24), Random.Range (0, 60), 0);
		}
		return datetime;
	}

	/// <summary>
	/// Uses the fetched weather only if the fetch succeeded. Otherwise
	/// Weather.getWeather_caseNoData derives one from the given time.
	/// </summary>
	Weather.Status getWeatherStatusDefault(System.DateTime datetime){
		Weather.Status weatherstatus = Weather.Status.clear_sky;
		if (GameControll.isSuccess_GetWeather == true) {
			weatherstatus = GameControll.weatherstatus;
		} else {
			weatherstatus = Weather.getWeather_caseNoData (datetime);
		}
		return weatherstatus;
	}

	/// <summary>
	/// Each overload fills the missing time or weather with the defaults above and ends in
	/// _setNiwasaki.
	/// </summary>
	public void setNiwasaki () {
		System.DateTime datetime = getDatetimeDefault ();
		Weather.Status weatherstatus = getWeatherStatusDefault (datetime);
		setNiwasaki (datetime, weatherstatus);
	}

	public void setNiwasaki (Weather.Status weatherstatus) {
		System.DateTime datetime = getDatetimeDefault ();
		_setNiwasaki (datetime, weatherstatus);
	}

	public void setNiwasaki (System.DateTime datetime) {
		Weather.Status weatherstatus = getWeatherStatusDefault (datetime);
		_setNiwasaki (datetime, weatherstatus);
	}

	public void setNiwasaki (System.DateTime datetime, Weather.Status weatherstatus) {
		_setNiwasaki (datetime, weatherstatus);
	}

	//ニワサキ上(障子)の状態判定
	void _setNiwasaki(System.DateTime datetime, Weather.Status weatherstatus) {
		// Redraws are refused during a door sequence. OpenDoorButton calls setNiwasaki again after
		// clearing isAnimation.
		if (this.isAnimation == true) {
			return;
		}

		// Both flags are cleared before drawing, so a failed or partial draw cannot leave the door
		// openable or SP-free.
		isReady_openDoor = false;
		is_SP0event = false;

		// The door shadow, door sprite and special objects are reset before any event is chosen,
		// so a previous special event's shadow and objects do not carry over.
		DoorShadowScript.shadowOff ();
		setDoorImage ();

		//障子上のオブジェクトを初期化
		NiwasakiTokusyu.setDefault ();

		if (NiwasakiMode == Flag.niwasakiMode.Normal) {
			//①条件に合うイベントを選択
			string eventId = getEventId_byDateTime (datetime);
			// Holds the step ① event unless step ② picks another; the fixed-object step at the end
			// reads whichever is left.
			EventData eventdata;
			if (eventId != string.Empty) {
				eventdata = Data.getEventData_byid (eventId);
				if (eventdata != null) {
					//確定イベントで画像が入る場合
					this.settingDatetime = datetime;
					// setEvent must run before setOthers, because it replaces
					// NiwasakiAnimation.animationDatas, which setOthers passes on to object
					// placement.
					setEvent (eventdata);
					setOthers (datetime, weatherstatus, eventdata.kakuteiObj, eventdata.ObjPos);
				} else {
					// An id with no event data starts the whole draw again with a new roll.
					setNiwasaki(datetime, weatherstatus);
					return;
				}
			} else {
				// Nothing left to draw: allow the last event shown again, or stop if none is listed.
				if (this.LastEventId == string.Empty) { return; }
				this.LastEventId = string.Empty;
				setNiwasaki(datetime, weatherstatus);
				return;
			}

			if (this.isrun_tutorial == false) {

				//②条件に合う特殊イベントを選択
				OpenListTokusyuData[] open_tokusyus = Data.getOpenListTokusyuData_bydatetime (datetime);
				if (open_tokusyus != null) {
					Dictionary<string, int> tmp = new Dictionary<string, int> ();
					int shojiFlg = 0;
					bool isFlg = false;
					bool sflg = false;
					if (getNiwasakiMode () == 1) {
						isFlg = true;
						sflg = true;
					}
					// Only the first entry that passes its roll and yields at least one candidate
					// is used. Its sky and garden objects, door style and SP flag are applied,
					// then the loop stops.
					foreach (OpenListTokusyuData data in open_tokusyus) {
						float percentRand = Random.Range (0f, 100f);
						if (data.percent > 0f && percentRand < data.percent) {
							//確率判定
							if (data.eventIDs != null && data.eventIDs.Length > 0) {
								foreach (string[] s in data.eventIDs) {
                                    // The last shown event is left out of the candidates. An entry
                                    // whose only candidate is that event yields none, and the next
                                    // entry is tried.
                                    if (s[0].Equals(this.LastEventId) == false) {
										tmp.Add (s [0], Data.myParseInt (s [1]));
									}
								}
							}
							if (tmp.Count > 0) {
								if (isFlg == false && data.SoraObjName != null && data.SoraObjName.Equals (string.Empty) == false) {
									//空オブジェクトを設定した場合はisFlgをtrueにして他のデータは空オブジェ登録しない
									if (this.NiwasakiTokusyu.setSoraObj (data) == true) {
										isFlg = true;
									}
								}
								if (sflg == false && data.NiwaObjName != null && data.NiwaObjName.Equals (string.Empty) == false) {
									//庭オブジェクトを設定した場合もisFlgをtrueにする
									if (this.NiwasakiTokusyu.setNiwaObj (data) == true) {
										isFlg = true;
									}
								}
								// Shoji_flg 1 selects the premium door. Values 10 to 29 select the
								// shadow door and keep the value for DoorShadowScript.shadowOn
								// below; shadowOn gets 0 in other cases.
								if (data.Shoji_flg == 1) {
									setDoorImagePremium ();
								} else if (10 <= data.Shoji_flg && data.Shoji_flg <= 29) {
									setDoorImageShadow ();
									shojiFlg = data.Shoji_flg;
								}
								if (data.server.Equals ("1")) {
									is_SP0event = true;
								} else {
									is_SP0event = false;
								}
								break;
							}
						}
					}

					// Weighted pick over the special candidates. With weights a=2 and b=3 in that
					// key order, sumCount is 5; rand 3 leaves 1 after a and -2 after b, so b is
					// chosen. The Dictionary's key order decides which id owns each slice.
					if (tmp.Count > 0) {
						int sumCount = 0;
						foreach (string id in tmp.Keys) {
							sumCount = sumCount + tmp [id];
						}

						if (sumCount > 0) {
							int rand = Random.Range (0, sumCount);
							foreach (string id in tmp.Keys) {
								rand = rand - tmp [id];
								if (rand < 0) {
									//②の条件に合うイベントを決定したら
									eventdata = Data.getEventData_byid (id);
									if (eventdata != null) {
										setEvent (eventdata);
										setOthers (datetime, weatherstatus,eventdata.kakuteiObj,eventdata.ObjPos);
									}
									DoorShadowScript.shadowOn (shojiFlg);
									break;
								}
							}
						}
					}
				}

				// Places the fixed object of whichever event ended up chosen, on the special
				// object layer; this happens only outside the tutorial.
				if (eventdata != null) {
					if (eventdata.kakuteiObj != null && eventdata.kakuteiObj.Equals (string.Empty) == false) {
						this.NiwasakiTokusyu.setKakuteiObj (eventdata.kakuteiObj,eventdata.ObjPos);
					}
				}
			}
		} else if (NiwasakiMode == 1) {
			//リアルSSモード
			string eventId = getEventId_byDateTime (datetime);
			// Camera mode draws only the fixed event, with no special events and no fixed-object
			// layer, and retries the same way as normal mode.
			if (eventId != string.Empty) {
				EventData eventdata = Data.getEventData_byid (eventId);
				if (eventdata != null) {
					//確定イベントで画像が入る場合
					this.settingDatetime = datetime;
					setEvent (eventdata);
					setOthers (datetime, weatherstatus, eventdata.kakuteiObj, eventdata.ObjPos);
				} else {
					setNiwasaki(datetime, weatherstatus);
					return;
				}
			} else {
				// Nothing left to draw: allow the last event shown again, or stop if none is listed.
				if (this.LastEventId == string.Empty) { return; }
				this.LastEventId = string.Empty;
				setNiwasaki(datetime, weatherstatus);
				return;
			}
		}
	}

	//オプションキャラ、背景・エフェクトのみリセットして再抽選するとき
	public void setOthers () {
		// Rerolls only background, objects and effects for the default time and weather, keeping
		// the staged event behind the door.
		System.DateTime datetime = getDatetimeDefault ();
		Weather.Status weatherstatus = getWeatherStatusDefault (datetime);
		setOthers (datetime, weatherstatus);
	}
	public void setOthers (System.DateTime datetime) {
		Weather.Status weatherstatus = getWeatherStatusDefault (datetime);
		setOthers (datetime, weatherstatus);
	}
	public void setOthers (Weather.Status weatherstatus) {
		System.DateTime datetime = getDatetimeDefault ();
		setOthers (datetime, weatherstatus);
	}
	public void setOthers (System.DateTime datetime, Weather.Status weatherstatus) {
		setOthers (datetime, weatherstatus, string.Empty, Vector2.zero);
	}

	public void setOthers(System.DateTime datetime, Weather.Status weatherstatus, string kakuteiObjName, Vector2 kakuteiObjPos) {
		// Ignored during a door sequence. The background is set first because its returned name
		// guides object placement, which also takes the current animation data and any fixed
		// object of the event.
		if (this.isAnimation == true) {
			return;
		}

		//オプションオブジェ設定
		string bgName = this.NiwasakiBG.setBG_bydatetime(datetime,weatherstatus);
		this.NiwasakiObject.setObject (datetime,bgName,this.NiwasakiAnimation.animationDatas,kakuteiObjName,kakuteiObjPos);

		//エフェクト
		this.NiwasakiEffect.setEffect (datetime,weatherstatus);
	}

	/// <summary>
	/// Places a fixed object using an empty background name and the default time.
	/// </summary>
	public void setKakuteiObj(string kakuteiObjName,Vector2 kakuteiObjPos){
		this.NiwasakiObject.setObject (getDatetimeDefault (), string.Empty, this.NiwasakiAnimation.animationDatas, kakuteiObjName,kakuteiObjPos);
	}

	/// <summary>
	/// Refreshes only background and effect, so new weather can be shown without redrawing the
	/// event or the objects.
	/// </summary>
	public void setOthers_BG_Effect(System.DateTime datetime, Weather.Status weatherstatus) {
		if (this.isAnimation == true) {
			return;
		}

		//背景設定
		this.NiwasakiBG.setBG_bydatetime(datetime,weatherstatus);

		//エフェクト
		this.NiwasakiEffect.setEffect (datetime,weatherstatus);
	}

	//①条件に合うアニメーションを選択
	string getEventId_byDateTime(System.DateTime datetime){

		//イベント発生確率操作
		int showncnt = 0;
		// Sums shown counts over every collection entry. In normal mode, a total above 15 gives
		// level 1 and above 35 gives level 2, so 20 gives 1 and 36 gives 2. Camera mode always
		// uses level 100.
		foreach(ZukanData ZukanData in Data.getZukanData_All ()){
			showncnt += GameControll.showncnt_animationId_byZukanData (ZukanData);
		}
		int level = 0;
		if (NiwasakiMode == Flag.niwasakiMode.Normal) {
			if (showncnt > 35) {
				level = 2;
			} else if (showncnt > 15) {
				level = 1;
			}
		} else {
			level = 100;
		}
        if (Data.isDebug) {
            DebugScript.set_ShowCnt(showncnt);
        }
        // The list is chosen by time and level; each eventIDs row holds an id and its weight as
        // text.
        OpenListData openlistdata = Data.getOpenListData_bydatetime (datetime,level);

		string eventId = string.Empty;
		int sumCount = 0;
		// With one row, its id is returned even if it equals LastEventId. With no rows, the empty
		// id makes the caller stop or retry.
		if (openlistdata.eventIDs.Length < 2) {
			if (openlistdata.eventIDs.Length == 1) {
				return openlistdata.eventIDs [0][0];
			} else {
				return string.Empty;
			}
		} else {
			for (int i = 0; i < openlistdata.eventIDs.Length; i++) {
				if (openlistdata.eventIDs [i][0].Equals (this.LastEventId) == false) {
					sumCount += int.Parse (openlistdata.eventIDs [i][1]);
				}
			}
			// A zero sum, for example two entries where one is the last event and the other has
			// weight 0, returns empty and makes the caller draw again with the last event allowed.
			if (sumCount > 0) {
				// Weighted pick that skips LastEventId. Rows A=3, B=5 and C=2, with B as the last
				// event, give sumCount 5. For rand 4: 4 is not below 3, so it becomes 1; B is
				// skipped; 1 is below 2, so C is chosen.
				int rand = Random.Range(0,sumCount);
				for (int i = 0; i < openlistdata.eventIDs.Length; i++) {
					if (openlistdata.eventIDs [i][0].Equals (this.LastEventId) == false) {
						if (rand < int.Parse (openlistdata.eventIDs [i][1])) {
							eventId = openlistdata.eventIDs [i][0];
							break;
						} else {
							rand -= int.Parse (openlistdata.eventIDs [i][1]);
						}
					}
				}
				return eventId;
			} else {
				return string.Empty;
			}
		}
	}

	//障子を開ける
	public void pushDoorButton () {
		// Acts only once the fade has fully cleared, a scene is staged and no door sequence is
		// running. With SP of 1 or more, the door opens if Data.checkSSAllow passes; otherwise
		// NiwasakiMenu.OpenNoSSDialog runs.
		if (this.FadeManager.is_alpha0 ()) {

			//引き戸アニメーション中、引き戸アニメーションがまだ準備できていないとき実行できない
			if (isReady_openDoor && this.isAnimation == false) {
				if (GameControll.gamedata.SP >= 1f) {
					if (Data.checkSSAllow ()) {
						StartOpenDoor_cor ();
					} else {
						NiwasakiMenu.OpenNoSSDialog();
					}
				} else{
					// Without SP, the reply depends on the build type. sugotoku picks dialog
					// variant 0 or 1 by check_HealToday. gp and ios open the door anyway for
					// SP-free special events, or show variant 3. Any other type does nothing.
					if (Data.apkType == Data.ApkType.sugotoku) {
						if (NiwasakiMenu.check_HealToday () == true) {
							NiwasakiMenu.OpenNoHPDialog (0);//広告 && 時間
						} else {
							NiwasakiMenu.OpenNoHPDialog (1);//時間
						}
					} else if (Data.apkType == Data.ApkType.gp || Data.apkType == Data.ApkType.ios) {
						if (is_SP0event == true) {
							StartOpenDoor_cor ();
						}else{
							NiwasakiMenu.OpenNoHPDialog (3);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Start position of each tracked finger, keyed by fingerId. It is replaced with an empty map
	/// whenever tracking resets or a pinch completes.
	/// </summary>
	Dictionary<int,Vector2> Touches_StartPos = new Dictionary<int,Vector2> ();
	/// <summary>
	/// Detects a spreading drag. Touches in the middle 70% of the screen height are tracked from
	/// where they first landed, and their displacements are summed, with vertical movement scaled
	/// by 0.4. The sum is multiplied by 5 for one finger or 3 for several and must exceed the
	/// screen width. On a 1080 pixel wide screen, one finger moving 250 pixels sideways gives 1250
	/// and fires; two fingers moving 150 each give 900 and do not.
	/// </summary>
	bool check_pinchout(){
		//isNiwasakiならタッチの距離が長いことを確認
		if (isNiwasaki () && Input.touchCount > 0) {
			Touch[] touches = Input.touches;
			float Magnitude = 0;
			foreach (Touch t in touches) {
				if (t.position.y > (Screen.height * 0.15f) && t.position.y < (Screen.height * 0.85f)) {
					if (Touches_StartPos.ContainsKey (t.fingerId) == true) {
						Vector2 move = t.position - Touches_StartPos [t.fingerId];
						move = new Vector2 (move.x, move.y * 0.4f);//縦0.4倍
						Magnitude += move.magnitude;
					} else {
						// A finger seen for the first time only records its start and adds nothing
						// this frame.
						Touches_StartPos.Add (t.fingerId, t.position);
					}
					
				} else {
					//キャンセル
					if (Touches_StartPos.ContainsKey (t.fingerId) == true) {
						Touches_StartPos.Remove (t.fingerId);
					}
				}
			}
			float limitMagnitude = 1 * 5;
			if (touches.Length != 1) {
				limitMagnitude = 1 * 3;
			}
			Magnitude *= limitMagnitude;

			if (Magnitude > Screen.width) {
				// Clearing the starts after a hit stops the same drag from firing again on the
				// next frame.
				Touches_StartPos = new Dictionary<int,Vector2> ();
				return true;
			}
		} else {
			//リセット
			Touches_StartPos = new Dictionary<int,Vector2> ();
		}
		return false;
	}

	public void StartOpenDoor_cor(){
		StartCoroutine (OpenDoorButton ());
	}

	/// <summary>
	/// The steps before the first yield run in the same frame. The flag blocks redraws and
	/// gestures, one SP is spent, shown characters and objects are counted, and LastEventId is set
	/// before saving so the next draw excludes this event.
	/// </summary>
	IEnumerator OpenDoorButton () {
		this.isAnimation = true;
		BGMControll.PlayBGM_Niwasaki ();
		GameControll.useSP (1.0f);
		GameControll.IncrementOpenDoorCnt ();
		this.NiwasakiAnimation.DemoNext ();
		getChara_byAnimationDatas (this.NiwasakiAnimation.animationDatas);
		this.NiwasakiObject.ZukanShowCnt_plus_Object ();

		this.LastEventId = this.settingEventId;
		Data.Save ();

		//UIを隠す
		MenuHeaderObj.SetActive(false);
		MenuButtonObj.SetActive (false);
		DoorText_obj.SetActive (false);
		//タッチまで待機
		yield return this.WaitInput.WaitInputTouch (1f);

		//スクリーンショット許可状態にする
		if (is_SP0event == false && Data.checkSSAllow () == true) {
			// Screenshots are allowed only for events that cost SP and only while
			// Data.checkSSAllow passes. They are switched off again right after the door closes.
			this.NiwasakiScreenShot.set_allowSS (true);
		} else {
			this.NiwasakiScreenShot.set_allowSS (false);
		}

		// Opening, the timed character animation and closing are awaited in order, each finishing
		// before the next begins.
		yield return this.NiwasakiAnimation.OpenDoor ();
		//指定時間まで待機_再生中のアニメーションの読み込みタイミング確認
		yield return this.NiwasakiAnimation.StartCharacterAnimation (Animation_time,true);

		//finish
		yield return new WaitForEndOfFrame ();

		// The reward path clears datetime_LastShow_Reward and saves before showing the dialog. The
		// loop below holds the door open until that dialog is closed; if no reward video was
		// loaded, the dialog stays hidden and the loop ends at once.
		if (openReward == true) {
            GameControll.gamedata.datetime_LastShow_Reward = default(System.DateTime);
            OpenRewardVideoDialog ();
			Data.Save ();
		} else if (openStamp == true) {
			OpenStampDLDialog ();
		}
        while (this.RewardVideoDialog.activeSelf == true) {
			yield return new WaitForEndOfFrame ();
		}

        //障子を閉じる
        yield return this.NiwasakiAnimation.CloseDoor ();
		this.NiwasakiScreenShot.set_allowSS (false);
		yield return new WaitForSeconds (1f);

		// Both flags are cleared here, so each door opening starts with no pending dialog request.
		openReward = false; openStamp = false;

		//UI
		MenuHeaderObj.SetActive(true);
		MenuButtonObj.SetActive (true);
		DoorText_obj.SetActive (true);

		//スクリーンショットセレクトへ
		if (this.NiwasakiScreenShot.getCountSS () > 0) {
			this.NiwasakiScreenShot.LoadSprites ();
			this.NiwasakiMenu.OpenSSMenu ();
			this.NiwasakiScreenShot.setSS ();
		} else {
			Updater.DeleteSprites ();
		}

		// isAnimation must be cleared before setNiwasaki, which otherwise returns without drawing
		// the next scene.
		this.isAnimation = false;

		setNiwasaki ();

		yield return new WaitForEndOfFrame ();
		Resources.UnloadUnusedAssets ();
		BGMControll.PlayBGM_Main ();

		if (Data.isDebug == true) {
			DebugScript.run_DebugsetEvent = true;
		}
	}

	/// <summary>
	/// Characters reached through jump animations are granted one by one, while each collection id
	/// is counted once even when several jump animations share it. A null or empty result does
	/// nothing.
	/// </summary>
	void getChara_byAnimationDatas(AnimationData[] animationdatas){
		AnimationData[] jumpdatas = Data.getJumpAnimationData_byAnimationDatas (animationdatas);
		if (jumpdatas == null) {
			return;
		}
		if (jumpdatas.Length > 0) {
			List<string> nextZukanIds = new List<string> ();
			foreach (AnimationData animationdata in jumpdatas) {
				GameControll.GetChara_byId (animationdata.id);
				if(nextZukanIds.Contains(animationdata.zukanId) == false){
					nextZukanIds.Add (animationdata.zukanId);
				}
			}
			foreach (string zukanId in nextZukanIds) {
				GameControll.ZukanShowCnt_plus (zukanId);
			}
		}
	}

	/// <summary>
	/// Rolls a new fixed event for settingDatetime and stages it.
	/// </summary>
	void setEvent(){
		setEvent (getEventId_byDateTime (settingDatetime));
	}

	/// <summary>
	/// An unknown id falls back to a fresh roll.
	/// </summary>
	void setEvent(string eventId){
		EventData eventData = Data.getEventData_byid(eventId);
		if (eventData == null) {
			setEvent ();
			return;
		}
		setEvent (eventData);
	}

	void setEvent(EventData event_data){
		// A null event falls back to a fresh roll for settingDatetime. The event's AnimationTime
		// is kept for StartCharacterAnimation when the door opens.
		if (event_data == null) {
			setEvent ();
			return;
		}

		//exec_nextanimation
		this.Animation_time = event_data.AnimationTime;

		int i;
		int rand = 0;

		//アニメーションA
		string CA_anime = string.Empty;
		string CB_anime = string.Empty;
		string CC_anime = string.Empty;

		//EVENTのアニメーションデータをセット
		//キャラクターA
		for (i = 0; i < event_data.CA_animations.Length; i++) {
			rand += int.Parse (event_data.CA_animations [i] [1]);
		}
		// If character A's weights sum to zero, no animation can be chosen, and a different event
		// is rolled instead.
		if (rand > 0) {
			// Subtracting each weight until the value goes negative picks an entry. For weights 2
			// and 3 with random 2, the value goes to 0 and then -3, so the second entry is picked.
			int random = Random.Range (0, rand);

			for (i = 0; i < event_data.CA_animations.Length; i++) {
				random -= int.Parse (event_data.CA_animations [i] [1]);
				if (random < 0) {
					CA_anime = event_data.CA_animations [i] [0];
					break;
				}
			}
		} else {
			setEvent ();
			return;
		}

		//キャラクターB
		if (event_data.Character_Length >= 2) {
			rand = 0;
			for (i = 0; i < event_data.CB_animations.Length; i++) {
				// Character B may not repeat A's animation, so A's rows drop out of both the total
				// and the walk. With B rows x=2 and y=3 and A=x, the total is 3 and y is always
				// picked. If every row is excluded, B stays empty.
				if (CA_anime.Equals (event_data.CB_animations [i] [0]) == false) {
					rand += int.Parse (event_data.CB_animations [i] [1]);
				}
			}

			if (rand > 0) {
				int random = Random.Range (0, rand);
				for (i = 0; i < event_data.CB_animations.Length; i++) {
					if (CA_anime.Equals (event_data.CB_animations [i] [0]) == false) {
						random -= int.Parse (event_data.CB_animations [i] [1]);
						if (random < 0) {
							CB_anime = event_data.CB_animations [i] [0];
							break;
						}
					}
				}
			}
		} else {
			CB_anime = string.Empty;
		}

		//キャラクターC
		if (event_data.Character_Length >= 3) {
			rand = 0;
			for (i = 0; i < event_data.CC_animations.Length; i++) {
				// Character C excludes both A's and B's picks in the same way.
				if (CA_anime.Equals (event_data.CC_animations [i] [0]) == false && CB_anime.Equals (event_data.CC_animations [i] [0]) == false) {
					rand += int.Parse (event_data.CC_animations [i] [1]);
				}
			}

			if (rand > 0) {
				int random = Random.Range (0, rand);
				for (i = 0; i < event_data.CC_animations.Length; i++) {
					if (CA_anime.Equals (event_data.CC_animations [i] [0]) == false && CB_anime.Equals (event_data.CC_animations [i] [0]) == false) {
						random -= int.Parse (event_data.CC_animations [i] [1]);
						if (random < 0) {
							CC_anime = event_data.CC_animations [i] [0];
							break;
						}
					}
				}
			}
		} else {
			CC_anime = string.Empty;
		}

		//このアニメーションの情報を取得
		switch (event_data.Character_Length) {
		// Character_Length sets how many animation slots are filled; any other value leaves the
		// previous animationDatas in place.
		case 3:
			//アニメーション設定
			this.NiwasakiAnimation.animationDatas = new AnimationData[3]{ Data.getAnimationData_byid (CA_anime), Data.getAnimationData_byid (CB_anime), Data.getAnimationData_byid (CC_anime) };
			break;
		case 2:
			//アニメーション設定
			this.NiwasakiAnimation.animationDatas = new AnimationData[2]{ Data.getAnimationData_byid (CA_anime), Data.getAnimationData_byid (CB_anime) };
			break;
		case 1:
			//アニメーション設定
			this.NiwasakiAnimation.animationDatas = new AnimationData[1]{ Data.getAnimationData_byid (CA_anime) };
			break;
		default:
			break;
		}

		//各アニメーションBaseでセットアップ
		this.NiwasakiAnimation.setDefault (
			new Vector2[]{event_data.CA_pos,event_data.CB_pos,event_data.CC_pos}
		,new float[]{event_data.CA_scale,event_data.CB_scale,event_data.CC_scale}
		,new float[]{event_data.CA_delay,event_data.CB_delay,event_data.CC_delay}
		);

		// Only a fully staged event marks the door ready and becomes the id that LastEventId
		// receives when the door opens.
		this.settingEventId = event_data.id;
		this.isReady_openDoor = true;

		if (Data.isDebug == true) {
			//デバッグ用
			DebugScript.set_calling_eventid (event_data.id);
			DebugScript.set_calling_CAid (CA_anime);
			DebugScript.set_calling_CBid (CB_anime);
			DebugScript.set_calling_CCid (CC_anime);
		}
	}

	/// <summary>
	/// Debug only: stages a named event directly, skipping the time-based draw and special events.
	/// Background, objects and effects are redrawn only when the event has a fixed object.
	/// </summary>
	public void DebugSetEvent(string EventId){
		if (Data.isDebug == true) {
			EventData eventData = Data.getEventData_byid(EventId);
			if (eventData != null) {
				DoorShadowScript.shadowOff ();

				setEvent (eventData);
				if (eventData.kakuteiObj != null && eventData.kakuteiObj.Equals (string.Empty) == false) {
					this.NiwasakiTokusyu.setKakuteiObj (eventData.kakuteiObj,eventData.ObjPos);
					setOthers (getDatetimeDefault(),getWeatherStatusDefault(getDatetimeDefault()),eventData.kakuteiObj,eventData.ObjPos);
				}
			}
		}
	}

	/// <summary>
	/// Scripted first-run flow. Each text step waits for waitBreak, and each door step waits for a
	/// pinch-out. Two fixed events, "ev100" then "ev171", are staged over a clear-sky scene and
	/// played like OpenDoorButton, but without the screenshot permission switch, reward and stamp
	/// dialogs, the save, or the LastEventId update.
	/// </summary>
	IEnumerator start_tutorial(){
		this.isrun_tutorial = true;
		this.tutorialObj.SetActive (true);
		DoorText_obj.SetActive (false);

        // Menus, SP heal and the explanation buttons are disabled or hidden first, then shown one
        // at a time as the text reaches them.
        MenuButtonsDisable ();
        this.VoiceButtonImage.SetActive (false);
        this.TutorialButtonZukan.SetActive (false);
		this.TutorialButtonAlbum.SetActive (false);
        this.TutorialButtonMenu.SetActive (false);
        this.HPGuage.SetActive (false);


        this.tutorialObj_RT.sizeDelta = new Vector2 (579f, 540f);
        this.tutorialText_RT.sizeDelta = new Vector2 (510f, 144f);
        this.tutorialText_RT.localPosition = new Vector3 (0f, -180f);
        this.tutorialImage.sprite = this.tlogoSprite;
		this.tutorialImage_RT.localPosition = new Vector3 (0f, 65f);
        this.tutorialImage_RT.sizeDelta = this.tlogoSprite.bounds.size * 80f;

        this.tutorial_Text.alignment = TextAnchor.UpperCenter;
        this.tutorial_Text.text = "ようこそニワサキへ！";
		yield return WaitInputTouch ();

		this.tutorial_Text.text = "障子の先には、ウルトラヒーロー\nや怪獣たちが訪れます。";
		yield return WaitInputTouch ();

		this.tutorial_Text.text = "障子を開いてみましょう！";
		yield return WaitInputTouch ();
		tutorialObj_RT.sizeDelta = new Vector2 (579f, 350f);
		this.tutorialText_RT.sizeDelta = new Vector2 (510f, 330f);
		this.tutorialText_RT.localPosition = new Vector3 (0f, 0f);
		this.tutorial_Text.alignment = TextAnchor.MiddleCenter;
		this.tutorialImage.sprite = Data.getSprite_bypath ("blank");
        this.tutorial_Text.text = "<color=red><b><size=40>注意</size></b></color>\nニワサキでは、\nキャラクター音声が流れます。\n\n音が鳴る状態でプレイすることで\n聞くことができます。";
        this.VoiceButtonImage.SetActive (true);
		yield return WaitInputTouch ();
        this.VoiceButtonImage.SetActive (false);

        this.tutorialObj_RT.parent.gameObject.SetActive (false);
		// setNiwasaki draws a scene first so background and objects exist, then setEvent swaps in
		// the fixed tutorial event. Because isrun_tutorial is set, the draw skips special events
		// and uses door sprite 0.
		setNiwasaki (Weather.Status.clear_sky);
		setEvent ("ev100");
        this.FingerObj.SetActive (true);

        // Update ignores gestures during the tutorial, so WaitInputpinchout polls check_pinchout
        // itself.
        yield return WaitInputpinchout ();
		this.tutorialObj.SetActive (false);
        this.FingerObj.SetActive (false);

        // Same start as a normal door sequence: SP spent, open count raised, characters and
        // objects counted.
        this.isAnimation = true;
        this.BGMControll.PlayBGM_Niwasaki();
        GameControll.useSP(1.0f);
        GameControll.IncrementOpenDoorCnt();
        getChara_byAnimationDatas(this.NiwasakiAnimation.animationDatas);
        this.NiwasakiObject.ZukanShowCnt_plus_Object();

        //UIを隠す
        this.MenuHeaderObj.SetActive(false);
        this.MenuButtonObj.SetActive(false);
        this.DoorText_obj.SetActive(false);

        //タッチまで待機
        yield return this.WaitInput.WaitInputTouch(1f);

        yield return this.NiwasakiAnimation.OpenDoor();
        yield return this.NiwasakiAnimation.StartCharacterAnimation(Animation_time, false);
        yield return new WaitForEndOfFrame();

        //障子を閉じる
        yield return this.NiwasakiAnimation.CloseDoor();
        yield return new WaitForSeconds(1f);

        //UI
        this.MenuHeaderObj.SetActive(true);
        this.MenuButtonObj.SetActive(true);

        //スクリーンショットセレクトへ
        if (this.NiwasakiScreenShot.getCountSS() > 0)
        {
            this.NiwasakiScreenShot.LoadSprites();
            this.NiwasakiMenu.OpenSSMenu();
            this.NiwasakiScreenShot.setSS();
        }
        else
        {
            Updater.DeleteSprites();
        }

        this.isAnimation = false;
        yield return new WaitForEndOfFrame();
        Resources.UnloadUnusedAssets();
        this.BGMControll.PlayBGM_Main();


        this.tutorialObj.SetActive (true);
		this.tutorialObj_RT.parent.gameObject.SetActive (true);
		this.tutorialObj_RT.sizeDelta = new Vector2 (579f, 450f);
        this.tutorialText_RT.sizeDelta = new Vector2 (510f, 144f);
        this.tutorialText_RT.localPosition = new Vector3(0f, -135f);
		this.tutorialImage.sprite = manSprite;
		this.tutorialImage_RT.localPosition = new Vector3 (0f, 85f);
		this.tutorialImage_RT.sizeDelta = this.manSprite.bounds.size * 100f;

        this.tutorial_Text.text = "ウルトラマンがやってきました！";
        yield return WaitInputTouch();
        tutorialObj_RT.sizeDelta = new Vector2(614f, 250f);
        this.tutorialText_RT.sizeDelta = new Vector2(545f, 222f);
        this.tutorialText_RT.localPosition = new Vector3(0f, 0f);
		this.tutorialImage.sprite = Data.getSprite_bypath ("blank");
        this.tutorialImage_RT.sizeDelta = this.manSprite.bounds.size * 100f;

        this.tutorial_Text.text = "登場したキャラクターは\n『ずかん』に登録されます。";
        this.TutorialButtonZukan.SetActive (true);
        yield return this.WaitInputTouch();

        this.tutorial_Text.text = "障子が開いている間に写真を撮ると\nアルバムに保存されます。";
        this.TutorialButtonZukan.SetActive(false);
        this.TutorialButtonAlbum.SetActive (true);
        yield return this.WaitInputTouch();

		this.tutorial_Text.text = "それではもう一度、\n障子を開いてみましょう。";
		this.TutorialButtonAlbum.SetActive(false);
        yield return this.WaitInputTouch();

        this.tutorialObj_RT.parent.gameObject.SetActive (false);
		setNiwasaki (Weather.Status.clear_sky);
		setEvent ("ev171");
        this.FingerObj.SetActive (true);
        yield return WaitInputpinchout ();
        this.tutorialObj.SetActive(false);
        this.FingerObj.SetActive(false);

		this.isAnimation = true;
        this.BGMControll.PlayBGM_Niwasaki();
        GameControll.useSP(1.0f);
        GameControll.IncrementOpenDoorCnt();
        getChara_byAnimationDatas(this.NiwasakiAnimation.animationDatas);
		this.NiwasakiObject.ZukanShowCnt_plus_Object();

		//UIを隠す
		this.MenuHeaderObj.SetActive(false);
        this.MenuButtonObj.SetActive(false);
        this.DoorText_obj.SetActive(false);

		//タッチまで待機
		yield return this.WaitInput.WaitInputTouch (1f);

		yield return this.NiwasakiAnimation.OpenDoor ();
		yield return this.NiwasakiAnimation.StartCharacterAnimation (Animation_time, false);
		yield return new WaitForEndOfFrame ();

		//障子を閉じる
		yield return this.NiwasakiAnimation.CloseDoor ();
		yield return new WaitForSeconds (1f);

		//UI
		this.MenuHeaderObj.SetActive(true);
		this.MenuButtonObj.SetActive(true);

		//スクリーンショットセレクトへ
		if (this.NiwasakiScreenShot.getCountSS () > 0) {
			this.NiwasakiScreenShot.LoadSprites ();
			this.NiwasakiMenu.OpenSSMenu ();
			this.NiwasakiScreenShot.setSS ();
		} else {
			Updater.DeleteSprites ();
		}

		this.isAnimation = false;

		// Runs while isrun_tutorial is still true, so the new scene uses sprite 0 and no special
		// events.
		setNiwasaki ();

		yield return new WaitForEndOfFrame ();
		Resources.UnloadUnusedAssets ();
		this.BGMControll.PlayBGM_Main ();

		if (Data.isDebug == true) {
			DebugScript.run_DebugsetEvent = true;
		}

        this.tutorialObj.SetActive(true);
        this.tutorialObj_RT.parent.gameObject.SetActive(true);
        this.tutorialObj_RT.sizeDelta = new Vector2(579f, 450f);
        this.tutorialText_RT.sizeDelta = new Vector2(510f, 144f);
        this.tutorialText_RT.localPosition = new Vector3(0f, -135f);
        this.tutorialImage.sprite = booskaSprite;
        this.tutorialImage_RT.localPosition = new Vector3(0f, 85f);
        this.tutorialImage_RT.sizeDelta = this.booskaSprite.bounds.size * 100f;

        this.tutorial_Text.text = "ブースカがヒントを持って\nやってきました！";
        yield return WaitInputTouch();
        tutorialObj_RT.sizeDelta = new Vector2(579f, 300f);
        this.tutorialText_RT.sizeDelta = new Vector2(510f, 272f);
        this.tutorialText_RT.localPosition = new Vector3(0f, 0f);
        this.tutorialImage.sprite = Data.getSprite_bypath("blank");

        this.tutorial_Text.text = "<color=red><b><size=40>位置情報</size></b></color>\n\n位置情報と連動して、\n特別なアニメーションが\n見れるようですね！";
        yield return WaitInputTouch();

        this.tutorial_Text.text = "めにゅーから、\n位置情報設定の切り替え、\nブースカのヒントの閲覧ができます。";
        this.TutorialButtonMenu.SetActive (true);
        yield return WaitInputTouch();
        this.tutorialObj_RT.sizeDelta = new Vector2(579f, 350f);
        this.tutorialText_RT.sizeDelta = new Vector2(510f, 322f);
        this.tutorialText_RT.localPosition = new Vector3(0f, 0f);
        // SP is refilled to GameControll.SP_MAX, so the player can open the door right after the
        // two tutorial openings.
        SPControllScript.SP_Plus(GameControll.SP_MAX);

        this.tutorial_Text.text = "<color=red><b><size=40>体力</size></b></color>\n障子を1回開くと\n体力が1減少します。\n\n今回はチュートリアル中なので\n全回復しています。";
        this.TutorialButtonMenu.SetActive(false);
        this.HPGuage.SetActive (true);
        yield return WaitInputTouch();
        this.tutorialObj_RT.sizeDelta = new Vector2(579f, 300f);
        this.tutorialText_RT.sizeDelta = new Vector2(510f, 272f);
        this.tutorialText_RT.localPosition = new Vector3(0f, 0f);

        this.tutorial_Text.text = "<color=red><b><size=40>カメラ切り替え</size></b></color>\n\n端末のカメラでの撮影モードに\n切り替えることができます。";
        this.HPGuage.SetActive (false);
        this.ModeChangeButton.SetActive (true);
        yield return WaitInputTouch ();
        tutorialObj_RT.sizeDelta = new Vector2(614f, 250f);
        this.tutorialText_RT.sizeDelta = new Vector2(545f, 222f);
        this.tutorialText_RT.localPosition = new Vector3(0f, 0f);

        this.tutorial_Text.text = "障子を開く時間によって\n出現キャラクターやアニメーション\nが変わります。";
        this.ModeChangeButton.SetActive (false);
        yield return WaitInputTouch ();

        this.tutorial_Text.text = "たくさんのキャラクターやアニメー\nションを見つけて『ずかん』の\nコンプリートを目指しましょう！";
        yield return WaitInputTouch ();


        this.tutorialObj.SetActive (false);
        this.DoorText_obj.SetActive (true);
        MenuButtonsEnable ();

        // Start checks this flag on every launch, so saving it ends the tutorial for good.
        // isrun_tutorial is cleared last, so gestures resume only after the news opens.
        GameControll.gamedata.tutorial_showed = true;
		yield return new WaitForEndOfFrame ();
		Data.Save ();

		NiwasakiNewsScript.OpenNews ();
		this.isrun_tutorial = false;
	}

	/// <summary>
	/// Re-enables the menu buttons and SP heal and restores the mode buttons' colors to opaque
	/// white and mid grey, undoing MenuButtonsDisable.
	/// </summary>
	void MenuButtonsEnable(){
		int i = 0;
		for (i = 0; i < this.MenuButtons.Length; i++) {
			this.MenuButtons [i].interactable = true;
		}
        this.SPHealButton.interactable = true;
        this.PositiveButtonImage.color = new Color(1f,1f,1f,1f);
		this.NegativeButtonImage.color = new Color(0.49803922f,0.49803922f,0.49803922f, 1f);
    }

    /// <summary>
    /// Makes the menu buttons and SP heal non-interactive and dims both mode buttons to about half
    /// opacity.
    /// </summary>
    void MenuButtonsDisable(){
		int i = 0;
		for (i = 0; i < this.MenuButtons.Length; i++) {
			this.MenuButtons [i].interactable = false;
		}
        this.SPHealButton.interactable = false;
        this.PositiveButtonImage.color = new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5019608f);
		this.NegativeButtonImage.color = new Color(0.39215687f, 0.39215687f, 0.39215687f, 0.5019608f);
	}

    /// <summary>
    /// Waits until waitBreak is called: the tutorial's tap.
    /// </summary>
    IEnumerator WaitInputTouch(){
		// The flag is set before looping, so a waitBreak from an earlier step does not skip this
		// one.
		this.wait = true;
		while (this.wait) {
			yield return new WaitForEndOfFrame ();
		}
	}

    /// <summary>
    /// Polls every frame. check_pinchout also needs isNiwasaki to be true, so an open dialog keeps
    /// this waiting.
    /// </summary>
    IEnumerator WaitInputpinchout(){
        while (true) {
            if (check_pinchout () == true) {
                break;
            }
            yield return new WaitForEndOfFrame ();
        }
    }

    public void waitBreak(){
		this.wait = false;
	}

    /// <summary>
    /// Shared only by WaitInputTouch and waitBreak.
    /// </summary>
    private bool wait = false;

	/// <summary>
	/// Filled lazily by NiwasakiResume from the object named "GetGpsObject" when not set in the
	/// inspector.
	/// </summary>
	[SerializeField]
	public GetGPS GetGPS;
	[SerializeField]
	private SPControll SPControllScript;

	[SerializeField]
	private GameObject tutorialObj;
	[SerializeField]
	private RectTransform tutorialObj_RT;
	[SerializeField]
	private Image tutorialImage;
	[SerializeField]
	private RectTransform tutorialImage_RT;
	[SerializeField]
	private Sprite tlogoSprite;
	[SerializeField]
	private Sprite manSprite;
	[SerializeField]
	private Sprite booskaSprite;
	[SerializeField]
	private Text tutorial_Text;
    [SerializeField]
    private RectTransform tutorialText_RT;
	[SerializeField]
	private GameObject FingerObj;
	[SerializeField]
	private GameObject VoiceButtonImage;
	[SerializeField]
	private GameObject TutorialButtonZukan;
	[SerializeField]
	private GameObject TutorialButtonAlbum;
	[SerializeField]
	private GameObject TutorialButtonMenu;
	[SerializeField]
	private GameObject HPGuage;
    [SerializeField]
    private GameObject ModeChangeButton;

    [SerializeField]
    private myButton[] MenuButtons;
	[SerializeField]
	private Image PositiveButtonImage;
	[SerializeField]
	private Image NegativeButtonImage;
    [SerializeField]
    private myButton_SPHeal SPHealButton;

	void OnApplicationPause(bool pauseStatus) {
		// Only the return to the foreground does any work; pausing does nothing here.
		if (pauseStatus == true) {//Home
		} else {//Return
			StartCoroutine (NiwasakiResume ());
		}
	}

	/// <summary>
	/// isReady_openDoor is cleared before the date refresh, and the redraw below sets it again. The
	/// scene is redrawn only when no door sequence or tutorial is running. With GPS on, weather is
	/// fetched only after a successful position, and it updates background and effects alone.
	/// </summary>
	IEnumerator NiwasakiResume () {
		isReady_openDoor = false;
		yield return SPControllScript.get_date_cor ();

		//障子上と障子裏のデータを変える必要があるなら実施
		if (isNiwasakiRun () == false) {
			setNiwasaki ();
			if (Data.isDebug == true) {
				DebugScript.run_DebugsetEvent = true;
			}
		}
		Notification.setNotification ();

		if (GameControll.gamedata.GPSOn == true) {
			if (this.GetGPS == null) {
				GameObject tmpObj = GameObject.Find ("GetGpsObject");
				if (tmpObj != null) {
					this.GetGPS = tmpObj.GetComponent<GetGPS> ();
				}
			}

				
			if (this.GetGPS != null) {
				yield return this.GetGPS.get_GPS_cor ();

				if (GameControll.isSuccess_GetGPS == true) {
					yield return this.GetGPS.GetWeather ();
				}
			}

			if (GameControll.isSuccess_GetWeather == true && isNiwasakiRun () == false) {
				setOthers_BG_Effect (GameControll.getDateTime (), GameControll.weatherstatus);
				if (Data.isDebug == true) {
					DebugScript.run_DebugsetEvent = true;
				}
			}
		}
	}

    [SerializeField]
    private GameObject RewardVideoDialog;

    /// <summary>
    /// Opens only when a reward video is loaded; OpenDoorButton waits while this dialog is active.
    /// </summary>
    public void OpenRewardVideoDialog(){
        if (AdMobScript.rewardIsLoaded () == true) {
            RewardVideoDialog.SetActive (true);
        }
    }
    public void CloseRewardVideoDialog(){
		RewardVideoDialog.SetActive (false);
	}

    /// <summary>
    /// The video is requested before the dialog closes, and closing it also ends OpenDoorButton's
    /// wait.
    /// </summary>
    public void YesButton_RewardVideoDialog(){
        AdMobScript.showRewardVideo ();
		CloseRewardVideoDialog ();
	}
	public void NoButton_RewardVideoDialog(){
		CloseRewardVideoDialog ();
	}

    [SerializeField]
    private StampDLControll StampDLControllScript;

    /// <summary>
    /// Only the sugotoku build type shows the stamp dialog; on other types the request does
    /// nothing.
    /// </summary>
    public void OpenStampDLDialog(){
		if (Data.apkType == Data.ApkType.sugotoku) {
			StampDLControllScript.OpenStampDLDialog ();
		}
	}
	public void CloseStampDLDialog(){
		StampDLControllScript.CloseStampDLDialog ();
	}
	/// <summary>
	/// Fetches the stamp, then closes the dialog.
	/// </summary>
	public void YesButton_StampDLDialog(){
		StampDLControllScript.GetStampButton ();
		CloseStampDLDialog ();
	}
	public void NoButton_StampDLDialog(){
		CloseStampDLDialog ();
	}
}
