/*
 * Loops a two-finger tutorial hint: two mirrored finger images fade in while shrinking, hold, then
 * slide apart while fading out, stay hidden, and restart every two seconds. One counter advanced
 * in Update picks the phase by comparing against timeLength, and set_default zeroes it and
 * restores the starting look. The left finger copies the right finger's color and scale and takes
 * its negated position, so only the right one is computed.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;


public class TutorialFinger : MonoBehaviour { 
	[SerializeField] private RectTransform Finger_R_RT;
	[SerializeField] private Image Finger_R_Image;
	[SerializeField] private RectTransform Finger_L_RT;
	[SerializeField] private Image Finger_L_Image;
	float time = 0f;
	/// <summary>
	/// Ascending phase ends in seconds; Update's else-if chain relies on this order.
	/// </summary>
	float[] timeLength = new float[] { 0.2f, 0.5f, 1.5f, 2.0f };//start, end, fadeout, waitPeriod

	void Start() {
		set_default();
    }

	//初期化
	void set_default() {
		this.time = 0.0f;
		Finger_R_Image.color = new Color(1f, 1f, 1f, 0f);
		Finger_L_Image.color = Finger_R_Image.color;
		Finger_R_RT.localPosition = Vector3.right * 110f;
		Finger_L_RT.localPosition = -Finger_R_RT.localPosition;
		Finger_R_RT.localScale = new Vector3(1.2f, 1.2f, 1f);
		Finger_L_RT.localScale = Finger_R_RT.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		// Capping each step at 0.05 s keeps a long frame from jumping past the 0.2 s appear phase.
		time += Mathf.Min(Time.deltaTime, 0.05f);
		if (time < timeLength[0]) {
			//(1) 出現
			float val = time;
			// Alpha reaches 1 at 0.2 s, e.g. time 0.1 gives alpha 0.5 and scale 1.1.
			Finger_R_Image.color = new Color(1f, 1f, 1f, val * 5f);
			Finger_L_Image.color = Finger_R_Image.color;
			Finger_R_RT.localScale = new Vector3(1.2f - val, 1.2f - val, 1f);
			Finger_L_RT.localScale = Finger_R_RT.localScale;
		}
		else if (time < timeLength[1]) {
			//(2) タップ
			Finger_R_Image.color = new Color(1f, 1f, 1f, 1f);
			Finger_L_Image.color = Finger_R_Image.color;
			Finger_R_RT.localScale = new Vector3(1f, 1f, 1f);
			Finger_L_RT.localScale = Finger_R_RT.localScale;
		}
		else if (time < timeLength[2]) {
			//(3) フィンガーアウト
			float val = time - timeLength[1];
			Finger_R_Image.color = new Color(1f, 1f, 1f, 1f - val);
			Finger_L_Image.color = Finger_R_Image.color;
			Finger_R_RT.localScale = new Vector3(1f, 1f, 1f);
			Finger_L_RT.localScale = Finger_R_RT.localScale;
			// Slides outward from 110 units, e.g. time 1.0 gives val 0.5, alpha 0.5 and x = 260.
			Finger_R_RT.localPosition = Vector3.right * (110f + val * 300f);
			Finger_L_RT.localPosition = -Finger_R_RT.localPosition;
		}
		else if (time < timeLength[3]) {
			//(4) 隠れる
			Finger_R_Image.color = new Color(1f, 1f, 1f, 0f);
			Finger_L_Image.color = Finger_R_Image.color;
		}
		else {
			//(5) リセット
			set_default();
		}
	}
	void OnEnable() {
		set_default();
	}
}
