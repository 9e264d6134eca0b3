namespace Briletro
{
	// 表示キャラクターの読み込み状態 (LegacyUICharacterLoadAndGesture.CheckModelReady の結果)
	public enum LegacyUICharacterState
	{
		Ready,
		WaitLoadCharacterRequest,	// モデルを読み込み中
		WaitLoadModelRequest,		// 武器を読み込み中
	}
}
