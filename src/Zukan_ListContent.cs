/*
 * Fills one picture-book list cell from a ZukanData and, for unlocked characters, animates the
 * cell's sprite. setData chooses one of three layouts. If ZukanShowCnt has a count above zero for
 * the id and the genre is not 3, it shows an animated character with cached frames. If the count
 * is above zero and the genre is 3, it shows a still image fitted to WindowSize. Otherwise it
 * shows a "???" placeholder. Update then steps frames only while anime_on is set and the owning
 * Zukan's page scroll rect sits at its centre. push_thisListContent hands the stored id back to
 * that Zukan.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Zukan_ListContent : MonoBehaviour {

	[SerializeField]
	private Text	NameText;

	[SerializeField]
	private Image	CSprite;

	private string	this_ZukanId;

	[SerializeField]
	private Zukan	ZukanScript;

	// キャラアニメ
	private bool	anime_on;

	/// <summary>
	/// Animation clock: time accumulates scaled frame time, and chImageTime is the running end time
	/// of the frame now shown.
	/// </summary>
	private float	time;
	private AnimationData	animationdata;
	private float	chImageTime;
	private int		chImageNum;
	/// <summary>
	/// Sprite cache keyed by frame path; setData replaces it for each animated character.
	/// </summary>
	private Dictionary<string, Sprite> this_Sprites = new Dictionary<string, Sprite>();

	// 背景
	private	string[] BG_ImageFName = {"win_list01","win_list01","win_list01"};
	private string[] secret_ImageFName = {"nodata_icon","nodata_icon02","nodata_icon03"};

	// サイズ調整
	private float Chara_scale = 50f;
	private float Obj_scale = 100f;

	private Vector2 WindowSize = new Vector2(216f,240f);

	public void setData(ZukanData zukandata){
		gameObject.SetActive(true);
		this_ZukanId = zukandata.id;

		Image BGImage = GetComponent<Image>();
		// Genre 1 picks index 0; genre 0 or above 3 throws IndexOutOfRangeException.
		BGImage.sprite = Data.getSprite_bypath(BG_ImageFName[zukandata.genre-1]);

		if ( GameControll.gamedata.ZukanShowCnt != null &&
			GameControll.gamedata.ZukanShowCnt.ContainsKey( zukandata.id)
			&& GameControll.gamedata.ZukanShowCnt[zukandata.id] > 0)
		{
			// 表示

			// 図鑑登場人物
			if(zukandata.genre != 3)
			{
				NameText.text = zukandata.Name;

				time = 0f;
				animationdata = Data.getAnimationData_byid(zukandata.ZukanAnimationId);
				// Starting at -1 makes the first frame change in Update land on frame 0 and add
				// frame 0's duration.
				chImageNum = -1;
				chImageTime = 0f;

				this_Sprites = new Dictionary<string, Sprite>();

				// Above the version check, every distinct frame path is preloaded and animation is
				// enabled; otherwise only the first frame is loaded and the character stays still.
				if(Data.GetAndroidVersion() > 16){
					anime_on = true;
					for (int i = 0; i < animationdata.Animations.Length; i++) 
					{
						if(!this_Sprites.ContainsKey(animationdata.Animations[i][0])){
							this_Sprites.Add(animationdata.Animations[i][0],Data.getSprite_bypath(animationdata.Animations[i][0]));
						}
					}
				}else{
					anime_on = false;
					this_Sprites.Add(animationdata.Animations[0][0],Data.getSprite_bypath(animationdata.Animations[0][0]));
				}

				// キャラ
				setSprite(CSprite,animationdata.Animations[0][0]);
				CSprite.color = new Color(1f,1f,1f);

				// sizeDelta is the sprite bounds times 50, so a sprite 2 by 3 units becomes 100 by
				// 150.
				CSprite.GetComponent<RectTransform>().sizeDelta = new Vector2(CSprite.sprite.bounds.size.x, CSprite.sprite.bounds.size.y) * Chara_scale;

				// The offset reduces to movePos times Scale times 0.5; for movePos (10,20) and
				// Scale 2, the position is (10, 20-36 = -16).
				CSprite.transform.localPosition = new Vector3( 
					animationdata.movePos.x * animationdata.Scale * Chara_scale * 0.01f,
					animationdata.movePos.y * animationdata.Scale * Chara_scale * 0.01f - 36f,
					0f);
				CSprite.transform.localScale = new Vector3(animationdata.Scale,animationdata.Scale,1f);	
			}
			// 図鑑オブジェクト
			else
			{
				NameText.text = zukandata.Name;

				anime_on = false;

				// キャラ
				CSprite.sprite = Data.getSprite_bypath(zukandata.ImageFName);
				CSprite.color = new Color(1f,1f,1f);

				Vector2 size = new Vector2(CSprite.sprite.bounds.size.x, CSprite.sprite.bounds.size.y) * Obj_scale; 
				// Shrinks only when the object overflows the window, keeping the aspect ratio. For
				// 300x120 against 216x240, 300*240 > 120*216, so width limits it: (216, 86.4).
				if( size.x > WindowSize.x || size.y > WindowSize.y){
					if( size.x * WindowSize.y > size.y * WindowSize.x){
						size = new Vector2(WindowSize.x, WindowSize.x*size.y/size.x);
					}else{
						size = new Vector2(WindowSize.y*size.x/size.y, WindowSize.y);
					}
				}
				CSprite.GetComponent<RectTransform>().sizeDelta = size;

				CSprite.transform.localPosition = new Vector3( 
					0f,
					-36f,
					0f);
				CSprite.transform.localScale = new Vector3(1,1,1);	
			}
		}
		else
		{
			// 未開放
			anime_on = false;

			NameText.text = "???";

			CSprite.sprite = Data.getSprite_bypath(secret_ImageFName[zukandata.genre-1]);

			// Placeholder scaling is hard-coded to 100, the same value as Obj_scale.
			CSprite.GetComponent<RectTransform>().sizeDelta = new Vector2(CSprite.sprite.bounds.size.x, CSprite.sprite.bounds.size.y) * 100f;

			CSprite.transform.localPosition = new Vector3( 0f, -36f, 0f);
			CSprite.transform.localScale = new Vector3(1,1,1);
		}
	}

	public void Hide(){
		gameObject.SetActive(false);
	}

	public void push_thisListContent(){
		// Sends the id stored by the last setData; it stays null before any setData call.
		ZukanScript.set_ZukanID(this_ZukanId);
	}

	// キャラアニメ
	void Update () 
	{
		// アニメ再生
		if( anime_on && Mathf.Abs( ZukanScript.PagesParentScrollRect.horizontalNormalizedPosition - 0.5f ) < 0.001f)
		{
			// The clamp limits a long frame's jump. Only one frame advances per Update, so a large
			// lag catches up one frame at a time.
			time += Mathf.Min(Time.deltaTime, Data.Min_deltaTime) * ZukanScript.DebugScript.getAnimationSpeed();

			if(time > chImageTime && animationdata.AnimationType != ((int)AnimationData.animationTypes.非アニメ) )
			{
				chImageNum++;

				if( chImageNum < animationdata.Animations.Length )
				{
					if( chImageNum < 0 ){ 
						chImageNum = 0;
					}

					// Each entry is [path, duration], parsed with the invariant culture so "0.1"
					// reads the same in every locale. With durations 0.1 and 0.2, frame 0 shows
					// until time 0.1 and frame 1 until 0.3.
					chImageTime += float.Parse(animationdata.Animations[chImageNum][1], System.Globalization.CultureInfo.InvariantCulture);
					setSprite(CSprite,animationdata.Animations[chImageNum][0]);
				}
				else
				{
					if( animationdata.loop == ((int)AnimationData.animationLoop.折り返し))
					{
						// After the first full pass, this loop type cycles between the last two
						// frames: index Length-2, then Length-1, then back here.
						chImageNum = (animationdata.Animations.Length-2);
						chImageTime += float.Parse(animationdata.Animations[chImageNum][1], System.Globalization.CultureInfo.InvariantCulture);
						setSprite(CSprite,animationdata.Animations[chImageNum][0]);
					}
					else
					{
						chImageNum = 0;
						chImageTime += float.Parse(animationdata.Animations[chImageNum][1], System.Globalization.CultureInfo.InvariantCulture);
						setSprite(CSprite,animationdata.Animations[chImageNum][0]);
					}
				}
			}
		}
	}


	/// <summary>
	/// Looks the frame up in this_Sprites, loading and caching it when absent. It then sizes the
	/// image's RectTransform to the cached sprite's bounds times Chara_scale.
	/// </summary>
	private void setSprite(Image img,string name){

		if (this_Sprites.ContainsKey (name)) {
			img.sprite = this_Sprites [name];
		} else {
			this_Sprites.Add(name, Data.getSprite_bypath(name));
		}

		// 大きさ調整
		Vector2 size = this_Sprites[name].bounds.size * Chara_scale; 
		RectTransform rect = img.gameObject.GetComponent<RectTransform>();
		if( rect != null ){
			rect.sizeDelta = size;
		}
	}

}
