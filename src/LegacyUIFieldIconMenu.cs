/*
 * Draws a dark plate at the bottom of its parent holding three tappable badge icons, for notices,
 * the present box and the shop, at x -68, 0 and 71. The count setters turn the present box and
 * shop badges on or off and set their text. Update blinks only the badges that are on, and callers
 * poll the three GetPushedFlag methods for taps. Showing or hiding the plate also clears the
 * icons' push flags.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	/// <summary>
	/// Field用メニューアイコン表示エリア
	/// </summary>
	public class LegacyUIFieldIconMenu
	{
		LegacyUIRawImage _baseImage;				// 下画像

		UIFieldBadgeIcon _noticeIcon;				// お知らせ
		UIFieldBadgeIcon _presentBoxIcon;			// プレゼントボックス
		UIFieldBadgeIcon _shopIcon;					// 無料ガチャ

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public LegacyUIFieldIconMenu(RectTransform parent, LegacyUICreator uiCreator)
		{
			UnityEngine.Object titleIllustRes = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);

			//一番下にある黒い丸角
			_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_baseImage.SetParent(parent);
			_baseImage.SetAnchor(RectTransformAnchor.Bottom);
			_baseImage.SetImage(titleIllustRes);
			_baseImage.SetUVPixel(112, 0, 48, 48);
			// Dark tint with alpha 191 of 255, so the plate is partly see-through.
			_baseImage.SetColor(new Color32(23, 22, 16, 191));
			// Only the left and right 22-pixel borders are fixed, so the 208-wide plate stretches
			// in the middle while its ends stay unscaled.
			_baseImage.SetNinePatchBorder(22, 0, 22, 0);
			_baseImage.SetSize(210-2, 44);

			// Notice
			_noticeIcon = new UIFieldBadgeIcon(_baseImage.GetRectTransform(), uiCreator);
			_noticeIcon.SetUVPixel(282, 58, 44, 44);
			_noticeIcon.SetPosition(-68.0f, 0.0f);

			// Present Box
			_presentBoxIcon = new UIFieldBadgeIcon(_baseImage.GetRectTransform(), uiCreator);
			_presentBoxIcon.SetUVPixel(236, 58, 44, 44);
			_presentBoxIcon.SetPosition(0.0f, 0.0f);

			// Shop
			_shopIcon = new UIFieldBadgeIcon(_baseImage.GetRectTransform(), uiCreator);
			_shopIcon.SetUVPixel(192, 58, 44, 44);
			_shopIcon.SetPosition(71.0f, 0.0f);
		}

		/// <summary>
		/// 破棄。
		/// </summary>
		public void Destroy()
		{
			// The icons hang from the base image's transform, so they are destroyed before it.
			if (_noticeIcon != null) {
				_noticeIcon.Destroy();
				_noticeIcon = null;
			}
			if (_presentBoxIcon != null) {
				_presentBoxIcon.Destroy();
				_presentBoxIcon = null;
			}
			if (_shopIcon != null) {
				_shopIcon.Destroy();
				_shopIcon = null;
			}

			if (_baseImage != null) {
				_baseImage.Destroy();
				_baseImage = null;
			}
		}

		/// <summary>
		/// 更新
		/// </summary>
		public void Update()
		{

			// 点滅更新
			if ( _shopIcon.IsActiveBadge()) {
				// Blinking runs only for badges switched on through SetActiveBadge.
				_shopIcon.UpdateAnimation();
			}
			if ( _presentBoxIcon.IsActiveBadge()) {
				_presentBoxIcon.UpdateAnimation();
			}
			if ( _noticeIcon.IsActiveBadge()) {
				_noticeIcon.UpdateAnimation();
			}
		}

		/// <summary>
		/// アクティブ状態設定。
		/// </summary>
		public void SetActive(bool b)
		{
			_baseImage.SetActive(b);

			// Drops any push recorded before the visibility change, so the GetPushedFlag methods
			// start fresh.
			ClearPushedStatus();
		}

		/// <summary>
		/// アクティブ状態取得。
		/// </summary>
		public bool IsActive()
		{
			return _baseImage.IsActive();
		}

		/// <summary>
		/// 位置設定。
		/// </summary>
		public void SetPosition(float x, float y)
		{
			_baseImage.SetPosition(x, y); 
		}

		/// <summary>
		/// 位置取得。
		/// </summary>
		public Vector2 GetPosition()
		{
			return _baseImage.GetPosition();
		}

		/// <summary>
		/// お知らせボタンがプッシュされたか
		/// </summary>
		public bool GetPushedFlagNotice()
		{
			return _noticeIcon.GetPushedFlag();
		}

		/// <summary>
		/// プレゼント箱ボタンがプッシュされたか
		/// </summary>
		public bool GetPushedFlagPresentBox()
		{
			return _presentBoxIcon.GetPushedFlag();
		}

		/// <summary>
		/// ショップボタンがプッシュされたか
		/// </summary>
		public bool GetPushedFlagShop()
		{
			return _shopIcon.GetPushedFlag();
		}

		/// <summary>
		/// 無料ガチャカウント設定
		/// </summary>
		public void SetFreeGachaCount(int count, FieldMessageResource message)
		{
			// 99を超えたら、99＋（プラス）
			string countstr;
			// Counts above 99 show message 928 with 99 substituted in. For example, 150 shows that
			// message carrying 99, while 42 shows 42.
			if (count > 99)
			{
				countstr = TextUtil.Replace(message.fieldMessage.GetMessage(928), 99.ToString());
			}
			else
			{
				countstr = count.ToString();
			}

			// The badge shows only for positive counts; at 0 it is hidden, although its text is
			// still set to 0.
			_shopIcon.SetActiveBadge(count > 0);
			_shopIcon.SetBadgeText(countstr);
		}

		/// <summary>
		/// プレゼント箱カウント設定
		/// </summary>
		public void SetPresentBoxCount(int count, FieldMessageResource message)
		{
			// 99を超えたら、99＋（プラス）
			string countstr;
			// Uses the same cap and visibility rule as the shop count.
			if (count > 99)
			{
				countstr = TextUtil.Replace(message.fieldMessage.GetMessage(928), 99.ToString());
			}
			else
			{
				countstr = count.ToString();
			}

			_presentBoxIcon.SetActiveBadge(count > 0);
			_presentBoxIcon.SetBadgeText(countstr);
		}

		/// <summary>
		/// ボタンのPushフラグをクリアする
		/// </summary>
		private void ClearPushedStatus()
		{
			_noticeIcon.ClearPushedStatus();
			_presentBoxIcon.ClearPushedStatus();
			_shopIcon.ClearPushedStatus();
		}

	}

}
