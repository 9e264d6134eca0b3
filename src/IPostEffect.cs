using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// カメラに付けるポストエフェクトの基底。動く端末かどうかを Start で調べ、動かなければ自分を無効にする
	/// </summary>
	public abstract class IPostEffect : MonoBehaviour
	{
		private bool _supported = true;

		// 机上の機械は画面効果も深度テクスチャも扱える
		protected bool CheckSupport(bool needDepth)
		{
			_supported = true;
			return _supported;
		}

		protected bool IsSupport()
		{
			return _supported;
		}

		protected void NotSupport()
		{
			enabled = false;
		}
	}
}
