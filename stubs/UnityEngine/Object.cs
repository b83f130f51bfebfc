// Stand-in for the Unity engine: objects, GameObjects and components, with Unity's messages
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDestroy) found by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string objectName;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		/// <summary>A destroyed object compares equal to null, as in Unity.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		public override bool Equals(object other)
		{
			return other is Object && this == (Object)other;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>Destroys at once: OnDestroy runs and the object gets no more messages.</summary>
		public static void Destroy(Object obj)
		{
			// This stub destroys at once, unlike Unity, which delays destruction until after the
			// current Update loop.
			if (obj == null)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Component c in go.components.ToArray())
					Destroy(c);
				go.destroyed = true;
				Engine.objects.Remove(go);
				return;
			}
			Component component = obj as Component;
			if (component != null)
			{
				MonoBehaviour mb = component as MonoBehaviour;
				if (mb != null)
				{
					mb.StopAllCoroutines();
					if (mb.awoken)
						Engine.Send(mb, "OnDestroy");
				}
				component.gameObject.components.Remove(component);
			}
			obj.destroyed = true;
		}

		/// <summary>There is one scene here, so nothing is unloaded.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		public static Object FindObjectOfType(Type type)
		{
			return FindObjectsOfType(type).FirstOrDefault();
		}

		/// <summary>
		/// Only components on active GameObjects are searched, so asking for GameObject finds
		/// nothing here. Unity also returns GameObjects.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.objects.Where(go => go.active).SelectMany(go => go.components)
				.Where(c => type.IsInstanceOfType(c)).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		private bool isActive = true;
		private readonly Transform myTransform;

		public GameObject(string name) : this(name, true)
		{
		}

		/// <summary>Prefabs are made outside the scene: they get no messages.</summary>
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			myTransform = AddComponent<Transform>();
			if (inScene)
				Engine.objects.Add(this);
			else
				isActive = false;
		}

		public Transform transform
		{
			get { return myTransform; }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		public bool active
		{
			get { return isActive && !destroyed; }
			set
			{
				if (value == isActive || destroyed)
					return;
				isActive = value;
				if (value)
				{
					foreach (Component c in components.ToArray())
						Engine.Wake(c);
				}
				else
				{
					foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>())
						mb.StopAllCoroutines();
				}
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (active)
				Engine.Wake(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		internal Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => type.IsInstanceOfType(c));
		}

		/// <summary>Calls the named method, whatever its visibility, on every component.</summary>
		public void SendMessage(string methodName, object value)
		{
			// A message that no component handles is skipped silently here, whereas Unity by
			// default logs an error when a message has no receiver.
			foreach (Component c in components.ToArray())
			{
				MethodInfo method = Engine.FindMethod(c.GetType(), methodName, 1);
				if (method != null && !c.destroyed)
					method.Invoke(c, new object[] { value });
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				// Turning a behaviour off sends nothing here, whereas Unity sends OnDisable.
				bool wasEnabled = isEnabled;
				isEnabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (value && !wasEnabled && mb != null && mb.awoken && gameObject.active)
					Engine.Send(mb, "OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.Run(this, routine, null);
		}

		/// <summary>Finds a parameterless method of that name, whatever its visibility.</summary>
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo method = Engine.FindMethod(GetType(), methodName, 0);
			return Engine.Run(this, (IEnumerator)method.Invoke(this, null), methodName);
		}

		/// <summary>Stops the coroutines of this behaviour that were started by that name.</summary>
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in Engine.coroutines.Where(co => co.owner == this && co.methodName == methodName))
				co.done = true;
		}

		/// <summary>
		/// Internal here, whereas Unity's StopAllCoroutines is public.
		/// </summary>
		internal void StopAllCoroutines()
		{
			foreach (Coroutine co in Engine.coroutines.Where(co => co.owner == this))
				co.done = true;
		}
	}
}
