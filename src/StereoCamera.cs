/*
 * Renders stereoscopic 3D by sending the main camera to a left-eye texture and the sub camera to a
 * right-eye texture, which one of three effect components on the stereo camera then combines. Init
 * must run first: it attaches the Anaglyph, Interlaced and Checkerboard components disabled, and
 * the other methods dereference them. SetStereo3DType enables one component and frees all eye
 * textures. Each Update then rebuilds the active mode's textures at screen size when needed.
 * Destroy frees the textures, removes the components and drops the camera references.
 */
namespace Briletro
{

using UnityEngine;


public class StereoCamera
{
        private Camera _mainCamera;
		private Camera _subCamera;
		private Camera _stereoCamera;


		private Stereo3DType _stereo3dType = Stereo3DType.None;
		private Anaglyph _anaglyph = null;
		private Interlaced _interlaced = null;
		private Checkerboard _checkerboard = null;
		
		public StereoCamera()
		{
		}
		
		public void Init(Camera mainCamera, Camera subCamera, Camera stereoCamera)
		{
			_mainCamera = mainCamera;
			_subCamera = subCamera;
			_stereoCamera = stereoCamera;


			_anaglyph = _stereoCamera.gameObject.AddComponent<Anaglyph>();
			_anaglyph.enabled = false;

			_interlaced = _stereoCamera.gameObject.AddComponent<Interlaced>();
			_interlaced.enabled = false;

			_checkerboard = _stereoCamera.gameObject.AddComponent<Checkerboard>();
			_checkerboard.enabled = false;
		}
		
		public void Destroy()
		{
			// Each component's textures are freed before the component itself is destroyed,
			// because the texture references are stored on the component.
			DestroyCheckerboardRenderTarget();
			if(_checkerboard != null) {
				Object.Destroy(_checkerboard);
				_checkerboard = null;
			}

			DestroyInterlacedRenderTarget();
			if(_interlaced != null) {
				Object.Destroy(_interlaced);
				_interlaced = null;
			}

			DestroyAnaglyphRenderTarget();
			if(_anaglyph != null) {
				Object.Destroy(_anaglyph);
				_anaglyph = null;
			}

			_stereoCamera = null;
			_subCamera = null;
			_mainCamera = null;
		}
		
		public void Update()
		{
			
			// None matches no case, so no eye textures are created and the cameras keep rendering
			// without a target texture.
			switch(_stereo3dType)
			{
			case Stereo3DType.Anaglyph: UpdateAnaglyphRenderTarget(); break;
			case Stereo3DType.Interlaced: UpdateInterlacedRenderTarget(); break;
			case Stereo3DType.Checkerboard: UpdateCheckerboardRenderTarget(); break;
			}

		}
		
		/// <summary>
		/// Turns on only the effect of the chosen mode and drops every eye texture, so the next
		/// Update builds the chosen mode's pair. Turning stereo on spreads the eyes by eyesOffset.
		/// </summary>
		public void SetStereo3DType(Stereo3DType type, float eyesOffset, ref Vector3 leftEyeOffset, ref Vector3 rightEyeOffset)
		{
			_stereo3dType = type;
			_anaglyph.enabled = (type == Stereo3DType.Anaglyph);
			_interlaced.enabled = (type == Stereo3DType.Interlaced);
			_checkerboard.enabled = (type == Stereo3DType.Checkerboard);
			// Freeing all three modes also clears both cameras' target textures, so they render to
			// the screen until the next Update assigns new ones.
			DestroyAnaglyphRenderTarget();
			DestroyInterlacedRenderTarget();
			DestroyCheckerboardRenderTarget();
			// With None the eye offsets are left unchanged; otherwise only x is written, so
			// eyesOffset 0.03 gives left -0.03 and right 0.03.
			if (type != Stereo3DType.None)
			{
				leftEyeOffset.x = -eyesOffset;
				rightEyeOffset.x = eyesOffset;
			}
		}

		public Stereo3DType GetStereo3DType()
		{
			return _stereo3dType;
		}
		
		public bool IsRenderingStereoscopic()
		{
			return _stereo3dType != Stereo3DType.None;
		}
		
		private void DestroyAnaglyphRenderTarget()
		{
			// Both cameras are unhooked first so that neither keeps rendering into a texture that
			// is about to be freed.
			if(_mainCamera != null) {
				_mainCamera.targetTexture = null;
			}
			if(_subCamera != null) {
				_subCamera.targetTexture = null;
			}
			// The textures are created with HideAndDontSave, so they are not unloaded with the
			// scene; DestroyImmediate releases them now.
			if(_anaglyph.leftEyeTexture != null) {
				Object.DestroyImmediate(_anaglyph.leftEyeTexture);
				_anaglyph.leftEyeTexture = null;
			}
			if(_anaglyph.rightEyeTexture != null) {
				Object.DestroyImmediate(_anaglyph.rightEyeTexture);
				_anaglyph.rightEyeTexture = null;
			}
		}
		
		private void UpdateAnaglyphRenderTarget()
		{
			if (_anaglyph.enabled == true)
			{
				// The textures are rebuilt when missing or when the screen size has changed. Only
				// the left one is checked, because both are always created together at the same
				// size.
				if (_anaglyph.leftEyeTexture == null || _anaglyph.leftEyeTexture.width != Screen.width || _anaglyph.leftEyeTexture.height != Screen.height) {
					DestroyAnaglyphRenderTarget();

					// The third argument asks for a 24-bit depth buffer.
					_anaglyph.leftEyeTexture = new RenderTexture(Screen.width, Screen.height, 24);
					_anaglyph.leftEyeTexture.hideFlags = HideFlags.HideAndDontSave;
					_anaglyph.rightEyeTexture = new RenderTexture(Screen.width, Screen.height, 24);
					_anaglyph.rightEyeTexture.hideFlags = HideFlags.HideAndDontSave;
					_mainCamera.targetTexture = _anaglyph.leftEyeTexture;
					_subCamera.targetTexture = _anaglyph.rightEyeTexture;
				}
            }
		}
		
		private void DestroyInterlacedRenderTarget()
		{
			if(_mainCamera != null) {
				_mainCamera.targetTexture = null;
			}
			if(_subCamera != null) {
				_subCamera.targetTexture = null;
			}

			if(_interlaced.leftEyeTexture != null) {
				Object.DestroyImmediate(_interlaced.leftEyeTexture);
				_interlaced.leftEyeTexture = null;
			}
			if(_interlaced.rightEyeTexture != null) {
				Object.DestroyImmediate(_interlaced.rightEyeTexture);
				_interlaced.rightEyeTexture = null;
			}
		}
		
		private void UpdateInterlacedRenderTarget()
		{
			if (_interlaced.enabled == true)
			{
				// Same rebuild rule as the anaglyph mode: the pair is recreated when missing or
				// when the screen is resized.
				if (_interlaced.leftEyeTexture == null || _interlaced.leftEyeTexture.width != Screen.width || _interlaced.leftEyeTexture.height != Screen.height) {
					DestroyInterlacedRenderTarget();

					_interlaced.leftEyeTexture = new RenderTexture(Screen.width, Screen.height, 24);
					_interlaced.leftEyeTexture.hideFlags = HideFlags.HideAndDontSave;
					_interlaced.rightEyeTexture = new RenderTexture(Screen.width, Screen.height, 24);
					_interlaced.rightEyeTexture.hideFlags = HideFlags.HideAndDontSave;
					_mainCamera.targetTexture = _interlaced.leftEyeTexture;
					_subCamera.targetTexture = _interlaced.rightEyeTexture;
				}
            }
		}
		
		private void DestroyCheckerboardRenderTarget()
		{
			if(_mainCamera != null) {
				_mainCamera.targetTexture = null;
			}
			if(_subCamera != null) {
				_subCamera.targetTexture = null;
			}
			if(_checkerboard.leftEyeTexture != null) {
				Object.DestroyImmediate(_checkerboard.leftEyeTexture);
				_checkerboard.leftEyeTexture = null;
			}
			if(_checkerboard.rightEyeTexture != null) {
				Object.DestroyImmediate(_checkerboard.rightEyeTexture);
				_checkerboard.rightEyeTexture = null;
			}
		}
		
		private void UpdateCheckerboardRenderTarget()
		{
			if (_checkerboard.enabled == true)
			{
				// Same rebuild rule; the new pair is bound to the main and sub cameras.
				if (_checkerboard.leftEyeTexture == null || _checkerboard.leftEyeTexture.width != Screen.width || _checkerboard.leftEyeTexture.height != Screen.height) {
					DestroyCheckerboardRenderTarget();

					_checkerboard.leftEyeTexture = new RenderTexture(Screen.width, Screen.height, 24);
					_checkerboard.leftEyeTexture.hideFlags = HideFlags.HideAndDontSave;
					_checkerboard.rightEyeTexture = new RenderTexture(Screen.width, Screen.height, 24);
					_checkerboard.rightEyeTexture.hideFlags = HideFlags.HideAndDontSave;
					_mainCamera.targetTexture = _checkerboard.leftEyeTexture;
					_subCamera.targetTexture = _checkerboard.rightEyeTexture;
				}
            }
		}

}
}
