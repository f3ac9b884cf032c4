/*
 * Downloads updated resources and stores them encrypted for Updater to read. getUpdateData fetches
 * the update list and keeps each csv, png or wav entry whose version is higher than
 * Updater.getResourceDataVer reports. It then downloads those files one at a time, writes each in
 * Updater's IV-and-payload layout and records its version. DownloadData hands each result back
 * through the shared LoadedData field, which the caller reads right after yielding to it.
 * DownloadData also races the request against check_timeout through the shared time_out flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class UpdaterControll : MonoBehaviour
{
    [SerializeField]
    private Text DownloadText;

    private bool textOn = false;

    private bool time_out = false;

    /// <summary>
    /// アップデート情報の取得に成功した時、このオブジェクトに保存する
    /// </summary>
    private WWW LoadedData = null;

    //Updaterの操作を行うコルーチン
    public IEnumerator getUpdateData()
    {
		if (Data.isDebug)
		{
			Debug.Log("Start : getUpdateData");
		}

		//サーバーからファイルリストを受け取る
		yield return DownloadData(Data.fName_updatelist);

        // LoadedData is null only after a timeout or an unknown apkType. A finished request that
        // has an error is stored too, so error is checked as well.
        if(LoadedData != null)
        {
            WWW www = LoadedData;
            if (www.error == null && www.isDone)
            {
                // Each line is "version,file name"; lines are split on CRLF only, and blank lines
                // are skipped below.
                string[] text_lines = www.text.Split(new string[] { "\r\n" }, System.StringSplitOptions.None);
                text_lines[0] = text_lines[0].Replace(System.Text.Encoding.UTF8.GetString(new byte[] { 0xEF, 0xBB, 0xBF }), string.Empty);

                Dictionary<string, int> filelist = new Dictionary<string, int>();

                int i = 0;
                for (; i < text_lines.Length; i++)
                {
                    if (text_lines[i] != null && !text_lines[i].Equals(string.Empty))
                    {
                        string[] strs = text_lines[i].Split(new char[] { ',' });

                        // Split always returns at least one element, so strs[0] exists. A line
                        // without a comma fails the strs.Length check that follows.
                        int ver = Data.myParseInt(strs[0]);

						//ファイル名(strs[1])を使ってdataverのバージョンを調べる
                        if (strs.Length >= 2 && ver > Updater.getResourceDataVer(strs[1]))
                        {
                            // The extension match is exact and case-sensitive, so ".PNG" is not
                            // downloaded.
                            string ex = Path.GetExtension(strs[1]);
							//更新対象のデータは「csv、png或はwav」のものだけ
                            if (ex.Equals(".csv") || ex.Equals(".png") || ex.Equals(".wav"))
							{
                                //更新したいリソースのファイル名
                                string fileName = strs[1];

                                //一つのファイル名に対して、バージョンが大きいものを更新ファイルリストに残す
                                if (filelist.ContainsKey(fileName))
                                {
                                    // If the list holds "a.png" at version 3 and again at 5, only
                                    // 5 is kept and downloaded.
                                    if (ver > filelist[fileName])
                                    {
                                        filelist[fileName] = ver;
                                    }
                                    else if (ex.Equals(".wav"))
                                    {
                                        //同じファイル名に対してverが小さいデータであった時、すでにサウンドファイルが格納されていなければこのタイミングで格納しておく。
                                        Updater.getAudioData(Path.GetFileNameWithoutExtension(fileName));
                                    }
                                }
                                else
                                {
                                    filelist.Add(fileName, ver);
                                }
                            }
                        }
                    }
                }


                // Download phase; it runs only when at least one listed file is newer than its
                // recorded version.
                if (i == text_lines.Length && filelist != null && filelist.Count > 0)
                {
					//アップデートのデータを格納するディレクトリパスを取得
                    string dirPath = Application.persistentDataPath + "/" + Updater.dirUpdate;
                    Directory.CreateDirectory(dirPath);

                    bool is_wwwerror = false;
                    int fileCount = 0;
                    int fileCount_Max = filelist.Count;
                    if (textOn)
                    {
                        // Percent done, floored: with 3 files, the text reads 33% after the first
                        // one.
                        DownloadText.text = Mathf.FloorToInt((100f * fileCount / fileCount_Max)).ToString() + "%";
                    }
                    foreach (string fName in filelist.Keys)
                    {
                        //更新するファイルをサーバーから一つずつ受け取る
                        yield return DownloadData(fName);
                        // Each DownloadData call replaces LoadedData, so it is read immediately
                        // after the yield.
                        www = LoadedData;

                        if (www != null && www.error == null && www.isDone)
                        {
                            string ex = Path.GetExtension(fName);
                            // Files are stored without their extension, which is the name
                            // Updater.FileExists checks for.
                            string filePath = dirPath + Path.GetFileNameWithoutExtension(fName);

                            //拡張子が「.wav」だったらサウンドファイルをキャッシュに格納しておく
                            if (ex.Equals(".wav"))
                            {
                                // The WAV is decoded from the plain downloaded bytes, before
                                // encryption, and cached under its name with the extension.
                                Updater.LoadAudioData(www.bytes, fName);
                            }

                            //更新ファイルを書き込み
                            string iv;
                            byte[] dst;
                            // The IV is written as UTF-8 bytes with an Int32 length prefix, then
                            // the ciphertext the same way, which is the order Updater's readers
                            // expect.
                            Data.EncryptAes(www.bytes, out iv, out dst);

                            byte[] ivBytes = System.Text.Encoding.UTF8.GetBytes(iv);

                            using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                            {
                                using (BinaryWriter bw = new BinaryWriter(fs))
                                {
                                    bw.Write(ivBytes.Length);
                                    bw.Write(ivBytes);

                                    bw.Write(dst.Length);
                                    bw.Write(dst);
                                    bw.Close();

                                    //バージョン情報を更新
                                    Updater.UpdateResourceDataVer(fName, filelist[fName]);
                                    fileCount++;
                                }
                            }

                            if (textOn)
                            {
                                DownloadText.text = Mathf.FloorToInt((100f * fileCount / fileCount_Max)).ToString() + "%";
                            }
                        }
                        else
                        {
                            is_wwwerror = true;
                        }
                    }
                }
            }

            if (textOn)
            {
                // Shown whenever the list download produced a result, even when some files failed.
                DownloadText.text = "100%";
            }

			if (Data.isDebug)
			{
				Debug.Log("End : getUpdateData");
			}
		}
	}

    /// <summary>
    /// Keys are temporary paths and values are their destinations. Each existing temporary file
    /// overwrites its destination and is then deleted; missing ones are skipped.
    /// </summary>
    private void TmpFile_ToFile(Dictionary<string, string> filelist)
    {
        foreach (string tmpFilePath in filelist.Keys)
        {
            if(File.Exists(tmpFilePath))
            {
                //ファイルコピー -> 上書きモード
                File.Copy(tmpFilePath, filelist[tmpFilePath], true);
                //ファイルを削除
                File.Delete(tmpFilePath);
            }
        }
    }

    /// <summary>
    /// Deletes each temporary file among the keys that still exists and leaves the destinations
    /// untouched.
    /// </summary>
    private void TmpFileDelete(Dictionary<string, string> filelist)
    {
        foreach (string tmpFilePath in filelist.Keys)
        {
            if(File.Exists(tmpFilePath))
            {
                //ファイルを削除
                File.Delete(tmpFilePath);
            }
        }
    }

	/// <summary>
	/// Fetches one file from the server chosen by Data.isDebug and Data.apkType and leaves the
	/// resulting WWW in LoadedData.
	/// </summary>
	private IEnumerator DownloadData(string fName)
	{
        if(Data.isDebug)
        {
            Debug.Log("Start:DownloadData");
        }

        // Cleared first, so a timeout or unknown build type leaves null rather than the previous
        // file's result.
        LoadedData = null;

        string url = string.Empty;
        if (Data.isDebug)
        {
            url = "http://dev-files.example/YOUR_PATH_TOKEN/niwasaki_test/" + fName;
        }
        else
        {
            switch(Data.apkType)
            {
                case Data.ApkType.gp:
                    url = "https://mobile-files.example/apk_files/niwasaki_gp/" + fName;
                    break;
                case Data.ApkType.ausp:
                    url = "https://mobile-files.example/apk_files/niwasaki/" + fName;
                    break;
                case Data.ApkType.sugotoku:
                    url = "https://mobile-files.example/apk_files/niwasaki/" + fName;
                    break;
                case Data.ApkType.ios:
                    url = "https://mobile-files.example/apk_files/niwasaki_ios/" + fName;
                    break;
            }
        }

        // No URL exists for this apkType, so the coroutine ends with LoadedData null.
        if(url.Equals(string.Empty))
        {
            yield break;
        }

        //サーバーから情報を取得。
        WWW www = new WWW(url);

        // time_out must be reset before the watcher starts; otherwise a flag left over from the
        // previous request would end this one at once.
        time_out = false;
        // Gives up after 5 seconds of real time, and the WWW is then disposed without being stored.
        StartCoroutine(check_timeout(www, 5f));

        while (!www.isDone && !time_out)
        {
            yield return null;
        }

        if(time_out)
        {
            www.Dispose();
            if(Data.isDebug)
            {
                Debug.Log("DownloadData : timeout" + "\nURL : " + url);
            }
        }
        else if(www.error != null)
        {
            if(Data.isDebug)
            {
                Debug.Log("DownloadData : error" + "\nURL : " + url);
                Debug.Log(www.error);
            }
            // Stored even on error, so the caller's error check can reject it.
            LoadedData = www;
        }
        else if (www.isDone)
        {
            if(Data.isDebug)
            {
                Debug.Log("DownloadData : success" + "\nURL : " + url);
            }
            LoadedData = www;
        }
        else
        {
            if (Data.isDebug)
            {
                Debug.Log("DownloadData : failed" + "\nURL : " + url);
            }
            LoadedData = www;
        }

		if (Data.isDebug)
		{
			Debug.Log("End:DownloadData");
		}
	}

    /// <summary>
    /// Sets time_out once timeout seconds of real time have passed, measured with
    /// realtimeSinceStartup so a zero timeScale does not stop the clock. It stops early if the
    /// request completes.
    /// </summary>
    private IEnumerator check_timeout(WWW www, float timeout)
    {
        float request_time = Time.realtimeSinceStartup;

        while(!www.isDone && !time_out)
        {
            if(Time.realtimeSinceStartup - request_time >= timeout)
            {
                time_out = true;
                if(Data.isDebug)
                {
                    Debug.Log("TimeOut");
                }
                break;
            }
            yield return null;
        }
    }
}
