/*
 * Every setting is one int slot of _values indexed by Item. Typed getters cast or test that slot,
 * and every write goes through Set, which raises _changed only when the stored number actually
 * differs. The constructor fills _defaults, copies them in with SetDefault and then clears the
 * flag, so a fresh object reports no change. SaveBinary and LoadBinary exchange the slots as
 * 32-bit integers through BinaryWriter and BinaryReader, and loading also goes through Set.
 * Setting a value never touches the engine by itself; ApplyAll and the other Apply methods must be
 * called to push values to Unity, Hardware and SoundManager.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// ユーザーのコンフィグ (カメラ・描画・サウンド・チャット・各種確認フラグ)。
	/// 値は項目番号ごとの int で持ち、ファイルには (項目番号, 値) の組で書く。
	/// ファイルに無い項目は読み込み前の値 (SetDefault のデフォルト) のまま残る。
	/// </summary>
	public partial class ConfigData
	{
		/// <summary>
		/// Written as the first int of every file; LoadBinary returns without changing anything on
		/// any other number, so bumping it makes every existing file be ignored.
		/// </summary>
		private const int Version = 1;

		// 項目番号 (ファイルに書く番号なので並びを変えないこと)
		private enum Item
		{
			/// <summary>
			/// Members number from 0 in declaration order, and LoadBinary maps the saved numbers
			/// straight back to these names.
			/// </summary>
			CameraControlHand,
			CameraControlDrag,
			CameraDistance,
			CameraReversalXAxis,
			CameraReversalYAxis,
			CameraTrace,
			CameraTraceSpeed,
			CameraTraceAngle,
			CameraRotationSpeed,
			CameraArea,
			InvertMoveAndCamera,
			SplitMoveAndCameraLandscape,
			SplitMoveAndCameraPortrait,
			BattleCamera,
			ScreenOrientation,
			ScreenResolution,
			Shadow,
			Bloom,
			EffectVisible,
			MapVisible,
			CutsceneDoF,
			AntiAliasing,
			MinimapVisible,
			MinimapSize,
			MinimapPlayerPosVisible,
			TargetFrameRate,
			TouchEffect,
			VisiblePersonNum,
			VisibleEnemyNum,
			VisibleNpcNum,
			FootEffect,
			DisplayName,
			HeadAvatarVisible,
			WeaponAvatarVisible,
			VisibleMotionWeapon,
			VisibleMotionAccessory,
			VisibleMotionHead,
			ShopIconVisible,
			PartnerTalkVisible,
			VolumeBGM,
			VolumeSE,
			VolumeVoice,
			VolumeAmbient,
			VoiceDownload,
			ChatFilter,				// ChatType ごとのビット (立っていれば表示)
			ChatCategoryFilter,		// ChatCategory ごとのビット (立っていれば表示)
			ChatLogWindowAlphaColor,
			ChatLogWindowVisibleStartup,
			ChatSpeakType,
			SoftwareKeyboard,
			CapsLock,
			MoveWalkPadThreshold,
			AutoAssistant,
			DuelEnable,
			NpcPc,
			AutoRunControl,
			GroupBattleHelpConfirmed,
			FirstJobChangeConfirm,
			/// <summary>
			/// Max is not a setting: it sizes _values and _defaults (58 slots). Appending new items
			/// just before it keeps old files readable. The new slots keep their default because
			/// older files carry no pair for them.
			/// </summary>
			Max,
		}

		// 描画上限 (TargetFrameRateType 順) とロード中のフレームレート
		private static readonly int[] FrameRates = { 60, 45, 30, 20 };
		/// <summary>
		/// Used while any load request is outstanding, whatever TargetFrameRate says.
		/// </summary>
		private const int LoadFrameRate = 60;
		// 解像度の短辺 (ScreenResolutionType 順)
		private static readonly int[] ResolutionHeights = { 1080, 900, 720, 540, 360 };
		// カメラ回転速度ごとの回転角 (CameraRotationSpeedType 順)
		private static readonly float[] RotationAngles = { 45f, 90f, 135f };
		/// <summary>
		/// Fixed limit handed out by GetCameraTraceMaxAngle; it is neither stored in a slot nor
		/// saved.
		/// </summary>
		private const float CameraTraceMaxAngle = 90f;
		/// <summary>
		/// Volumes are stored as steps 0..10 and divided by this into a 0..1 bus volume.
		/// </summary>
		private const int VolumeMax = 10;

		// コンフィグ画面の項目ごとの項目番号 (チャットの表示はビットなので SetUIConfigValue で別に書く)
		private static readonly Dictionary<UIConfigData.ConfigTag, Item> UIConfigItems = new Dictionary<UIConfigData.ConfigTag, Item> {
			{ UIConfigData.ConfigTag.CAMERA_CONTROL_HAND, Item.CameraControlHand }, { UIConfigData.ConfigTag.CAMERA_CONTROL_DRAG, Item.CameraControlDrag },
			{ UIConfigData.ConfigTag.CAMERA_DISTANCE, Item.CameraDistance }, { UIConfigData.ConfigTag.CAMERA_REVERSAL_X_AXIS, Item.CameraReversalXAxis },
			{ UIConfigData.ConfigTag.CAMERA_REVERSAL_Y_AXIS, Item.CameraReversalYAxis }, { UIConfigData.ConfigTag.CAMERA_TRACE, Item.CameraTrace },
			{ UIConfigData.ConfigTag.CAMERA_TRACE_SPEED, Item.CameraTraceSpeed }, { UIConfigData.ConfigTag.CAMERA_TRACE_ANGLE, Item.CameraTraceAngle },
			{ UIConfigData.ConfigTag.CAMERA_ROTATION_SPEED, Item.CameraRotationSpeed }, { UIConfigData.ConfigTag.CAMERA_AREA, Item.CameraArea },
			{ UIConfigData.ConfigTag.CAMERA_INVERT_MOVE_AND_CAMERA, Item.InvertMoveAndCamera }, { UIConfigData.ConfigTag.CAMERA_SPLIT_MOVE_AND_CAMERA, Item.SplitMoveAndCameraLandscape },
			{ UIConfigData.ConfigTag.CAMERA_SPLIT_MOVE_AND_CAMERA_PORTRAIT, Item.SplitMoveAndCameraPortrait }, { UIConfigData.ConfigTag.CAMERA_BATTLE_CAMERA_TYPE, Item.BattleCamera },
			{ UIConfigData.ConfigTag.DRAW_DETAIL_SCREEN_ORIENTATION, Item.ScreenOrientation }, { UIConfigData.ConfigTag.DRAW_DETAIL_SCREEN_RESOLUTION, Item.ScreenResolution },
			{ UIConfigData.ConfigTag.DRAW_DETAIL_SHADOW, Item.Shadow }, { UIConfigData.ConfigTag.DRAW_DETAIL_BLOOM, Item.Bloom },
			{ UIConfigData.ConfigTag.DRAW_DETAIL_EFFECT_VISIBLE, Item.EffectVisible }, { UIConfigData.ConfigTag.DRAW_DETAIL_MAP_VISIBLE, Item.MapVisible },
			{ UIConfigData.ConfigTag.DRAW_DETAIL_DOF, Item.CutsceneDoF }, { UIConfigData.ConfigTag.DRAW_DETAIL_ANTI_ALIASING, Item.AntiAliasing },
			{ UIConfigData.ConfigTag.DRAW_DETAIL_MINIMAP_VISIBLE, Item.MinimapVisible }, { UIConfigData.ConfigTag.DRAW_DETAIL_MINIMAP_SIZE, Item.MinimapSize },
			{ UIConfigData.ConfigTag.DRAW_DETAIL_MINIMAP_PLAYER_POS_VISIBLE, Item.MinimapPlayerPosVisible }, { UIConfigData.ConfigTag.DRAW_DETAIL_DRAW_LIMIT, Item.TargetFrameRate },
			{ UIConfigData.ConfigTag.DRAW_DETAIL_TOUCH_EFFECT, Item.TouchEffect }, { UIConfigData.ConfigTag.DRAW_DETAIL_PERSON_NUM, Item.VisiblePersonNum },
			{ UIConfigData.ConfigTag.DRAW_DETAIL_ENEMY_NUM, Item.VisibleEnemyNum }, { UIConfigData.ConfigTag.DRAW_DETAIL_NPC_NUM, Item.VisibleNpcNum },
			{ UIConfigData.ConfigTag.DRAW_DETAIL_FOOT_STEP, Item.FootEffect }, { UIConfigData.ConfigTag.DRAW_DETAIL_DISPLAYNAME, Item.DisplayName },
			{ UIConfigData.ConfigTag.DRAW_DETAIL_VISIBLE_HEAD_AVATAR, Item.HeadAvatarVisible }, { UIConfigData.ConfigTag.DRAW_DETAIL_VISIBLE_WEAPON_AVATAR, Item.WeaponAvatarVisible },
			{ UIConfigData.ConfigTag.DRAW_DETAIL_VISIBLE_MOTION_WEAPON, Item.VisibleMotionWeapon }, { UIConfigData.ConfigTag.DRAW_DETAIL_VISIBLE_MOTION_ACCESSORY, Item.VisibleMotionAccessory },
			{ UIConfigData.ConfigTag.DRAW_DETAIL_VISIBLE_MOTION_HEAD, Item.VisibleMotionHead }, { UIConfigData.ConfigTag.DRAW_DETAIL_VISIBLE_SHOP_ICON, Item.ShopIconVisible },
			{ UIConfigData.ConfigTag.DRAW_DETAIL_VISIBLE_PARTNER_TALK, Item.PartnerTalkVisible }, { UIConfigData.ConfigTag.SOUND_BGM, Item.VolumeBGM },
			{ UIConfigData.ConfigTag.SOUND_SE, Item.VolumeSE }, { UIConfigData.ConfigTag.SOUND_VOICE, Item.VolumeVoice },
			{ UIConfigData.ConfigTag.SOUND_AMBIENT, Item.VolumeAmbient }, { UIConfigData.ConfigTag.SOUND_VOICE_DOWNLOAD, Item.VoiceDownload },
			{ UIConfigData.ConfigTag.CHAT_LOG_WINDOW_ALPHA_COLOR, Item.ChatLogWindowAlphaColor }, { UIConfigData.ConfigTag.BASE_SOFTWARE_KEYBOARD, Item.SoftwareKeyboard },
			{ UIConfigData.ConfigTag.BASE_MOVE_WALK_PAD_THRESHOLD, Item.MoveWalkPadThreshold }, { UIConfigData.ConfigTag.ASSISTANT_ONOFF, Item.AutoAssistant },
			{ UIConfigData.ConfigTag.DUEL_ACCEPT_ONOFF, Item.DuelEnable }, { UIConfigData.ConfigTag.NPCPC_ONOFF, Item.NpcPc },
			{ UIConfigData.ConfigTag.AUTORUN_CONTROL_ONOFF, Item.AutoRunControl },
		};
		// チャットの発言の表示項目 (CHAT_FILTER_SAY から順に)
		private static readonly ChatType[] UIConfigChatTypes = { ChatType.Say, ChatType.Guild, ChatType.Party, ChatType.System };

		/// <summary>
		/// Current settings, exactly Item.Max long; LoadBinary checks incoming item numbers against
		/// this length.
		/// </summary>
		private int[] _values = new int[(int)Item.Max];
		/// <summary>
		/// Only the constructor and SetDefaultSoftwareKeyboardEnabled write here. Items the
		/// constructor skips keep 0 and so default to off or zero, for example CameraReversalXAxis,
		/// AntiAliasing, MinimapSize, SoftwareKeyboard and the two confirmation flags.
		/// </summary>
		private int[] _defaults = new int[(int)Item.Max];
		/// <summary>
		/// Raised by any Set that changes a slot, including during SetDefault and LoadBinary;
		/// cleared by the constructor and ClearChanged, not by SaveBinary.
		/// </summary>
		private bool _changed;
		/// <summary>
		/// Nesting count of load requests; while it is above zero, ApplyTargetFrameRate ignores the
		/// user's choice.
		/// </summary>
		private int _loadFrameRateRequest;

		public ConfigData()
		{
			// All SetDefaultValue calls must come before SetDefault, which copies _defaults into
			// _values.
			SetDefaultValue(Item.CameraControlHand, (int)CameraControlHandType.Split);
			SetDefaultValue(Item.CameraControlDrag, (int)CameraControlDragType.Drag);
			SetDefaultValue(Item.CameraDistance, 75);
			SetDefaultValue(Item.CameraTrace, 1);
			SetDefaultValue(Item.CameraTraceSpeed, 5);
			SetDefaultValue(Item.CameraTraceAngle, 30);
			SetDefaultValue(Item.CameraRotationSpeed, (int)CameraRotationSpeedType.Middle);
			SetDefaultValue(Item.CameraArea, 50);
			SetDefaultValue(Item.SplitMoveAndCameraLandscape, 1);
			SetDefaultValue(Item.BattleCamera, (int)BattleCameraType.Camera1);
			SetDefaultValue(Item.ScreenOrientation, (int)ScreenOrientationType.Auto);
			SetDefaultValue(Item.ScreenResolution, (int)ScreenResolutionType.High);
			SetDefaultValue(Item.Shadow, (int)ShadowType.Circle);
			SetDefaultValue(Item.Bloom, 1);
			SetDefaultValue(Item.EffectVisible, 1);
			SetDefaultValue(Item.MapVisible, 1);
			SetDefaultValue(Item.CutsceneDoF, 1);
			SetDefaultValue(Item.MinimapVisible, 1);
			SetDefaultValue(Item.MinimapPlayerPosVisible, 1);
			SetDefaultValue(Item.TargetFrameRate, (int)TargetFrameRateType.Middle);
			SetDefaultValue(Item.TouchEffect, 1);
			SetDefaultValue(Item.VisiblePersonNum, 20);
			SetDefaultValue(Item.VisibleEnemyNum, 20);
			SetDefaultValue(Item.VisibleNpcNum, 15);
			SetDefaultValue(Item.FootEffect, 1);
			SetDefaultValue(Item.DisplayName, (int)DisplayNameType.NameOnly);
			SetDefaultValue(Item.HeadAvatarVisible, (int)VisibleHeadAccessoryType.Visible);
			SetDefaultValue(Item.WeaponAvatarVisible, 1);
			SetDefaultValue(Item.VisibleMotionWeapon, (int)VisibleMotionWeaponType.Visible);
			SetDefaultValue(Item.VisibleMotionAccessory, (int)VisibleMotionAccessoryType.Visible);
			SetDefaultValue(Item.VisibleMotionHead, (int)VisibleMotionHeadType.Visible);
			SetDefaultValue(Item.ShopIconVisible, 1);
			SetDefaultValue(Item.PartnerTalkVisible, 1);
			SetDefaultValue(Item.VolumeBGM, 8);
			SetDefaultValue(Item.VolumeSE, 8);
			SetDefaultValue(Item.VolumeVoice, 8);
			SetDefaultValue(Item.VolumeAmbient, 8);
			SetDefaultValue(Item.VoiceDownload, 1);
			// -1 has every bit set in two's complement, so every ChatType and ChatCategory filter
			// reads as shown by default.
			SetDefaultValue(Item.ChatFilter, -1);
			SetDefaultValue(Item.ChatCategoryFilter, -1);
			SetDefaultValue(Item.ChatLogWindowAlphaColor, 70);
			SetDefaultValue(Item.ChatLogWindowVisibleStartup, 1);
			SetDefaultValue(Item.ChatSpeakType, (int)ChatType.Say);
			SetDefaultValue(Item.CapsLock, 1);
			SetDefaultValue(Item.MoveWalkPadThreshold, 50);
			SetDefaultValue(Item.AutoAssistant, 1);
			SetDefaultValue(Item.DuelEnable, 1);
			SetDefaultValue(Item.NpcPc, 1);
			SetDefaultValue(Item.AutoRunControl, 1);
			SetDefault();
			// SetDefault moved most slots away from their initial zero through Set and so raised
			// _changed; resetting it makes a new object count as unchanged.
			_changed = false;
		}

		private void SetDefaultValue(Item item, int value)
		{
			// Changes only the default; the current value stays as it is until SetDefault runs.
			_defaults[(int)item] = value;
		}

		private int Get(Item item)
		{
			// There is no range check: only real members below Max are valid indexes, and any
			// other cast value throws IndexOutOfRangeException.
			return _values[(int)item];
		}

		private bool GetBool(Item item)
		{
			// Any non-zero number reads as true, so a loaded 2 or -1 counts as on.
			return _values[(int)item] != 0;
		}

		private void Set(Item item, int value)
		{
			// Comparing first means writing back the same value does not mark the data as changed.
			if (_values[(int)item] != value) {
				_values[(int)item] = value;
				_changed = true;
			}
		}

		private void SetBool(Item item, bool b)
		{
			// Booleans are stored as exactly 1 or 0.
			Set(item, b ? 1 : 0);
		}

		//--------------------------------
		// 初期化・セーブ／ロード
		//--------------------------------
		// 全項目をデフォルトに戻す
		public void SetDefault()
		{
			for (int i = 0; i < _values.Length; i++) {
				// Going through Set marks the data changed only for slots that really differed
				// from their default.
				Set((Item)i, _defaults[i]);
			}
		}

		public void ClearChanged()
		{
			// The only reset besides the constructor; saving does not call it.
			_changed = false;
		}

		// 版, 項目数, (項目番号, 値) の組
		public byte[] SaveBinary()
		{
			// Layout, all little-endian 32-bit ints: Version, slot count, then one (index, value)
			// pair per slot. With 58 items that is 8 + 58 × 8 = 472 bytes.
			var stream = new MemoryStream();
			using (var writer = new BinaryWriter(stream)) {
				writer.Write(Version);
				writer.Write(_values.Length);
				for (int i = 0; i < _values.Length; i++) {
					// The index is written explicitly so the reader matches each value by number
					// rather than by position.
					writer.Write(i);
					writer.Write(_values[i]);
				}
			}
			// MemoryStream.ToArray still works after the writer has closed the stream, which is
			// why it is called outside the using block.
			return stream.ToArray();
		}

		// 知らない版のファイルは読まない。ファイルに無い項目と知らない項目番号は無視する
		public void LoadBinary(byte[] data)
		{
			using (var reader = new BinaryReader(new MemoryStream(data))) {
				// The length test runs first, so data shorter than the 8-byte header returns
				// before any read can throw. An unknown version also returns, leaving every value
				// untouched.
				if (data.Length < 8 || reader.ReadInt32() != Version) {
					return;
				}
				int count = reader.ReadInt32();
				// The stated count is only an upper bound, because the loop also stops once fewer
				// than 8 bytes remain. Example: 20 bytes with count 5 reads one pair (position 8
				// to 16), and then 16 + 8 > 20 ends the loop. A negative count reads nothing.
				for (int i = 0; i < count && reader.BaseStream.Position + 8 <= data.Length; i++) {
					int item = reader.ReadInt32();
					int value = reader.ReadInt32();
					// Numbers outside 0..57 are skipped and the value is stored as read. If the
					// same number appears twice, the later pair wins.
					if (item >= 0 && item < _values.Length) {
						Set((Item)item, value);
					}
				}
			}
		}

		//--------------------------------
		// 反映
		//--------------------------------
		public void ApplyScreenResolution()
		{
			// The enum's integer value indexes ResolutionHeights, so 0 gives 1080 and 4 gives 360;
			// ApplyAll does not include this call.
			Hardware.SetResolution(ResolutionHeights[(int)GetScreenResolutionType()]);
		}

		public void ApplyAll()
		{
			// Resolution and shadows are not part of this pass; ConfigMenuMain.Close follows
			// ApplyAll with the shadow call itself.
			ApplyScreenOrientation();
			ApplyTargetFrameRate();
			ApplyAntiAliasing();
			ApplyVolume();
			ApplyField();
		}

		// フィールド (カメラ・マップ) への反映は ConfigData.Field.cs
		partial void ApplyField();

		// 画面の向き (端末のみ)
		private void ApplyScreenOrientation()
		{
			// Orientation is left alone on non-mobile platforms.
			if (!Application.isMobilePlatform) {
				return;
			}
			// The stored int is cast straight to ScreenOrientationType. Auto and any value not
			// listed fall to default, which passes true for all four SetScreenAutoRotation flags.
			switch ((ScreenOrientationType)Get(Item.ScreenOrientation)) {
			case ScreenOrientationType.Portrait:
				Hardware.SetScreenOrientation(ScreenOrientation.Portrait);
				break;
			case ScreenOrientationType.ReversePortrait:
				Hardware.SetScreenOrientation(ScreenOrientation.PortraitUpsideDown);
				break;
			case ScreenOrientationType.SensorPortrait:
				Hardware.SetScreenAutoRotation(false, false, true, true);
				break;
			case ScreenOrientationType.Landscape:
				Hardware.SetScreenOrientation(ScreenOrientation.LandscapeLeft);
				break;
			case ScreenOrientationType.ReverseLandscape:
				Hardware.SetScreenOrientation(ScreenOrientation.LandscapeRight);
				break;
			default:
				Hardware.SetScreenAutoRotation(true, true, true, true);
				break;
			}
		}

		private void ApplyTargetFrameRate()
		{
			// Any outstanding load request wins: a stored rate index of 2 normally yields 30, but
			// 60 while loading. Indexes 0..3 map to 60, 45, 30 and 20.
			Application.targetFrameRate = _loadFrameRateRequest > 0 ? LoadFrameRate : FrameRates[(int)GetTargetFrameRateType()];
		}

		private void ApplyAntiAliasing()
		{
			// Antialiasing is on or off only: 4 samples or none.
			QualitySettings.antiAliasing = IsAntiAliasingEnabled() ? 4 : 0;
		}

		private void ApplyVolume()
		{
			// The cast happens before the division, so a stored 8 becomes 0.8 rather than the 0
			// that integer division would give.
			SoundManager.SetBusVolume(SoundManager.BusBGM, (float)GetVolumeBGM() / VolumeMax);
			SoundManager.SetBusVolume(SoundManager.BusSE, (float)GetVolumeSE() / VolumeMax);
			SoundManager.SetBusVolume(SoundManager.BusVoice, (float)GetVolumeVoice() / VolumeMax);
			SoundManager.SetBusVolume(SoundManager.BusAmbient, (float)GetVolumeAmbient() / VolumeMax);
		}

		// ロード中はフレームレートを上げる (Push と Pop は対で呼ぶ)
		public void PushFrameRateForLoadRequest()
		{
			// Applied at once, so the higher rate covers the load from its first frame.
			_loadFrameRateRequest++;
			ApplyTargetFrameRate();
		}

		public void PopFrameRateForLoadRequest()
		{
			// The guard keeps an unmatched Pop from driving the count negative. The user's rate
			// returns only when the last Push is popped; for example, two Pushes and one Pop stay
			// at 60.
			if (_loadFrameRateRequest > 0) {
				_loadFrameRateRequest--;
			}
			ApplyTargetFrameRate();
		}

		//--------------------------------
		// カメラ
		//--------------------------------
		public CameraControlHandType GetCameraControlHandType() { return (CameraControlHandType)Get(Item.CameraControlHand); }
		public CameraControlDragType GetCameraControlDragType() { return (CameraControlDragType)Get(Item.CameraControlDrag); }
		/// <summary>
		/// Only stores the distance; the camera picks it up on the next ApplyField through
		/// ApplyAll.
		/// </summary>
		public void SetCameraDistance(int value) { Set(Item.CameraDistance, value); }
		public bool IsCameraReversalXAxis() { return GetBool(Item.CameraReversalXAxis); }
		public bool IsCameraReversalYAxis() { return GetBool(Item.CameraReversalYAxis); }
		public bool IsCameraTrace() { return GetBool(Item.CameraTrace); }
		public int GetCameraTraceSpeed() { return Get(Item.CameraTraceSpeed); }
		public int GetCameraTraceAngle() { return Get(Item.CameraTraceAngle); }
		/// <summary>
		/// Returns the constant, not a stored item.
		/// </summary>
		public float GetCameraTraceMaxAngle() { return CameraTraceMaxAngle; }
		public CameraRotationSpeedType GetCameraRotationSpeedType() { return (CameraRotationSpeedType)Get(Item.CameraRotationSpeed); }
		/// <summary>
		/// The enum value indexes RotationAngles: 0 gives 45, 1 gives 90 and 2 gives 135 degrees.
		/// </summary>
		public float GetCameraRotationAngle() { return RotationAngles[(int)GetCameraRotationSpeedType()]; }
		// 0～100 (カメラ操作域の割合)
		public int GetCameraAreaValue() { return Get(Item.CameraArea); }
		public bool IsInvertMoveAndCamera() { return GetBool(Item.InvertMoveAndCamera); }
		public bool IsSplitMoveAndCameraLandscape() { return GetBool(Item.SplitMoveAndCameraLandscape); }
		public bool IsSplitMoveAndCameraPortrait() { return GetBool(Item.SplitMoveAndCameraPortrait); }
		public BattleCameraType GetBattleCameraType() { return (BattleCameraType)Get(Item.BattleCamera); }

		//--------------------------------
		// 描画
		//--------------------------------
		// コンフィグ画面の選択肢番号 (ScreenOrientationType の値)
		public int GetUIConfigCurrentScreenOrientation() { return Get(Item.ScreenOrientation); }
		public ScreenResolutionType GetScreenResolutionType() { return (ScreenResolutionType)Get(Item.ScreenResolution); }
		public ShadowType GetShadowType() { return (ShadowType)Get(Item.Shadow); }
		public bool IsBloomEnabled() { return GetBool(Item.Bloom); }
		public bool IsEffectVisible() { return GetBool(Item.EffectVisible); }
		public bool IsMapVisible() { return GetBool(Item.MapVisible); }
		public bool IsCutsceneDoFEnabled() { return GetBool(Item.CutsceneDoF); }
		public bool IsAntiAliasingEnabled() { return GetBool(Item.AntiAliasing); }
		public bool IsMinimapVisible() { return GetBool(Item.MinimapVisible); }
		public int GetMinimapSize() { return Get(Item.MinimapSize); }
		public bool IsMinimapPlayerPosVisible() { return GetBool(Item.MinimapPlayerPosVisible); }
		public TargetFrameRateType GetTargetFrameRateType() { return (TargetFrameRateType)Get(Item.TargetFrameRate); }
		public bool IsTouchEffectEnabled() { return GetBool(Item.TouchEffect); }
		public int GetVisiblePersonNum() { return Get(Item.VisiblePersonNum); }
		public int GetVisibleEnemyNum() { return Get(Item.VisibleEnemyNum); }
		public int GetVisibleNpcNum() { return Get(Item.VisibleNpcNum); }
		public bool IsFootEffectEnabled() { return GetBool(Item.FootEffect); }
		public DisplayNameType GetDisplayNameType() { return (DisplayNameType)Get(Item.DisplayName); }
		public VisibleHeadAccessoryType GetHeadAvatarVisibleType() { return (VisibleHeadAccessoryType)Get(Item.HeadAvatarVisible); }
		public bool IsWeaponAvatarVisible() { return GetBool(Item.WeaponAvatarVisible); }
		public VisibleMotionWeaponType GetVisibleMotionWeaponType() { return (VisibleMotionWeaponType)Get(Item.VisibleMotionWeapon); }
		public VisibleMotionAccessoryType GetVisibleMotionAccessoryType() { return (VisibleMotionAccessoryType)Get(Item.VisibleMotionAccessory); }
		public VisibleMotionHeadType GetVisibleMotionHeadType() { return (VisibleMotionHeadType)Get(Item.VisibleMotionHead); }
		public bool IsShopIconVisible() { return GetBool(Item.ShopIconVisible); }
		public bool IsPartnerTalkVisible() { return GetBool(Item.PartnerTalkVisible); }

		//--------------------------------
		// サウンド (0～10)
		//--------------------------------
		public int GetVolumeBGM() { return Get(Item.VolumeBGM); }
		public int GetVolumeSE() { return Get(Item.VolumeSE); }
		public int GetVolumeVoice() { return Get(Item.VolumeVoice); }
		public int GetVolumeAmbient() { return Get(Item.VolumeAmbient); }
		public bool IsVoiceDownload() { return GetBool(Item.VoiceDownload); }

		//--------------------------------
		// チャット・入力
		//--------------------------------
		public bool IsChatFilter(ChatType type) { return (Get(Item.ChatFilter) & (1 << (int)type)) != 0; }
		public bool IsChatCategoryFilter(ChatCategory category) { return (Get(Item.ChatCategoryFilter) & (1 << (int)category)) != 0; }
		// 0～100 (ログウィンドウの不透明度)
		public int GetChatLogWindowAlphaColor() { return Get(Item.ChatLogWindowAlphaColor); }
		public bool IsChatLogWindowVisibleStartup() { return GetBool(Item.ChatLogWindowVisibleStartup); }
		public void SetChatLogWindowVisibleStartup(bool b) { SetBool(Item.ChatLogWindowVisibleStartup, b); }
		public ChatType GetChatSpeakType() { return (ChatType)Get(Item.ChatSpeakType); }
		public void SetChatSpeakType(ChatType type) { Set(Item.ChatSpeakType, (int)type); }
		public bool IsSoftwareKeyboardEnabled() { return GetBool(Item.SoftwareKeyboard); }
		public void SetSoftwareKeyboardEnabled(bool b) { SetBool(Item.SoftwareKeyboard, b); }
		// SetDefault で戻る値を変える
		public void SetDefaultSoftwareKeyboardEnabled(bool b) { SetDefaultValue(Item.SoftwareKeyboard, b ? 1 : 0); }
		public bool IsCapsLockEnabled() { return GetBool(Item.CapsLock); }
		// 0～100 (歩き／走りの境目)
		public int GetMoveWalkPadThreshold() { return Get(Item.MoveWalkPadThreshold); }

		// コンフィグ画面で選んだ値を書く (カテゴリの表示は CHAT_FILTER_QUEST から ChatCategory 順)
		public void SetUIConfigValue(UIConfigData.ConfigTag tag, int value)
		{
			int bit = -1;
			Item item;
			// The tag ranges rely on the CHAT_FILTER tags being contiguous in
			// UIConfigData.ConfigTag; subtracting two enum values gives the int offset used as the
			// bit or array index.
			if (tag >= UIConfigData.ConfigTag.CHAT_FILTER_QUEST && tag <= UIConfigData.ConfigTag.CHAT_FILTER_SCREEN_SHOT) {
				item = Item.ChatCategoryFilter;
				// Category tags map to bits in ChatCategory order, so CHAT_FILTER_QUEST plus 2
				// becomes bit 2.
				bit = tag - UIConfigData.ConfigTag.CHAT_FILTER_QUEST;
			} else if (tag >= UIConfigData.ConfigTag.CHAT_FILTER_SAY && tag <= UIConfigData.ConfigTag.CHAT_FILTER_SYSTEM) {
				item = Item.ChatFilter;
				// The SAY..SYSTEM range must stay as long as UIConfigChatTypes (four tags),
				// because the offset indexes that array. The bit used is the ChatType's own value,
				// not the offset.
				bit = (int)UIConfigChatTypes[tag - UIConfigData.ConfigTag.CHAT_FILTER_SAY];
			} else if (!UIConfigItems.TryGetValue(tag, out item)) {
				// Tags missing from the table are ignored and nothing is written.
				return;
			}
			// For the filters, value is an on/off switch that is merged into the stored mask while
			// the other bits are kept. Example: clearing bit 2 of the default -1 gives -1 & ~4 =
			// -5.
			if (bit >= 0) {
				value = value != 0 ? Get(item) | (1 << bit) : Get(item) & ~(1 << bit);
			}
			Set(item, value);
		}

		//--------------------------------
		// その他
		//--------------------------------
		public bool IsAutoAssistantEnable() { return GetBool(Item.AutoAssistant); }
		public bool IsDuelEnable() { return GetBool(Item.DuelEnable); }
		public void SetDuelEnable(bool b) { SetBool(Item.DuelEnable, b); }
		public bool IsNpcPcEnabled() { return GetBool(Item.NpcPc); }
		public bool IsAutoRunControlEnabled() { return GetBool(Item.AutoRunControl); }
		public bool IsGroupBattleHelpConfirmed() { return GetBool(Item.GroupBattleHelpConfirmed); }
		public void SetGroupBattleHelpConfirmed(bool b) { SetBool(Item.GroupBattleHelpConfirmed, b); }
		public bool IsFirstJobChangeConfirm() { return GetBool(Item.FirstJobChangeConfirm); }
		public void SetFirstJobChangeConfirm(bool b) { SetBool(Item.FirstJobChangeConfirm, b); }
	}
}
