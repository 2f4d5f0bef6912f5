// Stand-in for the Unity engine: the audio mixer, canvases, the UI widgets and their events.
// Setting a slider's value or a toggle's isOn to a new value fires its onValueChanged, as the
// engine's UI does.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Audio
{
	/// <summary>
	/// A mixer asset with its exposed parameters, each starting at 0 dB.
	/// </summary>
	public class AudioMixer : Object
	{
		private Dictionary<string, float> _exposed = new Dictionary<string, float>();

		public AudioMixer(params string[] exposedParameters)
		{
			foreach (string parameter in exposedParameters)
			{
				_exposed[parameter] = 0;
			}
		}

		public bool SetFloat(string name, float value)
		{
			if (!_exposed.ContainsKey(name))
			{
				return false;
			}
			_exposed[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value)
		{
			return _exposed.TryGetValue(name, out value);
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		private List<UnityAction> _listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { _listeners.Add(call); }

		public void Invoke()
		{
			foreach (UnityAction listener in _listeners.ToArray())
			{
				listener();
			}
		}
	}

	public class UnityEvent<T0>
	{
		private List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { _listeners.Add(call); }

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> listener in _listeners.ToArray())
			{
				listener(arg0);
			}
		}
	}
}

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public float fillAmount = 1;
	}

	public class Button : Behaviour
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class Slider : Behaviour
	{
		private float _value;

		public float minValue;
		public float maxValue = 1;
		public bool wholeNumbers;
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();

		/// <summary>
		/// Kept between minValue and maxValue, whole when wholeNumbers; a new value fires
		/// onValueChanged.
		/// </summary>
		public float value
		{
			get { return _value; }
			set
			{
				float kept = Mathf.Clamp(value, minValue, maxValue);
				if (wholeNumbers)
				{
					kept = (float)System.Math.Round(kept);
				}
				if (kept != _value)
				{
					_value = kept;
					onValueChanged.Invoke(kept);
				}
			}
		}
	}

	public class Toggle : Behaviour
	{
		private bool _isOn;

		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

		public bool isOn
		{
			get { return _isOn; }
			set
			{
				if (value != _isOn)
				{
					_isOn = value;
					onValueChanged.Invoke(value);
				}
			}
		}
	}
}
