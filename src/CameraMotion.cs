/*
 * Plays authored camera animation. OnActive builds a rig of child transforms driven by a legacy
 * Animation component, and Calculate reads them back into the posture each frame. Position,
 * look-at, roll, clip planes and field of view are stored as transform positions and scale, so
 * clips only animate transforms. The rig starts from the incoming posture, survives scene loads
 * and is destroyed on deactivation. Load and PlayAnim need OnActive to have run first.
 */
using UnityEngine;

namespace Briletro
{
	public class CameraMotion : CameraBase
	{
		private GameObject go;
		private Transform locTransform;
		private Transform aimTransform;
		private Transform rotateTransform;
		private Transform fovTransform;
		
		private Animation animation;

		public CameraMotion()
		{
			
		}

		public override CameraType Type { get { return CameraType.Motion; } }

		public override void OnActive(bool isInherit, ref CameraPosture posture)
		{
			this.go = new GameObject();
			Transform transform = go.transform;

			var locGo = new GameObject("Camera_lo");
			var aimGo = new GameObject("Aim_lo");
			var rotateGo = new GameObject("Rotate_lo");
			var fovGo = new GameObject("Camera_fov"); // x: near, y: far, z: fov
			this.locTransform = locGo.transform;
			this.aimTransform = aimGo.transform;
			this.rotateTransform = rotateGo.transform;
			this.fovTransform = fovGo.transform;

			this.locTransform.SetParent(transform, false);
			this.aimTransform.SetParent(transform, false);
			this.rotateTransform.SetParent(this.aimTransform, false); // アニメーションの回転軸制御のため、この順以外不可
			this.fovTransform.SetParent(transform, false);
			this.animation = go.AddComponent<Animation>();

			// つなぎを考慮して設定
			this.locTransform.localPosition = posture.Position;
			this.aimTransform.localPosition = posture.LookAt;
			// Roll is stored as the up vector rotated about z; Calculate turns it back into
			// degrees.
			this.rotateTransform.localPosition = Quaternion.Euler(0, 0, posture.Roll) * Vector3.up;
			this.fovTransform.localScale = new Vector3(posture.NearClipPlane, posture.FarClipPlane, posture.Fov);

UnityEngine.Object.DontDestroyOnLoad(go);
		}
		public override void OnDeactive()
		{
			if (go != null)
			{
UnityEngine.Object.Destroy(go);
				go = null;
			}
		}

    	public override void Calculate()
    	{
			Posture.Position = this.locTransform.localPosition;
			Posture.LookAt   = this.aimTransform.localPosition;

			var rotateVec = rotateTransform.localPosition;
			// Atan2 gives the angle from +x, and subtracting 90 measures it from up. For roll 30
			// the vector is (-0.5, 0.866), atan2 gives 120, and 120 - 90 = 30. Negative results
			// wrap into 0..360.
			float ang = (Mathf.Atan2( rotateVec.y, rotateVec.x ) * Mathf.Rad2Deg) - 90;
			if (ang < 0.0f)
			{
				ang += 360.0f;
			}
			Posture.Roll     = ang;

			var vec = fovTransform.localScale;
			Posture.NearClipPlane = vec.x;
			Posture.FarClipPlane  = vec.y;
			Posture.Fov           = vec.z;
		}

		/// <summary>
		/// Objects that are not clips are ignored; clips are registered under their own name, which
		/// PlayAnim takes.
		/// </summary>
		public void Load(Object res)
		{
			var clip = res as AnimationClip;
			if (clip != null)
			{
				animation.AddClip(clip, clip.name);
			}
		}

		public void PlayAnim(string name)
		{
			this.animation.Play(name);
		}
	}
}
