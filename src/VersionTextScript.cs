/*
 * Shows either the app version or the version date in a UI Text and switches between them each
 * time the button handler runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionTextScript : MonoBehaviour
{
    private enum ShowingTextType
    {
        version = 0,
        date = 1,
    }

    [SerializeField]
    private Text VersionText;

    private ShowingTextType ShowingType;

    // Use this for initialization
    void Start()
    {  
        // ShowingType starts at its default value, version, so the version text is shown first.
        setText(ShowingType);
    }

    private void setText(ShowingTextType type)
    {
        switch (type)
        {
            case ShowingTextType.version:
                VersionText.text = "ver." + Data.getAppVer();
                ShowingType = ShowingTextType.version;
                break;

            case ShowingTextType.date:
                VersionText.text = Data.getVersionDate();
                ShowingType = ShowingTextType.date;
                break;
        }
    }

    /// <summary>
    /// Toggles between the two texts; setText records which one is now showing, so the next press
    /// switches back.
    /// </summary>
    public void VersionText_Button()
    {
        //テキストを切り替える
        switch (ShowingType)
        {
            case ShowingTextType.version:
                setText(ShowingTextType.date);
                break;

            case ShowingTextType.date:
                setText(ShowingTextType.version);
                break;
        }
    }
}
