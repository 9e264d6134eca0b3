/*
 * Builds and fills one row of the raid reward table: the raid name, the participant count, the
 * completion time, the result text and icon, and an optional reward button. A cell gets its
 * children in one of two ways. CreateObjects builds them from scratch, or Duplicate binds to an
 * existing object's children by position. SetData then fills in the text and chooses the icon and
 * button state from a UIRaidItemData. The button state stored by SetData decides whether
 * GetPushedButtonFlag reports a press, so SetData must run before hit tests can succeed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Briletro;

namespace Briletro
{
	/// <summary>
	/// レイド討伐報酬メニューのテーブルビューセル
	/// </summary>
	public class LegacyUIRaidItem : LegacyUITableViewItemBase
	{
		/// <summary>
		/// セルの横幅
		/// </summary>
		public const int Width = 512;
		/// <summary>
		/// セルの縦幅
		/// </summary>
		public const int Height = 136;

		/// <summary>
		/// ボタンの状態のタイプ
		/// </summary>
		private enum ButtonType
		{
			Invisible,	// 非表示
			Visible,	// 表示
		}

		/// <summary>
		/// 表示中のデータ
		/// </summary>
		public UIRaidItemData data;

		/// <summary>
		/// ボタンのタイプ
		/// </summary>
		private ButtonType _buttonType;

		/// <summary>
		/// ベース枠
		/// </summary>
		private LegacyUIRawImage _baseImage;
		/// <summary>
		/// 枠の内側の横線
		/// </summary>
		private LegacyUIRawImage _lineImage;
		/// <summary>
		/// 討伐状況のステータスアイコン
		/// </summary>
		private LegacyUIRawImage _killStatusImage;
		
		/// <summary>
		/// レイド名テキスト
		/// </summary>
		private CustomText _raidNameText;
		/// <summary>
		/// 討伐参加数テキスト
		/// </summary>
		private CustomText _joinCountText;
		/// <summary>
		/// 討伐完了日時テキスト
		/// </summary>
		private CustomText _killTimeText;
		/// <summary>
		/// 討伐記録テキスト
		/// </summary>
		private CustomText _raidStatusText;
		
		/// <summary>
		/// 報酬を受け取るボタンのテキスト
		/// </summary>
		private CustomText _buttonText;
		/// <summary>
		/// 報酬を受け取るボタンの画像
		/// </summary>
		private LegacyUIRawImage _buttonImage;

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public LegacyUIRaidItem()
		{
		}

		/// <summary>
		/// 親を指定してのコンストラクタ
		/// </summary>
		/// <param name="parent">親</param>
		public LegacyUIRaidItem(RectTransform parent) : base(parent)
		{
			// The child positions set in CreateObjects are offsets measured from this upper-left
			// anchor, or from the corner anchor each child picks.
			rectTransform.SetAnchor(RectTransformAnchor.UpperLeft);
		}

		/// <summary>
		/// オブジェクトを生成し、アタッチする
		/// </summary>
		/// <param name="uiCreator">UI生成クラス</param>
		public void CreateObjects(LegacyUICreator uiCreator)
		{
			// リソースを読み込む
			Texture2D commonTex = UIResource.getResource(UIPreset.GetCommonTexture()) as Texture2D;
			// The status icon is drawn from the localized texture; every other image in the cell
			// uses the common texture.
			Texture2D localizeTex = UIResource.getResource(UIPreset.GetLocalizeTexture()) as Texture2D;

			// テキストの色
			Color textColor = UIPreset.GetNormalTextColor();
			
			// ベース枠を生成する
			_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
			_baseImage.SetParent(rectTransform);
			_baseImage.SetAnchor(RectTransformAnchor.Center);
			_baseImage.SetImage(commonTex);
			_baseImage.SetUVPixel(Width, 88, 56, 56);
			// The 24-pixel borders keep the corner regions unstretched when the 56x56 source area
			// is scaled to 512 by 140.
			_baseImage.SetNinePatchBorder(24, 24, 24, 24);
			_baseImage.SetSize(Width, Height + 4);	// 角丸２ドットを含んでいるので、高さを補正
			
			// 枠の内側の横線
			_lineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
			_lineImage.SetParent(rectTransform);
			_lineImage.SetAnchor(RectTransformAnchor.Center);
			_lineImage.SetImage(commonTex);
			_lineImage.SetUVPixel(536, 496, 24, 8);
			// Only the left and right borders are fixed, so the 392-pixel width stretches just the
			// middle of the 24x8 source.
			_lineImage.SetNinePatchBorder(8, 0, 8, 0);
			_lineImage.SetSize(392, 8);
			_lineImage.SetPosition(48, 17);
			
			// 報酬を受け取るボタンを生成する
			_buttonImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
			_buttonImage.SetParent(rectTransform);
			_buttonImage.SetAnchor(RectTransformAnchor.LowerRight);
			_buttonImage.SetImage(commonTex);
			_buttonImage.SetSize(104, 48);
			// The button is anchored to the lower-right corner, so its negative x offset moves it
			// left from the right edge.
			_buttonImage.SetPosition(-76, 56);
			
			// 討伐状況のステータスアイコン
			_killStatusImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
			_killStatusImage.SetParent(rectTransform);
			_killStatusImage.SetAnchor(RectTransformAnchor.UpperLeft);
			_killStatusImage.SetImage(localizeTex);
			_killStatusImage.SetSize(96, 24);
			// The y value -(4 + 26) = -30 places the icon 30 pixels below the top edge.
			_killStatusImage.SetPosition(58, -(4 + 26));
			
			// レイド名
			_raidNameText = uiCreator.CreateClipRectText();
			_raidNameText.rectTransform.SetAnchor(RectTransformAnchor.UpperLeft);
			_raidNameText.alignment = TextAnchor.UpperLeft;
			_raidNameText.transform.SetParent( rectTransform,false);
			_raidNameText.color = textColor;
			_raidNameText.SetFontSize(22);
			var raidNameTextSize = new Vector2(264, 22);
			_raidNameText.rectTransform.sizeDelta = raidNameTextSize;
			// Half the size is added to the offset, so with a centred pivot the box edge lands on
			// the given offset. Here x = 108 + 132 = 240 and y = -(25 + 11) = -36.
			_raidNameText.rectTransform.anchoredPosition = new Vector2(108 + raidNameTextSize.x * 0.5f, -(4 + 19 + 2 + raidNameTextSize.y * 0.5f));
			
			// 討伐参加数
			_joinCountText = uiCreator.CreateClipRectText();
			_joinCountText.rectTransform.SetAnchor(RectTransformAnchor.UpperRight);
			_joinCountText.alignment = TextAnchor.UpperRight;
			_joinCountText.transform.SetParent( rectTransform,false);
			_joinCountText.color = textColor;
			_joinCountText.SetFontSize(22);
			var joinCountTextSize = new Vector2(110, 22);
			_joinCountText.rectTransform.sizeDelta = joinCountTextSize;
			// The x offset is mirrored for the upper-right anchor: -(28 + 55) = -83, so the
			// right-aligned text ends 28 pixels from the right edge, on the same row (-36) as the
			// raid name.
			_joinCountText.rectTransform.anchoredPosition = new Vector2(-(28 + joinCountTextSize.x * 0.5f), -(4 + 19 + 2 + joinCountTextSize.y * 0.5f));

			// 討伐完了日時
			_killTimeText = uiCreator.CreateClipRectText();
			_killTimeText.rectTransform.SetAnchor(RectTransformAnchor.UpperLeft);
			_killTimeText.alignment = TextAnchor.UpperLeft;
			_killTimeText.transform.SetParent( rectTransform,false);
			_killTimeText.color = textColor;
			_killTimeText.SetFontSize(22);
			var killTimeTextSize = new Vector2(286, 22);
			_killTimeText.rectTransform.sizeDelta = killTimeTextSize;
			// x = 19 + 143 = 162 and y = -(55 + 11) = -66, which puts the completion time on the
			// second line below the name row.
			_killTimeText.rectTransform.anchoredPosition = new Vector2(19 + killTimeTextSize.x * 0.5f, -(24 + 22 + 9 + killTimeTextSize.y * 0.5f));
			
			// 討伐記録
			_raidStatusText = uiCreator.CreateClipRectText();
			_raidStatusText.rectTransform.SetAnchor(RectTransformAnchor.UpperLeft);
			_raidStatusText.alignment = TextAnchor.UpperLeft;
			_raidStatusText.transform.SetParent( rectTransform,false);
			_raidStatusText.color = textColor;
			_raidStatusText.SetFontSize(22);
			var raidStatusTextSize = new Vector2(286, 22);
			_raidStatusText.rectTransform.sizeDelta = raidStatusTextSize;
			// This row uses the same x as the completion time, but its y is -(77 + 11) = -88,
			// which is 22 pixels lower.
			_raidStatusText.rectTransform.anchoredPosition = new Vector2(19 + raidStatusTextSize.x * 0.5f, -(24 + 22 + 31 + raidStatusTextSize.y * 0.5f));

			// 報酬を受け取るボタン内のテキストを生成する
			_buttonText = uiCreator.CreateClipRectText();
			_buttonText.transform.SetParent( rectTransform,false);
			_buttonText.rectTransform.SetAnchor(RectTransformAnchor.LowerRight);
			_buttonText.alignment = TextAnchor.MiddleCenter;
			_buttonText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_buttonText.SetOutlineEnabled(true);
			_buttonText.SetFontSize(22);
			var buttonTextSize = new Vector2(66, 22);
			_buttonText.rectTransform.sizeDelta = buttonTextSize;
			// With x = -(44 + 33) = -77 and y = 47 + 11 = 58, the text centre sits close to the
			// button image at (-76, 56).
			_buttonText.rectTransform.anchoredPosition = new Vector2(-(44 + buttonTextSize.x * 0.5f), 44 + 3 + buttonTextSize.y * 0.5f);
			
			// The cell size is set only after all children are attached. It uses the unadjusted
			// 512x136, while the base frame is 4 pixels taller.
			SetSize(Width, Height);
		}
		
		/// <summary>
		/// UIリソースと、その子の参照を取得する
		/// </summary>
		/// <param name="parent">親</param>
		/// <param name="res">生成で使用したオブジェクト</param>
		public void Duplicate(RectTransform parent, GameObject res)
		{
			// Duplicate creates no new objects: it takes over the given object and only rebuilds
			// the field references.
			_parent = parent;
			gameObject = res;
			rectTransform = res.GetComponent<RectTransform>();
			
			rectTransform.SetParent(parent, false);
			
			// Children are read by index in the same order CreateObjects attaches them, so both
			// methods must change together or fields will bind to the wrong component.
			int index = 0;
			Transform resTrans = res.transform;
			
			_baseImage = new LegacyUIRawImage(resTrans.GetChild(index++).GetComponent<RawImage>());
			_lineImage = new LegacyUIRawImage(resTrans.GetChild(index++).GetComponent<RawImage>());
			_buttonImage = new LegacyUIRawImage(resTrans.GetChild(index++).GetComponent<RawImage>());
			_killStatusImage = new LegacyUIRawImage(resTrans.GetChild(index++).GetComponent<RawImage>());
			_raidNameText = resTrans.GetChild(index++).GetComponent<CustomText>();
			_joinCountText = resTrans.GetChild(index++).GetComponent<CustomText>();
			_killTimeText = resTrans.GetChild(index++).GetComponent<CustomText>();
			_raidStatusText = resTrans.GetChild(index++).GetComponent<CustomText>();
			_buttonText = resTrans.GetChild(index++).GetComponent<CustomText>();
		}
		
		/// <summary>
		/// データを表示する
		/// </summary>
		/// <param name="data">データ</param>
		/// <param name="message">メッセージ</param>
		public void SetData(UIRaidItemData data, FieldMessageResource message)
		{
			// The data is kept in a field so that code outside the cell can see which row was
			// tapped.
			this.data = data;
			
			// レイド名セット
			string name = "";
			// If enemyData is null, the raid name is left as an empty string.
			if(data.enemyData != null){
				name = message.displayNameMessage.GetMessage(data.enemyData.nameId);
			}
			
			_raidNameText.text = name;
			
			// 討伐参加人数セット
			_joinCountText.text = TextUtil.Replace( message.raidRewardMenuMessage.GetMessage(RaidRewardMenuMsgNo.RAID_REWARD_MENU_MSG_JOIN_COUNT), data.joinCount.ToString() );
			
			// 討伐完了日時セット
			SetKillTime(ServerTime.UtcTicksToLocalTime(data.killTimeTick), message);
			
			// 未受取り報酬の有無
			bool haveReward = false;
			// The loop scans every entry and does not stop early. An empty rewardStatus array
			// leaves haveReward false and hides the button, and the array must be non-null.
			for(int i = 0; i < data.rewardStatus.Length; i++)
			{
				var status = data.rewardStatus[i].ReceiveStatus;
				
				// A reward is treated as pending when its status is either of these two values.
				// Every other status counts as already handled.
				if(status == RaidRewardParameter.ReceivesStatus.UNACQUIRED || status == RaidRewardParameter.ReceivesStatus.STAY_RECEIVE){
					haveReward = true;
				}
			}
			
			// 討伐状況セット
			string raidStatusStr;
			// Only Success picks one of the two win messages, depending on pending rewards. Any
			// other KillStatus falls to the lose message and its icon.
			if(data.destroyed == UIRaidItemData.KillStatus.Success){
				if(haveReward){
					raidStatusStr = message.raidRewardMenuMessage.GetMessage(RaidRewardMenuMsgNo.RAID_REWARD_MENU_MSG_WIN_BATTLE);
				}else{
					raidStatusStr = message.raidRewardMenuMessage.GetMessage(RaidRewardMenuMsgNo.RAID_REWARD_MENU_MSG_WIN_BATTLE_RECEIVED);
				}
				
				// 表示するテクスチャを設定
				_killStatusImage.SetUVPixel(896, 688, 96, 24);
			}else{
				// The lose icon comes from the source area 24 pixels below the win icon, which is
				// one icon height lower.
				raidStatusStr = message.raidRewardMenuMessage.GetMessage(RaidRewardMenuMsgNo.RAID_REWARD_MENU_MSG_LOSE_BATTLE);
				
				// 表示するテクスチャを設定
				_killStatusImage.SetUVPixel(896, 712, 96, 24);
			}
			
			_raidStatusText.text = raidStatusStr;
			
			// 報酬を受け取るセルの表示に使う未受取報酬の有無
			if(haveReward){
				// The button is shown exactly when at least one reward is pending, so the same
				// flag drives both the result text and the button.
				SetButtonType(ButtonType.Visible, message);
			}else{
				SetButtonType(ButtonType.Invisible, message);
			}
		}
		
		/// <summary>
		/// ボタンが押されていたらtrue
		/// </summary>
		/// <param name="e">ポインタイベント</param>
		/// <returns>押されていたらtrue</returns>
		public bool GetPushedButtonFlag(PointerEventData e)
		{
			// _buttonType starts at its default, Invisible, so this returns false until SetData
			// shows the button.
			if (_buttonType == ButtonType.Visible)
			{
				// The hit test uses the camera of the press event, so the point is converted in
				// the same camera space the press happened in.
				if (_buttonImage.GetRectTransform().RectangleContainsScreenPoint(e.position, e.pressEventCamera))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// 討伐完了日時をセットする
		/// テキストに年月日時を入れるだけ
		/// </summary>
		/// <param name="killTime">討伐完了時間</param>
		/// <param name="message">メッセージ</param>
		private void SetKillTime(DateTime killTime, FieldMessageResource message)
		{
			// The tick value was already converted to local time by SetData. Seconds are dropped,
			// and only year to minute reach the text.
			int year = killTime.Year;
			int month = killTime.Month;
			int day = killTime.Day;
			int hourOfDay = killTime.Hour;
			int minute = killTime.Minute;
			// The date and the time are formatted separately, then substituted into the message
			// template in that order.
			_killTimeText.text = TextUtil.Replace(
				message.raidRewardMenuMessage.GetMessage(RaidRewardMenuMsgNo.RAID_REWARD_MENU_MSG_KILL_TIME),
				TextUtil.GetTimeStringYMD(year, month, day),
				TextUtil.GetTimeStringHM(hourOfDay, minute)
			);
		}

		/// <summary>
		/// ボタンのタイプをセットする
		/// </summary>
		/// <param name="type">セットしたいタイプ</param>
		/// <param name="message">メッセージ</param>
		private void SetButtonType(ButtonType type, FieldMessageResource message)
		{
			// The type is stored before the switch so that GetPushedButtonFlag sees the new state
			// even when the button is hidden.
			_buttonType = type;
			
			switch(_buttonType)
			{
				// 非表示
				case ButtonType.Invisible:
					
					// Both the image and the text are deactivated, so a hidden button leaves
					// nothing drawn.
					_buttonImage.SetActive(false);
					_buttonText.SetActive(false);
					break;
					
				// 表示
				case ButtonType.Visible:
					
					// The source area, border, outline colour and label are set again on every
					// call, so a cell reused for another row always shows the full button.
					_buttonImage.SetUVPixel(584, 400, 56, 48);
					_buttonImage.SetNinePatchBorder(24, 0, 24, 0);
					_buttonImage.SetActive(true);
					
					_buttonText.SetOutlineColor(new Color32(180, 68, 1, 255));
					_buttonText.text = message.raidRewardMenuMessage.GetMessage(RaidRewardMenuMsgNo.RAID_REWARD_MENU_MSG_DISPLAY_REWARD);
					_buttonText.SetActive(true);
					
					break;
			}
		}
	}
}
