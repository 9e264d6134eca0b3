/*
 * Operation codes for resident template requests, one byte each and numbered from 0x01 to 0x06,
 * covering summary list and full fetch, save, delete, position update and rename.
 */
namespace Briletro
{
    /// <summary>
    /// @brief 住人テンプレートの処理コード
    /// </summary>
    public enum EquipTemplateOperationCode : byte
    {
        GetTemplateSummaryList = 0x01,          //!< 住人テンプレート簡易リスト取得リクエスト
        GetTemplate = 0x02,                     //!< 住人テンプレート取得リクエスト
        SaveTemplate = 0x03,                    //!< 住人テンプレート保存リクエスト
        DeleteTemplate = 0x04,                  //!< 住人テンプレート削除リクエスト
        UpdatePosition = 0x05,                  //!< 住人テンプレート位置更新リクエスト
        UpdateName = 0x06,                      //!< 住人テンプレート名変更リクエスト
    }
}
