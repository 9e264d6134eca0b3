using UnityEngine;

namespace Briletro
{
	// ポストエフェクト: 被写界深度 (焦点の範囲の大きさと絞り)。メインカメラに付き、マップが有効・無効を切り替える
	public class DepthOfField : MonoBehaviour
	{
		public float focalSize;
		public float aperture;
	}
}
