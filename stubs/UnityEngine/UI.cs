// Unity engine stand-in, not Unity: the UI components and events the scripts use. Nothing is
// drawn; the host prints their state.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> persistent = new List<UnityAction>();
		List<UnityAction> runtime = new List<UnityAction>();

		public void AddListener(UnityAction call) { runtime.Add(call); }
		public void RemoveAllListeners() { runtime.Clear(); }

		/// <summary>A listener a scene gives the event; RemoveAllListeners keeps it, as in Unity.</summary>
		public void AddPersistentListener(UnityAction call) { persistent.Add(call); }

		public void Invoke()
		{
			foreach (UnityAction call in persistent.ToArray()) call?.Invoke();
			foreach (UnityAction call in runtime.ToArray()) call?.Invoke();
		}

		internal UnityEvent Copy()
		{
			UnityEvent copy = (UnityEvent)MemberwiseClone();
			copy.runtime = new List<UnityAction>();
			return copy;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour { public string text = ""; }

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public float fillAmount = 1;
		public bool preserveAspect;
	}

	public class Button : MonoBehaviour
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
		public bool interactable = true;
	}

	public class InputField : MonoBehaviour { public string text = ""; }

	public class ScrollRect : MonoBehaviour { public float verticalNormalizedPosition; }

	public class ContentSizeFitter : MonoBehaviour
	{
		public enum FitMode { Unconstrained, MinSize, PreferredSize }
		public FitMode horizontalFit, verticalFit;
		/// <summary>No layout is drawn here.</summary>
		public void SetLayoutHorizontal() { }
		public void SetLayoutVertical() { }
	}

	public static class LayoutRebuilder
	{
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
	}
}
