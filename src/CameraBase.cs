/*
 * Provides the base class for the game's camera modes and holds a CameraPosture with position,
 * look target, roll, field of view and clip planes. Subclasses override Type, OnActive, OnDeactive
 * and Calculate, which do nothing here.
 */
using UnityEngine;

namespace Briletro
{
	public class CameraBase
	{	
		public enum CameraType
		{
			Unknown = 0,
			NoProcess,
			Field,
			Battle,
			Script,
			Motion,
			Cutscene,
			Animation,
			Snap,
			Mining,
		}
		
		public struct CameraPosture
		{
			public Vector3 Position;
			public Vector3 LookAt;
			public float Roll;
			public float Fov;
			public float NearClipPlane;
			public float FarClipPlane;
		}
		public CameraPosture Posture;
		protected CameraPosture inheritPosture;
	
		public CameraBase()
		{
			Posture = new CameraPosture();
			// Only Fov and NearClipPlane get defaults here, so FarClipPlane stays 0 until a
			// subclass sets it.
			Posture.Fov = 40.0f;
			Posture.NearClipPlane = 0.3f;
			inheritPosture = new CameraPosture();
		}
	
		public virtual CameraType Type
		{
			get { return CameraType.Unknown; }
		}
	
		public virtual void OnActive(bool isInherit, ref CameraPosture posture)
		{
		}
		public virtual void OnDeactive()
		{
		}
		public virtual void Calculate()
		{
		}
	}
}
