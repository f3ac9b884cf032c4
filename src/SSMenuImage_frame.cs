/*
 * Shows a preview in a frame shaped like the screen: either an album drawn by setAlbumData and
 * scaled to fit a fixed box, or a plain texture in a RawImage. Each setter hides the other kind
 * first, and set_is_Saved toggles a saved marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class SSMenuImage_frame : MonoBehaviour {

	[SerializeField]
	private GameObject ImageFrameObj;
	
	[SerializeField]
	private GameObject ContentsParentObj;

	[SerializeField]
	private setAlbumData setAlbumDataScript;
	
	[SerializeField]
	private RawImage SS_RawImage;
	

	[SerializeField]
	private GameObject SavedSS_Obj;
	


	/// <summary>
	/// The content is 1280 tall and as wide as the screen aspect gives, e.g. 720 for 1080x1920. The
	/// frame is 20 larger both ways, which is 10 per side.
	/// </summary>
	private void setSizeDelta(){
		ContentsParentObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1280 * ((float)Screen.width / Screen.height), 1280);
		ImageFrameObj.GetComponent<RectTransform>().sizeDelta = ContentsParentObj.GetComponent<RectTransform>().sizeDelta + new Vector2(20, 20);
	}
			

	public bool setImage_byAlbumData(AlbumData albumdata){
		SS_RawImage.gameObject.SetActive(false);

		if (albumdata != null) {

			// The content is sized first, because the scale below is derived from it.
			setSizeDelta();

			//拡縮率を調整
			Vector2 sizeDelta = ContentsParentObj.GetComponent<RectTransform>().sizeDelta;
			//アルバムは前に倒れるので、隙間を考慮
			if(sizeDelta.y * 360 > sizeDelta.x * 708) {
				// Fits the content into a 360 by 708 box: if it is relatively taller than the box,
				// the height sets the scale, otherwise the width. Example: for 720x1280, 1280*360
				// = 460800 is less than 720*708 = 509760, so the scale is 360/720 = 0.5, giving
				// 360x640.
				ImageFrameObj.transform.localScale = new Vector3(708 / sizeDelta.y, 708 / sizeDelta.y, 1);
			} else {
				ImageFrameObj.transform.localScale = new Vector3(360 / sizeDelta.x, 360 / sizeDelta.x, 1);
			}

			setAlbumDataScript.setImage_byAlbumData(albumdata);
			return true;
		}
		return false;
	}

	public void setImage_byTexture(Texture2D tex) {

		setAlbumDataScript.unsetImage();
		SS_RawImage.gameObject.SetActive(true);

		if (tex != null) {
			setSizeDelta();
			SS_RawImage.texture = tex;
			set_ImageWindowSize();
		}
	}

	public void set_is_Saved(bool is_Saved){
		SavedSS_Obj.SetActive(is_Saved);
	}


	/// <summary>
	/// Keeps the RawImage's height and sets its width to that height times the screen aspect.
	/// </summary>
	private void set_ImageWindowSize(){
		RectTransform RT = SS_RawImage.gameObject.GetComponent<RectTransform>();
		float Horizontal = RT.sizeDelta.y * Screen.width / Screen.height;
		float Vertical = RT.sizeDelta.y;
		
		RT.sizeDelta = new Vector2(Horizontal, Vertical);
	}

		/// <summary>
		/// The RawImage stays active; only its texture is cleared.
		/// </summary>
		public void unsetImage() {
		setAlbumDataScript.unsetImage();
		SS_RawImage.texture = null;
	}
}
