// Stand-in for UnityEngine (Unity 4): built-in components; they keep the state scripts set and draw or play nothing.
using System;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float orthographicSize { get; set; } = 5;
		internal Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0);
		public RenderTexture targetTexture { get; set; }
		/// <summary>
		/// Render only fills the target texture with the background color, while Unity draws the
		/// scene into it.
		/// </summary>
		public void Render() { targetTexture?.Fill(backgroundColor); }
		float aspect => targetTexture != null ? (float)targetTexture.width / targetTexture.height : (float)Screen.width / Screen.height;
		/// <summary>
		/// Both viewport conversions always use orthographic projection, whereas Unity uses
		/// perspective projection for a camera that is not orthographic.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 position) {
			var l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(l.x / (2 * orthographicSize * aspect) + 0.5f, l.y / (2 * orthographicSize) + 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position) =>
			transform.position + transform.rotation * new Vector3((position.x - 0.5f) * 2 * orthographicSize * aspect, (position.y - 0.5f) * 2 * orthographicSize, position.z);
	}

	public class Renderer : Component {
		Material shared;
		[NonSerialized] bool own;
		public Material material {
			get { if (!own && shared != null) { shared = new Material(shared); own = true; } return shared; }
			set { shared = value; own = true; }
		}
		/// <summary>
		/// Bounds are estimated from the transform's scale and, for a TextMesh, from its text
		/// length, while Unity computes them from the rendered mesh.
		/// </summary>
		public Bounds bounds {
			get {
				var s = transform.lossyScale;
				var t = GetComponent<TextMesh>();
				if (t != null) {
					var lines = (t.text ?? "").Split('\n');
					int longest = 0; foreach (var l in lines) longest = Math.Max(longest, l.Length);
					float em = (t.fontSize > 0 ? t.fontSize : 16) * t.characterSize / 10f;
					s = Vector3.Scale(s, new Vector3(longest * em * 0.5f, lines.Length * em * t.lineSpacing * 1.15f, 0));
				}
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component {
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider {
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class AudioSource : Behaviour {
		[NonSerialized] bool playing;
		[NonSerialized] double started;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;
		public bool loop { get; set; }
		float elapsed => (float)(Engine.now - started) * Math.Abs(pitch);
		// A clip of unknown length plays until stopped.
		public bool isPlaying => playing && clip != null && (loop || clip.length <= 0 || elapsed < clip.length);
		public float time => !isPlaying ? 0 : loop && clip.length > 0 ? elapsed % clip.length : elapsed;
		public void Play() { playing = true; started = Engine.now; }
		public void Stop() { playing = false; }
	}

	public class ParticleSystem : Component {
		[NonSerialized] internal bool playing;
		public bool isPlaying => playing;
		public void Play(bool withChildren) => Each(withChildren, p => p.playing = true);
		public void Stop(bool withChildren) => Each(withChildren, p => p.playing = false);
		void Each(bool withChildren, Action<ParticleSystem> a) {
			if (withChildren) foreach (var p in gameObject.GetComponentsInChildren<ParticleSystem>(true)) a(p); else a(this);
		}
	}

	public class TextMesh : Component {
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public float characterSize { get; set; } = 1;
		public Font font { get; set; }
		public int fontSize { get; set; }
		public float lineSpacing { get; set; } = 1;
		public TextAlignment alignment { get; set; }
		public TextAnchor anchor { get; set; }
	}
}
