/*
 * Album tap detector: a press followed by a release within 30 pixels of the press point calls
 * AlbumContent.pushThis. Longer drags count as scrolling.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class myButton_Album : Button, IPointerEnterHandler, IPointerUpHandler ,IPointerDownHandler{

	[SerializeField]
	private AlbumContent	AlbumContentScript;

	private bool thisButtonDown;
	private Vector2 DownPos;

	public new void OnPointerDown(PointerEventData eventData)
	{
		thisButtonDown = true;
		if (Input.touchCount > 0) {
			DownPos = Input.GetTouch(0).position;
		} else if(Input.GetMouseButtonDown(0)){
			DownPos = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
		}
	}

	/// <summary>
	/// Mouse path: the press and held frames do nothing, the release frame tests the distance, and
	/// the next frame with no button clears thisButtonDown.
	/// </summary>
	void Update () {
		if (thisButtonDown) {
			if (Input.touchCount > 0) {
				Touch t = Input.GetTouch (0);

				if (t.phase == TouchPhase.Ended) {
					float a = (t.position - DownPos).magnitude;
					if (a < 30f) {
						AlbumContentScript.pushThis();
					}
				}
			} else {
				if(Input.GetMouseButtonDown(0)){
				}else if(Input.GetMouseButton(0)){
				}else if(Input.GetMouseButtonUp(0)){
					float a = (new Vector2(Input.mousePosition.x,Input.mousePosition.y) - DownPos).magnitude;
					if (a < 30f) {
						AlbumContentScript.pushThis();
					}
				}else{
					thisButtonDown = false;
				}
			}
		}
	}

}
