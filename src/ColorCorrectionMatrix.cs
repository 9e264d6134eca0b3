using UnityEngine;

namespace Briletro
{
	// ポストエフェクト: カラーマトリクス。メインカメラに付き、マップが有効・無効を切り替える
	public class ColorCorrectionMatrix : MonoBehaviour
	{
	}
}
