/*
 * Runs the fish scene as a single instance: Awake picks the fish from saved preferences and caches
 * their components, and Start places them, builds the places-of-interest grid and enters
 * cat-capture mode. Update turns key presses, device orientation and pointer input into a
 * requested GameMode, captured flags or new fish destinations. FixedUpdate keeps free fish inside
 * fishBoundary, applies a requested mode change through SetGameMode and rebuilds when the screen
 * size or orientation changes. Both rebuild paths call updateFishBoundary, then
 * updatePlacesOfInterest, then ForceChooseNewDestination on every fish, since the grid is laid out
 * from the fresh boundary.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameController : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake; later instances destroy their own GameObject, so other scripts such
	/// as GlassTapSource reach the one controller through this.
	/// </summary>
	public static GameController Instance
	{
		get;
		private set;
	}

	public enum GameModes
	{
		CAT_CAPTURE,
		AQUARIUM
	};
	/// <summary>
	/// The requested mode. Update and Start write it, and FixedUpdate compares it with
	/// _currentGameMode, the mode actually applied, calling SetGameMode when they differ, so a
	/// change takes effect on the next physics step.
	/// </summary>
	public GameModes GameMode;

	public bool MultiTouch = true;
	public bool disableScreenSleep = false;
	/// <summary>
	/// Stays 1 unless the saved preference exists; Awake uses it to decide how many fish take part.
	/// </summary>
	private int NumberOfFish = 1;

	public List<GameObject> rawFishList;
	/// <summary>
	/// Filled in Awake with the fish in play; the private component arrays below share its indices,
	/// so fishList[i] and fishControllerArray[i] are the same fish.
	/// </summary>
	public List<GameObject> fishList;
	
	private FishController[] fishControllerArray;
	private Collider[] fishColliderArray;
    private Rigidbody[] fishRigidBodyArray;

    public GameObject PlaceOfInterestPrefab;
	/// <summary>
	/// Grid size of the places of interest: Per Dimension tiles along each side of the screen plane
	/// and Depth layers across the fish's thin axis, which gives 3 x 8 x 8 = 192 objects with the
	/// defaults.
	/// </summary>
	public int numOfPlacesOfInterestPerDimension = 8;
	public int numOfPlacesOfInterestDepth = 3;
	public GameObject[][][] placesOfInterest;
	public Boundary fishBoundary;
	/// <summary>
	/// Margin kept between fish and the boundary edges; it also sets the slab thickness,
	/// numOfPlacesOfInterestDepth * 2 * fishBoundaryBorder, which is 12 units with the defaults.
	/// </summary>
	private float fishBoundaryBorder = 2.0f;
	private GameModes _currentGameMode;

	public GameObject myWater;

	public GameObject RippleEffectGameObject;

	public Terrain TerrainActual;
	public GameObject TerrainImageObject;

	private CameraController _camController;

	private float _defaultFishHeightCatCapture = 45.0f;
	private float _defaultFishDepthAquarium = 15.0f;
	/// <summary>
	/// The boundaries are laid out within 0 to this value on the axes the screen maps to, centred
	/// on half of it.
	/// </summary>
	private float _landscapeSize = 50.0f;
	
	private float _currentScreenWidth;
	private float _currentScreenHeight;
	private ScreenOrientation _currentScreenOrientation;

	private ScrnOrientController _orientationController;
	private RippleEffect _rippleEffectScripting;

	public int TargetFrameRate = 10;
	public int MyQualityLevel = 2;

	// Use this for initialization
	void Awake ()
	{
		if (Instance != null)
		{
			Destroy(this.gameObject);
			return;
		}
		Instance = this;

		// Each saved setting replaces its field default only when its key exists.
		if (PlayerPrefs.HasKey(PlayerPrefKeys.PlayerPrefKey_NumberOfFish))
		{
			NumberOfFish = PlayerPrefs.GetInt(PlayerPrefKeys.PlayerPrefKey_NumberOfFish);
		}
		if (PlayerPrefs.HasKey(PlayerPrefKeys.PlayerPrefKey_QualityLevel))
		{
			MyQualityLevel = PlayerPrefs.GetInt(PlayerPrefKeys.PlayerPrefKey_QualityLevel);
		}
		if (PlayerPrefs.HasKey(PlayerPrefKeys.PlayerPrefKey_DisableScreenSleep))
		{
			disableScreenSleep = PlayerPrefs.GetInt(PlayerPrefKeys.PlayerPrefKey_DisableScreenSleep) > 0;
		}

		// Takes the first NumberOfFish scene fish, or all of them if there are fewer. With
		// NumberOfFish 5 and three raw fish, all three are added here and the loop below clones
		// fishList[0] twice.
		if (NumberOfFish < rawFishList.Count)
		{
			for (int i = 0; i < NumberOfFish; i++)
			{
				fishList.Add(rawFishList[i]);
			}
		}
		else
		{
			for (int i = 0; i < rawFishList.Count; i++)
			{
				fishList.Add(rawFishList[i]);
			}
		}
		while (fishList.Count < NumberOfFish)
		{
			fishList.Add(Instantiate(fishList[0]));
		}
		// With zero fish nothing is added above, so the first scene fish is hidden to leave none
		// visible.
		if (NumberOfFish == 0)
		{
			rawFishList[0].gameObject.SetActive(false);
		}

		// Components are looked up once here so the per-frame loops can index them instead of
		// calling GetComponent for each fish.
		fishControllerArray = new FishController[fishList.Count];
		fishColliderArray = new Collider[fishList.Count];
        fishRigidBodyArray = new Rigidbody[fishList.Count];

		for (int i = 0; i < fishControllerArray.Length; i++)
		{
			fishControllerArray[i] = fishList[i].GetComponent<FishController>();
			fishColliderArray[i] = fishList[i].GetComponent<Collider>();
			fishRigidBodyArray[i] = fishList[i].GetComponent<Rigidbody>();
		}

		// A fresh Boundary; Start fills it through updateFishBoundary before any fish is placed.
		fishBoundary = new Boundary();
	}

	void Start ()
	{
		// Fetched in Start rather than Awake, so every Awake has already run and set its Instance.
		_camController = CameraController.Instance;
		_orientationController = ScrnOrientController.Instance;
		_rippleEffectScripting = RippleEffectGameObject.GetComponent<RippleEffect>();

		_currentScreenHeight = _orientationController.myScreen.height;
		_currentScreenWidth = _orientationController.myScreen.width;

		// The app always starts in cat-capture mode. Setting both fields keeps FixedUpdate from
		// calling SetGameMode again, since Start calls it at the end.
		GameMode = GameModes.CAT_CAPTURE;
		_currentGameMode = GameMode;

		QualitySettings.SetQualityLevel(MyQualityLevel);
		// targetFrameRate only takes effect with vSync off, hence vSyncCount 0.
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = TargetFrameRate;

		// Must run before the placement loop, which draws positions from fishBoundary.
		updateFishBoundary();
		
		for (int i = 0; i < fishList.Count; i++)
		{
            var tempFishRigidBody = fishList[i].GetComponent<Rigidbody>();
            // Each fish gets a random point inside the boundary shrunk by fishBoundaryBorder on
            // every side, the same box FixedUpdate clamps to, so no fish is snapped on the first
            // physics step.
            tempFishRigidBody.position = new Vector3(Random.Range(fishBoundary.xMin + fishBoundaryBorder, fishBoundary.xMax - fishBoundaryBorder),
											  Random.Range(fishBoundary.yMin + fishBoundaryBorder, fishBoundary.yMax - fishBoundaryBorder),
											  Random.Range(fishBoundary.zMin + fishBoundaryBorder, fishBoundary.zMax - fishBoundaryBorder)
											  );
            // Integer Random.Range excludes the maximum, so the heading is a whole number of
            // degrees from 0 to 359 about the vertical axis.
            tempFishRigidBody.rotation = Quaternion.Euler(Vector3.up * Random.Range(0, 360));
		}

		// Create all the places of interest
		placesOfInterest = new GameObject[numOfPlacesOfInterestDepth][][];
		// The jagged arrays start with null slots, which the destroy pass in
		// updatePlacesOfInterest skips on its first run; the index order is [layer][row][column].
		for (int i = 0; i < numOfPlacesOfInterestDepth; i++)
		{
			placesOfInterest[i] = new GameObject[numOfPlacesOfInterestPerDimension][];
			for (int j = 0; j < numOfPlacesOfInterestPerDimension; j++)
			{
				placesOfInterest[i][j] = new GameObject[numOfPlacesOfInterestPerDimension];
			}
		}
		
		// Set the game mode to get things rolling
		SetGameMode(GameMode);
	}

	void Update ()
	{
		// Toggles from the applied mode, not the requested one, so repeated presses before the
		// next FixedUpdate keep requesting the same target.
		if (Input.GetKeyDown(KeyCode.C))
		{
			switch (_currentGameMode)
			{
			case GameModes.CAT_CAPTURE:
				GameMode = GameModes.AQUARIUM;
				break;
			case GameModes.AQUARIUM:
				GameMode = GameModes.CAT_CAPTURE;
				break;
			}
		}
		
		
		DeviceOrientation orientation = _orientationController.myDeviceOrientation;
		// When the device reports any of these six orientations, the orientation decides the mode
		// every frame: face-up asks for cat capture, the other five for aquarium, overriding a C
		// press in the same frame. With Unknown the previous request stands.
		if (orientation == DeviceOrientation.Portrait || orientation == DeviceOrientation.PortraitUpsideDown ||
			orientation == DeviceOrientation.LandscapeLeft || orientation == DeviceOrientation.LandscapeRight ||
			orientation == DeviceOrientation.FaceUp || orientation == DeviceOrientation.FaceDown)  // device is in a standard orientation
		{
			if (orientation == DeviceOrientation.FaceUp)
			{
				GameMode = GameModes.CAT_CAPTURE;
			}
			else
			{
				GameMode = GameModes.AQUARIUM;
			}
		}
		
		// if catcapture mode, check if any of them were captured, this is more efficient
		//	than having each fish do the raycast
		switch (_currentGameMode)
		{
		case GameModes.CAT_CAPTURE:
			// check if any of the fish were touched
			for (int i = 0; i < fishList.Count; i++)
			{
				// Captured is cleared every frame and set again only while a pointer is over the
				// fish, so releasing it lets FixedUpdate resume clamping it.
				fishControllerArray[i].Captured = false;
				if (!MultiTouch)
				{
					if (Input.GetMouseButton(0))
					{
						// if it is being pressed, lets do the collider check
						Vector2 mouseMappedPos = _orientationController.TransformScreenPosFromTrueToRelative(Input.mousePosition);
						
						// Maps the screen point linearly onto the boundary floor: screen x across
						// xMin..xMax and screen y across zMin..zMax, at height yMin. For example,
						// on a 1920-wide screen with x from 12.5 to 37.5, a press at 960 lands at
						// x = 25.
						Vector3 targetPos = new Vector3(mouseMappedPos.x / _currentScreenWidth * (fishBoundary.xMax - fishBoundary.xMin) + fishBoundary.xMin,
													     fishBoundary.yMin,
													     mouseMappedPos.y / _currentScreenHeight * (fishBoundary.zMax - fishBoundary.zMin) + fishBoundary.zMin);
						
						Ray mouseRay = new Ray(CameraController.Instance.MainCamera.transform.position, targetPos - CameraController.Instance.MainCamera.transform.position);
						RaycastHit mouseCollisionInfo = new RaycastHit();
						// Collider.Raycast tests only this fish's collider, so other objects along
						// the ray do not block a capture.
						if (fishColliderArray[i].Raycast(mouseRay, out mouseCollisionInfo, 1000.0f))
						{
							fishControllerArray[i].Captured = true;
						}
					}
				}
				else
				{
					int touchedCount = Input.touchCount;
					// Any one of the current touches hitting the fish captures it, and several
					// fish can be captured at once.
					for (int j = 0; j < touchedCount; j++)
					{
						// if it is being pressed, lets do the collider check
						Vector2 touchMappedPos = _orientationController.TransformScreenPosFromTrueToRelative(Input.touches[j].position);
						
						Vector3 targetPos = new Vector3(touchMappedPos.x / _currentScreenWidth * (fishBoundary.xMax - fishBoundary.xMin) + fishBoundary.xMin,
														fishBoundary.yMin,
														touchMappedPos.y / _currentScreenHeight * (fishBoundary.zMax - fishBoundary.zMin) + fishBoundary.zMin);
						
						Ray touchRay = new Ray(CameraController.Instance.MainCamera.transform.position, targetPos - CameraController.Instance.MainCamera.transform.position);
						RaycastHit touchCollisionInfo = new RaycastHit();
						if (fishColliderArray[i].Raycast(touchRay, out touchCollisionInfo, 1000.0f))
						{
							fishControllerArray[i].Captured = true;
						}
					}
				}
			}
			break;
		case GameModes.AQUARIUM:
			if (Input.GetMouseButton(0))
			{
				// if it is being pressed, lets do the collider check
				Vector2 mouseMappedPos = _orientationController.TransformScreenPosFromTrueToRelative(Input.mousePosition);
				
				// In aquarium mode the screen maps onto the vertical x-y plane at the boundary's
				// face zMin, rather than onto the floor used for capture.
				Vector3 targetPos = new Vector3(mouseMappedPos.x / _currentScreenWidth * (fishBoundary.xMax - fishBoundary.xMin) + fishBoundary.xMin,
				                                mouseMappedPos.y / _currentScreenHeight * (fishBoundary.yMax - fishBoundary.yMin) + fishBoundary.yMin,
				                                fishBoundary.zMin);
				// The ray starts at the aquarium camera's z with the same x and y as the target,
				// so it runs straight along z instead of fanning out from the camera.
				Vector3 mouseRayOrigin = new Vector3(targetPos.x, targetPos.y, CameraController.Instance.AquariumCamera.transform.position.z);
				
				RaycastHit mouseCollisionInfo;
				Ray mouseRay = new Ray(mouseRayOrigin, targetPos - mouseRayOrigin);
				// Physics.Raycast reports the nearest collider. Only when its name contains
				// PlaceOfInterest are all fish sent to that tile, so a tap on anything else does
				// nothing.
				if (Physics.Raycast(mouseRay, out mouseCollisionInfo) && mouseCollisionInfo.collider.name.Contains("PlaceOfInterest"))
				{
					foreach (FishController thisFish in fishControllerArray)
					{
						thisFish.ForceNewDestination(mouseCollisionInfo.collider);
					}
				}
			}
			break;
		}
	}
	

	void FixedUpdate ()
	{
		for (int i = 0; i < fishList.Count; i++)
		{
			// Captured fish stay where the input holds them; every other fish is clamped to the
			// boundary shrunk by fishBoundaryBorder. With xMax 37.5, a fish at x 40 is moved to
			// 35.5.
			if (fishControllerArray[i].Captured == false)
			{
                var tempFishRigidBody = fishList[i].GetComponent<Rigidbody>();
				tempFishRigidBody.position = new Vector3(Mathf.Clamp(tempFishRigidBody.position.x, fishBoundary.xMin + fishBoundaryBorder, fishBoundary.xMax - fishBoundaryBorder),
																Mathf.Clamp(tempFishRigidBody.position.y, fishBoundary.yMin + fishBoundaryBorder, fishBoundary.yMax - fishBoundaryBorder),
																Mathf.Clamp(tempFishRigidBody.position.z, fishBoundary.zMin + fishBoundaryBorder, fishBoundary.zMax - fishBoundaryBorder));
			}
		}
		// Mode changes requested in Update are applied here, once per physics step.
		if (_currentGameMode != GameMode)
		{
			SetGameMode(GameMode);
		}
		
		// A change of screen size or relative orientation invalidates the boundary and the grid,
		// which are derived from the screen's width-to-height ratio.
		if (_orientationController.myScreen.width != _currentScreenWidth ||
		     _orientationController.myScreen.height != _currentScreenHeight ||
		     _currentScreenOrientation != _orientationController.myRelativeScreenOrientation)
		{
			_currentScreenWidth = _orientationController.myScreen.width;
			_currentScreenHeight = _orientationController.myScreen.height;
			// need to update the boundaries of the fish environment and force the fish to recompute their paths
			_currentScreenOrientation = _orientationController.myRelativeScreenOrientation;
			
			updateFishBoundary();
			updatePlacesOfInterest();
			foreach (FishController thisFish in fishControllerArray)
			{
				thisFish.ForceChooseNewDestination();
			}
		}
	}
	
	void SetGameMode (GameModes gameMode)
	{
		// Set first because updateFishBoundary and updatePlacesOfInterest below branch on
		// _currentGameMode, not on the argument.
		_currentGameMode = gameMode;
		switch (gameMode)
		{
		case GameModes.CAT_CAPTURE:
			_camController.ChangeCameras(CameraController.Cameras.MAIN_CAMERA);
			

			// PlayerPrefs.GetInt returns 0 for a missing key, so the water is hidden both at
			// quality level 0 and when no quality level was ever saved.
			if (PlayerPrefs.GetInt(PlayerPrefKeys.PlayerPrefKey_QualityLevel) == 0)
			{
				myWater.SetActive(false);
			}
			else
			{
				myWater.SetActive(true);
			}
			RippleEffectGameObject.SetActive(true);
			_rippleEffectScripting.RemoveRipples();
			
			// Cat capture hides the terrain's heightmap and trees and shows TerrainImageObject
			// instead; aquarium does the reverse.
			TerrainActual.drawHeightmap = false;
			TerrainActual.drawTreesAndFoliage = false;
			TerrainImageObject.SetActive(true);
			break;
		case GameModes.AQUARIUM:
			// clear the caught state
			foreach (FishController thisFish in fishControllerArray)
			{
				// Update clears Captured only in cat-capture mode, so without this, fish held at
				// the switch would stay captured and escape the clamp in FixedUpdate.
				thisFish.Captured = false;
			}

			_camController.ChangeCameras(CameraController.Cameras.AQUARIUM_CAMERA);
			
			myWater.SetActive(false);
			RippleEffectGameObject.SetActive(false);
			
			TerrainActual.drawHeightmap = true;
			TerrainActual.drawTreesAndFoliage = true;
			TerrainImageObject.SetActive(false);

			break;
		}
		// Runs for both modes, since the boundary, the grid and the fish destinations all depend
		// on the new mode.
		updateFishBoundary();
		updatePlacesOfInterest();
		foreach (FishController thisFish in fishControllerArray)
		{
			thisFish.ForceChooseNewDestination();
		}
	}
	
	void updateFishBoundary ()
	{
		int screenHeight = _orientationController.myScreen.height;
		int screenWidth = _orientationController.myScreen.width;
		switch (_currentGameMode) {
		case GameModes.CAT_CAPTURE:
			// Cat-capture fish swim in a horizontal slab seen from above. With a MainCameraHeight
			// of 90, the side is 50 * (90 - 45) / 90 = 25, and y runs 45 ± 6, from 39 to 51.
			float camHeight = _camController.MainCameraHeight;
			// This is the maximum side of the boundary box that allows the camera to see

			float boundaryMaxSideLength = (_landscapeSize * (camHeight - _defaultFishHeightCatCapture) / camHeight);
			fishBoundary.yMin = _defaultFishHeightCatCapture - numOfPlacesOfInterestDepth * fishBoundaryBorder;
			fishBoundary.yMax = _defaultFishHeightCatCapture + numOfPlacesOfInterestDepth * fishBoundaryBorder;
			
			// The longer screen side gets the full side length and the shorter one is scaled by
			// the aspect ratio, both centred on 25. With side 25 on a 1920x1080 screen, x spans
			// 12.5 to 37.5 and z spans 25 ± 7.03125.
			if (screenWidth >= screenHeight)
			{
				fishBoundary.xMin = (_landscapeSize - boundaryMaxSideLength) / 2.0f;
				fishBoundary.xMax = (_landscapeSize + boundaryMaxSideLength) / 2.0f;
				
				float screenAspectRatio = 1.0f;
				// A zero-sized screen keeps the ratio at 1, avoiding a division by zero and giving
				// a square boundary.
				if (screenWidth != 0)
				{
					screenAspectRatio = (float)screenHeight / screenWidth;
				}
				fishBoundary.zMin = (_landscapeSize - screenAspectRatio * boundaryMaxSideLength) / 2.0f;
				fishBoundary.zMax = (_landscapeSize + screenAspectRatio * boundaryMaxSideLength) / 2.0f;
			}
			else
			{
				fishBoundary.zMin = (_landscapeSize - boundaryMaxSideLength) / 2.0f;
				fishBoundary.zMax = (_landscapeSize + boundaryMaxSideLength) / 2.0f;
				
				float screenAspectRatio = 1.0f;
				if (screenHeight != 0)
				{
					screenAspectRatio = (float)screenWidth / screenHeight;
				}
				fishBoundary.xMin = (_landscapeSize - screenAspectRatio * boundaryMaxSideLength) / 2.0f;
				fishBoundary.xMax = (_landscapeSize + screenAspectRatio * boundaryMaxSideLength) / 2.0f;
			}
			break;
		case GameModes.AQUARIUM:
			// Aquarium fish swim in a vertical slab, z from 9 to 21 with the defaults, and yMin is
			// 1.6 * border = 3.2 in both orientations.
			fishBoundary.zMin = _defaultFishDepthAquarium - numOfPlacesOfInterestDepth * fishBoundaryBorder;
			fishBoundary.zMax = _defaultFishDepthAquarium + numOfPlacesOfInterestDepth * fishBoundaryBorder;

			// map the longer screen dimension to [0,landscapeSize] and leave the other one smaller and centered at the 
			//	center of the screen
			if (screenWidth >= screenHeight)  // wide screen, in landscape mode
			{
				// determine which side should be bigger
				fishBoundary.xMin = 0.0f;
				fishBoundary.xMax = _landscapeSize;

				fishBoundary.yMin = 1.6f * fishBoundaryBorder;
				// Fallback height for a zero-width screen.
				fishBoundary.yMax = 1.0f;
				if (screenWidth != 0)
				{
					// _landscapeSize is a float, so this divides in float: 50 * 1080 / 1920 gives 28.125.
					fishBoundary.yMax = _landscapeSize * screenHeight / screenWidth;
				}
			}
			else  // narrow screen in portrait mode
			{
				float screenAspectRatio = 1.0f;
				if (screenHeight != 0)
				{
					screenAspectRatio = (float)screenWidth / screenHeight;
				}
				// Portrait keeps the full height of 50 and centres a narrower x span. At 1080x1920
				// the ratio is 0.5625, so x runs from 10.9375 to 39.0625.
				fishBoundary.xMin = _landscapeSize * (1.0f - screenAspectRatio) / 2.0f;
				fishBoundary.xMax = _landscapeSize * (screenAspectRatio + 1.0f) / 2.0f;

				fishBoundary.yMin = 1.6f * fishBoundaryBorder;
				fishBoundary.yMax = _landscapeSize;
			}
            break;
		}
	}
	
	/// <summary>
	/// Rebuilds the grid: every old tile object is destroyed, then each slot gets a fresh
	/// PlaceOfInterestPrefab instance placed at its tile centre and scaled to the tile size.
	/// </summary>
	void updatePlacesOfInterest()
	{
		int i, j, k;
		
		//destroy all the places of interest
		for (i = 0; i < numOfPlacesOfInterestDepth; i++)
		{
			for (j = 0; j < numOfPlacesOfInterestPerDimension; j++)
			{
				for (k = 0; k < numOfPlacesOfInterestPerDimension; k++)
				{
					// Slots are null only before the first rebuild; after that each one holds the
					// object made last time.
					if (placesOfInterest[i][j][k] != null)
					{
						Destroy(placesOfInterest[i][j][k].gameObject);
					}
				}
			}
		}
		
		// Put places of interest on the perimeter of the fish world so that they go ever'where
		float totalZSpan;
        float totalXSpan;
        float tileDepth, tileWidth, tileHeight;
		switch (_currentGameMode)
		{
		case GameModes.CAT_CAPTURE:
			totalZSpan = fishBoundary.zMax - fishBoundary.zMin;
			totalXSpan = fishBoundary.xMax - fishBoundary.xMin;
			
			// compute the size of the tiles
			tileDepth = totalZSpan / numOfPlacesOfInterestPerDimension;
			// Cat capture tiles the x-z plane: k steps along x, j along z and layer i along y.
			// With x from 12.5 to 37.5 and 8 tiles, each tile is 3.125 wide and the first centre
			// sits at 14.0625.
			tileWidth = totalXSpan / numOfPlacesOfInterestPerDimension;
			tileHeight = (fishBoundary.yMax - fishBoundary.yMin) / numOfPlacesOfInterestDepth;
			for (i = 0; i < numOfPlacesOfInterestDepth; i++)
			{
				for (j = 0; j < numOfPlacesOfInterestPerDimension; j++)
				{
					for (k = 0; k < numOfPlacesOfInterestPerDimension; k++)
					{
						Vector3 targetPos = new Vector3(fishBoundary.xMin + tileWidth / 2.0f + k*tileWidth,
														fishBoundary.yMin + tileHeight / 2.0f + i*tileHeight,
														fishBoundary.zMin + tileDepth / 2.0f + j*tileDepth);
						placesOfInterest[i][j][k] = Instantiate(PlaceOfInterestPrefab);
						placesOfInterest[i][j][k].transform.position = targetPos;
						placesOfInterest[i][j][k].transform.localScale = new Vector3(tileWidth, tileHeight, tileDepth);
					}
				}
			}
			break;
		case GameModes.AQUARIUM:
			// In aquarium the screen plane is x-y, so totalZSpan holds the y span here, j steps
			// along y and layer i along z; localScale is ordered to match.
			totalZSpan = fishBoundary.yMax - fishBoundary.yMin;
			totalXSpan = fishBoundary.xMax - fishBoundary.xMin;
			
			// compute the size of the tiles
			tileDepth = totalZSpan / numOfPlacesOfInterestPerDimension;
			tileWidth = totalXSpan / numOfPlacesOfInterestPerDimension;
			tileHeight = (fishBoundary.zMax - fishBoundary.zMin) / numOfPlacesOfInterestDepth;
			for (i = 0; i < numOfPlacesOfInterestDepth; i++)
			{
				for (j = 0; j < numOfPlacesOfInterestPerDimension; j++)
				{
					for (k = 0; k < numOfPlacesOfInterestPerDimension; k++)
					{
						Vector3 targetPos = new Vector3(fishBoundary.xMin + tileWidth / 2.0f + k*tileWidth,
						                                fishBoundary.yMin + tileDepth / 2.0f + j*tileDepth,
												        fishBoundary.zMin + tileHeight / 2.0f + i*tileHeight);
						placesOfInterest[i][j][k] = Instantiate(PlaceOfInterestPrefab);
						placesOfInterest[i][j][k].transform.position = targetPos;
						placesOfInterest[i][j][k].transform.localScale = new Vector3(tileWidth, tileDepth, tileHeight);
					}
				}
			}
			break;
		}
	}

}
