/*
 * Runs short timed actions as coroutines. The public methods build an enumerator from lerp or
 * after and hand it to run. run starts it on the given owner or, when there is none, on the
 * scene's BBAnimationHelper found through instance. A Unity coroutine belongs to the component
 * that started it, so passing an owner ties the animation to that component's life.
 */
using UnityEngine;
using System;
using System.Collections;

// Delays, next-frame calls and lerps, run as coroutines on the game clock.
public class BBAnimationHelper : MonoBehaviour {
	
	// set in the inspector; overshoot, massiveOvershoot and ring go above 1
	public AnimationCurve easeIn;
	public AnimationCurve easeOut;
	public AnimationCurve easeInEaseOut;
	public AnimationCurve linear;
	public AnimationCurve overshoot;
	public AnimationCurve massiveOvershoot;
	public AnimationCurve ring;
	
	// SINGLETON -----------------------
	private static BBAnimationHelper sharedInstance = null;
	public static BBAnimationHelper instance{
		get{
			if(sharedInstance == null){
				// While no BBAnimationHelper exists, each access searches the scene again and
				// returns null.
				sharedInstance = FindObjectOfType(typeof(BBAnimationHelper)) as BBAnimationHelper;
			}
			return sharedInstance;
		}
	}
	// END SINGLETON -------------------
	
	// step gets 0..1 (through the curve when there is one) over duration, then 1, then done runs
	public static void lerpMe(MonoBehaviour owner, float duration, Action<float> step, Action done = null, AnimationCurve curve = null){
		run(owner, lerp(duration, step, done, curve));
	}
	
	public static void lerpMe(float duration, Action<float> step, Action done){
		run(null, lerp(duration, step, done, null));
	}
	
	/// <summary>
	/// t is not clamped, so from 0 to 10 with t = 1.1 gives 11, which lets overshoot curves pass
	/// the target.
	/// </summary>
	public static Vector3 lerpNoClamp(Vector3 from, Vector3 to, float t){
		return from + (to - from) * t;
	}
	
	public static void playAfterDelay(MonoBehaviour owner, float seconds, Action action){
		run(owner, after(new WaitForSeconds(seconds), action));
	}
	
	public static void playOnNextFrame(MonoBehaviour owner, Action action){
		run(owner, after(null, action));
	}
	
	public static BBTransitionType transitionTypeWithString(string name){
		BBTransitionType type;
		// Matching ignores case; an unknown or null name gives fromBottom.
		return Enum.TryParse(name, true, out type) ? type : BBTransitionType.fromBottom;
	}
	
	public static BBTransitionStyle transitionStyleWithString(string name){
		BBTransitionStyle style;
		return Enum.TryParse(name, true, out style) ? style : BBTransitionStyle.standard;
	}
	
	static void run(MonoBehaviour owner, IEnumerator routine){
		(owner != null ? owner : instance).StartCoroutine(routine);
	}
	
	static IEnumerator lerp(float duration, Action<float> step, Action done, AnimationCurve curve){
		// t grows by frame time, so the last sample inside the loop is usually below 1. The step
		// after the loop delivers the end value. With a duration of 0, the loop never runs and
		// only that final step happens.
		for(float t = 0f; t < duration; t += Time.deltaTime){
			step(curve != null ? curve.Evaluate(t / duration) : t / duration);
			yield return null;
		}
		step(curve != null ? curve.Evaluate(1f) : 1f);
		if(done != null) done();
	}
	
	static IEnumerator after(object wait, Action action){
		// A null wait resumes the coroutine on the next frame, which is how playOnNextFrame defers
		// its action.
		yield return wait;
		action();
	}
}
