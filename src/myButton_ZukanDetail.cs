/*
 * Detail-view button whose action depends on the type field. closeButton closes the detail view
 * through Zukan, and voiceButton calls Zukan_Detail.SEButton. Only touch input triggers either.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class myButton_ZukanDetail : Button, IPointerEnterHandler, IPointerUpHandler ,IPointerDownHandler{

	[SerializeField]
	private Zukan			ZukanScript;

	[SerializeField]
	private Zukan_Detail	ZukanDetailScript;

	[SerializeField]
	private myButtonType	type;
	private enum myButtonType { closeButton , voiceButton }

	private bool thisButtonDown;
	private Vector2 DownPos;

	public Image thisImage { get { return GetComponent<Image>(); } }

	public new void OnPointerDown(PointerEventData eventData)
	{
		thisButtonDown = true;
		if (Input.touchCount > 0) {
			DownPos = Input.GetTouch(0).position;
		} else if(Input.GetMouseButtonDown(0)){
			DownPos = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
		}
	}
	
	void Update () {
		if (thisButtonDown) {
			if (Input.touchCount > 0) {
				Touch t = Input.GetTouch (0);

				// Distance is measured every frame, so moving 30 pixels or more cancels the press
				// before release.
				float a = (t.position - DownPos).magnitude;

				if (t.phase == TouchPhase.Ended) {
					if (a < 30f) {
						switch(type){
						case myButtonType.closeButton:
							ZukanScript.closeDetailButton();
							// Resets the tint because the close action otherwise leaves the
							// pressed grey on the button.
							thisImage.color = Color.white;
							break;
						case myButtonType.voiceButton:
							ZukanDetailScript.SEButton();
							break;
						}
					}
				}else{
					if (a < 30f) {
						thisImage.color = new Color(0.6f,0.6f,0.6f);
					}else{
						thisButtonDown = false;
						thisImage.color = Color.white;
					}
				}
			} else {
				// With no active touch the press cancels at once, so mouse clicks never reach the
				// actions above.
				thisButtonDown = false;
				thisImage.color = Color.white;
			}
		}
	}
}
