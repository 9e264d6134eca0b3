/*
 * Holds one configuration entry: a tag, a display name, how its value is shown, explanation text,
 * and a single int current value. The setSettingType methods choose the kind. MOVE, the default,
 * has no value text. VALUE_NUMBER shows the int itself, with min and max labels. VALUE_TEXT shows
 * the string at the current index. Explanations are either one fixed string or an array indexed by
 * the current value. Booleans share the same int as 0 or 1, and the popup writes its chosen index
 * back through pushedPopupMenu.
 */
namespace Briletro {
	public class UIConfigEachSetting {
		
		public enum CONFIG_TAG_LIST {
			CAMERA_CONTROL_DRAG,                // カメラのパン操作(ドラッグ)
			CAMERA_CONTROL,                     // カメラのパン操作
			CAMERA_DISTANCE,                    // カメラの引き距離
			CAMERA_REVERSAL_X_AXIS,             // カメラのX軸反転
			CAMERA_REVERSAL_Y_AXIS,             // カメラのY軸反転
			CAMERA_TRACE,                       // カメラのプレイヤー追跡
			CAMERA_TRACE_SPEED,                 // カメラのプレイヤー追跡速度
			CAMERA_ROTATION_SPEED,              // ジョイカメラの回転速度
			CAMERA_AREA,                        // MDCフェンスの内側移動範囲制限
			CAMERA_INVERT_MOVE_AND_CAMERA,      // カメラエリア外のときの移動と視点
			CAMERA_SPLIT_MOVE_AND_CAMERA,       // タッチの最初で視点をロックするのかどうか
			CAMERA_SPLIT_MOVE_AND_CAMERA_PORTRAIT, // 上のスマホ縦持ち

			CAMERA_BATTLE_CAMERA_TYPE,          // 戦闘シーンのカメラ移動タイプ
			DRAW_DETAIL_SCREEN_ORIENTATION,     // 画面の向き
			DRAW_DETAIL_SHADOW,                 // 影を描くか
			DRAW_DETAIL_BLOOM,                  // ブルーム・エッジ
			DRAW_DETAIL_EFFECT_VISIBLE,         // エフェクト機構
			DRAW_DETAIL_MAP_VISIBLE,            // マップ描画
			DRAW_DETAIL_DOF,                    // DoF
			DRAW_DETAIL_ANTI_ALIASING,          // アンチエイリアス
			DRAW_DETAIL_MINIMAP_VISIBLE,        // ミニマップ描画
			DRAW_DETAIL_MINIMAP_SIZE,           // ミニマップの大きさ
			DRAW_DETAIL_MINIMAP_PLAYER_POS_VISIBLE,
												// ミニマップ上のプレイヤー位置表示
			DRAW_DETAIL_DRAW_LIMIT,             // 描画リミット
			DRAW_DETAIL_TOUCH_EFFECT,           // タッチエフェクトを出すか
			DRAW_DETAIL_PERSON_NUM,             // 出現人数
			DRAW_DETAIL_ENEMY_NUM,				// 出現エネミー数
			DRAW_DETAIL_NPC_NUM,				// 出現NPC数
			DRAW_DETAIL_FOOT_STEP,              // 足音
			DRAW_DETAIL_DISPLAYNAME,            // キャラクタ名
			/// <summary>
			/// MAX equals the count of tags listed before it, 30.
			/// </summary>
			MAX,
		}
		public enum SETTING_TYPE {
			MOVE,               // そのまま表示
			VALUE_NUMBER,       // 値の段階
			VALUE_TEXT,         // 値の文字列
		}
		public enum EXPLANATION_TYPE {
			FIXED,      // 固定文字列
			CHANGE,     // 値や状態によって文字列の変更
		}
		
		private CONFIG_TAG_LIST tag = CONFIG_TAG_LIST.CAMERA_CONTROL_DRAG;

		// 表示名
		private string  name             = null;

		private SETTING_TYPE settingType = SETTING_TYPE.MOVE;

		// 説明文
		private EXPLANATION_TYPE explanationType    = EXPLANATION_TYPE.FIXED;
		
		// 値の上限
		private int valueMax = 0;
		
		// 現在の値
		private int currentValue = 0;

		// スライダーのときのテキスト
		private string textMin = null;
		private string textMax = null;
		
		// 値が文字列のとき、値によって説明文が変更されるとき
		private string[] valueTextArray;

		// 説明文
		private string           explanationText       = null;
		/// <summary>
		/// Read only when explanationType is CHANGE, and indexed directly by currentValue, so it
		/// needs an entry for every value the setting can hold.
		/// </summary>
		private string[]         explanationTextArray  = null;

		// 操作エリアの表示のフラグ
		private bool showControlAreaViewFlag = false;
		
				
		public UIConfigEachSetting( CONFIG_TAG_LIST _tag, string _name ) {
			this.tag                = _tag;
			this.name               = _name;
		 }

		// 名前を返す
		public string getName() {
			return this.name;
		}
		public CONFIG_TAG_LIST getTag() {
			return this.tag;
		}

		// 説明を設定
		public void setExplanation( string _str )  {
			// Calling this after setExplanationArray switches back to FIXED; the array is kept but
			// no longer read.
			explanationType = EXPLANATION_TYPE.FIXED;
			explanationText = _str;
		}
		public void setExplanationArray( string[] _array ) {
			explanationType      = EXPLANATION_TYPE.CHANGE;
			explanationTextArray = _array;
		}
		public string getExplanationText() {
			// With CHANGE, a bool setting given a two-entry array maps false to entry 0 and true
			// to entry 1. A value outside the array throws.
			if( explanationType == EXPLANATION_TYPE.CHANGE ) {
				return explanationTextArray[currentValue];
			}
			return explanationText;
		}

		// 値の段階
		public void setSettingTypeNumber( int _max, string _textMin, string _textMax ) {
			settingType        = SETTING_TYPE.VALUE_NUMBER;
			valueMax           = _max;
			this.textMin       = _textMin;
			this.textMax       = _textMax;
		}
		// プレビューその他可変部分を表示するかのフラグ
		public void setShowControlAreaFlag( bool _flag ) {
			showControlAreaViewFlag = _flag;
		}
		// 値の文字列
		public void setSettingTypeText( string[] textArray ) {
			settingType    = SETTING_TYPE.VALUE_TEXT;
			valueTextArray = textArray;
			// valueMax becomes the number of choices, so three strings give 3 while valid values
			// run 0 to 2.
			valueMax = textArray.Length;
		}
		// 現在の値の文字列を取得する
		public string getCurrentValueText() {
			int current = currentValue;
			string strValue = null;
			// MOVE returns null. VALUE_NUMBER returns the int as decimal text. VALUE_TEXT returns
			// the array entry and throws if currentValue is out of range.
			switch( settingType ) {
			case SETTING_TYPE.MOVE:
				break;
			case SETTING_TYPE.VALUE_NUMBER:
				strValue = current.ToString();
				break;
			case SETTING_TYPE.VALUE_TEXT:
				strValue = valueTextArray[ current ];
				break;
			}
			return strValue;
		}

		// bool value
		public void setBool( bool value ) {
			if( value ) {
				currentValue = 1;
			}
			else {
				currentValue = 0;
			}
		}
		public bool getBool() {
			// Any non-zero value reads as true, so a 2 stored by setInt also counts as true.
			if( currentValue == 0 ) {
				return false;
			}
			return true;
		}

		// Int value
		public void setInt( int value ) {
			// Not checked against valueMax.
			currentValue = value;
		}
		public int getInt() {
			return currentValue;
		}

		// ポップアップメニューを選択したときに呼ばれる
		public void pushedPopupMenu( int _pushedIndex ) {
			// MOVE ignores the index. Both value kinds store it unchanged, whether it came from a
			// button or from the slider.
			switch( settingType ) {
			case SETTING_TYPE.MOVE:
				break;
			case SETTING_TYPE.VALUE_NUMBER:
			case SETTING_TYPE.VALUE_TEXT:
				currentValue = _pushedIndex;
				break;
			}
		}
		// ポップアップメニュー不要のタイプかどうかをチェックする
		public bool isMoveType() {
			if( settingType == SETTING_TYPE.MOVE ) {
				return true;
			}
			return false;
		}
		// タイプの取得
		public SETTING_TYPE getSettingType() {
			return this.settingType;
		}

		// 最大値を取得
		public int getValueMax() {
			return valueMax;
		}
		public string getValueTextArray( int index ) {
			return valueTextArray[index];
		}
		public int getCurrentValue() {
			return this.currentValue;
		}
		public string getTextMin() {
			return this.textMin;
		}
		public string getTextMax() {
			return this.textMax;
		}
		public bool getShowControlAreaFlag() {
			return showControlAreaViewFlag;
		}

		public EXPLANATION_TYPE getExplanationType() {
			return this.explanationType;
		}
	}
}
