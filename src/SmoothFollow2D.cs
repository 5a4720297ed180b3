using UnityEngine;

/// <summary>
/// On the game camera: follows the player smoothly and eases the zoom in and out.
/// </summary>
public class SmoothFollow2D : MonoBehaviour {

	public static SmoothFollow2D instance;

	public float smoothing = 5f;
	/// <summary>
	/// Left at zero, the offset the camera has from the player when it first sees it is kept.
	/// </summary>
	public Vector3 offset = Vector3.zero;
	public float zoomedSize = 3.5f;
	public float zoomSmoothing = 3f;

	private Camera cam;
	private float normalSize;
	private float targetSize;
	private bool hasOffset = false;

	void Awake () {
		instance = this;
		cam = GetComponent<Camera> ();
		if (cam != null) {
			normalSize = targetSize = cam.orthographicSize;
		}
	}

	void OnDestroy () {
		if (instance == this) {
			instance = null;
		}
	}

	void LateUpdate () {
		PlayerController player = PlayerController.instance;
		if (player != null) {
			if (!hasOffset) {
				if (offset == Vector3.zero) {
					offset = transform.position - player.transform.position;
				}
				hasOffset = true;
			}
			transform.position = Vector3.Lerp (transform.position, player.transform.position + offset, smoothing * Time.deltaTime);
		}

		if (cam != null) {
			cam.orthographicSize = Mathf.Lerp (cam.orthographicSize, targetSize, zoomSmoothing * Time.deltaTime);
		}
	}

	public void ZoomIn(){
		targetSize = zoomedSize;
	}

	public void ZoomOut(){
		targetSize = normalSize;
	}
}
