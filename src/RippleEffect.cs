using UnityEngine;
using System.Collections.Generic;


// This script creates rain-like RippleEffects when the user touches the screen
// it uses two render buffers and calculates the interactions between the ripples
// each rendered fram from those two render buffers is added to the final output

public class RippleEffect : MonoBehaviour {
    public GameObject EffectPlane; // plane where the rendered Texture is shown
    public Camera mainCamera;
    public GameObject grabParticleSystems;			// Prefab for particle systems used when a grab ends
	public AudioClip[] grabAudioClips;					// List of sound files for grab sound, selected randomly

    private List<Ripple> rippleList;
    public int TextureHeight = 32;
    public int TextureWidth = 32;

    public float RippleMaxVectorComponent = 6;
    public float RippleSpeedPxlPerSec = 40;
    public float RippleLengthInPixels = 7.5f;

    Renderer rippleRenderer; // renderer attached to plane showing the rendered texture
    Texture2D[] my2DTexture; // array of textures (render buffers) used and updated every frame
    Color32[] colorArray; // array of pixel colors for every pixel of a texture
    Color32[] _noRippleColorArray; // array of pixel colors for a flat texture with no ripples
   
    int activeFrameBuffer = 0; // keep track which frame buffer is updated

    float minNextRippleTime;

    AudioSource grabAudioSource;

    private ScrnOrientController _orientationController;

    void Awake() {
        // create two new render textures
        my2DTexture = new Texture2D[2];
        my2DTexture[0] = new Texture2D(TextureWidth, TextureHeight);
        my2DTexture[1] = new Texture2D(TextureWidth, TextureHeight);
        colorArray = new Color32[TextureHeight * TextureWidth];

        rippleList = new List<Ripple>();

        minNextRippleTime = Time.time;

        int numDots = TextureHeight*TextureWidth;
        _noRippleColorArray = new Color32[numDots];
        for (int i=0; i<numDots; i++) {
            _noRippleColorArray[i] =
                new Color32(128, 128, 128, 128);
        }

        rippleRenderer = EffectPlane.GetComponent<Renderer>();
        grabAudioSource = GetComponent<AudioSource>();
    }//Awake()


    private void Start() {
        _orientationController = ScrnOrientController.Instance;
    }//Start()


    private void OnDestroy() {
        // cleanup
        if (my2DTexture != null) {
            if (my2DTexture[0] != null) {
                Destroy(my2DTexture[0]);
            }
            if (my2DTexture[1] != null) {
                Destroy(my2DTexture[1]);
            }
        }
    }//OnDestroy()


    // generate new ripples at touch, remove old ones, and calculate ripple sum per pixel
    void FixedUpdate() {
        // Flips between the two textures each step, so the texture being written is never the one
        // that was just handed to the material.
        activeFrameBuffer = (activeFrameBuffer + 1) % 2;

        // remove ripples that are expired
        List<Ripple> newList = new List<Ripple>();
        // A ripple that has passed its final radius returns false here and is dropped. Survivors
        // are recomputed in this same pass, so every ripple in the new list holds this step's
        // pixels.
        foreach (Ripple ripple in rippleList) {
            if (ripple.UpdateRipple()) { // if not expired, add to new list
                newList.Add(ripple);
            }
        }
        // replace old list with new
        rippleList = newList;

        // calculate the new colors of the pixels
        // 128 = 0 in my case because the maxVectorComponent defines the max +/-
        // add load of both ripples together for value of pixel
        // reset value above 255, and below to 0
        if (rippleList.Count > 0) {
            for (int i = 0; i < TextureHeight; i++) {
                for (int j = 0; j < TextureWidth; j++) {
                    int index = i * TextureWidth + j;
                    // 128 is the zero level. Each ripple adds its offset from 128, so two ripples
                    // pushing +5 and -3 give 130.
                    int greenValue = 128;
                    int alphaValue = 128;

                    foreach (Ripple ripple in rippleList) {
                        greenValue += ripple.GetColor32Array()[index].g - 128;
                        alphaValue += ripple.GetColor32Array()[index].a - 128;
                    }//foreach ripple in rippleList

                    // The sum can leave the byte range when ripples overlap, for example 128 + 100
                    // + 100 = 328, which is clamped to 255 before the byte casts below.
                    greenValue = byteClamp(greenValue);
                    alphaValue = byteClamp(alphaValue);

                    Color32 myColor;
                    // Green and alpha carry the two slope components. They are swapped or mirrored
                    // (255 - v) into red and green so the bump direction matches the relative
                    // screen orientation used for touch positions.
                    if (_orientationController.myDeviceOrientation !=
                        DeviceOrientation.Unknown) {
                        // Apply the same shift to the 2D texture we use for ripples. 
                        switch (_orientationController.myRelativeScreenOrientation) {
                        case ScreenOrientation.Portrait:
                        default:
                            myColor = new Color32((byte)alphaValue, (byte)greenValue, 
                                                  128, 128);
                            break;
                        case ScreenOrientation.PortraitUpsideDown:
                            myColor = new Color32((byte) (255 - alphaValue),
                                                  (byte)(255 - greenValue), 128, 
                                                  128);
                            break;
                        case ScreenOrientation.LandscapeLeft:
                            myColor = new Color32((byte)greenValue, 
                                                  (byte)(255 - alphaValue), 128,
                                                  128);
                            break;
                        case ScreenOrientation.LandscapeRight:
                            myColor = new Color32((byte)(255 - greenValue),
                                                  (byte)alphaValue, 128,
                                                  128);
                            break;
                        }// switch
                    } //if
                    else {  // There is no device orientation
                        // With no known device orientation the raw layout is kept, with green in
                        // green and alpha in alpha, as each Ripple writes them.
                        myColor = new Color32(128, (byte) greenValue, 128,
                                           (byte) alphaValue);
                    }
                    colorArray[index] = myColor;
                }//for j
            }//for i

            // Only written when at least one ripple is alive. With none left, the last texture
            // stays on the material until RemoveRipples resets it.
            my2DTexture[activeFrameBuffer].SetPixels32(colorArray);
            my2DTexture[activeFrameBuffer].Apply();

            // update the new texture to be shown
            rippleRenderer.material.SetTexture("_BumpMap",
                  my2DTexture[activeFrameBuffer]);

        }//if
    }//FixedUpdate()


	void Update() {
        // if touching screen create new randomly colored Ripple at touch position
	    if (Time.time > minNextRippleTime) {
	        // Without multi-touch, the left mouse button, which also reports a single touch, makes
	        // one ripple at the pointer.
	        if (!GameController.Instance.MultiTouch) {
	            if (Input.GetMouseButton(0)) {
	                // The true screen position is first turned into the upright, relative frame so
	                // the world mapping below is the same in every orientation.
	                Vector2 transformedTruePos =
	                    _orientationController
	                        .TransformScreenPosFromTrueToRelative(
	                            new Vector2(Input.mousePosition.x, Input.mousePosition.y));
	                Vector2 worldPos = ConvertScreenPosToWorldPosOnPlane(transformedTruePos);
	                Vector2 touch = ConvertWorldPosOnPlaneToPixelPosOfTexture(worldPos, TextureWidth,
	                    TextureHeight);
	                Ripple ripple = new Ripple(touch, RippleMaxVectorComponent,
	                    RippleSpeedPxlPerSec, RippleLengthInPixels, TextureWidth,
	                    TextureHeight);
	                rippleList.Add(ripple);

	                // Audio and visual effects
	                grabAudioSource.PlayOneShot(
	                    grabAudioClips[Random.Range(0, grabAudioClips.Length)]);
	                // The spawned particle object is placed on the plane's height at the touch's
	                // world x/z and is never destroyed here.
	                GameObject tempGameObj = Instantiate(grabParticleSystems);
	                tempGameObj.transform.position = new Vector3(worldPos.x,
	                    EffectPlane.transform.position.y, worldPos.y);

	                ParticleSystem[] grabEffects =
	                    tempGameObj.GetComponentsInChildren<ParticleSystem>();
	                foreach (ParticleSystem myPs in grabEffects) {
	                    myPs.Play();
	                }

	                // The wait is two ripple lengths of travel. With the defaults, 2 * 7.5 / 40 =
	                // 0.375 s.
	                minNextRippleTime = Time.time +
	                    2*RippleLengthInPixels/RippleSpeedPxlPerSec;
	            }//if GetButton
	        }//if !GameController.MultiTouch
	        else {
	            // Every current touch starts its own ripple in the same frame. The cooldown is
	            // only set afterwards, so all touches of this frame get ripples.
	            for (int i = 0; i < Input.touchCount; ++i) {

	                Vector2 transformedTruePos =
	                    _orientationController
	                        .TransformScreenPosFromTrueToRelative(Input.
	                            touches[i].position);
	                Vector2 worldPos = ConvertScreenPosToWorldPosOnPlane(transformedTruePos);
	                Vector2 touch = ConvertWorldPosOnPlaneToPixelPosOfTexture(worldPos, TextureWidth,
	                    TextureHeight);
	                Ripple ripple = new Ripple(touch, RippleMaxVectorComponent,
	                    RippleSpeedPxlPerSec, RippleLengthInPixels, TextureWidth,
	                    TextureHeight);
	                rippleList.Add(ripple);

	                // Audio and visual effects
	                grabAudioSource.PlayOneShot(
	                    grabAudioClips[Random.Range(0, grabAudioClips.Length)]);
	                GameObject tempGameObj = Instantiate(grabParticleSystems);
	                tempGameObj.transform.position = new Vector3(worldPos.x,
	                    EffectPlane.transform.position.y, worldPos.y);

	                ParticleSystem[] grabEffects =
	                    tempGameObj.GetComponentsInChildren<ParticleSystem>();
	                foreach (ParticleSystem myPs in grabEffects) {
	                    myPs.Play();
	                }

	                // Set inside the loop, but every touch sees the same value because Time.time
	                // does not change within a frame.
	                minNextRippleTime = Time.time +
	                    2*RippleLengthInPixels/RippleSpeedPxlPerSec;

	            }//for

        }//else MultiTouch
    }//if minnextripple
	}//Update()


    // Remove all the ripples we've got! Useful when in other game modes!
    public void RemoveRipples() {
        // Clearing the list stops FixedUpdate from writing, so the flat texture set below stays on
        // the material.
        rippleList.Clear();

        // Clear the bump map so that the final texture displayed is exactly
        // the same as the underlying texture.
        my2DTexture[activeFrameBuffer].SetPixels32(_noRippleColorArray);
        my2DTexture[activeFrameBuffer].Apply();

        rippleRenderer.material.SetTexture("_BumpMap",
            my2DTexture[activeFrameBuffer]);
    }//RemoveRipples()


    // convert position of touch by the player to a point in 3D space
    // that coincides with the plane where the target Texture is mapped to
    Vector2 ConvertScreenPosToWorldPosOnPlane(Vector2 screenPos) {
        Vector3 mcPosition = mainCamera.transform.position;
        float cameraY = mcPosition.y - EffectPlane.transform.position.y; // distance in y from camera to plane
        // Converts degrees to radians and halves the angle: fieldOfView * pi / 360.
        float halfFOV = (Mathf.PI * mainCamera.fieldOfView / 360.0f); // FOV is in degress need to change to rad and only need have
        // Both axes are divided by Screen.height because Unity's fieldOfView is the vertical
        // angle. An offset of one screen height then spans the full FOV.
        float angleX = (2 * screenPos.x - _orientationController.myScreen.width) /
                       Screen.height * halfFOV;
        float angleY = (2 * screenPos.y - _orientationController.myScreen.height) /
                       Screen.height * halfFOV;

        // Y on the screen maps to world z. The camera is taken to look straight down on the plane
        // from cameraY above it.
        Vector2 pos = new Vector2(cameraY * Mathf.Tan(angleX) + mainCamera.transform.position.x,
                                    cameraY * Mathf.Tan(angleY) + mainCamera.transform.position.z);

        return pos;
    }//ConvertScreenPosToWorldPosOnPlane()


    Vector2 ConvertWorldPosOnPlaneToPixelPosOfTexture(Vector2 position,
                                                        int pixelWidth,
                                                        int pixelHeight) {
        //the factor of 10 is important, I suspect
        //it's simply an estimate of the size of the screen in proper units

        float xWorldDist = (position.x-EffectPlane.transform.position.x)/(transform.lossyScale.x*10);
        float zWorldDist = (position.y-EffectPlane.transform.position.z)/(transform.lossyScale.z*10);

        // Mirrored and shifted into pixels. With a width of 32, a fraction of -0.5 gives 32, 0
        // gives 16 and 0.5 gives 0. Points off the plane are clamped to the edge.
        float xPixel = Mathf.Clamp(pixelWidth-(xWorldDist+0.5f)*pixelWidth, 0, pixelWidth);
        float zPixel = Mathf.Clamp(pixelHeight-(zWorldDist+0.5f)*pixelHeight, 0, pixelHeight);

	    return new Vector2(xPixel, zPixel);
    }//ConvertWorldPosOnPlaneToPixelPosOfTexture()


    // clamp it between 0 and allowed maximum
    int byteClamp(int input) {
        if (input <= 0) {
            return 0;
        }
        else if (input >= 255) {
            return 255;
        }
        else return input;
    }//byteClamp()

}//class RippleEffect
