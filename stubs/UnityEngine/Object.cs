// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Transform) that
// the game's scripts call. Written from how the scripts use it, not from the engine's source.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private string _name;
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		/// <summary>
		/// A destroyed object equals null, as the engine's own objects do.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object obj)
		{
			return obj != null;
		}

		internal Object Copy()
		{
			return (Object)MemberwiseClone();
		}

		/// <summary>
		/// Removes the object, with a GameObject its children, at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			PlayerLoop.DestroyLater(obj);
		}

		public static Object Instantiate(Object original)
		{
			return PlayerLoop.Clone((GameObject)original);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		/// <summary>
		/// The components of this type on the scene's active objects.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return PlayerLoop.SceneComponents<T>().ToArray();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		private bool _active = true;

		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		/// <summary>
		/// Creates the object in the scene; a RectTransform among the types takes the place of the
		/// Transform, as on UI objects.
		/// </summary>
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Type transformType = Array.Find(components, t => typeof(Transform).IsAssignableFrom(t));
			transform = (Transform)Attach((Component)Activator.CreateInstance(transformType ?? typeof(Transform)));
			PlayerLoop.roots.Add(this);
		}

		public bool activeSelf { get { return _active; } }

		public bool activeInHierarchy
		{
			get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// The first activation of an object in the scene runs the Awake it has not had yet.
		/// </summary>
		public void SetActive(bool value)
		{
			_active = value;
			if (value)
			{
				PlayerLoop.AwakeTree(this);
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = (T)Attach(new T());
			PlayerLoop.AwakeTree(this);
			return component;
		}

		private Component Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
			{
				if (component is T found)
				{
					return found;
				}
			}
			return default(T);
		}

		/// <summary>
		/// Self first, then the children depth first; inactive objects are passed over.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return PlayerLoop.ComponentsOf<T>(PlayerLoop.Tree(this)).ToArray();
		}

		/// <summary>
		/// The first active object in the scene with this name, or null.
		/// </summary>
		public static GameObject Find(string name)
		{
			return PlayerLoop.SceneObjects().Find(go => go.name == name && go.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return PlayerLoop.SceneObjects().FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return gameObject.GetComponentsInChildren<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;

		public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
	}

	/// <summary>
	/// Position, rotation and scale kept relative to the parent; world values are derived.
	/// </summary>
	public class Transform : Component
	{
		private Vector3 _localPosition;
		private Quaternion _localRotation = Quaternion.identity;
		private Vector3 _localScale = new Vector3(1, 1, 1);
		private Transform _parent;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.rotation * Vector3.Scale(_parent.lossyScale, _localPosition) + _parent.position; }
			set { _localPosition = _parent == null ? value : Vector3.Scale(Quaternion.Inverse(_parent.rotation) * (value - _parent.position), Vector3.Reciprocal(_parent.lossyScale)); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		public Vector3 localEulerAngles { set { _localRotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale
		{
			get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
		}

		public Transform parent { get { return _parent; } }

		/// <summary>
		/// Keeps the world position and rotation, and moves the object in or out of the scene's roots.
		/// </summary>
		public void SetParent(Transform newParent)
		{
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			if (_parent == null)
			{
				PlayerLoop.roots.Remove(gameObject);
			}
			else
			{
				_parent.children.Remove(this);
			}
			_parent = newParent;
			if (_parent == null)
			{
				PlayerLoop.roots.Add(gameObject);
			}
			else
			{
				_parent.children.Add(this);
			}
			position = worldPosition;
			rotation = worldRotation;
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public Vector3 InverseTransformDirection(Vector3 direction)
		{
			return Quaternion.Inverse(rotation) * direction;
		}
	}

	public class RectTransform : Transform
	{
		public Vector3 anchoredPosition3D { get; set; }

		public Vector2 anchoredPosition
		{
			get { return anchoredPosition3D; }
			set { anchoredPosition3D = new Vector3(value.x, value.y, anchoredPosition3D.z); }
		}
	}
}
