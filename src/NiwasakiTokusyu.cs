/*
 * Shows sky and garden pictures as two UI images, each found by name, sized from its sprite and
 * moved to a given position. setDefault puts the "blank" sprite on both images. setSoraObj and
 * setNiwaObj return false and change nothing when the sprite found is named "blank", and true once
 * the image is set. setKakuteiObj does the same work for the garden image, but only for names
 * listed in Data.ImageName_ObjTokusyu.
 */
using UnityEngine;
using UnityEngine.UI;

public class NiwasakiTokusyu : MonoBehaviour {

	//========== SerializeField ==========
	[SerializeField]private GameObject SoraObj;
	[SerializeField]private GameObject NiwaObj;

    //========== func. ==========

	//デフォルト
	public void setDefault(){
		Sprite tmpSprite=Data.getSprite_bypath("blank");
		SoraObj.GetComponent<Image>().sprite=tmpSprite;
		NiwaObj.GetComponent<Image>().sprite=tmpSprite;
	}

	//ブースカ化したときの空の設定
	public bool setSoraObj(OpenListTokusyuData tokusyudata){
		Sprite tmp_sprite=Data.getSprite_bypath(tokusyudata.SoraObjName);
		// The z of the new position is 0, because only x and y come from the data.
		Vector3 tmp_pos=new Vector3(tokusyudata.SoraObjPos.x, tokusyudata.SoraObjPos.y);
		if(tmp_sprite.name.Equals("blank")){
			return false;
		}
		SoraObj.GetComponent<Image>().sprite=tmp_sprite;
		// The size is the sprite's bounds times 100; for example, bounds of 2.56 by 1.28 give a
		// rect of 256 by 128, and z is dropped.
		SoraObj.GetComponent<RectTransform>().sizeDelta=tmp_sprite.bounds.size*100;
		SoraObj.transform.localPosition=tmp_pos;
		return true;
	}
	//ブースカ化したときの庭の設定
	public bool setNiwaObj(OpenListTokusyuData tokusyudata){
		Sprite tmp_sprite=Data.getSprite_bypath(tokusyudata.NiwaObjName);
		Vector3 tmp_pos=new Vector3(tokusyudata.NiwaObjPos.x, tokusyudata.NiwaObjPos.y);
		if(tmp_sprite.name.Equals("blank")){
			return false;
		}
		NiwaObj.GetComponent<Image>().sprite=tmp_sprite;
		NiwaObj.GetComponent<RectTransform>().sizeDelta=tmp_sprite.bounds.size*100;
		NiwaObj.transform.localPosition=tmp_pos;
		return true;
	}

	//ターンエンドのタイミング
	public void setKakuteiObj(string ObjName, Vector2 ObjPos){
		// A name not in the list, or one whose sprite is named "blank", leaves the garden image as
		// it was.
		if(Data.ImageName_ObjTokusyu.Contains(ObjName)){
			Sprite tmp_sprite=Data.getSprite_bypath(ObjName);
			Vector3 tmp_pos=new Vector3(ObjPos.x, ObjPos.y);
			if(tmp_sprite.name.Equals("blank")){
				return;
			}
			NiwaObj.GetComponent<Image>().sprite=tmp_sprite;
			NiwaObj.GetComponent<RectTransform>().sizeDelta=tmp_sprite.bounds.size*100;
			NiwaObj.transform.localPosition=tmp_pos;
			return;
		}
	}
}
