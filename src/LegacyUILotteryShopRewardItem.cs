using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
	/// <summary>
	/// くじ屋の報酬アイテム (等級の見出し行と、品物・金貨・魔法石の行)
	/// The row is the numbers shop's reward row; only the header row's text differs.
	/// </summary>
	public class LegacyUILotteryShopRewardItem : LegacyUINumbersRewardItem
	{
		/// <summary>
		/// 報酬データ
		/// </summary>
		public new UILotteryShopRewardItemData data;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public LegacyUILotteryShopRewardItem()
		{
			// Do nothing.
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="parent">親トランスフォーム</param>
		public LegacyUILotteryShopRewardItem(RectTransform parent)
			: base(parent)
		{
		}

		/// <summary>
		/// データ設定
		/// </summary>
		/// <param name="data">UIリストの情報</param>
		/// <param name="message">テキストデータ</param>
		public void SetData(UILotteryShopRewardItemData data, FieldMessageResource message)
		{
			this.data = data;

			// The numbers row reads the build-up from overLimit; both RewardItemType enums share
			// None..KariGold in the same order.
			UINumbersRewardItemData row = new UINumbersRewardItemData();
			row.rewardItemType = (UINumbersRewardItemData.RewardItemType)(int)data.rewardItemType;
			row.itemIconType = data.itemIconType;
			row.itemData = data.itemData;
			row.stack = data.stack;
			row.overLimit = data.buildup;
			SetData(row, message);

			switch (data.rewardItemType)
			{
				case UILotteryShopRewardItemData.RewardItemType.Item:
				case UILotteryShopRewardItemData.RewardItemType.Gold:
				case UILotteryShopRewardItemData.RewardItemType.Gem:
				case UILotteryShopRewardItemData.RewardItemType.KariGold:
					break;
				default:
					// ヘッダーテキスト: 等級と一致した桁数 (the header text is the row's last child)
					CustomText headerText = rectTransform.GetChild(rectTransform.childCount - 1).GetComponent<CustomText>();
					headerText.text = TextUtil.Replace(message.lotteryShopMenuMessage.GetMessage(LotteryShopMenuMsgNo.LOTTERY_SHOP_MENU_MSG_LINEUP_RANK_AND_DIGIT),
						message.lotteryShopMenuMessage.GetMessage(LotteryShopMenuMsgNo.LOTTERY_SHOP_MENU_MSG_LINEUP_RANK_FIRST - (int)AlstLotteryRankType.First + (int)data.rewardType),
						message.lotteryShopMenuMessage.GetMessage(LotteryShopMenuMsgNo.LOTTERY_SHOP_MENU_MSG_LINEUP_DIGIT_ONE - (int)AlstLotteryMatchDigitType.One + (int)data.digitType));
					break;
			}
		}
	}
}
