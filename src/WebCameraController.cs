/*
 * Shows the first camera's live feed on this object's RawImage and rotates it by the feed's
 * reported angle. Start creates the texture, so WebCamPlay, WebCamStop and WebCamPause do nothing
 * until then; afterwards enabling or disabling the object starts or stops the feed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class WebCameraController : MonoBehaviour {

	private WebCamTexture webcamTexture;

    // Start is called before the first frame update
    IEnumerator Start() {
		WebCamDevice[] devices = WebCamTexture.devices;
		// With no camera the texture stays null and all controls remain no-ops.
		if (devices != null && devices.Length > 0) {
			webcamTexture = new WebCamTexture(devices[0].name);
			GetComponent<RawImage>().texture = webcamTexture;
			webcamTexture.Play();
			// The feed reports its rotation only once its first frame has arrived.
			while (!webcamTexture.didUpdateThisFrame) { yield return null; }
			transform.localRotation = Quaternion.AngleAxis(webcamTexture.videoRotationAngle, Vector3.back);
		}
    }

	void OnEnable() {
		WebCamPlay();
	}

	void OnDisable() {
		WebCamStop();
	}

	public void WebCamPlay() {
		if (webcamTexture != null) {
            webcamTexture.Play();
        }
	}

	public void WebCamStop() {
		if (webcamTexture != null) {
            webcamTexture.Stop();
        }
	}

	public void WebCamPause() {
		if (webcamTexture != null) {
            webcamTexture.Pause();
        }
	}
}
