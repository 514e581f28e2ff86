/*
 * Runs an orbit camera rig: this transform is a pivot yawed 45 degrees, and the global camera is
 * parented under it, tilted 30 degrees and set 70 units back. Each Update turns one-finger drags
 * into pans and two-finger pinches into zoom, scales both by camera distance, gates them by the
 * cCityCameraSetting flags, and keeps the pivot within a zoom-dependent radius of ORINIG_POSITION.
 * BackupCameraParam and ResetCameraParam save and restore only the camera's world position.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class Script_CameraOrbit : MonoBehaviour
{
	[NonSerialized]
	public static float CAMERA_FOV = 20f;

	[NonSerialized]
	public static float PANMOVE_SPEED_X = 2.4f;

	[NonSerialized]
	public static float PANMOVE_SPEED_Y = 4f;

	[NonSerialized]
	public static float ZOOMING_MOUSE_SPEED = 3000f;

	[NonSerialized]
	public static float ZOOMING_TOUCH_SPEED = 8f;

	[NonSerialized]
	public static float CAMERA_ANGLE_BASE = 30f;

	[NonSerialized]
	public static float ORBIT_ANGLE_BASE = 45f;

	[NonSerialized]
	public static float DIST_CAMERA_2_ORBIT_BASE = 70f;

	[NonSerialized]
	public static float LIMIT_ZOOMING_MIN = DIST_CAMERA_2_ORBIT_BASE - 35f;

	[NonSerialized]
	public static float LIMIT_ZOOMING_MAX = DIST_CAMERA_2_ORBIT_BASE + 25f;

	[NonSerialized]
	public static Vector3 ORINIG_POSITION = new Vector3(-5f, 11f, -12f);

	[NonSerialized]
	public static Vector3 START_POSITION = new Vector3(0f, ORINIG_POSITION.y, -8f);

	[NonSerialized]
	public static float CAMERA_MOVE_RADIUS = 20f;

	public Camera g_CurCamera;

	public Vector3 m_v3MoveLastPt;

	public float m_fCurZoomValue;

	public float m_fLastFigureDistance;

	public float m_fOldRadius;

	public bool m_bMLBClick;

	public Vector3 m_bkPosition;

	public Script_CameraOrbit()
	{
		m_fCurZoomValue = DIST_CAMERA_2_ORBIT_BASE;
		m_bkPosition = Vector3.zero;
	}

	public virtual void BackupCameraParam()
	{
		if ((bool)(UnityEngine.Object)g_CurCamera)
		{
			m_bkPosition = g_CurCamera.transform.position;
		}
	}

	public virtual void ResetCameraParam()
	{
		// A zero backup counts as nothing saved, so a real backup at the world origin is never
		// restored.
		if ((bool)(UnityEngine.Object)g_CurCamera && m_bkPosition != Vector3.zero)
		{
			g_CurCamera.transform.position = m_bkPosition;
		}
	}

	public virtual void ResetCamera()
	{
		base.transform.eulerAngles = new Vector3(0f, 0f, 0f);
		base.transform.eulerAngles = new Vector3(0f, ORBIT_ANGLE_BASE, 0f);
		base.transform.position = START_POSITION;
		// This radius matches the base zoom: (70 - 35) / (95 - 35) * 20 is about 11.67, so the
		// first CameraControl call sees no radius change unless the zoom moves.
		m_fOldRadius = (DIST_CAMERA_2_ORBIT_BASE - LIMIT_ZOOMING_MIN) / (LIMIT_ZOOMING_MAX - LIMIT_ZOOMING_MIN) * CAMERA_MOVE_RADIUS;
		m_fCurZoomValue = DIST_CAMERA_2_ORBIT_BASE;
		if (null == g_CurCamera)
		{
			g_CurCamera = cCityCameraSetting.GetGlobalCamera();
		}
		if (!g_CurCamera)
		{
			return;
		}
		g_CurCamera.fov = CAMERA_FOV;
		g_CurCamera.transform.parent = base.transform;
		g_CurCamera.transform.localPosition = new Vector3(0f, 0f, 0f);
		Vector3 eulerAngles = new Vector3(CAMERA_ANGLE_BASE, 0f, 0f);
		Quaternion localRotation = g_CurCamera.transform.localRotation;
		localRotation.eulerAngles = eulerAngles;
		g_CurCamera.transform.localRotation = localRotation;
		g_CurCamera.transform.Translate(new Vector3(0f, 0f, 0f - DIST_CAMERA_2_ORBIT_BASE), Space.Self);
	}

	public virtual void Start()
	{
		ResetCamera();
	}

	public virtual void Update()
	{
		CameraControl();
	}

	public virtual void CameraControl()
	{
		bool enabledState = true;
		if (null == g_CurCamera)
		{
			g_CurCamera = cCityCameraSetting.GetGlobalCamera();
			if (null == g_CurCamera)
			{
				return;
			}
			ResetCamera();
		}
		if ((bool)(UnityEngine.Object)main.g_DesktopGame && ((cGUIDesktop)main.g_DesktopGame).IsModal())
		{
			return;
		}
		float deltaSec = Time.deltaTime / Time.timeScale;
		// The measured time is overwritten, so pan and zoom steps are fixed per frame rather than
		// per second.
		deltaSec = 0.0167f;
		Vector2 moveDelta = new Vector2(0f, 0f);
		float zoomDelta = 0f;
		int touchCount = Input.touchCount;
		if (touchCount == 1)
		{
			Touch touch = Input.GetTouch(0);
			Vector2 position = touch.position;
			// Touch y is flipped to a top-down axis before the ClipRect test, and touches outside
			// the rect are ignored.
			float screenY = (float)Screen.height - position.y;
			if (position.x < cGUIDesktop.ClipRect.x || !(position.x < cGUIDesktop.ClipRect.x + cGUIDesktop.ClipRect.width))
			{
				return;
			}
			if (screenY < cGUIDesktop.ClipRect.y || !(screenY < cGUIDesktop.ClipRect.y + cGUIDesktop.ClipRect.height))
			{
				return;
			}
			switch (touch.phase)
			{
			case TouchPhase.Began:
				m_v3MoveLastPt = position;
				break;
			case TouchPhase.Moved:
				// The delta is last minus current, so the rig moves opposite to the finger drag.
				moveDelta.x = m_v3MoveLastPt.x - position.x;
				moveDelta.y = m_v3MoveLastPt.y - position.y;
				m_v3MoveLastPt = position;
				break;
			case TouchPhase.Ended:
				m_bMLBClick = true;
				break;
			}
		}
		else if (touchCount == 2)
		{
			Touch touch0 = Input.GetTouch(0);
			Touch touch1 = Input.GetTouch(1);
			float fingerDistance = Vector2.Distance(touch0.position, touch1.position);
			// A new finger resets the pinch baseline, so the first frame adds no zoom jump.
			if (touch0.phase == TouchPhase.Began || touch1.phase == TouchPhase.Began)
			{
				m_fLastFigureDistance = fingerDistance;
			}
			else if (touch0.phase != TouchPhase.Ended && touch1.phase != TouchPhase.Ended)
			{
				zoomDelta = fingerDistance - m_fLastFigureDistance;
				zoomDelta *= ZOOMING_TOUCH_SPEED;
				m_fLastFigureDistance = fingerDistance;
			}
		}
		else
		{
			m_bMLBClick = false;
		}
		bool allEnabled = cCityCameraSetting.IsAllControlEnabled();
		bool moveEnabled = cCityCameraSetting.IsMoveEnabled();
		bool zoomEnabled = cCityCameraSetting.IsZoomEnabled();
		float cameraDistance = Vector3.Distance(base.transform.position, g_CurCamera.transform.position);
		float distanceRatio = cameraDistance / DIST_CAMERA_2_ORBIT_BASE;
		// Steps scale with distance over 70: at distance 70, a 10-pixel drag pans 10 * 0.0167 *
		// 2.4, about 0.4 units sideways.
		moveDelta.x = moveDelta.x * (deltaSec * PANMOVE_SPEED_X * distanceRatio);
		moveDelta.y = moveDelta.y * (deltaSec * PANMOVE_SPEED_Y * distanceRatio);
		zoomDelta *= deltaSec * distanceRatio;
		if (enabledState == allEnabled && enabledState == zoomEnabled)
		{
			// The clamp makes the zoom value land exactly on a limit; for example, value 90 with
			// delta +10 becomes delta +5 and reaches 95.
			if (!(m_fCurZoomValue + zoomDelta <= LIMIT_ZOOMING_MAX))
			{
				zoomDelta = LIMIT_ZOOMING_MAX - m_fCurZoomValue;
			}
			else if (!(m_fCurZoomValue + zoomDelta >= LIMIT_ZOOMING_MIN))
			{
				zoomDelta = LIMIT_ZOOMING_MIN - m_fCurZoomValue;
			}
			m_fCurZoomValue += zoomDelta;
			// A positive delta moves the camera forward toward the pivot while raising
			// m_fCurZoomValue, so the value rises as the camera gets closer instead of equalling
			// the distance.
			g_CurCamera.transform.Translate(0f, 0f, zoomDelta, Space.Self);
		}
		if (enabledState != allEnabled || enabledState != moveEnabled)
		{
			return;
		}
		// The Vector3 widens to a Vector4 with w of 0, so only the pivot's rotation and scale
		// apply, mapping the drag onto the ground plane in the rig's facing.
		Vector3 worldMove = (Vector3)(base.transform.localToWorldMatrix * new Vector3(moveDelta.x, 0f, moveDelta.y));
		Vector3 newPosition = base.transform.position + worldMove;
		// The radius is 0 at zoom 35, about 11.67 at 70 and 20 at 95.
		float moveRadius = CAMERA_MOVE_RADIUS * ((m_fCurZoomValue - LIMIT_ZOOMING_MIN) / (LIMIT_ZOOMING_MAX - LIMIT_ZOOMING_MIN));
		Vector3 offset = newPosition - ORINIG_POSITION;
		float magnitude = offset.magnitude;
		if (magnitude > moveRadius)
		{
			// Flattening y puts the clamped point at ORINIG_POSITION's height, on the radius
			// circle.
			offset.y = 0;
			offset.Normalize();
			newPosition = offset * moveRadius;
			newPosition += ORINIG_POSITION;
		}
		if (m_fOldRadius != moveRadius)
		{
			if (m_fOldRadius > 0f)
			{
				offset = newPosition - ORINIG_POSITION;
				// The offset is rescaled by new over old radius: with old 10 and new 5, the
				// distance from ORINIG_POSITION halves.
				Vector3 correction = -(offset * (m_fOldRadius - moveRadius) / m_fOldRadius);
				newPosition += correction;
			}
			m_fOldRadius = moveRadius;
		}
		base.transform.position = newPosition;
	}

	public virtual void Main()
	{
	}
}
