/*
 * Blinks a text cursor by toggling its GameObject every 0.6 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialKursor : MonoBehaviour { 
	[SerializeField] private Text KursorText;
	float time = 0f;
	float time_length = 0.6f;

	// Update is called once per frame
	void Update () {
		time += Time.deltaTime;
		if (time >= time_length) {
			//カーソル点滅
			time -= time_length;
			if (KursorText.gameObject.activeSelf) {
				KursorText.gameObject.SetActive(false);
			} else {
				KursorText.gameObject.SetActive(true);
			}		
		}
	}
}
