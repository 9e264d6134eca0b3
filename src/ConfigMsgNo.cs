/*
 * Holds fixed integer identifiers and nothing else: no state, no methods and no call order, so
 * callers only read the numbers. The identifiers come in blocks, one per configuration item. Most
 * blocks have a TITLE, HELP and DETAIL_HELP value in a row, then one value per option or range
 * end, such as OFF and ON or MIN and MAX. Values run from 1 to 251, then from 350 to 445, then
 * through the menu-window values from 1001, and end with a block at 3100. No value appears twice.
 * Because every member is a const, its value is built into any code that reads it at compile time,
 * so renumbering needs that code rebuilt too.
 */
namespace Briletro
{
	/// <summary>
	/// A static class can't be instantiated, so members are read as ConfigMsgNo.NAME. C# does not
	/// flag two constants that share a value, so a new block has to take numbers not already used
	/// here.
	/// </summary>
	public static class ConfigMsgNo
	{
		#region CAMERA

		//カメラ
		public const int CONFIG_MSG_CAMERA_TITLE = 1;
		/// <summary>
		/// This camera heading takes the three values 1 to 3 and has no option values. Sound
		/// (58-60), draw detail (76-78), setting wizard (168-170) and other (215-217) have the same
		/// heading-only shape.
		/// </summary>
		public const int CONFIG_MSG_CAMERA_HELP = 2;
		public const int CONFIG_MSG_CAMERA_DETAIL_HELP = 3;


		//カメラ操作の手
		public const int CONFIG_MSG_CAMERA_CONTROL_HAND_TITLE = 4;
		/// <summary>
		/// Here the first option comes right after DETAIL_HELP (6 + 1 = 7), so this two-option
		/// block covers 4 to 8.
		/// </summary>
		public const int CONFIG_MSG_CAMERA_CONTROL_HAND_HELP = 5;
		public const int CONFIG_MSG_CAMERA_CONTROL_HAND_DETAIL_HELP = 6;
		public const int CONFIG_MSG_CAMERA_CONTROL_HAND_ONE_HAND = 7;
		public const int CONFIG_MSG_CAMERA_CONTROL_HAND_SPLIT = 8;


		//カメラ距離
		public const int CONFIG_MSG_CAMERA_DISTANCE_TITLE = 9;
		/// <summary>
		/// A two-option block takes five values in a row, so the next block starts at TITLE plus
		/// five: 9 + 5 = 14.
		/// </summary>
		public const int CONFIG_MSG_CAMERA_DISTANCE_HELP = 10;
		public const int CONFIG_MSG_CAMERA_DISTANCE_DETAIL_HELP = 11;
		public const int CONFIG_MSG_CAMERA_DISTANCE_NEAR = 12;
		public const int CONFIG_MSG_CAMERA_DISTANCE_FAR = 13;


		//カメラ未整
		public const int CONFIG_MSG_CAMERA_UPDOWN_ROTATE_TITLE = 14;
		/// <summary>
		/// The options here are DEFAULT and REVERSE (17 and 18). The left/right block just below
		/// uses the same two option names at 22 and 23.
		/// </summary>
		public const int CONFIG_MSG_CAMERA_UPDOWN_ROTATE_HELP = 15;
		public const int CONFIG_MSG_CAMERA_UPDOWN_ROTATE_DETAIL_HELP = 16;
		public const int CONFIG_MSG_CAMERA_UPDOWN_ROTATE_DEFAULT = 17;
		public const int CONFIG_MSG_CAMERA_UPDOWN_ROTATE_REVERSE = 18;


		/// <summary>
		/// The left/right rotation block, 19 to 23, has no heading comment of its own but has the
		/// same five-value shape as the up/down block.
		/// </summary>
		public const int CONFIG_MSG_CAMERA_LEFTRIGHT_ROTATE_TITLE = 19;
		public const int CONFIG_MSG_CAMERA_LEFTRIGHT_ROTATE_HELP = 20;
		public const int CONFIG_MSG_CAMERA_LEFTRIGHT_ROTATE_DETAIL_HELP = 21;
		public const int CONFIG_MSG_CAMERA_LEFTRIGHT_ROTATE_DEFAULT = 22;
		public const int CONFIG_MSG_CAMERA_LEFTRIGHT_ROTATE_REVERSE = 23;


		//カメラ回転速度
		public const int CONFIG_MSG_CAMERA_ROTATE_SPEED_TITLE = 24;
		/// <summary>
		/// A three-option block takes six values, 24 to 29, so the next block starts at 30.
		/// </summary>
		public const int CONFIG_MSG_CAMERA_ROTATE_SPEED_HELP = 25;
		public const int CONFIG_MSG_CAMERA_ROTATE_SPEED_DETAIL_HELP = 26;
		public const int CONFIG_MSG_CAMERA_ROTATE_SPEED_LOW = 27;
		public const int CONFIG_MSG_CAMERA_ROTATE_SPEED_MIDDLE = 28;
		public const int CONFIG_MSG_CAMERA_ROTATE_SPEED_HIGH = 29;


		//カメラの操作範囲
		public const int CONFIG_MSG_CAMERA_AREA_TITLE = 30;
		public const int CONFIG_MSG_CAMERA_AREA_HELP = 31;
		public const int CONFIG_MSG_CAMERA_AREA_DETAIL_HELP = 32;
		public const int CONFIG_MSG_CAMERA_AREA_NARROW = 33;
		public const int CONFIG_MSG_CAMERA_AREA_WIDE = 34;


		//移動パッドとカメラ操作を独立する
		public const int CONFIG_MSG_CAMERA_MOVE_AND_CAMERA_TITLE = 35;
		/// <summary>
		/// This block also uses DEFAULT and REVERSE as option names (38 and 39), like the two
		/// rotation blocks above.
		/// </summary>
		public const int CONFIG_MSG_CAMERA_MOVE_AND_CAMERA_HELP = 36;
		public const int CONFIG_MSG_CAMERA_MOVE_AND_CAMERA_DETAIL_HELP = 37;
		public const int CONFIG_MSG_CAMERA_MOVE_AND_CAMERA_DEFAULT = 38;
		public const int CONFIG_MSG_CAMERA_MOVE_AND_CAMERA_REVERSE = 39;


		//移動パッドとカメラ操作を別々の手
		public const int CONFIG_MSG_CAMERA_SPLIT_MOVE_AND_CAMERA_TITLE = 40;
		/// <summary>
		/// This block breaks the usual shape. LANDSCAPE (43) and PORTRAIT (44) are followed by a
		/// second heading triplet named PORTRAIT_TITLE, so the block spans 40 to 47 and has two
		/// headings.
		/// </summary>
		public const int CONFIG_MSG_CAMERA_SPLIT_MOVE_AND_CAMERA_HELP = 41;
		public const int CONFIG_MSG_CAMERA_SPLIT_MOVE_AND_CAMERA_DETAIL_HELP = 42;
		public const int CONFIG_MSG_CAMERA_SPLIT_MOVE_AND_CAMERA_LANDSCAPE = 43;


		/// <summary>
		/// PORTRAIT (44) is one below PORTRAIT_TITLE (45). In the other blocks, the option values
		/// come after their DETAIL_HELP value.
		/// </summary>
		public const int CONFIG_MSG_CAMERA_SPLIT_MOVE_AND_CAMERA_PORTRAIT = 44;
		public const int CONFIG_MSG_CAMERA_SPLIT_MOVE_AND_CAMERA_PORTRAIT_TITLE = 45;
		public const int CONFIG_MSG_CAMERA_SPLIT_MOVE_AND_CAMERA_PORTRAIT_HELP = 46;
		public const int CONFIG_MSG_CAMERA_SPLIT_MOVE_AND_CAMERA_PORTRAIT_DETAIL_HELP = 47;


		//常に対象を見る
		public const int CONFIG_MSG_CAMERA_TRACE_TITLE = 48;
		/// <summary>
		/// In every OFF/ON pair in the class, OFF is the lower value and ON is OFF plus one, here
		/// 51 and 52.
		/// </summary>
		public const int CONFIG_MSG_CAMERA_TRACE_HELP = 49;
		public const int CONFIG_MSG_CAMERA_TRACE_DETAIL_HELP = 50;
		public const int CONFIG_MSG_CAMERA_TRACE_OFF = 51;
		public const int CONFIG_MSG_CAMERA_TRACE_ON = 52;


		//対象を視る速度
		public const int CONFIG_MSG_CAMERA_TRACE_SPEED_TITLE = 53;
		/// <summary>
		/// MIN and MAX are two consecutive identifiers, like OFF and ON. The class holds no numeric
		/// range for the setting itself.
		/// </summary>
		public const int CONFIG_MSG_CAMERA_TRACE_SPEED_HELP = 54;
		public const int CONFIG_MSG_CAMERA_TRACE_SPEED_DETAIL_HELP = 55;
		public const int CONFIG_MSG_CAMERA_TRACE_SPEED_MIN = 56;
		public const int CONFIG_MSG_CAMERA_TRACE_SPEED_MAX = 57;

		#endregion //CAMERA


		#region SOUND
		//音
		public const int CONFIG_MSG_SOUND_TITLE = 58;
		/// <summary>
		/// The sound region runs from 58 to 75. The heading ends at 60, and three five-value volume
		/// blocks start at 61, 66 (61 + 5) and 71 (66 + 5).
		/// </summary>
		public const int CONFIG_MSG_SOUND_HELP = 59;
		public const int CONFIG_MSG_SOUND_DETAIL_HELP = 60;


		//背景音楽(BGM)の音量
		public const int CONFIG_MSG_BGM_VOLUME_TITLE = 61;
		/// <summary>
		/// The ambient volume block has the same five-value shape but sits outside this region, at
		/// 227-231.
		/// </summary>
		public const int CONFIG_MSG_BGM_VOLUME_HELP = 62;
		public const int CONFIG_MSG_BGM_VOLUME_DETAIL_HELP = 63;
		public const int CONFIG_MSG_BGM_VOLUME_MIN = 64;
		public const int CONFIG_MSG_BGM_VOLUME_MAX = 65;


		//効果音(SE)の音量
		public const int CONFIG_MSG_SE_VOLUME_TITLE = 66;
		public const int CONFIG_MSG_SE_VOLUME_HELP = 67;
		public const int CONFIG_MSG_SE_VOLUME_DETAIL_HELP = 68;
		public const int CONFIG_MSG_SE_VOLUME_MIN = 69;
		public const int CONFIG_MSG_SE_VOLUME_MAX = 70;


		//音声再生の音量
		public const int CONFIG_MSG_VOICE_VOLUME_TITLE = 71;
		public const int CONFIG_MSG_VOICE_VOLUME_HELP = 72;
		public const int CONFIG_MSG_VOICE_VOLUME_DETAIL_HELP = 73;
		public const int CONFIG_MSG_VOICE_VOLUME_MIN = 74;
		public const int CONFIG_MSG_VOICE_VOLUME_MAX = 75;
		#endregion


		#region DRAW_DETAIL
		//描画詳細
		public const int CONFIG_MSG_DRAW_DETAIL_TITLE = 76;
		/// <summary>
		/// The draw detail region covers 76 to 166. Its heading triplet is followed by many option
		/// blocks of different lengths.
		/// </summary>
		public const int CONFIG_MSG_DRAW_DETAIL_HELP = 77;
		public const int CONFIG_MSG_DRAW_DETAIL_DETAIL_HELP = 78;


		//画面の向き
		public const int CONFIG_MSG_SCREEN_ORIENTATION_TITLE = 79;
		/// <summary>
		/// Seven options (82-88) follow the triplet 79-81. The block therefore spans ten values,
		/// and the shadow block starts at 89.
		/// </summary>
		public const int CONFIG_MSG_SCREEN_ORIENTATION_HELP = 80;
		public const int CONFIG_MSG_SCREEN_ORIENTATION_DETAIL_HELP = 81;
		public const int CONFIG_MSG_SCREEN_ORIENTATION_AUTO = 82;
		public const int CONFIG_MSG_SCREEN_ORIENTATION_PORTRAIT = 83;
		public const int CONFIG_MSG_SCREEN_ORIENTATION_REVERSE_PORTRAIT = 84;
		public const int CONFIG_MSG_SCREEN_ORIENTATION_SENSOR_PORTRAIT = 85;
		public const int CONFIG_MSG_SCREEN_ORIENTATION_LANDSCAPE = 86;
		public const int CONFIG_MSG_SCREEN_ORIENTATION_REVERSE_LANDSCAPE = 87;
		public const int CONFIG_MSG_SCREEN_ORIENTATION_SENSOR_LANDSCAPE = 88;


		//影
		public const int CONFIG_MSG_SHADOW_TITLE = 89;
		/// <summary>
		/// The option named DETAIL (94) is a separate value from DETAIL_HELP (91), even though the
		/// names overlap.
		/// </summary>
		public const int CONFIG_MSG_SHADOW_HELP = 90;
		public const int CONFIG_MSG_SHADOW_DETAIL_HELP = 91;
		public const int CONFIG_MSG_SHADOW_NONE = 92;
		public const int CONFIG_MSG_SHADOW_SIMPLE = 93;
		public const int CONFIG_MSG_SHADOW_DETAIL = 94;


		//ブルーム
		public const int CONFIG_MSG_BLOOM_TITLE = 95;
		public const int CONFIG_MSG_BLOOM_HELP = 96;
		public const int CONFIG_MSG_BLOOM_DETAIL_HELP = 97;
		public const int CONFIG_MSG_BLOOM_OFF = 98;
		public const int CONFIG_MSG_BLOOM_ON = 99;


		//エフェクト表示
		public const int CONFIG_MSG_EFFECT_VISIBLE_TITLE = 100;
		public const int CONFIG_MSG_EFFECT_VISIBLE_HELP = 101;
		public const int CONFIG_MSG_EFFECT_VISIBLE_DETAIL_HELP = 102;
		public const int CONFIG_MSG_EFFECT_VISIBLE_OFF = 103;
		public const int CONFIG_MSG_EFFECT_VISIBLE_ON = 104;


		//地図表示
		public const int CONFIG_MSG_MAP_VISIBLE_TITLE = 105;
		/// <summary>
		/// MAP_VISIBLE (105-109) and MINIMAP_VISIBLE (162-166) are separate blocks with distinct
		/// values.
		/// </summary>
		public const int CONFIG_MSG_MAP_VISIBLE_HELP = 106;
		public const int CONFIG_MSG_MAP_VISIBLE_DETAIL_HELP = 107;
		public const int CONFIG_MSG_MAP_VISIBLE_OFF = 108;
		public const int CONFIG_MSG_MAP_VISIBLE_ON = 109;


		//ピントぼかし（被写界震度）
		public const int CONFIG_MSG_DOF_TITLE = 110;
		public const int CONFIG_MSG_DOF_HELP = 111;
		public const int CONFIG_MSG_DOF_DETAIL_HELP = 112;
		public const int CONFIG_MSG_DOF_OFF = 113;
		public const int CONFIG_MSG_DOF_ON = 114;


		//アンチエイリアシング
		public const int CONFIG_MSG_ANTI_ALIASING_TITLE = 115;
		public const int CONFIG_MSG_ANTI_ALIASING_HELP = 116;
		public const int CONFIG_MSG_ANTI_ALIASING_DETAIL_HELP = 117;
		public const int CONFIG_MSG_ANTI_ALIASING_OFF = 118;
		public const int CONFIG_MSG_ANTI_ALIASING_ON = 119;


		//マップサイズ
		public const int CONFIG_MSG_MINIMAP_SIZE_TITLE = 120;
		/// <summary>
		/// Minimap size takes 120 to 124, with MIN at 123 and MAX at 124.
		/// </summary>
		public const int CONFIG_MSG_MINIMAP_SIZE_HELP = 121;
		public const int CONFIG_MSG_MINIMAP_SIZE_DETAIL_HELP = 122;
		public const int CONFIG_MSG_MINIMAP_SIZE_MIN = 123;
		public const int CONFIG_MSG_MINIMAP_SIZE_MAX = 124;


		//画質制限
		public const int CONFIG_MSG_DRAW_LIMIT_TITLE = 125;
		public const int CONFIG_MSG_DRAW_LIMIT_HELP = 126;
		public const int CONFIG_MSG_DRAW_LIMIT_DETAIL_HELP = 127;
		/// <summary>
		/// These four options run from VERY_HIGH at 128 down to LOW at 131, so a lower number names
		/// a higher level.
		/// </summary>
		public const int CONFIG_MSG_DRAW_LIMIT_VERY_HIGH = 128;
		public const int CONFIG_MSG_DRAW_LIMIT_HIGH = 129;
		public const int CONFIG_MSG_DRAW_LIMIT_MIDDLE = 130;
		public const int CONFIG_MSG_DRAW_LIMIT_LOW = 131;


		//画面タッチ時のエフェクト
		public const int CONFIG_MSG_TOUCH_EFFECT_TITLE = 132;
		public const int CONFIG_MSG_TOUCH_EFFECT_HELP = 133;
		public const int CONFIG_MSG_TOUCH_EFFECT_DETAIL_HELP = 134;
		public const int CONFIG_MSG_TOUCH_EFFECT_OFF = 135;
		public const int CONFIG_MSG_TOUCH_EFFECT_ON = 136;


		//人数制限
		public const int CONFIG_MSG_VISIBLE_PERSON_NUM_TITLE = 137;
		/// <summary>
		/// The person, enemy and NPC count blocks are parallel MIN/MAX blocks starting at 137, 142
		/// and 147, five apart.
		/// </summary>
		public const int CONFIG_MSG_VISIBLE_PERSON_NUM_HELP = 138;
		public const int CONFIG_MSG_VISIBLE_PERSON_NUM_DETAIL_HELP = 139;
		public const int CONFIG_MSG_VISIBLE_PERSON_NUM_MIN = 140;
		public const int CONFIG_MSG_VISIBLE_PERSON_NUM_MAX = 141;


		//敵表示数制限
		public const int CONFIG_MSG_VISIBLE_ENEMY_NUM_TITLE = 142;
		public const int CONFIG_MSG_VISIBLE_ENEMY_NUM_HELP = 143;
		public const int CONFIG_MSG_VISIBLE_ENEMY_NUM_DETAIL_HELP = 144;
		public const int CONFIG_MSG_VISIBLE_ENEMY_NUM_MIN = 145;
		public const int CONFIG_MSG_VISIBLE_ENEMY_NUM_MAX = 146;


		//NPC表示数制限
		public const int CONFIG_MSG_VISIBLE_NPC_NUM_TITLE = 147;
		public const int CONFIG_MSG_VISIBLE_NPC_NUM_HELP = 148;
		public const int CONFIG_MSG_VISIBLE_NPC_NUM_DETAIL_HELP = 149;
		public const int CONFIG_MSG_VISIBLE_NPC_NUM_MIN = 150;
		public const int CONFIG_MSG_VISIBLE_NPC_NUM_MAX = 151;


		//足音
		public const int CONFIG_MSG_FOOT_STEP_TITLE = 152;
		public const int CONFIG_MSG_FOOT_STEP_HELP = 153;
		public const int CONFIG_MSG_FOOT_STEP_DETAIL_HELP = 154;
		public const int CONFIG_MSG_FOOT_STEP_OFF = 155;
		public const int CONFIG_MSG_FOOT_STEP_ON = 156;


		/// <summary>
		/// The software keyboard block (157-161) has no heading comment and sits inside the draw
		/// detail region.
		/// </summary>
		public const int CONFIG_MSG_SOFTWARE_KEYBOARD_TITLE = 157;
		public const int CONFIG_MSG_SOFTWARE_KEYBOARD_HELP = 158;
		public const int CONFIG_MSG_SOFTWARE_KEYBOARD_DETAIL_HELP = 159;
		public const int CONFIG_MSG_SOFTWARE_KEYBOARD_OFF = 160;
		public const int CONFIG_MSG_SOFTWARE_KEYBOARD_ON = 161;


		//ミニマップ
		public const int CONFIG_MSG_MINIMAP_VISIBLE_TITLE = 162;
		/// <summary>
		/// Minimap visibility is the last block of the draw detail region, which ends at 166. The
		/// lone user dictionary value 167 follows it with no help or option values.
		/// </summary>
		public const int CONFIG_MSG_MINIMAP_VISIBLE_HELP = 163;
		public const int CONFIG_MSG_MINIMAP_VISIBLE_DETAIL_HELP = 164;
		public const int CONFIG_MSG_MINIMAP_VISIBLE_OFF = 165;
		public const int CONFIG_MSG_MINIMAP_VISIBLE_ON = 166;
		#endregion


		//辞書編集
		public const int CONFIG_MSG_USER_DICTIONARY = 167;


		#region SETTING_WIZARD
		//セッティングウィザード
		public const int CONFIG_MSG_SETTING_WIZARD_TITLE = 168;
		/// <summary>
		/// The setting wizard heading (168-170) has no option values, like the other heading-only
		/// triplets.
		/// </summary>
		public const int CONFIG_MSG_SETTING_WIZARD_HELP = 169;
		public const int CONFIG_MSG_SETTING_WIZARD_DETAIL_HELP = 170;
		#endregion


		// 戦闘カメラ
		public const int CONFIG_MSG_BATTLE_CAMERA_TYPE_TITLE = 171;
		/// <summary>
		/// These values hold only the first two battle camera types. Three more detail help values
		/// and TYPE_3 come later, at 223-226.
		/// </summary>
		public const int CONFIG_MSG_BATTLE_CAMERA_TYPE_HELP = 172;
		public const int CONFIG_MSG_BATTLE_CAMERA_TYPE_DETAIL_HELP = 173;
		public const int CONFIG_MSG_BATTLE_CAMERA_TYPE_1 = 174;
		public const int CONFIG_MSG_BATTLE_CAMERA_TYPE_2 = 175;


		//自動移動パッドの判定しきい値
		public const int CONFIG_MSG_MOVE_WALK_PAD_THRESHOLD_TITLE = 176;
		/// <summary>
		/// The threshold block takes 176 to 180, with MIN at 179 and MAX at 180.
		/// </summary>
		public const int CONFIG_MSG_MOVE_WALK_PAD_THRESHOLD_HELP = 177;
		public const int CONFIG_MSG_MOVE_WALK_PAD_THRESHOLD_DETAIL_HELP = 178;
		public const int CONFIG_MSG_MOVE_WALK_PAD_THRESHOLD_MIN = 179;
		public const int CONFIG_MSG_MOVE_WALK_PAD_THRESHOLD_MAX = 180;


		//ミニマップ位置表示
		public const int CONFIG_MSG_MINIMAP_PLAYER_POS_VISIBLE_TITLE = 181;
		public const int CONFIG_MSG_MINIMAP_PLAYER_POS_VISIBLE_HELP = 182;
		public const int CONFIG_MSG_MINIMAP_PLAYER_POS_VISIBLE_DETAIL_HELP = 183;
		public const int CONFIG_MSG_MINIMAP_PLAYER_POS_VISIBLE_OFF = 184;
		public const int CONFIG_MSG_MINIMAP_PLAYER_POS_VISIBLE_ON = 185;


		//アバター表示名
		public const int CONFIG_MSG_DISPLAYNAME_TITLE = 186;
		/// <summary>
		/// This block has four options, 189 to 192, so it spans 186 to 192.
		/// </summary>
		public const int CONFIG_MSG_DISPLAYNAME_HELP = 187;
		public const int CONFIG_MSG_DISPLAYNAME_DETAIL_HELP = 188;
		public const int CONFIG_MSG_DISPLAYNAME_HIDE = 189;
		public const int CONFIG_MSG_DISPLAYNAME_NAME_ONLY = 190;
		public const int CONFIG_MSG_DISPLAYNAME_USER_ID_ONLY = 191;
		public const int CONFIG_MSG_DISPLAYNAME_NAME_AND_USER_ID = 192;


		/// <summary>
		/// These two values, 193 and 194, have no TITLE, HELP or DETAIL_HELP of their own.
		/// </summary>
		public const int CONFIG_MSG_CAMERA_CONTROL_AREA_PLAYER = 193;
		public const int CONFIG_MSG_CAMERA_CONTROL_AREA_CAMERA = 194;



		//アバター頭表示
		public const int CONFIG_MSG_VISIBLE_HEAD_AVATAR_TITLE = 195;
		/// <summary>
		/// The head display block takes 195 to 199, and its options are extended later by two
		/// values at 213 and 214.
		/// </summary>
		public const int CONFIG_MSG_VISIBLE_HEAD_AVATAR_HELP = 196;
		public const int CONFIG_MSG_VISIBLE_HEAD_AVATAR_DETAIL_HELP = 197;
		public const int CONFIG_MSG_VISIBLE_HEAD_AVATAR_INVISIBLE = 198;
		public const int CONFIG_MSG_VISIBLE_HEAD_AVATAR_VISIBLE = 199;

		//ボイスダウンロードを行う
		public const int CONFIG_MSG_VOICE_DOWNLOAD_TITLE = 200;
		public const int CONFIG_MSG_VOICE_DOWNLOAD_HELP = 201;
		public const int CONFIG_MSG_VOICE_DOWNLOAD_DETAIL_HELP = 202;
		public const int CONFIG_MSG_VOICE_DOWNLOAD_OFF = 203;
		public const int CONFIG_MSG_VOICE_DOWNLOAD_ON = 204;


		//画面解像度
		public const int CONFIG_MSG_SCREEN_RESOLUTION_TITLE = 205;
		/// <summary>
		/// Five options run from VERY_HIGH at 208 down to VERY_LOW at 212, the same high-to-low
		/// order as the draw limit block.
		/// </summary>
		public const int CONFIG_MSG_SCREEN_RESOLUTION_HELP = 206;
		public const int CONFIG_MSG_SCREEN_RESOLUTION_DETAIL_HELP = 207;
		public const int CONFIG_MSG_SCREEN_RESOLUTION_VERY_HIGH = 208;
		public const int CONFIG_MSG_SCREEN_RESOLUTION_HIGH = 209;
		public const int CONFIG_MSG_SCREEN_RESOLUTION_MIDDLE = 210;
		public const int CONFIG_MSG_SCREEN_RESOLUTION_LOW = 211;
		public const int CONFIG_MSG_SCREEN_RESOLUTION_VERY_LOW = 212;


		//アバター頭表示
		public const int CONFIG_MSG_VISIBLE_HEAD_AVATAR_VISIBLE_PLAYER = 213;
		/// <summary>
		/// VISIBLE_PARTNER (214) is the last extra head display option. The full option set is 198,
		/// 199, 213 and 214.
		/// </summary>
		public const int CONFIG_MSG_VISIBLE_HEAD_AVATAR_VISIBLE_PARTNER = 214;

		//その他
		public const int CONFIG_MSG_OTHER_TITLE = 215;
		/// <summary>
		/// The other heading takes 215 to 217 and, like the camera heading, has no option values.
		/// </summary>
		public const int CONFIG_MSG_OTHER_HELP = 216;
		public const int CONFIG_MSG_OTHER_DETAIL_HELP = 217;

		// 自動介護
		public const int CONFIG_MSG_AUTO_ASSISTANT_TITLE = 218;
		/// <summary>
		/// This is a standard five-value on/off block: title 218, OFF 221, ON 222.
		/// </summary>
		public const int CONFIG_MSG_AUTO_ASSISTANT_HELP = 219;
		public const int CONFIG_MSG_AUTO_ASSISTANT_DETAIL_HELP = 220;
		public const int CONFIG_MSG_AUTO_ASSISTANT_OFF = 221;
		public const int CONFIG_MSG_AUTO_ASSISTANT_ON = 222;
		
		// 戦闘カメラ
		public const int CONFIG_MSG_BATTLE_CAMERA_TYPE_DETAIL_HELP_1 = 223;
		public const int CONFIG_MSG_BATTLE_CAMERA_TYPE_DETAIL_HELP_2 = 224;
		public const int CONFIG_MSG_BATTLE_CAMERA_TYPE_DETAIL_HELP_3 = 225;
		public const int CONFIG_MSG_BATTLE_CAMERA_TYPE_3 = 226;
		
		//環境音(Ambient)の音量
		public const int CONFIG_MSG_AMBIENT_VOLUME_TITLE = 227;
		/// <summary>
		/// Ambient volume has the same five-value MIN/MAX shape as the BGM, SE and voice blocks,
		/// but it comes after them in numbering.
		/// </summary>
		public const int CONFIG_MSG_AMBIENT_VOLUME_HELP = 228;
		public const int CONFIG_MSG_AMBIENT_VOLUME_DETAIL_HELP = 229;
		public const int CONFIG_MSG_AMBIENT_VOLUME_MIN = 230;
		public const int CONFIG_MSG_AMBIENT_VOLUME_MAX = 231;

		// カメラドラッグ
		public const int CONFIG_MSG_CAMERA_CONTROL_DRAG_TYPE_TITLE = 232;
		/// <summary>
		/// The two drag options are DRAG at 235 and STICK at 236.
		/// </summary>
		public const int CONFIG_MSG_CAMERA_CONTROL_DRAG_TYPE_HELP = 233;
		public const int CONFIG_MSG_CAMERA_CONTROL_DRAG_TYPE_DETAIL_HELP = 234;
		public const int CONFIG_MSG_CAMERA_CONTROL_DRAG_TYPE_DRAG = 235;
		public const int CONFIG_MSG_CAMERA_CONTROL_DRAG_TYPE_STICK = 236;

		//ミニマップのNPC/PC表示
		public const int CONFIG_MSG_NPCPC_TITLE = 237;
		public const int CONFIG_MSG_NPCPC_HELP = 238;
		public const int CONFIG_MSG_NPCPC_DETAIL_HELP = 239;
		public const int CONFIG_MSG_NPCPC_OFF = 240;
		public const int CONFIG_MSG_NPCPC_ON = 241;

		//自動走行
		public const int CONFIG_MSG_AUTORUN_CONTROL_TYPE_TITLE = 242;
		public const int CONFIG_MSG_AUTORUN_CONTROL_TYPE_HELP = 243;
		public const int CONFIG_MSG_AUTORUN_CONTROL_TYPE_DETAIL_HELP = 244;
		public const int CONFIG_MSG_AUTORUN_CONTROL_TYPE_OFF = 245;
		public const int CONFIG_MSG_AUTORUN_CONTROL_TYPE_ON = 246;

		//武器表示有無
		public const int CONFIG_MSG_VISIBLE_WEAPON_AVATAR_TITLE = 247;
		/// <summary>
		/// This block ends at 251. The next value in the class is 350, so 252 to 349 are not
		/// assigned here.
		/// </summary>
		public const int CONFIG_MSG_VISIBLE_WEAPON_AVATAR_HELP = 248;
		public const int CONFIG_MSG_VISIBLE_WEAPON_AVATAR_DETAIL_HELP = 249;
		public const int CONFIG_MSG_VISIBLE_WEAPON_AVATAR_INVISIBLE = 250;
		public const int CONFIG_MSG_VISIBLE_WEAPON_AVATAR_VISIBLE = 251;

		//チャットログ
		public const int CONFIG_MSG_CHAT_LOG_OFF = 350;
		/// <summary>
		/// OFF (350) and ON (351) come before the chat log triplets. They are the only option
		/// values among the chat log identifiers up to 401.
		/// </summary>
		public const int CONFIG_MSG_CHAT_LOG_ON = 351;

		/// <summary>
		/// Each chat log block from here holds only TITLE, HELP and DETAIL_HELP. So the blocks
		/// start three apart: 352, 355, 358 and so on.
		/// </summary>
		public const int CONFIG_MSG_CHAT_LOG_QUEST_TITLE = 352;
		public const int CONFIG_MSG_CHAT_LOG_QUEST_HELP = 353;
		public const int CONFIG_MSG_CHAT_LOG_QUEST_DETAIL_HELP = 354;

		public const int CONFIG_MSG_CHAT_LOG_MISSION_TITLE = 355;
		public const int CONFIG_MSG_CHAT_LOG_MISSION_HELP = 356;
		public const int CONFIG_MSG_CHAT_LOG_MISSION_DETAIL_HELP = 357;

		public const int CONFIG_MSG_CHAT_LOG_ACHIEVE_TITLE = 358;
		public const int CONFIG_MSG_CHAT_LOG_ACHIEVE_HELP = 359;
		public const int CONFIG_MSG_CHAT_LOG_ACHIEVE_DETAIL_HELP = 360;

		public const int CONFIG_MSG_CHAT_LOG_BATTLE_TITLE = 361;
		public const int CONFIG_MSG_CHAT_LOG_BATTLE_HELP = 362;
		public const int CONFIG_MSG_CHAT_LOG_BATTLE_DETAIL_HELP = 363;

		public const int CONFIG_MSG_CHAT_LOG_LIKE_TITLE = 364;
		public const int CONFIG_MSG_CHAT_LOG_LIKE_HELP = 365;
		public const int CONFIG_MSG_CHAT_LOG_LIKE_DETAIL_HELP = 366;

		public const int CONFIG_MSG_CHAT_LOG_JOB_CHANGE_TITLE = 367;
		public const int CONFIG_MSG_CHAT_LOG_JOB_CHANGE_HELP = 368;
		public const int CONFIG_MSG_CHAT_LOG_JOB_CHANGE_DETAIL_HELP = 369;

		public const int CONFIG_MSG_CHAT_LOG_JOB_LEVEL_UP_TITLE = 370;
		public const int CONFIG_MSG_CHAT_LOG_JOB_LEVEL_UP_HELP = 371;
		public const int CONFIG_MSG_CHAT_LOG_JOB_LEVEL_UP_DETAIL_HELP = 372;

		public const int CONFIG_MSG_CHAT_LOG_ITEM_TITLE = 373;
		public const int CONFIG_MSG_CHAT_LOG_ITEM_HELP = 374;
		public const int CONFIG_MSG_CHAT_LOG_ITEM_DETAIL_HELP = 375;

		public const int CONFIG_MSG_CHAT_LOG_MONEY_TITLE = 376;
		public const int CONFIG_MSG_CHAT_LOG_MONEY_HELP = 377;
		public const int CONFIG_MSG_CHAT_LOG_MONEY_DETAIL_HELP = 378;

		public const int CONFIG_MSG_CHAT_LOG_FIELD_BUFF_TITLE = 379;
		public const int CONFIG_MSG_CHAT_LOG_FIELD_BUFF_HELP = 380;
		public const int CONFIG_MSG_CHAT_LOG_FIELD_BUFF_DETAIL_HELP = 381;

		public const int CONFIG_MSG_CHAT_LOG_SCREEN_SHOT_TITLE = 382;
		public const int CONFIG_MSG_CHAT_LOG_SCREEN_SHOT_HELP = 383;
		public const int CONFIG_MSG_CHAT_LOG_SCREEN_SHOT_DETAIL_HELP = 384;

		/// <summary>
		/// The camera trace angle block (385-389) sits in the numbering between the SCREEN_SHOT
		/// triplet (382-384) and the SAY triplet (390-392).
		/// </summary>
		public const int CONFIG_MSG_CAMERA_TRACE_ANGLE_TITLE = 385;
		public const int CONFIG_MSG_CAMERA_TRACE_ANGLE_HELP = 386;
		public const int CONFIG_MSG_CAMERA_TRACE_ANGLE_DETAIL_HELP = 387;
		public const int CONFIG_MSG_CAMERA_TRACE_ANGLE_NARROW = 388;
		public const int CONFIG_MSG_CAMERA_TRACE_ANGLE_WIDE = 389;

		/// <summary>
		/// The chat log triplets go on from 390 in steps of three, up to PARTY at 399-401.
		/// </summary>
		public const int CONFIG_MSG_CHAT_LOG_SAY_TITLE = 390;
		public const int CONFIG_MSG_CHAT_LOG_SAY_HELP = 391;
		public const int CONFIG_MSG_CHAT_LOG_SAY_DETAIL_HELP = 392;

		public const int CONFIG_MSG_CHAT_LOG_GUILD_TITLE = 393;
		public const int CONFIG_MSG_CHAT_LOG_GUILD_HELP = 394;
		public const int CONFIG_MSG_CHAT_LOG_GUILD_DETAIL_HELP = 395;

		public const int CONFIG_MSG_CHAT_LOG_SYSTEM_TITLE = 396;
		public const int CONFIG_MSG_CHAT_LOG_SYSTEM_HELP = 397;
		public const int CONFIG_MSG_CHAT_LOG_SYSTEM_DETAIL_HELP = 398;

		public const int CONFIG_MSG_CHAT_LOG_PARTY_TITLE = 399;
		public const int CONFIG_MSG_CHAT_LOG_PARTY_HELP = 400;
		public const int CONFIG_MSG_CHAT_LOG_PARTY_DETAIL_HELP = 401;

		//チャットログウィンドウの透孔度色
		public const int CONFIG_MSG_CHAT_LOG_WINDOW_ALPHA_COLOR_TITLE = 402;
		/// <summary>
		/// The alpha color block ends at 406, and the next value is 412, so 407 to 411 are not
		/// assigned here.
		/// </summary>
		public const int CONFIG_MSG_CHAT_LOG_WINDOW_ALPHA_COLOR_HELP = 403;
		public const int CONFIG_MSG_CHAT_LOG_WINDOW_ALPHA_COLOR_DETAIL_HELP = 404;
		public const int CONFIG_MSG_CHAT_LOG_WINDOW_ALPHA_COLOR_MIN = 405;
		public const int CONFIG_MSG_CHAT_LOG_WINDOW_ALPHA_COLOR_MAX = 406;


		//武器表示有無
		public const int CONFIG_MSG_VISIBLE_MOTION_WEAPON_TITLE = 412;
		/// <summary>
		/// There is no single DETAIL_HELP here. Each of the three options has its own detail help
		/// value in the same order, so option = detail help + 3, for example 414 + 3 = 417 for
		/// INVISIBLE.
		/// </summary>
		public const int CONFIG_MSG_VISIBLE_MOTION_WEAPON_HELP = 413;
		public const int CONFIG_MSG_VISIBLE_MOTION_WEAPON_DETAIL_HELP_INVISIBLE = 414;
		public const int CONFIG_MSG_VISIBLE_MOTION_WEAPON_DETAIL_HELP_VISIBLE = 415;
		public const int CONFIG_MSG_VISIBLE_MOTION_WEAPON_DETAIL_HELP_VISIBLE_PARTY = 416;
		
		public const int CONFIG_MSG_VISIBLE_MOTION_WEAPON_INVISIBLE = 417;
		public const int CONFIG_MSG_VISIBLE_MOTION_WEAPON_VISIBLE = 418;
		public const int CONFIG_MSG_VISIBLE_MOTION_WEAPON_VISIBLE_PARTY = 419;

		//装飾品表示有無
		public const int CONFIG_MSG_VISIBLE_MOTION_ACCESSORY_TITLE = 420;
		/// <summary>
		/// The accessory block uses the same layout: detail helps 422-424 and options 425-427,
		/// again three apart.
		/// </summary>
		public const int CONFIG_MSG_VISIBLE_MOTION_ACCESSORY_HELP = 421;
		public const int CONFIG_MSG_VISIBLE_MOTION_ACCESSORY_DETAIL_HELP_INVISIBLE = 422;
		public const int CONFIG_MSG_VISIBLE_MOTION_ACCESSORY_DETAIL_HELP_VISIBLE = 423;
		public const int CONFIG_MSG_VISIBLE_MOTION_ACCESSORY_DETAIL_HELP_VISIBLE_PARTY = 424;
		
		public const int CONFIG_MSG_VISIBLE_MOTION_ACCESSORY_INVISIBLE = 425;
		public const int CONFIG_MSG_VISIBLE_MOTION_ACCESSORY_VISIBLE = 426;
		public const int CONFIG_MSG_VISIBLE_MOTION_ACCESSORY_VISIBLE_PARTY = 427;

		//頭部表示有無
		public const int CONFIG_MSG_VISIBLE_MOTION_HEAD_TITLE = 428;
		/// <summary>
		/// The head block repeats the layout: detail helps 430-432 pair with options 433-435.
		/// </summary>
		public const int CONFIG_MSG_VISIBLE_MOTION_HEAD_HELP = 429;
		public const int CONFIG_MSG_VISIBLE_MOTION_HEAD_DETAIL_HELP_INVISIBLE = 430;
		public const int CONFIG_MSG_VISIBLE_MOTION_HEAD_DETAIL_HELP_VISIBLE = 431;
		public const int CONFIG_MSG_VISIBLE_MOTION_HEAD_DETAIL_HELP_VISIBLE_PARTY = 432;
		
		public const int CONFIG_MSG_VISIBLE_MOTION_HEAD_INVISIBLE = 433;
		public const int CONFIG_MSG_VISIBLE_MOTION_HEAD_VISIBLE = 434;
		public const int CONFIG_MSG_VISIBLE_MOTION_HEAD_VISIBLE_PARTY = 435;

		//ショップ表示有無
		public const int CONFIG_MSG_VISIBLE_SHOP_ICON_TITLE = 436;
		/// <summary>
		/// The shop icon block goes back to a single DETAIL_HELP (438) and two options, 439 and
		/// 440.
		/// </summary>
		public const int CONFIG_MSG_VISIBLE_SHOP_ICON_HELP = 437;
		public const int CONFIG_MSG_VISIBLE_SHOP_ICON_DETAIL_HELP = 438;
		public const int CONFIG_MSG_VISIBLE_SHOP_ICON_INVISIBLE = 439;
		public const int CONFIG_MSG_VISIBLE_SHOP_ICON_VISIBLE = 440;

		//パートナー会話表示有無
		public const int CONFIG_MSG_VISIBLE_PARTNER_TALK_TITLE = 441;
		/// <summary>
		/// Partner talk (441-445) holds the highest value below the menu-window identifiers.
		/// </summary>
		public const int CONFIG_MSG_VISIBLE_PARTNER_TALK_HELP = 442;
		public const int CONFIG_MSG_VISIBLE_PARTNER_TALK_DETAIL_HELP = 443;
		public const int CONFIG_MSG_VISIBLE_PARTNER_TALK_INVISIBLE = 444;
		public const int CONFIG_MSG_VISIBLE_PARTNER_TALK_VISIBLE = 445;
		
		#region MENU_WINDOW

		//コンフィグメニュー見出し
		public const int CONFIG_MENU_MSG_ROOT_TITLE = 1001;

		//コンフィグメニュー　サイドメニュー名称
		public const int CONFIG_MENU_MSG_SIDE_MENU_CAMERA = 1002;
		/// <summary>
		/// The side menu names follow the root title at 1001 in a row, up to 1008. The close button
		/// (2001) and the explanation heading (3001) each start their own thousand.
		/// </summary>
		public const int CONFIG_MENU_MSG_SIDE_MENU_DRAW_DETAIL = 1003;
		public const int CONFIG_MENU_MSG_SIDE_MENU_SOUND = 1004;
		public const int CONFIG_MENU_MSG_SIDE_MENU_SETTING_WIZARD = 1005;
		public const int CONFIG_MENU_MSG_SIDE_MENU_EDIT_USER_DIC = 1006;
		public const int CONFIG_MENU_MSG_SIDE_MENU_OTHER = 1007;
		public const int CONFIG_MENU_MSG_SIDE_MENU_CHAT_LOG = 1008;

		//コンフィグメニュー　ボタン名称
		public const int CONFIG_MENU_MSG_CONFIG_WINDOW_BUTTON_CLOSE = 2001;


		//コンフィグメニュー　説明右ペイン　見出し名称
		public const int CONFIG_MENU_MSG_EXPLANATION_TITLE = 3001;

		#endregion

		// 決闘要求受付
		public const int CONFIG_MSG_DUEL_ACCEPT_TITLE = 3100;
		/// <summary>
		/// The duel block starts at 3100, above every menu-window value. Its OFF and ON are 3103
		/// and 3104.
		/// </summary>
		public const int CONFIG_MSG_DUEL_ACCEPT_HELP = 3101;
		public const int CONFIG_MSG_DUEL_ACCEPT_DETAIL_HELP = 3102;
		public const int CONFIG_MSG_DUEL_ACCEPT_OFF = 3103;
		public const int CONFIG_MSG_DUEL_ACCEPT_ON = 3104;


	}
}
