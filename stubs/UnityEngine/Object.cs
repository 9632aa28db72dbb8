// Stands in for the Unity engine: scene objects, their components and transforms, kept in plain lists.
// It loads no scenes or assets, serializes nothing, and a parent's rotation and scale do not pass to its children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => ReferenceEquals(this, other);
		public override int GetHashCode() => base.GetHashCode();

		internal Object Copy() => (Object)MemberwiseClone();

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			var copies = new Dictionary<Object, Object>();
			GameObject root = original as GameObject ?? (original as Component).gameObject;
			GameObject copy = GameObject.Copy(root, copies);
			foreach (Component c in copies.Values.OfType<Component>().Where(c => !(c is Transform)))
				Relink(c, copies);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return (T)copies[original];
		}

		static void Relink(Component c, Dictionary<Object, Object> copies) {
			for (Type t = c.GetType(); t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = f.GetValue(c);
					if (value is Object o && copies.TryGetValue(o, out Object copy))
						f.SetValue(c, copy);
					else if (value is Object[] array) {
						var relinked = (Object[])array.Clone();
						for (int i = 0; i < relinked.Length; i++)
							if (relinked[i] is Object e && copies.TryGetValue(e, out copy))
								relinked[i] = copy;
						f.SetValue(c, relinked);
					}
				}
			if (c is MonoBehaviour mb)
				mb.awoken = mb.started = false;
		}

		public static void Destroy(GameObject obj) {
			Engine.destroying.Add(obj);
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name = "New Game Object") {
			this.name = name;
			Add(typeof(Transform));
			Engine.scene.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Only the flag changes here. Unity also calls OnEnable or OnDisable at once, and calls
		/// Awake at once on first activation.
		/// </summary>
		public void SetActive(bool value) {
			activeSelf = value;
		}

		public bool CompareTag(string tag) => this.tag == tag;

		public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

		Component Add(Type type) {
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(required.type.IsInstanceOfType))
					Add(required.type);
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(c) == null) {
					if (f.FieldType == typeof(string))
						f.SetValue(c, "");
					else if (f.FieldType.IsArray)
						f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				}
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public T GetComponentInChildren<T>() {
			T found = GetComponent<T>();
			foreach (Transform child in transform.children)
				if (found == null && child.gameObject.activeSelf)
					found = child.gameObject.GetComponentInChildren<T>();
			return found;
		}

		public void SendMessage(string methodName) {
			if (activeInHierarchy && !Engine.Send(this, methodName))
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);
		public static GameObject FindWithTag(string tag) => Engine.Active().FirstOrDefault(g => g.CompareTag(tag));
		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);

		internal static GameObject Copy(GameObject original, Dictionary<Object, Object> copies) {
			var go = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
			copies[original] = go;
			copies[original.transform] = go.transform;
			go.transform.rotation = original.transform.rotation;
			foreach (Component c in original.components.Skip(1)) {
				// MemberwiseClone leaves lists, arrays of non-Object elements and other reference
				// fields shared by the original and the copy. Unity's Instantiate gives the copy
				// its own serialized data.
				var copy = (Component)c.Copy();
				go.components.Add(copy);
				copies[c] = copy;
			}
			foreach (Transform child in original.transform.children) {
				Transform copy = Copy(child.gameObject, copies).transform;
				copy.parent = go.transform;
				copy.localPosition = child.localPosition;
			}
			return go;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public bool CompareTag(string tag) => gameObject.CompareTag(tag);
	}

	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position {
			get => parentTransform ? parentTransform.position + localPosition : localPosition;
			set => localPosition = parentTransform ? value - parentTransform.position : value;
		}

		public Transform parent {
			get => parentTransform;
			set {
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public void LookAt(Vector3 worldPosition) {
			rotation = Quaternion.LookRotation(worldPosition - position);
		}
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;

		public void Invoke(string methodName, float time) => Engine.Later(this, time, methodName, null);

		public bool IsInvoking(string methodName) => Engine.Invoking(this, methodName);

		public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

		public void StopAllCoroutines() => Engine.Stop(this);
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public readonly Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}
}
