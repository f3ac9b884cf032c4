/*
 * Downloads one stamp image from a build-specific server and saves it to the device's picture
 * folder. GetStampButton passes the file name once and then clears it, so later presses do
 * nothing. GetStamp_cor runs DownloadStamp, and a finished download without an error goes to
 * SaveStamp. SaveStamp writes the file, hands it to the plugin's scanMedia, shows a slide-in popup
 * and closes the dialog. A shared time_out flag links DownloadStamp with check_timeout.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;

public class StampDLControll : MonoBehaviour {

	[SerializeField]
	private GameObject StampDLDialog = null;

	[SerializeField]
	private GameObject StampDLPopupObj = null;


	/// <summary>
	/// Blocks a second download while one is running.
	/// </summary>
	private bool isrun_GetStamp = false;
	/// <summary>
	/// Set by check_timeout and read by DownloadStamp's wait loop; it is reset before each request.
	/// </summary>
	private bool time_out = false;
	/// <summary>
	/// Result handed from DownloadStamp to GetStamp_cor; it is cleared after a save.
	/// </summary>
	private WWW LoadedData;

	private string fName_Stamp = "320zan01.png";


	public void OpenStampDLDialog(){
		StampDLDialog.SetActive(true);
	}

	public void CloseStampDLDialog(){
		StampDLDialog.SetActive(false);
	}

	public void GetStampButton(){
		if (fName_Stamp != null && !fName_Stamp.Equals(string.Empty)) {
			GetStamp(fName_Stamp);
			fName_Stamp = string.Empty;
		}
	}



	private bool isrun_Popup = false;

	void GetStamp(string fName = "") {

		// Ignored while a download runs, and for an empty name.
		if (!isrun_GetStamp && !fName.Equals(string.Empty)) {
			StartCoroutine(GetStamp_cor(fName));
		}
	}

	IEnumerator GetStamp_cor(string fName) {
		isrun_GetStamp = true;


		yield return DownloadStamp(fName);

		// Only a finished download with no error is saved; after a timeout, LoadedData keeps
		// whatever it held before.
		if(LoadedData != null && LoadedData.error == null && LoadedData.isDone){
			SaveStamp(LoadedData.bytes, fName);

			LoadedData = null;

		}

		isrun_GetStamp = false;
	}

	IEnumerator DownloadStamp(string fName){

		if (Data.isDebug) {
			Debug.Log ("Start:" + "DownloadStamp");
		}

		string url = string.Empty;

		// Debug builds fetch from a test server, other builds by build type. An unknown type
		// yields no URL, and the coroutine ends without downloading.
		if (Data.isDebug) {
			url = "http://test-server.example/stamp_test/" + fName;
		} else {
			switch (Data.apkType) {
			case Data.ApkType.gp:
				url = "https://files.example/apk_files/niwasaki_gp/" + fName;
				break;
			case Data.ApkType.ausp:
				url = "https://files.example/apk_files/niwasaki/" + fName;
				break;
			case Data.ApkType.sugotoku:
				url = "https://files.example/apk_files/niwasaki/" + fName;
				break;
			case Data.ApkType.ios:
				url = "https://files.example/apk_files/niwasaki_ios/" + fName;
				break;
			default:
				break;
			}
		}

		if(url.Equals(string.Empty)) {
			yield break;
		}
		
		
		WWW www = new WWW(url);
		
		time_out = false;
		StartCoroutine(check_timeout(www, 30.0f)); //30秒以上かかったらタイムアウト
		
		// Polls each frame until the request is done, or until check_timeout raises the flag after
		// 30 real seconds.
		while (!www.isDone && !time_out) {
			yield return null;
		}
		
		// A timed-out request is disposed and not stored in LoadedData.
		if (time_out) {
			www.Dispose();
			if(Data.isDebug) {
				Debug.Log("DownloadStamp : timeout" + "\n" + "URL : " + url);
			}
			
		}
		else if (www.error != null) {
			if(Data.isDebug) {
				Debug.Log("DownloadStamp : error" + "\n" + "URL : " + url);
				Debug.Log(www.error);
			}
			LoadedData = www;
		}
		else if (www.isDone) {
			if(Data.isDebug) {
				Debug.Log("DownloadStamp : success" + "\n" + "URL : " + url);
			}
			LoadedData = www;
		}
		else {
			if(Data.isDebug) {
				Debug.Log("DownloadStamp : failed" + "\n" + "URL : " + url);
			}
			LoadedData = www;
		}

		if (Data.isDebug) {
			Debug.Log ("End:" + "DownloadStamp");
		}
	}

	// --------------------------------------------------
	// timeout チェック
	// @param   www       wwwインスタンス
	// @param   timeout    タイムアウトまでの秒数
	// --------------------------------------------------
	IEnumerator check_timeout(WWW www, float timeout) {
		// Uses real time, so the timeout keeps counting when timeScale is 0.
		float request_time = Time.realtimeSinceStartup;
		while (!www.isDone && !time_out) {
			if ((Time.realtimeSinceStartup - request_time) >= timeout) {
				time_out = true;
				if(Data.isDebug) {
					Debug.Log("TimeOut");
				}
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Runs only with the external storage write permission; without it nothing is saved and the
	/// dialog stays open.
	/// </summary>
	void SaveStamp(byte[] data, string fName){

		if (GameControll.CheckPermission("android.permission.WRITE_EXTERNAL_STORAGE")) {

			string Path = Application.persistentDataPath;
			using (AndroidJavaClass jc = new AndroidJavaClass(Data.SAVESS_PLUGIN_CLASS_PATH)) {
				// The plugin's picture folder replaces the persistent data path.
				Path = jc.CallStatic<string>("getPictureDir");
			}
			
			string destination = Path + "/" + fName;
			int count = 1;

			// Never overwrites an existing file: if a.png exists the name becomes a_2.png, then
			// a_3.png. Because count starts at 1, the first suffix is 2.
			while (File.Exists(destination)) {
				count++;
				destination = Path + "/" + System.IO.Path.GetFileNameWithoutExtension(fName) + "_"  + count + System.IO.Path.GetExtension(fName);
			}
			
			File.WriteAllBytes(destination, data);
			
			using (AndroidJavaClass jc = new AndroidJavaClass(Data.SAVESS_PLUGIN_CLASS_PATH)) {
				jc.CallStatic("scanMedia", destination);
			}

			showStampDLPopup();

			CloseStampDLDialog();
		}
	}



	
	/// <summary>
	/// A popup that is already running is not restarted.
	/// </summary>
	void showStampDLPopup() {
		if (!isrun_Popup) {
			StartCoroutine (showStampDLPopup_cor ());
		}
	}

	IEnumerator showStampDLPopup_cor() {
		
		isrun_Popup = true;

		StampDLPopupObj.SetActive (true);

		// Slides up 10 units per frame from y -800 to -590, which takes 21 frames, holds for two
		// seconds, then slides back down and hides.
		StampDLPopupObj.transform.localPosition = Vector3.down * 800;
		yield return new WaitForEndOfFrame();

		while (StampDLPopupObj.transform.localPosition.y < -590) {
			StampDLPopupObj.transform.localPosition -= Vector3.down * 10;
			yield return new WaitForEndOfFrame();
		}
		StampDLPopupObj.transform.localPosition = Vector3.down * 590;
		yield return new WaitForSeconds(2f);

		while (StampDLPopupObj.transform.localPosition.y > -800) {
			StampDLPopupObj.transform.localPosition += Vector3.down * 10;
			yield return new WaitForEndOfFrame();
		}
		StampDLPopupObj.transform.localPosition = Vector3.down * 800;

		StampDLPopupObj.SetActive (false);

		isrun_Popup = false;
	}
}
