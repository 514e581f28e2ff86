// Stand-in for the UnityEngine engine: Camera (real projection math, nothing is rendered) and Collider/BoxCollider (real ray-box tests).
using System;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2 }

	public sealed class Camera : Behaviour
	{
		float m_Aspect = -1f;
		public float fieldOfView { get; set; } = 60f;
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0.02f);
		public int cullingMask { get; set; } = -1;
		public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
		public RenderTexture targetTexture { get; set; }
		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		public float aspect
		{
			get { return m_Aspect > 0 ? m_Aspect : (float)pixelWidth / pixelHeight; }
			set { m_Aspect = value; }
		}
		/// <summary>
		/// Replacement shaders are dropped in this stub: the call keeps nothing and nothing is
		/// rendered with it, whereas Unity renders the camera's objects with the shader its tag
		/// selects.
		/// </summary>
		public void SetReplacementShader(Shader shader, string replacementTag) { }

		public static Camera main
		{
			get
			{
				foreach (GameObject g in GameObject.s_Scene)
					if (g.tag == "MainCamera" && g.activeInHierarchy)
					{
						Camera c = g.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		float TanHalf { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f); } }
		Vector3 LocalDir(Vector3 screen)
		{
			float t = TanHalf;
			return new Vector3((screen.x / pixelWidth * 2f - 1f) * t * aspect, (screen.y / pixelHeight * 2f - 1f) * t, 1f);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float t = TanHalf;
			float nx = l.x / (l.z * t * aspect), ny = l.y / (l.z * t);
			return new Vector3((nx + 1f) * 0.5f * pixelWidth, (ny + 1f) * 0.5f * pixelHeight, l.z);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 d = LocalDir(position);
			Quaternion r = transform.rotation;
			return new Ray(transform.position + r * (d * nearClipPlane), r * d);
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		/// <summary>
		/// In this stub, a collider whose class does not override this box is bounded and raycast
		/// as a unit cube at its object's origin, while each of Unity's colliders uses its own
		/// shape.
		/// </summary>
		internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.one); } }

		public Bounds bounds
		{
			get
			{
				Bounds lb = LocalBox;
				Matrix4x4 m = transform.localToWorldMatrix;
				Vector3 c = lb.center, e = lb.extents;
				Bounds b = new Bounds(m.MultiplyPoint3x4(c), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(m.MultiplyPoint3x4(c + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
				return b;
			}
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = default(RaycastHit);
			if (!enabled || !gameObject.activeInHierarchy) return false;
			Matrix4x4 w2l = transform.worldToLocalMatrix;
			Vector3 o = w2l.MultiplyPoint3x4(ray.origin), d = w2l.MultiplyVector(ray.direction);
			Bounds lb = LocalBox;
			Vector3 lo = lb.min, hi = lb.max;
			double tmin = 0, tmax = distance;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-12)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				double t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				if (t1 > t2) { double t = t1; t1 = t2; t2 = t; }
				tmin = Math.Max(tmin, t1);
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			hitInfo.distance = (float)tmin;
			hitInfo.point = ray.GetPoint((float)tmin);
			hitInfo.collider = this;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;
		internal override Bounds LocalBox { get { return new Bounds(center, size); } }
	}
}
