// Stand-in for Unity's UnityEngine.UI and UnityEngine.Events: the members the scripts call.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public float fillAmount = 1f;
	}

	// A plain value: setting it calls nobody; a player's drag raises onValueChanged.
	public class Slider : Behaviour
	{
		public float value;
		public Events.UnityEvent<float> onValueChanged = new Events.UnityEvent<float> ();
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction<T> (T arg);

	public class UnityEvent<T>
	{
		readonly List<UnityAction<T>> listeners = new List<UnityAction<T>> ();
		public void AddListener (UnityAction<T> call) { listeners.Add (call); }
		public void Invoke (T arg) { listeners.ForEach (l => l (arg)); }
	}
}
