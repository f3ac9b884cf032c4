/*
 * Overlays weather and time-of-day effects on the scene. setEffect(DateTime, status) maps the
 * weather, and for good weather the hour, to an Effect. setEffect(Effect) loads the frames for
 * that effect. Update then flips frames every 0.3 s of scaled time. Layer A is the looping effect,
 * B is a thunder flash sequence, and A2 shows A's current frame only while B is on its flash
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class NiwasakiEffect : MonoBehaviour {

	[SerializeField] DebugScript DebugScript;
	[SerializeField] GameObject Effect_Obj_A;
	[SerializeField] GameObject Effect_Obj_A2;
	[SerializeField] GameObject Effect_Obj_B;

	List<Sprite> sprites_A;
	List<Sprite> sprites_B;
	float time;
	int spriteNum_A;
	int spriteNum_B;

	public enum Effect{
		NoEffect,shower_rain,rain,thunderstorm,snow,yuyake,night
	}
	public void setEffect(DateTime datetime, Weather.Status weatherstatus){

		// Outside Normal mode the effect stays NoEffect, which shows a blank overlay.
		Effect effect = Effect.NoEffect;
		Effect_Obj_A.transform.localPosition = Vector3.zero;
		Effect_Obj_A2.transform.localPosition = Vector3.zero;
		Effect_Obj_B.transform.localPosition = Vector3.zero;


		// The rain and thunderstorm layers are raised 220 units; snow stays at zero.
		float height = 220;
		if(NiwasakiMain.getNiwasakiMode() == Flag.niwasakiMode.Normal){ // Mainならば処理
			switch(weatherstatus){
			case Weather.Status.shower_rain:
				Effect_Obj_A.transform.localPosition = Vector3.up*height;
				effect = Effect.shower_rain;
				break;
			case Weather.Status.rain:
				Effect_Obj_A.transform.localPosition = Vector3.up*height;
				effect = Effect.rain;
				break;
			case Weather.Status.snow:
				effect = Effect.snow;
				break;
			case Weather.Status.thunderstorm:
				Effect_Obj_A.transform.localPosition = Vector3.up*height;
				Effect_Obj_A2.transform.localPosition = Vector3.up*height;
				effect = Effect.thunderstorm;
				break;
			default:
				if(Weather.check_isGoodWeather(weatherstatus)){ // Goodな天気なら処理
					int timenum = datetime.Hour;
					// Good weather from 17:00 to 18:59 gives the sunset tint. From 19:00 to 04:59
					// it gives the night tint.
					if( 17 <= timenum && timenum <19 ){
						effect = Effect.yuyake;
					}else if(19<=timenum || timenum <5){ // 夜に19時から4時59分まで
						effect = Effect.night;
					}else{
						effect = Effect.NoEffect;
					}
				}else{
					effect = Effect.NoEffect;
				}
				
				break;
			}
		}
		setEffect(effect);
	}

	public void setEffect(Effect effect){
		// The lists are rebuilt on each call. spriteNum_A and spriteNum_B are not reset, but the
		// modulo in Update brings them back into range.
		sprites_A = new List<Sprite>();
		sprites_B = new List<Sprite>();

		switch (effect){
		case Effect.shower_rain:
			sprites_A.Add(Data.getSprite_bypath("main_ef00"));
			sprites_A.Add(Data.getSprite_bypath("main_ef01"));
			break;
		case Effect.rain:
			sprites_A.Add(Data.getSprite_bypath("main_ef10"));
			sprites_A.Add(Data.getSprite_bypath("main_ef11"));
			break;
		case Effect.thunderstorm:
			sprites_A.Add(Data.getSprite_bypath("main_ef10"));
			sprites_A.Add(Data.getSprite_bypath("main_ef11"));

			// Five blank frames then one flash: with 0.3 s steps the flash lasts one step in every
			// six, about every 1.8 s.
			sprites_B.Add(Data.getSprite_bypath("blank"));
			sprites_B.Add(Data.getSprite_bypath("blank"));
			sprites_B.Add(Data.getSprite_bypath("blank"));
			sprites_B.Add(Data.getSprite_bypath("blank"));
			sprites_B.Add(Data.getSprite_bypath("blank"));
			sprites_B.Add(Data.getSprite_bypath("main_ef20"));
			break;
		case Effect.snow:
			sprites_A.Add(Data.getSprite_bypath("main_ef40"));
			sprites_A.Add(Data.getSprite_bypath("main_ef41"));
			break;
		case Effect.yuyake:
			sprites_A.Add(Data.getSprite_bypath("main_ef51"));
			break;
		case Effect.night:
			sprites_A.Add(Data.getSprite_bypath("main_ef50"));
			break;
		case Effect.NoEffect:
		default:
			sprites_A.Add(Data.getSprite_bypath("blank"));
			break;
		}

		if(sprites_A.Count>0){
			time = 0f;
			Effect_Obj_A.GetComponent<Image>().sprite = sprites_A[0];
			Effect_Obj_A.SetActive(true);
		}else{
			Effect_Obj_A.SetActive(false);
		}
		// A2 starts hidden and is shown only on the flash frame.
		Effect_Obj_A2.SetActive(false);

		if(sprites_B.Count>0){
			Effect_Obj_B.GetComponent<Image>().sprite = sprites_B[0];
			Effect_Obj_B.SetActive(true);
		}else{
			Effect_Obj_B.SetActive(false);
		}
	}

	void Update() {
		// Effects with a single frame stay static; only lists of two or more frames animate.
		if(sprites_A!=null && sprites_A.Count>=2){

			// The debug speed factor is always applied here, not only in debug mode.
			time += Mathf.Min(Time.deltaTime,Data.Min_deltaTime)*DebugScript.getAnimationSpeed();
			if(time > 0.3f){
				// Subtracting 0.3 instead of resetting to zero keeps the leftover time, so the
				// frame rate stays steady.
				time -= 0.3f;
				spriteNum_A = (spriteNum_A+1)%sprites_A.Count;
				Effect_Obj_A.GetComponent<Image>().sprite = sprites_A[spriteNum_A];
				if(sprites_B!=null && sprites_B.Count>=2){
					spriteNum_B = (spriteNum_B+1)%sprites_B.Count;
					Effect_Obj_B.GetComponent<Image>().sprite = sprites_B[spriteNum_B];

					// B's last frame is the flash; A2 copies A's current frame only then.
					if(spriteNum_B == (sprites_B.Count-1)){
						Effect_Obj_A2.GetComponent<Image>().sprite = sprites_A[spriteNum_A];
						Effect_Obj_A2.SetActive(true);
					}else{
						Effect_Obj_A2.SetActive(false);
					}
				}
			}
		}
	}
}
