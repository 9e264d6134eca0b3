namespace Briletro
{
	/// <summary>
	/// コマンド効果タイプクラス
	/// NetworkSchemaAutoGenerator.SchemaParser.CommandEffectType
	/// </summary>
	public enum CommandEffectType
	{
		/// <summary>
		/// なし
		/// </summary>
		None = 0,
		/// <summary>
		/// 物理ダメージ
		/// </summary>
		PhysicalDamage = 100,
		/// <summary>
		/// 魔法ダメージ
		/// </summary>
		MagicalDamage = 101,
		/// <summary>
		/// 火物理ダメージ
		/// </summary>
		FirePhysicalDamage		=	102,			// 物理ダメージ（火属性）
		/// <summary>
		/// 火魔法ダメージ
		/// </summary>
		FireMagicalDamage		=	103,			// 魔法ダメージ（火属性）
		/// <summary>
		/// 水物理ダメージ
		/// </summary>
		WaterPhysicalDamage		=	104,			// 物理ダメージ（水属性）
		/// <summary>
		/// 水魔法ダメージ
		/// </summary>
		WaterMagicalDamage	=	105,				// 魔法ダメージ（水属性）
		/// <summary>
		/// 土物理ダメージ
		/// </summary>
		EarthPhysicalDamage	=	106,				// 物理ダメージ（土属性）
		/// <summary>
		/// 土魔法ダメージ
		/// </summary>
		EarthMagicalDamage		=	107,			// 魔法ダメージ（土属性）
		/// <summary>
		/// 風物理ダメージ
		/// </summary>
		WindPhysicalDamage		=	108,			// 物理ダメージ（風属性）
		/// <summary>
		/// 風魔法ダメージ
		/// </summary>
		WindMagicalDamage		=	109,			// 魔法ダメージ（風属性）
		/// <summary>
		/// 闇物理ダメージ
		/// </summary>
		EtherPhysicalDamage		=	110,			// 物理ダメージ（闇属性）
		/// <summary>
		/// 闇魔法ダメージ
		/// </summary>
		EtherMagicalDamage		=	111,			// 魔法ダメージ（闇属性）
		/// <summary>
		/// 無物理ダメージ
		/// </summary>
		PrimaMateriaPhysicalDamage= 112,			// 物理ダメージ（無属性）
		/// <summary>
		/// 無魔法ダメージ
		/// </summary>
		PrimaMateriaMagicalDamage		=			113,			// 魔法ダメージ（無属性）

		/// <summary>
		/// 回復HP
		/// </summary>
		AddCureHitPoint			=	140,			// 回復HPを加算
		/// <summary>
		/// 回復割合
		/// </summary>
		RateCureHitPoint		=	141,			// 回復HPを割合で変更
		/// <summary>
		/// 物理攻撃力
		/// </summary>
		AddAttack				=	142,			// 物理攻撃力を加算
		/// <summary>
		/// 物理攻撃割合
		/// </summary>
		RateAttack				=	143,			// 物理攻撃力を割合で変更
		/// <summary>
		/// 物理防御力
		/// </summary>
		AddDefense				=	144,			// 物理防御力を加算
		/// <summary>
		/// 物理防御割合
		/// </summary>
		RateDefense				=	145,			// 物理防御力を割合で変更
		/// <summary>
		/// 魔法攻撃力
		/// </summary>
		AddMagicAttack			=	146,			// 魔法攻撃力を加算
		/// <summary>
		/// 魔法攻撃割合
		/// </summary>
		RateMagicAttack			=	147,			// 魔法攻撃力を割合で変更
		/// <summary>
		/// 魔法防御力
		/// </summary>
		AddMagicDefense			=	148,			// 魔法防御力を加算
		/// <summary>
		/// 魔法防御割合
		/// </summary>
		RateMagicDefense		=	149,			// 魔法防御力を割合で変更
		/// <summary>
		/// 火物理攻撃力
		/// </summary>
		AddFireAttack			=	152,			// 火物理攻撃力を加算
		/// <summary>
		/// 火物理攻撃割合
		/// </summary>
		RateFireAttack			=	153,			// 火物理攻撃力を割合で変更
		/// <summary>
		/// 水物理攻撃力
		/// </summary>
		AddWaterAttack			=	154,			// 水物理攻撃力を加算
		/// <summary>
		/// 水物理攻撃割合
		/// </summary>
		RateWaterAttack			=	155,			// 水物理攻撃力を割合で変更
		/// <summary>
		/// 土物理攻撃力
		/// </summary>
		AddEarthAttack			=	156,			// 土物理攻撃力を加算
		/// <summary>
		/// 土物理攻撃割合
		/// </summary>
		RateEarthAttack			=	157,			// 土物理攻撃力を割合で変更
		/// <summary>
		/// 風物理攻撃力
		/// </summary>
		AddWindAttack			=	158,			// 風物理攻撃力を加算
		/// <summary>
		/// 風物理攻撃割合
		/// </summary>
		RateWindAttack			=	159,			// 風物理攻撃力を割合で変更
		/// <summary>
		/// 闇物理攻撃力
		/// </summary>
		AddEtherAttack			=	160,			// 闇物理攻撃力を加算
		/// <summary>
		/// 闇物理攻撃割合
		/// </summary>
		RateEtherAttack			=	161,			// 闇物理攻撃力を割合で変更
		
		/// <summary>
		/// Like the other Add and Rate pairs, the Add value is even and its Rate partner is the
		/// next odd number, here 162 and 163 for the unattributed element. Gaps in this table are
		/// left unused and should not be filled casually, because the values travel between client
		/// and server as plain integers.
		/// </summary>
		AddPrimaMateriaAttack			=	162,			// 無物理攻撃力を加算
		RatePrimaMateriaAttack			=	163,			// 無物理攻撃力を割合で変更
		
		
		/// <summary>
		/// 火物理防御力
		/// </summary>
		AddFireDefense			=	180,			// 火物理防御力を加算
		/// <summary>
		/// 火物理防御割合
		/// </summary>
		RateFireDefense			=	181,			// 火物理防御力を割合で変更
		/// <summary>
		/// 水物理防御力
		/// </summary>
		AddWaterDefense			=	182,			// 水物理防御力を加算
		/// <summary>
		/// 水物理防御割合
		/// </summary>
		RateWaterDefense		=	183,			// 水物理防御力を割合で変更
		/// <summary>
		/// 土物理防御力
		/// </summary>
		AddEarthDefense			=	184,			// 土物理防御力を加算
		/// <summary>
		/// 土物理防御割合
		/// </summary>
		RateEarthDefense		=	185,			// 土物理防御力を割合で変更
		/// <summary>
		/// 風物理防御力
		/// </summary>
		AddWindDefense			=	186,			// 風物理防御力を加算
		/// <summary>
		/// 風物理防御割合
		/// </summary>
		RateWindDefense			=	187,			// 風物理防御力を割合で変更
		/// <summary>
		/// 闇物理防御力
		/// </summary>
		AddEtherDefense			=	188,			// 闇物理防御力を加算
		/// <summary>
		/// 闇物理防御割合
		/// </summary>
		RateEtherDefense		=	189,			// 闇物理防御力を割合で変更
		
		/// <summary>
		/// These close the element defence block at 190 and 191. Each element's defence pair sits
		/// exactly 28 above its attack pair, for example fire attack 152 and fire defence 180.
		/// </summary>
		AddPrimaMateriaDefense		=	190,			// 無物理防御力を加算
		RatePrimaMateriaDefense		=	191,			// 無物理防御力を割合で変更

		/// <summary>
		/// ヘイト量
		/// </summary>
		AddHate					=	206,			// ヘイト量を加算
		/// <summary>
		/// ヘイト量割合
		/// </summary>
		RateHate				=	207,			// ヘイト量を割合で変更
		/// <summary>
		/// 防御態勢
		/// </summary>
		DefenseStance			=	210,			// 防御態勢状態
		/// <summary>
		/// 回避態勢
		/// </summary>
		AvoidStance				=	211,			// 回避態勢状態
		/// <summary>
		/// 避難
		/// </summary>
		Escape					=	212,			// 避難状態
		/// <summary>
		/// 自動蘇生
		/// </summary>
		Revive					=	213,			// 自動蘇生状態
		/// <summary>
		/// 味方
		/// </summary>
		AddMember				=	214,			// 付近の敵に味方として加わる状態
		/// <summary>
		/// 停止
		/// </summary>
		Stun					=	215,			// 停止状態
		/// <summary>
		/// 無敵状態付与
		/// </summary>
		BecomeInvincible		=	216,			// 無敵状態付与
		/// <summary>
		/// 無敵状態消去
		/// </summary>
		RemoveInvincible		=	217,			// 無敵状態消去

		/// <summary>
		/// 最大HP加算
		/// </summary>
		AddHitPoint				=	218,			// 最大HPを加算
		/// <summary>
		/// 最大HP割合
		/// </summary>
		RateHitPoint			=	219,			// 最大HPを割合で変更
		/// <summary>
		/// 生命力加算
		/// </summary>
		AddLife					=	220,			//生命力を加算
		/// <summary>
		/// 生命力割合
		/// </summary>
		RateLife				=	221,			//生命力を割合で変更
		/// <summary>
		/// 体力加算
		/// </summary>
		AddPower				=	222,			//体力を加算
		/// <summary>
		/// 体力割合
		/// </summary>
		RatePower				=	223,			//体力を割合で変更
		/// <summary>
		/// 精神力加算
		/// </summary>
		AddVitality				=	224,			//精神力を加算
		/// <summary>
		/// 精神力割合
		/// </summary>
		RateVitality			=	225,			//精神力を割合で変更
		/// <summary>
		/// 魔力加算
		/// </summary>
		AddMagicPower			=	226,			//魔力を加算
		/// <summary>
		/// 魔力割合
		/// </summary>
		RateMagicPower			=	227,			//魔力を割合で変更
		/// <summary>
		/// 知力加算
		/// </summary>
		AddMagicVitality		=	228,			//知力を加算
		/// <summary>
		/// 知力割合
		/// </summary>
		RateMagicVitality		=	229,			//知力を割合で変更

		/// <summary>
		/// ダメージ限定
		/// </summary>
		AddDamageLimit			=	232,
		/// <summary>
		/// 攻撃回数限定
		/// </summary>
		AddNumberOfAttackLimit	=	233,
		/// <summary>
		/// 攻撃回数
		/// </summary>
		AddNumberOfAttack		=	234,

		//////////////////////////////////////////////////
		//	アイテム効果増幅
		//////////////////////////////////////////////////
		RecipeId				= 1001,	// レシピリスト再生ID

		//////////////////////////////////////////////////
		//	コミュニケーション強化
		//////////////////////////////////////////////////
		StampId				= 1003,	// スタンプID

		//////////////////////////////////////////////////
		//	アクションモーションアイテム
		//////////////////////////////////////////////////
		EmotionId				= 1004,	// エモーションID

		//////////////////////////////////////////////////
		//	染色
		//////////////////////////////////////////////////
		DyeingId				= 1005,	// 染色Id

		//////////////////////////////////////////////////
		//	BuffId
		//////////////////////////////////////////////////	
		BuffId					= 1006,	// BuffId

		//////////////////////////////////////////////////
		//	テレポート
		//////////////////////////////////////////////////
		Teleport				= 1007,	// テレポート

		//////////////////////////////////////////////////
		//	お手入れ
		//////////////////////////////////////////////////
		AddPartnerMaxHp			= 1008,	// パートナー最大HPを加算
		/// <summary>
		/// The partner stat bonuses run from 1008 to 1012, one value per stat, and have no Rate
		/// counterparts in this table.
		/// </summary>
		AddPartnerPhysicalAttack		= 1009,	// パートナー物理攻撃力を加算
		AddPartnerPhysicalDefense		= 1010,	// パートナー物理防御力を加算
		AddPartnerMagicAttack			= 1011,	// パートナー魔法攻撃力を加算
		AddPartnerMagicDefense			= 1012,	// パートナー魔法防御力を加算

		//////////////////////////////////////////////////
		// よろパチ取得
		//////////////////////////////////////////////////
		WrappingPaper			= 1013,	// よろパチ

		//////////////////////////////////////////////////
		// ガチャチケットID
		//////////////////////////////////////////////////
		GachaTicketId			= 1014,	// ガチャチケット

		//////////////////////////////////////////////////
		//	美容室
		//////////////////////////////////////////////////
		BeautySalonForPlayer		= 1015, 	// 美容室（プレイヤー用）ItemCategory 5のサブとして使用
		/// <summary>
		/// As its trailing note says, this value and 1015 are used as sub-values under item
		/// category 5. The two entries differ only by whether the player or the partner is the
		/// target.
		/// </summary>
		BeautySalonForPartner		= 1016,	// 美容室（パートナー用）ItemCategory 5のサブとして使用

		//////////////////////////////////////////////////
		// 展示チケットID
		//////////////////////////////////////////////////
		ExhibitTicket			= 1017,	// 展示チケット

		//////////////////////////////////////////////////
		// クエストチケットID
		//////////////////////////////////////////////////
		QuestTicket				= 1018,	// クエストチケット

		//////////////////////////////////////////////////
		//	アイテムボックスを収納無制限へ
		//////////////////////////////////////////////////
		ItemBoxId				= 1019,	// アイテムボックスの容量を無制限に

		//////////////////////////////////////////////////
		//	アバター関係
		//////////////////////////////////////////////////
		PlayerRename			= 1020,	// アバター名の再設定チケット（プレイヤー用）
		/// <summary>
		/// Player and partner variants of the same item again take consecutive values, and the
		/// odd-eye salon entries at 1022 and 1023 follow the same pattern.
		/// </summary>
		PartnerRename			= 1021,	// アバター名の再設定チケット（パートナー用）
		OddEyeBeautySalonForPlayer		= 1022, 	// 美容室－オッドアイ（プレイヤー用）
		OddEyeBeautySalonForPartner		= 1023,		// 美容室－オッドアイ（パートナー用）
		/// <summary>
		/// Face and hair identifiers sit in the item range from 1024 onward. The split hair parts
		/// are defined separately further down, at 1040 to 1042.
		/// </summary>
		FaceId					= 1024,		// 顔ID
		HairId					= 1025,		// 髪ID
		
		//////////////////////////////////////////////////
		//	釣り
		//////////////////////////////////////////////////
		FishingBait				= 1026, // 釣り餌
		/// <summary>
		/// Bait and fish are kept as separate effect types, so they take two adjacent values.
		/// </summary>
		Fish					= 1027, // 魚
		
		//////////////////////////////////////////////////
		//	ハウジング
		//////////////////////////////////////////////////
		HousingObject			= 1028,	// 家具
		
		//////////////////////////////////////////////////
		// 採掘道具
		//////////////////////////////////////////////////
		MiningTool				= 1029,	// 採掘道具
		//////////////////////////////////////////////////
		// ハウジング登録メダル
		//////////////////////////////////////////////////
		HousingMedal			= 1030,	// ハウジング登録メダル
		
        //////////////////////////////////////////////////
        // 装備スロット拡張道具
        //////////////////////////////////////////////////
        EquipSlotExpandToolId = 1031,   // 装備スロット拡張道具

        ///////////////////////////////////////////////////
        // フィールド拾得アイテムランダム水増し
        ///////////////////////////////////////////////////
        FieldRandomItemPresent = 1032,    //フィールド拾得アイテム水増し

		
		//////////////////////////////////////////////////
		//	アイテム使用でのエモーションの再生に使用
		//////////////////////////////////////////////////	
		ItemUseEmotionPlay		= 1033,		// エモーション（文字列）
		//////////////////////////////////////////////////
		//	ハウジング
		//////////////////////////////////////////////////		
		HousingRoomBlueprint	= 1034,		// ハウジング拡張許可証
		
        //////////////////////////////////////////////////
        // 装備リミットブレイクアイテムの設定用
        //////////////////////////////////////////////////
		EquipLimitBreakTool		= 1035,
        
        //////////////////////////////////////////////////
        // 絆ポイント
        //////////////////////////////////////////////////
        BondPoint               = 1036,

        /// <summary>
        /// This entry has no block heading. It takes the next free value, 1037, between the bond
        /// point entry and the casino medal entry.
        /// </summary>
        GroupBattlePoint        = 1037,

        //////////////////////////////////////////////////
        // カジノメダル
        //////////////////////////////////////////////////
        CasinoMedal				= 1038,

        //////////////////////////////////////////////////
        // お宝の地図
        //////////////////////////////////////////////////
        TreasureHuntMap         = 1039,
		
		/// <summary>
		/// 前髪
		/// </summary>
		FrontHairId				= 1040,
		/// <summary>
		/// 後ろ髪
		/// </summary>
		BackHairId				= 1041,
		/// <summary>
		/// アクセサリ髪（ポニーテールなど）
		/// </summary>
		AddHairId				= 1042,


		/// <summary>
		/// 蘇生あいておうかがいオプション
		/// </summary>
		ReviveItem				= 1100,		//ReviveItem
		
		/// <summary>
		/// These two values break from the dense 1000-range numbering. Any new item effects that
		/// continue after 1042 must not run into 1100, 1901 or 1908.
		/// </summary>
		LearnSkill = 1901,
		/// <summary>
		/// Bag expansion is placed at 1908, seven values above skill learning at 1901.
		/// </summary>
		BagExpand = 1908,

    }
}
