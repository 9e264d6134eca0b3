namespace Briletro
{
    /// <summary>
    /// 取引キャンセルリクエストのレスポンス
    /// </summary>
    public enum DealingCancelResponse : byte
    {
        /// <summary>
        /// Byte-sized response code; zero is reserved as undefined, so an uninitialized value is
        /// never read as success.
        /// </summary>
        Undefined = 0,                      //!< 未定義

        /// <summary>
        /// Only this value is a success; every value from two upward is a failure reason.
        /// </summary>
        CancelRequest = 1,                  //!< 成功 - キャンセル要求を受け付けた（アイテム、ゴールドなどは交換されない）
        MyTradeIsInProgress = 2,            //!< 失敗 - 自分が他の取引リクエストを進行中
        PartnerTradeIsInProgress = 3,       //!< 失敗 - 相手が他の取引リクエストを進行中
        PartnerIsNotExisting = 4,           //!< 失敗 - 相手が存在しない
        FailedToCommunicate = 5,            //!< 失敗 - 相手と通信ができなかった
        DontHaveItem = 6,                   //!< 失敗 - 相手が交換したいアイテムが手元にない
        BagIsFull = 7,                      //!< 失敗 - アイテムが重なった時に、所持鞄が一杯
        DontHaveGold = 8,                   //!< 失敗 - 相手が交換したいゴールドが無い
        DontHaveKariGold = 9,               //!< 失敗 - 交換で交換したい仮ゴールドが無い
        GoldIsFull = 10,                    //!< 失敗 - 交換で交換したいゴールドが重なった時に、所持上限を超えている
        KariGoldIsFull = 11,                //!< 失敗 - 仮ゴールドが交換で重なった時に、所持上限を超えている
    }
}
