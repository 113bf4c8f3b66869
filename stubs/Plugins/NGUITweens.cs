// Stand-in for NGUI's tweens (UITweener, TweenScale): Play runs the tween over its duration in
// frames and raises onFinished at the end.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public delegate void OnFinished(UITweener tween);

	public OnFinished onFinished;
	public float duration = 0.3f;

	private float factor;
	private bool forward = true;
	private bool playing;

	/// <summary>How far the tween has run, 0 at its start and 1 at its end.</summary>
	public float tweenFactor { get { return factor; } }

	public void Play(bool playForward)
	{
		forward = playForward;
		playing = true;
		enabled = true;
	}

	void Update()
	{
		if (!playing)
		{
			return;
		}
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		factor = Mathf.Clamp01(factor + (forward ? step : -step));
		Sample(factor);
		if ((forward && factor >= 1f) || (!forward && factor <= 0f))
		{
			playing = false;
			if (onFinished != null)
			{
				onFinished(this);
			}
		}
	}

	protected abstract void Sample(float f);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.zero;
	public Vector3 to = Vector3.one;

	protected override void Sample(float f)
	{
		transform.localScale = Vector3.Lerp(from, to, f);
	}
}
