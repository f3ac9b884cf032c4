/*
 * Shows one album entry inside a box sized to the screen's aspect ratio and scaled to fit a 243 by
 * 324 area, and forwards that entry to AlbumSSMenu when pressed.
 */
using UnityEngine;

public class AlbumContent : MonoBehaviour {
    [SerializeField] GameObject ContentsParentObj;
    [SerializeField] setAlbumData setAlbumDataScript;
    AlbumData this_albumdata;

    [SerializeField] AlbumSSMenu AlbumSSMenuScript;

    // Use this for initialization
    void Start ()
    {
        // Height 1300, with the width scaled by the screen aspect: a 1920 by 1080 screen gives
        // about 2311 by 1300.
        ContentsParentObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1300f * Screen.width / Screen.height, 1300);
    }

    public bool setImage_byAlbumData(AlbumData albumdata)
    {
        // An entry with the same AlbumName as the one shown returns true without redrawing.
        if (this_albumdata == null || !albumdata.AlbumName.Equals(this_albumdata.AlbumName))
        {
            if (albumdata != null)
            {
                gameObject.SetActive(true);
                this_albumdata = albumdata;

                Vector2 tmp_size = ContentsParentObj.GetComponent<RectTransform>().sizeDelta;

                // Scale follows whichever side is tighter. For 2311 by 1300, 243 x 1300 = 315900
                // is less than 324 x 2311 = 748764, so width rules and the scale is 243 / 2311.
                if (243 * tmp_size.y > 324 * tmp_size.x)
                {
                    ContentsParentObj.transform.localScale = new Vector3(324 / tmp_size.y, 324 / tmp_size.y, 1);
                }
                else
                {
                    ContentsParentObj.transform.localScale = new Vector3(243 / tmp_size.x, 243 / tmp_size.x, 1);
                }

                setAlbumDataScript.setImage_byAlbumData(albumdata);

                return true;
            }
            else
            {
                Hide();
                return false;
            }
        }
        else
        {
            return true;
        }


    }

    public void Hide()
    {
        this_albumdata = null;
        setAlbumDataScript.unsetImage();
        gameObject.SetActive(false);
    }

    public void pushThis()
    {
        AlbumSSMenuScript.setAlbumData(this_albumdata);
    }

}
