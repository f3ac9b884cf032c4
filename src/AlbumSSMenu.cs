/*
 * Shows one saved album screenshot in a popup menu and lets the player view it larger, delete it,
 * share it or export it as a PNG. setAlbumData stores the AlbumData in settingAlbumData, which the
 * delete, share and save handlers then read, and closing or deleting clears it again.
 * BackAlbumMenu closes the topmost open layer for a back press. The PNG export runs as a coroutine
 * that briefly enables SNS's capture camera and canvas. It shares SNS.usingCamera with the share
 * buttons, so neither starts while a capture is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AlbumSSMenu : MonoBehaviour
{
    [SerializeField] private GameObject AlbumSSMenuObj;

    [SerializeField] private GameObject SaveSSDialog;


    //アルバムから撮影日を取る
    //格納用
    private AlbumData settingAlbumData; 					//表示中のAlbumData

    [SerializeField] private Text SS_dateText;				//撮影日

    [SerializeField] private Album AlbumScript;

    [SerializeField] private setAlbumData setAlbumDataScript;
    //sns用
    //これ経由
    [SerializeField] private NotFoundObjScript NotFoundObjScript;

    //onclick用
    [SerializeField] private NiwasakiScreenShot NiwasakiScreenShotScript;   //スクショ保存で使用

    [SerializeField] private NiwasakiMenu NiwasakiMenuScript;   //スクショ保存で失敗したときに使用

    [SerializeField] private GameObject DeleteDialog;

    [SerializeField] private GameObject SSframeObj;     //スクリーンショットのフレーム

    /// <summary>
    /// Tracks which of the two frame layouts switchFullScreen last applied; setAlbumData resets it
    /// to false along with the half-size layout.
    /// </summary>
    private bool isFullScreen = false;

    [SerializeField] private SNS SNS;


    void Start()
    {
        // Width is 1280 scaled by the screen aspect plus a 20 unit margin, and height is fixed at
        // 1300; a 1920x1080 screen gives 1280*1920/1080+20, about 2295.6, by 1300.
        Vector2 SSframe_Size = new Vector2(1280f * Screen.width / Screen.height + 20f, 1300f);
        SSframeObj.GetComponent<RectTransform>().sizeDelta = SSframe_Size;
    }


    //--------------------------外部参照用------------------------------
    //アルバムのデータをセットして開く
    public void setAlbumData(AlbumData albumdata)	//引数を代入する　settingalbumdataにより　撮影日を表示したい　ラベルとかに
    {
        // Null data or an empty AlbumName leaves the menu untouched, so nothing is shown or
        // stored.
        if (albumdata != null && !albumdata.AlbumName.Equals(string.Empty))
        {
            setAlbumDataScript.setImage_byAlbumData(albumdata);
            // An unset DateTime (the default value) shows a dashed placeholder instead of a date.
            if (albumdata.datetime != default(System.DateTime))
            {
                SS_dateText.text = "さつえい　" + albumdata.datetime.ToString("yyyy/MM/dd");
            }
            else
            {
                SS_dateText.text = "さつえい　----/--/--";
            }
            settingAlbumData = albumdata;

            // Each opening starts from the half-size centred layout, matching the non-full-screen
            // state of switchFullScreen.
            SSframeObj.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            SSframeObj.transform.localPosition = Vector3.zero;
            isFullScreen = false;

            OpenAlbumSSMenu();
        }
    }


    //メニューを開く
    private void OpenAlbumSSMenu()
    {
        SoundControll.PlaySE(SoundControll.fName_submit);

        AlbumSSMenuObj.SetActive(true);

        // Any Not found popup left from an earlier share attempt is hidden when the menu opens.
        NotFoundObjScript.closeNotFoundObj();
    }

    //メニューを閉じるボタン用
    public void CloseAlbumSSMenu()
    {
        // Only an open menu is closed, so repeated calls play no extra cancel sound.
        if (AlbumSSMenuObj.activeSelf)
        {
            CaptureScreenshot.showSaveSSDialog_flag = false;

            SoundControll.PlaySE(SoundControll.fName_cancel);

            //データのリセット
            settingAlbumData = null;
            // After this reset, later save presses pass null, which the save coroutine answers
            // with the failure dialog.
            setAlbumDataScript.unsetImage();

            //すなおにメニューを閉じる
            NotFoundObjScript.closeNotFoundObj();
            AlbumSSMenuObj.SetActive(false);
        }
    }

    //戻るボタンを押したとき用 何かしてたらtrue返す
    public bool BackAlbumMenu()
    {
        //Not foundが開いたら消す
        if (NotFoundObjScript.closeNotFoundObj())
        {
            // closeNotFoundObj returning true counts as handling the back press, so the delete
            // dialog and the menu stay open until later presses.
            SoundControll.PlaySE(SoundControll.fName_cancel);

            return true;
        }
        else if (DeleteDialog.activeSelf)
        {
            // The delete dialog is checked before the menu itself, so one back press closes only
            // the innermost open layer.
            CloseDeleteDialog();
            return true;
        }
        //自身が開いていたら、AlbumSSMenuを閉じる
        else if (AlbumSSMenuObj.activeSelf)
        {
            CloseAlbumSSMenu();
            return true;
        }
        // False tells the caller that nothing in this menu was open.
        return false;
    }

    //---------------------------消去処理系----------------------
    //消去用ダイアログを開くボタン用
    public void OpenDeleteDialog()
    {
        SoundControll.PlaySE(SoundControll.fName_open);

        DeleteDialog.SetActive(true);
    }

    //消去用ダイアログを閉じるボタン用
    public void CloseDeleteDialog()
    {
        SoundControll.PlaySE(SoundControll.fName_cancel);

        DeleteDialog.SetActive(false);
    }

    //メニューの削除ボタンを押したら、ダイアログを開く
    public void pushDeleteButton()
    {
        OpenDeleteDialog();
    }

    //消去ダイアログのOKボタンを押したら、データを消す
    public void SSDelete()
    {
        SoundControll.PlaySE(SoundControll.fName_submit);

        // The album page is refreshed below even when no name was set, and the menu and dialog are
        // hidden without the cancel sound that CloseAlbumSSMenu plays.
        if (settingAlbumData != null && !settingAlbumData.AlbumName.Equals(string.Empty))
        {
            //データを消す
            Data.DeleteAlbumData_byAlbumName(settingAlbumData.AlbumName);
        }

        //アルバムのリストを更新する
        AlbumScript.openAlbumPage(AlbumScript.page_now, true);


        //データのリセット
        settingAlbumData = null;
        setAlbumDataScript.unsetImage();

        //メニューを閉じる
        AlbumSSMenuObj.SetActive(false);

        //ダイアログを閉じる
        DeleteDialog.SetActive(false);
    }

    //---------------サイズ操作系------------------
    //フルスクリーンのオンオフ
    public void switchFullScreen()
    {
        // Toggles between half scale at the origin and full scale moved 50 units down.
        if (isFullScreen)
        {
            SSframeObj.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            SSframeObj.transform.localPosition = Vector3.zero;
            isFullScreen = false;
        }
        else
        {
            SSframeObj.transform.localScale = new Vector3(1f, 1f, 1f);
            SSframeObj.transform.localPosition = Vector3.down * 50f;
            isFullScreen = true;
        }
    }

    //---------------SNS送信処理系-----------------
    //Twitterのボタン
    public void TwitterButton()
    {
        SoundControll.PlaySE(SoundControll.fName_open);

        // Share presses are ignored while a PNG capture holds SNS.usingCamera.
        if (!SNS.usingCamera)
        {
            // A false result from the SNS call shows the Not found popup with Twitter text.
            if (!SNS.Twitter_Button(settingAlbumData))
            {
                NotFoundObjScript.setTextTwitter();
                NotFoundObjScript.openNotFoundObj();
            }
        }
    }

    //FaceBookのボタン
    public void FaceBookButton()
    {
        SoundControll.PlaySE(SoundControll.fName_open);

        if (!SNS.usingCamera)
        {
            if (!SNS.FaceBook_Button(settingAlbumData))
            {
                NotFoundObjScript.setTextFacebook();

                NotFoundObjScript.openNotFoundObj();
            }
        }
    }

    //Instagramのボタン
    public void InstagramButton()
    {
        SoundControll.PlaySE(SoundControll.fName_open);

        if (!SNS.usingCamera)
        {
            // Unlike the other two buttons, nothing here reacts to how the Instagram call turns
            // out.
            SNS.Instagram_Button(settingAlbumData);
        }
    }

    //----------------Save処理系-------------------
    //撮影画面の中のカメラを使って生成するバージョン　ボタンアクション用
    public void SavePNGButton()
    {
        SoundControll.PlaySE(SoundControll.fName_open);

        SavePNG_byAlbumData(settingAlbumData);
    }

    private void SavePNG_byAlbumData(AlbumData albumdata)
    {
        // Both flags block a second capture while one runs; run_SavePNG covers only this
        // coroutine, and usingCamera also holds off the share buttons.
        if (!SNS.usingCamera && !run_SavePNG)
        {
            StartCoroutine(SavePNG_cor(albumdata));
        }
    }

    /// <summary>
    /// Set for the whole run of SavePNG_cor and cleared at its end, so only one export runs at a
    /// time.
    /// </summary>
    bool run_SavePNG = false;
    /// <summary>
    /// Takes one of two routes: if CheckPermission succeeds at once, it captures straight away;
    /// otherwise it waits three frames, checks again with CheckPermission_norequest, and shows the
    /// failure dialog if that also fails or the data is empty.
    /// </summary>
    IEnumerator SavePNG_cor(AlbumData albumdata)
    {
        SNS.usingCamera = true;     //カメラ使用中　生成中
        run_SavePNG = true;


        //撮影カメラの生成参照方式
        if (albumdata != null && !albumdata.AlbumName.Equals(string.Empty) && GameControll.CheckPermission("android.permission.WRITE_EXTERNAL_STORAGE"))
        {
            //保存先の値
            string dirPath = Application.persistentDataPath;

            //SSデフォ保存先
            using (AndroidJavaClass clsPlugin = new AndroidJavaClass(Data.SAVESS_PLUGIN_CLASS_PATH))
            {
                // The plugin's picture directory replaces the persistentDataPath default before
                // the file name is built.
                dirPath = clsPlugin.CallStatic<string>("getPictureDir");
            }

            //重複を避けて適当に作る
            string path = dirPath + "/" + albumdata.AlbumName + ".png";
            // Names are tried as Name.png, then Name_2.png, Name_3.png and so on; if Name.png and
            // Name_2.png exist, the file becomes Name_3.png.
            int i = 1;
            while (System.IO.File.Exists(path))
            {
                i = i + 1;
                path = dirPath + "/" + albumdata.AlbumName + "_" + i + ".png";
                // One frame is yielded per taken name, so a long run of existing files spreads the
                // search over many frames.
                yield return new WaitForEndOfFrame();
            }

            //生成用に有効化　カメラは起動してから4フレームあとに保存が正しくされる　画面外レイヤーで一時的に表示して取る　そのあとは元の場所へ
            SNS.SSCamera.SetActive(true);
            SNS.SSCanvas.SetActive(true);
            //データをセット　生成後、結局初期化はしているのでNull
            SNS.setAlbumDataScript.setImage_byAlbumData(albumdata);

            //フレーム送りなのであと４回
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            // The chosen path is handed on here; the file may appear later, which the polling loop
            // below waits for.
            SNS.CreatePNG_bySSTexture(path);

            //プラグイン版の関数の一部がFIXEDUPDATE使ってるらしく最低1フレーム余計にかかる
            yield return new WaitForEndOfFrame();


            //生成したカメラは不活性化　一応データのディレクションをNull
            SNS.SSCamera.SetActive(false);
            // Camera, canvas and image are reset before the wait, so the off-screen setup is live
            // only for the capture frames.
            SNS.SSCanvas.SetActive(false);
            SNS.setAlbumDataScript.unsetImage();

            ////データを実際に保存するのを待機
            //生成されるまで5秒は待機
            float time = 0f;
            // Polls once per frame, summing deltaTime, until the file exists or about five seconds
            // have passed; at 60 fps that is roughly 300 checks.
            while ((time < 5f) && !System.IO.File.Exists(path))
            {
                time += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            // Flags are cleared before the result is shown, so new shares or saves can start while
            // the result message is up.
            SNS.usingCamera = false;        //カメラ使用終わり　画像生成終わり
            run_SavePNG = false;


            //ファイルがあるかどうか
            if (System.IO.File.Exists(path))
            {
                // Only on success is the media scan requested for the new path.
                NiwasakiScreenShotScript.SuccessSaveSS();		//ニワザキ保存完了しました

                //保存したものを見つけてもらうための処理　ライブラリ経由
                using (AndroidJavaClass clsPlugin = new AndroidJavaClass(Data.SAVESS_PLUGIN_CLASS_PATH))
                {
                    clsPlugin.CallStatic("scanMedia", path);
                }
            }
            else
            {
                NiwasakiMenuScript.OpenSaveSSDialog_failed();
                //保存できませんでした
            }
            yield return new WaitForSeconds(0.5f);

            //トーストは１フレーム以下で表示されるが一応待機
            //待機をしない場合、生成終了処理が割り込んでトーストが見れない
        }
        else
        {
            //フレーム送りなのであと3回
            yield return new WaitForEndOfFrame();
            // After three frames the permission is checked again with CheckPermission_norequest;
            // the rest of this branch repeats the capture steps above.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            if (albumdata != null && !albumdata.AlbumName.Equals(string.Empty) && GameControll.CheckPermission_norequest("android.permission.WRITE_EXTERNAL_STORAGE"))
            {
                //保存先の値
                string dirPath = Application.persistentDataPath;

                //SSデフォ保存先
                using (AndroidJavaClass clsPlugin = new AndroidJavaClass(Data.SAVESS_PLUGIN_CLASS_PATH))
                {
                    dirPath = clsPlugin.CallStatic<string>("getPictureDir");
                }

                //重複を避けて適当に作る
                string path = dirPath + "/" + albumdata.AlbumName + ".png";
                int i = 1;
                while (System.IO.File.Exists(path))
                {
                    i = i + 1;
                    path = dirPath + "/" + albumdata.AlbumName + "_" + i + ".png";
                    yield return new WaitForEndOfFrame();
                }

                //生成用に有効化　カメラは起動してから4フレームあとに保存が正しくされる　画面外レイヤーで一時的に表示して取る　そのあとは元の場所へ
                SNS.SSCamera.SetActive(true);
                SNS.SSCanvas.SetActive(true);
                //データをセット　生成後、結局初期化はしているのでNull
                SNS.setAlbumDataScript.setImage_byAlbumData(albumdata);

                //フレーム送りなのであと４回
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();

                SNS.CreatePNG_bySSTexture(path);

                //プラグイン版の関数の一部がFIXEDUPDATE使ってるらしく最低1フレーム余計にかかる
                yield return new WaitForEndOfFrame();


                //生成したカメラは不活性化　一応データのディレクションをNull
                SNS.SSCamera.SetActive(false);
                SNS.SSCanvas.SetActive(false);
                SNS.setAlbumDataScript.unsetImage();

                ////データを実際に保存するのを待機

                //生成だけど5秒は待機
                float time = 0f;
                while ((time < 5f) && !System.IO.File.Exists(path))
                {
                    time += Time.deltaTime;
                    yield return new WaitForEndOfFrame();
                }
                SNS.usingCamera = false;        //カメラ使用終わり　画像生成終わり
                run_SavePNG = false;

                //ファイルがあるかどうか
                if (System.IO.File.Exists(path))
                {
                    NiwasakiScreenShotScript.SuccessSaveSS();		//ニワザキ保存完了しました

                    //保存したものを見つけてもらうための処理　ライブラリ経由
                    using (AndroidJavaClass clsPlugin = new AndroidJavaClass(Data.SAVESS_PLUGIN_CLASS_PATH))
                    {
                        clsPlugin.CallStatic("scanMedia", path);
                    }
                }
                else
                {
                    NiwasakiMenuScript.OpenSaveSSDialog_failed();
                    //保存できませんでした
                }
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                // Empty data or a second permission failure ends here with the failure dialog and
                // no file.
                NiwasakiMenuScript.OpenSaveSSDialog_failed();
            }
        }

        // Resets both flags on every exit route, including the failure route that skips the resets
        // above.
        SNS.usingCamera = false;        //カメラ使用終わり　画像生成終わり
        run_SavePNG = false;
    }
}
