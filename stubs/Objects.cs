// Stands in for the Unity engine's object model (4.x API): game objects, their transforms and components,
// with only what the game and its host call. Nothing is drawn and no sound is played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static Object Instantiate(Object original) {
			Transform source = original is GameObject ? ((GameObject)original).transform : ((Component)original).transform;
			return Instantiate(original, source.position, source.rotation);
		}

		// Copies the object with its children and components, names it "X(Clone)" and wakes the copy.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = (original as GameObject ?? ((Component)original).gameObject).Copy(null);
			copy.name += "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Awake(copy);
			return original is GameObject ? copy : copy.GetComponent(original.GetType());
		}

		// Carried out at the end of the frame.
		public static void Destroy(Object obj) { Engine.destroyed.Add(obj); }
		public static void DestroyObject(Object obj) { Destroy(obj); }

		// The game asks only for GameObjects: the array is a GameObject[].
		public static Object[] FindObjectsOfType(Type type) { return Engine.scene.ToArray(); }
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool inScene = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public bool CompareTag(string tag) { return this.tag == tag; }

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T[] GetComponentsInChildren<T>() where T : Component {
			return transform.Tree().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
		}

		/// <summary>
		/// Matches the exact name among all scene objects; Unity also treats a name containing '/'
		/// as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) { return Engine.scene.FirstOrDefault(g => g.name == name); }

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		/// <summary>
		/// The options are ignored, so no error arises when nothing receives the message; Unity
		/// reports one under RequireReceiver.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
				Engine.Call(behaviour, methodName, value);
		}

		internal GameObject Copy(Transform parent) {
			GameObject copy = new GameObject(name) { tag = tag };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			foreach (Component component in components.Where(c => c != transform))
				copy.components.Add(component.CopyTo(copy));
			foreach (Transform child in transform.children)
				child.gameObject.Copy(copy.transform);
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		internal Component CopyTo(GameObject owner) {
			// A shallow copy: array and list fields are shared with the original, and references
			// to objects in the copied hierarchy still point at the originals, whereas Unity's
			// Instantiate gives the copy its own arrays and points such references at the copies.
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			Behaviour behaviour = copy as Behaviour;
			if (behaviour != null) behaviour.awoken = behaviour.started = false;
			return copy;
		}
	}

	public enum Space { World, Self }

	public class Transform : Component {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		// Setting the parent keeps the world position and rotation.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public int GetChildCount() { return children.Count; }
		public Transform GetChild(int index) { return children[index]; }

		internal IEnumerable<Transform> Tree() { return new[] { this }.Concat(children.SelectMany(c => c.Tree())); }

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) {
			Rotate(Quaternion.Euler(xAngle, yAngle, zAngle), relativeTo);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) {
			Rotate(Quaternion.AngleAxis(angle, axis), relativeTo);
		}

		void Rotate(Quaternion turn, Space relativeTo) {
			if (relativeTo == Space.Self) localRotation = localRotation * turn;
			else rotation = turn * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		// The angle is in radians.
		public void RotateAroundLocal(Vector3 axis, float angle) {
			localRotation = localRotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
		}

		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) {
			Vector3 move = new Vector3(x, y, z);
			position = position + (relativeTo == Space.Self ? rotation * move : move);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
		internal bool awoken, started;
	}

	public class MonoBehaviour : Behaviour {
		// Runs the first step at once; the rest run with the frames.
		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material;
	}

	public class Material : Object { }
	public class AudioClip : Object { }

	// Nothing sounds.
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public void Play() { }
		public void PlayOneShot(AudioClip clip) { }
	}

	public class GUIText : Behaviour {
		public string text;
	}

	public class GUITexture : Behaviour { }
	public class Rigidbody : Component { }

	public class Collider : Component {
		public bool isTrigger;
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}
}
