namespace Briletro
{
	// 作成日：2016/1/12

	/// <summary>
	/// UIに割り当てるColliderの優先度
	/// </summary>
	public static class UIColliderPriority
	{
		/// <summary> 大きめのアラート </summary>
		public const int Alert = -550;

		/// <summary> 大きめのアラートのフェード部分 </summary>
		public const int AlertFade = -500;

		/// <summary> ロード中表示 </summary>
		public const int LoadingIcon = -100;

		/// <summary> 予測変換 </summary>
		public const int PredictiveText = -100;

		/// <summary> ラップボタン用（高め）</summary>
		public const int WrapButtonHigh = -75;
		
		/// <summary> ラップボタン用（中々高）</summary>
		public const int WrapButtonBitHigh = -50;

		/// <summary> カットシーンのメッセージウィンドウ </summary>
		public const int CutsceneMessageWindow = -50;

		/// <summary> デフォルト値 </summary>
		public const int Default = 0;

		/// <summary> ラップボタン用（中）</summary>
		public const int WrapButtonMiddle = 0;

		/// <summary> ラップボタン用（低）</summary>
		public const int WrapButtonLow = 75;

		/// <summary> メインキャンバス </summary>
		public const int MainCanvas = 100;

		/// <summary> ジェスチャーUI </summary>
		public const int Gesture = 400;

		/// <summary> フィールドでのタッチ操作UI </summary>
		public const int FieldTouchPanel = 500;
	}
}
