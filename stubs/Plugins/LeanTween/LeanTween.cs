// Stand-in for the LeanTween tweening library: moves, scales and delayed calls that a hidden
// runner object ("~LeanTween", kept across scenes) advances once a frame by Time.deltaTime, or by
// Time.unscaledDeltaTime for a tween set to ignore the time scale. A tween starts from the value
// its target has when it is made and first advances on the frame after that; a tween whose target
// was destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
	notUsed,
	linear,
	easeOutCubic,
	easeOutBounce
}

public static class LeanTween
{
	static readonly List<LTDescr> tweens = new List<LTDescr> ();
	static LeanTweenRunner runner;

	public static LTDescr delayedCall (float delayTime, Action callback)
	{
		return delayedCall (null, delayTime, callback);
	}

	/// <summary>Tied to the object: cancel on it drops the call, as its destruction does.</summary>
	public static LTDescr delayedCall (GameObject gameObject, float delayTime, Action callback)
	{
		var d = new LTDescr (gameObject, delayTime, Vector3.zero, Vector3.zero, null);
		d.callback = callback;
		return add (d);
	}

	/// <summary>Moves the rect's anchoredPosition3D.</summary>
	public static LTDescr move (RectTransform rectTrans, Vector3 to, float time)
	{
		return add (new LTDescr (rectTrans, time, rectTrans.anchoredPosition3D, to, v => rectTrans.anchoredPosition3D = v));
	}

	/// <summary>Moves the object's world position.</summary>
	public static LTDescr move (GameObject gameObject, Vector3 to, float time)
	{
		return add (new LTDescr (gameObject, time, gameObject.transform.position, to, v => gameObject.transform.position = v));
	}

	/// <summary>Moves the rect's anchoredPosition along x.</summary>
	public static LTDescr moveX (RectTransform rectTrans, float to, float time)
	{
		return add (new LTDescr (rectTrans, time, new Vector3 (rectTrans.anchoredPosition.x, 0, 0), new Vector3 (to, 0, 0),
			v => rectTrans.anchoredPosition = new Vector2 (v.x, rectTrans.anchoredPosition.y)));
	}

	/// <summary>Moves the rect's anchoredPosition along y.</summary>
	public static LTDescr moveY (RectTransform rectTrans, float to, float time)
	{
		return add (new LTDescr (rectTrans, time, new Vector3 (0, rectTrans.anchoredPosition.y, 0), new Vector3 (0, to, 0),
			v => rectTrans.anchoredPosition = new Vector2 (rectTrans.anchoredPosition.x, v.y)));
	}

	/// <summary>Scales the rect's localScale.</summary>
	public static LTDescr scale (RectTransform rectTrans, Vector3 to, float time)
	{
		return add (new LTDescr (rectTrans, time, rectTrans.localScale, to, v => rectTrans.localScale = v));
	}

	/// <summary>Drops every tween on the object or on its transform, without completing them.</summary>
	public static void cancel (GameObject gameObject)
	{
		if (ReferenceEquals (gameObject, null)) {
			return;
		}
		foreach (var d in tweens) {
			if (ReferenceEquals (d.Owner, gameObject)) {
				d.done = true;
			}
		}
		tweens.RemoveAll (d => d.done);
	}

	static LTDescr add (LTDescr d)
	{
		if (runner == null) {
			var go = new GameObject ("~LeanTween");
			UnityEngine.Object.DontDestroyOnLoad (go);
			runner = go.AddComponent<LeanTweenRunner> ();
		}
		tweens.Add (d);
		return d;
	}

	/// <summary>Advances the tweens made before this frame; those made while it runs wait for the next.</summary>
	internal static void Update ()
	{
		foreach (var d in tweens.ToArray ()) {
			if (d.done || d.createdFrame >= Time.frameCount) {
				continue;
			}
			if (d.HasTarget && d.target == null) {
				d.done = true;
				continue;
			}
			d.Advance (d.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
		}
		tweens.RemoveAll (d => d.done);
	}
}

/// <summary>One tween, set up with the chainable setters.</summary>
public class LTDescr
{
	const float Epsilon = 1e-5f;

	internal readonly UnityEngine.Object target;
	internal readonly int createdFrame;
	internal bool done;
	internal bool ignoreTimeScale;
	internal Action callback;
	readonly float time;
	readonly Vector3 from;
	readonly Vector3 to;
	readonly Action<Vector3> apply;
	Action onComplete;
	LeanTweenType ease = LeanTweenType.linear;
	bool pingPong;
	float passed;

	internal LTDescr (UnityEngine.Object target, float time, Vector3 from, Vector3 to, Action<Vector3> apply)
	{
		this.target = target;
		this.time = time;
		this.from = from;
		this.to = to;
		this.apply = apply;
		createdFrame = Time.frameCount;
	}

	internal bool HasTarget {
		get { return !ReferenceEquals (target, null); }
	}

	internal GameObject Owner {
		get {
			return target is Component ? ((Component)target).gameObject : target as GameObject;
		}
	}

	public LTDescr setOnComplete (Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}

	public LTDescr setEase (LeanTweenType easeType)
	{
		ease = easeType;
		return this;
	}

	public LTDescr setIgnoreTimeScale (bool useUnScaledTime)
	{
		ignoreTimeScale = useUnScaledTime;
		return this;
	}

	/// <summary>Goes to the target and back, forever, until cancelled; it never completes.</summary>
	public LTDescr setLoopPingPong ()
	{
		pingPong = true;
		return this;
	}

	internal void Advance (float dt)
	{
		passed += dt;
		if (pingPong && time > 0) {
			float phase = passed / time % 2f;
			float t = phase <= 1f ? phase : 2f - phase;
			set (t);
			return;
		}
		if (passed + Epsilon < time) {
			set (passed / time);
			return;
		}
		done = true;
		if (apply != null) {
			apply (to);
		}
		if (callback != null) {
			callback ();
		}
		if (onComplete != null) {
			onComplete ();
		}
	}

	void set (float t)
	{
		if (apply != null) {
			float e = Evaluate (ease, t);
			apply (from + (to - from) * e);
		}
	}

	/// <summary>The eased fraction for a time fraction t in [0, 1].</summary>
	internal static float Evaluate (LeanTweenType ease, float t)
	{
		switch (ease) {
		case LeanTweenType.easeOutCubic:
			t -= 1f;
			return t * t * t + 1f;
		case LeanTweenType.easeOutBounce:
			if (t < 1f / 2.75f) {
				return 7.5625f * t * t;
			}
			if (t < 2f / 2.75f) {
				t -= 1.5f / 2.75f;
				return 7.5625f * t * t + 0.75f;
			}
			if (t < 2.5f / 2.75f) {
				t -= 2.25f / 2.75f;
				return 7.5625f * t * t + 0.9375f;
			}
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		default:
			return t;
		}
	}
}

/// <summary>The hidden object that drives the tweens each frame.</summary>
class LeanTweenRunner : MonoBehaviour
{
	void Update ()
	{
		LeanTween.Update ();
	}
}
