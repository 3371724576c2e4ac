// Stand-in for the Unity engine (not the engine): objects, components and the hierarchy,
// with only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		internal object CloneRaw ()
		{
			return MemberwiseClone ();
		}

		public static implicit operator bool (Object o)
		{
			return o is not null && !o.destroyed;
		}

		/// <summary>As in the engine, a destroyed object equals null.</summary>
		public static bool operator == (Object a, Object b)
		{
			return a ? ReferenceEquals (a, b) : !b;
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals (object o)
		{
			return base.Equals (o);
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		/// <summary>Copies the object with its children and components; references inside the copy point into it.</summary>
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object> ();
			GameObject copy = Engine.Clone (original, null, map);
			copy.name += "(Clone)";
			foreach (var c in map.Values.OfType<Component> ())
				for (Type t = c.GetType (); t != typeof(Object); t = t.BaseType)
					foreach (var f in t.GetFields (System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
						| System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
						if (f.GetValue (c) is Object o && map.TryGetValue (o, out var mapped))
							f.SetValue (c, mapped);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.SetActive (original.activeSelf);
			return copy;
		}

		/// <summary>Destroys at the end of the frame, or once t seconds of game time have passed.</summary>
		public static void Destroy (Object obj, float t = 0)
		{
			Engine.destroyQueue.Add ((Time.time + t, obj));
		}

		public static void DontDestroyOnLoad (Object obj)
		{
			Transform tm = obj is GameObject g ? g.transform : ((Component)obj).transform;
			while (tm.parent != null)
				tm = tm.parent;
			tm.gameObject.keep = true;
		}

		public static T[] FindObjectsOfType<T> () where T : Object
		{
			return Engine.all.OfType<T> ().Where (c => c && (c as Component).gameObject.activeInHierarchy).ToArray ();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool active = true, keep;

		public string tag = "Untagged";
		public int layer;

		public GameObject (string name = "GameObject")
		{
			this.name = name;
			AddComponent<Transform> ();
		}

		public Transform transform { get { return (Transform)components [0]; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy)
				Engine.Activate (this, !was);
		}

		public T AddComponent<T> () where T : Component, new()
		{
			var c = new T ();
			Engine.Attach (c, this);
			if (activeInHierarchy)
				Engine.Wake (c);
			return c;
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T[] GetComponents<T> ()
		{
			return components.OfType<T> ().ToArray ();
		}

		public void SendMessage (string methodName, object value = null)
		{
			foreach (var c in components.ToArray ())
				Engine.Send (c, methodName, value);
		}

		public static GameObject Find (string name)
		{
			// Compares the whole name only; Unity's GameObject.Find also reads a name containing
			// '/' as a path down the hierarchy.
			return Engine.Objects.FirstOrDefault (g => g.name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		internal bool awake, started;

		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		public bool enabled {
			get { return _enabled; }
			set {
				if (_enabled == value)
					return;
				_enabled = value;
				if (awake && gameObject.activeInHierarchy)
					Engine.Send (this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the coroutine to its first yield now; it stops when this object goes inactive.</summary>
		public void StartCoroutine (IEnumerator routine)
		{
			Engine.StartRoutine (this, routine);
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform> ();

		public Vector3 localPosition;
		/// <summary>
		/// rotation is a plain field here and is never combined with a parent's rotation as Unity's
		/// Transform.rotation is.
		/// </summary>
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return _parent; }
			set {
				bool was = gameObject.activeInHierarchy;
				_parent?.children.Remove (this);
				// Only the parent reference changes, so localPosition is kept and the world
				// position shifts with the new parent; Unity's parent setter keeps the world
				// position instead.
				_parent = value;
				_parent?.children.Add (this);
				if (was != gameObject.activeInHierarchy)
					Engine.Activate (gameObject, !was);
			}
		}

		public Vector3 position {
			// World position is just the parents' positions plus localPosition; Unity also applies
			// each parent's rotation and scale, which this stub ignores.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public Transform FindChild (string name)
		{
			return children.FirstOrDefault (c => c.name == name);
		}

		public IEnumerator GetEnumerator ()
		{
			return children.ToList ().GetEnumerator ();
		}
	}
}
