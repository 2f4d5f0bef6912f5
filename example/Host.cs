// The host's part: what the engine's player does on a phone, driven by one command a line. It
// delivers the screen, the device's tilt, keys, the mouse, touches and presses on the UI, runs
// frames and shows the game's state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Host
{
	/// <summary>
	/// Receives everything that show prints, one fact per line; nothing else in Host writes to it.
	/// </summary>
	private TextWriter _output;

	public Host(TextWriter output)
	{
		_output = output;
	}

	/// <summary>
	/// Runs one command; an unknown command or name throws.
	/// </summary>
	public void Run(string line)
	{
		// Words are split on single spaces with empty entries dropped, so repeated spaces do no
		// harm; a blank or all-space line yields no words and is ignored.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return;
		}
		// The case key joins the command word with the word count, so a command with too many or
		// too few arguments matches no case and reaches the throw in default: "screen 1080 1920"
		// becomes "screen/3", but "screen 1080" becomes "screen/2" and throws.
		switch (words[0] + "/" + words.Length)
		{
		case "screen/3":
			Screen.width = Int(words[1]);
			Screen.height = Int(words[2]);
			break;
		case "tilt/2":
			Input.deviceOrientation = Enum.Parse<DeviceOrientation>(words[1]);
			break;
		case "key/2":
			Input.PressKey(Enum.Parse<KeyCode>(words[1]));
			break;
		// Only "mouse up" matches here; it releases the button at the last known position, and any
		// other single argument falls through to default and throws.
		case "mouse/2" when words[1] == "up":
			Input.SetMouse(false, Input.mousePosition);
			break;
		// A press or drag: the button is held down at x, y, with z fixed at 0.
		case "mouse/3":
			Input.SetMouse(true, new Vector3(Float(words[1]), Float(words[2]), 0));
			break;
		// The arguments are the touch id, then x and y; "untouch" with the same id ends that
		// touch.
		case "touch/4":
			Input.SetTouch(Int(words[1]), new Vector2(Float(words[2]), Float(words[3])));
			break;
		case "untouch/2":
			Input.RemoveTouch(Int(words[1]));
			break;
		// Pressing and letting go of the settings button go straight to the SettingsTrigger's
		// timer, not through a Button click.
		case "hold/1":
			Find<SettingsTrigger>("SettingsTrigger").StartTimer();
			break;
		case "release/1":
			Find<SettingsTrigger>("SettingsTrigger").ResetTimer();
			break;
		case "click/2":
			Find<Button>(words[1]).onClick.Invoke();
			break;
		case "slider/3":
			Find<Slider>(words[1]).value = Float(words[2]);
			break;
		// Any value other than "on" or "off" skips this case and throws from default.
		case "toggle/3" when words[2] == "on" || words[2] == "off":
			Find<Toggle>(words[1]).isOn = words[2] == "on";
			break;
		case "frames/2":
			// Runs at most the given number of frames and stops early once PlayerLoop.running
			// turns false, as after quit; a count of zero or less runs none.
			for (int i = Int(words[1]); i > 0 && PlayerLoop.running; i--)
			{
				PlayerLoop.Frame();
			}
			break;
		case "show/1":
			Show();
			break;
		case "quit/1":
			Application.Quit();
			break;
		default:
			// The device model keeps everything after the word "model", inner spaces included, so
			// "model A 2" sets "A 2"; a bare "model" has one word and throws.
			if (words[0] == "model" && words.Length > 1)
			{
				SystemInfo.deviceModel = line.Trim().Substring("model".Length).Trim();
				break;
			}
			throw new ArgumentException("unknown command: " + line.Trim());
		}
	}

	/// <summary>
	/// Numbers are parsed with the invariant culture, so "0.5" reads the same under any machine
	/// locale and "0,5" fails; Float keeps the same rule.
	/// </summary>
	private static int Int(string word)
	{
		return int.Parse(word, CultureInfo.InvariantCulture);
	}

	private static float Float(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A missing object gives default(T), so an absent object and an object without the component
	/// end at the same exception.
	/// </summary>
	private static T Find<T>(string name)
	{
		GameObject go = GameObject.Find(name);
		T component = go == null ? default(T) : go.GetComponent<T>();
		if (component == null)
		{
			throw new ArgumentException("no " + typeof(T).Name + " named " + name);
		}
		return component;
	}

	/// <summary>
	/// Formats with the invariant culture, so decimals in show always print with a dot.
	/// </summary>
	private void Line(string format, params object[] args)
	{
		_output.WriteLine(string.Format(CultureInfo.InvariantCulture, format, args));
	}

	/// <summary>
	/// Each axis is printed to two decimals: (1, 0.5, 0) prints as "(1.00, 0.50, 0.00)".
	/// </summary>
	private static string V(Vector3 v)
	{
		return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", v.x, v.y, v.z);
	}

	/// <summary>
	/// The game's state, one fact a line.
	/// </summary>
	private void Show()
	{
		GameController game = GameController.Instance;
		ScrnOrientController orientation = ScrnOrientController.Instance;
		Line("time {0:F2}", Time.time);
		Line("game mode {0}", game.GameMode);
		Line("screen {0}x{1}, myScreen {2}x{3}", Screen.width, Screen.height, orientation.myScreen.width, orientation.myScreen.height);
		Line("device orientation {0}, relative orientation {1}", orientation.myDeviceOrientation, orientation.myRelativeScreenOrientation);
		foreach (Camera camera in UnityEngine.Object.FindObjectsOfType<Camera>().Where(c => c.enabled))
		{
			Line("camera on: {0}, forward {1}, up {2}, size {3:F2}, field of view {4:F2}", camera.name,
				V(camera.transform.TransformDirection(Vector3.forward)), V(camera.transform.TransformDirection(Vector3.up)),
				camera.orthographicSize, camera.fieldOfView);
		}
		Boundary box = game.fishBoundary;
		Line("fish box x {0:F2}..{1:F2}, y {2:F2}..{3:F2}, z {4:F2}..{5:F2}", box.xMin, box.xMax, box.yMin, box.yMax, box.zMin, box.zMax);
		// Flattens three levels of nesting and counts only the non-null entries; a null collection
		// reports 0.
		Line("places of interest {0}", game.placesOfInterest == null ? 0 : game.placesOfInterest.SelectMany(plane => plane).SelectMany(row => row).Count(place => place != null));
		foreach (GameObject fishObject in game.fishList.Where(f => f.activeInHierarchy))
		{
			Rigidbody body = fishObject.GetComponent<Rigidbody>();
			// Heading is the yaw of the fish's forward, in degrees from +z towards +x: facing +x
			// gives Atan2(1, 0) = 90.
			Vector3 forward = fishObject.transform.TransformDirection(Vector3.forward);
			Transform model = fishObject.GetComponentInChildren<Animator>().transform;
			// The model's up is brought into the fish's own space, so roll is relative to the
			// body: an upright (0, 1, 0) gives 0, and (-1, 0, 0) gives Atan2(1, 0) = 90.
			Vector3 modelUp = fishObject.transform.InverseTransformDirection(model.TransformDirection(Vector3.up));
			Animator animator = model.GetComponent<Animator>();
			Line("fish {0}: position {1}, heading {2:F1}, velocity {3}, Captured {4}, roll {5:F1}, animator Captured={6} FishSpeed={7:F2} FishAspeed={8:F2} TrigLurch={9}",
				fishObject.name, V(body.position), Mathf.Atan2(forward.x, forward.z) * 180 / Mathf.PI, V(body.velocity),
				fishObject.GetComponent<FishController>().Captured, Mathf.Atan2(-modelUp.x, modelUp.y) * 180 / Mathf.PI,
				animator.GetBool("Captured"), animator.GetFloat("FishSpeed"), animator.GetFloat("FishAspeed"), animator.GetBool("TrigLurch"));
		}
		Line("ripple {0}", Surface(game.RippleEffectGameObject));
		Line("water {0}", Surface(game.myWater.GetComponent<MyWater>().EffectPlane));
		Line("grab particle objects {0}", UnityEngine.Object.FindObjectsOfType<GrabParticleSystem>().Length);
		foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying))
		{
			Line("audio playing: {0}, clip {1}, last one-shot {2}, volume {3:F2}", source.name,
				source.clip == null ? "none" : source.clip.name, source.lastOneShot == null ? "none" : source.lastOneShot.name, source.volume);
		}
		// The parameters are read by name, and these names must match the two Scene0 gives the
		// mixer it creates.
		AudioMixerControl.Instance.audioMixer.GetFloat("MasterVolume", out float master);
		AudioMixerControl.Instance.audioMixer.GetFloat("BubblesVolume", out float bubbles);
		Line("mixer MasterVolume {0:F2}, BubblesVolume {1:F2}", master, bubbles);
		Line("vibrations {0}", Handheld.vibrations);
		Lighting lighting = Lighting.Instance;
		Light[] lights = { lighting.MainLight, lighting.FillLight, lighting.HairLight, lighting.AquaMainLight, lighting.AquaFillLight, lighting.AquaHairLight };
		// Each light prints its name and intensity, with " (off)" appended when its object is
		// inactive in the hierarchy.
		Line("lights {0}", string.Join(", ", lights.Select(l => string.Format(CultureInfo.InvariantCulture, "{0} {1:F2}{2}", l.name, l.intensity, l.gameObject.activeInHierarchy ? "" : " (off)"))));
		Line("terrain drawHeightmap {0}, drawTreesAndFoliage {1}, TerrainImage active {2}", game.TerrainActual.drawHeightmap, game.TerrainActual.drawTreesAndFoliage, game.TerrainImageObject.activeSelf);
		Line("canvases enabled: {0}", string.Join(", ", UnityEngine.Object.FindObjectsOfType<Canvas>().Where(c => c.enabled).Select(c => c.name)));
		// Show throws, through Find, if SettingsTrigger or SettingsButton is missing from the
		// scene.
		SettingsTrigger trigger = Find<SettingsTrigger>("SettingsTrigger");
		Line("timer fill {0:F2}, settings button alpha {1:F2}", trigger.SettingsTimerImage.fillAmount, Find<Image>("SettingsButton").color.a);
		foreach (Slider slider in UnityEngine.Object.FindObjectsOfType<Slider>())
		{
			Line("slider {0} {1}", slider.name, slider.value);
		}
		foreach (Toggle toggle in UnityEngine.Object.FindObjectsOfType<Toggle>())
		{
			Line("toggle {0} {1}", toggle.name, toggle.isOn ? "on" : "off");
		}
		foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
		{
			Line("text {0}: {1}", text.name, text.text);
		}
		Line("quality level {0}, sleep timeout {1}, targetFrameRate {2}", QualitySettings.GetQualityLevel(), Screen.sleepTimeout, Application.targetFrameRate);
		foreach (KeyValuePair<string, object> pref in PlayerPrefs.All())
		{
			Line("pref {0} = {1}", pref.Key, pref.Value);
		}
	}

	/// <summary>
	/// Whether the object is active, and its _BumpMap: pixels off the flat 128 grey, the sum of
	/// all channels and the uploads.
	/// </summary>
	private static string Surface(GameObject plane)
	{
		// The as cast yields null both when no _BumpMap is set and when it is not a Texture2D, and
		// both cases print "no _BumpMap".
		Texture2D bump = plane.GetComponent<Renderer>().material.GetTexture("_BumpMap") as Texture2D;
		if (bump == null)
		{
			return string.Format("active {0}, no _BumpMap", plane.activeInHierarchy);
		}
		Color32[] pixels = bump.GetPixels32();
		// A pixel counts as non-flat if any of its four channels differs from 128; the sum adds
		// the channels as integers, so n flat pixels sum to 512 × n.
		return string.Format("active {0}, non-flat pixels {1} of {2}, pixel sum {3}, uploads {4}", plane.activeInHierarchy,
			pixels.Count(p => p.r != 128 || p.g != 128 || p.b != 128 || p.a != 128), pixels.Length,
			pixels.Sum(p => p.r + p.g + p.b + p.a), bump.updateCount);
	}
}
