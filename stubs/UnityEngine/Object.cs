// Stand-in for UnityEngine (Unity 4): Object, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		internal bool dead;
		string objName;
		public string name {
			get { return this is Component c ? c.gameObject?.name : objName ?? ""; }
			set { if (this is Component c) c.gameObject.name = value; else objName = value; }
		}
		public static bool operator ==(Object a, Object b) {
			bool an = a is null || a.dead, bn = b is null || b.dead;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !(o is null) && !o.dead;
		public override bool Equals(object o) => o is Object x ? this == x : o == null && dead;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";
		internal Object CloneShallow() { var o = (Object)MemberwiseClone(); o.objName = name + "(Clone)"; return o; }

		public static Object Instantiate(Object original) => Engine.Instantiate(original);
		public static void Destroy(Object obj) => Engine.Destroy(obj, 0);
		public static void DontDestroyOnLoad(Object target) { var go = target as GameObject ?? (target as Component)?.gameObject; if (go) go.transform.root.gameObject.keep = true; }
		public static Object FindObjectOfType(Type type) { var all = Engine.FindAll(type, true); return all.Count > 0 ? all[0] : null; }
		public static Object[] FindObjectsOfType(Type type) {
			var all = Engine.FindAll(type, false);
			var arr = (Object[])Array.CreateInstance(type, all.Count);
			all.CopyTo(arr);
			return arr;
		}
	}

	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public Renderer renderer => go.renderer;
		public Collider collider => go.collider;
		public AudioSource audio => go.audio;
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
		public void SendMessage(string methodName) => go.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => Engine.Upwards(go, methodName, null, false, options);
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => Engine.Upwards(go, methodName, value, true, options);
		public void BroadcastMessage(string methodName) => go.BroadcastMessage(methodName);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => go.BroadcastMessage(methodName, options);
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => go.BroadcastMessage(methodName, parameter, options);
	}

	public class Behaviour : Component {
		internal bool on = true;
		public bool enabled {
			get => on;
			set { if (on == value) return; on = value; if (this is MonoBehaviour m) Engine.Refresh(m); }
		}
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken, started, live;
		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.mb == this && i.name == methodName);
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value) {
			var r = Engine.Call(this, methodName, value, value != null, out _) as IEnumerator;
			return r == null ? null : Engine.StartRoutine(this, r, methodName);
		}
		public void StopCoroutine(string methodName) { foreach (var c in Engine.routines) if (c.owner == this && c.method == methodName) c.done = true; }
		public void StopAllCoroutines() => Engine.StopRoutines(this);
		public static void print(object message) => Debug.Log(message);
	}
}
