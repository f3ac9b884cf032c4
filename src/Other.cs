using UnityEngine;

using UnityEngine.UI;

using System.Collections;

using System.Collections.Generic;

using System;

public class Other : MonoBehaviour {
	//========== SerializeField ==========

	[SerializeField] private Notification Notification;//通知用

	[SerializeField] private NiwasakiMain NiwasakiMain;

	[SerializeField] private Slider BGM;

	[SerializeField] private Slider SE;

	[SerializeField] private Button NotificationOnButton;
	[SerializeField] private Button NotificationOffButton;
	[SerializeField] private GameObject NotificationHelpObj;

	[SerializeField] private Image ButtonBGImage;
	[SerializeField] private Image ButtonTextImage;
	[SerializeField] private Sprite ButtonBGImageSprite_On;
	[SerializeField] private Sprite ButtonBGImageSprite_Off;
	[SerializeField] private Sprite ButtonTextImageSprite_On;
	[SerializeField] private Sprite ButtonTextImageSprite_Hanei;
	[SerializeField] private Sprite ButtonTextImageSprite_Off;
	private bool isRun_getGPS;
	private bool DotsAnimation;//「・・・」が点滅するアニメーション実行中
	[SerializeField] private GameObject[] Dots;

	private bool time_out = false;

	[SerializeField] private UnityBilling.BillingScriptMain BillingScriptMain;

	private bool isrun_open_URL = false;

	[SerializeField] private GameObject GPSHelpObj;
	[SerializeField] private GameObject GPSErrorObj;

	[SerializeField] private GameObject HelpButton;
	[SerializeField] private GameObject TipsButton;
	[SerializeField] private GameObject PrivacyPolicyButton;
	[SerializeField] private GameObject OtoiawaseButton;

	private void Start(){
		setdefault ();//デフォルトデータの読み込み

		setLayout_byApkType();
	}

	//apk種類別で、ヘルプ画面のレイアウト変更
	private void setLayout_byApkType(){
		setLayout_HelpWindow();
	}

	//BGM音量調整のスライダーを動かしたときに呼ばれる
	public void UpdateBGMVolume(){
		GameControll.gamedata.BGMVolume = Mathf.FloorToInt (BGM.value);
	}

	//SE音量調整のスライダーを動かしたときに呼ばれる
	public void UpdateSEVolume(){
		GameControll.gamedata.SEVolume = Mathf.FloorToInt (SE.value);
	}

	//BGM音量調整のスライダーを動かしたときに呼ばれる
	public void UpdateBGMVolume_AndSave(){
		GameControll.gamedata.BGMVolume = Mathf.FloorToInt (BGM.value);
		Data.Save ();
	}

	//SE音量調整のスライダーを動かしたときに呼ばれる
	public void UpdateSEVolume_AndSave(){
		GameControll.gamedata.SEVolume = Mathf.FloorToInt (SE.value);
		SoundControll.PlaySE (SoundControll.fName_open, 3);//「けいかいおん」のサウンド
		Data.Save ();
	}

	//デフォルトデータの読み込み
	private void setdefault(){
		if(GameControll.gamedata!=null){
			BGM.value = GameControll.gamedata.BGMVolume;
			SE.value = GameControll.gamedata.SEVolume;
			if(GameControll.gamedata.GPSOn){
				if(!this.isRun_getGPS){
					ButtonBGImage.sprite=ButtonBGImageSprite_Off;
					ButtonTextImage.sprite=ButtonTextImageSprite_Hanei;
					ButtonTextImage.gameObject.GetComponent<RectTransform>().sizeDelta=ButtonTextImage.sprite.bounds.size*100;
					ButtonTextImage.gameObject.transform.localPosition=Vector3.left*5;
					DotsAnimationStart();
					StartCoroutine(getGPS(false));
				}
			}else{
				setGPSOff(true);
			}
			Data.UpdateGamedataNotificationOn();
			setNotificationButton(GameControll.gamedata.NotificationOn);
		}else{
			BGM.value = 4;
			SE.value = 10;
			setNotificationButton(false);
			setGPSOff(true);
		}
	}

	//デフォルトデータの読み込み画面を開くとき
	public void setdefault_open(){
		if(GameControll.gamedata!=null){
			BGM.value = GameControll.gamedata.BGMVolume;
			SE.value = GameControll.gamedata.SEVolume;
			Data.UpdateGamedataNotificationOn();
			setNotificationButton(GameControll.gamedata.NotificationOn);
		}else{
			BGM.value = 4;
			SE.value = 10;
			setNotificationButton(false);
			setGPSOff(true);
		}
	}
	

	//通知設定ボタンの表示を切り替える
	public void setNotificationButton(bool NotificationOn)
	{
		if(NotificationOn){
			this.NotificationOnButton.image.color=new Color(1,1,1,1);
			this.NotificationOffButton.image.color=new Color(0.5f,0.5f,0.5f,1);
		}else{
			this.NotificationOnButton.image.color=new Color(0.5f,0.5f,0.5f,1);
			this.NotificationOffButton.image.color=new Color(1,1,1,1);
		}
	}

	//ONボタン　押したとき
	public void NotificationButtonOn(){
		SoundControll.PlaySE (SoundControll.fName_open, 3);//「けいかいおん」のサウンド
		Data.UpdateGamedataNotificationOn ();
		if(!GameControll.gamedata.NotificationOn){
			GameControll.gamedata.NotificationOn=true;
			Notification.changeNotificationOn ();
		}else{
			Notification.setNotification ();
		}
		setNotificationButton (GameControll.gamedata.NotificationOn);
	}

	//OFFボタン　押したとき
	public void NotificationButtonOff(){
		SoundControll.PlaySE (SoundControll.fName_open, 3);//「けいかいおん」のサウンド
		if(GameControll.gamedata.NotificationOn){
			GameControll.gamedata.NotificationOn=false;
			Data.Save ();
			#if UNITY_ANDROID
			using(AndroidJavaClass androidJavaclass = new AndroidJavaClass ("com.unity3d.player.myUnityPlayerNativeActivity")) {
				androidJavaclass.CallStatic ("NotificationOff");
			}
			#endif
		}
		setNotificationButton (GameControll.gamedata.NotificationOn);
	}


	//通知オンオフ　ヘルプボタンを押したとき
	public void pushNotificationHelpButton(){
		SoundControll.PlaySE(SoundControll.fName_submit, 3);//完了音
		open_NotificationHelp ();
	}
	//通知オンオフ　ヘルプを閉じるとき
	public void pushBG_NotificationHelp(){
		SoundControll.PlaySE (SoundControll.fName_cancel, 3);//キャンセル音
		close_NotificationHelp ();
	}

	//通知オンオフ　ヘルプ開く
	private void open_NotificationHelp(){
		this.NotificationHelpObj.SetActive (true);
	}

	//通知オンオフ　ヘルプ閉じる
	private void close_NotificationHelp(){
		this.NotificationHelpObj.SetActive (false);
	}



	//GPSオンオフ
	//GPSボタンを押したとき(今の状態と逆になる)
	public void setGPSButton(){
		SoundControll.PlaySE (SoundControll.fName_submit, 3);//完了音
		if(GameControll.gamedata.GPSOn){
			setGPSOff(true);
		}else{
			setGPSOn();
		}
	}
	

	//GPSオン
	private void setGPSOn(){
		if(!this.isRun_getGPS){
			GameControll.gamedata.GPSOn=true;
			ButtonBGImage.sprite=this.ButtonBGImageSprite_Off;
			ButtonTextImage.sprite=this.ButtonTextImageSprite_Hanei;
			ButtonTextImage.gameObject.GetComponent<RectTransform>().sizeDelta=ButtonTextImage.sprite.bounds.size*100;
			ButtonTextImage.gameObject.transform.localPosition=Vector3.left*5;
			DotsAnimationStart();
			StartCoroutine(getGPS());
		}
		
	}

	//GPSオフ
	private void setGPSOff(bool Update=false){
		GameControll.gamedata.GPSOn=false;
		ButtonBGImage.sprite=this.ButtonBGImageSprite_Off;
		ButtonTextImage.sprite=this.ButtonTextImageSprite_Off;
		ButtonTextImage.gameObject.GetComponent<RectTransform>().sizeDelta=ButtonTextImage.sprite.bounds.size*100;
		ButtonTextImage.gameObject.transform.localPosition=Vector3.zero;
		DotsAnimationStop();
		GameControll.resetGPSDatas();
		if(Update){
			this.NiwasakiMain.setOthers_BG_Effect(GameControll.getDateTime(),Weather.getWeather_caseNoData(GameControll.getDateTime()));
		}
	}


	//GPSオンの場合「・・・」が点滅するアニメーション開始
	private void DotsAnimationStart(){
		StartCoroutine(DotsAnimation_cor());
	}
	//GPSオンの場合「・・・」が点滅するアニメーション終了
	private void DotsAnimationStop(){
		this.DotsAnimation=false;
	}
	//GPSオンの場合「・・・」が点滅するアニメーション　コルーチン
	private IEnumerator DotsAnimation_cor(){
		float time=0;
		this.DotsAnimation=true;
		while(true){
			if(this.DotsAnimation){
				time+=Mathf.Min(Time.deltaTime,Data.Min_deltaTime);
				if(time<0 || time>=1){
					time=0;
				}

				if(time>=0.25){
					if(!this.Dots[0].activeSelf){
						this.Dots[0].SetActive(true);
					}
				}else{
					if(this.Dots[0].activeSelf){
						this.Dots[0].SetActive(false);
					}
				}

				if(time>=0.5){
					if(!this.Dots[1].activeSelf){
						this.Dots[1].SetActive(true);
					}
				}else{
					if(this.Dots[1].activeSelf){
						this.Dots[1].SetActive(false);
					}
				}

				if(time>=0.75){
					if(!this.Dots[2].activeSelf){
						this.Dots[2].SetActive(true);
					}
				}else{
					if(this.Dots[2].activeSelf){
						this.Dots[2].SetActive(false);
					}
				}
			}else{
				this.Dots[0].SetActive(false);
				this.Dots[1].SetActive(false);
				this.Dots[2].SetActive(false);
				break;
			}
			yield return null;
		}
	}


	
	//GPSに接続して、現在地を取得し、それを元に、天気の情報を取得する
	private IEnumerator getGPS(bool dialog=true){
		if(!this.isRun_getGPS){
			this.isRun_getGPS=true;
			Input.location.Start();
			if(!Input.location.isEnabledByUser){
				setGPSOff(false);
				this.isRun_getGPS=false;
				if(dialog){
					open_GPSError();
				}
				yield break;
			}
			if(this.NiwasakiMain.GetGPS==null){
				GameObject tmpObj = GameObject.Find("GetGpsObject");
				if(tmpObj!=null){
					this.NiwasakiMain.GetGPS=tmpObj.GetComponent<GetGPS>();
				}
			}
			if(this.NiwasakiMain.GetGPS!=null){
				yield return this.NiwasakiMain.GetGPS.get_GPS_cor();
				if(GameControll.isSuccess_GetGPS){
					yield return this.NiwasakiMain.GetGPS.GetWeather();
					if(GameControll.gamedata.GPSOn&&GameControll.isSuccess_GetWeather){
						
						ButtonBGImage.sprite=this.ButtonBGImageSprite_On;
						ButtonTextImage.sprite=this.ButtonTextImageSprite_On;
						ButtonTextImage.gameObject.GetComponent<RectTransform>().sizeDelta=ButtonTextImage.sprite.bounds.size*100;
						ButtonTextImage.gameObject.transform.localPosition=Vector3.zero;
						DotsAnimationStop();
						this.NiwasakiMain.setOthers_BG_Effect(GameControll.getDateTime(),GameControll.weatherstatus);
					}else{
						setGPSOff(false);
					}
				}else{
					setGPSOff(false);
				}
			}else{
				setGPSOff(false);
			}
			this.isRun_getGPS=false;
		}
	}


	public void pushGPSHelpButton(){
		SoundControll.PlaySE(SoundControll.fName_submit, 3);//完了音
		open_GPSHelp ();
	}

	public void pushBG_GPSHelp(){
		SoundControll.PlaySE (SoundControll.fName_cancel, 3);//キャンセル音
		close_GPSHelp ();
	}
	public void pushBG_GPSError(){
		SoundControll.PlaySE (SoundControll.fName_cancel, 3);//キャンセル音
		close_GPSError ();
	}

	//プライバシーポリシーボタン
	public void PushPrivacyPolicyButton(){
		Data.OpenPrivacyPolicy ();
	}

	//お問い合わせボタン
	public void PushOtoiawaseButton(){
		if(!isrun_open_URL){
			StartCoroutine (open_URL ("http://contact.example/toi"));
		}
	}

	//URLを開く
	IEnumerator open_URL(string URL){
		if(!URL.Equals("")){
			isrun_open_URL = true;

			WWW www = new WWW (URL);
			time_out = false;
			StartCoroutine (check_timeout (www, 10.0f));//10秒でタイムアウト

			while(!www.isDone){
				if(time_out){
					break;
				}
				yield return null;
			}

			if(time_out){
				if(Data.isDebug){
					Debug.Log("open_URL : timeout\nURL : "+URL);
				}
				isrun_open_URL = false;

				BillingScriptMain.OpenBillingErrorDialog_text("接続がタイムアウトしました。");

			}else if(www.error!=null){
				if(Data.isDebug){
					Debug.Log("open_URL : error\nURL : "+URL);
					Debug.Log(www.error);
				}
				isrun_open_URL = false;

				BillingScriptMain.OpenBillingErrorDialog_text("通信に失敗しました。");//エラー

			}else if(www.isDone){
				if(Data.isDebug){
					Debug.Log("open_URL : success\nURL : "+URL);
				}
				isrun_open_URL = false;

				Application.OpenURL (URL);

			}else{
				if(Data.isDebug){
					Debug.Log("open_URL : failed\nURL : "+URL);
				}
				isrun_open_URL = false;

				BillingScriptMain.OpenBillingErrorDialog_text("通信に失敗しました。");//その他不明エラー
			}
			www.Dispose();
		}
	}

	//指定時間以上かかったら強制的にタイムアウトさせる
	IEnumerator check_timeout(WWW www, float timeout){
		float request_time = Time.realtimeSinceStartup;

		while (!www.isDone && !time_out){
			if (Time.realtimeSinceStartup - request_time >= timeout){
				time_out = true;
				if(Data.isDebug){
					Debug.Log("TimeOut");
				}

				break;
			}

			yield return null;
		}
	}



	//GPSのヘルプダイアログを開く
	private void open_GPSHelp(){
		this.GPSHelpObj.SetActive(true);
	}

	//GPSのヘルプダイアログを閉じる
	private void close_GPSHelp(){
		GPSHelpObj.SetActive(false);
	}

	//場所情報をオンにしていない場合→表示するダイアログを開く
	private void open_GPSError(){
		this.GPSErrorObj.SetActive(true);
	}

	//場所情報をオンにしていない場合→表示するダイアログを閉じる
	private void close_GPSError(){
		GPSErrorObj.SetActive(false);
	}


	//ダイアログを閉じる
	public bool closeDialog(){
		if(this.NotificationHelpObj.activeSelf){
			SoundControll.PlaySE (SoundControll.fName_cancel, 3);//キャンセル音
			close_NotificationHelp();
			return true;
		}else if(this.GPSHelpObj.activeSelf){
			SoundControll.PlaySE (SoundControll.fName_cancel, 3);//キャンセル音
			close_GPSHelp();
			return true;
		}else if(this.GPSErrorObj.activeSelf){
			SoundControll.PlaySE (SoundControll.fName_cancel, 3);//キャンセル音
			close_GPSError();
			return true;
		}
		return false;
	}

	//ヘルプ画面のレイアウト設定
	private void setLayout_HelpWindow(){
		switch(Data.apkType){
		case(Data.ApkType.gp):
			this.HelpButton.SetActive(true);
			this.TipsButton.SetActive(true);
			this.PrivacyPolicyButton.SetActive(false);
			this.OtoiawaseButton.SetActive(true);

			this.HelpButton.transform.localPosition=new Vector3(this.HelpButton.transform.localPosition.x, 5, this.HelpButton.transform.localPosition.z);
			this.TipsButton.transform.localPosition=new Vector3(this.TipsButton.transform.localPosition.x, 5, this.TipsButton.transform.localPosition.z);
			this.OtoiawaseButton.transform.localPosition=new Vector3(this.PrivacyPolicyButton.transform.localPosition.x, -85, this.PrivacyPolicyButton.transform.localPosition.z);
			break;
		case(Data.ApkType.ausp):
			break;
		case(Data.ApkType.sugotoku):
			this.HelpButton.SetActive(true);
			this.TipsButton.SetActive(true);
			this.PrivacyPolicyButton.SetActive(true);
			this.OtoiawaseButton.SetActive(false);

			this.HelpButton.transform.localPosition=new Vector3(this.HelpButton.transform.localPosition.x, 5, this.HelpButton.transform.localPosition.z);
			this.TipsButton.transform.localPosition=new Vector3(this.TipsButton.transform.localPosition.x, 5, this.TipsButton.transform.localPosition.z);
			this.PrivacyPolicyButton.transform.localPosition=new Vector3(this.PrivacyPolicyButton.transform.localPosition.x, -85, this.PrivacyPolicyButton.transform.localPosition.z);
			break;
		case(Data.ApkType.ios):
			this.HelpButton.SetActive(true);
			this.TipsButton.SetActive(true);
			this.PrivacyPolicyButton.SetActive(false);
			this.OtoiawaseButton.SetActive(true);

			this.HelpButton.transform.localPosition=new Vector3(this.HelpButton.transform.localPosition.x, 5, this.HelpButton.transform.localPosition.z);
			this.TipsButton.transform.localPosition=new Vector3(this.TipsButton.transform.localPosition.x, 5, this.TipsButton.transform.localPosition.z);
			this.OtoiawaseButton.transform.localPosition=new Vector3(this.PrivacyPolicyButton.transform.localPosition.x, -85, this.PrivacyPolicyButton.transform.localPosition.z);
			break;
		}
	}
	
}
