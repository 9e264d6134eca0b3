using UnityEngine;

namespace Briletro
{
	// ポストエフェクト: 残像 (前のフレームを残す割合)。メインカメラに付き、マップが有効・無効を切り替える
	public class CameraMotionBlur : MonoBehaviour
	{
		private float _accumAmount;

		public void SetAccumAmount(float amount)
		{
			_accumAmount = Mathf.Clamp01(amount);
		}
	}
}
