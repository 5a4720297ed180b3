/*
 * Renders the scene each frame through a black-background and a white-background orthographic
 * camera, derives per-pixel transparency from the difference, and writes framesToCapture PNG files
 * into folder. Start builds the cameras and fixes the capture frame rate, Update starts a Capture
 * coroutine every frame until done is set, and LateUpdate frees the textures afterwards. With
 * render textures each camera draws off-screen at full screen size; otherwise the two share the
 * screen as left and right halves and the output is half as wide.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationToPNG : MonoBehaviour
{

	private Camera whiteCam;
	private Camera blackCam;
	private bool useRenderTexture = false;

	public string animationName = string.Empty;
	public string folder = "PNG_Animations";
	public int frameRate = 25;
	public int framesToCapture = 25;
	public float pixelsToWorldUnit = 74.48276f;

	private string realFolder = string.Empty;
	private int videoframe;
	private float originaltimescaleTime;
	private bool done;
	private bool readyToCapture;
	private float cameraSize;
	private Texture2D texb;
	private Texture2D texw;
	private Texture2D outputtex;
	RenderTexture blackCamRenderTexture;
	RenderTexture whiteCamRenderTexture;

	public void Start()
	{
		// Render textures are used only when this reports a Pro license; the split-screen path
		// covers the rest.
		useRenderTexture = Application.HasProLicense();

		// Makes game time advance by exactly 1/frameRate per rendered frame, so with 25 each PNG
		// holds 0.04 s of animation whatever the real render time.
		Time.captureFramerate = frameRate;

		realFolder = folder;
		Directory.CreateDirectory(realFolder);

		originaltimescaleTime = Time.timeScale;

		// When width is an exact multiple of height this reduces to Screen.height / (2 *
		// pixelsToWorldUnit), e.g. 2048x1024 gives about 6.87, so one world unit spans
		// pixelsToWorldUnit screen pixels.
		cameraSize = Screen.width / ((Screen.width / Screen.height) * 2 * pixelsToWorldUnit);

		GameObject blackCamObject = new GameObject("Black Camera");
		blackCamObject.transform.localPosition = new Vector3(0, 0, -1);
		blackCam = blackCamObject.AddComponent<Camera>();
		blackCam.backgroundColor = Color.black;
		blackCam.orthographic = true;
		blackCam.orthographicSize = cameraSize;
		blackCam.tag = "MainCamera";

		GameObject whiteCamObject = new GameObject("White Camera");
		whiteCamObject.transform.localPosition = new Vector3(0, 0, -1);
		whiteCam = whiteCamObject.AddComponent<Camera>();
		whiteCam.backgroundColor = Color.white;
		whiteCam.orthographic = true;
		whiteCam.orthographicSize = cameraSize;

		if (!useRenderTexture)
		{
			// Black camera on the left half, white on the right, so one full-screen grab holds
			// both views.
			blackCam.rect = new Rect(0.0f, 0.0f, 0.5f, 1.0f);
			whiteCam.rect = new Rect(0.5f, 0.0f, 0.5f, 1.0f);
		}

		readyToCapture = true;
	}

	private void Update()
	{
		if (!done && readyToCapture)
		{
			StartCoroutine(Capture());
		}
	}

	private void LateUpdate()
	{
		if (done)
		{
			DestroyImmediate(texb);
			DestroyImmediate(texw);
			DestroyImmediate(outputtex);
			if (useRenderTexture)
			{
				whiteCam.targetTexture = null;
				RenderTexture.active = null;
				DestroyImmediate(whiteCamRenderTexture);

				blackCam.targetTexture = null;
				RenderTexture.active = null;
				DestroyImmediate(blackCamRenderTexture);
			}
		}
	}

	private IEnumerator Capture()
	{
		if (videoframe < framesToCapture)
		{
			// Named by Time.frameCount padded to four digits, not by the capture counter.
			string filename = string.Format("{0}/" + animationName + "{1:D04}.png", realFolder, Time.frameCount);

			Time.timeScale = 0;
			yield return new WaitForEndOfFrame();
			// Frees the previous frame's textures; LateUpdate frees the last frame's once done.
			DestroyImmediate(texb);
			DestroyImmediate(texw);
			DestroyImmediate(outputtex);
			if (useRenderTexture)
			{
				DestroyImmediate(blackCamRenderTexture);
				DestroyImmediate(whiteCamRenderTexture);
				blackCamRenderTexture = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);
				whiteCamRenderTexture = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);
				blackCam.targetTexture = blackCamRenderTexture;
				blackCam.Render();
				RenderTexture.active = blackCamRenderTexture;
				texb = GetTex2D(true);
				whiteCam.targetTexture = whiteCamRenderTexture;
				whiteCam.Render();
				RenderTexture.active = whiteCamRenderTexture;
				texw = GetTex2D(true);
			}
			else
			{
				texb = GetTex2D(true);
				texw = GetTex2D(false);
			}

			if (texw && texb)
			{
				int outputTextureWidth = Screen.width;
				int outputTextureHeight = Screen.height;

				if (!useRenderTexture)
					outputTextureWidth = outputTextureWidth / 2;

				outputtex = new Texture2D(outputTextureWidth, outputTextureHeight, TextureFormat.ARGB32, false);
				for (int y = 0; y < outputtex.height; y++)
				{
					for (int x = 0; x < outputtex.width; x++)
					{
						float alpha;
						if (useRenderTexture)
						{
							alpha = texw.GetPixel(x, y).r - texb.GetPixel(x, y).r;
						}
						else
						{
							// In the split-screen grab, the same row shifted right by the output
							// width lies in the white camera's half.
							alpha = texb.GetPixel(x + outputTextureWidth, y).r - texb.GetPixel(x, y).r;
						}

						// A pixel shows its background only as far as it is transparent, so white
						// minus black equals 1 - alpha; e.g. a half-transparent white pixel reads
						// 0.5 on black and 1 on white, giving difference 0.5 and alpha 0.5.
						alpha = 1.0f - alpha;

						Color color;
						if (alpha == 0)
						{
							color = Color.clear;
						}
						else
						{
							// Divides out the black background's darkening: in the example above
							// 0.5 / 0.5 restores full white; alpha 0 takes Color.clear so nothing
							// is divided by zero.
							color = texb.GetPixel(x, y) / alpha;
						}
						color.a = alpha;

						outputtex.SetPixel(x, y, color);
					}
				}

				var pngShot = outputtex.EncodeToPNG();
				File.WriteAllBytes(filename, pngShot);
				// The saved time scale comes back and the counter advances only after the file is
				// written.
				Time.timeScale = originaltimescaleTime;
				videoframe++;
			}
		}
		else
		{
			Debug.Log("Complete! " + videoframe + " videoframes rendered (0 indexed)");
			done = true;
		}
	}

	private Texture2D GetTex2D(bool renderAll)
	{
		int texWidth = Screen.width;
		int texHeight = Screen.height;

		if (!renderAll)
			texWidth = texWidth / 2;

		Texture2D tex = new Texture2D(texWidth, texHeight, TextureFormat.ARGB32, false);
		tex.ReadPixels(new Rect(0, 0, texWidth, texHeight), 0, 0);
		tex.Apply();
		return tex;
	}
}
