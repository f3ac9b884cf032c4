/*
 * Picture-book list button with two actions. On press, it fires Button's own click handling
 * immediately. On a release within 30 pixels of the press point, it calls
 * Zukan.set_detail_showingNum.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class myButton_Zukan : Button, IPointerEnterHandler, IPointerUpHandler ,IPointerDownHandler{

	[SerializeField]
	private Zukan	ZukanScript;

	private bool thisButtonDown;
	private Vector2 DownPos;

	public new void OnPointerDown(PointerEventData eventData)
	{
		thisButtonDown = true;
		if (Input.touchCount > 0) {
			DownPos = Input.GetTouch(0).position;
			// Invokes Button's onClick at press time rather than at release.
			base.OnPointerClick(eventData);
		} else if(Input.GetMouseButtonDown(0)){
			DownPos = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
			base.OnPointerClick(eventData);
		}
	}

	void Update () {
		if (thisButtonDown) {
			if (Input.touchCount > 0) {
				Touch t = Input.GetTouch (0);

				// Only the touch's end phase counts, and only when it ended within 30 pixels of
				// the press, so a swipe that scrolls the list does not open the detail view.
				if (t.phase == TouchPhase.Ended) {
					float a = (t.position - DownPos).magnitude;
					if (a < 30f) {
						ZukanScript.set_detail_showingNum();
					}
				}
			} else {
				if(Input.GetMouseButtonDown(0)){
				}else if(Input.GetMouseButton(0)){
				}else if(Input.GetMouseButtonUp(0)){
					float a = (new Vector2(Input.mousePosition.x,Input.mousePosition.y) - DownPos).magnitude;
					if (a < 30f) {
						ZukanScript.set_detail_showingNum();
					}
				}else{
					thisButtonDown = false;
				}
			}
		}
	}

}
