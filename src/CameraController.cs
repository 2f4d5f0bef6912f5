/*
 * Switches between a main and an aquarium camera, each with its own lighting. It also keeps both
 * cameras' rotation, orthographic size, field of view and aquarium position matched to the game's
 * relative screen size and orientation. Those values come from ScrnOrientController's singleton,
 * which is fetched in Start, so setAspect runs first there and then every frame. A cached width,
 * height and orientation let the per-frame call return early when nothing changed.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {


	public enum Cameras
	{
		MAIN_CAMERA,
		AQUARIUM_CAMERA 
	}

	public Camera MainCamera;
	public Camera AquariumCamera;

	public GameObject LightingMain;
	public GameObject LightingAquarium;

	public static CameraController Instance { get; private set; }
	/// <summary>
	/// The main camera's height is used here for the field of view and by FishController to scale
	/// the capture boundary.
	/// </summary>
	public float MainCameraHeight { get; private set; }

	/// <summary>
	/// These hold the last applied state; a width of zero makes the first setAspect call apply.
	/// </summary>
	private int _width = 0, _height = 0;
	private ScreenOrientation _screenOrientation = ScreenOrientation.Portrait; // portrait by default
	private ScrnOrientController scrnOrientController;

	private float DefaultCameraSize = 25f;
	private float LandscapeFudgeSize = .25f; // not sure why this is necessary, it doesn't match the field of view look, which is pretty stretched

	void Awake ()
	{

		if (Instance != null) 
		{
			Destroy(this.gameObject);
		}
		else
		{
			Instance = this;
		}

		MainCameraHeight = 200f;
	}

	/// <summary>
	/// One camera and its lighting are enabled, and the other pair is turned off before the chosen
	/// one is turned on.
	/// </summary>
	public void ChangeCameras(Cameras cameraToSwitchTo)
	{
		switch(cameraToSwitchTo)
		{
		case Cameras.MAIN_CAMERA:

			AquariumCamera.enabled = false;
			LightingAquarium.SetActive (false);

			MainCamera.enabled = true;
			LightingMain.SetActive (true);

			break;
		case Cameras.AQUARIUM_CAMERA:

			MainCamera.enabled = false;
			LightingMain.SetActive(false);

			AquariumCamera.enabled = true;
			LightingAquarium.SetActive(true);

			break;
		default:

			break;
		}
	}

	// Use this for initialization
	void Start () 
	{
		scrnOrientController = ScrnOrientController.Instance;
		setAspect ();
	}
		
	void setAspect() {
		float fieldOfViewRad;
		int currWidth = scrnOrientController.myScreen.width;
		int currHeight = scrnOrientController.myScreen.height;
		ScreenOrientation currSO = scrnOrientController.myRelativeScreenOrientation;
		if (currWidth == _width && currHeight == _height && currSO == _screenOrientation) {
			return;
		}
		_width = currWidth;
		_height = currHeight;
		_screenOrientation = currSO;
		// ScreenOrientation is internal to game, see same-named
		// variable in ScrnOrientController.cs; we'll take orientation
		// from it although it is dynamic, so not using Screen.orientation
		// which would just always be portrait on our desktop
		switch (_screenOrientation) {
		case ScreenOrientation.Portrait:
			MainCamera.transform.rotation = Quaternion.Euler (90, 0, 0);
			AquariumCamera.transform.rotation = Quaternion.Euler (Vector3.zero);
			break;
		case ScreenOrientation.PortraitUpsideDown:
			MainCamera.transform.rotation = Quaternion.Euler (90, 180, 0);
			AquariumCamera.transform.rotation = Quaternion.Euler (0, 0, 180);
			break;
		case ScreenOrientation.LandscapeLeft:
		// Any orientation not listed, such as face up, takes the LandscapeLeft rotations.
		default:
			MainCamera.transform.rotation = Quaternion.Euler (90, -90, 0);
			AquariumCamera.transform.rotation = Quaternion.Euler (0, 0, 90);
			break;
		case ScreenOrientation.LandscapeRight:
			MainCamera.transform.rotation = Quaternion.Euler (90, 90, 0);
			AquariumCamera.transform.rotation = Quaternion.Euler (0, 0, -90);
			break;
		}
		// The branch is chosen by the real Screen size. Here the size stays 25 and the field of
		// view is 2·atan2(49.75, 400), about 14.2 degrees, so at distance 200 the view spans 49.75
		// units, close to the 50 an orthographic size of 25 shows.
		if (Screen.height >= Screen.width) {
			MainCamera.orthographicSize = DefaultCameraSize;
			AquariumCamera.orthographicSize = DefaultCameraSize;
			fieldOfViewRad = Mathf.Atan2 (2 * DefaultCameraSize - LandscapeFudgeSize, 2 * MainCameraHeight) * 2.0f;
			MainCamera.fieldOfView = fieldOfViewRad * 180f / Mathf.PI;
			AquariumCamera.transform.position = new Vector3 (DefaultCameraSize, DefaultCameraSize, -10);
			if (_screenOrientation == ScreenOrientation.LandscapeRight ||
				_screenOrientation == ScreenOrientation.LandscapeLeft) {
					// For example, a relative width of 1920 and height of 1080 raise the aquarium
					// camera to y = 25·1080/1920 ≈ 14.06.
					float xy_size = DefaultCameraSize * _height / _width;
					AquariumCamera.transform.position = new Vector3 (DefaultCameraSize, xy_size, -10);
			}
		} else {
			float xy_size = DefaultCameraSize;
			// The width guard keeps both cameras' previous size when the width is zero. At 1920 by
			// 1080 the size becomes about 14.06, and the field of view uses that size.
			if (_width != 0) {
				xy_size = DefaultCameraSize * _height / _width;
				MainCamera.orthographicSize = xy_size;
				AquariumCamera.orthographicSize = xy_size;
			}
			fieldOfViewRad = Mathf.Atan2 (2 * xy_size - LandscapeFudgeSize, 2 * MainCameraHeight) * 2.0f;
			MainCamera.fieldOfView = fieldOfViewRad * 180f / Mathf.PI;
			AquariumCamera.transform.position = new Vector3 (DefaultCameraSize, xy_size, -10);
		}
	}
	// Update is called once per frame
	void Update () 
	{
		setAspect ();
	}
}
