// Stand-in for NGUI 2.x: NGUITools and NGUIMath helpers.
using UnityEngine;

public static class NGUITools {
	// The copy starts at the parent's origin, unrotated, at scale one.
	public static GameObject AddChild(GameObject parent, GameObject prefab) {
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null) {
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}
		return go;
	}
}

public static class NGUIMath {
	// Bounds of the active widgets at and under root, in root's local space, from each widget's size and pivot.
	public static Bounds CalculateRelativeWidgetBounds(Transform root) {
		Vector3 lo = Vector3.zero, hi = Vector3.zero;
		bool any = false;
		Collect(root, root, ref any, ref lo, ref hi);
		return any ? new Bounds((lo + hi) / 2f, hi - lo) : new Bounds(Vector3.zero, Vector3.zero);
	}

	static void Collect(Transform root, Transform t, ref bool any, ref Vector3 lo, ref Vector3 hi) {
		if (!t.gameObject.activeSelf) return;
		UIWidget w = t.GetComponent<UIWidget>();
		if (w != null) {
			Vector2 size = w.relativeSize;
			int p = (int)w.pivot;
			float hx = p % 3 * 0.5f, vy = p / 3 * 0.5f;
			for (int i = 0; i < 4; i++) {
				Vector3 c = new Vector3((i % 2 - hx) * size.x, (i / 2 + vy - 1f) * size.y, 0f);
				for (Transform u = t; u != root; u = u.parent) c = u.localRotation * Vector3.Scale(c, u.localScale) + u.localPosition;
				if (!any) { lo = hi = c; any = true; }
				lo = new Vector3(System.Math.Min(lo.x, c.x), System.Math.Min(lo.y, c.y), System.Math.Min(lo.z, c.z));
				hi = new Vector3(System.Math.Max(hi.x, c.x), System.Math.Max(hi.y, c.y), System.Math.Max(hi.z, c.z));
			}
		}
		foreach (Transform child in t) Collect(root, child, ref any, ref lo, ref hi);
	}
}
