// Stand-in for the Unity engine: the host's frame loop, time and coroutines. Engine is the host
// side that Unity itself would be: Step runs one frame, Reset empties the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static int frame;
		internal static double clock;
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>
		/// Runs one frame: Start for new components, FixedUpdate, Update, due coroutines,
		/// LateUpdate; time advances by seconds (scaled) first.
		/// </summary>
		public static void Step(float seconds)
		{
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			clock += Time.deltaTime;
			Time.time = (float)clock;
			foreach (MonoBehaviour mb in Live().Where(mb => !mb.started))
			{
				mb.started = true;
				Send(mb, "Start");
			}
			Broadcast("FixedUpdate");
			Broadcast("Update");
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (!co.done && co.Ready())
					co.Advance();
			}
			coroutines.RemoveAll(co => co.done);
			Broadcast("LateUpdate");
		}

		/// <summary>Destroys every object and puts time and the host services back.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				Object.Destroy(go);
			coroutines.Clear();
			frame = 0;
			clock = 0;
			Time.time = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			Resources.cache.Clear();
			Social.Reset();
		}

		private static IEnumerable<MonoBehaviour> Live()
		{
			return objects.ToArray().SelectMany(go => go.components.ToArray()).OfType<MonoBehaviour>()
				.Where(mb => !mb.destroyed && mb.enabled && mb.gameObject.active);
		}

		private static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in Live().Where(mb => mb.started))
			{
				if (!mb.destroyed && mb.enabled && mb.gameObject.active)
					Send(mb, message);
			}
		}

		/// <summary>Awake on first activation, then OnEnable.</summary>
		internal static void Wake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.destroyed)
				return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake");
			}
			if (!mb.destroyed && mb.enabled && mb.gameObject.active)
				Send(mb, "OnEnable");
		}

		/// <summary>A message that returns an IEnumerator runs as a coroutine.</summary>
		internal static void Send(MonoBehaviour mb, string message)
		{
			MethodInfo method = FindMethod(mb.GetType(), message, 0);
			IEnumerator routine = method == null ? null : method.Invoke(mb, null) as IEnumerator;
			if (routine != null)
				mb.StartCoroutine(routine);
		}

		/// <summary>The most derived method of that name and parameter count, whatever its visibility.</summary>
		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			string key = type.FullName + "." + name + "/" + parameterCount;
			MethodInfo method;
			if (methods.TryGetValue(key, out method))
				return method;
			for (Type t = type; t != null && method == null; t = t.BaseType)
			{
				method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
			}
			methods[key] = method;
			return method;
		}

		/// <summary>Runs the routine to its first yield at once.</summary>
		internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine(owner, routine, methodName);
			coroutines.Add(co);
			co.Advance();
			return co;
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// null waits a frame, WaitForSeconds scaled seconds, a Coroutine until it ends, a WWW until
	/// its download is done.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly string methodName;
		private readonly IEnumerator routine;
		internal bool done;
		private object waitingOn;
		private int yieldFrame;
		private double resumeAt;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
		}

		internal bool Ready()
		{
			Coroutine inner = waitingOn as Coroutine;
			if (inner != null)
				return inner.done;
			WWW www = waitingOn as WWW;
			if (www != null)
				return www.isDone;
			return Engine.frame > yieldFrame && Engine.clock + 1e-5 >= resumeAt;
		}

		internal void Advance()
		{
			if (!routine.MoveNext())
			{
				done = true;
				return;
			}
			waitingOn = routine.Current;
			yieldFrame = Engine.frame;
			WaitForSeconds wait = waitingOn as WaitForSeconds;
			resumeAt = Engine.clock + (wait != null ? wait.seconds : 0);
		}
	}
}
