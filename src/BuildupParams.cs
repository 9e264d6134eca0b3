namespace Briletro {
/// <summary>
/// 装備アイテム強化操作が与えるパラメータ
/// </summary>
public struct BuildupParams
{
	/// <summary>
	/// 強化に必要なお金
	/// </summary>
	public int	costGold;

	/// <summary>
	/// 強化が成功した場合に与える経験値
	/// </summary>
	public int	successExp;

	/// <summary>
	/// 強化後に到達するレベル
	/// </summary>
	public int	buildUpLevel;

	/// <summary>
	/// 成功した場合の獲得経験値が大成功に到達する%
	/// </summary>
	public int	buildPercentage;

	/// <summary>
	/// 強化対象に指定されたアイテムはレベルマックスか
	/// </summary>
	public bool	isLevelMax;
};
}
