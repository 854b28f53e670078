// Stand-in for the widget library (NGUI): panels, widgets, the slider, sounds and the two tweeners that
// src/ uses. There is no screen: the start prints these values instead.
using System;
using AnimationOrTween;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1;
}

public class UIWidget : MonoBehaviour { }

public class UISprite : UIWidget
{
	public float fillAmount = 1;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISlider : MonoBehaviour
{
	public float value;
}

public static class NGUITools
{
	public static void PlaySound(AudioClip clip) => Console.WriteLine("Sound: " + clip?.name);
}

// Moves its factor from 0 (from) to 1 (to) over the duration, frame by frame, in the direction played.
public abstract class UITweener : MonoBehaviour
{
	public float from, to = 1, duration = 1;
	float factor;
	Direction direction = Direction.Toggle; // Toggle: at rest

	public void Play(bool forward = true) => direction = forward ? Direction.Forward : Direction.Reverse;
	public void PlayForward() => Play(true);
	public void PlayReverse() => Play(false);

	protected void Update()
	{
		if (direction == Direction.Toggle) return;
		factor = Math.Clamp(factor + (int)direction * Time.deltaTime / duration, 0, 1);
		if (factor == 0 || factor == 1) direction = Direction.Toggle;
		Sample(from + (to - from) * factor);
	}

	protected abstract void Sample(float value);
}

public class TweenAlpha : UITweener
{
	protected override void Sample(float value) => GetComponent<UIPanel>().alpha = value;
}

public class TweenFill : UITweener
{
	protected override void Sample(float value) => GetComponent<UISprite>().fillAmount = value;
}
