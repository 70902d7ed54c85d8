// Stands in for the engine's cameras, renderers, particles, text, textures, canvas groups and sound; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float fieldOfView = 60f;
		public RenderTexture targetTexture;

		public static Camera main => Engine.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		// no renderer: nothing is drawn
		public void Render() { }

		float TanHalf => (float)Math.Tan(fieldOfView * Math.PI / 360);
		float Aspect => (float)Screen.width / Screen.height;

		// perspective projection from the camera's pose, field of view and the screen's aspect
		public Ray ScreenPointToRay(Vector3 position) {
			Vector3 local = new Vector3((position.x / Screen.width * 2 - 1) * TanHalf * Aspect, (position.y / Screen.height * 2 - 1) * TanHalf, 1);
			return new Ray(transform.position, transform.rotation * local);
		}

		public Vector3 WorldToViewportPoint(Vector3 position) {
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((p.x / (p.z * TanHalf * Aspect) + 1) / 2, (p.y / (p.z * TanHalf) + 1) / 2, p.z);
		}
	}

	public class Material : Object {
		public Color color = Color.white;
		public int renderQueue = 2000;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public void SetColor(string propertyName, Color value) => colors[propertyName] = value;
		public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out Color c) ? c : Color.clear;
		internal Material Copy() {
			Material m = (Material)Clone();
			m.colors = new Dictionary<string, Color>(colors);
			return m;
		}
	}

	public class Renderer : Component {
		Material own;
		public Material material { get => own ?? (own = new Material()); set => own = value; }
		internal override Component Copy() {
			Renderer r = (Renderer)base.Copy();
			r.own = own?.Copy();
			return r;
		}
	}

	public class ParticleSystem : Component {
		public struct Particle {
			public Vector3 position;
			public Color color;
			public float rotation;
			public Vector3 axisOfRotation;
		}

		Particle[] particles = new Particle[0];
		int count, max = 1000;
		bool emitted;
		public Color startColor = Color.white;
		public bool enableEmission = true;
		// where the emitter's shape puts new particles (the engine's shape module)
		public Vector3 emitPosition;

		public int maxParticles {
			get => max;
			set { max = value; count = Math.Min(count, value); }
		}
		public int particleCount => count;

		// the first play emits the whole system at once
		public void Play() {
			if (emitted) return;
			emitted = true;
			particles = Enumerable.Repeat(new Particle { position = emitPosition, color = startColor }, max).ToArray();
			count = max;
		}

		// particles don't move here, so there is nothing to hold still
		public void Pause() { }

		public int GetParticles(Particle[] buffer) {
			int n = Math.Min(count, buffer.Length);
			Array.Copy(particles, buffer, n);
			return n;
		}

		public void SetParticles(Particle[] buffer, int size) {
			count = Math.Min(size, max);
			if (particles.Length < count) Array.Resize(ref particles, count);
			Array.Copy(buffer, particles, count);
		}

		internal override Component Copy() {
			ParticleSystem ps = (ParticleSystem)base.Copy();
			ps.particles = (Particle[])particles.Clone();
			return ps;
		}
	}

	public class GUIText : Behaviour {
		public string text = "";
		public int fontSize;
		public Color color = Color.white;

		// the text's box: centred on its viewport position, half a font size wide a letter
		public bool HitTest(Vector3 screenPosition) {
			Vector3 p = transform.position;
			return Math.Abs(screenPosition.x - p.x * Screen.width) <= text.Length * fontSize / 4f
				&& Math.Abs(screenPosition.y - p.y * Screen.height) <= fontSize / 2f;
		}
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class CanvasGroup : Behaviour {
		float a = 1;
		public float alpha { get => a; set => a = Mathf.Clamp01(value); }
		public bool interactable = true, blocksRaycasts = true;
	}

	public class AudioSource : Behaviour {
		float v = 1;
		public float volume { get => v; set => v = Mathf.Clamp01(value); }
		public bool isPlaying { get; private set; }

		public void Play() {
			// isPlaying stays true until Stop here, unlike Unity, where it goes false when the
			// clip ends.
			isPlaying = true;
			Console.WriteLine("[sound] " + name);
		}
		public void Stop() => isPlaying = false;
	}

	public class Texture : Object {
		public int width, height;
	}

	public enum TextureFormat { RGB24 }

	public class RenderTexture : Texture {
		public static RenderTexture active;
		// stays blank: nothing is rendered
		internal byte[] pixels;
		public RenderTexture(int width, int height, int depth) {
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 3];
		}
	}

	public class Texture2D : Texture {
		byte[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGB24, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 3];
		}

		public void ReadPixels(Rect source, int destX, int destY) {
			RenderTexture rt = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
				Array.Copy(rt.pixels, (((int)source.y + y) * rt.width + (int)source.x) * 3, pixels, ((destY + y) * width + destX) * 3, (int)source.width * 3);
		}

		public byte[] EncodeToJPG() {
			MemoryStream stream = new MemoryStream();
			new ImageWriter().WriteJpg(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlue, stream, 75);
			return stream.ToArray();
		}

		public bool LoadImage(byte[] data) {
			ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlue);
			width = image.Width;
			height = image.Height;
			pixels = image.Data;
			// Never returns false here, unlike Unity, which returns false when the data cannot be
			// loaded.
			return true;
		}
	}
}
