// The host's part: builds the game's scene 0 in code, as the engine's player would load it from
// the scene file, with blank clips for the sounds. Inspector values are the builder's choice.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scene0
{
	/// <summary>
	/// The mixer asset, which outlives the scene.
	/// </summary>
	private static AudioMixer _mixer;

	/// <summary>
	/// A new run of the game: the player starts on scene 0, which LoadLevel(0) builds again.
	/// MultiTouch keeps its default unless the host was started with --mouse.
	/// </summary>
	public static void Start(bool multiTouch)
	{
		// The version string comes from the informational version attribute of GameController's
		// assembly; an assembly without that attribute makes this call throw a
		// NullReferenceException.
		Application.version = typeof(GameController).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;
		_mixer = new AudioMixer("MasterVolume", "BubblesVolume") { name = "MainMixer" };
		// Build is handed over as a callback, not called here, so PlayerLoop decides when the
		// scene is built, with multiTouch captured for every rebuild.
		PlayerLoop.Start(() => Build(multiTouch));
	}

	private static void Build(bool multiTouch)
	{
		new GameObject("ScrnOrientController").AddComponent<ScrnOrientController>();

		Camera mainCamera = Add<Camera>("Main Camera");
		// The main camera starts high above the point (25, 0, 25), where the ripple plane sits.
		mainCamera.transform.position = new Vector3(25, 200, 25);
		Camera aquariumCamera = Add<Camera>("Aquarium Camera");
		// Each set of three lights shares a parent group; CameraController gets those group
		// objects through the first light's parent, and Lighting gets the lights one by one.
		Light[] mainLights = Lights("LightingMain", "MainLight", "FillLight", "HairLight");
		Light[] aquariumLights = Lights("LightingAquarium", "AquaMainLight", "AquaFillLight", "AquaHairLight");
		CameraController cameraController = Add<CameraController>("CameraController");
		cameraController.MainCamera = mainCamera;
		cameraController.AquariumCamera = aquariumCamera;
		cameraController.LightingMain = mainLights[0].transform.parent.gameObject;
		cameraController.LightingAquarium = aquariumLights[0].transform.parent.gameObject;
		Lighting lighting = Add<Lighting>("Lighting");
		lighting.MainLight = mainLights[0];
		lighting.FillLight = mainLights[1];
		lighting.HairLight = mainLights[2];
		lighting.AquaMainLight = aquariumLights[0];
		lighting.AquaFillLight = aquariumLights[1];
		lighting.AquaHairLight = aquariumLights[2];

		// AudioMixerControl and SettingsMenu are both given the same mixer instance.
		Add<AudioMixerControl>("AudioMixerControl").audioMixer = _mixer;
		AudioSource bubbles = Add<AudioSource>("Bubbles");
		// The bubble loop is a 12 second blank clip set to repeat, on the same object as
		// BubbleSource.
		bubbles.clip = Clip("Bubbles", 12);
		bubbles.loop = true;
		bubbles.gameObject.AddComponent<BubbleSource>();
		GlassTapSource glassTap = Add<GlassTapSource>("GlassTap");
		// GlassTapSource gets an AudioSource on its own object, plus two short blank clips.
		glassTap.gameObject.AddComponent<AudioSource>();
		glassTap.glassTapClips = new List<AudioClip> { Clip("GlassTap1", 0.3f), Clip("GlassTap2", 0.4f) };

		Terrain terrain = Add<Terrain>("Terrain");
		GameObject terrainImage = new GameObject("TerrainImage");
		MyWater water = Add<MyWater>("Water");
		// The water's effect plane is a child object with a Renderer; Host's show reads its
		// _BumpMap.
		water.EffectPlane = Add<Renderer>("EffectPlane", water.transform).gameObject;
		water.WavelengthHorizontalNormalized = 0.5f;
		water.WavespeedHorizontalNormalizedPerSec = 0.25f;
		water.WaveAmplitudeHorizontal = 0.2f;
		water.WavelengthVerticalNormalized = 0.75f;
		water.WavespeedVerticalNormalizedPerSec = 0.1f;
		water.WaveAmplitudeVertical = 0.15f;

		// The grab effect template holds a GrabParticleSystem and two non-looping particle systems
		// lasting 0.5 and 0.8 seconds, and the whole tree is passed to MakePrefab.
		GameObject grabParticles = new GameObject("GrabParticles");
		grabParticles.AddComponent<GrabParticleSystem>();
		Particles("Droplets", grabParticles.transform, false, 0.5f);
		Particles("Sparkles", grabParticles.transform, false, 0.8f);
		PlayerLoop.MakePrefab(grabParticles);
		RippleEffect ripple = Add<RippleEffect>("RippleEffect");
		// The ripple plane sits at (25, 0, 25), scaled 5 on x and z; the tests expect grab effects
		// to appear at this same position.
		ripple.transform.position = new Vector3(25, 0, 25);
		ripple.transform.localScale = new Vector3(5, 1, 5);
		// The ripple object is its own EffectPlane, so it carries both the Renderer whose material
		// holds the bump map and the AudioSource for the grab clips.
		ripple.gameObject.AddComponent<Renderer>();
		ripple.gameObject.AddComponent<AudioSource>();
		ripple.EffectPlane = ripple.gameObject;
		ripple.mainCamera = mainCamera;
		ripple.grabAudioClips = new AudioClip[] { Clip("Grab1", 0.5f), Clip("Grab2", 0.6f) };
		ripple.grabParticleSystems = grabParticles;

		// The place-of-interest template has a trigger collider and a Rigidbody, goes to
		// MakePrefab, and becomes GameController's PlaceOfInterestPrefab.
		GameObject placeOfInterest = new GameObject("PlaceOfInterest");
		placeOfInterest.AddComponent<Collider>().isTrigger = true;
		placeOfInterest.AddComponent<Rigidbody>();
		PlayerLoop.MakePrefab(placeOfInterest);

		// One fish, scaled by 2, with drag 1 and angular drag 2 on its Rigidbody and the force
		// scales set on its FishController.
		FishController fish = Add<FishController>("Fish");
		fish.transform.localScale = new Vector3(2, 2, 2);
		Rigidbody body = fish.gameObject.AddComponent<Rigidbody>();
		body.drag = 1;
		body.angularDrag = 2;
		fish.gameObject.AddComponent<Collider>();
		fish.torqueScale = 100;
		fish.forceScale_y = 50;
		fish.lurchForceScale = 20;
		fish.lurchProbScale = 50;
		fish.baseLurchProbScale = 50;
		AudioSource flap = fish.gameObject.AddComponent<AudioSource>();
		flap.clip = Clip("Flap", 1);
		flap.loop = true;
		// The Model child carries the Animator, which Host's show finds with
		// GetComponentInChildren, and FishNonanimatedLocalMovement beside it.
		Add<Animator>("Model", fish.transform).gameObject.AddComponent<FishNonanimatedLocalMovement>();
		// A looping one second Splash particle system is a child of the fish.
		Particles("Splash", fish.transform, true, 1);

		GameController game = Add<GameController>("GameController");
		// rawFishList holds the built fish while fishList starts empty; after boot the tests find
		// exactly one fish in fishList.
		game.rawFishList = new List<GameObject> { fish.gameObject };
		game.fishList = new List<GameObject>();
		game.PlaceOfInterestPrefab = placeOfInterest;
		game.myWater = water.gameObject;
		game.RippleEffectGameObject = ripple.gameObject;
		game.TerrainActual = terrain;
		game.TerrainImageObject = terrainImage;
		// This is the only setting that depends on the argument given to Start.
		game.MultiTouch = multiTouch;

		SettingsMenu menu = Add<SettingsMenu>("SettingsMenuUI");
		menu.MyAudioMixer = _mixer;
		// The menu's canvas is a child of SettingsMenuUI, and the three panels below hang under
		// that canvas, 600 units apart vertically.
		menu.UICanvas = UI<Canvas>("UICanvas", menu.transform);
		Transform audioPanel = Panel("AudioPanel", menu.UICanvas.transform, 0, 600);
		Transform optionsPanel = Panel("OptionsPanel", menu.UICanvas.transform, 0, 0);
		Transform buttonPanel = Panel("ButtonPanel", menu.UICanvas.transform, 0, -600);
		// Both volume sliders span -40 to 0 with fractional values; the fish count slider spans 0
		// to 5 and the quality slider 0 to 1, both in whole numbers.
		menu.MainVolumeSlider = Slider("MainVolumeSlider", audioPanel, -40, 0, false, menu.ChangeMainVolume);
		menu.BubblesVolumeSlider = Slider("BubblesVolumeSlider", audioPanel, -40, 0, false, menu.ChangeBubblesVolume);
		menu.VibratorToggle = Toggle("VibratorToggle", optionsPanel, menu.ChangeVibrator);
		menu.NumFishSlider = Slider("NumFishSlider", optionsPanel, 0, 5, true, menu.ChangeNumberOfFish);
		menu.NumFishText = UI<Text>("NumFishText", optionsPanel);
		menu.QualityLevelSlider = Slider("QualityLevelSlider", optionsPanel, 0, 1, true, menu.ChangeQualityLevel);
		menu.QualLevelText = UI<Text>("QualLevelText", optionsPanel);
		menu.DisableSleepToggle = Toggle("DisableSleepToggle", optionsPanel, menu.ChangeDisableSleep);
		Button("ResumeButton", buttonPanel, menu.Resume);
		Button("ExitButton", buttonPanel, menu.ExitGame);
		menu.BubblesInfoCanvas = Info("BubblesInfo", audioPanel, menu.ShowBubblesInfo, menu.TearDownBubblesInfo);
		menu.VibratorInfoCanvas = Info("VibratorInfo", optionsPanel, menu.ShowVibratorInfo, menu.TearDownVibratorInfo);
		menu.NumFishInfoCanvas = Info("NumFishInfo", optionsPanel, menu.ShowNumFishInfo, menu.TearDownNumFishInfo);
		menu.GraphicsQualInfoCanvas = Info("GraphicsQualInfo", optionsPanel, menu.ShowGraphicsQualInfo, menu.TearDownGrapicsQualInfo);
		menu.DisableSleepInfoCanvas = Info("DisableSleepInfo", optionsPanel, menu.ShowDisableSleepInfo, menu.TearDownDisableSleepInfo);
		menu.InstructionsInfoCanvas = Info("InstructionsInfo", buttonPanel, menu.ShowInstructionsInfo, menu.TearDownInstructionsInfo);
		menu.CreditsInfoCanvas = Info("CreditsInfo", buttonPanel, menu.ShowCreditsInfo, menu.TearDownCreditsInfo);
		// The confirm screen's back button is named DefaultsConfirmNoButton rather than ending in
		// BackButton.
		menu.DefaultsConfirmCanvas = Info("DefaultsConfirm", buttonPanel, menu.ShowDefaultsConfirmInfo, menu.TearDownDefaultsConfirmInfo, "NoButton");
		// The Yes button gets two listeners that run in order: RevertToDefaults first, then
		// TearDownDefaultsConfirmInfo, the same call the No button makes.
		Button("DefaultsConfirmYesButton", menu.DefaultsConfirmCanvas.transform, menu.RevertToDefaults).onClick.AddListener(menu.TearDownDefaultsConfirmInfo);

		SettingsTrigger trigger = Add<SettingsTrigger>("SettingsTrigger");
		// A null parent leaves the canvas at the scene root.
		trigger.TriggerButtonCanvas = UI<Canvas>("TriggerButtonCanvas", null);
		// SettingsButton gets no click listener, because the host drives the trigger's timer
		// directly; show reports this Image's alpha of 0.8.
		Button("SettingsButton", trigger.TriggerButtonCanvas.transform, null).gameObject.AddComponent<Image>().color = new Color(1, 1, 1, 0.8f);
		trigger.SettingsTimerCanvas = UI<Canvas>("SettingsTimerCanvas", null);
		// The timer canvas starts disabled.
		trigger.SettingsTimerCanvas.enabled = false;
		trigger.SettingsTimerImage = UI<Image>("SettingsTimerImage", trigger.SettingsTimerCanvas.transform);
		trigger.SettingsTimerText = UI<Text>("SettingsTimerText", trigger.SettingsTimerCanvas.transform);
		trigger.SettingsTimerText.text = "Hold for settings";
		trigger.settingsMenuUI = menu.gameObject;
		trigger.TimerIntervalSec = 1.5f;

		Add<QualityTestReport>("QualityTestReport").QualLevelText = UI<Text>("QualityTestReportText", null);
		Add<VersionDisplay>("VersionDisplay").VersionTextWindow = UI<Text>("VersionText", null);
	}

	private static AudioClip Clip(string name, float seconds)
	{
		// Mono, 44100 samples a second, not streamed; the sample count is truncated to an int, so
		// 0.5 seconds gives 22050 samples.
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	/// <summary>
	/// A null parent leaves the new object at the scene root.
	/// </summary>
	private static T Add<T>(string name, Transform parent = null) where T : Component, new()
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		return go.AddComponent<T>();
	}

	private static Light[] Lights(string groupName, params string[] names)
	{
		Transform group = new GameObject(groupName).transform;
		Light[] lights = new Light[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			lights[i] = Add<Light>(names[i], group);
			// Intensities fall with position in the group: 1, then 0.5, then about 0.33.
			lights[i].intensity = 1f / (i + 1);
		}
		return lights;
	}

	private static void Particles(string name, Transform parent, bool loop, float duration)
	{
		ParticleSystem particles = Add<ParticleSystem>(name, parent);
		particles.loop = loop;
		particles.duration = duration;
	}

	private static T UI<T>(string name, Transform parent) where T : Component, new()
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// A panel that the menu turns with the screen, at its portrait position.
	/// </summary>
	private static Transform Panel(string name, Transform canvas, float x, float y)
	{
		// The UIRotatable tag marks the panels the menu turns; the object is built with a
		// RectTransform, so the cast that sets anchoredPosition holds.
		GameObject panel = new GameObject(name, typeof(RectTransform)) { tag = "UIRotatable" };
		panel.transform.SetParent(canvas);
		((RectTransform)panel.transform).anchoredPosition = new Vector2(x, y);
		return panel.transform;
	}

	private static Button Button(string name, Transform parent, UnityAction onClick)
	{
		Button button = UI<Button>(name, parent);
		// A null action adds no listener, as happens for SettingsButton.
		if (onClick != null)
		{
			button.onClick.AddListener(onClick);
		}
		return button;
	}

	private static Slider Slider(string name, Transform parent, float min, float max, bool wholeNumbers, UnityAction onChange)
	{
		Slider slider = UI<Slider>(name, parent);
		slider.minValue = min;
		slider.maxValue = max;
		slider.wholeNumbers = wholeNumbers;
		// The changed value is dropped; the menu's handler takes no argument and is called once
		// for each change.
		slider.onValueChanged.AddListener(value => onChange());
		return slider;
	}

	private static Toggle Toggle(string name, Transform parent, UnityAction onChange)
	{
		Toggle toggle = UI<Toggle>(name, parent);
		toggle.onValueChanged.AddListener(value => onChange());
		return toggle;
	}

	/// <summary>
	/// An info screen: its button on the menu, and its own disabled canvas with a button back.
	/// </summary>
	private static Canvas Info(string name, Transform menuPanel, UnityAction show, UnityAction tearDown, string backButton = "BackButton")
	{
		Button(name + "Button", menuPanel, show);
		// The info canvas is parented two levels above the panel, from panel to UICanvas to
		// SettingsMenuUI, so every info canvas is a sibling of UICanvas, not inside it.
		Canvas canvas = UI<Canvas>(name + "Canvas", menuPanel.parent.parent);
		canvas.enabled = false;
		// The back button's name joins the screen name and the suffix, as in
		// BubblesInfoBackButton.
		Button(name + backButton, canvas.transform, tearDown);
		return canvas;
	}
}
