/*
 * Picks and shows the backdrop for a date and a weather status. In Normal mode, the mountain and
 * main background come from a weighted choice between the month's first two entries, and the sky
 * from the hour's weighted list for good or bad weather; the sky's sprite name is returned. Every
 * other mode gets blank sprites and returns "blank". Each setter assigns its sprite and switches
 * visibility by mode.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using LitJson;

public class NiwasakiBG : MonoBehaviour {

	[SerializeField] GameObject BG_Obj;
	[SerializeField] GameObject BG_Real_Obj;
	[SerializeField] GameObject BG_Engawa_Obj;
	[SerializeField] GameObject Sora_Obj;
	[SerializeField] GameObject Yama_Obj;

	public string setBG_bydatetime(DateTime datetime , Weather.Status weatherstatus){

		if(NiwasakiMain.getNiwasakiMode() == Flag.niwasakiMode.Normal){ // Mainならば処理

			int month = datetime.Month;
			BGSettingData_BGYama[] BGSettingDatas = Data.get_BGSettingData_BGYama_All();
			BGYama_Data[] BGYamaData = null;
			foreach(BGSettingData_BGYama tmp in BGSettingDatas){
				if(tmp.Month==month){
					BGYamaData = tmp.BGData;
					break;
				}
			}

			int p = 0;
			string fName_mainBG = "main_bg01";
			string fName_yama = "main_yama02";
			int pnot = 0;
			string fName_mainBGnot = string.Empty;
			string fName_yamanot = string.Empty;
			// The month's first entry has weight p, and its second entry is the alternative with
			// weight pnot. For example, p = 3 and pnot = 1 pick the first entry when Range(0,4) is
			// below 3, which is 75% of the time.
			if(BGYamaData!=null && BGYamaData.Length>0){
				p = BGYamaData[0].p;
				fName_mainBG = BGYamaData[0].fName_mainBG;
				fName_yama = BGYamaData[0].fName_yama;

				if(BGYamaData.Length>1){
					pnot = BGYamaData[1].p;
					fName_mainBGnot = BGYamaData[1].fName_mainBG;
					fName_yamanot = BGYamaData[1].fName_yama;
				}
			}

			// With both weights zero the first choice is used: the month's first entry, or the
			// default names when the month has none.
			if(p+pnot==0 || UnityEngine.Random.Range(0,p+pnot) < p){
				setYama_byfname(fName_yama);
				setBG_byfname(fName_mainBG);
			}else{
				setYama_byfname(fName_yamanot);
				setBG_byfname(fName_mainBGnot);
			}

			string sora_fname = "main_sora06";
			// Each key of the hour's dictionary is a sky sprite name, and its value is a weight.
			int target_hour = datetime.Hour%24;

			Dictionary<string,int> SoraData = null;

			if(Weather.check_isGoodWeather(weatherstatus)){ // Goodな天気なら処理
				SoraData = Data.get_BGNameList_GoodWeather_byHour(target_hour);
			}else{
				SoraData = Data.get_BGNameList_BadWeather_byHour(target_hour);
			}

			if(SoraData.Count>0){

				int p_sum = 0;
				foreach(string key in SoraData.Keys){
					p_sum += SoraData[key];
				}

				if(p_sum>0){
					// The draw is walked through the weights. With a = 2 and b = 1, a draw of 0 or
					// 1 picks a; a draw of 2 reaches 0 after a and −1 after b, so it picks b. When
					// there are no entries or the weights sum to zero, main_sora06 is used.
					p = UnityEngine.Random.Range(0,p_sum);
					foreach(string key in SoraData.Keys){
						p -= SoraData[key];
						if(p < 0){
							sora_fname = key;
							break;
						}
					}
				}
			}

			setSora_byfname(sora_fname);

			return sora_fname;


		}else{ // Mainでないならば真っ白
			setBG_byfname("blank");
			setYama_byfname("blank");
			setSora_byfname("blank");
			return "blank";
		}
	}

	/// <summary>
	/// Outside Normal mode the painted background is hidden and the real background and veranda
	/// layer are shown instead.
	/// </summary>
	void setBG_byfname(string fname){
		Sprite sprite = Data.getSprite_bypath(fname); 
		BG_Obj.GetComponent<Image>().sprite = sprite;
		if(NiwasakiMain.getNiwasakiMode() == Flag.niwasakiMode.Normal){ // Mainならば処理
			BG_Obj.SetActive(true);
			BG_Real_Obj.SetActive(false);
			BG_Engawa_Obj.SetActive(false);
		}else{
			BG_Obj.SetActive(false);
			BG_Real_Obj.SetActive(true);
			BG_Engawa_Obj.SetActive(true);
		}
	}
	void setSora_byfname(string fname){
		Sprite sprite = Data.getSprite_bypath(fname); 
		Sora_Obj.GetComponent<Image>().sprite = sprite;
		if(NiwasakiMain.getNiwasakiMode() == Flag.niwasakiMode.Normal){ // Mainならば処理
			Sora_Obj.SetActive(true);
		}else{
			Sora_Obj.SetActive(false);
		}
	}
	void setYama_byfname(string fname){
		Sprite sprite = Data.getSprite_bypath(fname); 
		Yama_Obj.GetComponent<Image>().sprite = sprite;
		if(NiwasakiMain.getNiwasakiMode() == Flag.niwasakiMode.Normal){ // Mainならば処理
			Yama_Obj.SetActive(true);
		}else{
			Yama_Obj.SetActive(false);
		}
	}
}
