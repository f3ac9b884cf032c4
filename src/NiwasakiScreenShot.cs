/*
 * Takes in-game shots in two ways and manages them in a three-frame carousel until the menu
 * closes. In Normal mode, a shot is stored as an AlbumData recipe: the sprite names, positions,
 * scales and tip texts read from this object's Image and Text fields. In the other mode, the
 * rendered screen is copied into a Texture2D. set_allowSS must run first to create the two lists,
 * and LoadSprites must run before the carousel is used, because setSS, DeleteButton and the save
 * flow read isSavedSS. Closing hands pending AlbumData to Data, destroys the textures and unloads
 * the frame images, while SaveButton writes the current texture as a PNG through an Android
 * plugin.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;
public class NiwasakiScreenShot : MonoBehaviour {
	
	/// <summary>
	/// Gates push_CameraButton; it is changed only through set_allowSS, which also shows or hides
	/// the camera button to match.
	/// </summary>
	private bool allow_SS = false; 
	
	[SerializeField]
	private GameObject CameraButton_obj;
	[SerializeField]
	private NiwasakiMenu NiwasakiMenu;
	[SerializeField]
	private NiwasakiAnimation NiwasakiAnimationScript;
	[SerializeField]
	private NotFoundObjScript NotFoundObjScript;

	[SerializeField]
	private Image SScnt_Image;
	/// <summary>
	/// Indexed by the number of shots still left; setSScnt_Image clamps that number into
	/// 0..Length-1 before indexing.
	/// </summary>
	[SerializeField]
	private Sprite[] NumSprite;


	/// <summary>
	/// True while shot_PNG runs; a second tap during the flash or capture starts a coroutine that
	/// finds it set and ends at once.
	/// </summary>
	private bool runSS = false;
	/// <summary>
	/// Normal-mode shots of this session; created by set_allowSS and handed to Data only in
	/// SaveSSData.
	/// </summary>
	private System.Collections.Generic.List<AlbumData> albumdata;
	/// <summary>
	/// Captured frames of the other mode; they exist only in memory and are destroyed in
	/// SaveSSData.
	/// </summary>
	private System.Collections.Generic.List<Texture2D> texturedata;

	//貼り付ける差分の画像かパーツを格納する
	[SerializeField]
	private Image Door_R;
	[SerializeField]
	private Image SoraBG;
	[SerializeField]
	private Image SoraObj;
	[SerializeField]
	private Image Silhouette;
	[SerializeField]
	private Image SoraTokusyuObj;
	[SerializeField]
	private Image Yama;
	[SerializeField]
	private Image BG;
	[SerializeField]
	private Image EngawaObj;
	[SerializeField]
	private Image NiwaTokusyuObj;
	[SerializeField]
	private Image CharacterA, CharacterB, CharacterC;
	[SerializeField]
	private Text CA_TipsText, CB_TipsText, CC_TipsText;

	[SerializeField] Image EffectA, EffectA2, EffectB;

	[SerializeField]
	private GameObject flashObject;


	/// <summary>
	/// Carousel frames: index 0 shows the selected shot, 1 and 2 the next ones. setSS and both
	/// slide coroutines index 0..2 directly, so three entries are required.
	/// </summary>
	[SerializeField]
	private SSMenuImage_frame[] Image_frame_Objs;

	/// <summary>
	/// Index of the shot in frame 0, into whichever list the current mode uses; the wrap in the
	/// slide methods and the clamp in DeleteButton keep it within 0..count-1.
	/// </summary>
	private int selecting_ImageNum;
	
	/// <summary>
	/// Resting slot positions of the frames' parents; every slide starts from and ends on these.
	/// </summary>
	private Vector3[] Image_window_defaultPos;
	[SerializeField]
	private GameObject arrowsObj;

	/// <summary>
	/// Set for the length of a slide so a second tap cannot start another animation before the
	/// positions are restored.
	/// </summary>
	private bool Imagewindow_Moving = false;
	/// <summary>
	/// Lets other code block sliding; checked together with Imagewindow_Moving.
	/// </summary>
	public bool DisableMoving = false;



	/// <summary>
	/// Per-texture "written to device storage" flags; sized by LoadSprites, shifted left on delete,
	/// set by SuccessSaveSS.
	/// </summary>
	private bool[] isSavedSS;

	[SerializeField]
	private SNS SNS;

	public GameObject CloseDialog;

	/// <summary>
	/// Set while SaveButton_cor writes a file, so a second save request does not run alongside it.
	/// </summary>
	private bool run_SavePNG = false;


	/// <summary>
	/// Used here only for the save-failure dialog; the NiwasakiMenu field handles closing the menu
	/// and the success dialog.
	/// </summary>
	[SerializeField]
	private NiwasakiMenu NiwasakiMenuScript;
	[SerializeField]
	private GameObject SSMenuObj, AlbumSSMenuObj;



	// Use this for initialization
	void Start() {
		// Slots are read before any slide can move the frames, so the stored positions are the
		// resting ones.
		getDefaultPos();
	}

	public void push_CameraButton(){
		// The limit is checked here, before the coroutine starts; shot_PNG itself does not
		// re-check the count.
		if (allow_SS && (getCountSS () < Data.SScnt_Max)) {
			StartCoroutine (shot_PNG ());
		}
	}
	
	/// <summary>
	/// Shows the remaining count, for example SScnt_Max 5 with 2 shots taken selects NumSprite[3].
	/// The list is read without a null check, so set_allowSS(true) must have created it.
	/// </summary>
	private void setSScnt_Image(){
		int tmp = 0;
		if (NiwasakiMain.getNiwasakiMode () == Flag.niwasakiMode.Normal) {
			tmp = Data.SScnt_Max - albumdata.Count;
		} else {
			tmp = Data.SScnt_Max - texturedata.Count;
		}
		// More shots than SScnt_Max would give a negative index, and a short sprite array could
		// overflow, so both ends are clamped.
		if (tmp < 0) {
			tmp = 0;
		} 
		if (tmp >= NumSprite.Length) {
			tmp = NumSprite.Length - 1;
		}
		SScnt_Image.sprite = NumSprite [tmp];
	}

	/// <summary>
	/// Unlike setSScnt_Image, this tolerates lists not yet created and reports 0 for them.
	/// </summary>
	public int getCountSS(){
		if (NiwasakiMain.getNiwasakiMode () == Flag.niwasakiMode.Normal) {
			if (albumdata != null) {
				return albumdata.Count;
			} else {
				return 0;
			}
		} else {
			if(texturedata!=null){
				return texturedata.Count;
			}else{
				return 0;
			}
		}
	}

	/// <summary>
	/// Pauses the scene animation so the recorded or captured state is one still frame, plays the
	/// flash, then stores the shot and unpauses. runSS is set before the first yield, so
	/// overlapping taps are dropped.
	/// </summary>
	private IEnumerator shot_PNG(){
		if (!runSS) {
			runSS = true;
			NiwasakiAnimationScript.AnimationPause ();

			GameControll.IncrementScreenShotCnt ();
			// The flash finishes and its overlay is switched off before any state is read or
			// pixels are copied, so it never appears in the shot.
			yield return flash();
			if (NiwasakiMain.getNiwasakiMode () == Flag.niwasakiMode.Normal) {
				
				AlbumData tmp_albumdata = new AlbumData ();
				tmp_albumdata.datetime = GameControll.getDateTime();

				// The name is the capture time to hundredths of a second, used later by
				// DeleteButton to remove the entry from Data.
				string tmp_AlbumName = "ScreenShot" + tmp_albumdata.datetime.ToString ("yyyyMMddHHmmssff");

				int i = 1;
				// Only names already stored in Data are checked; on a clash the suffix _2, _3 and
				// so on is added to the same timestamp until one is free.
				while (Data.AlbumDatas.Find (x => x.AlbumName.Equals (tmp_AlbumName)) != null) {
					i++;
					tmp_AlbumName = "ScreenShot" +tmp_albumdata.datetime.ToString ("yyyyMMddHHmmssff")+ "_" + i;
				}
				tmp_albumdata.AlbumName = tmp_AlbumName;

				// Only the door's horizontal offset is kept; its y is not recorded.
				tmp_albumdata.DoorPos = Door_R.transform.localPosition.x;
				tmp_albumdata.fName_DoorImage = Door_R.sprite.name;
				tmp_albumdata.fName_SoraBG = SoraBG.sprite.name;
				tmp_albumdata.fName_Yama = Yama.sprite.name;
				tmp_albumdata.fName_BG = BG.sprite.name;

				// A hidden part is recorded as the name "blank" with zero position, so a recipe
				// always has every field filled.
				if (EffectA.gameObject.activeSelf) {
					tmp_albumdata.fName_EffectA = EffectA.sprite.name;
					tmp_albumdata.EffectA_Pos = new Vector2 (EffectA.transform.localPosition.x, EffectA.transform.localPosition.y);
				} else {
					tmp_albumdata.fName_EffectA = "blank";
					tmp_albumdata.EffectA_Pos = Vector2.zero ;
				}
				if (EffectA2.gameObject.activeSelf) {
					tmp_albumdata.fName_EffectA2 = EffectA2.sprite.name;
					tmp_albumdata.EffectA2_Pos = new Vector2 (EffectA2.transform.localPosition.x, EffectA2.transform.localPosition.y);
				} else {
					tmp_albumdata.fName_EffectA2 = "blank";
					tmp_albumdata.EffectA2_Pos = Vector2.zero;
				}
				if (EffectB.gameObject.activeSelf) {
					tmp_albumdata.fName_EffectB = EffectB.sprite.name;
					tmp_albumdata.EffectB_Pos = new Vector2 (EffectB.transform.localPosition.x, EffectB.transform.localPosition.y);
				} else {
					tmp_albumdata.fName_EffectB = "blank";
					tmp_albumdata.EffectB_Pos = Vector2.zero;
				}
				
				// Characters keep x scale, position, rotation and tip text; a hidden character
				// gets scale 0 and empty text.
				tmp_albumdata.CharacterA = new ObjectData();
				if (CharacterA.gameObject.activeSelf) {
					tmp_albumdata.CharacterA.Object_fName = CharacterA.sprite.name;
					tmp_albumdata.CharacterA.Object_Pos = new Vector2 (CharacterA.transform.localPosition.x, CharacterA.transform.localPosition.y);
					tmp_albumdata.CharacterA.Object_Scale = CharacterA.transform.localScale.x;
					tmp_albumdata.CharacterA.ObjectRotation = CharacterA.transform.localRotation.eulerAngles;
					tmp_albumdata.CA_TipsText = CA_TipsText.text;
				} else {
					tmp_albumdata.CharacterA.Object_fName = "blank";
					tmp_albumdata.CharacterA.Object_Pos = Vector2.zero ;
					tmp_albumdata.CharacterA.Object_Scale = 0f;
					tmp_albumdata.CharacterA.ObjectRotation = Vector3.zero;
					tmp_albumdata.CA_TipsText = string.Empty;
				}

				tmp_albumdata.CharacterB = new ObjectData();
				if (CharacterB.gameObject.activeSelf) {
					tmp_albumdata.CharacterB.Object_fName = CharacterB.sprite.name;
					tmp_albumdata.CharacterB.Object_Pos = new Vector2 (CharacterB.transform.localPosition.x, CharacterB.transform.localPosition.y);
					tmp_albumdata.CharacterB.Object_Scale = CharacterB.transform.localScale.x;
					tmp_albumdata.CharacterB.ObjectRotation = CharacterB.transform.localRotation.eulerAngles;
					tmp_albumdata.CB_TipsText = CB_TipsText.text;
				} else {
					tmp_albumdata.CharacterB.Object_fName = "blank";
					tmp_albumdata.CharacterB.Object_Pos = Vector2.zero ;
					tmp_albumdata.CharacterB.Object_Scale = 0f;
					tmp_albumdata.CharacterB.ObjectRotation = Vector3.zero;
					tmp_albumdata.CB_TipsText = string.Empty;
				}

				tmp_albumdata.CharacterC = new ObjectData();
				if (CharacterC.gameObject.activeSelf) {
					tmp_albumdata.CharacterC.Object_fName = CharacterC.sprite.name;
					tmp_albumdata.CharacterC.Object_Pos = new Vector2 (CharacterC.transform.localPosition.x, CharacterC.transform.localPosition.y);
					tmp_albumdata.CharacterC.Object_Scale = CharacterC.transform.localScale.x;
					tmp_albumdata.CharacterC.ObjectRotation = CharacterC.transform.localRotation.eulerAngles;
					tmp_albumdata.CC_TipsText = CC_TipsText.text;
				} else {
					tmp_albumdata.CharacterC.Object_fName = "blank";
					tmp_albumdata.CharacterC.Object_Pos = Vector2.zero ;
					tmp_albumdata.CharacterC.Object_Scale = 0f;
					tmp_albumdata.CharacterC.ObjectRotation =  Vector3.zero ;
					tmp_albumdata.CC_TipsText = string.Empty;
				}

				// Scene objects below keep position and x scale but no rotation.
				tmp_albumdata.Object_Engawa = new ObjectData();
				if (EngawaObj.gameObject.activeSelf) {
					tmp_albumdata.Object_Engawa.Object_fName = EngawaObj.sprite.name;
					tmp_albumdata.Object_Engawa.Object_Pos = new Vector2 (EngawaObj.transform.localPosition.x, EngawaObj.transform.localPosition.y);
					tmp_albumdata.Object_Engawa.Object_Scale = EngawaObj.transform.localScale.x;
				} else {
					tmp_albumdata.Object_Engawa.Object_fName = "blank";
					tmp_albumdata.Object_Engawa.Object_Pos = Vector2.zero ;
					tmp_albumdata.Object_Engawa.Object_Scale = 0f;
				}

				tmp_albumdata.Object_Sora = new ObjectData();
				if (SoraObj.gameObject.activeSelf) {
					tmp_albumdata.Object_Sora.Object_fName = SoraObj.sprite.name;
					tmp_albumdata.Object_Sora.Object_Pos = new Vector2 (SoraObj.transform.localPosition.x, SoraObj.transform.localPosition.y);
					tmp_albumdata.Object_Sora.Object_Scale = SoraObj.transform.localScale.x;
				} else {
					tmp_albumdata.Object_Sora.Object_fName = "blank";
					tmp_albumdata.Object_Sora.Object_Pos = Vector2.zero;
					tmp_albumdata.Object_Sora.Object_Scale = 0f;
				}

				tmp_albumdata.Silhouette = new ObjectData();
				if (Silhouette.gameObject.activeSelf) {
					tmp_albumdata.Silhouette.Object_fName = Silhouette.sprite.name;
					tmp_albumdata.Silhouette.Object_Pos = new Vector2 (Silhouette.transform.localPosition.x, Silhouette.transform.localPosition.y);
					tmp_albumdata.Silhouette.Object_Scale = Silhouette.transform.localScale.x;
				} else {
					tmp_albumdata.Silhouette.Object_fName = "blank";
					tmp_albumdata.Silhouette.Object_Pos = Vector2.zero;
					tmp_albumdata.Silhouette.Object_Scale = 0f;
				}


				tmp_albumdata.Object_SoraTokusyu = new ObjectData();
				if (SoraTokusyuObj.gameObject.activeSelf) {
					tmp_albumdata.Object_SoraTokusyu.Object_fName = SoraTokusyuObj.sprite.name;
					tmp_albumdata.Object_SoraTokusyu.Object_Pos = new Vector2 (SoraTokusyuObj.transform.localPosition.x, SoraTokusyuObj.transform.localPosition.y);
					tmp_albumdata.Object_SoraTokusyu.Object_Scale = SoraTokusyuObj.transform.localScale.x;
				} else {
					tmp_albumdata.Object_SoraTokusyu.Object_fName = "blank";
					tmp_albumdata.Object_SoraTokusyu.Object_Pos = Vector2.zero;
					tmp_albumdata.Object_SoraTokusyu.Object_Scale = 0f;
				}

				tmp_albumdata.Object_NiwaTokusyu = new ObjectData();
				if (NiwaTokusyuObj.gameObject.activeSelf) {
					tmp_albumdata.Object_NiwaTokusyu.Object_fName = NiwaTokusyuObj.sprite.name;
					tmp_albumdata.Object_NiwaTokusyu.Object_Pos = new Vector2 (NiwaTokusyuObj.transform.localPosition.x, NiwaTokusyuObj.transform.localPosition.y);
					tmp_albumdata.Object_NiwaTokusyu.Object_Scale = NiwaTokusyuObj.transform.localScale.x;
				} else {
					tmp_albumdata.Object_NiwaTokusyu.Object_fName = "blank";
					tmp_albumdata.Object_NiwaTokusyu.Object_Pos = Vector2.zero;
					tmp_albumdata.Object_NiwaTokusyu.Object_Scale = 0f;
				}


				// The recipe is only queued here; it reaches Data when SaveSSData runs.
				albumdata.Add (tmp_albumdata);

			} else {
				// The camera button is hidden before the frame renders, so it is left out of the
				// copied pixels.
				CameraButton_obj.SetActive (false);
				Handheld.SetActivityIndicatorStyle (AndroidActivityIndicatorStyle.InversedLarge);
				Handheld.StartActivityIndicator ();
				// ReadPixels reads the current render target, so it waits until this frame has
				// finished drawing.
				yield return new WaitForEndOfFrame ();

				// RGB24 drops alpha, and the texture matches the full screen size at the time of
				// capture.
				Texture2D tex = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, false);
				tex.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0);
				// Apply pushes the copied pixels to the GPU so the carousel frames can display the
				// texture.
				tex.Apply ();

				CameraButton_obj.SetActive (true);
				texturedata.Add (tex);
				yield return new WaitForEndOfFrame ();
				Handheld.StopActivityIndicator ();
			}

			// The counter is refreshed only after the list has grown, so it shows the shots left
			// after this one.
			setSScnt_Image ();
			NiwasakiAnimationScript.AnimationUnPause ();
			runSS = false;
		}
	}



	/// <summary>
	/// The flash overlay stays on for 0.1 s; the extra end-of-frame wait lets a frame render
	/// without it before the caller continues.
	/// </summary>
	private IEnumerator flash() {
		SoundControll.PlaySE(SoundControll.fName_camera, 3f);

		flashObject.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		flashObject.SetActive(false);
		yield return new WaitForEndOfFrame();
	}

	/// <summary>
	/// The folder is created if needed. The file name is appended without a separator, so it lands
	/// inside the folder only when Data.dirScreenShot ends with one.
	/// </summary>
	private string ScreenShotPath(int num) {
		// ファイル名を作成
		string dirPath = Application.persistentDataPath + "/" + Data.dirScreenShot;
		System.IO.Directory.CreateDirectory(dirPath);

		// D8 zero-pads the number, so 42 gives screenshot00000042.png.
		return dirPath + "screenshot" + num.ToString("D8") + ".png";
	}

	/// <summary>
	/// Passing true discards any shots still in the lists by replacing them with new empty ones.
	/// Passing false leaves the lists as they are and only disables and hides the camera button.
	/// </summary>
	public void set_allowSS(bool isOK){
		if (isOK) {
			albumdata = new System.Collections.Generic.List<AlbumData> ();
			texturedata = new System.Collections.Generic.List<Texture2D> ();
			setSScnt_Image ();
		}
		allow_SS = isOK;
		CameraButton_obj.SetActive (isOK);
	}


	/// <summary>
	/// Records the parent transform of each frame, because the slide code moves parents, not the
	/// frames.
	/// </summary>
	private void getDefaultPos(){
		Image_window_defaultPos = new Vector3[Image_frame_Objs.Length];
		for (int i = 0; i < Image_frame_Objs.Length; i++) {
			Image_window_defaultPos [i] = Image_frame_Objs [i].transform.parent.transform.localPosition;
		}
	}

	/// <summary>
	/// Frame k shows item (selecting_ImageNum + k) % count and is hidden when count is k or less.
	/// For example, with 3 shots and index 2, the frames show items 2, 0, 1. Frames are also
	/// snapped back to their slots here, ending any slide offset.
	/// </summary>
	public void setSS(){
		if (NiwasakiMain.getNiwasakiMode () == Flag.niwasakiMode.Normal) {
			if (albumdata.Count > 1) {
				arrowsObj.SetActive (true);
			} else {
				arrowsObj.SetActive (false);
			}
			// 3つ目の画像の表示切替
			if (albumdata.Count >= 3) {
				Image_frame_Objs [2].transform.parent.transform.localPosition = Image_window_defaultPos [2];
				Image_frame_Objs [2].transform.parent.gameObject.SetActive (true);
				Image_frame_Objs [2].setImage_byAlbumData (albumdata [(selecting_ImageNum + 2) % (albumdata.Count)]);
				// Normal-mode recipes are never written to device storage, so their frames always
				// show the unsaved state.
				Image_frame_Objs [2].set_is_Saved(false);
			} else {
				Image_frame_Objs [2].transform.parent.gameObject.SetActive (false);
			}
			// 2番目の画像の表示切替
			if (albumdata.Count >= 2) {
				Image_frame_Objs [1].transform.parent.transform.localPosition = Image_window_defaultPos [1];
				Image_frame_Objs [1].transform.parent.gameObject.SetActive (true);
				Image_frame_Objs [1].setImage_byAlbumData (albumdata [(selecting_ImageNum + 1) % (albumdata.Count)]);
				Image_frame_Objs [1].set_is_Saved(false);
			} else {
				Image_frame_Objs [1].transform.parent.gameObject.SetActive (false);
			}
			// 1番目の画像の表示切替
			if (albumdata.Count >= 1) {
				Image_frame_Objs [0].transform.parent.transform.localPosition = Image_window_defaultPos [0];
				Image_frame_Objs [0].transform.parent.gameObject.SetActive (true);
				Image_frame_Objs [0].setImage_byAlbumData (albumdata [(selecting_ImageNum) % (albumdata.Count)]);
				Image_frame_Objs [0].set_is_Saved(false);
			} else {
				Image_frame_Objs [0].transform.parent.gameObject.SetActive (false);
			}

		} else {
			// Arrows appear only when there is more than one shot to move between.
			if (texturedata.Count > 1) {
				arrowsObj.SetActive (true);
			} else {
				arrowsObj.SetActive (false);
			}

			// 3つ目の画像の表示切替
			if (texturedata.Count >= 3) {
				Image_frame_Objs [2].transform.parent.transform.localPosition = Image_window_defaultPos [2];
				Image_frame_Objs [2].transform.parent.gameObject.SetActive (true);
				Image_frame_Objs [2].setImage_byTexture (texturedata [(selecting_ImageNum + 2) % (texturedata.Count)]);
				// isSavedSS is indexed with the same wrapped index as the texture, so each flag
				// follows its shot.
				Image_frame_Objs [2].set_is_Saved (isSavedSS [(selecting_ImageNum + 2) % (texturedata.Count)]);
			} else {
				Image_frame_Objs [2].transform.parent.gameObject.SetActive (false);
			}
			// 2番目の画像の表示切替
			if (texturedata.Count >= 2) {
				Image_frame_Objs [1].transform.parent.transform.localPosition = Image_window_defaultPos [1];
				Image_frame_Objs [1].transform.parent.gameObject.SetActive (true);
				Image_frame_Objs [1].setImage_byTexture (texturedata [(selecting_ImageNum + 1) % (texturedata.Count)]);
				Image_frame_Objs [1].set_is_Saved (isSavedSS [(selecting_ImageNum + 1) % (texturedata.Count)]);
			} else {
				Image_frame_Objs [1].transform.parent.gameObject.SetActive (false);
			}
			// 1番目の画像の表示切替
			if (texturedata.Count >= 1) {
				Image_frame_Objs [0].transform.parent.transform.localPosition = Image_window_defaultPos [0];
				Image_frame_Objs [0].transform.parent.gameObject.SetActive (true);
				Image_frame_Objs [0].setImage_byTexture (texturedata [(selecting_ImageNum) % (texturedata.Count)]);
				Image_frame_Objs [0].set_is_Saved (isSavedSS [(selecting_ImageNum) % (texturedata.Count)]);
			} else {
				Image_frame_Objs [0].transform.parent.gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Steps back one shot, wrapping with + count to avoid a negative modulus: with 3 shots, index
	/// 0 becomes 2. The save-dialog flag is cleared because the selection changes.
	/// </summary>
	public void SSNext_plus(){
		if (!Imagewindow_Moving && !DisableMoving) {
			if (getCountSS () > 1) {
				CaptureScreenshot.showSaveSSDialog_flag = false;

				Imagewindow_Moving = true;
				selecting_ImageNum = (selecting_ImageNum - 1 + (getCountSS ())) % getCountSS ();
				StartCoroutine (SSNext_plus_Cor ());
			}
		}
	}
		

	/// <summary>
	/// Loads the new contents first, then slides them in from the left: frame 0 enters from 800
	/// units left of slot 0, frame 1 moves from slot 0 to slot 1, and frame 2 moves from slot 1 to
	/// slot 2.
	/// </summary>
	private IEnumerator SSNext_plus_Cor(){
		float time = 0f;
		float max_time = 0.2f;


		setSS ();
		while (time < max_time) {
			// Each step is capped at Data.Min_deltaTime, so a long frame cannot skip most of the
			// 0.2 s slide.
			time += Mathf.Min (Time.deltaTime, Data.Min_deltaTime);
			if (time >= max_time) {
				Image_frame_Objs [0].transform.parent.transform.localPosition = Image_window_defaultPos [0];
				Image_frame_Objs [1].transform.parent.transform.localPosition = Image_window_defaultPos [1];
				Image_frame_Objs [2].transform.parent.transform.localPosition = Image_window_defaultPos [2];
			} else {
				float tmp = time / max_time;
				Image_frame_Objs [0].transform.parent.transform.localPosition = 
					Image_window_defaultPos [0] + Vector3.left*800*(1-tmp);
				Image_frame_Objs [1].transform.parent.transform.localPosition = 
					Image_window_defaultPos [0] * (1-tmp) +  Image_window_defaultPos [1] * tmp;
				Image_frame_Objs [2].transform.parent.transform.localPosition = 
					Image_window_defaultPos [1] * (1-tmp)+  Image_window_defaultPos [2] * tmp ;

			}
			yield return null;
		}
		Imagewindow_Moving = false;
	}



	/// <summary>
	/// Steps forward one shot with wraparound: with 3 shots, index 2 becomes 0.
	/// </summary>
	public void SSNext_mi(){
		if (!Imagewindow_Moving && !DisableMoving) {
			if (getCountSS () > 1) {
				CaptureScreenshot.showSaveSSDialog_flag = false;

				Imagewindow_Moving = true;
				selecting_ImageNum = (selecting_ImageNum + 1) % (getCountSS ());
				StartCoroutine (SSNext_mi_Cor ());
			}
		}
	}

	/// <summary>
	/// The reverse of the plus slide on the old contents: frame 0 leaves 800 units left, and frames
	/// 1 and 2 each move one slot left.
	/// </summary>
	private IEnumerator SSNext_mi_Cor(){
		float time = 0f;
		float max_time = 0.2f;
		while (time < max_time) {
			time += Mathf.Min (Time.deltaTime, Data.Min_deltaTime);
			if (time >= max_time) {
				Image_frame_Objs [0].transform.parent.transform.localPosition = 
					Image_window_defaultPos [0] + Vector3.left*800;
				Image_frame_Objs [1].transform.parent.transform.localPosition = 
					Image_window_defaultPos [0];
				Image_frame_Objs [2].transform.parent.transform.localPosition =
					Image_window_defaultPos [1];

			} else {
				float tmp = time / max_time;
				Image_frame_Objs [0].transform.parent.transform.localPosition = 
					Image_window_defaultPos [0] + Vector3.left*800f*tmp;
				Image_frame_Objs [1].transform.parent.transform.localPosition = 
					Image_window_defaultPos [0] * tmp +  Image_window_defaultPos [1] * (1 - tmp);
				Image_frame_Objs [2].transform.parent.transform.localPosition = 
					Image_window_defaultPos [1] * tmp +  Image_window_defaultPos [2] * (1 - tmp);

			}
			yield return null;
		}
		// Only after the slide ends are the new contents loaded and the frames snapped back to
		// their slots.
		setSS ();
		Imagewindow_Moving = false;
	}	

	/// <summary>
	/// Resets the selection and creates the saved flags; it must run before setSS in the texture
	/// mode, which reads isSavedSS.
	/// </summary>
	public void LoadSprites(){
		selecting_ImageNum = 0;
		isSavedSS = new bool[Image_frame_Objs.Length];

	}
	/// <summary>
	/// Returns true if any shot has been saved to device storage; pushCloseButton uses this to
	/// decide whether to confirm closing.
	/// </summary>
	private bool get_isSavedSS(){
		for (int i = 0; i < isSavedSS.Length; i++) {
			if (isSavedSS [i]) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Clears the three frames before UnloadUnusedAssets, so their images count as unused and can
	/// be released.
	/// </summary>
	private void UnLoadTextures(){
		Image_frame_Objs[0].unsetImage ();
		Image_frame_Objs[1].unsetImage ();
		Image_frame_Objs[2].unsetImage ();
		Resources.UnloadUnusedAssets ();
	}

	


	public void SSCloseButton(){
		SaveSSData ();
		UnLoadTextures ();
	}

	/// <summary>
	/// Recipes go to Data as one array and the list is replaced. Textures are destroyed to free
	/// their memory, so unsaved captures are lost here.
	/// </summary>
	public void SaveSSData(){
		Data.Add_AlbumDatas (albumdata.ToArray());
		albumdata = new System.Collections.Generic.List<AlbumData>();


		foreach (Texture2D tex in texturedata) {
			Destroy (tex);
		}
		texturedata = new System.Collections.Generic.List<Texture2D> ();
	}


	/// <summary>
	/// Shares the selected shot, a recipe or a texture depending on mode; a false result from SNS
	/// opens the not-found notice with Twitter text.
	/// </summary>
	public void TwitterButton(){
		if (NiwasakiMain.getNiwasakiMode () == Flag.niwasakiMode.Normal) {
			if (!SNS.Twitter_Button(albumdata[selecting_ImageNum])) {
				NotFoundObjScript.setTextTwitter ();
				NotFoundObjScript.openNotFoundObj();
			}
		} else {
			if(!SNS.Twitter_Button(texturedata[selecting_ImageNum])){
				NotFoundObjScript.setTextTwitter ();
				NotFoundObjScript.openNotFoundObj();
			}
		}
	}

	/// <summary>
	/// Same flow as TwitterButton, with Facebook text on failure.
	/// </summary>
	public void FaceBookButton(){
		if (NiwasakiMain.getNiwasakiMode () == Flag.niwasakiMode.Normal) {
			if(!SNS.FaceBook_Button(albumdata[selecting_ImageNum])){
				NotFoundObjScript.setTextFacebook ();
				NotFoundObjScript.openNotFoundObj();
			}
		} else {
			if(!SNS.FaceBook_Button(texturedata[selecting_ImageNum])){
				NotFoundObjScript.setTextFacebook ();
				NotFoundObjScript.openNotFoundObj();
			}
		}
	}
	public void InstagramButton(){

	}




	/// <summary>
	/// In Normal mode, the shot is removed both from Data, by its name, and from the session list.
	/// </summary>
	public void DeleteButton(){
		SoundControll.PlaySE (SoundControll.fName_submit,3f);
		if (NiwasakiMain.getNiwasakiMode () == Flag.niwasakiMode.Normal) {

			Data.DeleteAlbumData_byAlbumName (albumdata [selecting_ImageNum].AlbumName);
			albumdata.RemoveAt (selecting_ImageNum);
		} else {
			texturedata.RemoveAt (selecting_ImageNum);
			// The flags after the removed index move one place left and the last is cleared, so
			// each flag stays with its texture.
			for (int i = selecting_ImageNum; i < isSavedSS.Length - 1; i++) { isSavedSS [i] = isSavedSS [i + 1]; }
			isSavedSS [isSavedSS.Length - 1] = false;
		}


		if (getCountSS () > 0) {
			// The index is clamped after removal: with 3 shots and index 2, deleting leaves 2
			// shots and index 1.
			if (selecting_ImageNum >= getCountSS ()) {
				selecting_ImageNum = getCountSS () - 1;
			}
			setSS ();

		} else {
			// With nothing left, the menu closes silently and the save and unload steps of
			// SSCloseButton run.
			selecting_ImageNum = 0;
			NiwasakiMenu.CloseSSMenu_NoSound ();
			SSCloseButton ();

		}

	}


	/// <summary>
	/// If at least one shot was saved, the menu closes at once; otherwise a confirmation dialog
	/// opens first.
	/// </summary>
	public void pushCloseButton(){
		if (get_isSavedSS ()) {
			NiwasakiMenu.CloseSSMenu ();
			SSCloseButton ();
		} else {
			SoundControll.PlaySE (SoundControll.fName_submit,3f);
			OpenCloseDialog ();
		}
	}

	public void OpenCloseDialog(){
		CloseDialog.SetActive (true);
	}
	public void CloseCloseDialog(){
		CloseDialog.SetActive (false);
	}


	/// <summary>
	/// Confirming the dialog closes everything the same way as a direct close, with the confirm
	/// sound instead of the menu's own.
	/// </summary>
	public void CloseDialogButton_OK(){
		SoundControll.PlaySE (SoundControll.fName_submit,3f);
		CloseCloseDialog ();
		NiwasakiMenu.CloseSSMenu_NoSound ();
		SSCloseButton ();
	}
	public void CloseDialogButton_Cancel(){
		SoundControll.PlaySE (SoundControll.fName_cancel,3f);
		CloseCloseDialog ();
	}


	public void SaveButton(){
		StartCoroutine (SaveButton_cor ());

	}

	/// <summary>
	/// Writes the selected texture as a PNG only when the mode equals 1 and write permission is
	/// held. The first check may request permission; the second, three frames later, only reads it.
	/// If both fail, the failure dialog opens.
	/// </summary>
	private IEnumerator SaveButton_cor(){
		if (!run_SavePNG && NiwasakiMain.getNiwasakiMode () == 1 && GameControll.CheckPermission ("android.permission.WRITE_EXTERNAL_STORAGE")) {
			// ScreenShot Mode
			run_SavePNG = true;
			string dirPath = Application.persistentDataPath; 

			using (AndroidJavaClass clsPlugin = new AndroidJavaClass (Data.SAVESS_PLUGIN_CLASS_PATH)) {
				// 共有ストレージのpathを返してもらう
				dirPath = clsPlugin.CallStatic<string> ("getPictureDir");
			}

			// The name is a timestamp; on a clash, _2, _3 and so on is added. Each try reads the
			// time again, so the stem can change between tries.
			string path = dirPath + "/" + GameControll.getDateTime().ToString("yyyyMMddHHmmssff") + ".png";

			int i = 1;
			// An existing file is never overwritten.
			while (File.Exists (path)) {
				i++;
				path = dirPath + "/" + GameControll.getDateTime().ToString("yyyyMMddHHmmssff")  + "_" + i + ".png";
			}


			// Assumes the texture list holds the selected index, so this works only with captured
			// textures, not recipes.
			byte[] pngData = texturedata[selecting_ImageNum].EncodeToPNG();
			File.WriteAllBytes(path, pngData);
			using (AndroidJavaClass clsPlugin = new AndroidJavaClass (Data.SAVESS_PLUGIN_CLASS_PATH)) {
				// The plugin is told about the new file so it can register the path with the
				// device's media index.
				clsPlugin.CallStatic ("scanMedia", path);
			}
			SuccessSaveSS ();
			run_SavePNG = false;
		}else{

			// Gives three frames before rechecking permission without requesting it again.
			yield return new WaitForEndOfFrame ();
			yield return new WaitForEndOfFrame ();
			yield return new WaitForEndOfFrame ();
			if (!run_SavePNG && NiwasakiMain.getNiwasakiMode () == 1 && GameControll.CheckPermission_norequest("android.permission.WRITE_EXTERNAL_STORAGE")) {
				// ScreenShot Mode
				run_SavePNG = true;
				string dirPath = Application.persistentDataPath; 

				using (AndroidJavaClass clsPlugin = new AndroidJavaClass (Data.SAVESS_PLUGIN_CLASS_PATH)) {
					// 共有ストレージのpathを返してもらう
					dirPath = clsPlugin.CallStatic<string> ("getPictureDir");
				}

				string path = dirPath + "/" + GameControll.getDateTime().ToString("yyyyMMddHHmmssff") + ".png";

				int i = 1;
				while (File.Exists (path)) {
					i++;
					path = dirPath + "/" + GameControll.getDateTime().ToString("yyyyMMddHHmmssff")  + "_" + i + ".png";
				}


				byte[] pngData = texturedata[selecting_ImageNum].EncodeToPNG();
				File.WriteAllBytes(path, pngData);
				using (AndroidJavaClass clsPlugin = new AndroidJavaClass (Data.SAVESS_PLUGIN_CLASS_PATH)) {
					clsPlugin.CallStatic ("scanMedia", path);
				}
				SuccessSaveSS ();
				run_SavePNG = false;

			}else{

				NiwasakiMenuScript.OpenSaveSSDialog_failed ();
			}
		}
	}

	/// <summary>
	/// Only the carousel menu tracks saved state: the current index is flagged and frame 0, which
	/// shows the selected shot, gets the saved mark. The album menu only shows the dialog.
	/// </summary>
	public void SuccessSaveSS(){
		if (SSMenuObj.activeSelf) {
			isSavedSS[selecting_ImageNum] = true;
			Image_frame_Objs [0].set_is_Saved (true);
			NiwasakiMenu.OpenSaveSSDialog ();
		} else if (AlbumSSMenuObj.activeSelf) {
			NiwasakiMenu.OpenSaveSSDialog ();
		}
	}




}
