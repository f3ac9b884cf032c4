/*
 * Shows news items one after another in a modal dialog while the game is in niwasaki mode, and
 * only for the sugotoku build. OpenNews starts a coroutine guarded by isrun_OpenNews. The
 * coroutine waits for a connection, loads the news for the saved datetime, and fills the dialog
 * through setNews for each item not yet shown. It then waits while is_OpenNews is true. The close
 * methods clear that flag so the loop can move on. If the checkbox was ticked, the item's id is
 * added to showedNewsIDs and saved.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

//にわさきニュースだヨッ

public class NiwasakiNews : MonoBehaviour {

	//リストしておいた最新のにわさきニュースidたち。
	private List<NewsData> List_NewsData = new List<NewsData>();
	
	//起動中かどうか
	bool isrun_OpenNews = false;

	[SerializeField]
	NiwasakiMain NiwasakiMainScript;

	//開いているかどうか。
	bool is_OpenNews = false;


	//===ニュースダイアログ===
	[SerializeField]
	GameObject NewsDialogObj;
	[SerializeField]
	Text NewsTitle;
	[SerializeField]
	Image NewsImage;
	[SerializeField]
	Text NewsText;
	[SerializeField]
	Image checkmark;


	//コルーチンで実行。
	//にわさきモードへ移動したら実行する。
	public void OpenNews(){
		//すごトクじゃなかったら、実行しない。
		if(Data.apkType != Data.ApkType.sugotoku){
			return;
		}
		//コルーチンで実行。
		if(!isrun_OpenNews){
			StartCoroutine(OpenNews_cor());
		}
	}

	private IEnumerator OpenNews_cor(){
		isrun_OpenNews = true;

		Data.Load();
		float start_Time = Time.time;
		//通信が成功していなければ、条件を満たす間は待つ。
		while((Time.time - start_Time < 1f || NiwasakiMainScript.isNiwasaki()) && !GameControll.isSuccessConnect){
			yield return new WaitForEndOfFrame();
		}

		//ここからニュースの表示
		getNews();
		//ニュースを表示する。
		foreach(NewsData newsdata in List_NewsData){
			//一応閉じとくやで。消リセ
			CloseNewsDialog_NoSound();


			//にわさきモードだったら表示する。
			if(NiwasakiMainScript.isNiwasaki()){
				//表示済みのnewsIDを含まない&&setNewsができた場合
				if(!GameControll.gamedata.showedNewsIDs.Contains(newsdata.newsID.ToString()) &&
				   setNews(newsdata)){
					OpenNewsDialog();
					is_OpenNews = true;
					// While is_OpenNews is set, the close methods only clear it and leave the
					// dialog visible. The next item's CloseNewsDialog_NoSound call, or the final
					// CloseNewsDialog, is what actually hides the dialog.
					while(is_OpenNews){
						//開いているニュースを閉じるまで待つ。
						yield return new WaitForEndOfFrame();
					}
					//チェックされていたら、表示済みとして保存する。
					if(checkmark.gameObject.activeSelf){
						GameControll.gamedata.showedNewsIDs.Add(newsdata.newsID.ToString());
						Data.Save();
					}
				}
			}else{
				//画面遷移処理とかしていてにわさきモードじゃなかったら実行しない。
				break;
			}
		}
		CloseNewsDialog();
		isrun_OpenNews = false;
	}

	private void getNews(){
		List_NewsData = new List<NewsData>();
		//通信が成功していたら取得するやで
		if(GameControll.isSuccessConnect){
			List_NewsData = Data.getNewsData_byDatetime(GameControll.gamedata.datetime);
		}
	}
	//ニュースデータのテキストや画面上のフォーマットや位置をデータから決める。
	private bool setNews(NewsData newsdata){
		checkmark.gameObject.SetActive(false);
		NewsTitle.text = newsdata.Title;
		Sprite sprite = Data.getSprite_bypath(newsdata.ImageName);//気を付けて
		// An item whose sprite is named "blank" is skipped and is not recorded as shown.
		if(sprite.name.Equals("blank")){
			return false;
		}
		NewsImage.sprite = sprite;
		Vector2 size = sprite.bounds.size * 100f;
		// The image is fitted inside 480x270 while keeping its aspect ratio. For example, 960x360
		// takes the first branch and is halved to 480x180, and 300x540 takes the second branch and
		// becomes 150x270. Images already within the box keep their size.
		if(size.x > 480f && 270f * size.x >= 480f * size.y){
			size = size * 480f / size.x;
		}else if(size.y > 270f && 270f * size.x <= 480f * size.y){
			size = size * 270f / size.y;
		}
		NewsImage.gameObject.GetComponent<RectTransform>().sizeDelta = size;
		NewsText.text = newsdata.Text.Replace("\\n", "\n");//文字列だがエスケープシークエンスを改行に直している
		return true;
	}
	//ダイアログを開く
	public void OpenNewsDialog(){
		SoundControll.PlaySE(SoundControll.fName_submit, 3f);
		NewsDialogObj.SetActive(true);
	}
	//ダイアログを閉じる
	public void CloseNewsDialog(){
		//起動時にニュースを開いていなければ
		//その他メニューから開いた場合。
		if(is_OpenNews){
			is_OpenNews = false;
		}else{
			SoundControll.PlaySE(SoundControll.fName_cancel, 3f);
			NewsDialogObj.SetActive(false);
		}
	}
	public void CloseNewsDialog_NoSound(){
		//起動時にニュースを開いていなければ
		//その他メニューから開いた場合。
		if(is_OpenNews){
			is_OpenNews = false;
		}else{
			NewsDialogObj.SetActive(false);
		}
	}
	//閉じる操作を受け付けて、戻り値で閉じる処理をしたか帰す。
	public bool CloseNewsDialog_bool(){
		if(is_OpenNews){
			is_OpenNews = false;
			return true;
		}else if(NewsDialogObj.activeSelf){
			SoundControll.PlaySE(SoundControll.fName_cancel, 3f);
			NewsDialogObj.SetActive(false);
			return true;
		}
		return false;
	}



	//チェックボタンの選択状態を切り替える処理。
	public void pushCheckButton(){
		if(checkmark.gameObject.activeSelf){
			checkmark.gameObject.SetActive(false);
		}else{
			checkmark.gameObject.SetActive(true);
		}
	}
}
