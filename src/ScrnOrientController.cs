using UnityEngine;

// Class to manage transitions to in-game orientation changes

public class ScrnOrientController : MonoBehaviour {
    public static ScrnOrientController Instance { get; private set; }

    // The device orientation currently in use.
    public DeviceOrientation myDeviceOrientation;

    //These adapt the current orientation so provided assets will
    //work for whatever orientation is current
    public ScreenOrientation myRelativeScreenOrientation;

    public MyScreen myScreen;

    //For easing screen-orientation changes
    private DeviceOrientation _pendingDeviceOrientation;
    private bool _orientChangePending;
    private float _pendingOrientChangeTime;
    public float orientChangeHystSec = 0.2f;// Hysteresis for UI orient change

    int _lastTrueScreenWidth;
    int _lastTrueScreenHeight;

    private void Awake() {
        // A second instance destroys its own GameObject. Instance is not reassigned, but the rest
        // of this Awake still runs.
        if (Instance != null) {
            Destroy(gameObject);
        }//if
        else {
            Instance = this;
        }//else

        //Disable screen rotation and figure out how to replicate in-game what this does: Autorotate's a no no
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortrait = true;
        //iOS upside-down doesn't correctly rotate
        Screen.autorotateToPortraitUpsideDown = false;

        // Start detecting screen orientation changes
        _pendingOrientChangeTime = Time.time;
        _orientChangePending = false;
        Screen.fullScreen = true;
    } //Awake()

    void Start() {
        myScreen.width = Screen.width;
        myScreen.height = Screen.height;
        Screen.orientation = ScreenOrientation.Portrait;
        myDeviceOrientation = DeviceOrientation.Portrait;
        myRelativeScreenOrientation = ScreenOrientation.Portrait;
        // Forces a relative-orientation update at startup if the device is not already upright
        // portrait.
        if (myDeviceOrientation != Input.deviceOrientation) {
            changeToAppropriateScreenOrientation(myDeviceOrientation);
        }
    }//Start


    void Update() {
        // Detect a mid-game screen orientation change
        if (_lastTrueScreenHeight != Screen.height ||
            _lastTrueScreenWidth != Screen.width) {
            _lastTrueScreenWidth = Screen.width;
            _lastTrueScreenHeight = Screen.height;

            switch (myRelativeScreenOrientation) {
                    case ScreenOrientation.LandscapeRight:
                    case ScreenOrientation.LandscapeLeft:
                        myScreen.width = _lastTrueScreenHeight;
                        myScreen.height = _lastTrueScreenWidth;
                        break;
                    case ScreenOrientation.Portrait:
                    default:
                        myScreen.width = _lastTrueScreenWidth;
                        myScreen.height = _lastTrueScreenHeight;

                        break;
            }//switch

        }//if

        DeviceOrientation currentDeviceOrientation = Input.deviceOrientation;

        // A new orientation is only applied after it has been held steady for orientChangeHystSec,
        // 0.2 s by default. A different reading restarts the timer.
        if (myDeviceOrientation != currentDeviceOrientation) {
            if (_orientChangePending) {
                if (_pendingDeviceOrientation == currentDeviceOrientation) {
                    if (Time.time > _pendingOrientChangeTime) {
                        changeToAppropriateScreenOrientation(_pendingDeviceOrientation);
                    }
                }
                else {
                    // Never true here, since the outer check already excludes it.
                    if (currentDeviceOrientation == myDeviceOrientation) {
                        _orientChangePending = false;
                    }
                    else {
                        _pendingOrientChangeTime = Time.time + orientChangeHystSec;
                        _pendingDeviceOrientation = currentDeviceOrientation;
                    }
                }//else
            }
            else { //Start orientation change hysteresis timer
                _pendingOrientChangeTime = Time.time + orientChangeHystSec;
                _pendingDeviceOrientation = currentDeviceOrientation;
                _orientChangePending = true;
            }
        }
        else {
            _orientChangePending = false;
        }

    }//Update()


    //Use to transform screenpos from true to right-side-up screen position
    //Use to check if pointer input is over a UI element
    public Vector3 TransformScreenPosFromTrueToRelative(Vector3 trueScreenPos) {
        Vector3 ret;
        ret.z = trueScreenPos.z;
        switch (myRelativeScreenOrientation) {
            case ScreenOrientation.Portrait:
            default:
                ret.x = trueScreenPos.x;
                ret.y = trueScreenPos.y;
                break;
            case ScreenOrientation.PortraitUpsideDown:
                // Mirrors the point against the relative size. In landscape the true x/y are
                // swapped before mirroring, so myScreen must already hold the swapped width and
                // height.
                ret.x = myScreen.width - trueScreenPos.x;
                ret.y = myScreen.height - trueScreenPos.y;
                break;
            case ScreenOrientation.LandscapeLeft:
                ret.x = myScreen.width - trueScreenPos.y;
                ret.y = trueScreenPos.x;
                break;
            case ScreenOrientation.LandscapeRight:
                ret.x = trueScreenPos.y;
                ret.y = myScreen.height - trueScreenPos.x;
                break;
        }//switch

        return ret;
    }//TransformScreenPosFromTrueToRelative()


    /// <summary>
    /// The same mapping as the Vector3 overload, without z. Both must be kept in agreement.
    /// </summary>
    public Vector2 TransformScreenPosFromTrueToRelative(Vector2 trueScreenPos) {
        Vector2 ret;
        switch (myRelativeScreenOrientation) {
            case ScreenOrientation.Portrait:
            default:
                ret.x = trueScreenPos.x;
                ret.y = trueScreenPos.y;
                break;
            case ScreenOrientation.PortraitUpsideDown:
                ret.x = myScreen.width - trueScreenPos.x;
                ret.y = myScreen.height - trueScreenPos.y;
                break;
            case ScreenOrientation.LandscapeLeft:
                ret.x = myScreen.width - trueScreenPos.y;
                ret.y = trueScreenPos.x;
                break;
            case ScreenOrientation.LandscapeRight:
                ret.x = trueScreenPos.y;
                ret.y = myScreen.height - trueScreenPos.x;
                break;
        }//switch

        return ret;
    }//TransformScreenPosFromTrueToRelative()


    //Make the necessary changes in Unity to be using the appropriate screen-orientation
    //Keep track of the Screen dimensions so we can track changes.
    private void changeToAppropriateScreenOrientation(DeviceOrientation deviceOrientation) {
        // Records the true resolution so Update does not see this change as a new resize.
        _lastTrueScreenWidth = Screen.width;
        _lastTrueScreenHeight = Screen.height;

        switch (deviceOrientation) {
                case DeviceOrientation.LandscapeRight:
                    myRelativeScreenOrientation = ScreenOrientation.LandscapeRight;
                    myScreen.width = _lastTrueScreenHeight;
                    myScreen.height = _lastTrueScreenWidth;
                    break;
                case DeviceOrientation.LandscapeLeft:
                    myRelativeScreenOrientation = ScreenOrientation.LandscapeLeft;
                    myScreen.width = _lastTrueScreenHeight;
                    myScreen.height = _lastTrueScreenWidth;
                    break;
                case DeviceOrientation.Portrait:
                    myRelativeScreenOrientation = ScreenOrientation.Portrait;
                    myScreen.width = _lastTrueScreenWidth;
                    myScreen.height = _lastTrueScreenHeight;
                    break;
                case DeviceOrientation.PortraitUpsideDown:
                    myRelativeScreenOrientation = ScreenOrientation.PortraitUpsideDown;
                    myScreen.width = _lastTrueScreenWidth;
                    myScreen.height = _lastTrueScreenHeight;
                    break;
        }//switch

        //Adjust to the Kindle Fire's screen orienations
        var device = SystemInfo.deviceModel;
        // These models report landscape left and right reversed relative to the mapping above, so
        // the two are swapped.
        if (device == "Amazon KFTT" || device == "Amazon KFJWI" ||
            device == "Amazon KFJWA" || device == "Amazon KFAPWA" ||
            device == "Amazon KFAPWI" || device == "Amazon KFTHWA" ||
            device == "Amazon KFTHWI" || device == "Amazon KFSOWI") {
            //Kindle Fire has some unique naming issues with regard to
            //screen orientation

            if (deviceOrientation == DeviceOrientation.LandscapeRight) {
                myRelativeScreenOrientation = ScreenOrientation.LandscapeLeft;
            }
            else if (deviceOrientation == DeviceOrientation.LandscapeLeft) {
                myRelativeScreenOrientation = ScreenOrientation.LandscapeRight;
            }
        }//device model is a Kindle Fire

        myDeviceOrientation = deviceOrientation;

        _orientChangePending = false;
    }//ChangeToAppropriateScreenOrientation()

}//class ScrnOrientController
