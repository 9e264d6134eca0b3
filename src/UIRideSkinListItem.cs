/*
 * Builds and drives one row of the ride skin list. CreateObjects builds five images and three
 * texts under the row's transform, and Duplicate binds the same fields to a cloned row by reading
 * its children back by position, so the creation order and the read order must match. SetData
 * copies one data entry into the row: the selection frame, the base tint, the select button's look
 * and label, the equipped icon and the two texts. GetPushedType hit-tests a pointer event against
 * the select button first and the base image second.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
	/// <summary>
	/// 騎獣スキンリストのリストアイテムクラス
	/// </summary>
	public class UIRideSkinListItem : LegacyUITableViewItemBase
	{
		/// <summary>横幅</summary>
		public const int Width = 512;

		/// <summary>縦幅</summary>
		public const int Height = 136;

		//! リストに表示するデータ
		public UIRideSkinListItemData itemData;

		//! ベースイメージ
		private LegacyUIRawImage uiBaseImage;

		//! 下線イメージ
		private LegacyUIRawImage uiLine;

		//! 選択ボタンイメージ
		private LegacyUIRawImage uiSelectButton;

		//! 装着中イメージ
		private LegacyUIRawImage uiEquipped;

		//! 選択枠イメージ
		private LegacyUIRawImage uiSelectedFrame;

		//! 騎獣名
		private CustomText textRideName;

		//! スキン説明
		private CustomText textExplanation;

		//! 選択ボタン用テキスト
		private CustomText textSelectButton;

		
		/// <summary>
		/// 新規作成時のコンストラクタ
		/// </summary>
		/// <param name="parentTransform">親トランスフォーム</param>
		public UIRideSkinListItem(RectTransform parentTransform)
			: base(parentTransform)
		{
			// アンカー設定
			this.rectTransform.SetAnchor(RectTransformAnchor.UpperLeft);
		}

		/// <summary>
		/// 複製コンストラクタ
		/// </summary>
		public UIRideSkinListItem()
		{
		}


		/// <summary>
		/// オブジェクトを作成する
		/// </summary>
		public void CreateObjects(LegacyUICreator uiCreator)
		{
			// 参照するリソースの取得
			var image		= UIResource.getResource(UIPreset.GetCommonTexture());
			// This second texture is used only by the equipped icon; every other image samples the
			// common texture.
			var iconImage	= UIResource.getResource(UIResource.NUM.LOGO_BISHAMON);
			
			// ベースを作成
			this.uiBaseImage = new LegacyUIRawImage(
					LegacyUIRawImage.ImageType.NinePatchClipRect,
					uiCreator
			);
			// Children are parented in a fixed order: base, line, select button, equipped icon,
			// selection frame, then the name, explanation and button texts. Duplicate reads them
			// back by child index 0 to 7, so any child added, removed or reordered here must be
			// changed there too.
			this.uiBaseImage.SetParent(this.rectTransform);
			this.uiBaseImage.SetAnchor(RectTransformAnchor.Center);
			this.uiBaseImage.SetImage(image);
			// The UV x origin reuses the Width constant (512), so changing Width also moves the
			// sampled texture region.
			this.uiBaseImage.SetUVPixel(UIRideSkinListItem.Width, 88, 56, 56);
			// A 24 pixel border on every side keeps the corners of the 56 by 56 source unstretched
			// while the centre stretches to 512 by 140.
			this.uiBaseImage.SetNinePatchBorder(24f, 24f, 24f, 24f);
			this.uiBaseImage.SetSize(512f, 140f);
			
			// 下線を作成
			this.uiLine = new LegacyUIRawImage(
					LegacyUIRawImage.ImageType.NinePatchClipRect,
					uiCreator
			);
			this.uiLine.SetParent(this.rectTransform);
			this.uiLine.SetAnchor(RectTransformAnchor.Center);
			this.uiLine.SetImage(image);
			this.uiLine.SetUVPixel(536, 496, 24, 8);
			this.uiLine.SetNinePatchBorder(8f, 0f, 8f, 0f);
			// Width works out to 440 (512 - 72); the 8 pixel end borders keep the line's ends from
			// stretching.
			this.uiLine.SetSize(512f - 72f, 8);
			this.uiLine.SetPosition(24f, 17f);

			// 選択ボタンを作成
			this.uiSelectButton = new LegacyUIRawImage(
					LegacyUIRawImage.ImageType.NinePatchClipRect,
					uiCreator
			);
			this.uiSelectButton.SetParent(this.rectTransform);
			this.uiSelectButton.SetAnchor(RectTransformAnchor.LowerRight);
			this.uiSelectButton.SetImage(image);
			this.uiSelectButton.SetUVPixel(584, 400, 56, 48);
			this.uiSelectButton.SetNinePatchBorder(24f, 0f, 24f, 0f);
			this.uiSelectButton.SetSize(104f, 48);
			// The anchor is the lower-right corner, so the negative x moves the button left from
			// the right edge and the positive y moves it up from the bottom.
			this.uiSelectButton.SetPosition(-76f, 56);

			// 装着中イメージを作成
			this.uiEquipped = new LegacyUIRawImage(
					LegacyUIRawImage.ImageType.ClipRect,
					uiCreator
			);
			this.uiEquipped.SetParent(this.rectTransform);
			this.uiEquipped.SetAnchor(RectTransformAnchor.UpperLeft);
			this.uiEquipped.SetImage(iconImage);
			this.uiEquipped.SetUVPixel(352, 88, 56, 56);
			this.uiEquipped.SetSize(56f, 56);
			this.uiEquipped.SetPosition(28f, -24f);
			
			// 選択枠イメージを作成
			this.uiSelectedFrame = new LegacyUIRawImage(
					LegacyUIRawImage.ImageType.NinePatchClipRect,
					uiCreator
			);
			this.uiSelectedFrame.SetParent(this.rectTransform);
			this.uiSelectedFrame.SetAnchor(RectTransformAnchor.Center);
			this.uiSelectedFrame.SetImage(image);
			this.uiSelectedFrame.SetUVPixel(736, 88, 56, 56);
			this.uiSelectedFrame.SetNinePatchBorder(24f, 24f, 24f, 24f);
			// It is created after the other images, so the frame draws above them; SetSelected
			// only toggles its visibility.
			this.uiSelectedFrame.SetSize(Width, 140f);

			// テキストを作成
			{
				// 騎獣名
				this.textRideName = uiCreator.CreateClipRectText();
				this.textRideName.transform.SetParent(this.rectTransform, false);
				this.textRideName.rectTransform.SetAnchor(RectTransformAnchor.UpperLeft);
				this.textRideName.alignment = TextAnchor.UpperLeft;
					// 色
				this.textRideName.color = UIPreset.GetNormalTextColor();
					// フォントサイズ
				this.textRideName.SetFontSize(22);
				// サイズ
				var lbSize = new Vector2(256f + 8f, 22f);
				// Half the box size is added so the offset is measured from the box's corner: x =
				// 64 + 264 * 0.5 = 196, y = -25 - 22 * 0.5 = -36.
				this.textRideName.rectTransform.sizeDelta = lbSize;
					// 位置調整
				this.textRideName.rectTransform.anchoredPosition = new Vector2(
						64f + lbSize.x * 0.5f,
						-25f - lbSize.y * 0.5f
				);
				
				// 説明文
				this.textExplanation = uiCreator.CreateClipRectText();
				this.textExplanation.transform.SetParent(this.rectTransform, false);
				this.textExplanation.rectTransform.SetAnchor(RectTransformAnchor.UpperLeft);
				this.textExplanation.alignment = TextAnchor.UpperLeft;
					// 色
				this.textExplanation.color = UIPreset.GetNormalTextColor();
					// フォントサイズ
				this.textExplanation.SetFontSize(22);
				// サイズ
				var beSize = new Vector2(256f + 30f, 66f);
				// Same corner-based placement as the name: x = 19 + 286 * 0.5 = 162, y = -55 - 66
				// * 0.5 = -88.
				this.textExplanation.rectTransform.sizeDelta = beSize;
					// 位置調整
				this.textExplanation.rectTransform.anchoredPosition = new Vector2(
						19f + beSize.x * 0.5f,
						-55f - beSize.y * 0.5f
				);
				
				// 選択ボタン
				this.textSelectButton = uiCreator.CreateClipRectText();
				this.textSelectButton.transform.SetParent(this.rectTransform, false);
				this.textSelectButton.rectTransform.SetAnchor(RectTransformAnchor.LowerRight);
				this.textSelectButton.alignment = TextAnchor.MiddleCenter;
					// 色
				this.textSelectButton.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
					// アウトラインをつける
				this.textSelectButton.SetOutlineEnabled(true);
					// フォントサイズ
				this.textSelectButton.SetFontSize(22);
				// サイズ
				var tSize = new Vector2(66f, 22f);
				// Offsets from the lower-right anchor: x = -44 - 66 * 0.5 = -77, y = 47 + 22 * 0.5
				// = 58. This is close to the select button's own position of (-76, 56), so the
				// label sits on the button.
				this.textSelectButton.rectTransform.sizeDelta = tSize;
					// 位置調整
				this.textSelectButton.rectTransform.anchoredPosition = new Vector2(
						-44f - tSize.x * 0.5f,
						47f + tSize.y * 0.5f
				);
			}

			// サイズ設定
			this.SetSize(Width, Height);

		}
		
		/// <summary>
		/// オブジェクトを複製する
		/// CreateObject呼び出さずにこちらを呼ぶ
		/// </summary>
		/// <param name="parentTransform">親トランスフォーム</param>
		/// <param name="baseObject">複製対象のオブジェクト</param>
		public void Duplicate(RectTransform parentTransform, GameObject baseObject)
		{
			// 親、複製元を取得
			this._parent = parentTransform;
			// baseObject has to be a clone of a row built by CreateObjects, because the fields
			// below are bound purely by child position.
			this.gameObject = baseObject;
			this.rectTransform = this.gameObject.GetComponent<RectTransform>();
			this.rectTransform.SetParent(this._parent, false);

			// オブジェクトを取得
			var gTransform = this.gameObject.transform;
			int iGChild = 0;
			// Indices 0 to 4 are the images in CreateObjects order. Each is wrapped in a new
			// LegacyUIRawImage around the clone's existing RawImage instead of building a new one.
			this.uiBaseImage		= new LegacyUIRawImage(gTransform.GetChild(iGChild++).GetComponent<RawImage>());
			this.uiLine				= new LegacyUIRawImage(gTransform.GetChild(iGChild++).GetComponent<RawImage>());
			this.uiSelectButton		= new LegacyUIRawImage(gTransform.GetChild(iGChild++).GetComponent<RawImage>());
			this.uiEquipped			= new LegacyUIRawImage(gTransform.GetChild(iGChild++).GetComponent<RawImage>());
			this.uiSelectedFrame	= new LegacyUIRawImage(gTransform.GetChild(iGChild++).GetComponent<RawImage>());
			
			// テキストを取得
			this.textRideName		= gTransform.GetChild(iGChild++).GetComponent<CustomText>();
			// Indices 5 to 7 are the name, explanation and button texts, continuing the same
			// counter.
			this.textExplanation	= gTransform.GetChild(iGChild++).GetComponent<CustomText>();
			this.textSelectButton	= gTransform.GetChild(iGChild++).GetComponent<CustomText>();
		}

		/// <summary>
		/// データをセットして表示を更新する
		/// </summary>
		/// <param name="inItemData">アイテムのデータ</param>
		/// <param name="messageResource">メッセージリソース</param>
		public void SetData(UIRideSkinListItemData inItemData, FieldMessageResource messageResource)
		{
			// アイテムのデータをセット
			this.itemData = inItemData;
			
			// セレクト状態
			this.SetSelected(this.itemData.selected);

			// グレーアウト状態
			this.SetGrayout(!this.itemData.hasRideSkin);

			// ボタンタイプ
			this.SetButtonType(messageResource);

			// 装着状態
			this.SetEquipped(this.itemData.equipped);
			
			// 騎獣のスキン名
			this.textRideName.text = this.itemData.rideLookData.name;
			
			// 騎獣のスキン説明文
			this.textExplanation.text = this.itemData.rideLookData.explanation;

		}
		
		/// <summary>
		/// 選択中状態をセットする
		/// </summary>
		public void SetSelected(bool b)
		{
			// Only the frame's visibility changes. SetData calls this with the entry's selected
			// flag, so a reused row picks up its selection from the data each time it is rebound.
			this.uiSelectedFrame.SetActive(b);
		}
		
		/// <summary>
		/// グレーアウト状態をセットする
		/// </summary>
		public void SetGrayout(bool b)
		{
			// SetData passes !hasRideSkin, so rows whose entry has hasRideSkin false get the
			// grayout tint. Only the base image is tinted; texts and icons keep their colours.
			if (b)
			{
				this.uiBaseImage.SetColor(UIGlobal.GRAYOUT_COLOR);
			}
			else
			{
				// Opaque white leaves the texture's own colours, which undoes an earlier grayout
				// on a reused row.
				this.uiBaseImage.SetColor(new Color32(255, 255, 255, 255));
			}
		}
		
		/// <summary>
		/// ボタンタイプをセットする
		/// </summary>
		/// <param name="messageResource">メッセージリソース</param>
		private void SetButtonType(FieldMessageResource messageResource)
		{
			// Each visible case sets UV, border, label and outline together, because a reused row
			// keeps whatever the previous entry set.
			bool isButtonActive = true;
			switch(this.itemData.buttonType)
			{
				// None hides the button image and its label without clearing their content.
				case UIRideSkinListItemData.ButtonType.None:
					isButtonActive = false;
					break;
				
				case UIRideSkinListItemData.ButtonType.Now:
					// Now is the only type that samples x 640. Change and Open share the 584
					// region and the same outline colour and differ only in their message.
					this.uiSelectButton.SetUVPixel(640, 400, 56, 48);
					this.uiSelectButton.SetNinePatchBorder(24f, 0f, 24f, 0f);
					this.textSelectButton.text = messageResource.rideMessage.GetMessage(110);
					this.textSelectButton.SetOutlineColor(new Color32(17, 2, 109, 255));
					break;
					
				case UIRideSkinListItemData.ButtonType.Change:
					this.uiSelectButton.SetUVPixel(584, 400, 56, 48);
					this.uiSelectButton.SetNinePatchBorder(24f, 0f, 24f, 0f);
					this.textSelectButton.text = messageResource.rideMessage.GetMessage(106);
					this.textSelectButton.SetOutlineColor(new Color32(180, 68, 1, 255));
					break;
				
				case UIRideSkinListItemData.ButtonType.Open:
					this.uiSelectButton.SetUVPixel(584, 400, 56, 48);
					this.uiSelectButton.SetNinePatchBorder(24f, 0f, 24f, 0f);
					this.textSelectButton.text = messageResource.rideMessage.GetMessage(107);
					this.textSelectButton.SetOutlineColor(new Color32(180, 68, 1, 255));
					break;
			}
			// Image and label are toggled together; GetPushedType relies on this when it checks
			// IsActive on the image alone.
			this.uiSelectButton.SetActive(isButtonActive);
			this.textSelectButton.SetActive(isButtonActive);
		}
		
		/// <summary>
		/// 装着中状態をセットする
		/// </summary>
		public void SetEquipped(bool b)
		{
			this.uiEquipped.SetActive(b);
		}
		
		/// <summary>
		/// タップされた箇所を判定する
		/// </summary>
		/// <param name="e">タップイベント</param>
		/// <returns>タップされた箇所のタイプを返す</returns>
		public PushedType GetPushedType(PointerEventData e)
		{
			// 選択ボタン
			if (this.uiSelectButton.IsActive() && 
					this.uiSelectButton.GetRectTransform().RectangleContainsScreenPoint(e.position, e.pressEventCamera))
			{
				// The button is tested first because it lies inside the row's base area, and a hit
				// on it would otherwise count as Base. A hidden button is skipped, so taps there
				// fall through to the base test.
				return PushedType.Button;
			}
			// The same screen-space test against the base image, which covers the whole row.
			if(this.uiBaseImage.GetRectTransform().RectangleContainsScreenPoint(e.position, e.pressEventCamera))
			{
				return PushedType.Base;
			}
			// The menu skips a row that returns None and tries the next row.
			return PushedType.None;
		}
		
		/// <summary>
		/// ボタンタップ時のタップタイプ
		/// </summary>
		public enum PushedType
		{
			None,
			/// <summary>
			/// A tap on the row body; the menu uses it to change the selection.
			/// </summary>
			Base,
			/// <summary>
			/// A tap on the visible select button; the menu passes it to its button callback.
			/// </summary>
			Button
		}
	}
	
}
