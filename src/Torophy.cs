/*
 * Tracks trophies against progress counts taken from the game data; each trophy has bronze, silver
 * and gold thresholds from Data.getTorophyData_All. setTorophys fills the list rows. Update calls
 * checkTorophyRanks every 22nd frame, which raises stored ranks, saves, and queues each newly
 * reached rank in gettingTorophy. showTorophy_cor then slides one popup per queued entry in and
 * out, in turn, until the queue is empty.
 */
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Torophy : MonoBehaviour {

	[SerializeField]
	private TorophyContent[] TorophyContents = null;

	[SerializeField]
	private Sprite[] TorophySprites = null;

	[SerializeField]
	private GameObject PopupObject = null;

	[SerializeField]
	private Text PopupTitle = null;

	[SerializeField]
	private Image PopupImage = null;

	private int frameCnt;
	/// <summary>
	/// Queue of earned trophies, mapping title to rank 1 to 3, drained by showTorophy_cor.
	/// </summary>
	private Dictionary<string, int> gettingTorophy = new Dictionary<string, int>();

	/// <summary>
	/// True while showTorophy_cor runs, so that only one runs at a time.
	/// </summary>
	private bool isShowing = false;


	public void setDefault() {
		setTorophys ();
	}

	private void setTorophys() {
		TorophyData[] TDs = Data.getTorophyData_All ();
		if (TDs == null) {
			TDs = new TorophyData[0];
		}

		int i;
		// Rows follow the list's slots; slot i pairs with trophy data i.
		int Length = TorophyContents.Length;
		int[] count = new int[Length];
		
		int tB, tS, tG;

		ZukanData[] ZDs = Data.getZukanData_All ();

		// Progress slots: 0 is OpenDoorCnt, 1 counts genre 1 or 2 entries shown at least once, 2
		// counts qualifying genre 3 entries shown, 3 is the total show count of genre 1 or 2
		// entries, and 4 is ScreenShotCnt. Any further slots stay 0.
		if (count.Length > 0) {
			count [0] = GameControll.gamedata.OpenDoorCnt;
		}
		// Slots 1 to 3 are filled only when there are at least four slots.
		if (count.Length > 3) {
			count [1] = 0; 
			count [2] = 0;
			count [3] = 0;
			foreach (ZukanData ZD in ZDs) {
				if (ZD.genre == 1 || ZD.genre == 2) {
					if (GameControll.gamedata.ZukanShowCnt.ContainsKey(ZD.id) && GameControll.gamedata.ZukanShowCnt[ZD.id] > 0) {
						count [1]++;
						count [3] += GameControll.gamedata.ZukanShowCnt [ZD.id];
					}
				} else if (ZD.genre == 3) {
					// A genre 3 entry counts only when its use contains "1", here and in
					// checkTorophyRanks alike.
					if(Regex.Matches(ZD.use, "1").Count > 0 && GameControll.gamedata.ZukanShowCnt.ContainsKey(ZD.id) && GameControll.gamedata.ZukanShowCnt[ZD.id] > 0) {
						count [2]++;
					}
				}
			}
		}
		if (count.Length > 4) {
			count [4] = GameControll.gamedata.ScreenShotCnt;
		}

		for (i = 0; i < Length; i++) {
			if (i < TDs.Length) {
				tB = Data.myParseInt(TDs [i].BCnt);
				tS = Data.myParseInt(TDs [i].SCnt);
				tG = Data.myParseInt(TDs [i].GCnt);

				// Below bronze, the title is hidden and the bronze sprite is tinted black; count 3
				// with BCnt 5 shows 3/5.
				if (count [i] < tB) {
					TorophyContents[i].setText("？？？",TDs[i].tTex, count[i].ToString() + "/" + TDs[i].BCnt);
					TorophyContents[i].setTorophyIcon(TorophySprites[1], new Color(0f, 0f, 0f, 1f));
				} else if (count [i] < tS) {
					// Between tiers, the last earned title is shown with progress toward the next
					// threshold.
					TorophyContents[i].setText(TDs [i].BTitle, TDs [i].tTex, count[i].ToString() + "/" + TDs[i].SCnt);
					TorophyContents[i].setTorophyIcon(TorophySprites[1]);
				} else if (count [i] < tG) {
					TorophyContents[i].setText(TDs [i].STitle, TDs [i].tTex, count[i].ToString() + "/" + TDs[i].GCnt);
					// Silver uses sprite 2 tinted grey, as the popup does.
					TorophyContents[i].setTorophyIcon(TorophySprites[2], new Color(0.7f, 0.7f, 0.7f, 1f));
				} else if (count [i] > 99999) {
					// At gold the count is shown over itself, capped at 99999/99999.
					TorophyContents[i].setText(TDs [i].GTitle, TDs [i].tTex, "99999/99999");
					TorophyContents[i].setTorophyIcon(TorophySprites[3]);
				} else {
					TorophyContents[i].setText(TDs [i].GTitle, TDs [i].tTex, count [i].ToString() + "/" + count [i].ToString());
					TorophyContents[i].setTorophyIcon(TorophySprites[3]);
				}


			} else {
				// Rows without trophy data are hidden.
				TorophyContents[i].Hide();
			}
		}
	}
	
	void Update() {

		// Runs the check on every 22nd frame: frameCnt climbs from 0 to 21, then resets.
		if (frameCnt > 20) {
			frameCnt = 0;
			checkTorophyRanks();
		} else {
			frameCnt++;
		}
	}

	public void checkTorophyRanks() {
		TorophyData[] TDs = Data.getTorophyData_All ();
		if (TDs == null) {
			return;
		}
		// Here the slots follow the trophy data, not the list rows.
		int Length = TDs.Length;
		
		int[] count = new int[Length];
		
		int tB, tS, tG;
		ZukanData[] ZDs = Data.getZukanData_All ();
		
		if (count.Length > 0) {
			count[0] = GameControll.gamedata.OpenDoorCnt;
		}
		if (count.Length > 3) {
			count [1] = 0; 
			count [2] = 0;
			count [3] = 0;
			foreach (ZukanData ZD in ZDs) {
				if (ZD.genre == 1 || ZD.genre == 2) {
					if (GameControll.gamedata.ZukanShowCnt.ContainsKey(ZD.id) && GameControll.gamedata.ZukanShowCnt[ZD.id] > 0) {
						count [1]++;
						count [3] += GameControll.gamedata.ZukanShowCnt [ZD.id];
					}
				} else if (ZD.genre == 3) {
					if(Regex.Matches(ZD.use, "1").Count > 0 && GameControll.gamedata.ZukanShowCnt.ContainsKey(ZD.id) && GameControll.gamedata.ZukanShowCnt[ZD.id] > 0) {
						count [2]++;
					}
				}
			}
		}
		if (count.Length > 4) {
			count [4] = GameControll.gamedata.ScreenShotCnt;
		}
		
		for (int i = 0; i < Length; i++) {
			// The first time a trophy is seen, rank 0 is stored for it.
			if (!GameControll.gamedata.TorophyRanks.ContainsKey(TDs [i].id)) {
				GameControll.gamedata.TorophyRanks.Add(TDs [i].id, 0);
			}
			tB = Data.myParseInt(TDs [i].BCnt);
			tS = Data.myParseInt(TDs [i].SCnt);
			tG = Data.myParseInt(TDs [i].GCnt);
			
			bool isChange = false;
			// The checks nest, so a count that passes several thresholds at once raises the rank
			// and queues a popup for each newly earned tier in one pass. Ranks only go up.
			if (count [i] >= tB) {
				if (GameControll.gamedata.TorophyRanks[TDs [i].id] < 1) {	//ブロンズ獲得
					GameControll.gamedata.TorophyRanks[TDs [i].id] = 1;
					setGettingTorophy(TDs[i].BTitle, 1);
					isChange = true;
				}
				if (count [i] >= tS) {
					if (GameControll.gamedata.TorophyRanks[TDs [i].id] < 2) {	//シルバー獲得
						GameControll.gamedata.TorophyRanks[TDs [i].id] = 2;
						setGettingTorophy(TDs[i].STitle, 2);
						isChange = true;
					}
					if (count [i] >= tG) {
						if (GameControll.gamedata.TorophyRanks[TDs [i].id] < 3) {	//ゴールド獲得
							GameControll.gamedata.TorophyRanks[TDs [i].id] = 3;
							setGettingTorophy(TDs[i].GTitle, 3);
							isChange = true;
						}
					}
				}
			}
			// Saves once for each trophy whose rank changed.
			if (isChange) {
				Data.Save ();
			}
		}
	}

	public void setGettingTorophy(string title, int rank){
		gettingTorophy.Add(title, rank);


		showTorophy ();
	}

		/// <summary>
		/// Starts the popup loop unless one is already showing; entries added in the meantime are
		/// picked up by the running loop.
		/// </summary>
		void showTorophy() {
		if (!isShowing && gettingTorophy.Count > 0) {

			isShowing = true;
				
			PopupObject.SetActive (true);

			PopupObject.transform.localPosition = Vector3.up * 800;
			
			StartCoroutine (showTorophy_cor ());
		}
	}
	
	IEnumerator showTorophy_cor() {
		while (gettingTorophy != null && gettingTorophy.Count > 0) {
			// Always takes the first entry and removes it after showing it.
			string title = gettingTorophy.ElementAt(0).Key;
			// Entries with rank 0 are dropped without a popup.
			if (gettingTorophy [title] != 0) {
				PopupTitle.text = title;
				PopupImage.sprite = TorophySprites [gettingTorophy [title]];
				if (gettingTorophy [title] == 2) {
					PopupImage.color = new Color (0.7f, 0.7f, 0.7f, 1f);
				} else {
					PopupImage.color = new Color (1f, 1f, 1f, 1f);
				}
				// Slides down 10 units per frame from y 800 to 590, holds for 3 seconds, then
				// slides back up.
				while (PopupObject.transform.localPosition.y > 590) {
					PopupObject.transform.localPosition -= Vector3.up * 10;
					yield return new WaitForEndOfFrame ();
				}

				PopupObject.transform.localPosition = Vector3.up * 590;
				yield return new WaitForSeconds(3);

				while (PopupObject.transform.localPosition.y < 800) {
					PopupObject.transform.localPosition += Vector3.up * 10;
					yield return new WaitForEndOfFrame ();
				}
				PopupObject.transform.localPosition = Vector3.up * 800;
			}
			gettingTorophy.Remove(title);

			yield return new WaitForSeconds(0.2f);
		}
		
		PopupObject.SetActive (false);
		isShowing = false;
	}
}
