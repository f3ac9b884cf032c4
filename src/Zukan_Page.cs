/*
 * Shows one page of list cells from the owning Zukan's ShowingZukanData. Pages are numbered from
 * 1, and each holds CntContents_inPage cells reused by slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class Zukan_Page : MonoBehaviour {

	[SerializeField]
	private Zukan_ListContent[]	ZukanContents;

	[SerializeField]
	private Zukan	ZukanScript;

	public void setPage(int pageNum){

		gameObject.SetActive(true);

		// For 6 cells per page, page 2 covers data indices 6 to 11, mapped to slots 0 to 5 by i %
		// 6. Indices past the data, or null data, hide their slot.
		int first_num = (pageNum-1) * ZukanScript.CntContents_inPage;
		int last_num  = pageNum * ZukanScript.CntContents_inPage;

		for(int i=first_num;i<last_num;i++){

			if(ZukanScript.ShowingZukanData != null && i<ZukanScript.ShowingZukanData.Length)
			{
				ZukanContents[i%ZukanScript.CntContents_inPage].setData(ZukanScript.ShowingZukanData[i]);
			}
			else
			{
				ZukanContents[i%ZukanScript.CntContents_inPage].Hide();
			}

		}
	}

	public void Hide(){
		gameObject.SetActive(false);
	}

}
