// Stand-in for UnityEngine (Unity 4): the world, lifecycle, messages, Invoke, coroutines, Instantiate and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	internal static class Engine {
		internal class Inv { public MonoBehaviour mb; public string name; public double at; }
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Inv> invokes = new List<Inv>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<(Object obj, double at)> doomed = new List<(Object, double)>();
		internal static List<(string name, Action build)> scenes = new List<(string, Action)>();
		internal static (int index, AsyncOperation op)? pendingLoad;
		internal static double now, levelStart;
		internal static int frame, building;
		internal static string levelName = "";

		internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.dead && !g.IsAsset).ToArray();
		static IEnumerable<MonoBehaviour> Scripts() {
			var list = new List<MonoBehaviour>();
			foreach (var g in objects) if (!g.dead && g.activeInHierarchy) foreach (var c in g.comps) if (c is MonoBehaviour m) list.Add(m);
			return list;
		}

		// Lifecycle
		internal static Component Attach(GameObject go, Type type) {
			if (type == typeof(Transform) && go.comps.Count > 0) return go.transform;
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = go; go.comps.Add(c);
			return c;
		}
		static readonly List<Object> deferred = new List<Object>();
		internal static void Refresh(GameObject go) {
			if (building > 0) { deferred.Add(go); return; }
			if (go.dead) return;
			foreach (var c in go.comps.ToArray()) if (c is MonoBehaviour m) Refresh(m);
			foreach (var k in go.transform.kids.ToArray()) Refresh(k.gameObject);
		}
		internal static void Refresh(MonoBehaviour m) {
			if (building > 0) { deferred.Add(m); return; }
			if (m.dead) return;
			bool active = m.go.activeInHierarchy;
			if (active && !m.awoken) { m.awoken = true; Call(m, "Awake"); }
			bool live = !m.dead && m.on && m.go.activeInHierarchy;
			if (live && !m.live) { m.live = true; Call(m, "OnEnable"); }
			else if (!live && m.live) { m.live = false; Call(m, "OnDisable"); }
			if (!m.go.activeInHierarchy) StopRoutines(m);
		}

		// Reflection calls
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static MethodInfo[] Methods(Type t, string name) {
			if (methods.TryGetValue((t, name), out var found)) return found;
			var list = new List<MethodInfo>();
			for (var b = t; b != null && b != typeof(Behaviour); b = b.BaseType)
				foreach (var mi in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.ContainsGenericParameters) list.Add(mi);
			return methods[(t, name)] = list.ToArray();
		}
		internal static object Call(MonoBehaviour m, string name) => Call(m, name, null, false, out _);
		internal static object Call(MonoBehaviour m, string name, object arg, bool hasArg, out bool found) {
			var all = Methods(m.GetType(), name);
			found = all.Length > 0;
			if (!found) return null;
			MethodInfo mi = null; object[] args = null;
			if (hasArg) mi = all.FirstOrDefault(x => x.GetParameters().Length == 1 && (arg == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)));
			if (mi != null) args = new[] { arg };
			else if ((mi = all.FirstOrDefault(x => x.GetParameters().Length == 0)) != null) args = null;
			else if (!hasArg || arg == null) { mi = all[0]; var p = mi.GetParameters()[0].ParameterType; args = new[] { p.IsValueType ? Activator.CreateInstance(p) : null }; }
			else { Debug.LogError("Failed to call function " + name + " of class " + m.GetType().Name + ": the argument is a " + arg.GetType().Name); return null; }
			try {
				return mi.Invoke(m, args);
			} catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
			return null;
		}
		static void Run(MonoBehaviour m, string name) {
			var r = Call(m, name, null, false, out bool found);
			if (r is IEnumerator e) StartRoutine(m, e, name);
			else if (!found && name != "Start") Debug.LogError("Trying to Invoke method: " + m.GetType().Name + "." + name + " couldn't be called.");
		}

		// Messages
		internal static bool Send(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options) {
			bool any = false;
			if (go && go.activeInHierarchy)
				foreach (var c in go.comps.ToArray())
					if (c is MonoBehaviour m && !m.dead) {
						var r = Call(m, name, arg, hasArg, out bool found);
						if (r is IEnumerator e) StartRoutine(m, e, name);
						any |= found;
					}
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
			return any;
		}
		internal static void Upwards(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options) {
			bool any = false;
			for (var t = go.transform; t != null; t = t.parent) any |= Send(t.gameObject, name, arg, hasArg, SendMessageOptions.DontRequireReceiver);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}
		internal static void Broadcast(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options) {
			bool any = false;
			void Walk(GameObject g) {
				if (!g.activeInHierarchy) return;
				any |= Send(g, name, arg, hasArg, SendMessageOptions.DontRequireReceiver);
				foreach (var k in g.transform.kids.ToArray()) Walk(k.gameObject);
			}
			Walk(go);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + name + " has no receiver!");
		}

		// Invoke and coroutines
		internal static void AddInvoke(MonoBehaviour m, string name, float time) => invokes.Add(new Inv { mb = m, name = name, at = now + time });
		internal static Coroutine StartRoutine(MonoBehaviour m, IEnumerator e, string method) {
			if (e == null) return null;
			if (!m.go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the the game object '" + m.name + "' is inactive!"); return null; }
			var c = new Coroutine { owner = m, method = method };
			c.stack.Push(e);
			routines.Add(c);
			Step(c);
			return c;
		}
		internal static void StopRoutines(MonoBehaviour m) { foreach (var c in routines) if (c.owner == m) c.done = true; }
		static void Step(Coroutine c) {
			while (!c.done) {
				var top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); } catch (Exception ex) { Debug.LogException(ex); c.done = true; break; }
				if (!more) { c.stack.Pop(); if (c.stack.Count == 0) c.done = true; continue; }
				var y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.wait = y; c.frame = frame;
				if (y is WaitForSeconds w) c.until = now + w.seconds;
				break;
			}
			if (!c.done) return;
			routines.Remove(c);
			foreach (var w in routines.ToArray()) if (w.wait == c && !w.done) Step(w);
		}
		static bool Ready(Coroutine c) {
			switch (c.wait) {
				case WaitForSeconds _: return now + 1e-6 >= c.until;
				case Coroutine o: return o.done;
				case WWW w: return w.isDone;
				case AsyncOperation a: return a.isDone;
				default: return frame > c.frame;
			}
		}

		// Frame
		internal static void Frame() {
			// A frame here runs no FixedUpdate step and calls OnGUI only once, whereas Unity calls
			// FixedUpdate on its physics step and OnGUI once for each GUI event.
			frame++; now += Time.deltaTime;
			Input.NextFrame();
			foreach (var m in Scripts()) if (!m.dead && m.live && !m.started) { m.started = true; Run(m, "Start"); }
			foreach (var m in Scripts()) if (!m.dead && m.live && m.started) Call(m, "Update");
			foreach (var i in invokes.Where(i => i.at <= now + 1e-6).OrderBy(i => i.at).ToList()) {
				if (!invokes.Contains(i)) continue;
				if (i.mb.dead) { invokes.Remove(i); continue; }
				invokes.Remove(i);
				Run(i.mb, i.name);
			}
			foreach (var c in routines.ToArray()) if (!c.done && c.frame < frame && Ready(c)) Step(c);
			routines.RemoveAll(c => c.done);
			foreach (var m in Scripts()) if (!m.dead && m.live && m.started) Call(m, "LateUpdate");
			GUILayout.drawn.Clear();
			foreach (var m in Scripts()) if (!m.dead && m.live && m.started) Call(m, "OnGUI");
			GUILayout.clicked = null;
			for (int n = 0; n < 10 && doomed.Any(d => d.at <= now + 1e-6); n++)
				foreach (var d in doomed.Where(d => d.at <= now + 1e-6).ToList()) { doomed.Remove(d); DestroyNow(d.obj); }
			if (pendingLoad is var (index, op)) { pendingLoad = null; Load(index, op); }
		}

		// Destroy
		internal static void Destroy(Object o, float t) { if (o) doomed.Add((o, now + t)); }
		internal static void DestroyNow(Object o) {
			if (!o) return;
			if (o is GameObject go) {
				Kill(go);
			} else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (o is Component c) {
				if (c is MonoBehaviour m) { if (m.live) { m.live = false; Call(m, "OnDisable"); } if (m.awoken) Call(m, "OnDestroy"); Forget(m); }
				c.go.comps.Remove(c); c.dead = true;
			} else o.dead = true;
		}
		static void Kill(GameObject go) {
			foreach (var c in go.comps.ToArray()) if (c is MonoBehaviour m && m.live) { m.live = false; Call(m, "OnDisable"); }
			foreach (var c in go.comps.ToArray()) if (c is MonoBehaviour m && m.awoken) Call(m, "OnDestroy");
			foreach (var k in go.transform.kids.ToArray()) Kill(k.gameObject);
			foreach (var c in go.comps) { c.dead = true; if (c is MonoBehaviour m) Forget(m); }
			go.dead = true;
			go.transform.up?.kids.Remove(go.transform);
			objects.Remove(go);
		}
		static void Forget(MonoBehaviour m) { StopRoutines(m); invokes.RemoveAll(i => i.mb == m); }

		// Find
		internal static List<Object> FindAll(Type type, bool first) {
			var list = new List<Object>();
			foreach (var g in objects) {
				if (g.dead || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) list.Add(g);
				foreach (var c in g.comps) if (type.IsInstanceOfType(c)) list.Add(c);
				if (first && list.Count > 0) break;
			}
			return list;
		}

		// Scenes
		internal static AsyncOperation LoadLevel(int index) {
			if (index < 0 || index >= scenes.Count) { Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings."); return null; }
			var op = new AsyncOperation();
			pendingLoad = (index, op);
			return op;
		}
		internal static AsyncOperation LoadLevel(string name) {
			int i = scenes.FindIndex(s => s.name == name);
			if (i < 0) { Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings."); return null; }
			return LoadLevel(i);
		}
		static void Load(int index, AsyncOperation op) {
			foreach (var g in Live().ToArray()) if (!g.dead && g.transform.parent == null && !g.keep) DestroyNow(g);
			levelName = scenes[index].name; levelStart = now;
			Build(scenes[index].build);
			op.isDone = true;
		}
		internal static void Build(Action build) {
			building++;
			try { build(); } catch (Exception ex) { Debug.LogException(ex); } finally { building--; }
			var list = deferred.ToArray(); deferred.Clear();
			foreach (var o in list) if (o is GameObject g) Refresh(g); else Refresh((MonoBehaviour)o);
		}

		// Instantiate
		internal static Object Instantiate(Object original) {
			if (!original) throw new ArgumentException("The thing you want to instantiate is null.");
			var srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null) return original.CloneShallow();
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component, Component)>();
			GameObject Copy(GameObject s, Transform parent) {
				var d = new GameObject(s.name) { self = s.self, tag = s.tag };
				map[s] = d; map[s.transform] = d.transform;
				d.transform.SetParentRaw(parent);
				d.transform.CopyLocal(s.transform);
				foreach (var c in s.comps.Skip(1)) { var n = Attach(d, c.GetType()); map[c] = n; pairs.Add((c, n)); }
				foreach (var k in s.transform.kids.ToArray()) Copy(k.gameObject, d.transform);
				return d;
			}
			var root = Copy(srcGo, null);
			root.name = srcGo.name + "(Clone)";
			root.transform.position = srcGo.transform.position; root.transform.rotation = srcGo.transform.rotation;
			foreach (var (s, d) in pairs) Serializer.CopyComponent(s, d, map);
			Refresh(root);
			return map[original];
		}

		internal static void Reset() {
			foreach (var g in objects) { g.dead = true; foreach (var c in g.comps) c.dead = true; }
			objects.Clear(); invokes.Clear(); routines.Clear(); doomed.Clear(); scenes.Clear();
			pendingLoad = null; deferred.Clear(); building = 0; now = levelStart = 0; frame = 0; levelName = "";
		}
	}

	// Copies the fields Unity serializes, pointing references inside the copied tree at their copies.
	internal static class Serializer {
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		internal static void CopyComponent(Component s, Component d, Dictionary<Object, Object> map) {
			if (s is Behaviour b) ((Behaviour)d).on = b.on;
			bool builtIn = !(s is MonoBehaviour);
			for (var t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(Fields)) {
					if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
					if (builtIn) { var v = f.GetValue(s); f.SetValue(d, v is Object o && map.TryGetValue(o, out var r) ? r : v); }
					else if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && TryCopy(f.GetValue(s), f.FieldType, map, 0, out var v)) f.SetValue(d, v);
				}
		}
		static bool TryCopy(object v, Type t, Dictionary<Object, Object> map, int depth, out object r) {
			r = v;
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
			if (typeof(Object).IsAssignableFrom(t)) { if (v is Object o && map.TryGetValue(o, out var m)) r = m; return true; }
			if (t == typeof(AnimationCurve)) { r = new AnimationCurve(((AnimationCurve)v)?.keys ?? new Keyframe[0]); return true; }
			if (t.IsValueType && t.Namespace == "UnityEngine") return true;
			if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				if (t.IsArray && t.GetArrayRank() != 1 || et.IsArray || et.IsGenericType || !TryCopy(null, et, map, depth + 1, out _)) return false;
				var src = (IList)v ?? Array.CreateInstance(et, 0);
				var arr = Array.CreateInstance(et, src.Count);
				for (int i = 0; i < src.Count; i++) { TryCopy(src[i], et, map, depth + 1, out var e); arr.SetValue(e, i); }
				r = t.IsArray ? arr : Activator.CreateInstance(t, arr);
				return true;
			}
			if (!t.IsDefined(typeof(SerializableAttribute), false) || t.IsAbstract || t.IsInterface || t.IsGenericType || typeof(Delegate).IsAssignableFrom(t) || (t.Namespace ?? "").StartsWith("System") || depth > 7) return false;
			if (v == null && depth > 0) return true;
			r = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			for (var b = t; b != null && b != typeof(object); b = b.BaseType)
				foreach (var f in b.GetFields(Fields))
					if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && TryCopy(v == null ? null : f.GetValue(v), f.FieldType, map, depth + 1, out var fv)) f.SetValue(r, fv);
			return true;
		}
	}
}
