/*
 * Draws one sliding side-menu panel and turns presses on it into calls on the menu object held by
 * its SidePanelData. The constructor builds a fixed pool of six menu buttons plus back and escape
 * buttons under an animated root. SetPanelData shows, labels and tints as many pool buttons as the
 * data holds, hides the rest, and creates a field buff button when first needed. Update polls
 * pushed flags once per frame and acts on at most one press, checking back, escape, field buff,
 * then the menu buttons. Update, SelectButton and the getters read _panelData, so SetPanelData
 * must run first.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class ImproveUISidePanel : IUIAnimationOpen, IUIAnimationClose
	{
		/// <summary>
		/// Width of the visible panel; LocateObjects adds the screen's left coordinate to get the
		/// root width.
		/// </summary>
		public const int PanelWidth = 165;

		/// <summary>
		/// The background image is this much wider than the root and is shifted left by half of it,
		/// so its right edge lines up with the root's and the extra width reaches past the left
		/// edge. With left at 0, the root is 165 wide and the image 215 wide at x −25.
		/// </summary>
		const int PanelImageSurplus = 50;
		const int PanelImageWidth = 215;

		const int PanelButtonMax = 6;

		/// <summary>
		/// LocateObjects recomputes this as PanelWidth plus the screen's left coordinate and also
		/// uses it as the root's width.
		/// </summary>
		int CloseOffsetX = 160;

		ImproveUISidePanelController _controller;

		FieldMessageResource _message;

		LegacyUIAnimationObjectNew _animObject;


		LegacyUIRawImage _panelImage;

		ImproveUISideMenuButton[] _menuButtons = new ImproveUISideMenuButton[PanelButtonMax];
		ImproveUISideMenuButton _escapeButton;
		ImproveUISideMenuButton _backButton;
		LegacyUIRawImageButton _fieldBuffButton;


		// 実行に必要な情報
		SidePanelData _panelData;

		/// <summary>
		/// Every enable-state change clears this, and only the end of Update sets it again. The
		/// back key is therefore ignored during the first Update after a change and works from the
		/// next frame.
		/// </summary>
		bool _enableBackKey;

		LegacyUICreator _uiCreator;


		public ImproveUISidePanel(RectTransform parent, FieldMessageResource message, SaveData saveData, CharacterManager characterManager, LegacyUICreator uiCreator, ImproveUISidePanelController controller)
		{
			_message = message;
			_uiCreator = uiCreator;
			_controller = controller;

			_animObject = new LegacyUIAnimationObjectNew(parent, "SidePanel");
			_animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
			_animObject.SetAnchor(RectTransformAnchor.Left);
			_animObject.SetOpenAnimationDuration(0.3f);
			_animObject.SetCloseAnimationDuration(0.3f);
			// The panel itself receives the animation's open and close callbacks defined below.
			_animObject.SetOpenObject(this);
			_animObject.SetCloseObject(this);

			// Starts hidden at x −82.5; LocateObjects, called at the end of the constructor, moves
			// it to its resting place.
			_animObject.SetPosition(-(PanelWidth / 2f), 0);
			_animObject.SetActive(false);

			RectTransform coordinate = _animObject.GetTransform();

			UnityEngine.Object resource = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);

			// パネル画像
			_panelImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_panelImage.SetParent(coordinate);
			_panelImage.SetColor(new Color32(0, 0, 0, 180));
			_panelImage.SetUVPixel(0, 0, 64, 64);
			_panelImage.SetNinePatchBorder(1, 1, 1, 1);

			// ButtonArray
			for (int i = 0; i < _menuButtons.Length; i++)
			{
				_menuButtons[i] = new ImproveUISideMenuButton(coordinate, message, uiCreator);
				// Rows are 86 apart going down from 593 (593, 507 … 163), matching the 86-pixel
				// button height; LocateObjects later recomputes them with the screen offsets.
				_menuButtons[i].SetPosition(80, 593 - (i * 86f));
			}


			// Escapeボタン
			_escapeButton = new ImproveUISideMenuButton(coordinate, message, uiCreator);
			_escapeButton.SetAnchor(RectTransformAnchor.Left);
			_escapeButton.SetIconTexture(resource);
			_escapeButton.SetIconUVPixel(414, 150);
			// Escape sits one row above the first menu button (678 = 593 + 85).
			_escapeButton.SetPosition(80, 678);
			_escapeButton.SetText(_message.fieldMessage.GetMessage(10001));



			// Backボタン
			_backButton = new ImproveUISideMenuButton(coordinate, message, uiCreator);
			_backButton.SetAnchor(RectTransformAnchor.Left);

			_backButton.SetPosition(80, 42);
			_backButton.SetIconTexture(resource);
			_backButton.SetIconUVPixel(0, 150);
			_backButton.SetText(_message.fieldMessage.GetMessage(10001));



			LocateObjects();
		}




		/// <summary>
		/// The animated root is destroyed last, after the parts placed under it.
		/// </summary>
		public void Destroy()
		{
			for (int i = 0; i < _menuButtons.Length; i++)
			{
				if (_menuButtons[i] != null)
				{
					_menuButtons[i].Destroy();
				}
			}

			if (_panelImage != null)
			{
				_panelImage.Destroy();
				_panelImage = null;
			}

			if (_escapeButton != null)
			{
				_escapeButton.Destroy();
				_escapeButton = null;
			}

			if (_backButton != null)
			{
				_backButton.Destroy();
				_backButton = null;
			}

			if (_fieldBuffButton != null)
			{
				_fieldBuffButton.Destroy();
				_fieldBuffButton = null;
			}

			if (_animObject != null)
			{
				_animObject.Destroy();
				_animObject = null;
			}
		}




		/// <summary>
		/// The else-if chain handles at most one press per frame. Back needs the back button's
		/// enable flag and either its pushed flag or the back key. Escape closes every panel
		/// through the controller before notifying the menu with close set to true. A menu press
		/// passes the tag stored in the panel data, not the slot index i, so the menu receives its
		/// own enum value.
		/// </summary>
		public void Update()
		{
			if (_backButton.GetEnableControl() && (_backButton.GetPushedFlag() || PushedBackKey()))
			{
				SoundManager.PlaySE(1001);
				_panelData.GetSidePanelMenu().OnPointerUpMenuBackButton(false);
			}
			else
			if (_escapeButton.GetPushedFlag())
			{
				SoundManager.PlaySE(1001);
				_controller.SetAllClose();
				_panelData.GetSidePanelMenu().OnPointerUpMenuBackButton(true);
			}
			else
			if (_fieldBuffButton != null && _fieldBuffButton.GetPushedFlag())
			{
				SoundManager.PlaySE(1004);
				_controller.OpenFieldBuff();
			}
			else
			{
				for (int i = 0; i < _menuButtons.Length; i++)
				{
					if (_menuButtons[i].GetPushedFlag())
					{
						// 決定音。
						SoundManager.PlaySE(1004);

						// 先に、_panelDataからボタンのインデックスより、panelButtonTypeを取得。
						_panelData.GetSidePanelMenu().OnPointerUpMenuButton(this, _panelData.GetButtonData(i).tag);

						break;
					}
				}
			}

			_enableBackKey = true;
		}
		public void SetActive(bool b)
		{
			_animObject.SetActive(b);
		}
		public bool IsActive()
		{
			return _animObject.IsActive();
		}


		/// <summary>
		/// The direct input switch used around animations; it does not recolor anything.
		/// </summary>
		public void TotalizedEnableStatedChanged(bool b)
		{
			for (int i = 0; i < _menuButtons.Length; ++i)
			{
				_menuButtons[i].TotalizedEnableStatedChanged(b);
			}
			_escapeButton.TotalizedEnableStatedChanged(b);
			_backButton.TotalizedEnableStatedChanged(b);

			if (_fieldBuffButton != null)
			{
				_fieldBuffButton.SetEnableControl(b);
			}

			_enableBackKey = false;
		}

		/// <summary>
		/// マップアイテム取得中などにUIをまとめて制御
		/// </summary>
		/// <param name="b"></param>
		public void SetEnableControl(bool b)
		{
			// Goes through each button's reserve setter, which also recolors, unlike
			// TotalizedEnableStatedChanged; both clear _enableBackKey.
			for (int i = 0; i < _menuButtons.Length; ++i)
			{
				_menuButtons[i].SetEanbleControl(b);
			}
			_escapeButton.SetEanbleControl(b);
			_backButton.SetEanbleControl(b);
			if (_fieldBuffButton != null)
			{
				_fieldBuffButton.SetEnableControlReserve(b);
			}

			_enableBackKey = false;
		}

		public void CalledChangedScreenSize()
		{
			LocateObjects();
		}

		/// <summary>
		/// パネルの中身をデータから作る
		/// </summary>
		/// <param name="panelData"></param>
		public void SetPanelData(SidePanelData panelData)
		{
			int selectedIndex = panelData.GetSelectedIndex();
			// Data button i fills pool slot i, so the data must hold at most PanelButtonMax (6)
			// buttons.
			for (int i = 0; i < panelData.GetButtonCount(); i++)
			{
				SideMenuButtonData buttonData = panelData.GetButtonData(i);

				const int offsetX = 46;
				const int offsetY = 150;

				int iconTexturePosX = 0;		// 初期値。
				int iconTexturePosY = offsetY;

				// Icons sit in one atlas row at y 150, 46 pixels apart: Character at x 46, Skill
				// at 92 and so on up to System at 276. Any other icon, such as General, uses 322.
				switch (buttonData.icon)
				{
				case SideMenuIcon.Character:
					iconTexturePosX = 1 * offsetX;	// offsetX * 1
					break;

				case SideMenuIcon.Skill:
					iconTexturePosX = 2 * offsetX;
					break;

				case SideMenuIcon.Item:
					iconTexturePosX = 3 * offsetX;
					break;

				case SideMenuIcon.Shop:
					iconTexturePosX = 4 * offsetX;
					break;

				case SideMenuIcon.Friend:
					iconTexturePosX = 5 * offsetX;
					break;

				case SideMenuIcon.System:
					iconTexturePosX = 6 * offsetX;
					break;

				default:
					iconTexturePosX = 7 * offsetX;
					break;
				}

				ImproveUISideMenuButton button = _menuButtons[i];

				UnityEngine.Object resource = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);

				button.SetIconTexture(resource);
				button.SetIconUVPixel(iconTexturePosX, iconTexturePosY);
				button.SetSelected(false);
				button.SetText(buttonData.text);

				button.SetActive(true);

				// Only the button at the data's selected index keeps the highlight.
				button.SetSelected(i == selectedIndex);
			}

			// Pool slots past the data's count are hidden, so a shorter menu reuses the same
			// buttons.
			for (int i = panelData.GetButtonCount(); i < _menuButtons.Length; i++)
			{
				ImproveUISideMenuButton button = _menuButtons[i];
				button.SetActive(false);
			}

			// Escapeボタンの表示非表示
			if (panelData.IsRoot())
			{
				// ルートでは表示しない
				_escapeButton.SetActive(false);
			}
			else
			{
				// Away from the root, the data decides whether escape is shown.
				_escapeButton.SetActive(panelData.IsShowAllCloseButton());
			}

			// ルートメニュー等だった時に、バックボタンを切る
			if (panelData.IsRoot())
			{
                // ルートメニューの時だけ、パネルを薄くする
                _panelImage.SetAlphaColor(180f/255f);

				// Backボタンの四角表示用テクスチャに
				_backButton.SetIconUVPixel(368, 150);
				_backButton.SetText(_message.fieldMessage.GetMessage(10001));
			}
			else
			{
				// ルートメニューの時だけ、パネルを薄くする
				_panelImage.SetAlphaColor(255f/255f);

				// Backボタンの矢印表示用テクスチャに
				_backButton.SetIconUVPixel(0, 150);
				_backButton.SetText(_message.fieldMessage.GetMessage(10002));
			}

			if (panelData.IsShowStatus())
			{
				// Created once, parented to the root, and then reused. LocateObjects runs right
				// after creation because the button's final position depends on the screen's left
				// and top coordinates.
				if (_fieldBuffButton == null)
				{
					_fieldBuffButton = new LegacyUIRawImageButton(_uiCreator);
					_fieldBuffButton.SetParent(_animObject.GetTransform());
					_fieldBuffButton.SetAnchor(RectTransformAnchor.BottomRight);
					_fieldBuffButton.baseImage.SetImage(UIResource.getResource(UIResource.NUM.LOGO_RES_START));
					_fieldBuffButton.baseImage.SetUVPixel(480, 120, 32, 32);
					_fieldBuffButton.baseImage.SetSize(32, 32);
					_fieldBuffButton.SetPosition(82.5f, -_fieldBuffButton.GetSize().y * 0.5f);

					LocateObjects();
				}
				else
				{
					_fieldBuffButton.SetActive(true);
				}
			}
			else
			{
				if (_fieldBuffButton != null)
				{
					_fieldBuffButton.SetActive(false);
				}
			}

			// Stored last; the loops above read the argument, not this field.
			_panelData = panelData;
		}
		/// <summary>
		/// Matches by tag, not by slot, and stops at the data's button count. A match is
		/// highlighted and recorded in the data, and every other visible button is cleared.
		/// </summary>
		public void SelectButton(int tag)
		{
			for (int i = 0; i < _menuButtons.Length; i++)
			{
				if (i >= _panelData.GetButtonCount())
				{
					break;
				}

				if (_panelData.GetButtonData(i).tag == tag)
				{
					_menuButtons[i].SetSelected(true);
					_panelData.SelectButton(i);
				}
				else
				{
					_menuButtons[i].SetSelected(false);
				}
			}
		}

		public void SetPriority(float priority)
		{
			_animObject.SetPriority(priority);
		}








		public ImproveUISideMenuButton GetMenuButton(int index)
		{
			return _menuButtons[index];
		}

		public SidePanelData GetPanelData()
		{
			return _panelData;
		}
		public int GetMenuButtonCount()
		{
			return _panelData.GetButtonCount();
		}
		public SideMenuButtonData GetMenuButtonData(int index)
		{
			return _panelData.GetButtonData(index);
		}




		public ImproveUISideMenuButton GetBackButton()
		{
			return _backButton;
		}

		public ImproveUISideMenuButton GetCloseButton()
		{
			return _escapeButton;
		}







		#region オープン、クローズ
		public bool IsAnimation()
		{
			return _animObject.IsAnimation();
		}

		public void StartOpenAnimation()
		{
			// s is the root width. With left at 0, s is 165, the root rests at x 82.5, and the
			// offset −82.5 puts the start at x 0.
			float s = PanelWidth + UIGlobal.uiScreen.coords.getLeftX();

			_animObject.SetPosition(s / 2f, 0);
			_animObject.SetAnimationOffset(new Vector2(-s / 2f, 0));
			_animObject.StartOpenAnimation();

			// 入力を止める場合は、GameObjectのアクティブ状態は変更しない方がいいならこちら
			TotalizedEnableStatedChanged(false);
		}

		public void UpdateOpenAnimation(float t)
		{
			// Moves from the offset start to the resting position; BackEaseOut overshoots slightly
			// before it settles.
			Vector2 p = MathHelper.Lerp(_animObject.GetRootPosition() + _animObject.GetAnimationOffset(), _animObject.GetRootPosition(), EaseHelper.BackEaseOut(t));
			_animObject.SetAnimationPosition(p);
		}

		/// <summary>
		/// Input comes back only here, after the open animation has finished.
		/// </summary>
		public void EndOpenAnimation()
		{
			// 入力を許可
			TotalizedEnableStatedChanged(true);
		}
		public void StartCloseAnimation()
		{
			// The resting position is kept and only the offset is refreshed. The root is made
			// active before the slide-out starts.
			float s = PanelWidth + UIGlobal.uiScreen.coords.getLeftX();

			_animObject.SetAnimationOffset(new Vector2(-s / 2f, 0));
			_animObject.SetActive(true);
			_animObject.StartCloseAnimation();

			// 入力を止める場合は、GameObjectのアクティブ状態は変更しない方がいいならこちら
			TotalizedEnableStatedChanged(false);
		}

		public void UpdateCloseAnimation(float t)
		{
			// Reverses the opening path, moving from rest to rest plus the offset with BackEaseIn;
			// input stays off afterwards.
			Vector2 p = MathHelper.Lerp(_animObject.GetRootPosition(), _animObject.GetRootPosition() + _animObject.GetAnimationOffset(), EaseHelper.BackEaseIn(t));
			_animObject.SetAnimationPosition(p);
		}

		// オープン、オープンアニメーションなしの直接状態を変える。
		public void OpenImmediate()
		{
			_animObject.OpenImmediate();

			// オープン終了後はいきなり入力受け付け解禁
			TotalizedEnableStatedChanged(true);
		}
		public void CloseImmediate()
		{
			_animObject.CloseImmediate();

			// 入力止める
			TotalizedEnableStatedChanged(false);
		}
		#endregion





		private void LocateObjects()
		{
			float sh = UIGlobal.uiScreen.getHeight() + 1;		// 背景が分断されて見えないように1足しとく
			float left = UIGlobal.uiScreen.coords.getLeftX();
			float top = UIGlobal.uiScreen.coords.getTopY();
			float bottom = UIGlobal.uiScreen.coords.getBottomY();

			// With left at 0, CloseOffsetX is 165 and the root is centered at 82.5. The image is
			// then 215 wide at −25, half of 50 by integer division.
			CloseOffsetX = PanelWidth + (int)left;
			_animObject.SetSize(CloseOffsetX, sh);
			_animObject.SetPosition(CloseOffsetX * 0.5f, 0f);

			_panelImage.SetSize(CloseOffsetX + PanelImageSurplus, sh);
			_panelImage.SetPosition(-(PanelImageSurplus / 2), 0);

			float offsetY = 0;
			// In portrait the button rows shift by the bottom coordinate; in landscape they use
			// the fixed y values.
			if (Hardware.IsLandscape() == false)
			{
				offsetY = bottom;
			}

			// 各種メニューボタン
			for (int i = 0; i < _menuButtons.Length; ++i)
			{
				_menuButtons[i].SetPosition(left + 80, offsetY + 593 - (i * 86f));
			}

			// 戻るボタン等
			_escapeButton.SetPosition(left + 80, offsetY + 678f);
			_backButton.SetPosition(left + 80, bottom + 42);		// 戻るボタンは下限が決まってる

			// Positioned from the left and top coordinates, so it follows screen size changes
			// through CalledChangedScreenSize.
			if (_fieldBuffButton != null)
			{
				// position調整
				_fieldBuffButton.SetPosition(left + 82.5f, -top - _fieldBuffButton.GetSize().y * 0.5f);
			}
		}


		private bool PushedBackKey()
		{
			// バックキーが有効な時だけ効かせる
			if (_enableBackKey == false)
			{
				return false;
			}

			// Include Controller on Android
			if (KeyConfig.ActionBackDown())
			{
				return true;
			}

			return false;
		}
	}
}
