using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Corner button that opens the settings menu when held. Holding fills a radial timer; after
/// TimerIntervalSec the menu opens and the timer fades out. The button dims after a period with no
/// touches.
/// </summary>
public class SettingsTrigger : MonoBehaviour {
	public Canvas TriggerButtonCanvas;
	
	public Canvas SettingsTimerCanvas;
	public Text   SettingsTimerText;
	public Image  SettingsTimerImage;
	
	public GameObject settingsMenuUI;
	
	/// <summary>
	/// Length of the hold, in seconds, needed to open the menu. A value of 0 makes the division in
	/// the fill calculation invalid.
	/// </summary>
	public float TimerIntervalSec;
	public float FadeOutTimerSec = 0.5f;
	public float DimWaitTimeSec = 5f;
	public float DimIntervalSec = 1f;
	
	
	private bool	_timerActive;
	private float 	_startTimeSec;
	private Image   _timerImage;
	private Image	_triggerButtonImage;
	private Color	_triggerButtonBaseColor;
	/// <summary>
	/// True while the button may still dim; cleared once the dimming has finished.
	/// </summary>
	private bool	_isWaitingToDim = true;
	
	private Canvas			_settingsUICanvas;
	private SettingsMenu	_settingsMenu;
	
	private RectTransform	_settingsTimerTextRectTransform;
	private RectTransform	_settingsTimerImageRectTransform;
	private RectTransform	_triggerButtonRectTransform;
	
	//Rotation Quaternions
	private Quaternion _rotationPortrait;
	private Quaternion _rotationLandLeft;
	private Quaternion _rotationLandRight;
	private Quaternion _rotationPortraitUpsideDown;
	
	//Track current Orientation information
	ScreenOrientation _currentTriggerButtonOrientation = ScreenOrientation.Portrait;
	
	//Timer fade-in out
	//Time to start fading
	private float _fadeStartTime;
	
	//Base colors for fading
	private Color _timerTextBaseColor;
	private Color _timerImageBaseColor;
	
	//Flag that things are actively fading
	private bool	_isFading;
	
	//Settings Button Dimming Down
	private float	_lastTouchTime;
	
	//Awake is called when script is loaded initially
	void Awake(){
		//Acquire rect transforms for orientation updates
		_settingsTimerTextRectTransform = SettingsTimerText.GetComponent<RectTransform>();
		_settingsTimerImageRectTransform = SettingsTimerImage.GetComponent<RectTransform>();
		_triggerButtonRectTransform = TriggerButtonCanvas.GetComponentInChildren<Button>().GetComponent<RectTransform>();
		
		//Create our rotation Quaternions
		_rotationPortrait 			= Quaternion.Euler(Vector3.zero);
		_rotationLandLeft 			= Quaternion.Euler(new Vector3(0.0f, 0.0f, -90.0f));
		_rotationLandRight 			= Quaternion.Euler(new Vector3(0.0f, 0.0f, 90.0f));
		_rotationPortraitUpsideDown	= Quaternion.Euler(new Vector3(0.0f, 0.0f, 180.0f));
		
		//Acquire base colors from alpha fading
		_timerTextBaseColor = SettingsTimerText.color;
		_timerImageBaseColor = SettingsTimerImage.color;
	}
	
	// Use this for initialization
	void Start () {
		//Get Image Component from child objects
		_timerImage = SettingsTimerCanvas.GetComponentInChildren<Image>();
		
		//Get UI Canvas from Settings Menu gameobject
		_settingsUICanvas = settingsMenuUI.GetComponentInChildren<Canvas>();
		
		//Get SettingsMenu
		_settingsMenu = settingsMenuUI.GetComponent<SettingsMenu>();
		
		//Get trigger button image and color
		_triggerButtonImage = TriggerButtonCanvas.GetComponentInChildren<Image>();
		_triggerButtonBaseColor = _triggerButtonImage.color;
		
	}//Method Start()
	
	// Update is called once per frame
	void Update () {
		//Timer is active
		if(_timerActive){
			// Hold complete: ResetTimer starts the fade, unloadTimer then cancels it and hides the
			// timer at once, and the menu opens. The return skips the rest of this frame's Update.
			if(Time.time >= _startTimeSec + TimerIntervalSec){
				//Reset the timer
				ResetTimer();
				
				//Unload the timer
				unloadTimer();
				
				//Bring up settings menu
				_settingsMenu.BringUpMenu();
				return;
			}else{
				//Load timer fill amount
				_timerImage.fillAmount = (Time.time - _startTimeSec) / TimerIntervalSec;
			}//if-else
			
		} 
		//Fading
		else if(_isFading){
			//Determine ratio of alpha for fade
			float alphaRatio = Mathf.Lerp(1f, 0f, (Time.time - _fadeStartTime) / FadeOutTimerSec);
			
			//Make copy of base colors
			Color textColor = _timerTextBaseColor;
			Color imageColor = _timerImageBaseColor;
			
			//Set alpha
			textColor.a = alphaRatio;
			imageColor.a = alphaRatio;
			
			//Set colors to text amd image
			SettingsTimerText.color = textColor;
			SettingsTimerImage.color = imageColor;
			
			// Fade complete: hide the timer. The alpha above is already clamped to 0 by Lerp.
			if(Time.time >= _fadeStartTime + FadeOutTimerSec){
				//Unload the timer
				unloadTimer();
			}//if
		}//else
		
		//Handle Button rotations
		//First check that the orientation changed before updating transforms
		if(_currentTriggerButtonOrientation != ScrnOrientController.Instance.myRelativeScreenOrientation){
			//Update current orientation flag
			_currentTriggerButtonOrientation = ScrnOrientController.Instance.myRelativeScreenOrientation;
			
			//Apply rotations
			switch(_currentTriggerButtonOrientation){
			case ScreenOrientation.Portrait:
			default:
				_triggerButtonRectTransform.transform.rotation = _rotationPortrait;
			break;
				
			case ScreenOrientation.LandscapeLeft:
				_triggerButtonRectTransform.transform.rotation = _rotationLandLeft;
			break;
				
			case ScreenOrientation.LandscapeRight:
				_triggerButtonRectTransform.transform.rotation = _rotationLandRight;
			break;
				
			case ScreenOrientation.PortraitUpsideDown:
				_triggerButtonRectTransform.transform.rotation = _rotationPortraitUpsideDown;
			break;
			}//switch
		}//if(_currentTriggerButtonOrientation != ScrnOrientController.Instance.myRelativeScreenOrientation)
		
		//If we detect touching the screen, or the settings screen is active, reset our timer.
		if( (Input.touchCount > 0) ||
		    Input.GetMouseButton(0) ||
		    _settingsUICanvas.isActiveAndEnabled){
			// Any touch, mouse hold, or open menu restores full opacity and restarts the dim wait.
			resetDimTimer();
		}//if
		
		//Start a timer to decide Trigger button dim down state.
		//We start by checking to see we are awaiting to dim.
		if(_isWaitingToDim){
			//Then we check to see if the dim time expired.
			if(Time.time > _lastTouchTime + DimWaitTimeSec){
				//Determine ratio of alpha for fade
				float alphaRatio = Mathf.Lerp(_triggerButtonBaseColor.a, 0f, (Time.time - (_lastTouchTime + DimWaitTimeSec)) / DimIntervalSec);
				
				//Make copy of base colors
				Color triggerButtonColor = _triggerButtonBaseColor;
				
				//Set alpha
				triggerButtonColor.a = alphaRatio;
				
				//Set colors back to trigger button
				_triggerButtonImage.color = triggerButtonColor;
			}//if
			
			//Every loop we check if we have expired our wait
			if(Time.time > _lastTouchTime + DimWaitTimeSec + DimIntervalSec){
				//We stop checking for dim times since our wait is up.
				_isWaitingToDim = false;
			}//if
			
		}//if
	}//Method Update()
	
	/// <summary>
	/// Also works as a close control: when any menu or info canvas is open, pressing backs out one
	/// layer instead of starting the hold timer.
	/// </summary>
	public void StartTimer(){
		//First, determine if the trigger has been fired to open settings menu or info menu.
		//If so then we cancel the timer and just close the window.
		if( (_settingsUICanvas.enabled == true)						||
		    (_settingsMenu.InstructionsInfoCanvas.enabled == true)	||
		    (_settingsMenu.BubblesInfoCanvas.enabled == true) 		||
		    (_settingsMenu.VibratorInfoCanvas.enabled == true) 		||
		    (_settingsMenu.NumFishInfoCanvas.enabled == true) 		||
		    (_settingsMenu.GraphicsQualInfoCanvas.enabled == true)	||
		    (_settingsMenu.CreditsInfoCanvas.enabled == true)		||
		    (_settingsMenu.DisableSleepInfoCanvas.enabled == true)	||
		    (_settingsMenu.DefaultsConfirmCanvas.enabled == true)   ){
			_settingsMenu.BackOut();
		}else{
			//First we match UI Image rotation based on current screen orientation
			ScreenOrientation currentScreenOrientation = ScrnOrientController.Instance.myRelativeScreenOrientation;
			
			//Compare screen orientation to correct rotation
			switch(currentScreenOrientation){
			
			case ScreenOrientation.Portrait:
			default:
				_settingsTimerImageRectTransform.transform.rotation = _rotationPortrait;
				_settingsTimerTextRectTransform.transform.rotation = _rotationPortrait;
				break;
				
			case ScreenOrientation.LandscapeLeft:
				_settingsTimerImageRectTransform.transform.rotation = _rotationLandLeft;
				_settingsTimerTextRectTransform.transform.rotation = _rotationLandLeft;
				break;
				
			case ScreenOrientation.LandscapeRight:
				_settingsTimerImageRectTransform.transform.rotation = _rotationLandRight;
				_settingsTimerTextRectTransform.transform.rotation = _rotationLandRight;
				break;
				
			case ScreenOrientation.PortraitUpsideDown:
				_settingsTimerImageRectTransform.transform.rotation = _rotationPortraitUpsideDown;
				_settingsTimerTextRectTransform.transform.rotation = _rotationPortraitUpsideDown;
				break;
				
			}//switch-case
			
			//Since orientation is correct, turn on our timer objects
			_timerActive = true;
			// Rotates the timer to the current orientation before it is shown, then resets the
			// fill and colours in case an earlier fade left them partly transparent.
			_startTimeSec = Time.time;
			SettingsTimerCanvas.enabled = true;
			_timerImage.fillAmount = 0;
			_isFading = false;
			
			//Make sure colors are reset
			_fadeStartTime = 0f;
			SettingsTimerText.color = _timerTextBaseColor;
			SettingsTimerImage.color = _timerImageBaseColor;
		}//if else
	}//Method StartTimer()
	
	public void ResetTimer(){
		//Setup timer to start fading
		_fadeStartTime = Time.time;
		
		//Start fading
		_isFading = true;
		
		//Enable trigger button canvas
		TriggerButtonCanvas.enabled = true;
		_timerActive = false;
	}//Methd ResetTimer()
	
	/// <summary>
	/// Leaves fillAmount at 0.5; StartTimer sets it back to 0 before the next use.
	/// </summary>
	private void unloadTimer(){
		//Turn off timer objects
		SettingsTimerCanvas.enabled = false;
		_timerImage.fillAmount = 0.5f;
		_isFading = false;
	}//Method unloadTimer()
	
	private void resetDimTimer(){
		//Turn on waiting flag
		_isWaitingToDim = true;
		
		//Log time an interaction took place
		_lastTouchTime = Time.time;
		
		//Restore base color
		_triggerButtonImage.color = _triggerButtonBaseColor;
	}//Method resetDimTimer
}//Class SettingsTrigger
