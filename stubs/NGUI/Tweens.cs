// Stand-in for NGUI 2.x: tweens, run on the game clock (Time.deltaTime) while enabled.
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public enum Style { Once }
	public Style style = Style.Once;
	public float duration = 1f;
	float factor;
	float direction = 1f;

	protected void Update() {
		factor += direction * (duration > 0f ? Time.deltaTime / duration : 1f);
		if (factor > 1f || factor < 0f) {
			factor = Mathf.Clamp01(factor);
			enabled = false;
		}
		OnUpdate(factor);
	}

	public void Play(bool forward) {
		direction = forward ? 1f : -1f;
		enabled = true;
	}

	// Back to the start of the current direction.
	public void Reset() {
		factor = direction < 0f ? 1f : 0f;
		OnUpdate(factor);
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor) {
		UIWidget widget = GetComponent<UIWidget>();
		if (widget == null) return;
		Color c = widget.color;
		c.a = Mathf.Lerp(from, to, factor);
		widget.color = c;
	}
}
