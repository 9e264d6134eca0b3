/// <summary>
/// 会話シーンで使うカメラ位置を指定するEnum
/// </summary>
namespace Briletro {
/// <summary>
/// The values are implicit and follow declaration order, so inserting an entry renumbers every
/// camera listed after it. Of all the entries, only Center and Right are used for conversation
/// scenes.
/// </summary>
public enum CameraTalkType
{
	/// <summary>
	/// 会話シーンで使われる中央のカメラ
	/// </summary>
	Center,
	
	/// <summary>
	/// 会話シーンで使われる右のカメラ
	/// </summary>
	Right,
	
	/// <summary>
	/// 釣りシーンの釣り待ち
	/// </summary>
	FishingWait,
	
	/// <summary>
	/// 釣りシーンの釣り上げ中
	/// </summary>
	FishingFight,
	
	/// <summary>
	/// 釣りシーンの釣り上げ成功アイテムの大きさ＝特大
	/// </summary>
	FishingExtraLarge,
	
	/// <summary>
	/// 釣りシーンの釣り上げ成功アイテムの大きさ＝大
	/// </summary>
	FishingLarge,
	
	/// <summary>
	/// 釣りシーンの釣り上げ成功アイテムの大きさ＝中
	/// </summary>
	FishingMiddle,
	
	/// <summary>
	/// 釣りシーンの釣り上げ成功アイテムの大きさ＝小
	/// </summary>
	FishingSmall,
	
	/// <summary>
	/// 釣りシーンの釣り上げ成功アイテムの大きさ＝宝箱
	/// </summary>
	FishingTreasure
}
}
