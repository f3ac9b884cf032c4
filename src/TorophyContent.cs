/*
 * One trophy row, holding a tinted icon, a title, a description and progress text; the list shows
 * or hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TorophyContent : MonoBehaviour {

	[SerializeField]
	private Image TorophyIcon = null;

	[SerializeField]
	private Text TorophyTitle = null;

	[SerializeField]
	private Text TorophyText = null;

	[SerializeField]
	private Text TorophyResultText = null;



	public void setTorophyIcon(Sprite sprite, Color color){
		TorophyIcon.sprite = sprite;
		TorophyIcon.color = color;
	}

	/// <summary>
	/// Uses an opaque white tint, so the sprite shows in its own colours.
	/// </summary>
	public void setTorophyIcon(Sprite sprite){
		setTorophyIcon (sprite, new Color(1f, 1f, 1f, 1f));
	}

	public void setText(string title, string text, string result){
		// Setting the text makes the row visible again after Hide.
		this.gameObject.SetActive(true);
		TorophyTitle.text = title;
		TorophyText.text = text;
		TorophyResultText.text = result;

	}

	public void Hide() {
		this.gameObject.SetActive(false);
	}
}
