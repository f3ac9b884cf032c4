/*
 * Each frame, shows the time until the next SP gain as H:MM:SS and sets the gauge sprite from
 * whole SP; Start must load the four sprites before the first gauge update.
 */
using UnityEngine;
using UnityEngine.UI;

public class NiwasakiHeaderControll : MonoBehaviour {
	[SerializeField]
	Text SPMax_Text;
	[SerializeField]
	Image SPGuage;
	Sprite[] SPGuageSprites;
	float Guage_width;



	void Start () {

		SPGuageSprites = new Sprite[4];
		SPGuageSprites[0] = Data.getSprite_bypath("UI/", "hp_frame01");
		SPGuageSprites[1] = Data.getSprite_bypath("UI/", "hp_frame02");
		SPGuageSprites[2] = Data.getSprite_bypath("UI/", "hp_frame03");
		SPGuageSprites[3] = Data.getSprite_bypath("UI/", "hp_frame04");

		Update_SPGuageImage();
	}
	
	// Update is called once per frame
	void Update () {	
		int L = Mathf.CeilToInt(GameControll.get_nextSP_time());
		// The seconds are rounded up, so 3725 seconds gives "1:02:05" after a leading newline.
		SPMax_Text.text = "\n" + (L/(60*60)).ToString() + ":" + ( (L/60) % 60).ToString("D2") + ":" + (L%60).ToString("D2");
		Update_SPGuageImage();
	}

	void Update_SPGuageImage (){
		// Floored SP is clamped to 0–3, so 5.7 SP shows the sprite at index 3 and negative SP
		// shows index 0.
		SPGuage.sprite = SPGuageSprites[Mathf.Clamp( Mathf.FloorToInt(GameControll.gamedata.SP), 0, SPGuageSprites.Length -1 ) ];
	}
}
