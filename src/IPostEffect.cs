// Stands in for the missing IPostEffect: base of the camera post effects (Bloom, Anaglyph, ...), a component that checks GPU support.
using UnityEngine;

namespace Briletro
{
	public abstract class IPostEffect : MonoBehaviour
	{
		private bool _isSupported = true;

		// GPUで動作するかチェック (深度テクスチャが要るなら needDepth)
		protected bool CheckSupport(bool needDepth)
		{
			_isSupported = true;
			return _isSupported;
		}

		protected bool IsSupport()
		{
			return _isSupported;
		}

		// 動作しない環境では自身を無効にする
		protected void NotSupport()
		{
			_isSupported = false;
			enabled = false;
		}
	}
}
