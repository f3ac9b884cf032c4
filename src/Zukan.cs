/*
 * Runs a catalog screen per genre 1 to 3: it loads that genre's entries whose flag is ON, shows
 * them four per page, and can switch to a detail view of a single entry. Pages and details both
 * use a three-slot carousel of previous, current and next, with the scroll centered so a swipe
 * either way finds a neighbor and numbering wraps around. Update_pageText draws "current/max" with
 * digit sprites. showDetail and closeDetail swap list and detail views, showing the ad banner and
 * raising the menu buttons while a detail is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class Zukan : MonoBehaviour {
    [SerializeField] public DebugScript DebugScript;
    [SerializeField] private AdMobScript AdMobScript;
    /// <summary>
    /// Captured in Start; MenuButtons_setPosition offsets from it, so Start must run before a
    /// detail opens.
    /// </summary>
    [SerializeField] private GameObject MenuButtons; private Vector3 MenuButtons_defPos;
    [SerializeField] private GameObject MenuZukanObj;
    [SerializeField] private Zukan_Page[] Pages;
    [SerializeField] public myScrollRect PagesParentScrollRect;
    [SerializeField] private GameObject PagesParent;
    [SerializeField] private Zukan_Detail [] ZukanDetailScripts;
    [SerializeField] private GameObject LeftArrow, RightArrow;
    [SerializeField] private Image ZukanTitleImage;
    [SerializeField] private RawImage BGImage;
    [SerializeField] private Sprite[] TitleSprite;
	/// <summary>
	/// Indexed by genre - 1, as is TitleSprite, so genre must be 1 to 3.
	/// </summary>
	private string [] BGImageName = new string[]{ "menu_bg1", "menu_bg2", "menu_bg3" };
    public int page_now = 0;
    public int page_max = 0;
    [HideInInspector] public int CntContents_inPage = 4;

    private int showing_genre = 1;
    public ZukanData[] ShowingZukanData;

    [SerializeField] private Image PageNumImage1, PageNumImage10, PageNumImage100, PageNumImage1000;
    [SerializeField] private GameObject SlashObj;
    [SerializeField] private Image MaxPageNumImage1, MaxPageNumImage10, MaxPageNumImage100, MaxPageNumImage1000;
    [SerializeField] private Sprite[] NumSprite;

    [SerializeField] private GameObject ListObj;
    [SerializeField] public GameObject DetailObj;
    public int detail_showingNum = 0;
    [SerializeField] public myScrollRect DetailsParentScrollRect;

	[SerializeField] private GameObject KirikaeIconObj;

    private string DetailZukanId;

    void Start() {
        this.MenuButtons_defPos = this.MenuButtons.transform.localPosition;
	}

    void MenuButtons_setPosition(Vector3 pos) {
        this.MenuButtons.transform.localPosition = MenuButtons_defPos + pos;
    }

    public void setDefault(int genre) {
        showing_genre = genre;
        setZukanList_bygenre(showing_genre);
    }

    void setZukanList_bygenre(int genre) {
        //中身
        ZukanTitleImage.sprite = TitleSprite[genre - 1];
        BGImage.texture = Data.getTexture_bypath(BGImageName[genre - 1]);

        ShowingZukanData = Data.getZukanDatas_bygenre(genre, (int)Flag.onOffFlag.ON);
        // Ceiling division: 9 entries give 8/4+1 = 3 pages, and 0 entries give 1 because -1/4
        // truncates to 0.
        page_max = (ShowingZukanData.Length - 1) / (CntContents_inPage) + 1;
        setZukanPage(1);

        DetailObj.SetActive(false);
        ListObj.SetActive(true);
		KirikaeIconObj.SetActive(true);
    }

    public void setNextGenre() {
        showing_genre++;
        // Wraps genre 3 back to 1.
        if (showing_genre > 3) {
            showing_genre -= 3;
        }
        SoundControll.PlaySE(SoundControll.fName_kursor, 2f);
        setZukanList_bygenre(showing_genre);
    }

    public void setZukanPage(int pageNum) {
        if (page_max > 0) {
            // Wraps into 1..page_max, e.g. with 3 pages 0 becomes 3 and 4 becomes 1.
            while (pageNum < 1) { pageNum += page_max; }
            while (pageNum > page_max) { pageNum -= page_max; }
        } else {
            pageNum = 1;
        }
        Resources.UnloadUnusedAssets();

        this.page_now = pageNum;
        Update_pageText();

        setArrows();
        if (page_max > 1) {
            // Slots show previous, current and next; with 3 pages and page 1 they get 3, 1 and 2.
            this.Pages[0].setPage((pageNum + page_max - 2) % page_max + 1);
            this.Pages[1].setPage((pageNum - 1) % page_max + 1);
            this.Pages[2].setPage((pageNum + 0) % page_max + 1);
            // 0.5 centers the middle slot.
            this.PagesParentScrollRect.horizontalNormalizedPosition = 0.5f;
        } else {
            this.Pages[0].setPage(1);
            this.Pages[1].Hide();
            this.Pages[2].Hide();
            // A single page sits in slot 0, so the scroll rests at the left edge.
            this.PagesParentScrollRect.horizontalNormalizedPosition = 0f;
        }
    }

    void setArrows() {
            LeftArrow.SetActive(true);
        RightArrow.SetActive(true);
    }

    /// <summary>
    /// A Num in 1..page_max is displayed in place of page_now without changing it; anything else
    /// shows page_now.
    /// </summary>
    public void Update_pageText(int Num = 0) {
        float RightStart = 140f;
        int numVal = page_max;
		if (numVal < 0){ numVal = 0; }
        // Digits are laid out right to left from x = -140, moving 60 left per extra digit; once
        // the number runs out numVal becomes -1, which stays -1 through % 10 and draws blank
        // without moving.
        setNumImage(MaxPageNumImage1, numVal % 10); MaxPageNumImage1.transform.localPosition = Vector3.left * RightStart;
        if (numVal >= 10) {
            RightStart += 60;   numVal = numVal / 10;
        } else {
            numVal = -1;
        }
        setNumImage(MaxPageNumImage10, numVal % 10); MaxPageNumImage10.transform.localPosition = Vector3.left * RightStart;
        if (numVal >= 10) {
            RightStart += 60;   numVal = numVal / 10;
        } else {
            numVal = -1;
        }
        setNumImage(MaxPageNumImage100, numVal % 10); MaxPageNumImage100.transform.localPosition = Vector3.left * RightStart;
        if (numVal >= 10) {
            RightStart += 60;   numVal = numVal / 10;
        } else {
            numVal = -1;
        }
        setNumImage(MaxPageNumImage1000, numVal % 10); MaxPageNumImage1000.transform.localPosition = Vector3.left * RightStart;
        RightStart += 60;

        // Trace for page 3 of 12: 2 at -140, 1 at -200, slash at -260, 3 at -322.
        SlashObj.transform.localPosition = Vector3.left * RightStart;
        RightStart += 62;

        if (Num > 0 && Num <= page_max) {
            numVal = Num;
        } else {
            numVal = page_now;
        }
        if (numVal < 0) { numVal = 0; }
        setNumImage(PageNumImage1, numVal % 10); PageNumImage1.transform.localPosition = Vector3.left * RightStart;
        if (numVal >= 10) {
            RightStart += 60;   numVal = numVal / 10;
        } else {
            numVal = -1;
        }
        setNumImage(PageNumImage10, numVal % 10); PageNumImage10.transform.localPosition = Vector3.left * RightStart;
        if (numVal >= 10) {
            RightStart += 60;   numVal = numVal / 10;
        } else {
            numVal = -1;
        }
        setNumImage(PageNumImage100, numVal % 10); PageNumImage100.transform.localPosition = Vector3.left * RightStart;
        if (numVal >= 10) {
            RightStart += 60;   numVal = numVal / 10;
        } else {
            numVal = -1;
        }
        setNumImage(PageNumImage1000, numVal % 10); PageNumImage1000.transform.localPosition = Vector3.left * RightStart;
    }
    void setNumImage(Image image, int Num) {
        if (Num >= 0 && Num < 10) {
            image.sprite = NumSprite[Num];
            // Sizes the digit to its sprite bounds times 100; a blank keeps its previous size.
            image.gameObject.GetComponent<RectTransform>().sizeDelta = image.sprite.bounds.size * 100f;
        } else {
            image.sprite = Data.getSprite_bypath("blank");
        }
    }

    /// <summary>
    /// Re-shows the last detail only if one was chosen, since 0 means none.
    /// </summary>
    public void setDetail() {
        if (detail_showingNum > 0) {
            setDetail(detail_showingNum);
        }
    }
    public void setDetail(int setNum) {
        // Rebuilds the list behind the detail first so it is current when the detail closes.
        setZukanPage(this.page_now);

        int allKazu = ShowingZukanData.Length;
        if (allKazu > 0) {
            // Wraps the 1-based entry number into 1..allKazu.
            while (setNum < 1) { setNum += allKazu; }
            while (setNum > allKazu) { setNum -= allKazu; }
        } else {
            setNum = 1;
        }
        this.detail_showingNum = setNum;

        setArrows();
        int index = setNum - 1;
        if (allKazu > 1) {
            // With 5 entries and setNum 1, the slots get indexes 4, 0 and 1.
            ZukanDetailScripts[0].setDetail_byData(ShowingZukanData[(index + allKazu - 1) % allKazu]);
            ZukanDetailScripts[1].setDetail_byData(ShowingZukanData[index]);
            ZukanDetailScripts[2].setDetail_byData(ShowingZukanData[(index + 1) % allKazu]);
            this.DetailsParentScrollRect.horizontalNormalizedPosition = 0.5f;
        } else {
            ZukanDetailScripts[0].setDetail_byData(ShowingZukanData[0]);
            ZukanDetailScripts[1].Hide();
            ZukanDetailScripts[2].Hide();
            this.DetailsParentScrollRect.horizontalNormalizedPosition = 0f;
        }
        showDetail();
    }

    public void set_ZukanID(string ZukanId) {
        this.DetailZukanId = ZukanId;
    }

    /// <summary>
    /// Linear search for the id from set_ZukanID; a match opens its detail, otherwise 0 makes
    /// setDetail() do nothing.
    /// </summary>
    public void set_detail_showingNum() {
        if (DetailZukanId != null && !DetailZukanId.Equals(string.Empty)) {
            for(int index = 0;index < ShowingZukanData.Length;index++) {
                if (ShowingZukanData[index].id.Equals(DetailZukanId)) {
                    detail_showingNum = index + 1;
                    setDetail();
                    return;
                }
            }
        }
        detail_showingNum = 0;
    }

    /// <summary>
    /// Returns false without effect when the detail is already open.
    /// </summary>
    public bool showDetail() {
        if (this.DetailObj.activeSelf) {
            return false;
        } else {
            SoundControll.PlaySE(SoundControll.fName_submit, 3f);
            this.DetailObj.SetActive(true);
            this.ListObj.SetActive(false);
			this.KirikaeIconObj.SetActive(false);

			if (GameControll.get_AdsOn()) {
				this.AdMobScript.showBanner();
				// Raises the menu buttons 125 units, presumably to clear the banner; closeDetail
				// returns them to zero offset.
				MenuButtons_setPosition(Vector3.up * 125f);
			}
            return true;
        }
    }

    public void closeDetailButton() {
        if (DetailObj.activeSelf) {
            SoundControll.PlaySE(SoundControll.fName_cancel, 3f);
            closeDetail();
        }
    }
    /// <summary>
    /// Returns whether a detail was open and got closed.
    /// </summary>
    public bool backDetail(bool reset  = false) {
        if (DetailObj.activeSelf) {
            SoundControll.PlaySE(SoundControll.fName_cancel, 3f);
            this.closeDetail(reset);
            return true;
        } else {
            return false;
        }
    }

    public void closeDetail(bool reset = false) {
        if (this.DetailObj.activeSelf) {
            this.DetailObj.SetActive(false);
            this.ListObj.SetActive(true);
			this.KirikaeIconObj.SetActive(true);
			this.AdMobScript.closeBanner();
			MenuButtons_setPosition(Vector3.zero);

			// reset reloads genre 1 instead of restoring the current page.
			if (reset) {
                setZukanList_bygenre(1);
            } else {
                setZukanPage(this.page_now);
            }
        }
    }
}
