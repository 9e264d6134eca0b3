// Stand-in for the game engine: the transform's world-space math (world position, rotation, scale, directions).
namespace UnityEngine
{
	public partial class Transform
	{
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (!worldPositionStays) { SetParentCore(p); return; }
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			SetParentCore(p);
			rotation = rot;
			position = pos;
			var ps = p != null ? p.lossyScale : Vector3.one;
			localScale = new Vector3(ps.x != 0f ? scale.x / ps.x : 0f, ps.y != 0f ? scale.y / ps.y : 0f, ps.z != 0f ? scale.z / ps.z : 0f);
		}

		public Vector3 position
		{
			get { return _parent != null ? _parent.TransformPoint(localPosition) : localPosition; }
			set { localPosition = _parent != null ? _parent.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return _parent != null ? _parent.rotation * _localRotation : _localRotation; }
			set { _localRotation = _parent != null ? Quaternion.Inverse(_parent.rotation) * value : value; }
		}
		/// <summary>
		/// Multiplies the parent's lossy scale by the local scale axis by axis and ignores
		/// rotation. Under a rotated parent with unequal axis scales, this can differ from Unity,
		/// which takes the lossy scale from the world matrix.
		/// </summary>
		public Vector3 lossyScale { get { return _parent != null ? Vector3.Scale(_parent.lossyScale, _localScale) : _localScale; } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { _localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			var local = localPosition + _localRotation * Vector3.Scale(_localScale, p);
			return _parent != null ? _parent.TransformPoint(local) : local;
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var local = Quaternion.Inverse(_localRotation) * ((_parent != null ? _parent.InverseTransformPoint(p) : p) - localPosition);
			return new Vector3(_localScale.x != 0f ? local.x / _localScale.x : 0f, _localScale.y != 0f ? local.y / _localScale.y : 0f, _localScale.z != 0f ? local.z / _localScale.z : 0f);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Matrix4x4 localToWorldMatrix
		{
			get { var m = Matrix4x4.TRS(localPosition, _localRotation, _localScale); return _parent != null ? _parent.localToWorldMatrix * m : m; }
		}

		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up); }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void Rotate(float xAngle, float yAngle, float zAngle) { _localRotation = _localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }
		public void Rotate(Vector3 axis, float angle) { _localRotation = _localRotation * Quaternion.AngleAxis(angle, axis); }
	}

	public partial class RectTransform
	{
		public Rect rect { get { LocalRect(out float x, out float y, out float w, out float h); return new Rect(x, y, w, h); } }
	}
}
