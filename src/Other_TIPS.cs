/*
 * Shows a paged dialog of the tips the player has found. Opening it rebuilds TipsDatas from all
 * tips, keeping those marked true in the save data's IsgetTips. It then resets to the first page
 * and draws a "page/total" counter from digit sprites. The arrows step through the list and wrap
 * at both ends. PageUp and PageDown index TipsDatas, so they need setDefault to have filled it
 * with at least one tip; the arrows object is shown only when there are two or more.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

//「その他」メニューの、TIPSの情報
public class Other_TIPS : MonoBehaviour
{
	//========== SerializeField ==========

	[SerializeField] private GameObject TIPS_Obj;

	[SerializeField] private Text TipsTitle;
	[SerializeField] private Text TipsText;
	private List<TipsData> TipsDatas;
	/// <summary>
	/// Zero-based index into TipsDatas; the counter shows it plus one.
	/// </summary>
	private int TipNum;

	[SerializeField] private GameObject ArrowsObj;

	[SerializeField] private GameObject pageObj;//「1/50」の「/」の項目を表示する親オブジェクト
	[SerializeField] private Image PageNumImage1;
	[SerializeField] private Image PageNumImage10;
	[SerializeField] private Image PageNumImage100;
	[SerializeField] private GameObject SlashObj;//「/」の項目
	[SerializeField] private Image MaxPageNumImage1;
	[SerializeField] private Image MaxPageNumImage10;
	[SerializeField] private Image MaxPageNumImage100;

	/// <summary>
	/// setNumImage uses the digit value directly as the index, so element k must show digit k for k
	/// from 0 to 9.
	/// </summary>
	[SerializeField] private Sprite[] NumSprite;//1〜0と、空文字のスプライト

    //========== func. ==========

	//「その他」メニューの、TIPSを開く
	public void open_TIPS()
	{
		setDefault ();
		TIPS_Obj.SetActive (true);
		SoundControll.PlaySE (SoundControll.fName_submit, 3);//完了音
	}
	//ダイアログを閉じるボタンを押したとき
	public void close_TIPS_Button()
	{
		close_TIPS ();
		SoundControll.PlaySE (SoundControll.fName_cancel, 3);//キャンセル音
	}



	//「その他」メニューの、TIPSを閉じる
	public bool close_TIPS()
	{
		if(TIPS_Obj.activeSelf){
			TIPS_Obj.SetActive (false);
			return true;
		}
		return false;
	}

	//TIPSメニューの、情報を更新する
	private void setDefault()
	{
		TipsDatas = new List<TipsData> ();
		foreach(TipsData t in Data.getTipsData_All()){
			// ContainsKey is checked first, so ids missing from the save data count as not found.
			if(GameControll.gamedata.IsgetTips.ContainsKey(t.id) && GameControll.gamedata.IsgetTips [t.id]){
				TipsDatas.Add (t);
			}
		}
		TipNum = 0;
		Update_pageText ();
		setArrow ();
		if(TipsDatas.Count > 0){
			setTips_byTipsData (TipsDatas[TipNum]);
			// The earlier call passed no page, so Num 0 fell back to TipNum and drew page 0; this
			// call redraws it as page 1.
			Update_pageText (TipNum+1);
		}else{
			TipsTitle.text="TIPS未発見";
			TipsText.text="※TIPSは稀にブースカが訪れ教えてくれます。";
		}
	}

	//「その他」メニューの、TIPSメニューの、情報がページ送りできるかどうか
	private void setArrow(){
		if(TipsDatas.Count > 1){
			ArrowsObj.SetActive(true);
		}else{
			ArrowsObj.SetActive(false);
		}
	}

	//矢印ボタン　右　「上」メニュースクロールボタンが呼び出す
	public void PageUp(){
		TipNum++;
		// Wraps forward: with 5 tips, index 4 becomes 5 and then 0.
		TipNum %= TipsDatas.Count;
		setTips_byTipsData (TipsDatas[TipNum]);
		Update_pageText (TipNum+1);
		SoundControll.PlaySE (SoundControll.fName_kursor, 3);//カーソル音
	}

	//矢印ボタン　左　「下」メニュースクロールボタンが呼び出す
	public void PageDown(){
		TipNum--;
		// C# % keeps the sign of the left operand, so Count is added first to keep the index from
		// going negative; with 5 tips, 0 becomes -1, then 4, then 4.
		TipNum += TipsDatas.Count;
		TipNum %= TipsDatas.Count;
		setTips_byTipsData (TipsDatas[TipNum]);
		Update_pageText (TipNum+1);
		SoundControll.PlaySE (SoundControll.fName_kursor, 3);//カーソル音
	}

	//TIPSのデータを元に情報を更新
	private void setTips_byTipsData(TipsData tipsdata){
		TipsTitle.text=tipsdata.tipstitle.Replace("\\n","\n");
		TipsText.text=tipsdata.tipstxt.Replace("\\n","\n");
	}

	//「その他」メニューの、TIPSメニューの、情報を更新する
	private void Update_pageText(int Num=0)
	{
		// With no tips, the counter is hidden and all six digit images are blanked.
		if(TipsDatas.Count <= 0){
			pageObj.SetActive (false);
			SlashObj.SetActive(false);
			setNumImage (MaxPageNumImage1, -1);
			setNumImage (MaxPageNumImage10, -1);
			setNumImage (MaxPageNumImage100, -1);
			setNumImage (PageNumImage1, -1);
			setNumImage (PageNumImage10, -1);
			setNumImage (PageNumImage100, -1);
		}else{
			int a;

			// Each image sits at x = -pos, and pos grows by 50 for each extra digit, so digits are
			// laid out from right to left. For 12 tips on page 3: 2 at -130, 1 at -180, slash at
			// -230, 3 at -280.
			float pos = 130;
			pageObj.SetActive (true);

			SlashObj.SetActive(true);
			a = TipsDatas.Count;
			if(a<0){
				a=0;
			}
			setNumImage (MaxPageNumImage1, a%10);
			MaxPageNumImage1.transform.localPosition = Vector3.left*pos;
			if(a>=10){
				pos+=50;
				a/=10;
			}else{
				// -1 % 10 is -1 in C#, so the unused higher digit gets the blank sprite and stays
				// at the same position.
				a=-1;
			}
			setNumImage (MaxPageNumImage10, a%10);
			MaxPageNumImage10.transform.localPosition = Vector3.left*pos;
			if(a>=10){
				pos+=50;
				a/=10;
			}else{
				a=-1;
			}
			setNumImage (MaxPageNumImage100, a%10);
			MaxPageNumImage100.transform.localPosition = Vector3.left*pos;
			pos+=50;

			SlashObj.transform.localPosition = Vector3.left*pos;
			pos+=50;

			// A Num outside 1 to Count falls back to the zero-based TipNum, without adding one.
			if(Num>0 && Num<=TipsDatas.Count){
				a=Num;
			}else{
				a=TipNum;
			}
			if(a<0){
				a=0;
			}
			setNumImage (PageNumImage1, a%10);
			PageNumImage1.transform.localPosition = Vector3.left*pos;
			if(a>=10){
				pos+=50;
				a/=10;
			}else{
				a=-1;
			}
			setNumImage (PageNumImage10, a%10);
			PageNumImage10.transform.localPosition = Vector3.left*pos;
			if(a>=10){
				pos+=50;
				a/=10;
			}else{
				a=-1;
			}
			setNumImage (PageNumImage100, a%10);
			PageNumImage100.transform.localPosition = Vector3.left*pos;
		}
	}

	//「その他」メニューの、TIPSメニューの、情報を更新する時に、利用する、1〜0の画像を設定する
	private void setNumImage(Image image,int Num)
	{
		// An out-of-range value such as -1 gets the blank sprite and keeps the image's previous
		// size.
		if(0<=Num && Num<10){
			image.sprite = NumSprite [Num];
			image.gameObject.GetComponent<RectTransform> ().sizeDelta = image.sprite.bounds.size*80;
		}else{
			image.sprite = Data.getSprite_bypath ("blank");
		}
	}
}
