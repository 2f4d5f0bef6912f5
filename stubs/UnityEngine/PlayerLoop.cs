// Stand-in for the Unity engine: the scene and the player loop that the host drives, with the
// messages (Awake, Start, FixedUpdate, Update, OnDestroy) sent by reflection as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static List<GameObject> roots = new List<GameObject>();
		private static List<Object> _toDestroy = new List<Object>();
		private static Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
		private static Action _sceneBuilder;
		private static bool _building;
		private static bool _loadPending;

		/// <summary>
		/// False once Application.Quit has been called.
		/// </summary>
		public static bool running { get; internal set; }

		/// <summary>
		/// A new run of the player: time, input, screen and device state start afresh, PlayerPrefs
		/// are read again at first use, and scene 0 is built by the given builder, which
		/// Application.LoadLevel(0) runs again.
		/// </summary>
		public static void Start(Action sceneBuilder)
		{
			running = true;
			_loadPending = false;
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Application.targetFrameRate = -1;
			QualitySettings.Reset();
			Handheld.Reset();
			SystemInfo.deviceModel = "Desktop";
			PlayerPrefs.Forget();
			_sceneBuilder = sceneBuilder;
			Load();
		}

		/// <summary>
		/// Takes a built object out of the scene: it gets no messages and no physics, and
		/// Instantiate clones it into the scene.
		/// </summary>
		public static void MakePrefab(GameObject go)
		{
			roots.Remove(go);
		}

		/// <summary>
		/// One frame: the fixed steps that the frame's time calls for, each followed by the
		/// physics step, then Update, then the destroys and a pending scene load.
		/// </summary>
		public static void Frame()
		{
			Time.BeginFrame(Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
			Input.BeginFrame();
			foreach (MonoBehaviour behaviour in SceneComponents<MonoBehaviour>())
			{
				StartIfDue(behaviour);
			}
			while (Time.NextFixedStep())
			{
				Send("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Send("Update");
			Input.EndFrame();
			FlushDestroys();
			if (_loadPending)
			{
				_loadPending = false;
				Load();
			}
		}

		internal static void RequestLoad()
		{
			_loadPending = true;
		}

		private static void Load()
		{
			_toDestroy.AddRange(roots);
			FlushDestroys();
			_building = true;
			try
			{
				_sceneBuilder();
			}
			finally
			{
				_building = false;
			}
			foreach (GameObject root in roots.ToArray())
			{
				AwakeTree(root);
			}
		}

		internal static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToArray())
			{
				foreach (GameObject descendant in Tree(child.gameObject))
				{
					yield return descendant;
				}
			}
		}

		internal static List<GameObject> SceneObjects()
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject root in roots.ToArray())
			{
				all.AddRange(Tree(root));
			}
			return all;
		}

		internal static List<T> SceneComponents<T>() where T : Component
		{
			return ComponentsOf<T>(SceneObjects());
		}

		/// <summary>
		/// The components of this type on the active ones of these objects.
		/// </summary>
		internal static List<T> ComponentsOf<T>(IEnumerable<GameObject> objects)
		{
			List<T> found = new List<T>();
			foreach (GameObject go in objects)
			{
				if (go.activeInHierarchy)
				{
					foreach (Component component in go.components)
					{
						if (component is T match)
						{
							found.Add(match);
						}
					}
				}
			}
			return found;
		}

		private static bool InScene(GameObject go)
		{
			Transform top = go.transform;
			while (top.parent != null)
			{
				top = top.parent;
			}
			return roots.Contains(top.gameObject);
		}

		/// <summary>
		/// Awake for every behaviour of an active object in the scene that has not had it; while
		/// the builder runs it waits until the builder has set every field.
		/// </summary>
		internal static void AwakeTree(GameObject go)
		{
			if (_building || !go.activeInHierarchy || !InScene(go))
			{
				return;
			}
			foreach (GameObject member in Tree(go))
			{
				foreach (Component component in member.components.ToArray())
				{
					if (component is MonoBehaviour behaviour && !behaviour.awoken && member.activeInHierarchy && !member.destroyed)
					{
						behaviour.awoken = true;
						Call(behaviour, "Awake");
					}
				}
			}
		}

		private static void StartIfDue(MonoBehaviour behaviour)
		{
			if (!behaviour.started && behaviour.isActiveAndEnabled && !behaviour.destroyed)
			{
				behaviour.started = true;
				Call(behaviour, "Start");
			}
		}

		private static void Send(string message)
		{
			foreach (MonoBehaviour behaviour in SceneComponents<MonoBehaviour>())
			{
				if (behaviour.isActiveAndEnabled && !behaviour.destroyed)
				{
					StartIfDue(behaviour);
					Call(behaviour, message);
				}
			}
		}

		internal static void SendToObject(GameObject go, string message, object argument)
		{
			foreach (Component component in go.components.ToArray())
			{
				if (component is MonoBehaviour behaviour && behaviour.isActiveAndEnabled)
				{
					Call(behaviour, message, argument);
				}
			}
		}

		private static void Call(MonoBehaviour behaviour, string message, params object[] arguments)
		{
			Type type = behaviour.GetType();
			if (!_methods.TryGetValue((type, message), out MethodInfo method))
			{
				method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				_methods[(type, message)] = method;
			}
			if (method == null)
			{
				return;
			}
			try
			{
				method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : arguments);
			}
			catch (TargetInvocationException e)
			{
				// As the engine's player does, the exception goes to the log and the other
				// scripts run on.
				Console.Error.WriteLine(e.InnerException.GetType().Name + " in " + type.Name + "." + message + ": " + e.InnerException.Message);
			}
		}

		internal static void DestroyLater(Object obj)
		{
			if (!_toDestroy.Contains(obj))
			{
				_toDestroy.Add(obj);
			}
		}

		/// <summary>
		/// OnDestroy goes to every behaviour that had its Awake; what it destroys in turn is removed
		/// in the same pass.
		/// </summary>
		private static void FlushDestroys()
		{
			while (_toDestroy.Count > 0)
			{
				Object obj = _toDestroy[0];
				_toDestroy.RemoveAt(0);
				if (obj.destroyed)
				{
					continue;
				}
				if (!(obj is GameObject go))
				{
					obj.destroyed = true;
					continue;
				}
				if (go.transform.parent == null)
				{
					roots.Remove(go);
				}
				else
				{
					go.transform.parent.children.Remove(go.transform);
				}
				foreach (GameObject member in Tree(go))
				{
					foreach (Component component in member.components)
					{
						if (component is MonoBehaviour behaviour && behaviour.awoken)
						{
							Call(behaviour, "OnDestroy");
						}
						component.destroyed = true;
					}
					member.destroyed = true;
				}
			}
		}

		/// <summary>
		/// Copies the object with its children and components; references among the copied parts
		/// point at their copies, and lists and arrays are copied.
		/// </summary>
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			foreach (GameObject go in Tree(original))
			{
				copies[go] = go.Copy();
				foreach (Component component in go.components)
				{
					copies[component] = component.Copy();
				}
			}
			foreach (object copy in new List<object>(copies.Values))
			{
				for (Type type = copy.GetType(); type != null; type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						field.SetValue(copy, Remap(field.GetValue(copy), copies));
					}
				}
				if (copy is MonoBehaviour behaviour)
				{
					behaviour.awoken = false;
					behaviour.started = false;
				}
			}
			GameObject clone = (GameObject)copies[original];
			clone.name = original.name + "(Clone)";
			if (clone.transform.parent != null)
			{
				clone.transform.SetParent(null);
			}
			else
			{
				roots.Add(clone);
			}
			AwakeTree(clone);
			return clone;
		}

		private static object Remap(object value, Dictionary<object, object> copies)
		{
			if (value == null || value is string)
			{
				return value;
			}
			if (copies.TryGetValue(value, out object copy))
			{
				return copy;
			}
			if (value is Array array)
			{
				Array copied = (Array)array.Clone();
				for (int i = 0; i < copied.Length; i++)
				{
					copied.SetValue(Remap(array.GetValue(i), copies), i);
				}
				return copied;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copied = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					copied.Add(Remap(item, copies));
				}
				return copied;
			}
			if (value is IDictionary dictionary)
			{
				return Activator.CreateInstance(value.GetType(), dictionary);
			}
			return value;
		}
	}
}
