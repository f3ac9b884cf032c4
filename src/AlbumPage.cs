/*
 * Fills one page's content slots with album entries for a given page number, newest entry first;
 * page 0 empties and hides the page.
 */
using UnityEngine;

public class AlbumPage : MonoBehaviour {
    [SerializeField]public AlbumContent[] AlbumContents;
    [SerializeField] Album AlbumScript;

    public int thisPageNum;

    public void setPage(int pageNum, bool Update)
    {
        // Skips work when the page already shows this number, unless Update forces a reload.
        if (Update || thisPageNum != pageNum)
        {
            if (pageNum == 0)
            {
                for (int i = 0; i < AlbumContents.Length; i++)
                {
                    AlbumContents[i].Hide();
                }

                gameObject.SetActive(false);
            }
            else
            {
                //ページ番号に対応するアルバムデータを表示する処理
                gameObject.SetActive(true);

                int i_start = AlbumContents.Length * (pageNum - 1);
                int i_end = AlbumContents.Length * pageNum;

                for (int i = i_start; i < i_end; i++)
                {
                    // Counts back from the list's end: with 9 entries and 4 slots, page 1 shows
                    // indices 8, 7, 6 and 5, and page 3 shows index 0 and hides the other three
                    // slots.
                    int i_index = Data.AlbumDatas.Count - 1 - i;

                    if (i_index >= 0 && i_index < Data.AlbumDatas.Count)
                    {
                        AlbumContents[i % AlbumContents.Length].setImage_byAlbumData(Data.AlbumDatas[i_index]);
                    }
                    else
                    {
                        AlbumContents[i % AlbumContents.Length].Hide();
                    }
                }
            }

            thisPageNum = pageNum;
        }
    }

    public void Hide()
    {
        setPage(0,false);
    }
}
