// Stand-in for the Unity engine: time, input, screen, application, quality settings and the
// device, whose state the host sets and the game reads back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4 }

	public enum KeyCode { C, Escape }

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Time
	{
		private static double _time;
		private static long _fixedSteps;

		public static float time { get { return (float)_time; } }
		public static float deltaTime { get; private set; }
		public static float fixedTime { get { return _fixedSteps * fixedDeltaTime; } }
		public static float fixedDeltaTime { get { return 0.02f; } }

		internal static void Reset()
		{
			_time = 0;
			_fixedSteps = 0;
			deltaTime = 0;
		}

		internal static void BeginFrame(int frameRate)
		{
			deltaTime = 1f / frameRate;
			_time += 1.0 / frameRate;
		}

		/// <summary>
		/// Advances the fixed clock by one step while it has not caught up with the frame's time.
		/// </summary>
		internal static bool NextFixedStep()
		{
			if ((_fixedSteps + 1) * 0.02 > _time + 1e-9)
			{
				return false;
			}
			_fixedSteps++;
			return true;
		}
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
	}

	/// <summary>
	/// Set by the host. While a touch is down the mouse follows the first touch with button 0 held,
	/// as the engine does on phones.
	/// </summary>
	public static class Input
	{
		private static List<Touch> _touches = new List<Touch>();
		private static Vector3 _mousePosition;
		private static bool _mouseDown;
		private static HashSet<KeyCode> _pressed = new HashSet<KeyCode>();
		private static HashSet<KeyCode> _down = new HashSet<KeyCode>();

		public static DeviceOrientation deviceOrientation { get; set; }

		public static Vector3 mousePosition { get { return _touches.Count > 0 ? (Vector3)_touches[0].position : _mousePosition; } }
		public static Touch[] touches { get { return _touches.ToArray(); } }
		public static int touchCount { get { return _touches.Count; } }

		public static bool GetMouseButton(int button)
		{
			return button == 0 && (_mouseDown || _touches.Count > 0);
		}

		/// <summary>
		/// True in the one frame after the key was pressed.
		/// </summary>
		public static bool GetKeyDown(KeyCode key)
		{
			return _down.Contains(key);
		}

		public static void PressKey(KeyCode key)
		{
			_pressed.Add(key);
		}

		public static void SetMouse(bool down, Vector3 position)
		{
			_mouseDown = down;
			_mousePosition = position;
		}

		/// <summary>
		/// Puts a finger down, or moves it if it is down already.
		/// </summary>
		public static void SetTouch(int fingerId, Vector2 position)
		{
			Touch touch = new Touch { fingerId = fingerId, position = position };
			int index = _touches.FindIndex(t => t.fingerId == fingerId);
			if (index < 0)
			{
				_touches.Add(touch);
			}
			else
			{
				_touches[index] = touch;
			}
		}

		public static void RemoveTouch(int fingerId)
		{
			_touches.RemoveAll(t => t.fingerId == fingerId);
		}

		internal static void Reset()
		{
			_touches.Clear();
			_mouseDown = false;
			_mousePosition = Vector3.zero;
			_pressed.Clear();
			_down.Clear();
			deviceOrientation = DeviceOrientation.Unknown;
		}

		internal static void BeginFrame()
		{
			HashSet<KeyCode> pressed = _down;
			_down = _pressed;
			_pressed = pressed;
			_pressed.Clear();
		}

		internal static void EndFrame()
		{
			_down.Clear();
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get; set; }
		public static int height { get; set; }
		public static ScreenOrientation orientation { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool fullScreen { get; set; }
		public static int sleepTimeout { get; set; }

		internal static void Reset()
		{
			width = 1080;
			height = 1920;
			orientation = ScreenOrientation.Portrait;
			sleepTimeout = SleepTimeout.SystemSetting;
		}
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; }

		/// <summary>
		/// The game's version, set by the host from the game's build.
		/// </summary>
		public static string version { get; set; }

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		/// <summary>
		/// Saves PlayerPrefs and ends the host's loop.
		/// </summary>
		public static void Quit()
		{
			PlayerPrefs.Save();
			PlayerLoop.running = false;
		}

		/// <summary>
		/// Unloads the scene at the end of the frame and builds scene 0 again.
		/// </summary>
		public static void LoadLevel(int index)
		{
			PlayerLoop.RequestLoad();
		}
	}

	public static class QualitySettings
	{
		private static int _level;

		public static int vSyncCount { get; set; }

		public static void SetQualityLevel(int index)
		{
			_level = index;
		}

		public static int GetQualityLevel()
		{
			return _level;
		}

		internal static void Reset()
		{
			_level = 0;
			vSyncCount = 1;
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel { get; set; } = "Desktop";
	}

	/// <summary>
	/// The vibrator: each call is counted, for the host to read back.
	/// </summary>
	public static class Handheld
	{
		public static int vibrations { get; private set; }

		public static void Vibrate()
		{
			vibrations++;
		}

		internal static void Reset()
		{
			vibrations = 0;
		}
	}

	/// <summary>
	/// The bridge to Android's Java runtime, which this player does not have.
	/// </summary>
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className)
		{
			throw new NotSupportedException("no Java runtime for " + className + " off Android");
		}

		public T Call<T>(string methodName, params object[] args)
		{
			throw new NotSupportedException("no Java runtime for " + methodName + " off Android");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}

		public T GetStatic<T>(string fieldName)
		{
			throw new NotSupportedException("no Java runtime for " + fieldName + " off Android");
		}
	}
}
