/*
 * Writes the app's build version, prefixed "Ver. ", into a text element once at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionDisplay : MonoBehaviour {
	public Text VersionTextWindow;

	// Use this for initialization
	void Start () {
		VersionTextWindow.text = "Ver. " + Application.version;
	}

}
