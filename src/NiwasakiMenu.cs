/*
 * Routes the back key and the main screen's menu buttons to open and close panels, dialogs and the
 * quit prompt. CloseButton checks open layers in a fixed order, closes the first one it finds and
 * returns; if nothing is open it offers the quit dialog. OpenZukan, OpenAlbum, OpenTorophy and
 * OpenOther each hide TopObj, show MenuObj and swap which child panel is active, and CloseMenu
 * reverses this and switches back to the main BGM. The screenshot menu shows different buttons
 * depending on the mode, and its delete dialog toggles NiwasakiScreenShot.DisableMoving. The HP
 * dialog picks a window by build type, and for one build type it checks a once-per-day heal
 * record.
 */
using UnityEngine;
using UnityEngine.UI;

public class NiwasakiMenu : MonoBehaviour {

	[SerializeField]
	GameObject TopObj;
	[SerializeField]
	GameObject MenuObj;
	[SerializeField]
	GameObject SSMenuObj;
	[SerializeField]
	GameObject SSDeleteDialog;
	[SerializeField]
	GameObject MenuZukanObj;//図鑑の親。
	[SerializeField]
	GameObject MenuAlbumObj;//アルバムの親。
	[SerializeField]
	GameObject MenuTorophyObj;//トロフィーの親。
	[SerializeField]
	GameObject MenuOtherObj;//其の他の親。
	[SerializeField]
	NiwasakiMain NiwasakiMain;
	[SerializeField]
	Zukan ZukanScript;
	[SerializeField]
	Album AlbumScript;
	[SerializeField]
	Other OtherScript;
	[SerializeField]
	Other_TIPS OtherTipsScript;
	[SerializeField]
	Torophy Torophy;
	[SerializeField]
	MenuScroll MenuScrollScript;
	[SerializeField]
	BGMControll BGMControll;
	[SerializeField]
	AlbumSSMenu AlbumSSMenuScript;
	[SerializeField]
	WebView WebViewScript;
	[SerializeField]
	NiwasakiScreenShot NiwasakiScreenShot;
	[SerializeField]
	NiwasakiNews NiwasakiNewsScript;
	[SerializeField]
	UnityBilling.BillingScriptMain BillingScriptMain;

	[SerializeField]
	GameObject SSOKButton;
	[SerializeField]
	GameObject SSDeleteButton;
	[SerializeField]
	GameObject SSCloseButton;
	[SerializeField]
	GameObject SSSaveButton;
	[SerializeField]
	GameObject SaveSSDialog;
	[SerializeField]
	Text SaveSSDialogText;

	[SerializeField]
	GameObject AppliEndDialog;
	
	[SerializeField]
	GameObject NoHPDialog;
	[SerializeField]
	GameObject[] window;

	[SerializeField]
	SPControll SPControllScript;
	[SerializeField]
	Button window3_Button;
	[SerializeField]
	Text window3_Button_Text;

	[SerializeField]
	GameObject NoSSDialog;

	[SerializeField]
	RectTransform MenuButtonNiwasaki;
	[SerializeField]
	RectTransform MenuButtonZukan;
	[SerializeField]
	RectTransform MenuButtonAlbum;
	[SerializeField]
	RectTransform MenuButtonTorophy;
	[SerializeField]
	RectTransform MenuButtonMenu;
	
	[SerializeField]
	RectTransform TutorialMenuButtonZukan;
	[SerializeField]
	RectTransform TutorialMenuButtonAlbum;
	[SerializeField]
	RectTransform TutorialMenuButtonMenu;

	void Start(){
		// Button positions are computed once here, from the screen size at startup.
		setDefault_MenuButtonPos();
	}

	void Update(){
		//Android用「戻るボタンの入力検知」処理。Windows用の「Escキー」も兼ねている。
		if(Input.GetKeyDown(KeyCode.Escape) && !DebugScript.isOnDebugMenu){
			CloseButton();
		}
	}

	/// <summary>
	/// Each check closes a single layer and then returns, so one press closes only one thing. The
	/// checks run from dialogs down to panels. Calls ending in _bool, like CloseNewsDialog_bool,
	/// both test and close, and a true result counts as one layer closed.
	/// </summary>
	public void CloseButton(){
		//まず、ウェブビューを複数リンクを戻る処理をする。
		if(WebViewScript.BackWebView()){
			//もし戻る処理が成功していたら、終了する。
			return;
		}

		//開いている最前面から閉じるように動く。もし巻を閉じる処理が成功していたら、強制終了する。
		//閉じないとあかんメニューは、最初に閉じた判定を入れておく。
		if(NoSSDialog.activeSelf){
			//写真なしじゃれんぽうめミニゲーム出現メッセージを閉じる
			CloseNoSSDialog();
			return;
		}
		// Like the other _bool calls here, a true result means something was closed, and the press
		// ends.
		if(BillingScriptMain.CloseBillingErrorDialog_bool()){
			//人気投票課金ダイアログを閉じる
			return;
		}
		if(NoHPDialog.activeSelf){
			//しょくぶつ回復ダイアログを閉じる。
			CloseNoHPDialog();
			return;
		}
		if(SaveSSDialog.activeSelf){
			CloseSaveSSDialog();
			return;
		}
		if(NiwasakiNewsScript.CloseNewsDialog_bool()){
			//NEWSを閉じる。
			return;
		}
		if(AlbumSSMenuScript.BackAlbumMenu()){
			//アルバムスクリーンショットメニューを閉じる。
			return;
		}


		if(ZukanScript.backDetail(false)){
			//図鑑詳細画面を閉じる。
			return;
		}
		// Inside the screenshot menu the nested layers are checked first: the close confirmation,
		// then the delete dialog, and only then the menu itself. The press returns after any one
		// of them.
		if( SSMenuObj.activeSelf ){
			//スクリーンショットメニューを閉じる。
			if( this.NiwasakiScreenShot.CloseDialog.activeSelf ){
				//スクリーンショット画像を閉じる確認を閉じる。
				this.NiwasakiScreenShot.CloseDialogButton_Cancel();
			}else if( SSDeleteDialog.activeSelf ){
				//スクリーンショット完全削除ダイアログを閉じる。
				CloseSSDeleteDialog();
			}else{
				//スクリーンショットメニューを閉じる
				this.NiwasakiScreenShot.pushCloseButton();
			}
			return;
		}
		if( OtherTipsScript.close_TIPS() ){
			//其の他TIPS画面を閉じる。
			SoundControll.PlaySE(SoundControll.fName_cancel, 3f);
			return;
		}
		if(OtherScript.closeDialog()){
			//其の他画面を閉じる
			return;
		}
		// CloseMenu does nothing while MenuScrollScript reports a page move, so in that case this
		// press only plays the sound.
		if(MenuObj.activeSelf){
			//メニュー.
			SoundControll.PlaySE(SoundControll.fName_cancel, 3f);
			CloseMenu();
			return;
		}
		//閉じるモードのメニューだったら閉じるだけして、強制終了。
		if(AppliEndDialog.activeSelf){
			CloseAppliEndDialog();
			return;
		}
		//何も開いていない場合に入る処理。終了ダイアログを開く。
		OpenAppliEndDialog();
	}

	/// <summary>
	/// Returns to the top screen through CloseMenu, after playing the open sound.
	/// </summary>
	public void OpenNiwasaki(){
		SoundControll.PlaySE(SoundControll.fName_open, 3f);
		CloseMenu();
	}
	//図鑑開く。
	public void OpenZukan(){
		// Every panel-switching method returns at once, with no sound, while a page scroll is in
		// progress.
		if(MenuScrollScript.get_isPageUpDown()){
			return;
		}
		TopObj.SetActive(false);
		MenuObj.SetActive(true);
		// On first open, the other panels are hidden before the Zukan panel is shown. On a repeat
		// press the else branch steps back instead, and the sound depends on whether backDetail
		// closed a detail view.
		if(!MenuZukanObj.activeSelf){
			SoundControll.PlaySE(SoundControll.fName_open, 3f);
			AlbumScript.HideAlbumPage_All();
			MenuAlbumObj.SetActive(false);
			MenuTorophyObj.SetActive(false);
			MenuOtherObj.SetActive(false);
			OtherTipsScript.close_TIPS();
			MenuZukanObj.SetActive(true);
			ZukanScript.setDefault(1);
		}else{
			if( ZukanScript.backDetail(true) ){
				SoundControll.PlaySE(SoundControll.fName_cancel, 3f);
				//詳細を閉じる処理をしました。
			}else{
				SoundControll.PlaySE(SoundControll.fName_open, 3f);
				//詳細は開いていなかったので図鑑表紙に戻りました。
			}
		}
		this.BGMControll.PlayBGM_MENU();
	}
	//アルバム開く。
	public void OpenAlbum(){
		if(MenuScrollScript.get_isPageUpDown()){
			return;
		}
		TopObj.SetActive(false);
		MenuObj.SetActive(true);
		// When the album is already open, pressing again jumps to page 1 through openAlbumPage
		// instead of calling setDefault. The open sound plays in both cases.
		if(!MenuAlbumObj.activeSelf){
			MenuZukanObj.SetActive(false);
			ZukanScript.backDetail(true);
			MenuOtherObj.SetActive(false);
			MenuTorophyObj.SetActive(false);
			OtherTipsScript.close_TIPS();
			//アルバム（ページ1）を開く。
			MenuAlbumObj.SetActive(true);
			AlbumScript.setDefault();
		}else{
			AlbumScript.openAlbumPage(1,false);
		}
		this.BGMControll.PlayBGM_MENU();
		SoundControll.PlaySE(SoundControll.fName_open, 3f);
	}
	//トロフィー開く。
	public void OpenTorophy(){
		if(MenuScrollScript.get_isPageUpDown()){
			return;
		}
		TopObj.SetActive(false);
		MenuObj.SetActive(true);
		// There is no else branch, so pressing the button again while the trophy panel is open
		// only replays the BGM and the sound. OpenOther works the same way.
		if(!MenuTorophyObj.activeSelf){
			MenuZukanObj.SetActive(false);
			ZukanScript.closeDetail(true);
			AlbumScript.HideAlbumPage_All();
			MenuAlbumObj.SetActive(false);
			MenuTorophyObj.SetActive(true);
			MenuOtherObj.SetActive(false);
			OtherTipsScript.close_TIPS();
			//トロフィー
			Torophy.setDefault();
		}
		this.BGMControll.PlayBGM_MENU();
		SoundControll.PlaySE(SoundControll.fName_open, 3f);
	}
	//其の他開く。
	public void OpenOther(){
		if(MenuScrollScript.get_isPageUpDown()){
			return;
		}
		TopObj.SetActive(false);
		MenuObj.SetActive(true);
		if(!MenuOtherObj.activeSelf){
			MenuZukanObj.SetActive(false);
			ZukanScript.closeDetail(true);
			AlbumScript.HideAlbumPage_All();
			MenuAlbumObj.SetActive(false);
			MenuTorophyObj.SetActive(false);
			MenuOtherObj.SetActive(true);
			OtherTipsScript.close_TIPS();
			OtherScript.setdefault_open();
		}
		this.BGMControll.PlayBGM_MENU();
		SoundControll.PlaySE(SoundControll.fName_open, 3f);
	}
	//メニューを閉じる。
	public void CloseMenu(){
		// This hides every sub-panel and resets its state before hiding MenuObj and restoring
		// TopObj.
		if(MenuScrollScript.get_isPageUpDown()){
			return;
		}
		this.BGMControll.PlayBGM_Main();
		MenuZukanObj.SetActive(false);
		ZukanScript.closeDetail(true);
		AlbumScript.HideAlbumPage_All();
		MenuAlbumObj.SetActive(false);
		MenuTorophyObj.SetActive(false);
		MenuOtherObj.SetActive(false);
		OtherTipsScript.close_TIPS();
		MenuObj.SetActive(false);
		TopObj.SetActive(true);
	}

	//スクリーンショットメニューを開く
	public void OpenSSMenu(){
		//ラベル状態を現在のモードに合わせて初期化する。
		if(NiwasakiMain.getNiwasakiMode() == Flag.niwasakiMode.Normal){
			//にわさきモードの場合
			SSOKButton.SetActive(true);
			// Normal mode shows the OK and Delete buttons. Any other mode shows the Close and Save
			// buttons instead.
			SSDeleteButton.SetActive(true);
			SSCloseButton.SetActive(false);
			SSSaveButton.SetActive(false);
		}else{
			//オフモードの場合
			SSOKButton.SetActive(false);
			SSDeleteButton.SetActive(false);
			SSCloseButton.SetActive(true);
			SSSaveButton.SetActive(true);
		}
		//メニューを開く。
		SSMenuObj.SetActive(true);
		// The delete and save dialogs are reset to hidden on every open, so none carries over from
		// a previous visit.
		TopObj.SetActive(false);
		SSDeleteDialog.SetActive(false);
		SaveSSDialog.SetActive(false);
		//移動可能踏む。
		this.NiwasakiScreenShot.DisableMoving = false;
	}
	//スクリーンショットメニューを閉じる
	public void CloseSSMenu(){
		// Plays the cancel sound, then runs the shared _NoSound body. That body also switches the
		// BGM back to the main track.
		SoundControll.PlaySE(SoundControll.fName_cancel, 3f);
		CloseSSMenu_NoSound();
	}
	public void CloseSSMenu_NoSound(){
		this.BGMControll.PlayBGM_Main();
		SSMenuObj.SetActive(false);
		TopObj.SetActive(true);
		SSDeleteDialog.SetActive(false);
		//移動可能
		this.NiwasakiScreenShot.DisableMoving = false;
	}

	//写真削除ダイアログを開く
	public void OpenSSDeleteDialog(){
		// Moving stays disabled while this dialog is up. CloseSSDeleteDialog,
		// CloseSSDeleteDialogNoSound, CloseSSMenu_NoSound and OpenSSMenu each set it back to
		// false.
		SoundControll.PlaySE(SoundControll.fName_submit, 3f);
		SSDeleteDialog.SetActive(true);
		//移動不可。
		this.NiwasakiScreenShot.DisableMoving = true;
	}
	public void CloseSSDeleteDialog(){
		SoundControll.PlaySE(SoundControll.fName_cancel, 3f);
		SSDeleteDialog.SetActive(false);
		//移動可能
		this.NiwasakiScreenShot.DisableMoving = false;
	}
	public void CloseSSDeleteDialogNoSound(){
		SSDeleteDialog.SetActive(false);
		//移動可能
		this.NiwasakiScreenShot.DisableMoving = false;
	}
	/// <summary>
	/// The same dialog object serves both success and failure. Only the text differs, set here and
	/// in OpenSaveSSDialog_failed.
	/// </summary>
	public void OpenSaveSSDialog(){
		SoundControll.PlaySE(SoundControll.fName_submit, 3f);
		SaveSSDialogText.text = "本体に写真を保存しました。\nアルバムアプリ、画像アプリ\nなどから閲覧できます。";
		SaveSSDialog.SetActive(true);
	}
	public void OpenSaveSSDialog_failed(){
		SoundControll.PlaySE(SoundControll.fName_submit, 3f);
		SaveSSDialogText.text = "写真の保存に失敗しました。";
		SaveSSDialog.SetActive(true);
	}
	public void CloseSaveSSDialog(){
		// Both close paths clear CaptureScreenshot.showSaveSSDialog_flag before hiding the dialog.
		// This one and the background-button variant differ only in the sound they play.
		CaptureScreenshot.showSaveSSDialog_flag = false;
		SoundControll.PlaySE(SoundControll.fName_cancel, 3f);
		SaveSSDialog.SetActive(false);
	}
	public void CloseSaveSSDialogBGButton(){
		CaptureScreenshot.showSaveSSDialog_flag = false;
		SoundControll.PlaySE(SoundControll.fName_submit, 3f);
		SaveSSDialog.SetActive(false);
	}

	//終了ダイアログを開く
	public void OpenAppliEndDialog(){
		//実行中は開かない。
		if(!NiwasakiMain.isNiwasakiRun()){
			SoundControll.PlaySE(SoundControll.fName_open, 3f);
			AppliEndDialog.SetActive(true);
		}
	}
	public void CloseAppliEndDialog(){
		SoundControll.PlaySE(SoundControll.fName_cancel, 3f);
		AppliEndDialog.SetActive(false);
	}

	public void AppliEndDialog_OKButton(){
		SoundControll.PlaySE(SoundControll.fName_submit, 3f);
		// Application.Quit has no effect inside the Unity editor.
		Application.Quit ();
	}

	public void PushHealButton(){
		SoundControll.PlaySE(SoundControll.fName_submit, 3f);
		// The sugotoku build opens window 2, the daily heal check. The gp and ios builds open
		// window 3. Any other apkType plays the sound but opens nothing.
		if(Data.apkType == Data.ApkType.sugotoku){
			//無料アプリだったら
			OpenNoHPDialog(2);
		}else if(Data.apkType == Data.ApkType.gp ||
			Data.apkType == Data.ApkType.ios){
			OpenNoHPDialog(3);
		}
	}

	//HP回復(一日一回)
	public void HPHeal(){
		// Storing the current time makes check_HealToday return true for the rest of this calendar
		// day. SP is raised by SP_MAX and the data is saved before the dialog closes.
		GameControll.gamedata.datetime_LastHeal_Sugotoku = GameControll.getDateTime();
		SPControllScript.SP_Plus(GameControll.SP_MAX);
		Data.Save();
		SoundControll.PlaySE(SoundControll.fName_submit, 3f);
		CloseNoHPDialog_NoSound();
	}

	public void OpenNoHPDialog(int n){
		//その他メニューにHP治療ダイアログ開く。
		foreach(GameObject o in window){
			// Every window is hidden first so that only window[n] shows. An n outside the array
			// throws IndexOutOfRangeException.
			o.SetActive(false);
		}
		window[n].SetActive(true);
		//無料アプリだったら,
		//0:無料ダウンロードがある場合のダイアログ
		//1:ダウンロードページに誘導するダイアログ
		//2:回復レコードの一日一回判定を見て、回復できるかどうかを判定する。
		if(n == 2){
			if(check_HealToday()){
				//もう使っている場合
				window3_Button.interactable = false;
				window3_Button_Text.text = "使用済";
			}else{
				window3_Button.interactable = true;
				window3_Button_Text.text = "回復する";
			}
		}
		NoHPDialog.SetActive(true);
	}
	public void CloseNoHPDialog(){
		SoundControll.PlaySE(SoundControll.fName_cancel, 3f);
		NoHPDialog.SetActive(false);
	}
	public void CloseNoHPDialog_NoSound(){
		NoHPDialog.SetActive(false);
	}
	public bool check_HealToday(){
		System.DateTime now = GameControll.getDateTime();//datetime_LastHeal_Sugotoku
		// Only calendar dates are compared. A last heal at 23:50 and a check at 00:10 the next day
		// gives different dates, so this returns false and healing is allowed. A heal at 08:00 and
		// a check at 22:00 on the same day returns true.
		System.DateTime datetime_Last = new System.DateTime(GameControll.gamedata.datetime_LastHeal_Sugotoku.Year,GameControll.gamedata.datetime_LastHeal_Sugotoku.Month,GameControll.gamedata.datetime_LastHeal_Sugotoku.Day);//当たってる。保存した時と日付。
		System.DateTime now_date = new System.DateTime(now.Year,now.Month,now.Day);//ちゃんと時間を切り捨てた
		if(datetime_Last == now_date){
			return true;
		}else{
			return false;
		}
	}

	//にわさき写真お休み。
	public void OpenNoSSDialog(){
		SoundControll.PlaySE(SoundControll.fName_submit, 3f);
		NoSSDialog.SetActive(true);
	}
	public void OpenNoSSDialog_NoSound(){
		NoSSDialog.SetActive(true);
	}
	public void CloseNoSSDialog(){
		SoundControll.PlaySE(SoundControll.fName_cancel, 3f);
		NoSSDialog.SetActive(false);
	}
	public void CloseNoSSDialog_NoSound(){
		NoSSDialog.SetActive(false);
	}
	public void pushYes_NoSSDialog(){
		SoundControll.PlaySE(SoundControll.fName_submit, 3f);
		// The submit sound has already played, so the silent close is used before starting
		// NiwasakiMain.StartOpenDoor_cor.
		CloseNoSSDialog_NoSound();
		//はじめから、を開始する。
		NiwasakiMain.StartOpenDoor_cor();
	}
	public void pushNo_NoSSDialog(){
		CloseNoSSDialog();
	}

	//メニューボタンを画面幅に合わせて左から等間隔に並べる。（にわさき、図鑑、アルバム、とろふぃー、めにゅー）
	private void setDefault_MenuButtonPos(){
		// The usable width is the aspect ratio times 1280, and the interval is one fifth of it. At
		// 1920x1080 the interval is about 1.778*1280*0.2 ≈ 455, so the five buttons sit at x ≈
		// -910, -455, 0, 455 and 910. The tutorial buttons copy these positions.
		float button_interval = ((float)Screen.width / Screen.height * 1280f) * 0.2f;
		MenuButtonNiwasaki.localPosition = Vector3.left * button_interval * 2f;
		MenuButtonZukan.transform.localPosition = Vector3.left * button_interval * 1f;
		MenuButtonAlbum.transform.localPosition = Vector3.right * button_interval * 0f;
		MenuButtonTorophy.transform.localPosition = Vector3.right * button_interval * 1f;
		MenuButtonMenu.transform.localPosition = Vector3.right * button_interval * 2f;
		//============tutorial
		TutorialMenuButtonZukan.transform.localPosition = MenuButtonZukan.transform.localPosition;
		TutorialMenuButtonAlbum.transform.localPosition = MenuButtonAlbum.transform.localPosition;
		TutorialMenuButtonMenu.transform.localPosition = MenuButtonMenu.transform.localPosition;
	}

	//メニューが一個でも開いているか調べる。
	public bool check_isOpenMenus(){
		// Only MenuObj and SSMenuObj are checked, so an open dialog alone does not count.
		if(MenuObj.activeSelf){
			return true;
		}
		if(SSMenuObj.activeSelf){
			return true;
		}
		return false;
	}
}
