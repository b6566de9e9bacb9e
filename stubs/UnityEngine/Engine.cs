// Stand-in for the game engine (UnityEngine): the frame loop behind the engine API. It keeps the
// scene's objects, calls Awake, Start, Update, OnGUI and OnDestroy by reflection whatever their
// access, runs coroutines and Invoke, sends trigger and collision messages, destroys at the end of
// the frame and loads scenes through the builders that the host registered (EngineHost.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Rigidbody> rigidbodies = new List<Rigidbody>();
		internal static readonly List<Animation> animations = new List<Animation>();
		internal static readonly List<AudioSource> audioSources = new List<AudioSource>();
		internal static readonly List<Camera> cameras = new List<Camera>();
		internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static readonly List<Exception> errors = new List<Exception>();
		internal static string currentScene;
		internal static string pendingScene;
		internal static int frameCount;

		private static bool s_Deferring;
		private static readonly List<Component> s_Deferred = new List<Component>();
		private static readonly List<Object> s_DestroyQueue = new List<Object>();
		private static readonly List<CoroutineState> s_Coroutines = new List<CoroutineState>();
		private static readonly List<InvokeState> s_Invokes = new List<InvokeState>();
		private static Dictionary<(int, int), (Collider, Collider)> s_Overlaps = new Dictionary<(int, int), (Collider, Collider)>();
		private static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

		private sealed class CoroutineState
		{
			public MonoBehaviour owner;
			public string methodName;
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public Coroutine handle = new Coroutine();
			public float resumeTime;
			public int resumeFrame;
			public Coroutine waitFor;
		}

		private sealed class InvokeState
		{
			public MonoBehaviour owner;
			public string methodName;
			public float time;
		}

		#region Registration and messages

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour b) behaviours.Add(b);
			if (c is Collider col) colliders.Add(col);
			if (c is Rigidbody rb) rigidbodies.Add(rb);
			if (c is Animation a) animations.Add(a);
			if (c is AudioSource s) audioSources.Add(s);
			if (c is Camera cam) cameras.Add(cam);
		}

		/// <summary>
		/// Turns an object and its children into an asset: it leaves the scene's lists.
		/// </summary>
		internal static void MakeAsset(GameObject root)
		{
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
			{
				t.gameObject.m_IsAsset = true;
			}
			sceneObjects.RemoveAll(o => o.m_IsAsset);
			behaviours.RemoveAll(c => c.m_GameObject.m_IsAsset);
			colliders.RemoveAll(c => c.m_GameObject.m_IsAsset);
			rigidbodies.RemoveAll(c => c.m_GameObject.m_IsAsset);
			animations.RemoveAll(c => c.m_GameObject.m_IsAsset);
			audioSources.RemoveAll(c => c.m_GameObject.m_IsAsset);
			cameras.RemoveAll(c => c.m_GameObject.m_IsAsset);
		}

		/// <summary>
		/// A method by name on the type or its bases, whatever its access; null when there is none.
		/// </summary>
		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			var key = (type, name, parameterCount);
			if (!s_Methods.TryGetValue(key, out MethodInfo found))
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length == parameterCount)
						{
							found = m;
							break;
						}
					}
				}
				s_Methods[key] = found;
			}
			return found;
		}

		/// <summary>
		/// Calls a method by name; an exception in it is reported and the loop goes on, as in the
		/// engine.
		/// </summary>
		internal static object CallMethod(Component target, string name, object argument)
		{
			// A call with an argument finds only one-parameter methods here, so an
			// OnCollisionEnter declared without its Collision parameter is never called; Unity
			// calls such a method too.
			MethodInfo m = FindMethod(target.GetType(), name, argument == null ? 0 : 1);
			// A missing method gives null silently, SendMessage included; Unity's SendMessage by
			// default logs an error when no method receives the message.
			if (m == null)
			{
				return null;
			}
			try
			{
				return m.Invoke(target, argument == null ? null : new object[] { argument });
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException, target, name);
				return null;
			}
		}

		internal static void Report(Exception e, Component target, string name)
		{
			errors.Add(e);
			Console.Error.WriteLine(e.GetType().Name + " in " + target.GetType().Name + "." + name + ": " + e.Message);
			Console.Error.WriteLine(e.StackTrace);
		}

		internal static void SendMessage(GameObject go, string name, object argument)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c is MonoBehaviour && !c.m_Destroyed)
				{
					CallMethod(c, name, argument);
				}
			}
		}

		#endregion

		#region Awake and activation

		internal static void AwakeIfReady(Component c)
		{
			if (c.m_Awoken || c.m_Destroyed || c.m_GameObject.m_IsAsset)
			{
				return;
			}
			if (s_Deferring)
			{
				s_Deferred.Add(c);
			}
			else if (c.m_GameObject.activeInHierarchy)
			{
				c.m_Awoken = true;
				if (c is MonoBehaviour)
				{
					CallMethod(c, "Awake", null);
				}
				else
				{
					c.Awaken();
				}
			}
		}

		internal static void ActiveChanged(GameObject go)
		{
			if (go.m_IsAsset)
			{
				return;
			}
			if (go.activeInHierarchy)
			{
				foreach (Component c in go.GetComponentsInChildren<Component>(false))
				{
					AwakeIfReady(c);
				}
			}
			else
			{
				// Coroutines stop when their object is deactivated.
				s_Coroutines.RemoveAll(s => !s.owner.m_GameObject.activeInHierarchy);
			}
		}

		#endregion

		#region Coroutines and Invoke

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			// The coroutine starts even when the owner's object is inactive; Unity refuses to
			// start it then and logs an error.
			CoroutineState state = new CoroutineState { owner = owner, methodName = methodName };
			state.stack.Push(routine);
			s_Coroutines.Add(state);
			Advance(state);
			return state.handle;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (CoroutineState s in s_Coroutines)
			{
				if (s.owner == owner && s.methodName == methodName)
				{
					s.handle.m_Done = true;
				}
			}
			s_Coroutines.RemoveAll(s => s.owner == owner && s.methodName == methodName);
		}

		/// <summary>
		/// Runs a coroutine to its next yield and records what it waits for.
		/// </summary>
		private static void Advance(CoroutineState state)
		{
			while (state.stack.Count > 0)
			{
				IEnumerator top = state.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Report(e, state.owner, state.methodName ?? "coroutine");
					state.stack.Clear();
					break;
				}
				if (!moved)
				{
					state.stack.Pop();
					continue;
				}
				object yielded = top.Current;
				state.resumeTime = 0f;
				state.resumeFrame = frameCount + 1;
				state.waitFor = null;
				if (yielded is IEnumerator nested)
				{
					state.stack.Push(nested);
					continue;
				}
				// WaitForEndOfFrame, WaitForFixedUpdate, null and any other value all resume at
				// the next frame's coroutine pass here; Unity resumes WaitForEndOfFrame at the end
				// of the same frame and WaitForFixedUpdate after the physics step.
				if (yielded is WaitForSeconds wait)
				{
					state.resumeTime = Time.time + wait.m_Seconds;
				}
				else if (yielded is Coroutine other)
				{
					state.waitFor = other;
				}
				return;
			}
			state.handle.m_Done = true;
		}

		private static void RunCoroutines()
		{
			foreach (CoroutineState state in s_Coroutines.ToArray())
			{
				if (state.handle.m_Done || state.owner.m_Destroyed)
				{
					continue;
				}
				bool ready = frameCount >= state.resumeFrame && Time.time >= state.resumeTime - 0.0001f
					&& (state.waitFor == null || state.waitFor.m_Done);
				if (ready)
				{
					Advance(state);
				}
			}
			s_Coroutines.RemoveAll(s => s.handle.m_Done || s.owner.m_Destroyed);
		}

		internal static void Invoke(MonoBehaviour owner, string methodName, float delay)
		{
			s_Invokes.Add(new InvokeState { owner = owner, methodName = methodName, time = Time.time + delay });
		}

		private static void RunInvokes()
		{
			foreach (InvokeState due in s_Invokes.FindAll(i => i.time <= Time.time + 0.0001f))
			{
				s_Invokes.Remove(due);
				if (!due.owner.m_Destroyed)
				{
					CallMethod(due.owner, due.methodName, null);
				}
			}
		}

		#endregion

		#region Physics messages

		/// <summary>
		/// Each collider of an object with a Rigidbody (on it or a parent) is checked against every
		/// other collider: a new overlap with a trigger sends OnTriggerEnter to both objects, its end
		/// OnTriggerExit; a new overlap of two solid colliders sends OnCollisionEnter.
		/// </summary>
		private static void RunPhysics()
		{
			var now = new Dictionary<(int, int), (Collider, Collider)>();
			foreach (Rigidbody rb in rigidbodies.ToArray())
			{
				if (rb.m_Destroyed || !rb.m_GameObject.activeInHierarchy)
				{
					continue;
				}
				foreach (Collider mover in rb.GetComponentsInChildren<Collider>(false))
				{
					if (!mover.enabled)
					{
						continue;
					}
					Bounds a = mover.bounds;
					foreach (Collider other in colliders)
					{
						if (other == mover || other.m_Destroyed || !other.enabled || !other.m_GameObject.activeInHierarchy)
						{
							continue;
						}
						Bounds b = other.bounds;
						// Overlap is tested on the colliders' axis-aligned bounds only, so boxes
						// that merely touch do not count and rotated or round shapes meet by their
						// boxes; Unity tests the colliders' real shapes.
						if (a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y
							&& a.min.z < b.max.z && a.max.z > b.min.z)
						{
							var pair = mover.m_InstanceID < other.m_InstanceID ? (mover, other) : (other, mover);
							now[(pair.Item1.m_InstanceID, pair.Item2.m_InstanceID)] = pair;
						}
					}
				}
			}
			foreach (var entry in s_Overlaps)
			{
				var pair = entry.Value;
				if (!now.ContainsKey(entry.Key) && pair.Item1 != null && pair.Item2 != null
					&& pair.Item1.m_GameObject.activeInHierarchy && pair.Item2.m_GameObject.activeInHierarchy)
				{
					Contact(pair, false);
				}
			}
			foreach (var entry in now)
			{
				if (!s_Overlaps.ContainsKey(entry.Key))
				{
					Contact(entry.Value, true);
				}
			}
			s_Overlaps = now;
		}

		/// <summary>
		/// Only OnTriggerEnter, OnTriggerExit and OnCollisionEnter are ever sent; Unity also sends
		/// OnTriggerStay, OnCollisionStay and OnCollisionExit.
		/// </summary>
		private static void Contact((Collider, Collider) pair, bool enter)
		{
			Collider a = pair.Item1;
			Collider b = pair.Item2;
			if (a.isTrigger || b.isTrigger)
			{
				string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
				SendMessage(a.m_GameObject, message, b);
				SendMessage(b.m_GameObject, message, a);
			}
			else if (enter)
			{
				SendMessage(a.m_GameObject, "OnCollisionEnter", new Collision(b));
				SendMessage(b.m_GameObject, "OnCollisionEnter", new Collision(a));
			}
		}

		#endregion

		#region Destroy and scenes

		internal static void QueueDestroy(Object obj)
		{
			if (!s_DestroyQueue.Contains(obj))
			{
				s_DestroyQueue.Add(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
			{
				return;
			}
			if (obj is GameObject go)
			{
				Transform t = go.transform;
				foreach (Transform child in t.m_Children.ToArray())
				{
					DestroyNow(child.gameObject);
				}
				foreach (Component c in go.m_Components.ToArray())
				{
					DestroyComponent(c);
				}
				if (t.m_Parent != null)
				{
					t.m_Parent.m_Children.Remove(t);
				}
				go.m_Destroyed = true;
			}
			else if (obj is Component c)
			{
				if (!(c is Transform))
				{
					DestroyComponent(c);
					c.m_GameObject.m_Components.Remove(c);
				}
			}
			else
			{
				obj.m_Destroyed = true;
			}
		}

		private static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed)
			{
				return;
			}
			if (c is MonoBehaviour b && b.m_Awoken)
			{
				CallMethod(b, "OnDestroy", null);
			}
			c.m_Destroyed = true;
		}

		private static void FlushDestroyQueue()
		{
			while (s_DestroyQueue.Count > 0)
			{
				Object[] queue = s_DestroyQueue.ToArray();
				s_DestroyQueue.Clear();
				foreach (Object obj in queue)
				{
					DestroyNow(obj);
				}
			}
		}

		private static void EndOfFrame()
		{
			FlushDestroyQueue();
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				LoadScene(scene);
			}
			Prune();
		}

		private static void Prune()
		{
			sceneObjects.RemoveAll(o => o.m_Destroyed);
			behaviours.RemoveAll(c => c.m_Destroyed);
			colliders.RemoveAll(c => c.m_Destroyed);
			rigidbodies.RemoveAll(c => c.m_Destroyed);
			animations.RemoveAll(c => c.m_Destroyed);
			audioSources.RemoveAll(c => c.m_Destroyed);
			cameras.RemoveAll(c => c.m_Destroyed);
			s_Invokes.RemoveAll(i => i.owner.m_Destroyed);
		}

		/// <summary>
		/// Destroys every scene object that DontDestroyOnLoad did not keep, then runs the host's
		/// builder for the scene with Awake deferred until all of its objects are made.
		/// </summary>
		internal static void LoadScene(string name)
		{
			if (!sceneBuilders.TryGetValue(name, out Action builder))
			{
				// An unknown scene name throws here; Unity's scene loading logs an error instead
				// of throwing.
				throw new ArgumentException("No scene named " + name + " is registered");
			}
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_DontDestroy)
				{
					DestroyNow(go);
				}
			}
			Prune();
			currentScene = name;
			EngineHost.Print("[scene] " + name);
			s_Deferring = true;
			try
			{
				builder();
			}
			finally
			{
				s_Deferring = false;
			}
			Component[] deferred = s_Deferred.ToArray();
			s_Deferred.Clear();
			foreach (Component c in deferred)
			{
				AwakeIfReady(c);
			}
			// What Awake destroyed is gone before the scene's first frame.
			FlushDestroyQueue();
		}

		#endregion

		internal static void Step(float deltaTime)
		{
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Input.BeginFrame();

			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.m_Awoken && !b.m_Started && !b.m_Destroyed && b.enabled && b.m_GameObject.activeInHierarchy)
				{
					b.m_Started = true;
					CallMethod(b, "Start", null);
				}
			}
			RunPhysics();
			// Only Update and OnGUI are called in the frame, OnGUI once; FixedUpdate, LateUpdate,
			// OnEnable and OnDisable are never called here, and Unity calls OnGUI once per GUI
			// event, often several times a frame.
			Call("Update");
			RunCoroutines();
			RunInvokes();
			foreach (Animation a in animations.ToArray())
			{
				a.Advance(deltaTime);
			}
			foreach (AudioSource s in audioSources)
			{
				s.Advance(deltaTime);
			}
			Call("OnGUI");
			EndOfFrame();
			Input.EndFrame();
		}

		private static void Call(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.m_Started && !b.m_Destroyed && b.enabled && b.m_GameObject.activeInHierarchy
					&& FindMethod(b.GetType(), message, 0) != null)
				{
					CallMethod(b, message, null);
				}
			}
		}

		internal static void Reset()
		{
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (go.transform.m_Parent == null)
				{
					DestroyNow(go);
				}
			}
			sceneObjects.Clear();
			Prune();
			s_DestroyQueue.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_Overlaps.Clear();
			s_Deferred.Clear();
			sceneBuilders.Clear();
			resources.Clear();
			errors.Clear();
			currentScene = null;
			pendingScene = null;
			frameCount = 0;
			Time.time = 0f;
			Time.deltaTime = 0f;
			Input.Clear();
		}
	}
}
