// Stand-in for NGUI 2.x: panels and the controls that act on a tap (OnPress/OnClick as UICamera sends them).
using UnityEngine;

public class UIPanel : MonoBehaviour {
	// Centre x, y and size z, w of the clipped area, in the panel's local space.
	public Vector4 clipRange;
}

// The event source on the UI camera: taps reach the objects through EngineHost.Click.
public class UICamera : MonoBehaviour { }

public class UIInput : MonoBehaviour {
	public UILabel label;
}

public class UIButtonMessage : MonoBehaviour {
	public GameObject target;
	public string functionName;

	void OnClick() {
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIImageButton : MonoBehaviour {
	public UISprite target;
	public string normalSprite;
	public string pressedSprite;

	void OnPress(bool pressed) {
		string sprite = pressed ? pressedSprite : normalSprite;
		if (enabled && target != null && !string.IsNullOrEmpty(sprite)) target.spriteName = sprite;
	}
}

public class UICheckbox : MonoBehaviour {
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	[SerializeField] bool mChecked;

	public bool isChecked {
		get => mChecked;
		set {
			if (mChecked == value) return;
			mChecked = value;
			if (string.IsNullOrEmpty(functionName)) return;
			GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
			receiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnClick() {
		if (enabled) isChecked = !isChecked;
	}
}

public class UISlider : MonoBehaviour {
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	[SerializeField] float mValue = 1f;

	public float sliderValue {
		get => mValue;
		set {
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, v, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UIDraggablePanel : MonoBehaviour {
	// Scrolls back to the start: moves the content so its top-left corner meets the clipped area's,
	// keeping the clipped area where it is on screen.
	public void ResetPosition() {
		UIPanel panel = GetComponent<UIPanel>();
		if (panel == null) return;
		Vector4 clip = panel.clipRange;
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform);
		if (clip.z <= 0f || clip.w <= 0f || b.size.x == 0f || b.size.y == 0f) return;
		float dx = clip.x - (b.min.x + clip.z / 2f), dy = clip.y - (b.max.y - clip.w / 2f);
		transform.localPosition = transform.localPosition + new Vector3(dx, dy, 0f);
		clip.x -= dx;
		clip.y -= dy;
		panel.clipRange = clip;
	}
}
