/*
 * Blinks the attached Image by swapping its colour every half second. The swap alternates between
 * white at alpha 0.5 and fully transparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class myFlash : MonoBehaviour {

	private Image thisImage;
	private float time;

	private Color color_a = new Color(1,1,1,0.5f);
	private Color color_b = new Color(1,1,1,0);
	private bool  is_a = true;

	void Start () 
	{
		thisImage = GetComponent<Image>();
	}

	void Update () {
		// Without an Image found in Start, the component does nothing.
		if (thisImage != null) {
			time += Time.deltaTime;
			if (time > 0.5f) {
				time = 0;
				if (is_a) {
					is_a = false;
					thisImage.color = color_b;
				} else {
					is_a = true;
					thisImage.color = color_a;
				}
			} 
		} 
	}
}
