/*
 * Scroll rect that reports whether a finger is currently on it. isScroll is set when the pointer
 * enters and is cleared in Update once no touch remains active.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems ;

public class myScrollRect : ScrollRect, IPointerEnterHandler{
	
	private bool isScroll = false;

	public bool get_isScroll(){ return isScroll; }

	public new void OnPointerEnter(PointerEventData eventData)
	{
		isScroll = true;
	}

	void Update(){
		// マウスが触れながらスクロールしているかどうか

		if(isScroll)
		{
			if (Input.touchCount == 0) {
				isScroll = false;
			} else
			{
				Touch[] myTouches = Input.touches;
				int i=0;
				// Stops at the first touch that has not ended, so i reaches the array length only
				// when every touch has ended.
				for(i=0;i<myTouches.Length;i++)
				{
					if( myTouches[i].phase != TouchPhase.Ended ){
						break;
					}
				}
				if( i == myTouches.Length ) {
					isScroll = false;
				}
			}
		}
	}
}
