using UnityEngine;

/// <summary>
/// Attaching this script to a camera allows you to set it to use a viewport that's
/// different than the full screen. Very handy for 2.5D type games -- for instance,
/// if you wanted to render a first person's perspective of the weapon, but want the
/// gun itself that's being shown to be rendered via a second camera.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// Source camera, presumably the one rendering the world.
	/// </summary>

	public Camera sourceCamera;

	/// <summary>
	/// Optional top-left anchor, used to specify the viewport for the camera.
	/// </summary>

	public Transform topLeft;

	/// <summary>
	/// Optional bottom-right anchor, used to specify the viewport for the camera.
	/// </summary>

	public Transform bottomRight;

	/// <summary>
	/// Orthographic size of the camera when its viewport covers the full screen height.
	/// </summary>

	public float fullSize = 1f;

	Camera mCam;

	// Use this for initialization
	void Start ()
	{
		mCam = camera;
		// The anchors are projected through this camera, so it falls back to the main camera when
		// none is assigned.
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	// Called once per frame, after all Update calls
	void LateUpdate ()
	{
		// Without both anchors, the rect and size keep their last values.
		if (topLeft != null && bottomRight != null)
		{
			Vector3 pt0 = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 pt1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen pixels become 0 to 1 viewport fractions from the bottom-left. On 800x600,
			// anchors at (100,500) and (300,200) give x 0.125, y 0.333, width 0.25 and height 0.5.
			Rect rect = new Rect(pt0.x / Screen.width, pt1.y / Screen.height,
				(pt1.x - pt0.x) / Screen.width, (pt0.y - pt1.y) / Screen.height);

			// Scaling by the height fraction keeps the world units per pixel of a full-height
			// camera. A height of 0.5 with fullSize 1 gives 0.5.
			float size = fullSize * rect.height;

			// Assigning only on change avoids resetting the camera every frame.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
