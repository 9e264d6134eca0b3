using UnityEngine;

namespace Briletro
{
	// ポストエフェクト: モノクロ。メインカメラに付き、マップが有効・無効を切り替える
	public class Monochrome : MonoBehaviour
	{
	}
}
