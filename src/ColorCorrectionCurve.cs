using UnityEngine;

namespace Briletro
{
	// ポストエフェクト: カラーコレクションカーブ。メインカメラに付き、マップが有効・無効を切り替える
	public class ColorCorrectionCurve : MonoBehaviour
	{
	}
}
