// Stand-in for the game engine: the camera's conversions between world, viewport and screen points, from its transform, field of view or orthographic size, and the screen size.
namespace UnityEngine
{
	public sealed partial class Camera : Behaviour
	{
		// MainCamera の札が付いた、動いている最初のカメラ
		public static Camera main
		{
			get
			{
				foreach (var c in _cameras) {
					if (c != null && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.CompareTag("MainCamera")) return c;
				}
				return null;
			}
		}
		/// <summary>
		/// Internal and float here, whereas Unity's Camera exposes pixelWidth and pixelHeight
		/// publicly as int.
		/// </summary>
		internal float pixelWidth { get { return (targetTexture != null ? targetTexture.width : Screen.width) * rect.width; } }
		internal float pixelHeight { get { return (targetTexture != null ? targetTexture.height : Screen.height) * rect.height; } }

		// 奥行き z での画面半分の高さ (世界の単位)
		float HalfHeight(float z)
		{
			return orthographic ? orthographicSize : (float)System.Math.Tan(fieldOfView * 0.5f * System.Math.PI / 180.0) * z;
		}
		// カメラは自分の +Z を向く。拡大縮小は効かない
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(local.z);
			if (h == 0f) return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3(local.x / (h * aspect) * 0.5f + 0.5f, local.y / h * 0.5f + 0.5f, local.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			var local = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
			return transform.position + transform.rotation * local;
		}
		/// <summary>
		/// Private here, while Unity's Camera exposes ScreenToViewportPoint publicly.
		/// </summary>
		Vector3 ScreenToViewportPoint(Vector3 position)
		{
			float x0 = (targetTexture != null ? targetTexture.width : Screen.width) * rect.x;
			float y0 = (targetTexture != null ? targetTexture.height : Screen.height) * rect.y;
			return new Vector3((position.x - x0) / pixelWidth, (position.y - y0) / pixelHeight, position.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			float x0 = (targetTexture != null ? targetTexture.width : Screen.width) * rect.x;
			float y0 = (targetTexture != null ? targetTexture.height : Screen.height) * rect.y;
			return new Vector3(x0 + v.x * pixelWidth, y0 + v.y * pixelHeight, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}
		// 近い面上の点から、透視ならカメラ位置からの向き、平行投影なら前方へ
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 v = ScreenToViewportPoint(position);
			Vector3 origin = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			Vector3 dir = orthographic ? transform.rotation * new Vector3(0f, 0f, 1f) : origin - transform.position;
			return new Ray(origin, dir);
		}
	}
}
