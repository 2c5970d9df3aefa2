// Stand-in for UnityEngine (Unity 4): assets (materials, textures, text, fonts, sounds, curves).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine {
	public class Material : Object {
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; foreach (var kv in source.colors) colors[kv.Key] = kv.Value; }
		public Material() { }
		public Texture mainTexture { get; set; }
		public Color color { get => colors.TryGetValue("_Color", out var c) ? c : Color.white; set => SetColor("_Color", value); }
		public void SetColor(string propertyName, Color color) => colors[propertyName] = color;
		public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out var c) ? c : default(Color);
	}

	public class Texture : Object {
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture {
		internal Color[] pixels;
		public TextureFormat format { get; }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
			this.width = width; this.height = height; this.format = format;
			pixels = new Color[width * height];
		}
		public bool LoadImage(byte[] data) {
			StbImageSharp.ImageResult img;
			try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); } catch (Exception) { return false; }
			width = img.Width; height = img.Height; pixels = new Color[width * height];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++) {
					int i = ((height - 1 - y) * width + x) * 4;
					pixels[y * width + x] = new Color(img.Data[i] / 255f, img.Data[i + 1] / 255f, img.Data[i + 2] / 255f, img.Data[i + 3] / 255f);
				}
			return true;
		}
		public Color[] GetPixels() => (Color[])pixels.Clone();
		public void SetPixels(Color[] colors) { if (colors.Length != pixels.Length) throw new ArgumentException("Array size must be at least width*height"); colors.CopyTo(pixels, 0); }
		/// <summary>
		/// With no active render texture this stub writes black into the covered pixels, unlike
		/// Unity, which then reads from the screen.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) {
			var src = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) {
					int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
					if (dx < 0 || dy < 0 || dx >= width || dy >= height) continue;
					pixels[dy * width + dx] = src != null && sx >= 0 && sy >= 0 && sx < src.width && sy < src.height ? src.pixels[sy * src.width + sx] : Color.black;
				}
		}
		/// <summary>
		/// Apply does nothing in this stub, unlike Unity, which uploads the changed pixels to the
		/// graphics card.
		/// </summary>
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
	}

	public class RenderTexture : Texture {
		internal Color[] pixels;
		public static RenderTexture active { get; set; }
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		internal void Fill(Color c) => Array.Fill(pixels, c);
	}

	public class TextAsset : Object {
		public TextAsset(string text) { this.text = text; bytes = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] data) { bytes = data; text = Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); }
		public string text { get; }
		public byte[] bytes { get; }
		public override string ToString() => text;
	}

	public class Font : Object {
		public Material material { get; set; }
	}

	public class AudioClip : Object {
		public float length { get; internal set; }
	}

	public class AnimationCurve {
		readonly List<Keyframe> list = new List<Keyframe>();
		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { foreach (var k in keys) AddKey(k); }
		internal Keyframe[] keys => list.ToArray();
		public int AddKey(Keyframe key) {
			int i = list.FindIndex(k => k.time >= key.time);
			if (i >= 0 && list[i].time == key.time) return -1;
			if (i < 0) i = list.Count;
			list.Insert(i, key);
			return i;
		}
		public float Evaluate(float time) {
			if (list.Count == 0) return 0;
			if (time <= list[0].time) return list[0].value;
			var last = list[list.Count - 1];
			if (time >= last.time) return last.value;
			int i = 1; while (list[i].time < time) i++;
			Keyframe a = list[i - 1], b = list[i];
			float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
			return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * dt * a.outTangent + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * dt * b.inTangent;
		}
	}
}
