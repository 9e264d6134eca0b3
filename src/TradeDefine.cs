namespace Briletro
{
	/// <summary>
	/// 取引イベントの応答コード
	/// </summary>
	public enum TradeEventResponseCode
	{
		/// <summary> 成功 </summary>
		Success = 0,
		/// <summary> 採取IDが見つからない </summary>
		NotFoundHarvestId = 30,
		/// <summary> 採取できない </summary>
		DoNotHarvest = 31,
		/// <summary> ドロップIDが見つからない </summary>
		NotFoundDropId = 40,
		/// <summary> クエスト報酬IDが見つからない </summary>
		NotFoundQuestRewardId = 50,
		/// <summary> クエスト報酬の受け取り失敗 </summary>
		FailQuestReward = 51,
		/// <summary> 報酬受け取り済み </summary>
		AlreadyRewarded = 53,
		/// <summary> アイテム合成IDが見つからない </summary>
		NotFoundItemComposeId = 60,
		/// <summary> アイテム合成失敗 </summary>
		FailItemCompose = 61,
		/// <summary> 合成時間短縮失敗 </summary>
		FailComposeShortening = 62,
		/// <summary> 合成枠が上限 </summary>
		FailComposeQuotaMax = 63,
		/// <summary> ジェム不足 </summary>
		FailGemShortage = 64,
		/// <summary> スキルレベルアップIDが見つからない </summary>
		NotFoundSkillLevelUpId = 70,
		/// <summary> スキルレベルアップ失敗 </summary>
		FailSkillLevelUp = 71,
		/// <summary> 宝箱IDが見つからない </summary>
		NotFoundTreasureId = 80,
		/// <summary> ショップIDが見つからない </summary>
		NotFoundShopId = 85,
	}

	/// <summary>
	/// 取引の種別
	/// </summary>
	public enum TradeType
	{
		/// <summary> なし </summary>
		None = 0,
		/// <summary> キャラクター騎乗 </summary>
		CharacterRide = 1,
		/// <summary> トレジャーハント </summary>
		Treasurehunt = 2,
		/// <summary> アイテム使用 </summary>
		ItemUse = 10,
		/// <summary> アイテムプレゼント </summary>
		ItemPresent = 11,
		/// <summary> 採取 </summary>
		Harvest = 30,
		/// <summary> 騎乗採取 </summary>
		RideHarvest = 31,
		/// <summary> ドロップ宝箱 </summary>
		DropChest = 40,
		/// <summary> クエスト報酬 </summary>
		QuestReward = 50,
		/// <summary> 団体戦報酬 </summary>
		GroupBattleReward = 51,
		/// <summary> 合成開始 </summary>
		ComposeStart = 61,
		/// <summary> 合成時間短縮 </summary>
		ComposeShortening = 63,
		/// <summary> 合成枠拡張 </summary>
		ComposeExtendQuota = 64,
		/// <summary> 合成品受け取り </summary>
		ComposeGet = 69,
		/// <summary> スキルレベルアップ </summary>
		SkillLevelUp = 70,
		/// <summary> 宝箱 </summary>
		Treasure = 80,
		/// <summary> ショップアイテム一覧 </summary>
		ShopItemList = 85,
		/// <summary> ショップアイテム売却 </summary>
		ShopItemSell = 86,
		/// <summary> ショップアイテム購入 </summary>
		ShopItemBuy = 87,
		/// <summary> ビルドアップ </summary>
		Buildup = 90,
		/// <summary> 装備覚醒 </summary>
		EquipAwaken = 91,
		/// <summary> 取引 </summary>
		Dealing = 100,
		/// <summary> 蘇生 </summary>
		Revive = 110,
		/// <summary> 倉庫 </summary>
		Storage = 120,
		/// <summary> 釣り </summary>
		Fishing = 130,
		/// <summary> 採掘 </summary>
		Mining = 131,
		/// <summary> ハウジング解放 </summary>
		HousingUnlock = 140,
		/// <summary> ジュエル装着枠解放 </summary>
		OpenJewelAttachment = 150,
		/// <summary> ジュエル精錬 </summary>
		RefiningJewel = 151,
		/// <summary> サプライズアイテムプレゼント </summary>
		SurpriseItemPresent = 152,
		/// <summary> ボックスガチャ </summary>
		BoxGacha = 160,
		/// <summary> ドレッサー </summary>
		Dresser = 170,
		/// <summary> 抽選 </summary>
		AlstLottery = 180,
		/// <summary> カジノ：ブラックジャック </summary>
		CasinoBlackjack = 190,
		/// <summary> カジノ：ルーレット </summary>
		CasinoRoulette = 191,
		/// <summary> カードバトル </summary>
		AlstCardBattle = 192,
		/// <summary> カジノ：ナンバーズ </summary>
		CasinoNumbers = 193,
		/// <summary> 配達物受け取り </summary>
		RecieveDelivery = 248,
		/// <summary> 限界突破 </summary>
		LimitBreak = 1001,
		/// <summary> 出品 </summary>
		Exhibit = 1002,
		/// <summary> 下取り </summary>
		TradeIn = 1003,
		/// <summary> 取り消し </summary>
		Cancel = 1004,
		/// <summary> 回収 </summary>
		Collect = 1005,
		/// <summary> 期限切れ </summary>
		OutOfDate = 1006,
		/// <summary> 購入 </summary>
		Buy = 1007,
		/// <summary> 寄付 </summary>
		Contribution = 1008,
		/// <summary> ガチャ下取り </summary>
		GachaTradeIn = 1009,
		/// <summary> 釣り報酬 </summary>
		FishingReward = 1010,
		/// <summary> 採掘報酬 </summary>
		MiningReward = 1011,
	}
}
