/*
 * Keeps a child Image or Text coloured to match the interactable state of a parent Button,
 * rechecking the state every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Button_ChildObject : MonoBehaviour
{
    [SerializeField] private Button ParentButtonObj;        //親ボタン参照して色を変えたりする　ボタンの機能じゃないので設定してないと沈黙する
    private Image thisImage;
    private Text thisText;
    /// <summary>
    /// Set once in Start; when neither component exists, Update does nothing.
    /// </summary>
    private bool isnotNull;        //テキストかイメージのどちらかあればOK


    void Start()
    {
        thisImage = GetComponent<Image>();
        thisText = GetComponent<Text>();

        if (thisImage != null || thisText != null)
        {
            isnotNull = true;
        }
        else
        {
            isnotNull = false;
        }
    }

    //参照値はイベントが起こったことによって値が変化する可能性があるのでUPDATE
    void Update()
    {
        if (isnotNull)
        {
            //イメージの変色処理　テキストのattr.colorはロード時に取れないので変更は親のイメージ用のカラーから入れてあげる
            if (thisImage != null)
            {
                if (ParentButtonObj.IsInteractable())
                {
                    // The Image takes the parent's full normal or disabled colour, all four
                    // channels.
                    thisImage.color = new Color(ParentButtonObj.colors.normalColor.r, ParentButtonObj.colors.normalColor.g, ParentButtonObj.colors.normalColor.b, ParentButtonObj.colors.normalColor.a);
                }
                else
                {
                    thisImage.color = new Color(ParentButtonObj.colors.disabledColor.r, ParentButtonObj.colors.disabledColor.g, ParentButtonObj.colors.disabledColor.b, ParentButtonObj.colors.disabledColor.a);
                }
            }

            //テキストの変色処理
            if (thisText != null)
            {
                if (ParentButtonObj.IsInteractable())
                {
                    // The Text keeps its own RGB and takes only the alpha of the parent's normal
                    // or disabled colour.
                    thisText.color = new Color(thisText.color.r, thisText.color.g, thisText.color.b, ParentButtonObj.colors.normalColor.a);
                }
                else
                {
                    thisText.color = new Color(thisText.color.r, thisText.color.g, thisText.color.b, ParentButtonObj.colors.disabledColor.a);
                }
            }
        }
    }
}
