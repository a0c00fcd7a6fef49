// Unity engine stand-in, not Unity: the frame loop that the host and the tests drive. It runs the
// lifecycle messages by name, coroutines, deferred Destroy, copies for Instantiate, and the
// callbacks that network threads hand to the main thread.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly ConcurrentQueue<Action> mainThread = new ConcurrentQueue<Action>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> messages = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		static int frame;
		static bool quitRequested;

		/// <summary>Sounds, vibrations and opened links since the last TakeNotices.</summary>
		static readonly List<string> notices = new List<string>();

		public static bool HasQuit { get; private set; }

		/// <summary>Every live object without a parent, in creation order.</summary>
		public static IEnumerable<GameObject> Roots { get { return objects.Where(o => o.transform.parent == null).ToList(); } }

		/// <summary>Runs an action on the main thread in the next frame, as Unity's main thread would.</summary>
		public static void Post(Action action) { mainThread.Enqueue(action); }

		internal static void Notice(string text) { lock (notices) notices.Add(text); }

		public static List<string> TakeNotices()
		{
			lock (notices) { List<string> taken = notices.ToList(); notices.Clear(); return taken; }
		}

		internal static void RequestQuit() { quitRequested = true; }

		public static void Step(float deltaTime)
		{
			frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;

			while (mainThread.TryDequeue(out Action action)) Safe(action);

			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.enabledState && !b.started) { b.started = true; Send(b, "Start"); }
			}
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.enabledState && b.started) Send(b, "Update");
			}
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.endOfFrame && c.frame < frame && Time.time >= c.resumeAt && coroutines.Contains(c)) Advance(c);
			}
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.endOfFrame && coroutines.Contains(c)) Advance(c);
			}
			foreach (KeyValuePair<Object, float> pending in pendingDestroy.ToArray())
			{
				if (pending.Value <= Time.time)
				{
					pendingDestroy.Remove(pending);
					DestroyNow(pending.Key);
				}
			}
			if (quitRequested && !HasQuit)
			{
				HasQuit = true;
				foreach (MonoBehaviour b in behaviours.ToArray()) Send(b, "OnApplicationQuit");
			}
		}

		/// <summary>Destroys every object and starts a new scene with the clock at zero.</summary>
		public static void Reset()
		{
			foreach (GameObject o in Roots) DestroyNow(o);
			while (mainThread.TryDequeue(out Action _)) { }
			behaviours.Clear();
			objects.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			TakeNotices();
			Time.time = 0;
			quitRequested = HasQuit = false;
		}

		#region Lifecycle

		internal static void HierarchyChanged(GameObject gameObject, bool wasActive)
		{
			bool now = gameObject.activeInHierarchy;
			if (now && !wasActive) Activate(gameObject);
			if (!now && wasActive) Deactivate(gameObject);
		}

		static void Activate(GameObject gameObject)
		{
			if (!gameObject.activeInHierarchy) return;
			foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>().ToArray()) Awaken(b);
			foreach (Transform child in gameObject.transform.children.ToArray()) Activate(child.gameObject);
		}

		internal static void Awaken(MonoBehaviour b)
		{
			if (b.destroyed || !b.gameObject.activeInHierarchy) return;
			if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
			if (b.enabled && !b.enabledState && b.gameObject.activeInHierarchy) { b.enabledState = true; Send(b, "OnEnable"); }
		}

		static void Deactivate(GameObject gameObject)
		{
			foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>().ToArray())
			{
				if (!b.enabledState) continue;
				b.enabledState = false;
				coroutines.RemoveAll(c => c.owner == (object)b);
				Send(b, "OnDisable");
			}
			foreach (Transform child in gameObject.transform.children.ToArray()) Deactivate(child.gameObject);
		}

		static void Send(MonoBehaviour b, string message)
		{
			Type type = b.GetType();
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, message);
			if (!messages.TryGetValue(key, out MethodInfo method))
			{
				for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				messages[key] = method;
			}
			// Only methods without parameters are found, and the value a message returns is
			// dropped. So the body of an IEnumerator Start never runs here, whereas Unity starts
			// it as a coroutine.
			if (method != null) Safe(() => method.Invoke(b, null));
		}

		static void Safe(Action action)
		{
			try { action(); }
			catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
		}

		#endregion

		#region Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(coroutine);
			Advance(coroutine);
			return coroutine;
		}

		internal static void StopCoroutine(IEnumerator routine) { coroutines.RemoveAll(c => c.routine == routine); }

		static void Advance(Coroutine c)
		{
			bool more = false;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); }
			if (!more) { coroutines.Remove(c); return; }
			c.frame = frame;
			// Only WaitForSeconds and WaitForEndOfFrame are recognised. Any other yielded value,
			// including a nested IEnumerator or another Coroutine, resumes on the next frame,
			// whereas Unity waits for the nested routine to finish.
			c.endOfFrame = c.routine.Current is WaitForEndOfFrame;
			c.resumeAt = c.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
		}

		#endregion

		#region Destroy

		internal static void Destroy(Object obj, float delay)
		{
			if (obj != null) pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject gameObject = obj as GameObject;
			if (gameObject == null)
			{
				Component component = (Component)obj;
				if (component is MonoBehaviour b && b.enabledState) { b.enabledState = false; Send(b, "OnDisable"); }
				component.gameObject.components.Remove(component);
				Forget(component);
				return;
			}
			if (gameObject.activeInHierarchy) Deactivate(gameObject);
			if (gameObject.transform.parent != null) gameObject.transform.parent.children.Remove(gameObject.transform);
			Forget(gameObject);
		}

		static void Forget(Object obj)
		{
			if (obj is GameObject gameObject)
			{
				foreach (Component component in gameObject.components.ToArray()) Forget(component);
				foreach (Transform child in gameObject.transform.children.ToArray()) Forget(child.gameObject);
				objects.Remove(gameObject);
			}
			else if (obj is MonoBehaviour b)
			{
				if (b.awoken) Send(b, "OnDestroy");
				behaviours.Remove(b);
				coroutines.RemoveAll(c => c.owner == (object)b);
			}
			obj.destroyed = true;
		}

		#endregion

		#region Instantiate

		internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
		{
			GameObject source = original is Component c ? c.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToArray())
			{
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform._parent = parent;
			if (parent != null) parent.children.Add(copy.transform);
			if (worldPositionStays) copy.transform.position = source.transform.position;
			Activate(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.active = source.active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.localRotation = source.transform.localRotation;
			foreach (Component component in source.components)
			{
				if (!(component is Transform)) map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
			}
			foreach (Transform child in source.transform.children)
			{
				Transform childCopy = CopyTree(child.gameObject, map).transform;
				childCopy.localPosition = child.localPosition;
				childCopy._parent = copy.transform;
				copy.transform.children.Add(childCopy);
			}
			return copy;
		}

		/// <summary>
		/// Copies what Unity serializes: public and [SerializeField] fields. References into the copied
		/// hierarchy point at the copies.
		/// </summary>
		static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsNotSerialized || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false))) continue;
					field.SetValue(target, MapValue(field.GetValue(source), map));
				}
			}
		}

		/// <summary>
		/// Arrays and plain serializable class instances come back as the same reference, so the
		/// original and the clone share them. Unity's Instantiate gives the clone its own copies;
		/// here only generic lists are rebuilt.
		/// </summary>
		static object MapValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object obj) return map.TryGetValue(obj, out Object copy) ? copy : obj;
			if (value is UnityEvent unityEvent) return unityEvent.Copy();
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copyList = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copyList.Add(MapValue(item, map));
				return copyList;
			}
			return value;
		}

		#endregion
	}
}
