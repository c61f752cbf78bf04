using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Animations of a tile's parts. Each moves one value of its target from where it is to the given
/// value over the duration, at once for a duration of 0.
/// </summary>
public abstract class UIAnim
{
	readonly float duration;
	readonly float delay;
	protected readonly RectTransform target;

	protected UIAnim(float pDuration, RectTransform pTarget, float pDelay = 0f)
	{
		duration = pDuration;
		target = pTarget;
		delay = pDelay;
	}

	// Keeps the starting value.
	protected abstract void Begin();

	// Sets the value at pT, from 0 (start) to 1 (target value).
	protected abstract void Apply(float pT);

	public IEnumerator Play()
	{
		float startTime = Time.time + delay;
		while (Time.time < startTime)
			yield return null;

		Begin();
		float t = 0f;
		while (t < 1f)
		{
			t = duration > 0f ? System.Math.Min(1f, (Time.time - startTime) / duration) : 1f;
			Apply(t);
			if (t < 1f)
				yield return null;
		}
	}
}

/// <summary>
/// Plays its animations together, or one after the other when pSequential, after pDelayFrames
/// frames.
/// </summary>
public class UIAnim_Group
{
	readonly List<UIAnim> animations = new List<UIAnim>();
	readonly bool sequential;
	readonly int delayFrames;

	public UIAnim_Group(bool pSequential, int pDelayFrames)
	{
		sequential = pSequential;
		delayFrames = pDelayFrames;
	}

	public void AddAnimation(UIAnim pAnimation)
	{
		animations.Add(pAnimation);
	}

	public IEnumerator DoAnimation()
	{
		for (int i = 0; i < delayFrames; i++)
			yield return null;

		if (sequential)
		{
			foreach (UIAnim animation in animations)
				yield return animation.Play();
			yield break;
		}

		List<IEnumerator> running = animations.ConvertAll(a => a.Play());
		while (running.Count > 0)
		{
			running.RemoveAll(r => !r.MoveNext());
			if (running.Count > 0)
				yield return null;
		}
	}
}

public class UIAnim_ChangeSize : UIAnim
{
	readonly Vector2 size;
	Vector2 startSize;

	public UIAnim_ChangeSize(float pDuration, RectTransform pTarget, Vector2 pSize) : base(pDuration, pTarget)
	{
		size = pSize;
	}

	protected override void Begin() { startSize = target.sizeDelta; }
	protected override void Apply(float pT) { target.sizeDelta = startSize + (size - startSize) * pT; }
}

public class UIAnim_GoToPosition : UIAnim
{
	readonly Vector2 position;
	Vector2 startPosition;

	public UIAnim_GoToPosition(float pDuration, RectTransform pTarget, Vector2 pPosition) : base(pDuration, pTarget)
	{
		position = pPosition;
	}

	protected override void Begin() { startPosition = target.anchoredPosition; }
	protected override void Apply(float pT) { target.anchoredPosition = startPosition + (position - startPosition) * pT; }
}

/// <summary>
/// Fades the target's CanvasGroup to pAlpha after pDelay seconds; with pDeactivateWhenHidden, the
/// target is deactivated once it reaches 0 and activated when it fades in.
/// </summary>
public class UIAnim_ChangeAlphaGroup : UIAnim
{
	readonly float alpha;
	readonly bool deactivateWhenHidden;
	CanvasGroup group;
	float startAlpha;

	public UIAnim_ChangeAlphaGroup(float pDuration, RectTransform pTarget, float pAlpha, bool pDeactivateWhenHidden,
		float pDelay = 0f) : base(pDuration, pTarget, pDelay)
	{
		alpha = pAlpha;
		deactivateWhenHidden = pDeactivateWhenHidden;
	}

	protected override void Begin()
	{
		group = target.GetComponent<CanvasGroup>();
		startAlpha = group.alpha;
		if (deactivateWhenHidden && alpha > 0f)
			target.gameObject.SetActive(true);
	}

	protected override void Apply(float pT)
	{
		group.alpha = startAlpha + (alpha - startAlpha) * pT;
		if (deactivateWhenHidden && pT >= 1f && alpha <= 0f)
			target.gameObject.SetActive(false);
	}
}
