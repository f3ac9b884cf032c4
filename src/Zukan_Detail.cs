/*
 * Fills one detail card from a ZukanData entry, chosen in Zukan's carousel or by id. A positive
 * ZukanShowCnt for the entry shows its image, name, text lines and voice button; otherwise the
 * image is tinted black and fields read "？？？". The genre decides which label rows are visible and
 * the background sprite. SEName is kept for SEButton, which plays it when set.
 */
using UnityEngine;
using UnityEngine.UI;

public class Zukan_Detail : MonoBehaviour { 
    [SerializeField] Image BG;
    [SerializeField] Text NameText;
    [SerializeField] Image DetailImage;
	[SerializeField] private Text sakuhinText, kisetsuText, mituketaText, yokuaeruText, souguText;
    [SerializeField] private Text[] DetailTexts;
    [SerializeField] private GameObject VoiceButtonObj;
    /// <summary>
    /// Genre 3 images larger than this box are scaled down to fit.
    /// </summary>
    private Vector2 WindowSize = new Vector2(216f, 240f);
    string SEName = string.Empty;

	public void setDetail_byId(string zukanId) {
		setDetail_byData(Data.getZukanData_byid(zukanId));
	}

	public void setDetail_byData(ZukanData zukandata) {
        gameObject.SetActive(true);

		this.BG.sprite = getDetailBGSprite_bygenre(zukandata.genre);

        if (zukandata.genre == 3) {
            this.DetailImage.sprite = Data.getSprite_bypath(zukandata.ImageFName);
        } else {
            this.DetailImage.sprite = Data.getSprite_bypath(zukandata.ImageFName);
        }

        // A missing image resolves to "blank", which is replaced by a generic icon.
        if (DetailImage.sprite.name.Equals("blank")) {
            DetailImage.sprite = Data.getSprite_bypath("list_icon");
        }

        // Sprite bounds times 100 give the UI size.
        Vector2 DetailImageSize = new Vector2(
            DetailImage.sprite.bounds.size.x,
            DetailImage.sprite.bounds.size.y
            ) * 100f;
        if (zukandata.genre == 3) {
            if (DetailImageSize.x > WindowSize.x || DetailImageSize.y > WindowSize.y) {
                // Comparing cross products compares aspect ratios without division: a 432x240
                // image is wider than the box and becomes 216x120.
                if (DetailImageSize.x * WindowSize.y > DetailImageSize.y * WindowSize.x) {
                    DetailImageSize = new Vector2(WindowSize.x, WindowSize.x * DetailImageSize.y / DetailImageSize.x);
                } else {
                    DetailImageSize = new Vector2(WindowSize.y * DetailImageSize.x / DetailImageSize.y, WindowSize.y);
                }
            }
        }
        DetailImage.GetComponent<RectTransform>().sizeDelta = DetailImageSize;

        // A positive count selects the full view; zero shows the hidden view.
        if (GameControll.gamedata.ZukanShowCnt[zukandata.id] > 0) {
            this.DetailImage.color = new Color(1f, 1f, 1f);
            this.NameText.text = zukandata.Name.ToString();
            // Stored text holds literal backslash-n pairs; turning them into newlines lets
            // setDetailText split them into lines.
            setDetailText(zukandata.TextData3.Replace("\\n", "\n"));
			if (zukandata.soundFName != null && !zukandata.soundFName.Equals(string.Empty)) {
                VoiceButtonObj.SetActive(true);
				// Only genres 1 and 2 swap the voice sprite; others keep the current one.
				if (zukandata.genre == 1) {
					VoiceButtonObj.GetComponent<Image>().sprite = Data.getSprite_bypath("voice_hero");
				} else if (zukandata.genre == 2) {
					VoiceButtonObj.GetComponent<Image>().sprite = Data.getSprite_bypath("voice_kaizyu");
				}
			} else {
                VoiceButtonObj.SetActive(false);
			}

			switch (zukandata.genre) {
				case 1:
				case 2:
					this.sakuhinText.text = zukandata.TextData1;
					// Shows found versus total animation ids, e.g. "2/5".
					this.mituketaText.text = GameControll.showncnt_animationId_byZukanId(zukandata.id) + "/" + zukandata.animationIds.Count;
					this.yokuaeruText.text = zukandata.TextData2;
					this.souguText.text = GameControll.gamedata.ZukanShowCnt[zukandata.id].ToString();
					this.sakuhinText.transform.parent.gameObject.SetActive(true);
					this.mituketaText.transform.parent.gameObject.SetActive(true);
					this.yokuaeruText.transform.parent.gameObject.SetActive(true);
					// souguText is filled in every known genre, but its row is never toggled here.
					this.kisetsuText.transform.parent.gameObject.SetActive(false);
					if (zukandata.soundFName != null && !zukandata.soundFName.Equals(string.Empty)) {
						this.SEName = zukandata.soundFName;
					} else {
						this.SEName = string.Empty;
					}
					break;

				case 3:
					this.kisetsuText.text = zukandata.TextData1;
					this.souguText.text = GameControll.gamedata.ZukanShowCnt[zukandata.id].ToString();
					this.sakuhinText.transform.parent.gameObject.SetActive(false);
					this.mituketaText.transform.parent.gameObject.SetActive(false);
					this.yokuaeruText.transform.parent.gameObject.SetActive(false);
					this.kisetsuText.transform.parent.gameObject.SetActive(true);
					this.SEName = string.Empty;
					break;

				default:
					this.sakuhinText.text = string.Empty;
					this.mituketaText.text = string.Empty;
					this.yokuaeruText.text = string.Empty;
					this.souguText.text = string.Empty;
					this.sakuhinText.transform.parent.gameObject.SetActive(false);
					this.mituketaText.transform.parent.gameObject.SetActive(false);
					this.yokuaeruText.transform.parent.gameObject.SetActive(false);
					this.kisetsuText.transform.parent.gameObject.SetActive(false);
					this.SEName = string.Empty;
					break;
			}
		} else {
			// Black tint turns the image into a silhouette.
			this.DetailImage.color = new Color(0f, 0f, 0f);
            this.NameText.text = "？？？";
			setDetailText("？？？");
            VoiceButtonObj.SetActive(false);

            switch (zukandata.genre) {
				case 1:
				case 2:
					this.sakuhinText.text = "？？？";
					this.mituketaText.text = GameControll.showncnt_animationId_byZukanId(zukandata.id) + "/" + zukandata.animationIds.Count;
					this.yokuaeruText.text = "？？？";
					this.souguText.text = GameControll.gamedata.ZukanShowCnt[zukandata.id].ToString();
					this.sakuhinText.transform.parent.gameObject.SetActive(true);
					this.mituketaText.transform.parent.gameObject.SetActive(true);
					this.yokuaeruText.transform.parent.gameObject.SetActive(true);
					this.kisetsuText.transform.parent.gameObject.SetActive(false);
					// SEName is still stored even though the voice button is hidden.
					if (zukandata.soundFName != null && !zukandata.soundFName.Equals(string.Empty)) {
						this.SEName = zukandata.soundFName;
					} else {
						this.SEName = string.Empty;
					}
					break;

				case 3:
					this.kisetsuText.text = "？？？";
					this.souguText.text = GameControll.gamedata.ZukanShowCnt[zukandata.id].ToString();
					this.sakuhinText.transform.parent.gameObject.SetActive(false);
					this.mituketaText.transform.parent.gameObject.SetActive(false);
					this.yokuaeruText.transform.parent.gameObject.SetActive(false);
					this.kisetsuText.transform.parent.gameObject.SetActive(true);
					this.SEName = string.Empty;
					break;

				default:
					this.sakuhinText.text = string.Empty;
					this.mituketaText.text = string.Empty;
					this.yokuaeruText.text = string.Empty;
					this.souguText.text = string.Empty;
					this.sakuhinText.transform.parent.gameObject.SetActive(false);
					this.mituketaText.transform.parent.gameObject.SetActive(false);
					this.yokuaeruText.transform.parent.gameObject.SetActive(false);
					this.kisetsuText.transform.parent.gameObject.SetActive(false);
					this.SEName = string.Empty;
					break;
			}
        }
    }
    void setDetailText(string text) {
        if (text != null) {
            // One line per Text: "a\nb" with three Texts fills "a", "b" and an empty one; lines
            // beyond the Texts are dropped.
            string[] Texts = text.Split(new string[] { "\n" }, System.StringSplitOptions.None);
            for (int i = 0; i < this.DetailTexts.Length; i++) {
                if (i < Texts.Length) {
                    this.DetailTexts[i].text = Texts[i];
                } else {
                    this.DetailTexts[i].text = string.Empty;
                }
            }
        } else {
            for (int i = 0; i < this.DetailTexts.Length; i++) {
                this.DetailTexts[i].text = string.Empty;
            }
        }
    }
    /// <summary>
    /// Used by Zukan to empty carousel slots when only one entry or page exists.
    /// </summary>
    public void Hide() {
        gameObject.SetActive(false);
    }

	private Sprite getDetailBGSprite_bygenre(int genre) {
		switch (genre) {
			case 1: return Data.getSprite_bypath("blist01");
			case 2: return Data.getSprite_bypath("blist02");
			case 3: return Data.getSprite_bypath("blist03");
			// Unknown genres fall back to the blank sprite.
			default: return Data.getSprite_bypath("blank");
		}
	}
	
	public void SEButton() {
		// Does nothing for an empty or null SEName, e.g. genre 3.
		if (SEName != null && !SEName.Equals(string.Empty)) {
			SoundControll.PlaySE(SEName, 3f);
		}
    }
}
