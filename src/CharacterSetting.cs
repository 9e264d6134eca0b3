/*
 * Holds one character's movement speeds and nameplate placement, together with shared battle
 * movement constants; BattleWalkDistMargin is the stop circle times four, 1.0 × 4 = 4.
 */
namespace Briletro {
/// <summary>
/// キャラクターのパラメーターデータクラス
/// </summary>
public class CharacterSetting
{
    /// <summary>次に歩きに戻るまでの停止時間.</summary>
    public const float BattleNearWalkTime = 2.0f;
    /// <summary>移動停止判定の円の半径長さ.</summary>
    public const float BattleStopCircleLength = 1.0f;
    /// <summary>移動条件にする歩き幅.</summary>
    public const float BattleWalkDistMargin = BattleStopCircleLength * 4.0f;
    /// <summary>移動条件にする歩き角度(0-90).</summary>
    public const float BattleWalkAngle = 20.0f;
    /// <summary>バトルのステップバックする距離.</summary>
    public const float BattleStepBackLength = 3.0f;

	public float walkSpeed;								    // 通常歩き速度
	public float runSpeed;								    // 通常走り速度
	public float dashSpeed;								    // ダッシュ速度
	public float battleRunSpeed;                            // パーティ用走り(パーティはworldと同じ速度を使う場合がある)
	public float battleStepLeftRightSpeed;			// バトル中のステップ横
	public float battleDamageMoveSpeed;				// ダメージ時の移動スピード
    public float nameplateViewPositionY;                    // ネームプレート表示位置Y
    public CharacterBattleNameplateViewPositionType nameplateViewPositionType; // ネームプレート表示位置

    // コンストラクタ
    public CharacterSetting() {}

    /*
    method:SetDefault
    summary:挙動パラメータのプリセット値を設定
            キャラクター設定データが存在しないキャラクターに設定を適用するときに使われる
    */
    public void SetDefault()
    {
        // In these presets running is 2.4 times walking, dashing is about 1.46 times running, and
        // battleRunSpeed matches runSpeed at 4.8.
        this.walkSpeed = 2f;                               // 通常歩き速度
        this.runSpeed = 4.8f;                              // 通常走り速度
        this.dashSpeed = 7.0f;                                // ダッシュ速度
        this.battleRunSpeed = 4.8f;         // プレイヤーが歩いて追いつけない速度
        this.battleStepLeftRightSpeed = 1.0f;
        this.battleDamageMoveSpeed = 10.0f;
        // nameplateViewPositionY is not set here, so a fresh instance keeps 0.
        this.nameplateViewPositionType = CharacterBattleNameplateViewPositionType.Head;   // 相手のネームプレート表示位置をキャラの頭の位置に表示
    }
}
}
