/*
 * Routes a UI button press to the NiwasakiMenu screen picked by the pushButton string, so several
 * buttons can share one handler; an unknown string does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class MenuButtons : MonoBehaviour {
	[SerializeField] NiwasakiMenu NiwasakiMenu;

	public string pushButton;

	public void pushMenuButton() {
		switch (pushButton) {
		case "NiwasakiButton":
			NiwasakiMenu.OpenNiwasaki ();
			break;
		case "ZukanButton":
			NiwasakiMenu.OpenZukan ();
			break;
		case "AlbumButton":
			NiwasakiMenu.OpenAlbum ();
			break;
		case "TorophyButton":
			NiwasakiMenu.OpenTorophy ();
			break;
		case "MenuButton":
			NiwasakiMenu.OpenOther ();
			break;
		default:
			break;
		}
	}
}
