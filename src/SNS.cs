/*
 * Shares a picture, with build-specific hashtag text for Twitter, to another Android app through a
 * SEND intent. Each public button method first checks that the target package is installed and
 * returns false if it is not. Otherwise it starts ActionSendCor, which can first render an album
 * through the screenshot camera and canvas into a PNG in a temporary folder under persistent data.
 * DeleteTMPImage empties that folder before each new image, so only the latest one stays there.
 * ActionSend then builds the intent and starts it from Unity's current activity.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

public class SNS : MonoBehaviour
{
	// Twitterのパッケージ名
	const string TWITTER_PNAME = "com.twitter.android";
	// TwitterのClass名
	const string TWITTER_CLASS_NAME = "com.twitter.android.composer.ComposerActivity";
	// FaceBookのパッケージ名
	const string FACEBOOK_PNAME = "com.facebook.katana";
	// Instagramのパッケージ名
	const string INSTAGRAM_PNAME = "com.instagram.android";
	
	public bool runSNS;


	/// <summary>
	/// Draws the chosen album onto the screenshot canvas before capture and clears it again
	/// afterwards.
	/// </summary>
	[SerializeField]
	public setAlbumData setAlbumDataScript;

	/// <summary>
	/// Render target read by CreatePNG_bySSTexture, which crops a region of up to 960 by 1280 from
	/// it.
	/// </summary>
	[SerializeField]
	private RenderTexture SSTexture;
	/// <summary>
	/// Switched on only while ActionSendCor captures an album, together with SSCanvas.
	/// </summary>
	[SerializeField]
	public GameObject SSCamera;
	[SerializeField]
	public GameObject SSCanvas;
	/// <summary>
	/// True from the moment an album capture starts until its PNG is written and the camera is
	/// switched off again.
	/// </summary>
	public bool usingCamera;

	/// <summary>
	/// Temporary share folder, set in Start; file names are appended straight onto it, so it must
	/// be set before any button method runs.
	/// </summary>
	string dir_path;

	#region iOS用

	[DllImport("__Internal")] static extern void _tweet(string text, string url, string textureUrl);
	[DllImport("__Internal")] static extern void _facebook(string text, string url, string textureUrl);
	[DllImport("__Internal")] static extern void _instagram(string text, string url, string textureUrl);
	#endregion
		
	
	/// <summary>
	/// Share text per build type, chosen by getTwitterText.
	/// </summary>
	string TwitterText_sugotoku = "#ニワサキ http://game-site.example/twi";
	string TwitterText_gp = "#ニワサキ http://game-site.example/";
	string TwitterText_ausp = "#ニワサキ http://game-site.example/twi";
	string TwitterText_ios = "#ニワサキ http://game-site.example/";
	


	void Start() {
		dir_path = Application.persistentDataPath + "/" + Data.dirSNSImage;
	}
	
	
	string getTwitterText() {
		string Res = string.Empty;
		// A build type not listed here leaves the text empty, so the intent then carries empty
		// text.
		switch (Data.apkType) {
		case Data.ApkType.gp:
			Res = TwitterText_gp;
			break;
		case Data.ApkType.sugotoku:
			Res = TwitterText_sugotoku;
			break;
		case Data.ApkType.ausp:
			Res = TwitterText_ausp;
			break;
		case Data.ApkType.ios:
			Res = TwitterText_ios;
			break;
		}
		return Res;
	}
	
	
	// --------------------------------------------------
	// ボタンが押されたら
	// --------------------------------------------------
	public bool Twitter_Button (AlbumData albumdata) {
		// When the package is missing nothing starts and false is returned, so the caller can
		// react.
		if(check_installed_package(TWITTER_PNAME)) {
			// No image path is passed: ActionSendCor renders the album itself and fills in the
			// path.
			StartCoroutine(ActionSendCor(getTwitterText(), "image/png", string.Empty, string.Empty, TWITTER_PNAME, albumdata));
			return true;
		}
		return false;
	}
	public bool Twitter_Button (string textureUrl) {
		if(check_installed_package(TWITTER_PNAME)) {
			// The file at textureUrl is shared as it is; nothing is written or deleted.
			StartCoroutine(ActionSendCor(getTwitterText(), "image/png", string.Empty, textureUrl, TWITTER_PNAME, null));
			return true;
		}
		return false;
	}
	public bool Twitter_Button (Texture2D tex) {
		if(check_installed_package(TWITTER_PNAME)) {
			// Clears the previous temporary image first; this removes the folder as well, which is
			// why CreateDirectory follows.
			DeleteTMPImage();
			// Named by time down to hundredths of a second, e.g. 2024010112304512.png.
			string file_path = this.dir_path + GameControll.getDateTime().ToString("yyyyMMddHHmmssff") + ".png";
			Directory.CreateDirectory(this.dir_path);
			byte[] pngData = tex.EncodeToPNG();
			File.WriteAllBytes(file_path, pngData);
			StartCoroutine(ActionSendCor(getTwitterText(), "image/png", string.Empty, file_path, TWITTER_PNAME, null));
			return true;
		}
		return false;
	}
	
	// --------------------------------------------------
	// ボタンが押されたら
	// --------------------------------------------------
	public bool FaceBook_Button (AlbumData albumdata) {
		if(check_installed_package(FACEBOOK_PNAME)){
			// Facebook gets no text, only the image; otherwise the flow matches the Twitter
			// overloads.
			StartCoroutine(ActionSendCor(string.Empty, "image/png", string.Empty, string.Empty, FACEBOOK_PNAME, albumdata));
			return true;
		}
		return false;
	}
	public bool FaceBook_Button (string textureUrl) {
		if(check_installed_package(FACEBOOK_PNAME)){
			StartCoroutine(ActionSendCor(string.Empty, "image/png", string.Empty, textureUrl, FACEBOOK_PNAME, null));
			return true;
		}
		return false;
	}
	public bool FaceBook_Button (Texture2D tex) {
		if(check_installed_package(FACEBOOK_PNAME)){
			DeleteTMPImage();
			string file_path = this.dir_path + GameControll.getDateTime().ToString("yyyyMMddHHmmssff") + ".png";
			Directory.CreateDirectory(this.dir_path);
			byte[] pngData = tex.EncodeToPNG();
			File.WriteAllBytes(file_path, pngData);
			StartCoroutine(ActionSendCor(string.Empty, "image/png", string.Empty, file_path, FACEBOOK_PNAME, null));
			return true;
		}
		return false;
	}
	
	// --------------------------------------------------
	// Instagram ボタンが押されたら
	// --------------------------------------------------
	public void Instagram_Button (AlbumData albumdata = null) {

	}
	
	/// <summary>
	/// Coroutine, so the album capture can span several frames before the intent is sent.
	/// </summary>
	IEnumerator ActionSendCor(string text, string type, string url, string textureUrl, string packageName, AlbumData albumdata){
		
		string res_textureUrl = textureUrl;
		
		// An album with an empty name is not captured, and textureUrl is used unchanged; from the
		// album overloads that is empty, so the intent then carries text only.
		if(albumdata != null && !albumdata.AlbumName.Equals(string.Empty)) {
			usingCamera = true;
			SSCamera.SetActive(true);
			SSCanvas.SetActive(true);
			setAlbumDataScript.setImage_byAlbumData(albumdata);

			// Deletes the previous temporary image while the canvas renders.
			DeleteTMPImage();

			// Waits four frame ends so the camera and canvas that were just enabled have drawn the
			// album before its pixels are read.
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();

			// The file is named after the album: album "A" gives dir_path + "A.png".
			res_textureUrl = dir_path + albumdata.AlbumName + ".png";
			Directory.CreateDirectory(dir_path);
			CreatePNG_bySSTexture(res_textureUrl);

			// Waits one more frame before the capture setup is torn down.
			yield return new WaitForEndOfFrame();
			usingCamera = false;
			SSCamera.SetActive(false);
			SSCanvas.SetActive(false);
			setAlbumDataScript.unsetImage();
		}

		ActionSend(text, type, url, res_textureUrl, packageName);
		yield return new WaitForEndOfFrame();

		// Frees assets that are no longer referenced, such as the Texture2D made during capture.
		Resources.UnloadUnusedAssets();
	}

		/// <summary>
		/// Removes the temporary folder and its contents. Files get Normal attributes first so that
		/// read-only ones can be deleted. Callers recreate the folder before writing.
		/// </summary>
		public void DeleteTMPImage() {
		
		
		if(System.IO.Directory.Exists(dir_path)) {
			string[] files_path = System.IO.Directory.GetFiles(dir_path);
			foreach(string file_path in files_path){
				File.SetAttributes(file_path, FileAttributes.Normal);
				File.Delete(file_path);
			}
			string[] dir_paths = Directory.GetDirectories(dir_path);
			foreach(string dpath in dir_paths){
				System.IO.Directory.Delete(dpath);
			}
			System.IO.Directory.Delete(dir_path);
		}
	}

	/// <summary>
	/// Crops a screen-shaped region from SSTexture and writes it to path as a PNG. The width is the
	/// 1280-pixel height times the screen aspect, capped at 960 and centred horizontally. Example:
	/// a 1080x1920 screen gives floor(1280*1080/1920) = 720 wide and marginLeft (960-720)/2 = 120.
	/// A wider screen hits the 960 cap, with a margin of 0.
	/// </summary>
	public void CreatePNG_bySSTexture(string path) {

		//一時テクスチャを作成
		int outWidth = Mathf.Min (Mathf.FloorToInt(1280f * Screen.width / Screen.height), 960);
		int outHeight = 1280;
		int marginLeft = (960 - outWidth) / 2;
		int marginTop = 0;
		
		// RenderTextureの読み込み 
		RenderTexture.active = SSTexture;
		
		// 一時テクスチャに 
		Texture2D outputTexture = new Texture2D (outWidth,outHeight, TextureFormat.RGB24, false);
		// ReadPixels reads from the active RenderTexture, which was set to SSTexture above; RGB24
		// drops alpha.
		outputTexture.ReadPixels (new Rect (marginLeft, marginTop, outWidth, outHeight), 0, 0);
		outputTexture.Apply ();
		
		// pngデータに変換 
		byte[] pngData = outputTexture.EncodeToPNG ();
		File.WriteAllBytes(path, pngData);
		
		
		if (Data.isDebug) {
			Debug.Log(path);
		}
		
		
		
	}
	
	
	/// <summary>
	/// Builds an Android ACTION_SEND intent through JNI and starts it from Unity's current
	/// activity. Each Java object is wrapped in a using block so that its reference is released
	/// afterwards.
	/// </summary>
	void ActionSend(string text, string type, string url, string textureUrl, string packageName) {
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
				using (AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent")) {
					intent.Call<AndroidJavaObject>("setAction", "android.intent.action.SEND");
					intent.Call<AndroidJavaObject>("setType", type);
					
					// Twitter gets an explicit component so that its composer screen opens
					// directly. Other packages only restrict which app may receive the intent, and
					// an empty packageName leaves the intent unrestricted.
					if(!string.IsNullOrEmpty(packageName)){
						if(packageName.Equals(TWITTER_PNAME)) {
							intent.Call<AndroidJavaObject>("setClassName", packageName, TWITTER_CLASS_NAME);
						} else {
							intent.Call<AndroidJavaObject>("setPackage", packageName);
						}
					}
					
					// The text is always put, even when it is empty, as it is for Facebook.
					intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT", text);
						
					// The image goes in as a file Uri from Uri.fromFile; without a path the intent
					// carries text only.
					if(!string.IsNullOrEmpty(textureUrl)){
						using (AndroidJavaClass jcUri = new AndroidJavaClass("android.net.Uri")) {
						  var file = new AndroidJavaObject("java.io.File", textureUrl);
						  intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.STREAM",
						                                 jcUri.CallStatic<AndroidJavaObject>("fromFile", file));
						}
					}
					
					jo.Call("startActivity", intent);
				}
			}
		}
	}
	
	
	// --------------------------------------------------
	// 指定したパッケージがインストールされているか
	// @param   package_name    파키지명
	// @return  true:인스톨되고 있는것 false:안되고 있는 것
	// --------------------------------------------------
	public bool check_installed_package(string package_name){
		// Walks the list from PackageManager.getInstalledApplications and compares each
		// packageName with package_name; the first match ends the scan. Any exception is logged in
		// debug builds, and the method then returns false.
		bool result = false;
		
		AndroidJNI.AttachCurrentThread();
		// The local frame lets PopLocalFrame in finally free the JNI local references made during
		// the scan, even when an exception occurs.
		AndroidJNI.PushLocalFrame(0);
		try {
			using (AndroidJavaClass jcPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using(AndroidJavaObject joActivity = jcPlayer.GetStatic<AndroidJavaObject>("currentActivity")){
					using (AndroidJavaObject joPackageManager = joActivity.Call<AndroidJavaObject>("getPackageManager")) {
						using(AndroidJavaObject joApplicationInfoList = joPackageManager.Call<AndroidJavaObject>("getInstalledApplications", 0)){
							int joInfoCount = joApplicationInfoList.Call<int>("size");
							for (int i = 0; i < joInfoCount; i++) {
								// Empty names, including failed lookups, never match.
								string PackageName = GetPackageName(joApplicationInfoList, i);
								if (!string.IsNullOrEmpty(PackageName) && package_name.Equals(PackageName)) {
									result = true;
									break;
								}
							}
						}
					}
				}
			}
		}catch (System.Exception e) {
			if(Data.isDebug){
				Debug.Log(e.Message);
			}
		} finally {
			AndroidJNI.PopLocalFrame(System.IntPtr.Zero);
		}
		
		return result;
	}
	
	
	/// <summary>
	/// Reads packageName from the ApplicationInfo at index inside its own local frame, so the
	/// references from each element are freed per call instead of piling up over a long list.
	/// Returns empty on any exception.
	/// </summary>
	private string GetPackageName(AndroidJavaObject joApplicationInfoList, int index) {
		
		string Res = string.Empty;
		AndroidJNI.AttachCurrentThread();
		AndroidJNI.PushLocalFrame(0);

		try {
			using (AndroidJavaObject joApplicationInfo = joApplicationInfoList.Call<AndroidJavaObject>("get", index)) {
				Res = joApplicationInfo.Get<string>("packageName");
			}
		}
		catch (System.Exception e) {
			if(Data.isDebug){
				Debug.Log(e);
			}
			return string.Empty;
		} finally {
			AndroidJNI.PopLocalFrame(System.IntPtr.Zero);
		}
		return Res;
	}
}
