/*
 * Pages through the saved album entries using three AlbumPage slots laid side by side in a
 * horizontal scroll view, showing the previous, current and next page. openAlbumPage rereads
 * Data.AlbumDatas, derives page_max from CntContents_inPage and wraps the requested page into
 * 1..page_max. It then redraws the page counter, hands each slot its page number and centres the
 * scroll on the middle slot. page_now and page_max are the shared state that pageUp, pageDown,
 * AlbumPageUp and AlbumPageDown read before calling back in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Album : MonoBehaviour {
    [SerializeField] AlbumPage[] Pages;
    [SerializeField] public myScrollRect PagesParentScrollRect;
    [SerializeField] GameObject LeftArrow;
    [SerializeField] GameObject RightArrow;
    [SerializeField] GameObject noAlbumText;

    public int page_now;
    public int page_max;

    [SerializeField] GameObject pageObj;
    [SerializeField] Image PageNumImage1;
    [SerializeField] Image PageNumImage10;
    [SerializeField] Image PageNumImage100;
    [SerializeField] Image PageNumImage1000;

    [SerializeField] GameObject SlashObj;

    [SerializeField] Image MaxPageNumImage1;
    [SerializeField] Image MaxPageNumImage10;
    [SerializeField] Image MaxPageNumImage100;
    [SerializeField] Image MaxPageNumImage1000; 

    [SerializeField] Sprite[] NumSprite;

    /// <summary>
    /// Entries per page, used for page_max and for the slot loop in AlbumContentsFromTo. AlbumPage
    /// slices entries by its own AlbumContents.Length, so the two must agree for page numbers to
    /// match the entries shown.
    /// </summary>
    [HideInInspector] public int CntContents_inPage = 4;

    public void setDefault()
    {
        // Zeroing thisPageNum makes every slot differ from its next target, so setPage redraws
        // even without the Update flag.
        Pages[0].thisPageNum = 0;
        Pages[1].thisPageNum = 0;
        Pages[2].thisPageNum = 0;

        openAlbumPage(1);
    }


    public void openAlbumPage_Nextframe(int pageNum, bool Update = false)
    {
        openAlbumPage(pageNum, Update);

    }


    /// <summary>
    /// page_now is set before the wait, so code reading it during that frame already sees the
    /// target page; the page itself opens after WaitForEndOfFrame, so this must be run with
    /// StartCoroutine.
    /// </summary>
    public IEnumerator openAlbumPage_Nextframe_cor(int pageNum, bool Update = false)
    {
        page_now = pageNum;
        yield return new WaitForEndOfFrame();
        openAlbumPage(pageNum, Update);
    }

    public void openAlbumPage()
    {
        // Any nonzero current page restarts at 1; a page_now of 0 passes through, and
        // openAlbumPage wraps it to the last page when entries exist.
        if (page_now != 0)
        {
            page_now = 1;
        }

        openAlbumPage(page_now);
    }

    public void openAlbumPage(int pageNum, bool Update = false)
    {

        //アルバムデータ数
        Data.AlbumDatas = Data.getAlbumDatas_All();
        int Cnt = Data.AlbumDatas.Count;

        if (Cnt > 0)
        {
            noAlbumText.SetActive(false);
            // Ceiling division: 8 entries give (7 / 4) + 1 = 2 pages, and 9 give (8 / 4) + 1 = 3.
            page_max = ((Cnt - 1) / CntContents_inPage) + 1;

            if (page_max > 1)
            {
                RightArrow.SetActive(true);
                LeftArrow.SetActive(true);
            }
            else
            {
                RightArrow.SetActive(false);
                LeftArrow.SetActive(false);
                page_max = 1;
                pageNum = 1;
            }
        }
        else
        {
            noAlbumText.SetActive(true);
            RightArrow.SetActive(false);
            LeftArrow.SetActive(false);
            page_max = 0;
            pageNum = 1;
        }


        //現在値をページ内に押しとどめる
        if (page_max > 0)
        {
            // Wraps out-of-range requests around: with page_max 3, page 0 becomes 3 and page 4
            // becomes 1, which is how pageDown from page 1 reaches the last page.
            while (pageNum < 1)
            {
                pageNum = pageNum + page_max;
            }

            while (pageNum > page_max)
            {
                pageNum = pageNum - page_max;
            }
        }
        else
        {
            pageNum = 1;
        }

        page_now = pageNum;

        Update_pageText();

        if (page_max > 1)
        {
            // Adding page_max keeps the left operand non-negative, since C# % keeps the sign of
            // the dividend. With page_max 3 and page 1, left gives ((1+3-1)-1)%3+1 = 3, centre
            // gives 1 and right gives 2. With page_max 2, both side slots show the other page.
            Pages[0].setPage(((pageNum + page_max - 1) - 1) % page_max + 1, Update);
            Pages[1].setPage(((pageNum + page_max - 0) - 1) % page_max + 1, Update);
            Pages[2].setPage(((pageNum + page_max + 1) - 1) % page_max + 1, Update);
            //中央にスクロール
            PagesParentScrollRect.horizontalNormalizedPosition = 0.5f;
        }
        else
        {
            Pages[0].setPage(1, Update);
            Pages[1].Hide();
            Pages[2].Hide();
            //左にスクロール
            PagesParentScrollRect.horizontalNormalizedPosition = 0f;
        }

        Resources.UnloadUnusedAssets();
    }


    //アルバムのページを消す
    public void HideAlbumPage_All()
    {        
        Pages[0].Hide();
        Pages[1].Hide();
        Pages[2].Hide();
    }

    /// <summary>
    /// Refreshes only the arrows and counter, and the page slots keep their contents; a pageNum
    /// outside 1..page_max shows page_now instead.
    /// </summary>
    public void UpdateArrowAndPageText_byPageNum(int pageNum)
    {

        if (page_max > 1)
        {
            RightArrow.SetActive(true);
            LeftArrow.SetActive(true);
        }
        else
        {
            RightArrow.SetActive(false);
            LeftArrow.SetActive(false);
        }

        Update_pageText(pageNum);
    }

    public void AlbumPageUp()
    {

        // Only with more than three pages, and not on page 1, are page numbers passed one slot
        // left: centre to left, then right to centre.
        if (page_max > 3 && page_now != 1)
        {
            AlbumContentsFromTo(1, 0);
            AlbumContentsFromTo(2, 1);

        }
    }

    public void AlbumPageDown()
    {
        if (page_max > 3 && page_now != page_max)
        {
            AlbumContentsFromTo(1, 2);
            AlbumContentsFromTo(0, 1);

        }
    }

    //コンテンツを移動
    bool AlbumContentsFromTo(int i_from, int i_to)
    {

        // Both indices must be valid and distinct. The loop returns false at the first content
        // that is still active and hides only slots already inactive, so thisPageNum is copied
        // only when all CntContents_inPage slots of the source are inactive.
        if (0 <= Mathf.Min(i_from, i_to) && Mathf.Max(i_from, i_to) < Pages.Length && i_from != i_to)
        {
            for (int i = 0; i < CntContents_inPage; i++)
            {
                if (Pages[i_from].AlbumContents[i].gameObject.activeSelf)
                {
                    return false;
                }

                Pages[i_from].AlbumContents[i].Hide();
            }

            Pages[i_to].thisPageNum = Pages[i_from].thisPageNum;



            return true;
        }
        else
        {
            return false;
        }

    }

    //ページテキストUpdate
    void Update_pageText(int Num = 0)
    {

        // With no pages, the counter and slash are hidden and all eight digit slots get the blank
        // sprite.
        if (page_max <= 0)
        {
            pageObj.SetActive(false);
            SlashObj.SetActive(false);
            setNumImage( MaxPageNumImage1 , -1);
            setNumImage(MaxPageNumImage10, -1);
            setNumImage(MaxPageNumImage100, -1);
            setNumImage(MaxPageNumImage1000, -1);
            setNumImage(PageNumImage1, -1);
            setNumImage(PageNumImage10, -1);
            setNumImage(PageNumImage100, -1);
            setNumImage(PageNumImage1000, -1);
            return;
        }


        int tmp_Num;
        // tmp_x is the distance left of the anchor, and digits go right to left, each 60 further.
        // With page_max 12, '2' sits at x -140 and '1' at -200; the unused slots are blank at
        // -200, the slash is at -260 and the current page's ones digit is at -322.
        float tmp_x = 140;
        pageObj.SetActive(true);
        SlashObj.SetActive(true);

        //最大ページ数表示    

        tmp_Num = page_max;
        if (tmp_Num < 0)
        {
            tmp_Num = 0;
        }
        setNumImage(MaxPageNumImage1, tmp_Num % 10);
        
        MaxPageNumImage1.transform.localPosition = Vector3.left * tmp_x;

        if (tmp_Num >= 10)
        {
            tmp_x += 60;
            tmp_Num /= 10;
        }
        else
        {
            // -1 % 10 is -1 in C#, which setNumImage turns into the blank sprite; a blank slot
            // stays at the previous digit's position.
            tmp_Num = -1;
        }
        setNumImage(MaxPageNumImage10, tmp_Num % 10);
        MaxPageNumImage10.transform.localPosition = Vector3.left * tmp_x;

        if (tmp_Num >= 10)
        {
            tmp_x += 60;
            tmp_Num /= 10;
        }
        else
        {
            tmp_Num = -1;
        }
        setNumImage(MaxPageNumImage100, tmp_Num % 10);
        MaxPageNumImage100.transform.localPosition = Vector3.left * tmp_x;

        if (tmp_Num >= 10)
        {
            tmp_x += 60;
            tmp_Num /= 10;
        }
        else
        {
            tmp_Num = -1;
        }
        // Only the lowest four digits show, so 12345 would read 2345.
        setNumImage(MaxPageNumImage1000, tmp_Num % 10);
        MaxPageNumImage1000.transform.localPosition = Vector3.left * tmp_x;

        tmp_x += 60;

        SlashObj.transform.localPosition = Vector3.left * tmp_x;


        tmp_x += 62;

        //ページ数表示
        if (Num > 0 && Num <= page_max)
        {
            tmp_Num = Num;
        }
        else
        {
            tmp_Num = page_now;
        }

        if (tmp_Num < 0)
        {
            tmp_Num = 0;
        }

        setNumImage(PageNumImage1, tmp_Num % 10);
        PageNumImage1.transform.localPosition = Vector3.left * tmp_x;

        if (tmp_Num >= 10)
        {
            tmp_x += 60;
            tmp_Num /= 10;
        }
        else
        {
            tmp_Num = -1;
        }
        setNumImage(PageNumImage10, tmp_Num % 10);
        PageNumImage10.transform.localPosition = Vector3.left * tmp_x;

        if (tmp_Num >= 10)
        {
            tmp_x += 60;
            tmp_Num /= 10;
        }
        else
        {
            tmp_Num = -1;
        }
        setNumImage(PageNumImage100, tmp_Num % 10);
        PageNumImage100.transform.localPosition = Vector3.left * tmp_x;

        if (tmp_Num >= 10)
        {
            tmp_x += 60;
            tmp_Num /= 10;
        }
        else
        {
            tmp_Num = -1;
        }
        setNumImage(PageNumImage1000, tmp_Num % 10);
        PageNumImage1000.transform.localPosition = Vector3.left * tmp_x;

    }

    void setNumImage(Image image,int Num)
    {
        if (Num >= 0 && Num<10)
        {
            image.sprite = NumSprite[Num];
            // Sprite bounds are in world units; multiplying by 100 gives the pixel size at 100
            // pixels per unit. The blank branch leaves the size unchanged.
            image.gameObject.GetComponent<RectTransform>().sizeDelta = image.sprite.bounds.size * 100 ;
        }
        else
        {
            image.sprite = Data.getSprite_bypath("blank");
        }
    }

    public void pageUp()
    {
        int tmp_nextpage = page_now + 1;

        // Past the last page this wraps to 1, and openAlbumPage wraps again, so any value still
        // lands in range.
        if (tmp_nextpage > page_max)
        {
            tmp_nextpage -= page_max;
        }

        openAlbumPage(tmp_nextpage);

    }

    public void pageDown()
    {

        int tmp_nextpage = page_now - 1;

        // Page 1 goes to page_max. With no pages this yields 0, which openAlbumPage resets to 1.
        if (tmp_nextpage < 1)
        {
            tmp_nextpage += page_max;
        }

        openAlbumPage(tmp_nextpage);
    }

}
