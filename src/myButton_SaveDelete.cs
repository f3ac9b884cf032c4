/*
 * Long-press reset button: holding it past 2 seconds replaces GameControll.gamedata with the
 * default game data, turns off the debug menu flag and reloads the "Logo" scene. Release or
 * leaving the button cancels the hold.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class myButton_SaveDelete : Button, IPointerEnterHandler, IPointerUpHandler ,IPointerDownHandler, IPointerExitHandler{

	public Image thisImage { get { return GetComponent<Image>(); } }
	private bool PointerDown;
	private float timePointerDown;

	public new void OnPointerDown(PointerEventData eventData)
	{
		setColor( new Color(0.8f,0.8f,0.8f) );

		// 二秒押し続けるとDelete
		PointerDown = true;
		timePointerDown = 0f;
	}

	public new void OnPointerUp(PointerEventData eventData)
	{
		setColor( Color.white );

		PointerDown = false;
		timePointerDown = 0f;
	}
	
	public new void OnPointerExit(PointerEventData eventData)
	{
		setColor( Color.white );
		PointerDown = false;
		timePointerDown = 0f;
	}

	private void setColor(Color color)
	{
		thisImage.color = color;
	}

	void Update () {
		if(PointerDown){
			// Clamped per-frame time, matching the other hold buttons. Release or exit resets this
			// to 0, so only one continuous press counts.
			timePointerDown += Mathf.Min( Time.deltaTime , Data.Min_deltaTime);

			if(timePointerDown > 2f){
				DebugScript.isOnDebugMenu = false;
				GameControll.gamedata = Data.getDefaultGamedata();
				UnityEngine.SceneManagement.SceneManager.LoadScene("Logo");
			}
		}
	}
}
