/*
 * Holds one config menu item's display text and value: an identifying tag, whether the value is
 * chosen from labelled options or set on a numeric slider, the short and detailed explanations,
 * and the current value with its range. All four accessors share currentValue: SetBool and GetBool
 * treat it as 0 or non-zero, while SetInt and GetInt pass it through unchanged. For option items,
 * currentValue also indexes valueTextArray. SetConfigTypeButton and SetConfigTypeSlider switch the
 * item's type and set its range.
 */
using UnityEngine;

namespace Briletro
{
    // コンフィグデータクラス
    public class UIConfigData
    {
        /// <summary>
        /// Identifies which setting an item stands for; the values follow declaration order from 0,
        /// so inserting a member renumbers every later one.
        /// </summary>
        public enum ConfigTag
        {
            BASE_CAMERA,
            BASE_DRAW_DETAIL,
            BASE_SOUND,
            BASE_USER_DICTIONARY,
            BASE_SOFTWARE_KEYBOARD,
            BASE_MOVE_WALK_PAD_THRESHOLD,
            CAMERA_CONTROL_HAND,
            CAMERA_CONTROL_DRAG,
            CAMERA_DISTANCE,
            CAMERA_REVERSAL_X_AXIS,
            CAMERA_REVERSAL_Y_AXIS,
            CAMERA_TRACE,
            CAMERA_TRACE_SPEED,
            CAMERA_TRACE_ANGLE,
            CAMERA_ROTATION_SPEED,
            CAMERA_AREA,
            CAMERA_INVERT_MOVE_AND_CAMERA,
            CAMERA_SPLIT_MOVE_AND_CAMERA,
            CAMERA_SPLIT_MOVE_AND_CAMERA_PORTRAIT,
            CAMERA_BATTLE_CAMERA_TYPE,
            DRAW_DETAIL_SCREEN_ORIENTATION,
            DRAW_DETAIL_SHADOW,
            DRAW_DETAIL_BLOOM,
            DRAW_DETAIL_EFFECT_VISIBLE,
            DRAW_DETAIL_MAP_VISIBLE,
            DRAW_DETAIL_DOF,
            DRAW_DETAIL_ANTI_ALIASING,
            DRAW_DETAIL_MINIMAP_VISIBLE,
            DRAW_DETAIL_MINIMAP_SIZE,
            DRAW_DETAIL_MINIMAP_PLAYER_POS_VISIBLE,
            DRAW_DETAIL_DRAW_LIMIT,
            DRAW_DETAIL_TOUCH_EFFECT,
            DRAW_DETAIL_PERSON_NUM,
            DRAW_DETAIL_ENEMY_NUM,
            DRAW_DETAIL_NPC_NUM,
            DRAW_DETAIL_FOOT_STEP,
            DRAW_DETAIL_DISPLAYNAME,
            DRAW_DETAIL_VISIBLE_HEAD_AVATAR,
            DRAW_DETAIL_SCREEN_RESOLUTION,
            DRAW_DETAIL_VISIBLE_WEAPON_AVATAR,
            DRAW_DETAIL_VISIBLE_MOTION_WEAPON,
            DRAW_DETAIL_VISIBLE_MOTION_ACCESSORY,
            DRAW_DETAIL_VISIBLE_MOTION_HEAD,
            DRAW_DETAIL_VISIBLE_SHOP_ICON,
            DRAW_DETAIL_VISIBLE_PARTNER_TALK,
            SOUND_BGM,
            SOUND_SE,
            SOUND_VOICE,
            SOUND_AMBIENT,
            SOUND_VOICE_DOWNLOAD,
            CHAT_FILTER_SAY,
            CHAT_FILTER_GUILD,
            CHAT_FILTER_PARTY,
            CHAT_FILTER_SYSTEM,
            CHAT_FILTER_QUEST,
            CHAT_FILTER_MISSION,
            CHAT_FILTER_ACHIEVE,
            CHAT_FILTER_BATTLE,
            CHAT_FILTER_LIKE,
            CHAT_FILTER_JOB_CHANGE,
            CHAT_FILTER_JOB_LEVEL_UP,
            CHAT_FILTER_ITEM,
            CHAT_FILTER_MONEY,
            CHAT_FILTER_FIELD_BUFF,
            CHAT_FILTER_SCREEN_SHOT,
            CHAT_LOG_WINDOW_ALPHA_COLOR,
            ASSISTANT_ONOFF,
            DUEL_ACCEPT_ONOFF,
            NPCPC_ONOFF,
            AUTORUN_CONTROL_ONOFF,
        }

        public enum ConfigType
        {
            Button,
            Slider,
        }

        /// <summary>
        /// Selects the source of the detail text: Fixed uses detailExplanation, while Change picks
        /// from detailExplanationArray by currentValue.
        /// </summary>
        public enum ExplanationType
        {
            Fixed,
            Change,
        }

        public ConfigTag tag;
        public ConfigType configType;
        public ExplanationType explanationType;

        // ウィンドウ表示物情報
        // 項目名
        public string title;
        // 項目説明文
        public string explanation;

        // 詳細説明文
        public string detailExplanation;
        // 入力状態によって変化する詳細説明文
        public string[] detailExplanationArray;

        // 値情報
        // 　ConfigType.Buttonなら要素配列番地
        // 　ConfigType.SliderならvalueMinからvalueMaxまでの値
        public int currentValue;

        // 項目設定最小値
        public int valueMin;
        // 項目設定最大値
        public int valueMax;

        // ボタン時の値のテキスト配列
        public string[] valueTextArray;

        // 全部リセット用のインデックス
        public int allIndex;

        // 選択状態
        public bool selected;

        public UIConfigData()
        {
            return;
        }

        public void SetBool( bool value )
        {
            // True is stored as 1 and false as 0, which match indices 0 and 1 of a two-entry
            // option array.
            currentValue = value ? 1 : 0;
        }

        public bool GetBool()
        {
            // Any non-zero value reads as true, so a value of 2 stored through SetInt gives true.
            return currentValue == 0 ? false : true;
        }

        public void SetInt( int value )
        {
            // No range check against valueMin or valueMax.
            currentValue = value;
        }

        public int GetInt()
        {
            return currentValue;
        }

        public void SetConfigTypeButton( string[] textArray )
        {
            configType = ConfigType.Button;
            valueTextArray = textArray;
            valueMin = 0;
            // valueMax becomes the option count, one past the last valid index: three labels give
            // valueMin 0, valueMax 3 and valid currentValue values 0 to 2.
            valueMax = textArray.Length;
        }

        public void SetConfigTypeSlider( int min, int max, string textMin, string textMax )
        {
            // Only the type and range change; valueTextArray keeps any array set earlier, and
            // currentValue is left as it is, so it may lie outside the new range.
            configType = ConfigType.Slider;
            valueMin = min;
            valueMax = max;
        }
    }
}
