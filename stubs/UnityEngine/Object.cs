// Stand-in for the Unity engine's object model (Object, GameObject, components, Transform): only
// the members the game's scripts and the example call. The frame loop lives in EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
#pragma warning disable 660, 661
	public class Object {
		internal bool destroyed;

		public virtual string name { get; set; }

		// As in the engine, a destroyed object compares equal to null.
		static bool IsNull(Object o) {
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return !IsNull(o);
		}

		public static void Destroy(Object o) {
			if (IsNull(o)) {
				return;
			}
			GameObject gameObject = o as GameObject;
			if (gameObject == null) {
				Component component = (Component)o;
				component.gameObject.components.Remove(component);
				EngineHost.Kill(component);
				return;
			}
			foreach (Transform child in gameObject.transform.children.ToArray()) {
				Destroy(child.gameObject);
			}
			gameObject.destroyed = true;
			foreach (Component component in gameObject.components) {
				EngineHost.Kill(component);
			}
			gameObject.transform.SetParent(null);
			EngineHost.objects.Remove(gameObject);
		}

		public static void DontDestroyOnLoad(Object o) {
			GameObject gameObject = o as GameObject ?? ((Component)o).gameObject;
			gameObject.persistent = true;
		}

		public static T FindObjectOfType<T>() where T : Object {
			foreach (GameObject gameObject in EngineHost.objects) {
				T found = gameObject.activeInHierarchy ? gameObject.GetComponent<T>() : null;
				if (found != null) {
					return found;
				}
			}
			return null;
		}

		/// <summary>
		/// Copies the original's whole GameObject: references inside the copied hierarchy point at
		/// the copies, lists are copied, and the copy is awake at once at the original's position.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object {
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<object, object> copies = new Dictionary<object, object>();
			foreach (Transform transform in source.GetComponentsInChildren<Transform>()) {
				copies[transform.gameObject] = transform.gameObject.MemberwiseClone();
				foreach (Component component in transform.gameObject.components) {
					copies[component] = component.MemberwiseClone();
				}
			}
			foreach (object copy in copies.Values) {
				for (Type type = copy.GetType(); type != null; type = type.BaseType) {
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						field.SetValue(copy, Remap(field.GetValue(copy), copies));
					}
				}
				Component copiedComponent = copy as Component;
				if (copiedComponent != null) {
					copiedComponent.awoken = copiedComponent.started = false;
				} else {
					((GameObject)copy).persistent = false;
					EngineHost.objects.Add((GameObject)copy);
				}
			}
			GameObject root = (GameObject)copies[source];
			root.transform.parentTransform = null;
			root.transform.localPosition = source.transform.position;
			EngineHost.Wake(root);
			return (T)copies[original];
		}

		static object Remap(object value, Dictionary<object, object> copies) {
			object copy;
			if (value != null && copies.TryGetValue(value, out copy)) {
				return copy;
			}
			IList list = value as IList;
			if (list == null || value is Array) {
				return value;
			}
			IList copiedList = (IList)Activator.CreateInstance(value.GetType());
			foreach (object item in list) {
				copiedList.Add(Remap(item, copies));
			}
			return copiedList;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool persistent;
		bool _active = true;

		public int layer;

		public GameObject(string name, params Type[] components) {
			this.name = name;
			EngineHost.objects.Add(this);
			AddComponent(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform));
			foreach (Type type in components) {
				if (GetComponent(type) == null) {
					AddComponent(type);
				}
			}
		}

		public Transform transform {
			get { return (Transform)components[0]; }
		}

		public bool activeInHierarchy {
			get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			_active = value;
			EngineHost.Wake(this);
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			EngineHost.Wake(this);
			return component;
		}

		Component GetComponent(Type type) {
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		public T GetComponent<T>() {
			return GetComponents<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>() {
			return components.OfType<T>().ToArray();
		}

		/// <summary>
		/// This object's components of type T, then its children's, inactive ones included.
		/// </summary>
		public T[] GetComponentsInChildren<T>() {
			List<T> found = new List<T>(GetComponents<T>());
			foreach (Transform child in transform.children) {
				found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			}
			return found.ToArray();
		}

		public void SendMessage(string methodName, object value = null) {
			foreach (Component component in components.ToArray()) {
				if (!component.destroyed) {
					EngineHost.Send(component, methodName, value);
				}
			}
		}

		public static GameObject Find(string name) {
			return EngineHost.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Component : Object {
		internal bool awoken;
		internal bool started;

		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>() {
			return gameObject.GetComponents<T>();
		}

		public T[] GetComponentsInChildren<T>() {
			return gameObject.GetComponentsInChildren<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
	}

	/// <summary>
	/// Positions add up through parents; rotation and scale are kept but move no children.
	/// </summary>
	public class Transform : Component {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		public Vector3 localScale = Vector3.one;

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent {
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public void SetParent(Transform parent) {
			Vector3 worldPosition = position;
			if (parentTransform != null) {
				parentTransform.children.Remove(this);
			}
			parentTransform = parent;
			if (parent != null) {
				parent.children.Add(this);
			}
			position = worldPosition;
		}
	}

	public class RectTransform : Transform {
		public Vector2 anchoredPosition;
	}
}
