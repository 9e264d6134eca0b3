/*
 * Shows a row of notice icon buttons on a dark nine-patch panel anchored top-right, one button for
 * each NoticeIconType other than Num. Callers mark which icons to show with
 * UpdateNoticeWindowButtonIcon, then call UpdateNoticeWindowButtonCount to recount and re-lay them
 * out. CheckNoticeButtonCount recounts without moving or showing anything. GetPushedFlag reports
 * taps per type.
 */
using UnityEngine;

namespace Briletro
{
	public class LegacyUINoticeIconWindow : LegacyUIAnimationObject
	{
		/// <summary>
		/// Num is only the count of real types and sizes both arrays below.
		/// </summary>
		public enum NoticeIconType { Travel, Village, Mail, DeleteData, Report, Num }
		private const float IconWidth = 48.0f;
		
		private LegacyUIRawImage _uiBaseImage;

		/// <summary>
		/// Cached count of true entries in _showButtonFlags, refreshed only by the two count
		/// methods and not by UpdateNoticeWindowButtonIcon.
		/// </summary>
		private int _showButtonCount;
		private LegacyUIRawImageButton[] _uiNoticeButtons = new LegacyUIRawImageButton[(int)NoticeIconType.Num];
		private bool[] _showButtonFlags = new bool[(int)NoticeIconType.Num];

		public LegacyUINoticeIconWindow(RectTransform parent, LegacyUICreator uiCreator)
			: base(parent, "NoticeIconWindow")
		{
			SetAnchor(RectTransformAnchor.TopRight);
			// アニメ種別はズーム
			SetAnimationType(LegacyUIAnimationObject.AnimationType.Zoom);

			UnityEngine.Object mainResource = UIResource.getResource(UIResource.NUM.LOGO_RES_START);

			// ベース
			_uiBaseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);

			_uiBaseImage.SetParent(_rectTransform);
			_uiBaseImage.SetImage(mainResource);
			_uiBaseImage.SetUVPixel(776, 872, 56, 40);
			_uiBaseImage.SetNinePatchBorder(24, 24, 24, 24);
			_uiBaseImage.SetColor(new Color32(11, 11, 11, 255));

			// 種別毎の画像設定
			_uiNoticeButtons[(int)NoticeIconType.Travel] = CreateNoticeButton(mainResource, 888, 360, uiCreator);
			_uiNoticeButtons[(int)NoticeIconType.Village] = CreateNoticeButton(mainResource, 0, 984, uiCreator);
			_uiNoticeButtons[(int)NoticeIconType.Mail] = CreateNoticeButton(mainResource, 928, 360, uiCreator);
			_uiNoticeButtons[(int)NoticeIconType.DeleteData] = CreateNoticeButton(mainResource, 40, 984, uiCreator);
			_uiNoticeButtons[(int)NoticeIconType.Report] = CreateNoticeButton(mainResource, 240, 944, uiCreator);

			LocateObjects();
		}

		// 通知アイコン生成
		LegacyUIRawImageButton CreateNoticeButton(UnityEngine.Object texture, int uvX, int uvY, LegacyUICreator uiCreator)
		{
			var button = new LegacyUIRawImageButton(uiCreator);

			button.SetParent(_rectTransform);
			button.baseImage.SetImage(texture);
			button.baseImage.SetUVPixel(uvX, uvY, 40, 40);
			button.SetSize(IconWidth, IconWidth);
			button.SetColliderSize(40.0f, 40.0f);
			// Every button starts hidden; LocateObjects decides visibility.
			button.SetActive(false);

			return button;
		}

		/// <summary>
		/// Centres the flagged buttons as one row. With 3 shown, totalWidth is 144 and left is -72,
		/// and the +24 (half of IconWidth) puts the centres at -48, 0 and 48; the panel becomes 194
		/// x 80. With no flagged buttons it returns without touching button visibility or the panel
		/// size.
		/// </summary>
		void LocateObjects()
		{
			if (_showButtonCount > 0)
			{
				// アクティブなボタンを横に並べる
				float totalWidth = _showButtonCount * IconWidth;
				float left = -totalWidth * 0.5f;

				int showButtonNo = 0;		// 表示中のボタン
				for(int i=0; i<_uiNoticeButtons.Length; ++i)
				{
					if(_showButtonFlags[i])
					{
						// 移動するのはアクティブなボタンのみ
						_uiNoticeButtons[i].SetPosition(left + (IconWidth * showButtonNo) + 24.0f, 0f);
						++showButtonNo;
					}

					// Runs for every button, so unflagged ones are hidden in the same pass.
					_uiNoticeButtons[i].SetActive(_showButtonFlags[i]);
				}

				//ウィンドウをサイズ変更
				_uiBaseImage.SetSize(totalWidth + 50.0f, 80f);
			}
		}

		public override void SetActive(bool b)
		{
			// Each button's pushed status is cleared on every show or hide, whichever value is
			// passed.
			base.SetActive(b);

			for(int i=0; i<_uiNoticeButtons.Length; ++i)
			{
				_uiNoticeButtons[i].ClearPushedStatus();
			}
		}

		public void UpdateNoticeWindowButtonIcon(NoticeIconType type, int unReadNum)
		{
            int i = (int)type;
            // Only records the flag; nothing is moved or shown until UpdateNoticeWindowButtonCount
            // runs.
            _showButtonFlags[i] = unReadNum > 0;
		}

		// ボタンの数を数える
		public void UpdateNoticeWindowButtonCount()
		{
			_showButtonCount = CountButton();
			LocateObjects();
		}

		public void CheckNoticeButtonCount()
		{
			_showButtonCount = CountButton();
		}

		// アイコンのボタンが押されたかどうか
		public bool GetPushedFlag(NoticeIconType type)
		{
			return _uiNoticeButtons[(int)type].GetPushedFlag();
		}

		// ボタンの数を数える
		private int CountButton()
		{
			int buttonCount = 0;

			for(int i=0; i<_showButtonFlags.Length; ++i)
			{
				if (_showButtonFlags[i])
				{
					++buttonCount;
				}
			}

			return buttonCount;
		}

		public int GetShowButtonCount()
		{
			return _showButtonCount;
		}

		public void TotalizedEnableStatedChanged(bool enable)
		{
			for(int i=0; i<_uiNoticeButtons.Length; ++i)
			{
				_uiNoticeButtons[i].SetEnableControlAndColor(enable);
			}
		}
	}
}
