// Stand-in for Unity's UI components and UnityEvents, as far as the game's scripts use them.
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		UnityAction calls = delegate { };

		public void AddListener(UnityAction call) { calls += call; }
		public void Invoke() { calls(); }
	}

	public class UnityEvent<T0>
	{
		UnityAction<T0> calls = delegate { };

		public void AddListener(UnityAction<T0> call) { calls += call; }
		public void Invoke(T0 arg0) { calls(arg0); }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";

		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Image : Behaviour { }

	public class Button : Behaviour
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class InputField : Behaviour
	{
		public string text = "";
	}

	// Setting isOn to a new value fires onValueChanged; the same value fires nothing.
	public class Toggle : Behaviour
	{
		bool value = true;

		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

		public bool isOn
		{
			get { return value; }
			set
			{
				if (this.value == value)
					return;
				this.value = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}
