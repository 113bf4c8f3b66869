// Stand-in for the Unity engine: UnityEngine.Events and UnityEngine.UI. Buttons, toggles and
// sliders run their listeners as Unity's do; graphics hold what is set on them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	/// <summary>Persistent listeners are the ones the scene wires; RemoveAllListeners leaves them, as in Unity.</summary>
	[Serializable]
	public abstract class UnityEventBase<TAction> where TAction : Delegate
	{
		public List<TAction> persistent = new List<TAction>();
		[NonSerialized] protected List<TAction> runtime = new List<TAction>();
		public void AddListener(TAction call) { Runtime.Add(call); }
		public void RemoveListener(TAction call) { Runtime.Remove(call); }
		public void RemoveAllListeners() { Runtime.Clear(); }
		public void AddPersistentListener(TAction call) { persistent.Add(call); }
		public int GetPersistentEventCount() { return persistent.Count; }
		protected List<TAction> Runtime { get { return runtime ?? (runtime = new List<TAction>()); } }
		protected List<TAction> Calls()
		{
			var all = new List<TAction>(persistent);
			all.AddRange(Runtime);
			return all;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase<UnityAction>
	{
		public void Invoke() { foreach (var c in Calls()) c?.Invoke(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
	{
		public void Invoke(T0 arg0) { foreach (var c in Calls()) c?.Invoke(arg0); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public Material material;
		public bool raycastTarget = true;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}
	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public Sprite sprite;
		public Type type;
		[SerializeField] float m_FillAmount = 1f;
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
		public bool preserveAspect;
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
		public Rect uvRect = new Rect(0, 0, 1, 1);
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
		public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
		public bool IsInteractable() { return interactable && isActiveAndEnabled; }
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		/// <summary>What a tap on an interactable button does.</summary>
		public void Press() { if (IsInteractable()) onClick.Invoke(); }
	}

	public class ToggleGroup : MonoBehaviour
	{
		public bool allowSwitchOff;
		[NonSerialized] readonly List<Toggle> toggles = new List<Toggle>();
		internal void Register(Toggle t) { if (!toggles.Contains(t)) toggles.Add(t); }
		internal void Unregister(Toggle t) { toggles.Remove(t); }
		public bool AnyTogglesOn() { return toggles.Exists(t => t.isOn); }
		/// <summary>
		/// Unity throws an ArgumentException when the toggle is not registered with the group; this
		/// stub skips that check and turns the others off anyway.
		/// </summary>
		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (var t in toggles.ToArray()) if (t != toggle) t.isOn = false;
		}
		public void SetAllTogglesOff() { foreach (var t in toggles.ToArray()) t.isOn = false; }
	}

	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] bool m_IsOn;
		[SerializeField] ToggleGroup m_Group;

		public ToggleGroup group
		{
			get { return m_Group; }
			set { m_Group?.Unregister(this); m_Group = value; m_Group?.Register(this); if (m_IsOn) m_Group?.NotifyToggleOn(this); }
		}
		/// <summary>As Unity's Toggle: a group keeps one on unless it allows none, and the others go off.</summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				if (m_Group != null && m_Group.isActiveAndEnabled && isActiveAndEnabled)
				{
					if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
					{
						m_IsOn = true;
						m_Group.NotifyToggleOn(this);
					}
				}
				onValueChanged.Invoke(m_IsOn);
			}
		}
		/// <summary>What a tap on the toggle does.</summary>
		public void Press() { if (IsInteractable()) isOn = !isOn; }
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue = 0f, maxValue = 1f;
		public bool wholeNumbers;
		[SerializeField] float m_Value;
		public float value
		{
			get { return m_Value; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (wholeNumbers) v = Mathf.Round(v);
				if (v == m_Value) return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}
		public float normalizedValue { get { return Mathf.InverseLerp(minValue, maxValue, m_Value); } }
	}
}
