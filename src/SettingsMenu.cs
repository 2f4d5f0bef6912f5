using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.Events;

/// <summary>
/// Owns the settings values while the menu is open. Values live in the _modified fields and are
/// only written to PlayerPrefs on Resume or ExitGame, so a crash with the menu open loses the
/// edits.
/// </summary>
public class SettingsMenu : MonoBehaviour {
	/// <summary>
	/// Volumes are mixer decibel values: 0 is unchanged level, -20 is quieter.
	/// </summary>
	public const float Default_MainVolume = 0;
	public const float Default_BubblesVolume = -20;
	public const bool  Default_Vibrator = false;
	public const int   Default_NumberOfFish = 1;
	public const int   Default_QualityLevel = 1;
	public const bool  Default_DisableScreenSleep = true;

	public AudioMixer MyAudioMixer;
	public Canvas	  UICanvas;
	public Canvas	  InstructionsInfoCanvas;
	public Canvas	  BubblesInfoCanvas;
	public Canvas	  VibratorInfoCanvas;
	public Canvas	  NumFishInfoCanvas;
	public Canvas	  GraphicsQualInfoCanvas;
	public Canvas	  CreditsInfoCanvas;
	public Canvas	  DisableSleepInfoCanvas;
	public Canvas	  DefaultsConfirmCanvas;
	public Slider	  MainVolumeSlider;
	public Slider	  BubblesVolumeSlider;
	public Toggle	  VibratorToggle;
	public Slider	  NumFishSlider;
	public Text		  NumFishText;
	public Slider	  QualityLevelSlider;
	public Toggle	  DisableSleepToggle;
	public Text		  QualLevelText;

	/// <summary>
	/// Set when a change needs the scene reloaded; Resume reloads scene 0 and clears it.
	/// </summary>
	private bool	_isReloadLevelRequired;
	private float	_modifiedMainVolume;
	private float	_modifiedBubbleVolume;
	private bool	_modifiedVibrator;
	private int		_modifiedNumberOfFish = Default_NumberOfFish;
	private int		_modifiedQualityLevel;
	private bool	_modifiedDisableSleep;
	
	private GameObject[]	_UIRotatableObjects;
	private RectTransform[]	_UIRotatableRectTransforms;
	private UIRotatableInfo[] _portraitReferenceRotInfo;
	
	
	/// <summary>
	/// Captures each UIRotatable element's portrait position once, before anything rotates it.
	/// BringUpMenu always derives rotated positions from these, so they must be read while the
	/// layout is still portrait.
	/// </summary>
	void Awake(){
		//Locate all UI elements lableled UIRotatable
		_UIRotatableObjects = GameObject.FindGameObjectsWithTag("UIRotatable");
		
		//Set aside array slots for UI information
		_UIRotatableRectTransforms = new RectTransform[_UIRotatableObjects.Length];
		_portraitReferenceRotInfo = new UIRotatableInfo[_UIRotatableObjects.Length];
		
		//Pull out information for UI to use on rotations
		for(int i=0; i < _UIRotatableObjects.Length; i++){
			_UIRotatableRectTransforms[i] = _UIRotatableObjects[i].GetComponent<RectTransform>();
			
			_portraitReferenceRotInfo[i] = new UIRotatableInfo();
			
			_portraitReferenceRotInfo[i].position = _UIRotatableRectTransforms[i].anchoredPosition3D;
		}//for
	}
	
	/// <summary>
	/// Order matters: defaults are written on first boot, then loaded into the fields and widgets,
	/// then each Change method pushes them to the mixer, screen, fish and quality settings.
	/// </summary>
	void Start () {
		//Do not show UI Canvas at the start.
		UICanvas.enabled = false;
		BubblesInfoCanvas.enabled = false;
		
		//Check if game has been booted up before.
		//If not, set all options to defaults and update the flag that game has been booted before
		if(!PlayerPrefs.HasKey(PlayerPrefKeys.PlayerPrefKey_HasBootedBefore)){
			//Update that game has been booted
			PlayerPrefs.SetInt(PlayerPrefKeys.PlayerPrefKey_HasBootedBefore, 1);
			
			//Set options to default values
			RevertToDefaults();
		}//if
		
		//Load in variables from player data on boot.
		LoadDataFromPlayerPrefs();
		
		//Hook mixer properties from game variables
		ChangeMainVolume();
		// ChangeNumberOfFish only acts when the slider differs from the loaded count, so on a
		// normal boot it does not flag a reload.
		ChangeBubblesVolume();
		ChangeDisableSleep();
		ChangeNumberOfFish();
		ChangeQualityLevel();
		ChangeVibrator();
	}
	
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			BackOut();
		}
	}//Update()
	
	
	/// <summary>
	/// Closes the topmost layer: an info screen first, then the menu, and with nothing open it
	/// leaves the app.
	/// </summary>
	public void BackOut(){
		if(BubblesInfoCanvas.enabled){
			TearDownBubblesInfo();
		} else if(VibratorInfoCanvas.enabled){
			TearDownVibratorInfo();
		} else if(NumFishInfoCanvas.enabled){
			TearDownNumFishInfo();
		} else if(GraphicsQualInfoCanvas.enabled){
			TearDownGrapicsQualInfo();
		} else if(InstructionsInfoCanvas.enabled){
			TearDownInstructionsInfo();
		} else if(CreditsInfoCanvas.enabled){
			TearDownCreditsInfo();
		} else if(DisableSleepInfoCanvas.enabled){
			TearDownDisableSleepInfo();
		} else if(DefaultsConfirmCanvas.enabled){
			TearDownDefaultsConfirmInfo();
		} else if(UICanvas.enabled){
			Resume();
		} else {
			ExitGame();
		}
	}
	
	//Method to call when bringing up the settings menu
	public void BringUpMenu(){
		//Get the current orientation of the device
		ScreenOrientation currRelOri = ScrnOrientController.Instance.myRelativeScreenOrientation;
		
		//Compare if our UI objects are different from the starting orientation
		switch(currRelOri){
		// Portrait and any unlisted orientation restore the stored positions with no rotation.
		case ScreenOrientation.Portrait:
		default:
			for(int i=0; i<_portraitReferenceRotInfo.Length; i++){
				Vector3 objPos = new Vector3(_portraitReferenceRotInfo[i].position.x,
				                      _portraitReferenceRotInfo[i].position.y,
				                      _portraitReferenceRotInfo[i].position.z);
				Vector2 objPos2D = new Vector2(objPos.x, objPos.y);
				
				//Create Quaternion to rotate the UI 90 degres North
				Quaternion upRot = Quaternion.Euler(Vector3.zero);
				
				//Update the UI elements position.
				_UIRotatableRectTransforms[i].anchoredPosition3D = objPos;
				_UIRotatableRectTransforms[i].anchoredPosition = objPos2D;
				_UIRotatableRectTransforms[i].transform.rotation = upRot;
			}//for
		break;
			
		// Rotates each stored point by -90 degrees around the anchor, so (x, y) becomes (y, -x);
		// for example (100, 50) moves to (50, -100).
		case ScreenOrientation.LandscapeLeft:
			for(int i=0; i<_portraitReferenceRotInfo.Length; i++){
				Vector3 objPos = new Vector3(_portraitReferenceRotInfo[i].position.y,
				                             -_portraitReferenceRotInfo[i].position.x,
				                             _portraitReferenceRotInfo[i].position.z);
				Vector2 objPos2D = new Vector2(objPos.x, objPos.y);
				
				//Create Quaternion to rotate the UI 90 degres West
				Quaternion westRot = Quaternion.Euler(new Vector3(0.0f, 0.0f, -90.0f));
				
				//Update the UI elements position.
				_UIRotatableRectTransforms[i].anchoredPosition3D = objPos;
				_UIRotatableRectTransforms[i].anchoredPosition = objPos2D;
				_UIRotatableRectTransforms[i].transform.rotation = westRot;
			}//for
		break;
			
		// Rotates by +90 degrees: (x, y) becomes (-y, x); for example (100, 50) moves to (-50,
		// 100).
		case ScreenOrientation.LandscapeRight:
			for(int i=0; i<_portraitReferenceRotInfo.Length; i++){
				Vector3 objPos = new Vector3(-_portraitReferenceRotInfo[i].position.y,
				                             _portraitReferenceRotInfo[i].position.x,
				                             _portraitReferenceRotInfo[i].position.z);
				Vector2 objPos2D = new Vector2(objPos.x, objPos.y);
				
				//Create Quaternion to rotate the UI 90 degres East
				Quaternion eastRot = Quaternion.Euler(new Vector3(0.0f, 0.0f, 90.0f));
				
				//Update the UI elements position.
				_UIRotatableRectTransforms[i].anchoredPosition3D = objPos;
				_UIRotatableRectTransforms[i].anchoredPosition = objPos2D;
				_UIRotatableRectTransforms[i].transform.rotation = eastRot;
			}//for
		break;
			
		// Rotates by 180 degrees: (x, y) becomes (-x, -y).
		case ScreenOrientation.PortraitUpsideDown:
			for(int i=0; i<_portraitReferenceRotInfo.Length; i++){
				Vector3 objPos = new Vector3(-_portraitReferenceRotInfo[i].position.x,
				                             -_portraitReferenceRotInfo[i].position.y,
				                             _portraitReferenceRotInfo[i].position.z);
				Vector2 objPos2D = new Vector2(objPos.x, objPos.y);
				
				//Create Quaternion to rotate the UI 180 degrees South
				Quaternion southRot = Quaternion.Euler(new Vector3(0.0f, 0.0f, 180.0f));
				
				//Update the UI elements position.
				_UIRotatableRectTransforms[i].anchoredPosition3D = objPos;
				_UIRotatableRectTransforms[i].anchoredPosition = objPos2D;
				_UIRotatableRectTransforms[i].transform.rotation = southRot;
			}//for
		break;
		
		}//switch(currRelOri)
		
		//Finally, we enable all UI elements
		UICanvas.enabled = true;
	}//Method BringUpMenu()
	
	/// <summary>
	/// Saves the settings before leaving. On Android the task is sent to the background rather than
	/// the process being ended.
	/// </summary>
	public void ExitGame(){
		//Make updates if variables were modified
		MakeUpdatesFromMenuToPlayerPrefs();
		
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
			
			// activate the main activity thus finishing the immersive mode activity.
			activity.Call<bool>("moveTaskToBack",true);
		}else{
			//Finally, we exit the game.
			Application.Quit();
		}
	}
	
	/// <summary>
	/// Saves first, because the reload below rebuilds the scene and the new instance reads from
	/// PlayerPrefs.
	/// </summary>
	public void Resume()
	{
		//Make updates if variables were modified
		MakeUpdatesFromMenuToPlayerPrefs();
		
		//Close settings menu
		UICanvas.enabled = false;
		
		if(_isReloadLevelRequired){
			//Reload world to apply changes
			Application.LoadLevel(0);
			
			//Remove flag that a level reload is required
			_isReloadLevelRequired = false;
		}
	}//Method Resume()
	
	/***********************
	 * 
	 * Methods to call on behavior changes
	 * 
	 */
	
	public void ChangeMainVolume(){
		//Limit volume to -80 since anything lower is functionally silent
		if(MainVolumeSlider.value == MainVolumeSlider.minValue){
			// A slider at its minimum maps to -80 dB, which is treated as silence, whatever the
			// slider's own minimum is.
			_modifiedMainVolume = -80;
		}else{
			_modifiedMainVolume = MainVolumeSlider.value;
		}//if-else
		
		//Update Audio Mixer's master volume settings
		MyAudioMixer.SetFloat("MasterVolume", _modifiedMainVolume);
	}//Method ChangeMainVolume()
	
	public void ChangeBubblesVolume(){
		//Limit volume to -80 since anything lower is functionally silent
		if(BubblesVolumeSlider.value == BubblesVolumeSlider.minValue){
			_modifiedBubbleVolume = -80;
		}else{
			_modifiedBubbleVolume = BubblesVolumeSlider.value;
		}//if-else
		
		//Update Audio Mixer's bubbles volume settings
		MyAudioMixer.SetFloat("BubblesVolume", _modifiedBubbleVolume);
	}//Method ChangeBubblesVolume()
	
	/// <summary>
	/// Applies the toggle to every fish now listed in GameController.Instance.fishList; no reload
	/// is needed.
	/// </summary>
	public void ChangeVibrator(){
		//Update the modified value
		_modifiedVibrator = VibratorToggle.isOn;
		
		//Update vibrator on all fish
		foreach (GameObject fishObj in GameController.Instance.fishList){
			fishObj.GetComponent<FishController>().VibratorEnable = VibratorToggle.isOn;
		}//foreach
	}//Method ChangeVibrator()
	
	/// <summary>
	/// Only a real change in the count flags a reload, so repeated slider events at the same value
	/// do nothing.
	/// </summary>
	public void ChangeNumberOfFish(){
		//Update the modified value
		if(_modifiedNumberOfFish != (int)NumFishSlider.value){
			//Update Number of Fish in game
			_modifiedNumberOfFish = (int)NumFishSlider.value;
			
			//Update the text for number of fish
			NumFishText.text = _modifiedNumberOfFish.ToString();
			
			//Require a game reload to update the number of fish
			_isReloadLevelRequired = true;
		}//if
	}//Method ChangeNumberOfFish
	
	/// <summary>
	/// Slider value 0 means Normal and hides the water; any other value means High. The value is
	/// also passed straight to QualitySettings as the quality index.
	/// </summary>
	public void ChangeQualityLevel(){
		//Update the modified value
		_modifiedQualityLevel = (int)QualityLevelSlider.value;
		
		//Update the text for quality level
		if((int)QualityLevelSlider.value == 0){
			QualLevelText.text = "Normal";
		}else{
			QualLevelText.text = "High";
		}//if-else
		
		//Update the game's quality level
		QualitySettings.SetQualityLevel((int)QualityLevelSlider.value);
		
		//If normal graphics, remove the water
		if((int)QualityLevelSlider.value == 0){
			GameController.Instance.myWater.SetActive(false);
		}else{
			GameController.Instance.myWater.SetActive(true);
		}//if-else
		
	}//Method ChangeQualityLevel()
	
	/// <summary>
	/// True keeps the screen awake; false hands control back to the system timeout.
	/// </summary>
	public void ChangeDisableSleep(){
		//Update the modified value
		_modifiedDisableSleep = DisableSleepToggle.isOn;
		
		//Update actual phone setting to disable sleep
		if(DisableSleepToggle.isOn){
			Screen.sleepTimeout = SleepTimeout.NeverSleep;	//-1
		}else{
			Screen.sleepTimeout = SleepTimeout.SystemSetting; //-2
		}
	}//Method ChangeDisableSleep()
	
	//Reverts all options to the defaults defined in this class
	public void RevertToDefaults(){
		//Volume
		// Every key is written, since a saved value may differ from the default even where the
		// unsaved one does not. The LoadDataFromPlayerPrefs call at the end then refreshes the
		// fields and widgets from the stored values.
		PlayerPrefs.SetFloat(PlayerPrefKeys.PlayerPrefKey_MainVolume, Default_MainVolume);

		//Bubbles
		PlayerPrefs.SetFloat(PlayerPrefKeys.PlayerPrefKey_BubbleVolume, Default_BubblesVolume);
		
		//Vibrator
		//Update to our ints of 0 false, 1 true.
		PlayerPrefs.SetInt(PlayerPrefKeys.PlayerPrefKey_Vibrator, Default_Vibrator ? 1 : 0);
		
		//Number of Fish
		PlayerPrefs.SetInt(PlayerPrefKeys.PlayerPrefKey_NumberOfFish, Default_NumberOfFish);
		if(_modifiedNumberOfFish != Default_NumberOfFish){
			// The default fish count differs from the current count, so the scene must reload to
			// apply it.
			_isReloadLevelRequired = true;
		}//if
		
		//Quality Settings
		PlayerPrefs.SetInt(PlayerPrefKeys.PlayerPrefKey_QualityLevel, Default_QualityLevel);
		
		//Sleep Mode
		//Update to our ints of 0 false, 1 true.
		PlayerPrefs.SetInt(PlayerPrefKeys.PlayerPrefKey_DisableScreenSleep, Default_DisableScreenSleep ? 1 : 0);
		
		//Finally, update the variables in game
		LoadDataFromPlayerPrefs();
	}//Method RevertToDefaults()
	
	/// <summary>
	/// Writes every setting without checking for changes; booleans are stored as 1 or 0.
	/// </summary>
	private void MakeUpdatesFromMenuToPlayerPrefs(){
		//Update main volume
		PlayerPrefs.SetFloat(PlayerPrefKeys.PlayerPrefKey_MainVolume, _modifiedMainVolume);
		
		//Update bubbles volume
		PlayerPrefs.SetFloat(PlayerPrefKeys.PlayerPrefKey_BubbleVolume, _modifiedBubbleVolume);
		
		//Update Vibrator setting
		PlayerPrefs.SetInt(PlayerPrefKeys.PlayerPrefKey_Vibrator, 			_modifiedVibrator 			? 1 : 0);
		
		//Update Number of Fish setting
		PlayerPrefs.SetInt(PlayerPrefKeys.PlayerPrefKey_NumberOfFish, 		_modifiedNumberOfFish);
		
		//Update Quality Level setting
		PlayerPrefs.SetInt(PlayerPrefKeys.PlayerPrefKey_QualityLevel, 		_modifiedQualityLevel);
		
		//Update Disable Screen Sleep Setting
		PlayerPrefs.SetInt(PlayerPrefKeys.PlayerPrefKey_DisableScreenSleep, _modifiedDisableSleep 		? 1 : 0);
	}//Method MakeUpdatesFromMenuToPlayerPrefs()
	
	/// <summary>
	/// Falls back to the class defaults for any missing key, then mirrors the values into the menu
	/// widgets.
	/// </summary>
	private void LoadDataFromPlayerPrefs(){
		//Load main volume from PlayerPrefs. Set to 0dB (default) if not exist.
		if(PlayerPrefs.HasKey(PlayerPrefKeys.PlayerPrefKey_MainVolume)){
			_modifiedMainVolume = PlayerPrefs.GetFloat(PlayerPrefKeys.PlayerPrefKey_MainVolume);
		}else{
			_modifiedMainVolume = Default_MainVolume;
		}//if
		
		//Load bubbles volume from PlayerPrefs. Set to -20dB (default) if not exist.
		if(PlayerPrefs.HasKey(PlayerPrefKeys.PlayerPrefKey_BubbleVolume)){
			_modifiedBubbleVolume = PlayerPrefs.GetFloat(PlayerPrefKeys.PlayerPrefKey_BubbleVolume);
		}else{
			_modifiedBubbleVolume = Default_BubblesVolume;
		}//if
		
		//Load vibrator setting from PlayerPrefs. Set to false (default) if not exist.
		if(PlayerPrefs.HasKey(PlayerPrefKeys.PlayerPrefKey_Vibrator)){
			_modifiedVibrator = PlayerPrefs.GetInt(PlayerPrefKeys.PlayerPrefKey_Vibrator) > 0;
		}else{
			_modifiedVibrator = Default_Vibrator;
		}//if
		
		//Load number of fish setting from PlayerPrefs. Set to 1 (default) if not exist.
		if(PlayerPrefs.HasKey(PlayerPrefKeys.PlayerPrefKey_NumberOfFish)){
			_modifiedNumberOfFish = PlayerPrefs.GetInt(PlayerPrefKeys.PlayerPrefKey_NumberOfFish);
		}else{
			_modifiedNumberOfFish = Default_NumberOfFish;
		}//if
		
		//Load Quality Level setting from PlayerPrefs. Set to 1 (default) if not exist.
		if(PlayerPrefs.HasKey(PlayerPrefKeys.PlayerPrefKey_QualityLevel)){
			_modifiedQualityLevel = PlayerPrefs.GetInt(PlayerPrefKeys.PlayerPrefKey_QualityLevel);
		}else{
			_modifiedQualityLevel = Default_QualityLevel;
		}//if
		
		//Load Dispable Screen Sleep  setting from PlayerPrefs. Set to true (default) if not exist.
		if(PlayerPrefs.HasKey(PlayerPrefKeys.PlayerPrefKey_DisableScreenSleep)){
			_modifiedDisableSleep = PlayerPrefs.GetInt(PlayerPrefKeys.PlayerPrefKey_DisableScreenSleep) > 0;
		}else{
			_modifiedDisableSleep = Default_DisableScreenSleep;
		}//if
		
		//Finally, update settings menu UI to display changed values.
		//Main Volume
		float val = _modifiedMainVolume;
		//Check for out-of-bounds change
		if(val < MainVolumeSlider.minValue){
			// A stored -80 is below the slider range, so it is shown at the slider minimum.
			// ChangeMainVolume maps that minimum back to -80.
			val = MainVolumeSlider.minValue;
		}
		MainVolumeSlider.value = val;
		
		//Bubbles Volume
		val = _modifiedBubbleVolume;
		if(val < BubblesVolumeSlider.minValue){
			val = BubblesVolumeSlider.minValue;
		}
		BubblesVolumeSlider.value = val;
		
		//Vibrator
		VibratorToggle.isOn = _modifiedVibrator;
		
		//Number of Fish
		NumFishSlider.value = _modifiedNumberOfFish;
		NumFishText.text = _modifiedNumberOfFish.ToString();
		
		//Quality Level
		QualityLevelSlider.value = _modifiedQualityLevel;
		if(_modifiedQualityLevel == 0){
			QualLevelText.text = "Normal";
		}else{
			QualLevelText.text = "High";
		}//if-else
		
		//Sleep Mode
		DisableSleepToggle.isOn = _modifiedDisableSleep;
		
	}//Method LoadDataFromPlayerPrefs
	
	/***************************
	 * 
	 * Methods to hide/show information canvases
	 * 
	 */
	
	public void ShowBubblesInfo(){
		// Each Show and TearDown pair swaps the menu canvas with one info canvas, so only one of
		// them is visible at a time.
		UICanvas.enabled = false;
		BubblesInfoCanvas.enabled = true;
	}//Method ShowBubblesInfo()
	
	public void TearDownBubblesInfo(){
		UICanvas.enabled = true;
		BubblesInfoCanvas.enabled = false;
	}//Method TearDownBubblesInfo()
	
	public void ShowVibratorInfo(){
		UICanvas.enabled = false;
		VibratorInfoCanvas.enabled = true;
	}//Method ShowVibratorInfo()
	
	public void TearDownVibratorInfo(){
		UICanvas.enabled = true;
		VibratorInfoCanvas.enabled = false;
	}//Method TearDownVibratorInfo()
	
	public void ShowNumFishInfo(){
		UICanvas.enabled = false;
		NumFishInfoCanvas.enabled = true;
	}//Method ShowNumFishInfo()
	
	public void TearDownNumFishInfo(){
		UICanvas.enabled = true;
		NumFishInfoCanvas.enabled = false;
	}//Method TearDownNumFishInfo()
	
	public void ShowGraphicsQualInfo(){
		UICanvas.enabled = false;
		GraphicsQualInfoCanvas.enabled = true;
	}//Method ShowGraphicsQualInfo()
	
	public void TearDownGrapicsQualInfo(){
		UICanvas.enabled = true;
		GraphicsQualInfoCanvas.enabled = false;
	}//Method TearDownGrapicsQualInfo()
	
	public void ShowInstructionsInfo(){
		UICanvas.enabled = false;
		InstructionsInfoCanvas.enabled = true;
	}//Method ShowInstructionsInfo()
	
	public void TearDownInstructionsInfo(){
		UICanvas.enabled = true;
		InstructionsInfoCanvas.enabled = false;
	}//Method TearDownInstructionsInfo()
	
	public void ShowCreditsInfo(){
		UICanvas.enabled = false;
		CreditsInfoCanvas.enabled = true;
	}//Method ShowCreditsInfo()

	public void TearDownCreditsInfo(){
		UICanvas.enabled = true;
		CreditsInfoCanvas.enabled = false;
	}//Method TearDownCreditsInfo()
	
	public void ShowDisableSleepInfo(){
		UICanvas.enabled = false;
		DisableSleepInfoCanvas.enabled = true;
	}//Method ShowDisableSleepInfo()
	
	public void TearDownDisableSleepInfo(){
		UICanvas.enabled = true;
		DisableSleepInfoCanvas.enabled = false;
	}//Method TearDownDisableSleepInfo()
	
	public void ShowDefaultsConfirmInfo(){
		UICanvas.enabled = false;
		DefaultsConfirmCanvas.enabled = true;
	}//Method ShowDefaultsConfirmInfo()
	
	public void TearDownDefaultsConfirmInfo(){
		UICanvas.enabled = true;
		DefaultsConfirmCanvas.enabled = false;
	}//Method TearDownDefaultsConfirmInfo()
}//Class SettingsMenu

//Used to store information for starting position of UI
class UIRotatableInfo{
	/// <summary>
	/// Anchored position in portrait layout, copied from the element in Awake.
	/// </summary>
	public Vector3 position;
	
	public UIRotatableInfo(){
		//Initialize arrays with default values
		position = Vector3.zero;
	}//Constructor
}//ClassUIRotatableInfo
