/*
 * Animates the niwasaki scene: the two doors and up to Objs.Length characters. Update runs an idle
 * timer that shakes the closed doors, while OpenDoor, StartCharacterAnimation and CloseDoor are
 * coroutines the caller runs in turn. setDefault must run first, because it sizes chDelay and
 * places the objects whose positions characterAnimation records as starting points.
 * StartCharacterAnimation sets isAnimation and starts characterAnimation, which steps every
 * character's frames from the shared clock `time` until CloseDoor clears isAnimation. The pause
 * flag freezes door and character motion, and get_animationSpeed scales every step.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class NiwasakiAnimation : MonoBehaviour {

	[SerializeField] DebugScript DebugScript;
	[SerializeField] NiwasakiMain NiwasakiMain;

	[SerializeField] GameObject DoorRight;
	[SerializeField] GameObject DoorLeft;

	/// <summary>
	/// Door speed multiplier. OpenDoor uses 1 and then starts its second phase at 3, growing 1% per
	/// unpaused frame; CloseDoor uses 4.
	/// </summary>
	float speed_k = 0;


//==扉==
	private float speed = 60;

	/// <summary>
	/// Blocks overlapping shake coroutines; both the idle timer and ShakeDoor check it.
	/// </summary>
	private bool isShakeDoor = false;
	/// <summary>
	/// Seconds of idle time left before an automatic shake.
	/// </summary>
	private float shake_wt = 5;

	/// <summary>
	/// Shared animation clock in seconds. StartCharacterAnimation resets it and waits on it, but
	/// only characterAnimation advances it, so the wait ends on the same paused and scaled time as
	/// the frames.
	/// </summary>
	private float time = 0;
	/// <summary>
	/// True from StartCharacterAnimation until CloseDoor finishes; characterAnimation keeps playing
	/// while it is set.
	/// </summary>
	private bool isAnimation = false;

	public void DemoNext(){
		if(Data.isDebug){
			DebugScript.DemoNumPlus();
		}
	}

	void Update(){
		ShakeDoor_Update();
	}

	void StartNiwasaki(){
		// Only slots that have both an object and non-null data are shown; the rest are hidden.
		int animationLength = Mathf.Min(animationDatas.Length,Objs.Length);
		for(int i = 0; i < Objs.Length; i++){
			if(i<animationLength && animationDatas[i]!=null){
				Objs[i].SetActive(true);
				// Animations rows are {sprite name, duration string}; row 0 is the first frame.
				setSprite(Objs[i].GetComponent<Image>() , animationDatas[i].Animations[0][0]);
			}else{
				Objs[i].SetActive(false);
			}
		}
	}


	/// <summary>
	/// The result multiplies every per-frame step. For example, with a debug factor of 2 it is 1.1
	/// × 2 = 2.2.
	/// </summary>
	private float get_animationSpeed(){
		if(Data.isDebug){
			return animationSpeed*DebugScript.getAnimationSpeed();
		}else{
			return animationSpeed;
		}
	}


	/// <summary>
	/// Counts down only while the scene is showing but not running and no shake is in progress. In
	/// any other state, including during a shake, the timer is held at 5 s. When a shake ends it
	/// sets a random 5 to 10 s, which then starts counting down.
	/// </summary>
	void ShakeDoor_Update(){
		if( !isShakeDoor && !NiwasakiMain.isNiwasakiRun() && NiwasakiMain.isNiwasaki() ){
			if(shake_wt<0){
				StartCoroutine(ShakeDoor_cor());
			}else{
				shake_wt -= Time.deltaTime;
			}
		}else{
			shake_wt = 5;
		}
	}


	/// <summary>
	/// Manual trigger. Unlike the idle timer, it does not require isNiwasaki.
	/// </summary>
	public void ShakeDoor(){
		if( !isShakeDoor && !NiwasakiMain.isNiwasakiRun() ){
			StartCoroutine(ShakeDoor_cor());
		}
	}

	/// <summary>
	/// Four steps 0.08 s apart, each placing both doors at a random offset. In steps 0 and 1
	/// (frame*2 &lt; 4) the offsets are halved to within ±2; in steps 2 and 3 they range up to ±4.
	/// The shake stops early if the scene starts running, and in either case the doors end back at
	/// zero.
	/// </summary>
	public IEnumerator ShakeDoor_cor(){
		isShakeDoor = true;
		float time = 0;
		float time_frame = 0.08f;
		int frame = 0;
		int max_frame = 4;
		float max = 4;
		SoundControll.PlaySE(SoundControll.fName_katakata,3);
		while(frame<max_frame && !NiwasakiMain.isNiwasakiRun()){
			time += Time.deltaTime;
			if(time >= time_frame){
				time = 0;

				if(frame*2<max_frame){
					DoorRight.transform.localPosition = new Vector3(UnityEngine.Random.Range(-max,max),UnityEngine.Random.Range(-max,max))/2;
					DoorLeft.transform.localPosition = new Vector3(UnityEngine.Random.Range(-max,max),UnityEngine.Random.Range(-max,max))/2;
				}else{
					DoorRight.transform.localPosition = new Vector3(UnityEngine.Random.Range(-max,max),UnityEngine.Random.Range(-max,max));
					DoorLeft.transform.localPosition = new Vector3(UnityEngine.Random.Range(-max,max),UnityEngine.Random.Range(-max,max));
				}

				frame++;
			}
			yield return new WaitForEndOfFrame();
		}

		DoorRight.transform.localPosition = Vector3.zero;
		DoorLeft.transform.localPosition = Vector3.zero;

		// The next automatic shake comes 5 to 10 s later.
		shake_wt = UnityEngine.Random.Range(5f,10f);
		isShakeDoor = false;
	}


	public IEnumerator OpenDoor(){
		speed_k = 1;
		// The draw 0–99 picks the sound: 0–79 plays the normal open sound (80%), 80–89 the first
		// alternative, and 90–99 the second.
		int rand = UnityEngine.Random.Range(0,100);
		if(rand<80){
			SoundControll.PlaySE(SoundControll.fName_opDoor,3);
		}else if(rand<90){
			SoundControll.PlaySE(SoundControll.fName_moriage1,3);
		}else{
			SoundControll.PlaySE(SoundControll.fName_moriage2,3);
		}
		// Phase 1 is a slow crack open to x = 60. At speed 60 × 1.1 this takes about 0.9 s.
		while(DoorRight.transform.localPosition.x< 60){
			if(!pause){
				// deltaTime is clamped by Data.Min_deltaTime so a long frame cannot make the door
				// jump far.
				DoorRight.transform.localPosition += Vector3.right*speed*Mathf.Min(Time.deltaTime,Data.Min_deltaTime)*get_animationSpeed();
				// The left door mirrors the right door by negation, so the two always open
				// symmetrically.
				DoorLeft.transform.localPosition = -DoorRight.transform.localPosition;
			}
			yield return null;
		}

		yield return new WaitForSeconds(1);
		speed_k = 3;
		// The open sound is repeated only if the first draw chose it.
		if(rand<80){
			SoundControll.PlaySE(SoundControll.fName_opDoor,3);
		}
		while(DoorRight.transform.localPosition.x< 500){
			if(!pause){
				DoorRight.transform.localPosition += Vector3.right*speed*Mathf.Min(Time.deltaTime,Data.Min_deltaTime)*speed_k*get_animationSpeed();
				DoorLeft.transform.localPosition = -DoorRight.transform.localPosition;
				// The speed compounds 1% per frame. After 100 frames speed_k is about 3 × 2.7 ≈
				// 8.1, so the doors accelerate toward x = 500.
				speed_k *= 1.01f;
			}
			yield return null;
		}
	}

	public IEnumerator CloseDoor(){
		speed_k = 4;
		SoundControll.PlaySE(SoundControll.fName_clDoor1,3);
		// An overshoot past 0 snaps the door to zero and plays the closing thud once; reaching
		// zero also ends the loop.
		while(DoorRight.transform.localPosition.x> 0){
			if(!pause){
				DoorRight.transform.localPosition -= Vector3.right*speed*Mathf.Min(Time.deltaTime,Data.Min_deltaTime)*speed_k*get_animationSpeed();
				if(DoorRight.transform.localPosition.x< 0){
					DoorRight.transform.localPosition = Vector3.zero;
					SoundControll.PlaySE(SoundControll.fName_clDoor2,3);
				}
				DoorLeft.transform.localPosition = -DoorRight.transform.localPosition;
			}
			yield return null;
		}
		// Clearing this ends characterAnimation's loop, which then destroys its sounds.
		isAnimation = false;
	}


//==キャラ==
	[SerializeField] GameObject[] Objs;
	[SerializeField] Text[] TipsText;
	/// <summary>
	/// characterAnimation replaces entries when it meets a jump frame, so these change during
	/// playback.
	/// </summary>
	public AnimationData[] animationDatas;

	/// <summary>
	/// Per-character start delay in seconds. It is sized to the shown slot count by setDefault.
	/// </summary>
	private float[] chDelay;
	private bool isDoorOpen = false;
	private bool pause = false;
	[SerializeField] WebCameraController WebCameraControllerScript;

	private float animationSpeed = 1.1f;

	/// <summary>
	/// For each shown slot, the position is default_pos[i] (or the origin) plus the data's movePos.
	/// For example, (10,0) plus (5,-20) gives (15,-20). The scale is default_scale[i] × Scale, but
	/// it falls back to plain 1 without applying Scale. ReverseImage mirrors the object by a 180° Y
	/// rotation. Tip texts are cleared for every slot, so TipsText must be at least as long as
	/// Objs.
	/// </summary>
	public void setDefault(Vector2[] default_pos = null, float[] default_scale = null, float[] setchDelay = null){
		int animationLength = Mathf.Min(animationDatas.Length,Objs.Length);
		chDelay = new float[animationLength];
		for(int i = 0; i < Objs.Length; i++){
			if(i<animationLength && animationDatas[i]!=null){
				Objs[i].SetActive(true);
				if(default_pos!=null && i<default_pos.Length){
					Objs[i].transform.localPosition = default_pos[i];
				}else{
					Objs[i].transform.localPosition = Vector3.zero;
				}
				Objs[i].transform.localPosition += new Vector3(animationDatas[i].movePos.x , animationDatas[i].movePos.y , 0);
				if(default_scale!=null && i<default_scale.Length){
					Objs[i].transform.localScale = new Vector3(default_scale[i]*animationDatas[i].Scale , default_scale[i]*animationDatas[i].Scale , 1);
				}else{
					Objs[i].transform.localScale = new Vector3(1 , 1 , 1);
				}

				if(setchDelay!=null && i<setchDelay.Length){
					chDelay[i] = setchDelay[i];
				}else{
					chDelay[i] = 0;
				}

				if(animationDatas[i].ReverseImage){
					Objs[i].transform.localRotation = Quaternion.Euler(0,180,0);
				}else{
					Objs[i].transform.localRotation = Quaternion.Euler(0,0,0);
				}

				setSprite(Objs[i].GetComponent<Image>() , animationDatas[i].Animations[0][0]);
			}else{
				Objs[i].SetActive(false);
			}
			TipsText[i].gameObject.SetActive(false);
			TipsText[i].text = string.Empty;
		}
	}

	/// <summary>
	/// For each finger id, the farthest horizontal distance from the screen's center line seen so
	/// far.
	/// </summary>
	private Dictionary<int,float> Touches_magnitude_fromCenter = new Dictionary<int, float>();
	/// <summary>
	/// Ignored while an animation is already running. It returns once the clock reaches
	/// Animation_time or a skip is detected, but it leaves isAnimation set, so the characters keep
	/// moving until CloseDoor runs.
	/// </summary>
	public IEnumerator StartCharacterAnimation(float Animation_time , bool enable_skip = true){
		if(!isAnimation){
			isAnimation = true;
			time = 0;
		
			isDoorOpen = true;
			StartCoroutine(characterAnimation());

			while(time<Animation_time){
				yield return new WaitForEndOfFrame();
				if(check_pinchin()&& enable_skip){
					break;
				}
			}

			isDoorOpen = false;
			Touches_magnitude_fromCenter = new Dictionary<int, float>();
		}
	}

	/// <summary>
	/// Detects a pinch toward the center. Each finger's drop from its own farthest distance is
	/// summed fresh on every call and multiplied by 4. For example, on a 1080-wide screen, two
	/// fingers each 140 px inside their maxima give 280 × 4 = 1120 &gt; 1080, which counts as a
	/// skip. A finger's first frame only records it.
	/// </summary>
	public bool check_pinchin(){
		if(Input.touchCount>0){
			
			
			Touch[] touches = Input.touches;
			float ret = 0;

			foreach(Touch touch in touches){
				if(Touches_magnitude_fromCenter.ContainsKey(touch.fingerId)){
					
					float pos = Mathf.Abs(touch.position.x - Screen.width*0.5f);
					if(pos < Touches_magnitude_fromCenter[touch.fingerId]){
						ret += Touches_magnitude_fromCenter[touch.fingerId] - pos;
					}else{
						Touches_magnitude_fromCenter[touch.fingerId] = pos;
					}
				}else{
					Touches_magnitude_fromCenter.Add(touch.fingerId , Mathf.Abs(touch.position.x - Screen.width*0.5f));
				}
			}
			ret *= 4;
			if(ret>Screen.width){
				return true;
			}
		}else{
			// With no touches the record is cleared, so the next gesture measures from new maxima.
			Touches_magnitude_fromCenter = new Dictionary<int, float>();
		}

		// Escape counts as a skip whether or not there are touches.
		if( Input.GetKey(KeyCode.Escape) ){
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Keeps per-character state in parallel arrays: frame index, the clock time of the next frame
	/// change, direction, and sound timing. Each unpaused frame advances `time` by scaled
	/// deltaTime. Each character then changes frame when the clock passes its change time, applies
	/// type-based movement once its delay is over, and fires its sound once.
	/// </summary>
	IEnumerator characterAnimation(){
		int DataLength = Mathf.Min(animationDatas.Length,Objs.Length);
		if(DataLength>0){
			
			int[] chImage_num = new int[DataLength];
			float[] chImage_time = new float[DataLength];
			int[] chAnimationType = new int[DataLength];
			Vector3[] chDefaultPos = new Vector3[DataLength];
			Vector3[] chDefaultScale = new Vector3[DataLength];
			Image[] Objs_image = new Image[DataLength];

			bool[] se_played = new bool[DataLength];
			float[] se_time = new float[DataLength];
			bool[] Reverse = new bool[DataLength];
			bool[] ReverseImage = new bool[DataLength];

			//初期化
			for(int i = 0; i < DataLength; i++){
				if(animationDatas[i]!=null){
					chImage_num[i] = 0;
					// The first change is due after frame 0's duration plus the character's delay.
					chImage_time[i] = float.Parse(animationDatas[i].Animations[0][1], System.Globalization.CultureInfo.InvariantCulture) + chDelay[i];
					chAnimationType[i] = animationDatas[i].AnimationType;
					// Starting positions and scales are taken after setDefault; type 5 scales
					// relative to them.
					chDefaultPos[i] = Objs[i].transform.localPosition;
					chDefaultScale[i] = Objs[i].transform.localScale;
					Objs_image[i] = Objs[i].GetComponent<Image>();
					se_played[i] = false;
					se_time[i] = animationDatas[i].SE_time + chDelay[i];
					if(animationDatas[i].ReverseImage){
						ReverseImage[i] = true;
					}else{
						ReverseImage[i] = false;
					}
				}
			}

			// Sound objects collected here are destroyed when playback ends.
			List<GameObject> AS_List = new List<GameObject>();

			//再生開始
			while(isAnimation){


				if(!pause){
					time += Mathf.Min(Time.deltaTime,Data.Min_deltaTime)*get_animationSpeed();


					for(int i = 0; i < DataLength; i++){
						if(animationDatas[i]!=null){

							bool isImageChanged = false;

							// Type 0 never changes frames. The while-loop is not used, so a
							// character advances at most one frame per rendered frame.
							if( time > chImage_time[i] && animationDatas[i].AnimationType!=0){



								//画像のコマ数管理

								if(Reverse[i]){
									chImage_num[i]--;
								}else{
									chImage_num[i]++;
								}

								string spriteName = string.Empty;
								if(0<= chImage_num[i] && chImage_num[i] < animationDatas[i].Animations.Length){
									//コマ情報の中でAnimationDataのロード
									if(animationDatas[i].Animations[chImage_num[i]][0] == Data.COMMAND_JUMP){
										Objs[i].transform.localPosition -= new Vector3(animationDatas[i].movePos.x , animationDatas[i].movePos.y , 0);

										animationDatas[i] = Data.getAnimationData_byid( animationDatas[i].Animations[chImage_num[i]][1]);
										Objs[i].transform.localPosition += new Vector3(animationDatas[i].movePos.x , animationDatas[i].movePos.y , 0);

										chImage_num[i] = 0;
										chAnimationType[i] = animationDatas[i].AnimationType;
										se_played[i] = false;
										se_time[i] = chImage_time[i] + animationDatas[i].SE_time;
									}
									//加算内容
									spriteName = animationDatas[i].Animations[chImage_num[i]][0];
									chImage_time[i] += float.Parse(animationDatas[i].Animations[chImage_num[i]][1], System.Globalization.CultureInfo.InvariantCulture);
									setSprite(Objs_image[i] , spriteName);
									isImageChanged = true;
								}else if(animationDatas[i].Animations.Length>1){
									//ループ内容
									switch(animationDatas[i].loop){
									case 1:{
										chImage_num[i] = 0;
										spriteName = animationDatas[i].Animations[chImage_num[i]][0];
										chImage_time[i] += float.Parse(animationDatas[i].Animations[chImage_num[i]][1], System.Globalization.CultureInfo.InvariantCulture);
										setSprite(Objs_image[i] , spriteName);
										isImageChanged = true;
										break;
									}
									case 2:{
										chImage_num[i] = animationDatas[i].Animations.Length-2;
										spriteName = animationDatas[i].Animations[chImage_num[i]][0];
										chImage_time[i] += float.Parse(animationDatas[i].Animations[chImage_num[i]][1], System.Globalization.CultureInfo.InvariantCulture);
										setSprite(Objs_image[i] , spriteName);
										isImageChanged = true;
										break;
									}
									case 3:{
										Reverse[i] = !Reverse[i];
										if(Reverse[i]){
											chImage_num[i] = animationDatas[i].Animations.Length-2;
										}else{
											chImage_num[i] = 1;
										}
										spriteName = animationDatas[i].Animations[chImage_num[i]][0];
										chImage_time[i] += float.Parse(animationDatas[i].Animations[chImage_num[i]][1], System.Globalization.CultureInfo.InvariantCulture);
										setSprite(Objs_image[i] , spriteName);
										isImageChanged = true;
										break;
									}
									default:{
										spriteName = string.Empty;
										// With no matching loop mode, or with a single frame, the
										// sprite stays and the next check is pushed 100 s later.
										chImage_time[i] += 100;
										
									break;}
									}
								}else{
									spriteName = string.Empty;
									chImage_time[i] += 100;
								}
								// A type 7 character warps when it shows the warp sprite. It moves
								// to a random x in −200..200 and y in −250..50, and faces by side:
								// left of center it keeps its default orientation, right of center
								// it is mirrored.
								if(animationDatas[i].AnimationType==7 && spriteName.Equals(Data.WarpSpriteName)){
									float WarpPos_X = UnityEngine.Random.Range(-200f,200f);
									float WarpPos_Y = UnityEngine.Random.Range(-250f,50f);
									Objs[i].transform.localPosition = new Vector3(WarpPos_X , WarpPos_Y,0);
									if(WarpPos_X < 0){
										if(ReverseImage[i]){
											Objs[i].transform.localRotation = Quaternion.Euler(0,180,0);
										}else{
											Objs[i].transform.localRotation = Quaternion.Euler(0,0,0);
										}
									}else{
										if(ReverseImage[i]){
											Objs[i].transform.localRotation = Quaternion.Euler(0,0,0);
										}else{
											Objs[i].transform.localRotation = Quaternion.Euler(0,180,0);
										}
									}
								}
							}

							// Movement waits until the delay has passed, even though frames may
							// already be changing.
							if(chDelay[i] < time){ //遅延を超えると

								//アニメーションタイプによる移動の実行
								switch(animationDatas[i].AnimationType){
								case 1:{
									break;
								}
								case 2:{
									float MoveSpeed = 300;
									// Types 2 and 3 walk left at 300 and 150 units/s; type 1 does
									// not move.
									Objs[i].transform.localPosition += Vector3.left*MoveSpeed*Mathf.Min(Time.deltaTime,Data.Min_deltaTime)*get_animationSpeed();
									break;
								}										
								case 3:{
									float MoveSpeed = 150;
									Objs[i].transform.localPosition += Vector3.left*MoveSpeed*Mathf.Min(Time.deltaTime,Data.Min_deltaTime)*get_animationSpeed();
									break;
								}
								case 4:{
									float MoveSpeed = 350;
									// Type 4 rises only while it shows frame index 2.
									if(chImage_num[i] == 2){
										Objs[i].transform.localPosition += Vector3.up*MoveSpeed*Mathf.Min(Time.deltaTime,Data.Min_deltaTime)*get_animationSpeed();	
									}
									break;
								}
								case 5:{
									// On each frame change the character steps 20 units down-left,
									// stopping once y would fall below −150. Its scale grows with
									// the drop: 60 units below the start gives × (1 + 60/450) ≈
									// 1.13.
									if(isImageChanged){
										float MoveSpeed = 20;
										Vector3 tmp = Objs[i].transform.localPosition + (new Vector3(-1,-1,0)*MoveSpeed);
										if(tmp.y>=-150){
											Objs[i].transform.localPosition = tmp;
											Objs[i].transform.localScale = chDefaultScale[i]*(1+((chDefaultPos[i].y-tmp.y)/450));
										}
									}
									break;
								}										
								case 8:{
									if(isImageChanged){
										// The tip bubble is shown only on frame index 2 and is
										// filled with a newly chosen tip each time.
										if(chImage_num[i]==2){
											TipsText[i].gameObject.SetActive(true);
											TipsText[i].text = getTips_retBooskatxt();
										}else{
											TipsText[i].gameObject.SetActive(false);
											TipsText[i].text = string.Empty;
										}
									}
									break;
								}	
								case 9:{
									// Types 9 and 10 only raise flags on NiwasakiMain.
									if(!NiwasakiMain.openReward){
										NiwasakiMain.openReward = true;
									}
									break;
								}	
								case 10:{
									if(!NiwasakiMain.openStamp){
										NiwasakiMain.openStamp = true;
									}
									break;
								}
								}
							
							}

							//効果音再生
							if(!se_played[i] && time > se_time[i]){
								se_played[i] = true;
								GameObject AS_obj = SoundControll.PlaySE(animationDatas[i].SE_name,3);
								if(AS_obj!=null){
									AS_List.Add(AS_obj);
								}
							}
						}
					}
				}
				yield return new WaitForEndOfFrame();
			}
			foreach(GameObject AS_obj in AS_List){
				if(AS_obj!=null){
					Destroy(AS_obj);
				}
			}


			// Unused assets are unloaded after one more frame, once the destroyed objects are
			// gone.
			yield return new WaitForEndOfFrame();
			Resources.UnloadUnusedAssets();
		}
	}



	/// <summary>
	/// The RectTransform is sized to the sprite's bounds × 100. For example, a sprite 2.56 units
	/// wide becomes 256 wide.
	/// </summary>
	void setSprite(Image img , string spriteName){
		Sprite sprite = Data.getSprite_bypath(spriteName);
		img.sprite = sprite;
		Vector2 size = sprite.bounds.size*100;
		RectTransform r_rect = img.gameObject.GetComponent<RectTransform>();
		if(r_rect!=null){
			r_rect.sizeDelta = size;
		}
	}

	/// <summary>
	/// The tutorial always shows tip "ht001". Otherwise a random tip is chosen from those not yet
	/// marked seen, or from all tips once every tip has been seen. The chosen tip is marked seen
	/// and saved. Literal "\n" sequences in the text become line breaks.
	/// </summary>
	string getTips_retBooskatxt(){

		TipsData tmp = null;
		if(NiwasakiMain.isNiwasakiTutorial()){
			tmp = Data.getTipsData_byId("ht001");
		}
		if(tmp==null){

			TipsData[] data = Data.getTipsData_All();

			List<TipsData> unseen_data = new List<TipsData>();
			foreach(TipsData d in data){
				if(GameControll.gamedata.IsgetTips.ContainsKey(d.id)){
					if(GameControll.gamedata.IsgetTips[d.id]==false){
						unseen_data.Add(d);
					}
				}else{
					unseen_data.Add(d);
				}
			}
			if(unseen_data.Count>0){
				tmp = unseen_data[UnityEngine.Random.Range(0,unseen_data.Count)];
			}else{
				tmp = data[UnityEngine.Random.Range(0,data.Length)];
			}
		}

		if(GameControll.gamedata.IsgetTips.ContainsKey(tmp.id)){
			GameControll.gamedata.IsgetTips[tmp.id] = true;
		}else{
			GameControll.gamedata.IsgetTips.Add(tmp.id , true);
		}
		Data.Save();

		return tmp.booskatxt.Replace("\\n","\n");
	}

	/// <summary>
	/// Only the AR mode (mode 1) has a live camera to stop and restart.
	/// </summary>
	public void AnimationPause(){
		pause = true;
		if(NiwasakiMain.getNiwasakiMode() == 1){ // Arならカメラストップ
			WebCameraControllerScript.WebCamPause();
		}
	}

	public void AnimationUnPause(){
		pause = false;
		if(NiwasakiMain.getNiwasakiMode() == 1){ // Arならカメラスタート
			WebCameraControllerScript.WebCamPlay();
		}
	}
}
