// Stand-in for UnityEngine (Unity 4): GameObject and Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> comps = new List<Component>();
		internal bool self = true, keep, asset;
		string tagName = "Untagged";

		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
			Engine.Attach(this, typeof(Transform));
		}
		internal GameObject(string name, bool asset) : this(name) { this.asset = asset; }

		public Transform transform => (Transform)comps[0];
		public GameObject gameObject => this;
		/// <summary>
		/// The tag setter accepts any string and turns null into Untagged, while Unity throws for a
		/// tag that is not defined in the tag manager.
		/// </summary>
		internal string tag { get => tagName; set => tagName = value ?? "Untagged"; }
		public bool activeSelf => self;
		public bool activeInHierarchy => self && !IsAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool IsAsset => transform.root.gameObject.asset;
		public void SetActive(bool value) { if (self == value) return; self = value; Engine.Refresh(this); }

		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public Camera camera => GetComponent<Camera>();
		public AudioSource audio => GetComponent<AudioSource>();

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type componentType) { var c = Engine.Attach(this, componentType); if (c is MonoBehaviour m) Engine.Refresh(m); return c; }
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) { foreach (var c in comps) if (type.IsInstanceOfType(c)) return c; return null; }
		public T GetComponentInChildren<T>() { var a = GetComponentsInChildren<T>(); return a.Length > 0 ? a[0] : default; }
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			var list = new List<T>();
			void Walk(GameObject g) {
				if (!includeInactive && !g.self) return;
				foreach (var c in g.comps) if (c is T t) list.Add(t);
				foreach (var k in g.transform.kids.ToArray()) Walk(k.gameObject);
			}
			Walk(this);
			return list.ToArray();
		}

		public void SendMessage(string methodName) => Engine.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => Engine.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => Engine.Send(this, methodName, null, false, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Engine.Send(this, methodName, value, true, options);
		public void BroadcastMessage(string methodName) => Engine.Broadcast(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => Engine.Broadcast(this, methodName, null, false, options);
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => Engine.Broadcast(this, methodName, parameter, true, options);

		public static GameObject Find(string name) {
			var parts = name.Split('/');
			bool rooted = name.StartsWith("/");
			foreach (var g in Engine.Live()) {
				if (!g.activeInHierarchy) continue;
				var t = g.transform; bool ok = true;
				for (int i = parts.Length - 1; i >= (rooted ? 1 : 0); i--) {
					if (t == null || t.gameObject.name != parts[i]) { ok = false; break; }
					t = t.parent;
				}
				if (ok && (!rooted || t == null)) return g;
			}
			return null;
		}
		/// <summary>
		/// An undefined tag gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			var list = new List<GameObject>();
			foreach (var g in Engine.Live()) if (g.activeInHierarchy && g.tag == tag) list.Add(g);
			return list.ToArray();
		}
	}

	public class Transform : Component, IEnumerable {
		internal Transform up;
		internal readonly List<Transform> kids = new List<Transform>();
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		internal Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
		public Vector3 position {
			get => up == null ? lp : up.TransformPoint(lp);
			set => lp = up == null ? value : up.InverseTransformPoint(value);
		}
		internal Quaternion rotation {
			get => up == null ? lr : up.rotation * lr;
			set => lr = up == null ? value : Quaternion.Inverse(up.rotation) * value;
		}
		public Vector3 lossyScale => up == null ? ls : Vector3.Scale(up.lossyScale, ls);
		internal Vector3 TransformPoint(Vector3 p) { var v = lp + lr * Vector3.Scale(ls, p); return up == null ? v : up.TransformPoint(v); }
		internal Vector3 InverseTransformPoint(Vector3 p) {
			var v = Quaternion.Inverse(lr) * ((up == null ? p : up.InverseTransformPoint(p)) - lp);
			return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;
		public void Rotate(Vector3 eulerAngles) => lr = lr * Quaternion.Euler(eulerAngles);
		public void Rotate(Vector3 axis, float angle) => lr = lr * Quaternion.AngleAxis(angle, axis);

		internal Transform root => up == null ? this : up.root;
		public int childCount => kids.Count;
		public Transform GetChild(int index) => kids[index];
		public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
		public Transform parent {
			get => up;
			set {
				if (value == up) return;
				for (var t = value; t != null; t = t.up) if (t == this) return;
				var (p, r, s) = (position, rotation, lossyScale);
				SetParentRaw(value);
				position = p; rotation = r;
				var ps = up == null ? Vector3.one : up.lossyScale;
				ls = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
				Engine.Refresh(gameObject);
			}
		}
		internal void SetParentRaw(Transform p) { up?.kids.Remove(this); up = p; p?.kids.Add(this); }
		internal void CopyLocal(Transform s) { lp = s.lp; ls = s.ls; lr = s.lr; }
	}
}
