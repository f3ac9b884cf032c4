/*
 * Long-press trigger: holding the button past 1.2 seconds opens the debug menu when Data.isDebug
 * is set. Release or leaving the button resets the timer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class myButton_SPHeal : Button, IPointerEnterHandler, IPointerUpHandler ,IPointerDownHandler, IPointerExitHandler{

	private bool PointerDown;
	private float timePointerDown;

	[SerializeField]
	private DebugScript	DebugScript;

	public new void OnPointerDown(PointerEventData eventData)
	{
		PointerDown = true;
		timePointerDown = 0f;
	}
	public new void OnPointerUp(PointerEventData eventData)
	{
		PointerDown = false;
		timePointerDown = 0f;
	}
	public new void OnPointerExit(PointerEventData eventData)
	{
		PointerDown = false;
		timePointerDown = 0f;
	}
	
	void Update () {

		if(PointerDown){
			// Clamped frame time, so one long frame cannot fire the hold by itself. OpenDebugMenu
			// is called again on every frame after the threshold while the button is held.
			timePointerDown += Mathf.Min( Time.deltaTime , Data.Min_deltaTime);

			if(timePointerDown > 1.2f)
			{
				if(Data.isDebug){ this.DebugScript.OpenDebugMenu(); }
			}
		}
	}
}
