/*
 * Copies three character images and one further image onto matching shadow images on a right and a
 * left door, and shows flash layers over them. shadowOn turns a two-digit code into flash flags
 * and, only when NiwasakiMain reports the NIWASAKI mode, copies each active source's sprite, size,
 * scale, position and rotation onto both door copies and raises isOn_Shadow. While that flag is
 * set, LateUpdate keeps the copies following their sources every frame. It runs after every Update
 * of the frame, so it sees where the sources were moved that frame. shadowOff clears the flag,
 * blanks and hides the shadows and hides both door fronts, and a code of 0 or any unlisted code
 * goes there too.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoorShadow : MonoBehaviour
{
    /// <summary>
    /// Raised only by shadowOn in the NIWASAKI mode and cleared only by shadowOff; it alone decides
    /// whether LateUpdate tracks the sources.
    /// </summary>
    private bool isOn_Shadow = false;
    /// <summary>
    /// Each source (CharaA_Obj, CharaB_Obj, CharaC_Obj, TokusyuObj) has one shadow Image per door,
    /// R and L, and both always get the same sprite, size and transform values. Every reference
    /// here is used without a null check, so all must be assigned in the Inspector.
    /// </summary>
    [SerializeField] private Image RDoor_CA_shadow;
    [SerializeField] private Image RDoor_CB_shadow;
    [SerializeField] private Image RDoor_CC_shadow;
    [SerializeField] private Image LDoor_CA_shadow;
    [SerializeField] private Image LDoor_CB_shadow;
    [SerializeField] private Image LDoor_CC_shadow;
    [SerializeField] private GameObject RDoor_front;
    [SerializeField] private GameObject LDoor_front;
    [SerializeField] private Image CharaA_Obj;
    [SerializeField] private Image CharaB_Obj;
    [SerializeField] private Image CharaC_Obj;
    /// <summary>
    /// Flash objects per character and door; shadowOn sets their active state from the decoded
    /// code, and only for a character whose source image is active.
    /// </summary>
    [SerializeField] private GameObject CA_FlashObj_R;
    [SerializeField] private GameObject CB_FlashObj_R;
    [SerializeField] private GameObject CC_FlashObj_R;
    [SerializeField] private GameObject CA_FlashObj_L;
    [SerializeField] private GameObject CB_FlashObj_L;
    [SerializeField] private GameObject CC_FlashObj_L;
    /// <summary>
    /// The TokusyuObj flash images take their sprite from a lookup keyed by the source sprite's
    /// name, not straight from the source.
    /// </summary>
    [SerializeField] private Image RDoor_TokusyuObj_shadow;
    [SerializeField] private Image RDoor_TokusyuObj_flash;
    [SerializeField] private Image LDoor_TokusyuObj_shadow;
    [SerializeField] private Image LDoor_TokusyuObj_flash;
    [SerializeField] private Image TokusyuObj;
    
    /// <summary>
    /// The tens digit of num chooses the TokusyuObj flash (1 off, 2 on) and the units digit 0 to 7
    /// chooses the character flashes: 0 none, 1 A, 2 B, 3 C, 4 A+B, 5 B+C, 6 C+A, 7 A+B+C. Example:
    /// 25 gives the B and C flashes with the TokusyuObj flash on, while 18, 30 or -1 fall to
    /// default and switch everything off.
    /// </summary>
    public void shadowOn(int num)
    {
		bool isFlash_A = false;
		bool isFlash_B = false;
		bool isFlash_C = false;
	    bool isFlash_Tokusyu = false;

        switch (num)
        {
			// Code 0 calls shadowOff whatever the mode, unlike the drawing below, which runs only
			// in the NIWASAKI mode.
			case 0:
				shadowOff();
				return;
			case 10:	//なし
				isFlash_A = false;
				isFlash_B = false;
				isFlash_C = false;
				isFlash_Tokusyu = false;
				break;
			case 11:	//影A
				isFlash_A = true;
				isFlash_B = false;
				isFlash_C = false;
				isFlash_Tokusyu = false;
				break;
			case 12:	//影B
				isFlash_A = false;
				isFlash_B = true;
				isFlash_C = false;
				isFlash_Tokusyu = false;
				break;
			case 13:	//影C
				isFlash_A = false;
				isFlash_B = false;
				isFlash_C = true;
				isFlash_Tokusyu = false;
				break;
			case 14:	//影A+B
				isFlash_A = true;
				isFlash_B = true;
				isFlash_C = false;
				isFlash_Tokusyu = false;
				break;
			case 15:	//影B+C
				isFlash_A = false;
				isFlash_B = true;
				isFlash_C = true;
				isFlash_Tokusyu = false;
				break;
			case 16:	//影C+A
				isFlash_A = true;
				isFlash_B = false;
				isFlash_C = true;
				isFlash_Tokusyu = false;
				break;
			case 17:	//影A+B+C
				isFlash_A = true;
				isFlash_B = true;
				isFlash_C = true;
				isFlash_Tokusyu = false;
				break;
			case 20:	//なし
				isFlash_A = false;
				isFlash_B = false;
				isFlash_C = false;
				isFlash_Tokusyu = true;
				break;
			case 21:	//影A
				isFlash_A = true;
				isFlash_B = false;
				isFlash_C = false;
				isFlash_Tokusyu = true;
				break;
			case 22:	//影B
				isFlash_A = false;
				isFlash_B = true;
				isFlash_C = false;
				isFlash_Tokusyu = true;
				break;
			case 23:	//影C
				isFlash_A = false;
				isFlash_B = false;
				isFlash_C = true;
				isFlash_Tokusyu = true;
				break;
			case 24:	//影A+B
				isFlash_A = true;
				isFlash_B = true;
				isFlash_C = false;
				isFlash_Tokusyu = true;
				break;
			case 25:	//影B+C
				isFlash_A = false;
				isFlash_B = true;
				isFlash_C = true;
				isFlash_Tokusyu = true;
				break;
			case 26:	//影C+A
				isFlash_A = true;
				isFlash_B = false;
				isFlash_C = true;
				isFlash_Tokusyu = true;
				break;
			case 27:	//影A+B+C
				isFlash_A = true;
				isFlash_B = true;
				isFlash_C = true;
				isFlash_Tokusyu = true;
				break;
			default:
				shadowOff();
				return;
        }


        // Outside the NIWASAKI mode a valid code changes nothing: the flags are dropped and
        // isOn_Shadow keeps its old value, so LateUpdate tracking carries on if it was already on.
        if (NiwasakiMain.getNiwasakiMode() == (int)Niwasaki_MODE.NIWASAKI)
        {
            isOn_Shadow = true;
            //Aキャラ
            if (CharaA_Obj.gameObject.activeSelf)
            {
                // activeSelf reads the source's own flag, so a source under an inactive parent
                // still counts as shown here.
                RDoor_CA_shadow.gameObject.SetActive(true);
                LDoor_CA_shadow.gameObject.SetActive(true);

                Vector2 sizeDelta = CharaA_Obj.gameObject.GetComponent<RectTransform>().sizeDelta;
                Sprite sprite = CharaA_Obj.sprite;
                // The x scale is used for both x and y, so the shadow stays uniformly scaled even
                // when the source is not. For example, a source scale of (0.8, 0.5, 1) gives a
                // shadow scale of (0.8, 0.8, 1), and LateUpdate compares only x for the same
                // reason.
                Vector3 localscale = new Vector3(CharaA_Obj.transform.localScale.x, CharaA_Obj.transform.localScale.x, 1);
                RDoor_CA_shadow.sprite = sprite;
                RDoor_CA_shadow.gameObject.GetComponent<RectTransform>().sizeDelta = sizeDelta;
                RDoor_CA_shadow.transform.localScale = localscale;
                LDoor_CA_shadow.sprite = sprite;
                LDoor_CA_shadow.gameObject.GetComponent<RectTransform>().sizeDelta = sizeDelta;
                LDoor_CA_shadow.transform.localScale = localscale;

                // Position and rotation are world-space values, so each shadow lands on its source
                // whatever parent the door images sit under.
                RDoor_CA_shadow.transform.position = CharaA_Obj.transform.position;
                LDoor_CA_shadow.transform.position = CharaA_Obj.transform.position;
                RDoor_CA_shadow.transform.rotation = CharaA_Obj.transform.rotation;
                LDoor_CA_shadow.transform.rotation = CharaA_Obj.transform.rotation;

				// These flash objects are set only in this branch; while CharaA_Obj is inactive
				// they keep whatever state they last had.
				CA_FlashObj_R.SetActive (isFlash_A);
				CA_FlashObj_L.SetActive (isFlash_A);
            }
            else
            {
                // An inactive source hides both of its shadows but leaves their sprites as they
                // were; only shadowOff and LateUpdate swap in the blank sprite.
                RDoor_CA_shadow.gameObject.SetActive(false);
                LDoor_CA_shadow.gameObject.SetActive(false);
            }
            //Bキャラ
            if (CharaB_Obj.gameObject.activeSelf)
            {
                // Same copy as for CharaA_Obj, applied to CharaB_Obj, its two shadows and its
                // flash objects with isFlash_B.
                RDoor_CB_shadow.gameObject.SetActive(true);
                LDoor_CB_shadow.gameObject.SetActive(true);

                Vector2 sizeDelta = CharaB_Obj.gameObject.GetComponent<RectTransform>().sizeDelta;
                Sprite sprite = CharaB_Obj.sprite;
                Vector3 localscale = new Vector3(CharaB_Obj.transform.localScale.x, CharaB_Obj.transform.localScale.x, 1);
                RDoor_CB_shadow.sprite = sprite;
                RDoor_CB_shadow.gameObject.GetComponent<RectTransform>().sizeDelta = sizeDelta;
                RDoor_CB_shadow.transform.localScale = localscale;
                LDoor_CB_shadow.sprite = sprite;
                LDoor_CB_shadow.gameObject.GetComponent<RectTransform>().sizeDelta = sizeDelta;
                LDoor_CB_shadow.transform.localScale = localscale;

                RDoor_CB_shadow.transform.position = CharaB_Obj.transform.position;
                LDoor_CB_shadow.transform.position = CharaB_Obj.transform.position;
                RDoor_CB_shadow.transform.rotation = CharaB_Obj.transform.rotation;
                LDoor_CB_shadow.transform.rotation = CharaB_Obj.transform.rotation;
                CB_FlashObj_R.SetActive (isFlash_B);
                CB_FlashObj_L.SetActive (isFlash_B);
            }
            else
            {
                RDoor_CB_shadow.gameObject.SetActive(false);
                LDoor_CB_shadow.gameObject.SetActive(false);
            }
            //Cキャラ
            if (CharaC_Obj.gameObject.activeSelf)
            {
                // Same copy again for CharaC_Obj, its two shadows and its flash objects with
                // isFlash_C.
                RDoor_CC_shadow.gameObject.SetActive(true);
                LDoor_CC_shadow.gameObject.SetActive(true);

                Vector2 sizeDelta = CharaC_Obj.gameObject.GetComponent<RectTransform>().sizeDelta;
                Sprite sprite = CharaC_Obj.sprite;
                Vector3 localscale = new Vector3(CharaC_Obj.transform.localScale.x, CharaC_Obj.transform.localScale.x, 1);
                RDoor_CC_shadow.sprite = sprite;
                RDoor_CC_shadow.gameObject.GetComponent<RectTransform>().sizeDelta = sizeDelta;
                RDoor_CC_shadow.transform.localScale = localscale;
                LDoor_CC_shadow.sprite = sprite;
                LDoor_CC_shadow.gameObject.GetComponent<RectTransform>().sizeDelta = sizeDelta;
                LDoor_CC_shadow.transform.localScale = localscale;

                RDoor_CC_shadow.transform.position = CharaC_Obj.transform.position;
                LDoor_CC_shadow.transform.position = CharaC_Obj.transform.position;
                RDoor_CC_shadow.transform.rotation = CharaC_Obj.transform.rotation;
                LDoor_CC_shadow.transform.rotation = CharaC_Obj.transform.rotation;
                CC_FlashObj_R.SetActive (isFlash_C);
                CC_FlashObj_L.SetActive (isFlash_C);
            }
            else
            {
                RDoor_CC_shadow.gameObject.SetActive(false);
                LDoor_CC_shadow.gameObject.SetActive(false);
            }
            //特殊オブジェ
            if (TokusyuObj.gameObject.activeSelf)
            {
                // Same copy as for the characters, except that this source's flash is a pair of
                // Images whose sprite is chosen below, not a pair of separate flash objects.
                RDoor_TokusyuObj_shadow.gameObject.SetActive(true);
                LDoor_TokusyuObj_shadow.gameObject.SetActive(true);

                Vector2 sizeDelta = TokusyuObj.gameObject.GetComponent<RectTransform>().sizeDelta;
                Sprite sprite = TokusyuObj.sprite;
                Vector3 localscale = new Vector3(TokusyuObj.transform.localScale.x, TokusyuObj.transform.localScale.x, 1);
                RDoor_TokusyuObj_shadow.sprite = sprite;
                RDoor_TokusyuObj_shadow.gameObject.GetComponent<RectTransform>().sizeDelta = sizeDelta;
                RDoor_TokusyuObj_shadow.transform.localScale = localscale;
                LDoor_TokusyuObj_shadow.sprite = sprite;
                LDoor_TokusyuObj_shadow.gameObject.GetComponent<RectTransform>().sizeDelta = sizeDelta;
                LDoor_TokusyuObj_shadow.transform.localScale = localscale;

                RDoor_TokusyuObj_shadow.transform.position = TokusyuObj.transform.position;
                LDoor_TokusyuObj_shadow.transform.position = TokusyuObj.transform.position;
                RDoor_TokusyuObj_shadow.transform.rotation = TokusyuObj.transform.rotation;
                LDoor_TokusyuObj_shadow.transform.rotation = TokusyuObj.transform.rotation;

                // TokusyuObj.sprite must be set, since its name is read here. When position data
                // is found, the flash sprite comes from Data.getSprite_bypath with its
                // flashImage_name and the source name. When no data is found, both flash images
                // reuse the source sprite itself.
                ObjectPosData data = Data.getObjectPosData_byname(TokusyuObj.sprite.name);
                if (data != null)
                {

                    Sprite Sprite_Flash = Data.getSprite_bypath(data.flashImage_name, TokusyuObj.sprite.name);
                    RDoor_TokusyuObj_flash.sprite = Sprite_Flash;
                    LDoor_TokusyuObj_flash.sprite = Sprite_Flash;
                }
                else
                {
                    RDoor_TokusyuObj_flash.sprite = sprite;
                    LDoor_TokusyuObj_flash.sprite = sprite;
                }
                // The flash images are shown or hidden from isFlash_Tokusyu only here; with
                // TokusyuObj inactive their active state is left untouched.
                RDoor_TokusyuObj_flash.gameObject.SetActive (isFlash_Tokusyu);
                LDoor_TokusyuObj_flash.gameObject.SetActive (isFlash_Tokusyu);
            }
            else
            {
                RDoor_TokusyuObj_shadow.gameObject.SetActive(false);
                LDoor_TokusyuObj_shadow.gameObject.SetActive(false);
            }
            // Both door fronts are switched on whenever the NIWASAKI branch runs, even if none of
            // the four sources is active.
            RDoor_front.gameObject.SetActive(true);
            LDoor_front.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 影OFFにする
    /// </summary>
    public void shadowOff()
    {
        // Clearing the flag stops the per-frame tracking in LateUpdate until shadowOn raises it
        // again.
        isOn_Shadow = false;
        // Every shadow sprite is swapped for the one Data returns for "blank", so a hidden image
        // does not keep a character sprite.
        Sprite blank = Data.getSprite_bypath("blank");
        RDoor_CA_shadow.sprite = blank;
        RDoor_CB_shadow.sprite = blank;
        RDoor_CC_shadow.sprite = blank;
        RDoor_CA_shadow.gameObject.SetActive(false);
        RDoor_CB_shadow.gameObject.SetActive(false);
        RDoor_CC_shadow.gameObject.SetActive(false);
        LDoor_CA_shadow.sprite = blank;
        LDoor_CB_shadow.sprite = blank;
        LDoor_CC_shadow.sprite = blank;
        LDoor_CA_shadow.gameObject.SetActive(false);
        LDoor_CB_shadow.gameObject.SetActive(false);
        LDoor_CC_shadow.gameObject.SetActive(false);
        RDoor_front.gameObject.SetActive(false);
        LDoor_front.gameObject.SetActive(false);

        // The TokusyuObj flash images get the blank sprite too, but their active state is left as
        // it is until shadowOn sets it.
        RDoor_TokusyuObj_shadow.sprite = blank;
        RDoor_TokusyuObj_flash.sprite = blank;
        LDoor_TokusyuObj_shadow.sprite = blank;
        LDoor_TokusyuObj_flash.sprite = blank;
        RDoor_TokusyuObj_shadow.gameObject.SetActive(false);
        LDoor_TokusyuObj_shadow.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sprite and size are recopied only when the sprite name changes, and scale only when x
    /// changes. Position and rotation are copied every frame.
    /// </summary>
    void LateUpdate()
    {
        if (isOn_Shadow)
        {
            // Looked up each frame for the branches that blank the shadows of a source that has
            // gone inactive.
            Sprite sprite_blank = Data.getSprite_bypath("blank");
            if (CharaA_Obj.gameObject.activeSelf)
            {
                // Names are compared, not sprite references, and only on the R shadow, since both
                // doors always get the same sprite. A different sprite with the same name is
                // therefore not recopied.
                if (!RDoor_CA_shadow.sprite.name.Equals(CharaA_Obj.sprite.name))
                {
                    // sizeDelta is copied only together with a sprite change, so a source resized
                    // without a new sprite keeps the old size on its shadows.
                    Vector2 sizeDelta_temp = CharaA_Obj.gameObject.GetComponent<RectTransform>().sizeDelta;
                    Sprite sprite_temp = CharaA_Obj.sprite;
                    RDoor_CA_shadow.sprite = sprite_temp;
                    RDoor_CA_shadow.gameObject.GetComponent<RectTransform>().sizeDelta = sizeDelta_temp;
                    LDoor_CA_shadow.sprite = sprite_temp;
                    LDoor_CA_shadow.gameObject.GetComponent<RectTransform>().sizeDelta = sizeDelta_temp;
                }
                // Only x is compared, because the shadows' y scale is always set equal to their x
                // scale.
                if (RDoor_CA_shadow.transform.localScale.x != CharaA_Obj.transform.localScale.x)
                {
                    Vector3 localscale = new Vector3(CharaA_Obj.transform.localScale.x, CharaA_Obj.transform.localScale.x, 1);
                    RDoor_CA_shadow.transform.localScale = localscale;		
                    LDoor_CA_shadow.transform.localScale = localscale;				
                }
                // Copied on every frame, so moving or rotating a source needs no further call to
                // keep its shadows aligned.
                RDoor_CA_shadow.transform.position = CharaA_Obj.transform.position;
                LDoor_CA_shadow.transform.position = CharaA_Obj.transform.position;
                RDoor_CA_shadow.transform.rotation = CharaA_Obj.transform.rotation;
                LDoor_CA_shadow.transform.rotation = CharaA_Obj.transform.rotation;
            }
            else
            {
                // This branch blanks and hides the shadows, but no line in LateUpdate calls
                // SetActive(true), so showing them again is left to shadowOn.
                RDoor_CA_shadow.sprite = sprite_blank;
                LDoor_CA_shadow.sprite = sprite_blank;
                RDoor_CA_shadow.gameObject.SetActive(false);
                LDoor_CA_shadow.gameObject.SetActive(false);
            }

            // Same tracking as for CharaA_Obj, applied to CharaB_Obj and its two shadows.
            if (CharaB_Obj.gameObject.activeSelf)
            {
                if (!RDoor_CB_shadow.sprite.name.Equals(CharaB_Obj.sprite.name))
                {
                    Vector2 sizeDelta_temp = CharaB_Obj.gameObject.GetComponent<RectTransform>().sizeDelta;
                    Sprite sprite_temp = CharaB_Obj.sprite;
                    RDoor_CB_shadow.sprite = sprite_temp;
                    RDoor_CB_shadow.gameObject.GetComponent<RectTransform>().sizeDelta = sizeDelta_temp;
                    LDoor_CB_shadow.sprite = sprite_temp;
                    LDoor_CB_shadow.gameObject.GetComponent<RectTransform>().sizeDelta = sizeDelta_temp;
                }
                if (RDoor_CB_shadow.transform.localScale.x != CharaB_Obj.transform.localScale.x)
                {
                    Vector3 localscale = new Vector3(CharaB_Obj.transform.localScale.x, CharaB_Obj.transform.localScale.x, 1);
                    RDoor_CB_shadow.transform.localScale = localscale;		
                    LDoor_CB_shadow.transform.localScale = localscale;		
                }
                RDoor_CB_shadow.transform.position = CharaB_Obj.transform.position;
                LDoor_CB_shadow.transform.position = CharaB_Obj.transform.position;
                RDoor_CB_shadow.transform.rotation = CharaB_Obj.transform.rotation;
                LDoor_CB_shadow.transform.rotation = CharaB_Obj.transform.rotation;
            }
            else
            {
                RDoor_CB_shadow.sprite = sprite_blank;
                LDoor_CB_shadow.sprite = sprite_blank;
                RDoor_CB_shadow.gameObject.SetActive(false);
                LDoor_CB_shadow.gameObject.SetActive(false);
            }

            // Same tracking again for CharaC_Obj and its two shadows.
            if (CharaC_Obj.gameObject.activeSelf)
            {
                if (!RDoor_CC_shadow.sprite.name.Equals(CharaC_Obj.sprite.name))
                {
                    Vector2 sizeDelta_temp = CharaC_Obj.gameObject.GetComponent<RectTransform>().sizeDelta;
                    Sprite sprite_temp = CharaC_Obj.sprite;
                    RDoor_CC_shadow.sprite = sprite_temp;
                    RDoor_CC_shadow.gameObject.GetComponent<RectTransform>().sizeDelta = sizeDelta_temp;
                    LDoor_CC_shadow.sprite = sprite_temp;
                    LDoor_CC_shadow.gameObject.GetComponent<RectTransform>().sizeDelta = sizeDelta_temp;
                }
                if (RDoor_CC_shadow.transform.localScale.x != CharaC_Obj.transform.localScale.x)
                {
                    Vector3 localscale = new Vector3(CharaC_Obj.transform.localScale.x, CharaC_Obj.transform.localScale.x, 1);
                    RDoor_CC_shadow.transform.localScale = localscale;		
                    LDoor_CC_shadow.transform.localScale = localscale;		
                }
                RDoor_CC_shadow.transform.position = CharaC_Obj.transform.position;
                LDoor_CC_shadow.transform.position = CharaC_Obj.transform.position;
                RDoor_CC_shadow.transform.rotation = CharaC_Obj.transform.rotation;
                LDoor_CC_shadow.transform.rotation = CharaC_Obj.transform.rotation;
            }
            else
            {
                RDoor_CC_shadow.sprite = sprite_blank;
                LDoor_CC_shadow.sprite = sprite_blank;
                RDoor_CC_shadow.gameObject.SetActive(false);
                LDoor_CC_shadow.gameObject.SetActive(false);
            }

            // Only the TokusyuObj shadow images follow a sprite change here; the flash sprites
            // keep what shadowOn chose until shadowOn or shadowOff runs again.
            if (TokusyuObj.gameObject.activeSelf)
            {
                if (!RDoor_TokusyuObj_shadow.sprite.name.Equals(TokusyuObj.sprite.name))
                {
                    Vector2 sizeDelta_temp = TokusyuObj.gameObject.GetComponent<RectTransform>().sizeDelta;
                    Sprite sprite_temp = TokusyuObj.sprite;
                    RDoor_TokusyuObj_shadow.sprite = sprite_temp;
                    RDoor_TokusyuObj_shadow.gameObject.GetComponent<RectTransform>().sizeDelta = sizeDelta_temp;
                    LDoor_TokusyuObj_shadow.sprite = sprite_temp;
                    LDoor_TokusyuObj_shadow.gameObject.GetComponent<RectTransform>().sizeDelta = sizeDelta_temp;
                }
                if (RDoor_TokusyuObj_shadow.transform.localScale.x != TokusyuObj.transform.localScale.x)
                {
                    Vector3 localscale = new Vector3(TokusyuObj.transform.localScale.x, TokusyuObj.transform.localScale.x, 1);
                    RDoor_TokusyuObj_shadow.transform.localScale = localscale;		
                    LDoor_TokusyuObj_shadow.transform.localScale = localscale;		
                }
                RDoor_TokusyuObj_shadow.transform.position = TokusyuObj.transform.position;
                LDoor_TokusyuObj_shadow.transform.position = TokusyuObj.transform.position;
                RDoor_TokusyuObj_shadow.transform.rotation = TokusyuObj.transform.rotation;
                LDoor_TokusyuObj_shadow.transform.rotation = TokusyuObj.transform.rotation;

            }
            else
            {
                // Unlike the character branches, the flash sprites are blanked here as well,
                // though the flash images' active state is not changed.
                RDoor_TokusyuObj_shadow.sprite = sprite_blank;
                RDoor_TokusyuObj_flash.sprite = sprite_blank;
                LDoor_TokusyuObj_shadow.sprite = sprite_blank;
                LDoor_TokusyuObj_flash.sprite = sprite_blank;
                RDoor_TokusyuObj_shadow.gameObject.SetActive(false);
                LDoor_TokusyuObj_shadow.gameObject.SetActive(false);
            }
        }
    }
}
