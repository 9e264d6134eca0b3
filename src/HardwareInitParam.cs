namespace Briletro
{
	/// <summary>
	/// Hardware.Initialize に渡す初期化パラメータ
	/// </summary>
	public class HardwareInitParam
	{
		/// <summary>
		/// コルーチン等を動かすエントリーポイント (GameMain)
		/// </summary>
		public UnityEngine.MonoBehaviour entryPoint;
	}
}
