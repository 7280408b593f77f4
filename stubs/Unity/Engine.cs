// Stand-in for the game engine's object model and frame loop (UnityEngine): objects, components,
// messages, coroutines and Invoke on simulated time. Engine holds the host's calls: a start program
// or a test builds the scene, then steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		public virtual string name { get { return _name; } set { _name = value; } }

		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be copied in this stub; Unity's Instantiate also takes a
			// component and returns the matching component of the copy.
			return ((GameObject)original).Clone(null, original.name + "(Clone)");
		}

		public static void Destroy(Object obj)
		{
			// Destruction happens at once here, while Unity destroys the object at the end of the
			// current frame.
			if (obj is GameObject g)
				g.DestroyNow();
			else if (obj is Component c && c.gameObject != null)
			{
				if (c is MonoBehaviour m)
					Engine.Destroyed(m, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
				c.gameObject = null;
			}
		}

		internal Object CloneMembers()
		{
			return (Object)MemberwiseClone();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Setting enabled sends no OnEnable or OnDisable in this stub, unlike Unity.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal double wakeAt;
		internal int frame;
		internal bool stopped;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return Engine.Start(this, (IEnumerator)Engine.Send(this, methodName), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Engine.Stop(c => c.owner == this && c.name == methodName);
		}

		public void StopAllCoroutines()
		{
			Engine.Stop(c => c.owner == this);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(Tuple.Create(this, methodName, Engine.now + time));
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed;
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy { get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			this.components.Add(transform);
			Engine.objects.Add(this);
			foreach (var type in components)
				AddComponent(type);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy && c is MonoBehaviour m)
				Engine.Enable(m);
			return c;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			Engine.ActiveChanged(this, was);
		}

		/// <summary>Calls the method of that name, private ones too, on each behaviour that has it.</summary>
		public void SendMessage(string methodName, object value)
		{
			// A message no behaviour answers is ignored here; Unity's SendMessage logs an error by
			// default when there is no receiver.
			foreach (var m in components.OfType<MonoBehaviour>().ToList())
				Engine.Send(m, methodName, value);
		}

		internal GameObject Clone(Transform parent, string cloneName)
		{
			var g = new GameObject(cloneName) { activeSelf = false };
			g.transform.parent = parent;
			g.transform.localPosition = parent == null ? transform.position : transform.localPosition;
			g.transform.localScale = transform.localScale;
			g.transform.localEulerAngles = transform.localEulerAngles;
			foreach (var c in components.Where(c => !(c is Transform)))
			{
				// Fields are copied as they are, so a reference to an object inside the original
				// still points there, while Unity's Instantiate redirects such references to the
				// matching copies.
				var copy = (Component)c.CloneMembers();
				copy.gameObject = g;
				if (copy is MonoBehaviour m)
					m.awoken = m.started = false;
				g.components.Add(copy);
			}
			for (int i = 0; i < transform.childCount; i++)
			{
				var child = transform.GetChild(i).gameObject;
				child.Clone(g.transform, child.name);
			}
			g.SetActive(activeSelf);
			return g;
		}

		internal void DestroyNow()
		{
			if (destroyed)
				return;
			for (int i = transform.childCount - 1; i >= 0; i--)
				transform.GetChild(i).gameObject.DestroyNow();
			bool active = activeInHierarchy;
			foreach (var m in components.OfType<MonoBehaviour>().ToList())
				Engine.Destroyed(m, active);
			Engine.Stop(c => c.owner.gameObject == this);
			destroyed = true;
			transform.parent = null;
			Engine.objects.Remove(this);
		}
	}

	/// <summary>World position is the parent's plus the local one; rotation and scale do not carry.</summary>
	public sealed class Transform : Component
	{
		Transform _parent;
		readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);
		public Vector3 localEulerAngles { get; set; }
		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		/// <summary>Keeps the world position, as the engine does.</summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				bool was = gameObject.activeInHierarchy;
				Vector3 world = position;
				if (_parent != null)
					_parent.children.Remove(this);
				_parent = value;
				if (value != null)
					value.children.Add(this);
				position = world;
				Engine.ActiveChanged(gameObject, was);
			}
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		public static float deltaTime { get { return Engine.FrameTime; } }
		public static float time { get { return (float)Engine.now; } }
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}
	}

	/// <summary>
	/// The host's side of the engine: a new launch, frames on simulated time, a key press, and every
	/// line that the stand-ins showed the player.
	/// </summary>
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Tuple<MonoBehaviour, string, double>> invokes = new List<Tuple<MonoBehaviour, string, double>>();
		internal static double now;
		static int frame;
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

		public static readonly List<string> Shown = new List<string>();
		public static bool HasQuit { get; internal set; }
		public static IEnumerable<GameObject> Objects { get { return objects.ToList(); } }

		/// <summary>A new launch: no objects, time zero, preferences read again from their file.</summary>
		public static void Reset()
		{
			objects.Clear();
			routines.Clear();
			invokes.Clear();
			Input.down.Clear();
			DG.Tweening.DOTween.tweens.Clear();
			AdMobPlugin.ClearEvents();
			PlayerPrefs.values = null;
			Shown.Clear();
			now = 0;
			HasQuit = false;
		}

		public static void Show(string line)
		{
			Shown.Add(line);
			Console.WriteLine(line);
		}

		public static void PressKey(KeyCode key)
		{
			Input.down.Add(key);
			Step();
		}

		public static void Run(float seconds)
		{
			double end = now + seconds - 1e-6;
			do
				Step();
			while (now < end && !HasQuit);
		}

		public static void Step()
		{
			frame++;
			now += FrameTime;
			foreach (var m in Behaviours().Where(m => !m.started))
			{
				m.started = true;
				Send(m, "Start");
			}
			Each("Update");
			foreach (var i in invokes.Where(i => i.Item3 <= now + 1e-6).ToList())
			{
				invokes.Remove(i);
				if (i.Item1.gameObject != null)
					Send(i.Item1, i.Item2);
			}
			foreach (var c in routines.Where(c => c.frame < frame && c.wakeAt <= now + 1e-6).ToList())
				if (!c.stopped)
					Advance(c);
			DG.Tweening.DOTween.Update(FrameTime);
			GUI.Labels.Clear();
			// OnGUI runs once per frame here, though Unity calls it several times per frame, once
			// for each GUI event.
			Each("OnGUI");
			Input.down.Clear();
		}

		static void Each(string message)
		{
			foreach (var m in Behaviours())
				if (m.gameObject != null && m.gameObject.activeInHierarchy)
					Send(m, message);
		}

		static List<MonoBehaviour> Behaviours()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
				.Where(m => m.awoken && m.enabled).ToList();
		}

		internal static void Enable(MonoBehaviour m)
		{
			if (!m.awoken)
			{
				m.awoken = true;
				Send(m, "Awake");
			}
			if (m.gameObject != null && m.enabled)
				Send(m, "OnEnable");
		}

		/// <summary>OnDisable if it was active, then OnDestroy, for a behaviour that has woken.</summary>
		internal static void Destroyed(MonoBehaviour m, bool active)
		{
			if (!m.awoken)
				return;
			if (active)
				Send(m, "OnDisable");
			Send(m, "OnDestroy");
		}

		internal static void ActiveChanged(GameObject g, bool was)
		{
			bool active = g.activeInHierarchy;
			if (was == active || g.destroyed)
				return;
			foreach (var m in g.components.OfType<MonoBehaviour>().ToList())
			{
				if (active)
					Enable(m);
				else if (m.awoken)
				{
					Send(m, "OnDisable");
					Stop(c => c.owner == m);
				}
			}
			for (int i = 0; i < g.transform.childCount; i++)
			{
				var child = g.transform.GetChild(i).gameObject;
				if (child.activeSelf)
					ActiveChanged(child, was);
			}
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var c = new Coroutine { owner = owner, routine = routine, name = name };
			routines.Add(c);
			Advance(c);
			return c;
		}

		internal static void Stop(Func<Coroutine, bool> which)
		{
			foreach (var c in routines.Where(which).ToList())
			{
				c.stopped = true;
				routines.Remove(c);
			}
		}

		/// <summary>Runs to the next yield: a WaitForSeconds waits that long, anything else a frame.</summary>
		static void Advance(Coroutine c)
		{
			if (!c.routine.MoveNext())
			{
				routines.Remove(c);
				return;
			}
			c.frame = frame;
			var wait = c.routine.Current as WaitForSeconds;
			c.wakeAt = now + (wait == null ? 0 : wait.seconds);
		}

		internal static object Send(MonoBehaviour m, string name, params object[] args)
		{
			var key = Tuple.Create(m.GetType(), name + args.Length);
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				for (var t = m.GetType(); t != null && method == null; t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
				methods[key] = method;
			}
			if (method == null)
				return null;
			try
			{
				return method.Invoke(m, args);
			}
			catch (TargetInvocationException e)
			{
				// The behaviour's exception is rethrown and ends the step, while Unity logs an
				// exception from a message such as Update and keeps running other behaviours.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				return null;
			}
		}
	}
}
