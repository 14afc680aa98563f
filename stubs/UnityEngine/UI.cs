// Stand-in for the engine's UI components (UnityEngine.UI) and events (UnityEngine.Events), with
// only the members the scripts and the host use.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		private readonly List<UnityAction> Listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			Listeners.Add(call);
		}

		public void Invoke()
		{
			foreach (UnityAction call in Listeners.ToArray())
			{
				call();
			}
		}
	}

	public class UnityEvent<T0>
	{
		private readonly List<UnityAction<T0>> Listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call)
		{
			Listeners.Add(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in Listeners.ToArray())
			{
				call(arg0);
			}
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Text : Behaviour
	{
		public string text { get; set; } = string.Empty;
	}

	public class Image : Behaviour
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1f;
	}

	public class Selectable : Behaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
	}

	/// <summary>
	/// Setting a new value raises onValueChanged, as the engine's slider does.
	/// </summary>
	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float>
		{
		}

		private float Value;
		public SliderEvent onValueChanged { get; } = new SliderEvent();

		public float value
		{
			get { return Value; }
			set
			{
				// The value is stored unclamped; the engine's slider clamps value to its minValue
				// and maxValue, which this stub does not have.
				if (Value != value)
				{
					Value = value;
					onValueChanged.Invoke(value);
				}
			}
		}
	}
}
