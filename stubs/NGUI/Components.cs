// Stand-in for NGUI 2.x: panels and the controls that act on a tap (OnPress/OnClick as UICamera sends them).
using UnityEngine;

public class UIPanel : MonoBehaviour {
	// Centre x, y and size z, w of the clipped area, in the panel's local space.
	public Vector4 clipRange;
}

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
}

public class UICheckbox : MonoBehaviour {
	public string functionName = "OnActivate";
	[SerializeField] bool mChecked;

	public bool isChecked {
		get => mChecked;
		set {
			if (mChecked == value) return;
			mChecked = value;
			if (string.IsNullOrEmpty(functionName)) return;
			gameObject.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnClick() {
		if (enabled) isChecked = !isChecked;
	}
}
