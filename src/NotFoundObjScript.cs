/*
 * Shows a dialog saying an app could not be found. One of two messages is written into the text
 * first, then the dialog object is activated. Deactivating the object closes it.
 */
using UnityEngine;

using UnityEngine.UI;



public class NotFoundObjScript : MonoBehaviour {

	//========== SerializeField ==========

	[SerializeField] private GameObject NotFoundObj;//notFoundObjのオブジェクト

	[SerializeField] private Text NotFoundText;

	//========== private field ==========

	private string NotFoundTwitter="Twitterアプリが\nみつかりませんでした。";

	private string NotFoundFacebook="Facebookアプリが\nみつかりませんでした。";

    //========== func. ==========

	//アプリがありません　ダイアログの文言を設定する
	public void setTextTwitter()
	{
		NotFoundText.text=NotFoundTwitter;
	}

	//アプリがありません　ダイアログの文言を設定する
	public void setTextFacebook()
	{
		NotFoundText.text=NotFoundFacebook;
	}

	//アプリがありません　ダイアログを表示させる
	public void openNotFoundObj()
	{
		this.NotFoundObj.SetActive(true);
	}

	//アプリがありません　ダイアログを閉じる
	public bool closeNotFoundObj()
	{
		// Returns true only when this call hid the dialog, and false with no change when it was
		// already inactive.
		if(this.NotFoundObj.activeSelf)
		{
			this.NotFoundObj.SetActive(false);
			return true;
		}else{
			return false;
		}
	}

	//アプリがありません　ダイアログを閉じるボタンを実行したとき
	public void closeNotFoundObj_Button()
	{
		// The cancel sound plays even when the dialog was already closed.
		SoundControll.PlaySE (SoundControll.fName_cancel, 3);//キャンセル音
		closeNotFoundObj ();
	}
}
