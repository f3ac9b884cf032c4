/*
 * Pulses the alpha of the attached Image between Min and Max and leaves its colour unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShadowFlash : MonoBehaviour {

	public float speed = 0f;
	
	public float Min = 0f;
	public float Max = 0f;

	private Image thisImageScript = null;

	private float this_a;

	void OnValidate() {
		Min = Mathf.Clamp(Min, 0f, 1f);
		Max = Mathf.Clamp(Max, 0f, 1f);
	}

	void Start () {
		thisImageScript = GetComponent<Image>();
	}

	void Update () {
		if (thisImageScript != null) {
			// Progress is scaled by the range, so one sweep from Min to Max takes 1/speed seconds
			// whatever the range; speed 2 gives half a second each way. When Max equals Min, or
			// speed is 0, alpha stays at Min.
			this_a = Min + Mathf.PingPong (Time.time * speed * (Max - Min), Max - Min);
			thisImageScript.color = new Color (thisImageScript.color.r, thisImageScript.color.g, thisImageScript.color.b, this_a);
		}
	}
}
