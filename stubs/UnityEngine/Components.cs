// Stand-in for the game engine's built-in components and assets (camera, textures, materials,
// renderers, particles, audio, 2D physics data, colliders): data the scripts read and write; the
// cameras clear their viewport, and physics is left to the host.
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Color backgroundColor = Color.black;
		public bool orthographic;
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture;
		public int cullingMask = -1;

		// Fills its viewport rect of the target texture, or else of the screen buffer, with its
		// background colour.
		public void Render()
		{
			int w = targetTexture != null ? targetTexture.width : Screen.width;
			int h = targetTexture != null ? targetTexture.height : Screen.height;
			Color[] pixels = targetTexture != null ? targetTexture.pixels : Engine.screen;
			for (int y = (int)(rect.y * h); y < (int)((rect.y + rect.height) * h); y++)
				for (int x = (int)(rect.x * w); x < (int)((rect.x + rect.width) * w); x++)
					pixels[y * w + x] = backgroundColor;
		}

		// Whether the object's position is in this orthographic camera's view, on a layer it draws.
		internal bool Sees(GameObject go)
		{
			Vector3 d = go.transform.position - transform.position;
			float aspect = rect.width * Screen.width / (rect.height * Screen.height);
			return (cullingMask & 1 << go.layer) != 0 && Mathf.Abs(d.y) <= orthographicSize && Mathf.Abs(d.x) <= orthographicSize * aspect;
		}
	}

	public enum TextureFormat { ARGB32 = 5 }

	public enum RenderTextureFormat { ARGB32 = 0 }

	public class Texture : Object
	{
		internal Color[] pixels;
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		// Copies from the active render texture, or else from the screen buffer.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			Color[] from = RenderTexture.active != null ? RenderTexture.active.pixels : Engine.screen;
			int fromWidth = RenderTexture.active != null ? RenderTexture.active.width : Screen.width;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixel(destX + x, destY + y, from[((int)source.y + y) * fromWidth + (int)source.x + x]);
		}

		public void Apply()
		{
		}

		public Color GetPixel(int x, int y)
		{
			return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height)
				pixels[y * width + x] = color;
		}

		public byte[] EncodeToPNG()
		{
			byte[] data = new byte[width * height * 4];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					// Rows are stored from the bottom; PNG starts at the top.
					Color c = pixels[(height - 1 - y) * width + x];
					int i = (y * width + x) * 4;
					data[i] = Byte(c.r);
					data[i + 1] = Byte(c.g);
					data[i + 2] = Byte(c.b);
					data[i + 3] = Byte(c.a);
				}
			}
			using (MemoryStream stream = new MemoryStream())
			{
				new ImageWriter().WritePng(data, width, height, ColorComponents.RedGreenBlueAlpha, stream);
				return stream.ToArray();
			}
		}

		static byte Byte(float f)
		{
			return (byte)(Mathf.Clamp(f, 0, 1) * 255 + 0.5f);
		}
	}

	public class Material
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Texture mainTexture;

		public Color GetColor(string name)
		{
			Color c;
			return colors.TryGetValue(name, out c) ? c : Color.white;
		}

		public void SetColor(string name, Color color)
		{
			colors[name] = color;
		}
	}

	public class Renderer : Component
	{
		Material instance;
		internal bool visible;

		public Material material
		{
			get { return instance ?? (instance = new Material()); }
			set { instance = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class ParticleRenderer : Renderer
	{
	}

	public class ParticleEmitter : Component
	{
		public float minSize, maxSize;
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Texture texture;
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		public float volume = 1;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	// Keeps a velocity that the frame loop applies; forces act over one fixed step on a unit mass.
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;

		public void AddForce(Vector2 force)
		{
			velocity = velocity + force * Time.fixedDeltaTime;
		}
	}

	public class Collider2D : Behaviour
	{
	}

	public class Collision2D
	{
	}

	public class Collider : Behaviour
	{
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}
}
