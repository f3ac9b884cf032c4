/*
 * Holds the static showSaveSSDialog_flag, which AlbumSSMenu sets to false on close; its Update is
 * empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class CaptureScreenshot : MonoBehaviour
{
    [SerializeField]private NiwasakiScreenShot NiwasakiScreenShotScript;

    [SerializeField] private NiwasakiMenu NiwasakiMenu;

    [SerializeField] private GameObject SaveSSDialog;

    public static bool showSaveSSDialog_flag;


    void Update()
    {
    }
}
