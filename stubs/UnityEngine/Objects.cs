// Stand-in for the Unity engine, not Unity's code: scene objects, their components and the
// hierarchy, with only the members that the game's scripts, the other stand-ins and the example use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>Clones the hierarchy of the original with its components; references inside it point at the clones.</summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> clones = new Dictionary<Object, Object>();
			GameObject copy = source.Clone(null, clones);
			copy.name += "(Clone)";
			// This stub ignores the rotation argument, unlike Unity, which sets the clone's
			// rotation from it.
			copy.transform.position = position;
			foreach (MonoBehaviour behaviour in clones.Values.OfType<MonoBehaviour>())
				for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						field.SetValue(behaviour, Remap(field.GetValue(behaviour), clones));
			Engine.Sync(copy);
			return (T)clones[original];
		}

		static object Remap(object value, Dictionary<Object, Object> clones)
		{
			Object clone;
			if (value is Object && clones.TryGetValue((Object)value, out clone)) return clone;
			if (!(value is Object[])) return value;
			Array array = (Array)((Array)value).Clone();
			for (int i = 0; i < array.Length; i++) array.SetValue(Remap(array.GetValue(i), clones), i);
			return array;
		}

		/// <summary>
		/// This stub destroys at once, unlike Unity, which destroys the object at the end of the
		/// current frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject gameObject = obj as GameObject;
			if (gameObject != null) {
				gameObject.SetActive(false);
				gameObject.transform.SetParent(null);
				Engine.Remove(gameObject);
			} else {
				((Component)obj).gameObject.components.Remove((Component)obj);
				Engine.StopCoroutines((Component)obj);
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			(target as GameObject ?? ((Component)target).gameObject).kept = true;
		}

		/// <summary>The active objects, or the components of the active objects, of type T.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => new Object[] { o }.Concat(o.components)).OfType<T>().ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;
		public string tag = "Untagged";

		/// <summary>A RectTransform among the types takes the place of the Transform, as on a UI object.</summary>
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Add(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
			Engine.objects.Add(this);
			foreach (Type type in components.Where(t => t != typeof(RectTransform))) AddComponent(type);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Engine.Sync(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			Component component = Add((Component)Activator.CreateInstance(componentType));
			Engine.Sync(this);
			return component;
		}

		Component Add(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		/// <summary>Calls the named method, whatever its access, on each component that has it.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (Component component in components.ToList()) {
				MethodInfo method = Engine.Find(component.GetType(), methodName);
				if (method == null) continue;
				received = true;
				Engine.Invoke(component, method, value);
			}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// This stub matches a bare name only; Unity also accepts a path with slashes.
		/// </summary>
		public static GameObject Find(string name) { return FindObjectsOfType<GameObject>().FirstOrDefault(o => o.name == name); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindObjectsOfType<GameObject>().FirstOrDefault(o => o.tag == tag); }

		internal GameObject Clone(Transform parent, Dictionary<Object, Object> clones)
		{
			GameObject copy = new GameObject(name) { tag = tag, active = active };
			clones[this] = copy;
			copy.components.Clear();
			foreach (Component component in components) clones[component] = copy.Add(component.Copy());
			copy.transform.SetParent(parent);
			foreach (Transform child in transform.children) child.gameObject.Clone(copy.transform, clones);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
		internal virtual Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set { if (isEnabled != value) { isEnabled = value; Engine.Sync(gameObject); } }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;

		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }

		internal override Component Copy()
		{
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.awoken = copy.started = copy.live = false;
			return copy;
		}
	}

	public class Transform : Component
	{
		const float Degrees = MathF.PI / 180f;
		internal List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }
		public Vector3 localPosition, localEulerAngles;

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform newParent)
		{
			if (parent != null) parent.children.Remove(this);
			parent = newParent;
			if (parent != null) parent.children.Add(this);
		}

		public Vector3 position {
			// World position here is the parent's plus the local one, without the parent's
			// rotation or scale, unlike Unity.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		/// <summary>Moves along the object's own axes: pitch (x) then yaw (y) turn the translation.</summary>
		public void Translate(Vector3 translation)
		{
			// Roll about z is ignored here, unlike Unity's full rotation.
			float pitch = localEulerAngles.x * Degrees, yaw = localEulerAngles.y * Degrees;
			float y = translation.y * MathF.Cos(pitch) - translation.z * MathF.Sin(pitch);
			float z = translation.y * MathF.Sin(pitch) + translation.z * MathF.Cos(pitch);
			position += new Vector3(translation.x * MathF.Cos(yaw) + z * MathF.Sin(yaw), y, z * MathF.Cos(yaw) - translation.x * MathF.Sin(yaw));
		}

		public void LookAt(Transform target)
		{
			Vector3 d = target.position - position;
			localEulerAngles = new Vector3(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) / Degrees, MathF.Atan2(d.x, d.z) / Degrees, 0);
		}

		internal override Component Copy()
		{
			Transform copy = (Transform)base.Copy();
			copy.parent = null;
			copy.children = new List<Transform>();
			return copy;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}
}
