/*
 * Writes a debug line each frame that compares Unity's orientation and screen size with the game's
 * relative values from ScrnOrientController's singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class QualityTestReport : MonoBehaviour {

	public Text QualLevelText;

	// Update is called once per frame
	void Update () {
		QualLevelText.text = "Device Orientation: " + Input.deviceOrientation
			+ " ScreenOrientation: " + Screen.orientation
			+ " myDeviceOrientation: " + ScrnOrientController.Instance.myDeviceOrientation
			+ " myRelativeScreenOrientation: " + ScrnOrientController.Instance.myRelativeScreenOrientation
			+ " Screen.height: " + Screen.height + " Screen.width: " + Screen.width
			+ " myScreen.height: " + ScrnOrientController.Instance.myScreen.height
			+ " myScreen.width: " + ScrnOrientController.Instance.myScreen.width;
	}
}
