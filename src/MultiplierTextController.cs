/*
 * Shows short-lived HUD labels: a gem label and a timer label that each fade with an icon, a pool
 * of floating multiplier labels placed over a world position, and two panels that slide in from
 * the left while their values keep changing. The public Show and Set methods only switch an entry
 * on and set its text. The controller's own Update then ticks every nested entry each frame,
 * fading alpha or deciding when to slide out. The slide panels start their coroutines through the
 * static Instance, which is assigned in Start, so they need Start to have run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MultiplierTextController : MonoBehaviour
{
	/// <summary>
	/// A label and gem icon that fade together. The nested class is not a MonoBehaviour, so its
	/// Update runs only when the controller calls it.
	/// </summary>
	[System.Serializable]
	public class ImageText
	{
		public RectTransform UI_Element;
		public Text text;
		[HideInInspector]
		public bool Active;
		public Image GemImage;

		public void Show(string textString)
		{
			text.gameObject.SetActive(true);
			text.text = "+" + textString;

			text.color = new Color(text.color.r, text.color.g, text.color.b, 1.0f);
			GemImage.gameObject.SetActive(true);
			GemImage.color = new Color(GemImage.color.r, GemImage.color.g, GemImage.color.b, 1.0f);
			Active = true;
		}

		public void Update()
		{
			if (Active)
			{
				// Alpha drops by 0.6 per second, so a label shown at alpha 1 is hidden after about
				// 1.67 seconds. At 60 fps each frame removes about 0.01.
				text.color = new Color(text.color.r, text.color.g, text.color.b, text.color.a - (0.6f * Time.deltaTime));
				GemImage.color = new Color(GemImage.color.r, GemImage.color.g, GemImage.color.b, GemImage.color.a - (0.6f * Time.deltaTime));
				// Only the text alpha is tested, and both graphics are switched off together once
				// it reaches zero.
				if (text.color.a <= 0)
				{
					text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
					GemImage.color = new Color(GemImage.color.r, GemImage.color.g, GemImage.color.b, 0);
					Active = false;
					text.gameObject.SetActive(false);
					GemImage.gameObject.SetActive(false);
				}
			}
		}

		public void Reset()
		{
			text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
			GemImage.color = new Color(text.color.r, text.color.g, text.color.b, 0);
		}
	}

	[System.Serializable]
	public class MultiplierText
	{
		public RectTransform UI_Element;
		public Text text;
		[HideInInspector]
		public bool Active;

		public void Show(string textString)
		{
			text.gameObject.SetActive(true);
			text.text = "+" + textString;

			text.color = new Color(text.color.r, text.color.g, text.color.b, 1.0f);
			Active = true;
		}

		public void Update()
		{
			if (Active)
			{
				text.color = new Color(text.color.r, text.color.g, text.color.b, text.color.a - (0.6f * Time.deltaTime));
				if (text.color.a <= 0)
				{
					text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
					Active = false;
					text.gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Only zeroes alpha and leaves Active set, so an active entry's next Update drives alpha
		/// below zero and switches the entry off.
		/// </summary>
		public void Reset()
		{
			text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
		}
	}

	[System.Serializable]
	public class OncomingText
	{
		[HideInInspector]
		public GameObject parent;
		public Text text;
		[HideInInspector]
		public bool Active;
		/// <summary>
		/// Holds the Time.time of the latest SetText call, so the panel slides out 0.5 seconds
		/// after the last call, not the first.
		/// </summary>
		float timeSinceActive;
		/// <summary>
		/// True while the panel is in or sliding in. It stops repeated SetText calls from
		/// restarting the slide-in.
		/// </summary>
		bool slidIn;
		private Vector2 targetPosition = new Vector3(55.6f, -165);
		private Vector2 startPosition = new Vector3(-100f, -165);
		public RectTransform TextPanel;

		public void SetText(string textString)
		{
			timeSinceActive = Time.time;
			text.gameObject.SetActive(true);
			text.text = textString + "m";

			// A call while the panel is already in only refreshes the text and the timer, so
			// frequent updates keep the panel on screen.
			if (!slidIn)
			{
				SlideIn();
				slidIn = true;
			}
			text.color = new Color(text.color.r, text.color.g, text.color.b, 1f);
			Active = true;
		}

		public void SlideIn()
		{
			MultiplierTextController.Instance.StartCoroutine(MultiplierTextController.Instance.SlideInRoutine(TextPanel, startPosition, targetPosition, 0.5f));
			slidIn = true;
		}

		public void SlideOut()
		{
			MultiplierTextController.Instance.StartCoroutine(MultiplierTextController.Instance.SlideOutRoutine(TextPanel, startPosition, targetPosition, 0.5f));
		}

		public void Update()
		{
			if (Active)
			{
				// For example, SetText at t=10.0 and again at t=10.3 keeps the panel in until
				// Update sees a time after 10.8.
				if (Time.time - timeSinceActive > 0.5f && slidIn)
				{
					slidIn = false;
					SlideOut();
				}
			}
		}

		public void Reset()
		{
			text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
		}
		
	}

	[System.Serializable]
	public class HighSpeedText
	{
		[HideInInspector]
		public GameObject parent;
		float timeSinceActive;
		public Text text;
		[HideInInspector]
		public bool Active;
		bool slidIn;
		private Vector2 targetPosition = new Vector3(55.6f, -107);
		private Vector2 startPosition = new Vector3(-100f, -107);
		public RectTransform TextPanel;

		/// <summary>
		/// Same flow as OncomingText.SetText, on a panel that rests at y -107 instead of -165.
		/// </summary>
		public void SetText(string textString)
		{
			timeSinceActive = Time.time;
			text.gameObject.SetActive(true);
			text.text = textString + "m";

			if (!slidIn)
			{
				SlideIn();
				slidIn = true;
			}
			text.color = new Color(text.color.r, text.color.g, text.color.b, 1f);
			Active = true;
		}

		public void SlideIn()
		{
			MultiplierTextController.Instance.StartCoroutine(MultiplierTextController.Instance.SlideInRoutine(TextPanel, startPosition, targetPosition, 0.5f));
			slidIn = true;
		}

		public void SlideOut()
		{
			MultiplierTextController.Instance.StartCoroutine(MultiplierTextController.Instance.SlideOutRoutine(TextPanel, startPosition, targetPosition, 0.5f));
		}

		public void Update()
		{
			if (Active)
			{
				if (Time.time - timeSinceActive > 0.5f && slidIn)
				{
					slidIn = false;
					SlideOut();
				}
			}
		}

		public void Reset()
		{
			text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
		}
	}

	[SerializeField]
	private ImageText gemText;

	[SerializeField]
	private ImageText timerText;

	public MultiplierText[] multiplierText;
	public OncomingText oncomingText;
	public HighSpeedText highSpeedText;

	public Canvas CanvasToEdit;
	public static MultiplierTextController Instance;

	public void ShowGemText(string textString)
	{
		gemText.Show(textString);
	}

	public void ShowTimerText(string textString)
	{
		timerText.Show(textString);
	}

	public void ShowText(string textString, Vector3 CarPos)
	{
		// Takes the first pool entry that is not fading. When every entry is active, the request
		// is dropped.
		foreach (MultiplierText text in multiplierText)
		{
			if (!text.Active)
			{
				text.Show(textString);
				SetTextOverCar(CarPos, text.text, text.UI_Element);
				break;
			}
		}
	}

	public void SetOncomingText(string textString)
	{
		oncomingText.SetText(textString);
	}

	public void SetHighSpeedText(string textString)
	{
		highSpeedText.SetText(textString);
	}

	/// <summary>
	/// Clears the alpha of the slide panels and the pooled multiplier labels. The gem and timer
	/// entries are not touched.
	/// </summary>
	public void Reset()
	{
		highSpeedText.Reset();
		oncomingText.Reset();

		foreach (MultiplierText text in multiplierText)
		{
			text.Reset();
		}
	}

	/// <summary>
	/// Scales the viewport point (0..1) by the canvas size, subtracts half of that size, then lifts
	/// the result by 70 units. For an 800x600 canvas and viewport point (0.75, 0.5) the result is
	/// (200, 70). Nothing moves when there is no active main camera.
	/// </summary>
	private void SetTextOverCar(Vector3 carPos, Text text, RectTransform UI_Element)
	{
		RectTransform CanvasRect = CanvasToEdit.GetComponent<RectTransform>();
		if ((Camera.main != null) && Camera.main.isActiveAndEnabled == true)
		{
			Vector2 ViewportPosition = Camera.main.WorldToViewportPoint(carPos);
			Vector2 WorldObject_ScreenPosition = new Vector2(
				(ViewportPosition.x * CanvasRect.sizeDelta.x) - (CanvasRect.sizeDelta.x * 0.5f),
				(ViewportPosition.y * CanvasRect.sizeDelta.y) - (CanvasRect.sizeDelta.y * 0.5f) + 70f
				);
			UI_Element.anchoredPosition = WorldObject_ScreenPosition;
		}
	}

	/// <summary>
	/// Moves rect linearly from startPos to endPos over totalSlideTime seconds. Elapsed time is
	/// clamped so the last frame lands exactly on endPos. For the slide panels, halfway through at
	/// 0.25 s, x is -100 + 155.6 * 0.5 = -22.2.
	/// </summary>
	public IEnumerator SlideInRoutine(RectTransform rect, Vector2 startPos, Vector2 endPos, float totalSlideTime)
	{
		float timeInCoroutine = 0;
		while (timeInCoroutine < totalSlideTime)
		{
			timeInCoroutine += Time.deltaTime;
			if (timeInCoroutine > totalSlideTime) timeInCoroutine = totalSlideTime;
			rect.anchoredPosition = startPos + ((endPos - startPos) * (timeInCoroutine / totalSlideTime));
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Mirror of SlideInRoutine, moving from endPos back to startPos over the same duration.
	/// </summary>
	public IEnumerator SlideOutRoutine(RectTransform rect, Vector2 startPos, Vector2 endPos, float totalSlideTime)
	{
		float timeInCoroutine = 0;
		while (timeInCoroutine < totalSlideTime)
		{
			timeInCoroutine += Time.deltaTime;
			if (timeInCoroutine > totalSlideTime) timeInCoroutine = totalSlideTime;
			rect.anchoredPosition = endPos + ((startPos - endPos) * (timeInCoroutine / totalSlideTime));
			yield return new WaitForEndOfFrame();
		}
	}

	// Use this for initialization
	void Start()
	{
		Instance = this;

		oncomingText.parent = gameObject;
		highSpeedText.parent = gameObject;
	}

	// Update is called once per frame
	void Update()
	{
		// Drives every nested entry once per frame. Without these calls, the fades and slide-out
		// timers never advance.
		foreach (MultiplierText text in multiplierText)
		{
			text.Update();
		}

		oncomingText.Update();
		highSpeedText.Update();
		gemText.Update();
		timerText.Update();
	}

	/// <summary>
	/// Sets the panel position directly. A slide coroutine still running on the same panel
	/// overwrites it on its next frame.
	/// </summary>
	public void MoveOncomingElement(Vector2 position)
	{
		oncomingText.TextPanel.anchoredPosition = position;
	}

	public void MoveHighSpeedElement(Vector2 position)
	{
		highSpeedText.TextPanel.anchoredPosition = position;
	}
}
