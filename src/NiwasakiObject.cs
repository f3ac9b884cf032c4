/*
 * Chooses and places optional decorative images: one on Obj_Engawa and one on either Obj_Sora or
 * Obj_Silhouette. setObject collects the distinct zukan IDs from the jump animation data derived
 * from the given animations. It then hands a requested object name only to the setter whose
 * image-name list contains it, giving the other setter an empty name so it picks at random. Both
 * setters drop candidates that clash with those IDs via check_ZukanIDList, then roll a percentage
 * chance to show one. ZukanShowCnt_plus_Object later reads the Obj_Engawa sprite back by name to
 * count it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class NiwasakiObject : MonoBehaviour
{

    //画像の初期位置取得用
    [SerializeField] private GameObject Obj_Engawa;
    /// <summary>
    /// Becomes true on the first getDefaultPos call, so the base position is read once and every
    /// later placement offsets from that same base instead of from an already moved position.
    /// </summary>
    private bool isget_DefPos = false;//1回のみ取得用
    /// <summary>
    /// Base localPosition of Obj_Engawa; each placement sets it to this plus the chosen offset, so
    /// offsets never pile up across calls.
    /// </summary>
    private Vector3 Obj_Engawa_DefPos;

    //背景の空にスキマ祭り状態で出るオブジェクト
    [SerializeField] private GameObject Obj_Sora;
    /// <summary>
    /// When setObjectSora puts a sprite on this image or on Obj_Sora, it sets the other one's
    /// sprite to blank.
    /// </summary>
    [SerializeField] private GameObject Obj_Silhouette;

    /// <summary>
    /// setObjectEngawa calls this just before it moves Obj_Engawa, so the first call captures the
    /// position the object had before any placement.
    /// </summary>
    private void getDefaultPos()
    {
        //デフォルト位置を取得する
        if (!isget_DefPos)
        {
            isget_DefPos = true;
            Obj_Engawa_DefPos = Obj_Engawa.transform.localPosition;
        }
    }

    /// <summary>
    /// kakuteiObjName may be null or a name in none of the image-name lists; in both cases each
    /// side picks randomly and kakuteiObjPos is ignored.
    /// </summary>
    public void setObject(System.DateTime datetime, string BGsoraName, AnimationData[] animationdatas, string kakuteiObjName, Vector2 kakuteiObjPos)
    {
        AnimationData[] jumpAnim_Datas = Data.getJumpAnimationData_byAnimationDatas(animationdatas);

        // Stays empty when the helper returns null or an empty array; check_ZukanIDList then
        // passes every candidate.
        List<string> ZukanIDs = new List<string>();
        if (jumpAnim_Datas != null)
        {
            if (jumpAnim_Datas.Length > 0)
            {
                foreach (AnimationData anim in jumpAnim_Datas)
                {
                    if (!ZukanIDs.Contains(anim.zukanId))
                    {
                        ZukanIDs.Add(anim.zukanId);
                    }
                }
            }
        }

        //各データを１度だけ取得する
        Data.getZukanData_All();
        Data.getObjectPosData_All();


        if (kakuteiObjName == null)
        {
            setObjectEngawa(datetime, ZukanIDs, string.Empty, Vector2.zero);
            setObjectSora(BGsoraName, ZukanIDs, string.Empty, Vector2.zero);
        }
        else
        {
            // A name in either sky-side list goes to setObjectSora, and the Obj_Engawa side gets
            // an empty name, which means pick at random.
            if (Data.ImageName_ObjSora.Contains(kakuteiObjName) || Data.ImageName_Silhouette.Contains(kakuteiObjName))
            {
                //背景専用のオブジェクトなら
                setObjectEngawa(datetime, ZukanIDs, string.Empty, Vector2.zero);
                setObjectSora(BGsoraName, ZukanIDs, kakuteiObjName, kakuteiObjPos);
            }
            else if (Data.ImageName_ObjEngawa.Contains(kakuteiObjName))
            {
                //縁側専用のオブジェクトなら
                setObjectEngawa(datetime, ZukanIDs, kakuteiObjName, kakuteiObjPos);
                setObjectSora(BGsoraName, ZukanIDs, string.Empty, Vector2.zero);
            }
            else
            {
                // A name found in no list is handled like null, so both sides pick at random.
                setObjectEngawa(datetime, ZukanIDs, string.Empty, Vector2.zero);
                setObjectSora(BGsoraName, ZukanIDs, string.Empty, Vector2.zero);
            }
        }

    }

    //アニメーションの図鑑IDと競合しないか確認する
    private bool check_ZukanIDList(int genre, List<string> Not_zukanID, List<string> zukanID_List)
    {


        // Returns false on the first listed ID whose zukan entry has the excluded genre or appears
        // in Not_zukanID. IDs with no zukan entry are skipped, and an empty list returns true.
        // Example: the list holds one ID whose genre equals the given genre, so the candidate is
        // dropped.
        foreach (string id in zukanID_List)
        {
            ZukanData Zukandata = Data.getZukanData_byid(id);
            if (Zukandata != null)
            {
                if (Zukandata.genre == genre)
                {
                    return false;
                }

                if (Not_zukanID.Contains(id))
                {
                    return false;
                }
            }

            
        }

        
        return true;
    }



    //縁側部分のオブジェクトを設定する
    private void setObjectEngawa(System.DateTime datetime, List<string> zukanID_List, string kakuteiObjName, Vector2 kakuteiObjPos)
    {
        // Starts as blank. A requested name whose lookup returns null leaves it blank, so the name
        // test below sends that case to the random pick.
        Sprite sprite = Data.getSprite_bypath("blank");
        Vector3 planeObjectPos = Vector3.zero;
        if (kakuteiObjName != null)
        {
            if (!kakuteiObjName.Equals(string.Empty))
            {
                //引数で指定されていたら
                Sprite sp = Data.getSprite_bypath(kakuteiObjName);
                if (sp != null)
                {
                    sprite = sp;
                }
            }
        }

        if (sprite.name.Equals("blank"))
        {
            // Maps image name to offset from the Obj_Engawa base. Entries without position data
            // get a zero offset and always qualify; entries with position data must also pass
            // check_ZukanIDList.
            Dictionary<string, Vector3> spriteDic = new Dictionary<string, Vector3>();
            ZukanData[] zukandatas = Data.getZukanDatas_bygenre(3, (int)Flag.onOffFlag.OFF);
            int month = datetime.Month;
            foreach (ZukanData zukan in zukandatas)
            {
                //スキマ祭り抜きのデータから
                ObjectPosData objpospos = Data.getObjectPosData_byname(zukan.ImageFName);
                string seasonName = zukan.TextData1;
                // Both the ASCII space and the full-width space are removed, so padded season
                // labels in the data still match the literals below.
                seasonName = seasonName.Replace(" ", string.Empty);
                seasonName = seasonName.Replace("　", string.Empty);
                // Entries with this label qualify in every month; all other labels are checked
                // against the month.
                if (seasonName.Equals("いつでも"))
                {
                    //季節関係なし
                    if (objpospos == null)
                    {
                        spriteDic.Add(zukan.ImageFName, Vector3.zero);
                    }
                    else
                    {
                        //スキマ祭りのデータの場合
                        if (check_ZukanIDList(objpospos.Not_ZukanGenre, objpospos.Not_ZukanIDs, zukanID_List))
                        {
                            spriteDic.Add(zukan.ImageFName, objpospos.pos);
                        }
                    }

                }
                else
                {
                    //季節関係あり
                    switch (month)
                    {
                        // Months 3–5, 6–8, 9–11 and 12–2 each accept only their own season label.
                        // For example, a datetime in month 7 keeps only entries whose label equals
                        // the one tested in the 6–8 case.
                        case 3:
                        case 4:
                        case 5:

                            if (seasonName.Equals("はる"))
                            {
                                //3月から5月なら
                                if (objpospos == null)
                                {
                                    spriteDic.Add(zukan.ImageFName, Vector3.zero);
                                }
                                else
                                {
                                    //スキマ祭りのデータの場合
                                    if (check_ZukanIDList(objpospos.Not_ZukanGenre, objpospos.Not_ZukanIDs, zukanID_List))
                                    {
                                        spriteDic.Add(zukan.ImageFName, objpospos.pos);
                                    }
                                }
                            }
                            break;
                        case 6:
                        case 7:
                        case 8:
                            if (seasonName.Equals("なつ"))
                            {
                                //6月から8月なら
                                if (objpospos == null)
                                {
                                    spriteDic.Add(zukan.ImageFName, Vector3.zero);
                                }
                                else
                                {
                                    //スキマ祭りのデータの場合
                                    if (check_ZukanIDList(objpospos.Not_ZukanGenre, objpospos.Not_ZukanIDs, zukanID_List))
                                    {
                                        spriteDic.Add(zukan.ImageFName, objpospos.pos);
                                    }
                                }
                            }
                            break;
                        case 9:
                        case 10:
                        case 11:

                            if (seasonName.Equals("あき"))
                            {
                                //9月から11月なら
                                if (objpospos == null)
                                {
                                    spriteDic.Add(zukan.ImageFName, Vector3.zero);
                                }
                                else
                                {
                                    //スキマ祭りのデータの場合
                                    if (check_ZukanIDList(objpospos.Not_ZukanGenre, objpospos.Not_ZukanIDs, zukanID_List))
                                    {
                                        spriteDic.Add(zukan.ImageFName, objpospos.pos);
                                    }
                                }
                            }
                            break;
                        case 12:
                        case 1:
                        case 2:

                            if (seasonName.Equals("ふゆ"))
                            {
                                //12月から2月なら
                                if (objpospos == null)
                                {
                                    spriteDic.Add(zukan.ImageFName, Vector3.zero);
                                }
                                else
                                {
                                    //スキマ祭りのデータの場合
                                    if (check_ZukanIDList(objpospos.Not_ZukanGenre, objpospos.Not_ZukanIDs, zukanID_List))
                                    {
                                        spriteDic.Add(zukan.ImageFName, objpospos.pos);
                                    }
                                }
                            }
                            break;
                        default:
                            break;
                    }

                }
            }

            if (spriteDic.Count > 0)
            {
                //30％で出現する
                if (UnityEngine.Random.Range(0, 100) < 30)
                {
                    string visibleObj = spriteDic.Keys.ElementAt(UnityEngine.Random.Range(0, spriteDic.Count));
                    sprite = Data.getSprite_bypath(visibleObj);
                    planeObjectPos = spriteDic[visibleObj];
                }
                else
                {
                    // A failed roll and an empty candidate set both end as blank, but the offset
                    // stays zero, so Obj_Engawa returns to its base position.
                    sprite = Data.getSprite_bypath("blank");
                }
            }
            else
            {
                sprite = Data.getSprite_bypath("blank");
            }
        }
        else
        {
            // The requested sprite was found, so the given position becomes the offset from the
            // base, with z set to 0.
            planeObjectPos = new Vector3(kakuteiObjPos.x, kakuteiObjPos.y, 0);
        }

        // Must come before the localPosition write below; otherwise the first call would store an
        // already offset position as the base.
        getDefaultPos();
        Obj_Engawa.GetComponent<Image>().sprite = sprite;
        // Size follows the sprite bounds times 100; for example, bounds of 2.5 by 1.2 give a 250
        // by 120 rect.
        Obj_Engawa.GetComponent<RectTransform>().sizeDelta = sprite.bounds.size * 100;
        Obj_Engawa.transform.localPosition = Obj_Engawa_DefPos + planeObjectPos;

    }

    
    //図鑑出現状況にプラス1する
    public void ZukanShowCnt_plus_Object()
    {
        // Reads the sprite now on Obj_Engawa, so the result reflects the last setObjectEngawa
        // call. Only the first genre-3 entry with the ON flag whose image name matches is counted.
        string spriteName = Obj_Engawa.GetComponent<Image>().sprite.name;

        ZukanData[] zukandatas = Data.getZukanDatas_bygenre(3, (int)Flag.onOffFlag.ON);
        for (int i = 0; i < zukandatas.Length; i++)
        {
            if (zukandatas[i].ImageFName.Equals(spriteName))
            {
                //図鑑に出現した表示にする
                GameControll.ZukanShowCnt_plus(zukandatas[i].id);
                break;
            }
        }
    }



    private void setObjectSora(string BGsoraName, List<string> zukanID_List, string kakuteiObjName, Vector2 kakuteiObjPos)
    {

        Sprite sprite = Data.getSprite_bypath("blank");
        Vector3 planeObjectPos = Vector3.zero;
        // Only Normal mode places sky objects; any other mode blanks both sky images and leaves
        // their positions as they are.
        if (NiwasakiMain.getNiwasakiMode() == Flag.niwasakiMode.Normal)
        {
            //通常コントロールのとき（スキマ祭りでは動作させない）
            if (kakuteiObjName != null)
            {
                if (!kakuteiObjName.Equals(string.Empty))
                {
                    //引数で指定されていたら
                    Sprite sp = Data.getSprite_bypath(kakuteiObjName);
                    if (sp != null)
                    {
                        sprite = sp;
                    }

                    // If the lookup failed, sprite is still blank; placement is skipped and
                    // control falls into the random pick below.
                    if (!sprite.name.Equals("blank"))
                    {
                        // Names in ImageName_ObjSora go to Obj_Sora, and any other name reaching
                        // here goes to Obj_Silhouette. Both add 640 to y and set localPosition
                        // directly, not relative to a stored base. For example, a requested (10,
                        // 20) lands at (10, 660, 0).
                        if (Data.ImageName_ObjSora.Contains(kakuteiObjName))
                        {
                            //スキマ祭りのオブジェクトなら
                            planeObjectPos = new Vector3(kakuteiObjPos.x, kakuteiObjPos.y + 640, 0);
                            Obj_Sora.GetComponent<Image>().sprite = sprite;
                            Obj_Sora.GetComponent<RectTransform>().sizeDelta = sprite.bounds.size * 100;
                            Obj_Sora.transform.localPosition = planeObjectPos;
                            Obj_Silhouette.GetComponent<Image>().sprite = Data.getSprite_bypath("blank");
                        }
                        else
                        {
                            //スキマ祭りのシルエットなら
                            planeObjectPos = new Vector3(kakuteiObjPos.x, kakuteiObjPos.y + 640, 0);
                            Obj_Silhouette.GetComponent<Image>().sprite = sprite;
                            Obj_Silhouette.GetComponent<RectTransform>().sizeDelta = sprite.bounds.size * 100;
                            Obj_Silhouette.transform.localPosition = planeObjectPos;
                            Obj_Sora.GetComponent<Image>().sprite = Data.getSprite_bypath("blank");
                        }
                    }

                }

            }
            if (sprite.name.Equals("blank"))
            {
                // Candidates come from two ObjectPosData genre sets. An entry qualifies when its
                // pairBG list is empty (any background) or contains BGsoraName, and when it passes
                // check_ZukanIDList.
                Dictionary<string, Vector3> spriteDic = new Dictionary<string, Vector3>();
                ObjectPosData[] silhouettedatas = Data.getObjectPosData_bygenre(2);
                ObjectPosData[] spikeharedatas = Data.getObjectPosData_bygenre(3);

                //スキマ祭りのシルエットデータから
                foreach (ObjectPosData objpos in silhouettedatas)
                {
                    //BGデータが無い、もしくはBGデータが該当しているなら
                    if (objpos.pairBG.Count == 0 || objpos.pairBG.Contains(BGsoraName))
                    {
                        //アニメーションの図鑑IDと競合しないか確認する
                        if (check_ZukanIDList(objpos.Not_ZukanGenre, objpos.Not_ZukanIDs, zukanID_List))
                        {
                            spriteDic.Add(objpos.name, objpos.pos);
                        }
                    }

                }

                //スキマ祭りのマトリキサウルスから
                foreach (ObjectPosData objpos in spikeharedatas)
                {
                    if (objpos.pairBG.Count == 0 || objpos.pairBG.Contains(BGsoraName))
                    {
                        //アニメーションの図鑑IDと競合しないか確認する
                        if (check_ZukanIDList(objpos.Not_ZukanGenre, objpos.Not_ZukanIDs, zukanID_List))
                        {
                            spriteDic.Add(objpos.name, objpos.pos);
                        }
                    }

                }


                if (spriteDic.Count > 0)
                {
                    //25％で出現する
                    if (UnityEngine.Random.Range(0, 100) < 25)
                    {
                        string visibleObj = spriteDic.Keys.ElementAt(UnityEngine.Random.Range(0, spriteDic.Count));
                        sprite = Data.getSprite_bypath(visibleObj);
                        if (sprite.name.Equals("blank"))
                        {

                        }
                        else
                        {
                            // The target image is chosen by membership in ImageName_Silhouette,
                            // not by which of the two candidate sets the entry came from.
                            if (Data.ImageName_Silhouette.Contains(visibleObj))
                            {
                                //シルエットを出す
                                planeObjectPos = Vector3.up * 640 + spriteDic[visibleObj];
                                Obj_Silhouette.GetComponent<Image>().sprite = sprite;
                                Obj_Silhouette.GetComponent<RectTransform>().sizeDelta = sprite.bounds.size * 100;
                                Obj_Silhouette.transform.localPosition = planeObjectPos;
                                Obj_Sora.GetComponent<Image>().sprite = Data.getSprite_bypath("blank");
                            }
                            else
                            {
                                //スキマ祭りのマトリキサウルスを出す
                                planeObjectPos = Vector3.up * 640 + spriteDic[visibleObj];
                                Obj_Sora.GetComponent<Image>().sprite = sprite;
                                Obj_Sora.GetComponent<RectTransform>().sizeDelta = sprite.bounds.size * 100;
                                Obj_Sora.transform.localPosition = planeObjectPos;
                                Obj_Silhouette.GetComponent<Image>().sprite = Data.getSprite_bypath("blank");
                            }
                        }
                    }
                    else
                    {
                        // A failed roll clears both sky images, so a sprite from an earlier call
                        // does not stay visible.
                        sprite = Data.getSprite_bypath("blank");
                        Obj_Sora.GetComponent<Image>().sprite = sprite;
                        Obj_Silhouette.GetComponent<Image>().sprite = sprite;
                    }
                }
                else
                {
                    // No candidate matched the background or passed the clash check, so both sky
                    // images are cleared.
                    sprite = Data.getSprite_bypath("blank");
                    Obj_Sora.GetComponent<Image>().sprite = sprite;
                    Obj_Silhouette.GetComponent<Image>().sprite = sprite;
                }
            }
            else
            {
                planeObjectPos = new Vector3(kakuteiObjPos.x, kakuteiObjPos.y, 0);
            }
        }
        else
        {
            //スキマ祭り中はオブジェクトを出さない
            sprite = Data.getSprite_bypath("blank");
            Obj_Sora.GetComponent<Image>().sprite = sprite;
            Obj_Silhouette.GetComponent<Image>().sprite = sprite;
        }


    }




}
