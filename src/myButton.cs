/*
 * Menu button that tints grey while held and records its GameObject name in
 * MenuButtons.pushButton. Release calls MenuButtons.pushMenuButton to act on that name. Re-listing
 * the handler interfaces makes the event system call these new methods rather than Button's own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// 文章背景 ボタン

public class myButton : Button, IPointerEnterHandler, IPointerUpHandler ,IPointerDownHandler, IPointerExitHandler{

	public Image thisImage { get { return GetComponent<Image>(); } }

	[SerializeField]
	private MenuButtons	MenuButtonsScript;

	public new void OnPointerDown(PointerEventData eventData)
	{
		// Acts only while a touch or left mouse button is actually down.
		if( Input.touchCount > 0 || Input.GetMouseButton(0) )
		{
			setColor( new Color(0.8f,0.8f,0.8f) );
			MenuButtonsScript.pushButton = gameObject.name;
		}
	}

	// 指がボタン上にある時にボタン反応
	public new void OnPointerEnter(PointerEventData eventData)
	{
		// Sliding a held finger onto the button selects it, so the button under the finger at
		// release is the one recorded.
		if( Input.touchCount > 0 || Input.GetMouseButton(0) )
		{
			setColor( new Color(0.8f,0.8f,0.8f) );
			MenuButtonsScript.pushButton = gameObject.name;
		}
	}
	
	// When the mouse is not over the GameObject, it turns to this color (white)
	// 指がボタン上からずれた時にボタン反応解除
	public new void OnPointerExit(PointerEventData eventData)
	{
		setColor( Color.white );

		// Clears the selection only if this button still owns it, so leaving one button does not
		// erase another's press.
		if( MenuButtonsScript.pushButton.Equals(gameObject.name)){
			MenuButtonsScript.pushButton = string.Empty;
		}
	}
	
	public new void OnPointerUp(PointerEventData eventData)
	{
		setColor( Color.white );
		// Called on every release. When the finger has left, pushButton is empty, or names a
		// button the finger slid onto.
		MenuButtonsScript.pushMenuButton();
	}
	
	/// <summary>
	/// Resets the tint so a disabled button never reappears grey.
	/// </summary>
	private void OnDisable(){
		setColor( Color.white );
	}
	
	// 色付け
	private void setColor(Color color)
	{
		thisImage.color = color;
	}
}
