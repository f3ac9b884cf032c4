/*
 * Button that tints its own image and every childImages entry grey while held, and white on
 * release, exit or disable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class myButton_SSMenu : Button, IPointerEnterHandler, IPointerUpHandler ,IPointerDownHandler, IPointerExitHandler{

	[SerializeField]
	private Image[]	childImages;

	public Image thisImage { get { return GetComponent<Image>(); } }
	
	public new void OnPointerDown(PointerEventData eventData)
	{
		if( Input.touchCount > 0 || Input.GetMouseButton(0) )
		{
			setColor( new Color(0.8f,0.8f,0.8f) );
		}
	}
	
	public new void OnPointerEnter(PointerEventData eventData)
	{
		// Only a real held touch or mouse button highlights, so hover alone changes nothing.
		if( Input.touchCount > 0 || Input.GetMouseButton(0) ){
			setColor( new Color(0.8f,0.8f,0.8f) ); 
		}
	}
	
	// When the mouse is not over the GameObject, it turns to this color (white)
	public new void OnPointerExit(PointerEventData eventData)
	{
		setColor( Color.white );
	}
	
	public new void OnPointerUp(PointerEventData eventData)
	{
		setColor( Color.white );
	}
	
	private void OnDisable(){
		setColor( Color.white );
	}
	
	private void setColor(Color color)
	{
		thisImage.color = color;
		if(childImages != null && childImages.Length>0){
			for(int i=0;i<childImages.Length;i++){
				childImages[i].color = color;
			}
		}
	}
}
