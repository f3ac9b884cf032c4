/*
 * Builds an album photo on a fixed set of UI Images and Texts from one AlbumData, and blanks it
 * again. setImage_byAlbumData loads each sprite by path through Data.getSprite_bypath and copies
 * the stored placement onto each layer: mirrored door positions and effect positions. Characters
 * and scene objects also get a uniform scale and a RectTransform size taken from the sprite. The
 * three character tip labels show only when their text is not empty. unsetImage swaps the layer
 * sprites for the blank sprite and leaves placement alone.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class setAlbumData : MonoBehaviour
{
    [SerializeField]
    private Image Door_R, Door_L, SoraBG, SoraObj, Silhouette, SoraTokusyuObj, Yama, BG, EngawaObj, NiwaTokusyuObj, CharacterA, CharacterB, CharacterC, EffectA, EffectA2, EffectB;

    [SerializeField]
    private Text CA_TipsText, CB_TipsText, CC_TipsText;

    //引数のAlbumDataに応じて写真を組み立てるメソッド
    public void setImage_byAlbumData(AlbumData albumdata)
    {


        // 扉
        Door_R.transform.localPosition = Vector3.right * albumdata.DoorPos;		//右のドアの位置
        Door_L.transform.localPosition = -Door_R.transform.localPosition;		//左のドアの位置

        Door_R.sprite = Data.getSprite_bypath(albumdata.fName_DoorImage);       //ドアの画像
        Door_L.sprite = Door_R.sprite;                                          //左側の扉も右の扉と同じ

        SoraBG.sprite = Data.getSprite_bypath(albumdata.fName_SoraBG);          //空背景の画像
        BG.sprite = Data.getSprite_bypath(albumdata.fName_BG);                  //背景の画像
        Yama.sprite = Data.getSprite_bypath(albumdata.fName_Yama);              //山の画像

        EffectA.sprite = Data.getSprite_bypath(albumdata.fName_EffectA);        //EffectAの画像
        // Effects take only a position, with z forced to 0; their scale and size are not touched
        // here.
        EffectA.transform.localPosition = new Vector3(albumdata.EffectA_Pos.x, albumdata.EffectA_Pos.y, 0);

        EffectA2.sprite = Data.getSprite_bypath(albumdata.fName_EffectA2);
        EffectA2.transform.localPosition = new Vector3(albumdata.EffectA2_Pos.x, albumdata.EffectA2_Pos.y, 0);

        EffectB.sprite = Data.getSprite_bypath(albumdata.fName_EffectB);
        EffectB.transform.localPosition = new Vector3(albumdata.EffectB_Pos.x, albumdata.EffectB_Pos.y, 0);

        CharacterA.sprite = Data.getSprite_bypath(albumdata.CharacterA.Object_fName);
        CharacterA.transform.localPosition = new Vector3(albumdata.CharacterA.Object_Pos.x, albumdata.CharacterA.Object_Pos.y, 0);
        // Scale is uniform in x and y from Object_Scale with z kept at 1, so 0.5 halves the
        // character on screen.
        CharacterA.transform.localScale = new Vector3(albumdata.CharacterA.Object_Scale, albumdata.CharacterA.Object_Scale, 1);
        // Sizes the RectTransform to the sprite's pixel size when the sprite uses 100 pixels per
        // unit: a 256 x 128 px sprite has bounds 2.56 x 1.28, giving 256 x 128, and the bounds' z
        // is dropped in the Vector2 conversion. The sprite must not be null here because its
        // bounds are read.
        CharacterA.gameObject.GetComponent<RectTransform>().sizeDelta = CharacterA.sprite.bounds.size * 100;
        // ObjectRotation holds Euler angles in degrees, applied in Unity's z, x, y order.
        CharacterA.transform.localRotation = Quaternion.Euler(albumdata.CharacterA.ObjectRotation);

        // Equals is called on the stored text, so it must be non-null; an empty text hides the
        // label rather than showing it blank.
        if (albumdata.CA_TipsText.Equals(string.Empty))
        {
            CA_TipsText.gameObject.SetActive(false);
        }
        else
        {
            CA_TipsText.gameObject.SetActive(true);
            CA_TipsText.text = albumdata.CA_TipsText;
        }

        // Characters B and C follow the same steps as A, each with its own tip label.
        CharacterB.sprite = Data.getSprite_bypath(albumdata.CharacterB.Object_fName);
        CharacterB.transform.localPosition = new Vector3(albumdata.CharacterB.Object_Pos.x, albumdata.CharacterB.Object_Pos.y, 0);
        CharacterB.transform.localScale = new Vector3(albumdata.CharacterB.Object_Scale, albumdata.CharacterB.Object_Scale, 1f);
        CharacterB.gameObject.GetComponent<RectTransform>().sizeDelta = CharacterB.sprite.bounds.size * 100;
        CharacterB.transform.localRotation = Quaternion.Euler(albumdata.CharacterB.ObjectRotation);

        if (albumdata.CB_TipsText.Equals(string.Empty))
        {
            CB_TipsText.gameObject.SetActive(false);
        }
        else
        {
            CB_TipsText.gameObject.SetActive(true);
            CB_TipsText.text = albumdata.CB_TipsText;
        }

        CharacterC.sprite = Data.getSprite_bypath(albumdata.CharacterC.Object_fName);
        CharacterC.transform.localPosition = new Vector3(albumdata.CharacterC.Object_Pos.x, albumdata.CharacterC.Object_Pos.y, 0);
        CharacterC.transform.localScale = new Vector3(albumdata.CharacterC.Object_Scale, albumdata.CharacterC.Object_Scale, 1f);
        CharacterC.gameObject.GetComponent<RectTransform>().sizeDelta = CharacterC.sprite.bounds.size * 100;
        CharacterC.transform.localRotation = Quaternion.Euler(albumdata.CharacterC.ObjectRotation);

        if (albumdata.CC_TipsText.Equals(string.Empty))
        {
            CC_TipsText.gameObject.SetActive(false);
        }
        else
        {
            CC_TipsText.gameObject.SetActive(true);
            CC_TipsText.text = albumdata.CC_TipsText;
        }

        
        // Scene objects get position, scale and size like the characters but no rotation and no
        // tip label.
        EngawaObj.sprite = Data.getSprite_bypath(albumdata.Object_Engawa.Object_fName);
        EngawaObj.transform.localPosition = new Vector3(albumdata.Object_Engawa.Object_Pos.x, albumdata.Object_Engawa.Object_Pos.y, 0);
        EngawaObj.transform.localScale = new Vector3(albumdata.Object_Engawa.Object_Scale, albumdata.Object_Engawa.Object_Scale, 1f);
        EngawaObj.gameObject.GetComponent<RectTransform>().sizeDelta = EngawaObj.sprite.bounds.size * 100;
        

        SoraObj.sprite = Data.getSprite_bypath(albumdata.Object_Sora.Object_fName);
        SoraObj.transform.localPosition = new Vector3(albumdata.Object_Sora.Object_Pos.x, albumdata.Object_Sora.Object_Pos.y, 0);
        SoraObj.transform.localScale = new Vector3(albumdata.Object_Sora.Object_Scale, albumdata.Object_Sora.Object_Scale, 1f);
        SoraObj.gameObject.GetComponent<RectTransform>().sizeDelta = SoraObj.sprite.bounds.size * 100;
        

        Silhouette.sprite = Data.getSprite_bypath(albumdata.Silhouette.Object_fName);
        Silhouette.transform.localPosition = new Vector3(albumdata.Silhouette.Object_Pos.x, albumdata.Silhouette.Object_Pos.y, 0);
        Silhouette.transform.localScale = new Vector3(albumdata.Silhouette.Object_Scale, albumdata.Silhouette.Object_Scale, 1f);
        Silhouette.gameObject.GetComponent<RectTransform>().sizeDelta = Silhouette.sprite.bounds.size * 100;
        
        SoraTokusyuObj.sprite = Data.getSprite_bypath(albumdata.Object_SoraTokusyu.Object_fName);
        SoraTokusyuObj.transform.localPosition = new Vector3(albumdata.Object_SoraTokusyu.Object_Pos.x, albumdata.Object_SoraTokusyu.Object_Pos.y, 0);
        SoraTokusyuObj.transform.localScale = new Vector3(albumdata.Object_SoraTokusyu.Object_Scale, albumdata.Object_SoraTokusyu.Object_Scale, 1f);
        SoraTokusyuObj.gameObject.GetComponent<RectTransform>().sizeDelta = SoraTokusyuObj.sprite.bounds.size * 100;


        NiwaTokusyuObj.sprite = Data.getSprite_bypath(albumdata.Object_NiwaTokusyu.Object_fName);
        NiwaTokusyuObj.transform.localPosition = new Vector3(albumdata.Object_NiwaTokusyu.Object_Pos.x, albumdata.Object_NiwaTokusyu.Object_Pos.y, 0);
        NiwaTokusyuObj.transform.localScale = new Vector3(albumdata.Object_NiwaTokusyu.Object_Scale, albumdata.Object_NiwaTokusyu.Object_Scale, 1f);
        NiwaTokusyuObj.gameObject.GetComponent<RectTransform>().sizeDelta = NiwaTokusyuObj.sprite.bounds.size * 100;
    }

    public void unsetImage()
    {
        // Only the sprites of these 14 layers are replaced; the doors, every position, scale, size
        // and rotation, and the tip labels keep their last values until the next
        // setImage_byAlbumData.
        Sprite blank = Data.getSprite_bypath("blank");
        SoraBG.sprite = blank;
        BG.sprite = blank;
        Yama.sprite = blank;
        EffectA.sprite = blank;
        EffectA2.sprite = blank;
        EffectB.sprite = blank;
        CharacterA.sprite = blank;
        CharacterB.sprite = blank;
        CharacterC.sprite = blank;
        EngawaObj.sprite = blank;
        SoraObj.sprite = blank;
        Silhouette.sprite = blank;
        SoraTokusyuObj.sprite = blank;
        NiwaTokusyuObj.sprite = blank;
    }
}
