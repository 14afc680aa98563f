// Stand-in for the engine's object model: Object (with the engine's null rule), GameObject,
// Component, Transform, RectTransform, Behaviour, MonoBehaviour and ScriptableObject. The
// life cycle itself (Awake, OnEnable, Start, Update...) is run by Engine.cs.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal static readonly List<Object> All = new List<Object>();
		internal bool Destroyed;

		public Object()
		{
			All.Add(this);
		}

		public virtual string name { get; set; }

		#region Null rule
		private static bool IsNull(Object o)
		{
			return o is null || o.Destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
			{
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && Destroyed;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion

		#region Statics
		/// <summary>
		/// Destroys at the end of the frame, as the engine does.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj))
			{
				Engine.PendingDestroy.Add(obj);
			}
		}

		public static void DestroyImmediate(Object obj)
		{
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			go.Kept = true;
		}

		/// <summary>
		/// The first live component of type T on an active object, or null.
		/// </summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			return All.OfType<T>().FirstOrDefault(o => !(o is Component c) || c.gameObject.activeInHierarchy);
		}
		#endregion
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> Components = new List<Component>();
		internal bool Kept;

		public GameObject(string name)
		{
			this.name = name;
			// Every GameObject gets a RectTransform in this stub; the engine gives a new
			// GameObject a plain Transform.
			transform = new RectTransform();
			Attach(transform);
			Engine.Created(this);
		}

		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy
		{
			get { return !Destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeSelf != value)
			{
				activeSelf = value;
				Engine.Refresh(this);
			}
		}

		/// <summary>
		/// The new() constraint belongs to this stub only: the engine's AddComponent&lt;T&gt; has
		/// none and builds the component itself.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			Attach(component);
			Engine.Refresh(this);
			return component;
		}

		private void Attach(Component component)
		{
			component.gameObject = this;
			Components.Add(component);
		}

		public T GetComponent<T>()
		{
			return Components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return Components.OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		/// <summary>
		/// Components of this object and its descendants, depth first, skipping inactive objects.
		/// </summary>
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		private void Collect<T>(List<T> found)
		{
			if (activeInHierarchy)
			{
				found.AddRange(Components.OfType<T>());
				foreach (Transform child in transform.Children)
				{
					child.gameObject.Collect(found);
				}
			}
		}

		public void SendMessage(string methodName)
		{
			foreach (MonoBehaviour behaviour in Components.OfType<MonoBehaviour>().ToArray())
			{
				Engine.Call(behaviour, methodName);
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

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return gameObject.GetComponentsInChildren<T>();
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> Children = new List<Transform>();
		private Transform Parent;

		public Transform parent
		{
			get { return Parent; }
			set { SetParent(value); }
		}

		public Transform root
		{
			get { return Parent == null ? this : Parent.root; }
		}

		public void SetParent(Transform newParent)
		{
			Parent?.Children.Remove(this);
			Parent = newParent;
			newParent?.Children.Add(this);
			Engine.Refresh(gameObject);
		}

		public Transform Find(string childName)
		{
			// Only direct children are matched here, by exact name; the engine's Transform.Find
			// also takes a path such as "a/b" to reach deeper descendants.
			return Children.FirstOrDefault(c => c.gameObject.name == childName);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 offsetMin { get; set; }
		public Vector2 offsetMax { get; set; }
	}

	public class Behaviour : Component
	{
		private bool Enabled = true;

		public bool enabled
		{
			get { return Enabled; }
			set
			{
				Enabled = value;
				if (this is MonoBehaviour)
				{
					Engine.Refresh(gameObject);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool Awoken, Started, On;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new()
		{
			// The engine's CreateInstance<T> has no new() constraint; here T must have a public
			// parameterless constructor.
			return new T();
		}
	}
}
