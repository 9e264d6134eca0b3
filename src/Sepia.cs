using UnityEngine;

namespace Briletro
{
	// ポストエフェクト: セピア。メインカメラに付き、マップが有効・無効を切り替える
	public class Sepia : MonoBehaviour
	{
	}
}
