/// <summary>
/// 釣り図鑑MsgNo
/// </summary>

namespace Briletro
{
    /// <summary>
    /// Message numbers for the fishing dictionary start from 1. They are a separate numbering from
    /// FishingMsgNo, so the same number can mean different text in each table.
    /// </summary>
    public static class FishingDictionaryMsgNo
    {
        public const int FISH_DICT_ROOT_TITLE = 1;         // 釣り図鑑:ずかん
        public const int FISH_DICT_TITLE = 2;              // 釣り図鑑:魚タイトル
        public const int FISH_DICT_DETAIL = 3;             // 釣り図鑑:魚詳細説明
        /// <summary>
        /// Placeholder text shown in place of the title.
        /// </summary>
        public const int FISH_DICT_TITLE_DEFAULT = 4;      // 釣り図鑑:？？？
        /// <summary>
        /// Placeholder text shown in place of the description.
        /// </summary>
        public const int FISH_DICT_DESC_DEFAULT = 5;       // 釣り図鑑:？？？？？？？
        public const int FISH_DICT_NUM  = 6;               // 釣り図鑑:釣り情報 釣った数
        public const int FISH_DICT_SIZE = 7;               // 釣り図鑑:釣り情報 釣り情報
        public const int FISH_DICT_SIZE_MIN = 8;           // 釣り図鑑:釣り情報 最小サイズ
        public const int FISH_DICT_SIZE_MAX = 9;           // 釣り図鑑:釣り情報 最大サイズ
        /// <summary>
        /// The separator placed between the minimum and maximum sizes.
        /// </summary>
        public const int SIZE_PERIOD = 10;                 // 釣り図鑑:釣り情報 "〜"
        public const int SIZE_MM = 11;                     // 釣り図鑑:釣り情報 "mm"
        public const int SIZE_CM = 12;                     // 釣り図鑑:釣り情報 "cm"
        public const int SIZE_M = 13;                      // 釣り図鑑:釣り情報 "m"
        /// <summary>
        /// Text used to show sizes with a decimal part in cm. The m version follows.
        /// </summary>
        public const int SIZE_CM_DECIMAL = 14;             // 釣り図鑑:釣り情報 cm小数点
        public const int SIZE_M_DECIMAL = 15;              // 釣り図鑑:釣り情報 m小数点
    }
}
