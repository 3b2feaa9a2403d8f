/*
 * Opens a fixed store web page through Application.OpenURL when GoToSteamPage is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreManager : MonoBehaviour {
	public void GoToSteamPage() {
		Application.OpenURL("http://steamcommunity.com/sharedfiles/filedetails/?id=688736382");
	}
}
