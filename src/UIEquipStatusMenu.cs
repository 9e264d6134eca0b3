/*
 * Builds and runs a slide-in panel that shows a character's name, job, level and a scrollable list
 * of equipment stats, each row with its change from a captured baseline. The constructor puts the
 * open/close button and the equipment-name box directly under the given parent and everything else
 * under an animation object, which calls back into this class as its open, close and loop handler.
 * CreateStatus captures the rows with before equal to after, UpdateStatus refreshes only the after
 * values, and the list calls UpdateItem to push row data into the pooled UIEquipStatusMenuItem
 * views. Update must run each frame to poll the button, which moves the panel from Close to Open1
 * (short) to Open2 (tall) or closes it. All vertical layout comes from _bottomY and the current
 * animated height, and the header widgets are repositioned after every animation step.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
	public class UIEquipStatusMenu : IUIAnimationOpen, IUIAnimationClose, IUIAnimationLoop, LegacyUITableViewListener
	{
		public const int Width = 520;
		/// <summary>
		/// Height is the short panel height used at Open1, and Height2 is the tall height that
		/// Open2 grows to.
		/// </summary>
		public const int Height = 200;
		public const int Height2 = 560;
		private const int ScrollAreaWidth = 480;
		private const int ScrollAreaHeight = 150;
		/// <summary>
		/// The scroll area is always the panel height minus this margin, for example 200 - 80 = 120
		/// when short and 560 - 80 = 480 when tall.
		/// </summary>
		private const float ScrollAreaHeightMargin = 80f;
		/// <summary>
		/// Fifteen row views are created, one fewer than the sixteen rows CreateStatus adds, and
		/// the list is set to reuse its views.
		/// </summary>
		private const int ScrollItemNum = 15;
		/// <summary>
		/// The frame is the scroll area size plus these margins, for example a 480x120 scroll area
		/// gives a 510x137 frame.
		/// </summary>
		private const float FrameMarginWidth = 30f;
		private const float FrameMarginHeight = 17f;

		private StatusMenuContext _context;
		private LegacyUIIconButton _openCloseButton;
		private LegacyUIRawImage _equipItemBaseImage;
		private CustomText _equipItemNameText;

		private LegacyUIAnimationObjectNew _animObject;
		private LegacyUIRawImage _baseImage;
		private LegacyUIRawImage _baseFrameImage;
		private LegacyUIListBase<UIEquipStatusMenuItemData, UIEquipStatusMenuItem> _scrollArea;
		private CustomText _nameText;
		private CustomText _jobText;
		private CustomText _levelText;
		/// <summary>
		/// Starts empty, so UpdateStatus before CreateStatus loops zero times and changes nothing.
		/// </summary>
		private UIEquipStatusMenuItemData[] _statusDatas = new UIEquipStatusMenuItemData[0];

		/// <summary>
		/// Close means hidden, Open1 is the panel at Height, and Open2 is the panel grown to
		/// Height2.
		/// </summary>
		public enum OpenStatus {
			Close,
			Open1,
			Open2,
		}
		private OpenStatus _openStatus;
		/// <summary>
		/// The y from the last SetPosition call, which serves as the baseline for every open and
		/// close position.
		/// </summary>
		private float _bottomY;
		/// <summary>
		/// Open animations interpolate the panel height from _prevMenuHeight to _menuHeight.
		/// </summary>
		private float _prevMenuHeight;
		private float _menuHeight;

		/// <summary>
		/// None and Max are not in the list CreateStatus builds, and GetStatusValue returns -1 for
		/// them.
		/// </summary>
		public enum StatusType {
			None,
			HitPoint,
			TotalPower,
			Attack,
			Defense,
			MagicAttack,
			MagicDefense,
			AttackFire,
			AttackWater,
			AttackEarth,
			AttackWind,
			DefenseFire,
			DefenseWater,
			DefenseEarth,
			DefenseWind,
			DamageLimit,
			AttackCountLimit,
			Max
		}

		public UIEquipStatusMenu(RectTransform parent, LegacyUICreator uiCreator, StatusMenuContext context)
		{
			_context = context;
			_openStatus = OpenStatus.Close;
			_prevMenuHeight = Height;
			_menuHeight = Height;

			{
				UnityEngine.Object res = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);
				// The button is parented to the outer parent, not the animation object, so it does
				// not slide with the panel; the header methods move it instead.
				_openCloseButton = new LegacyUIIconButton(parent, uiCreator);
				_openCloseButton.button.SetAnchor(RectTransformAnchor.LeftTop);
				_openCloseButton.button.baseImage.SetImage(res);
				_openCloseButton.button.baseImage.SetUVPixel(270, 252, 40, 40);
				_openCloseButton.button.baseImage.SetNinePatchBorder(19f, 19f, 19f, 19f);
				_openCloseButton.button.baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
				_openCloseButton.button.SetSize(48f, 48f);
				// The collider is 100x100 around a 48x48 visual, so taps near the button still
				// count.
				_openCloseButton.button.SetColliderSize(100f, 100f);
				_openCloseButton.button.SetAlphaColor(0.75f);
				_openCloseButton.iconImage.SetImage(res);
				_openCloseButton.iconImage.SetUVPixel(140, 282, 20, 20);
				// The icon is rotated 180 while not fully open; StartOpenAnimation sets it to 0 at
				// Open2 and StartCloseAnimation sets it back to 180.
				_openCloseButton.iconImage.SetRotation(180);
				_openCloseButton.iconImage.SetSize(24f, 14f);
				_openCloseButton.iconImage.SetAlphaColor(0.85f);
				// This starting position is replaced by SetHeaderPosition at the end of the
				// constructor.
				_openCloseButton.SetPosition(682, -464);
			}

			{
				_animObject = new LegacyUIAnimationObjectNew(parent, "EquipStatusMenu");
				_animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
				_animObject.SetAnchor(RectTransformAnchor.LeftTop);
				_animObject.SetActive(true);
				// Registers this object as the loop, open and close handler so that the
				// Update*Animation methods below are driven by the animation object.
				_animObject.SetLoopObject(this);
				_animObject.SetOpenObject(this);
				_animObject.SetCloseObject(this);
			
				{
					UnityEngine.Object res = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);
					_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
					_baseImage.SetParent(_animObject.GetTransform());
					_baseImage.SetAnchor(RectTransformAnchor.LeftBottom);
					_baseImage.SetImage(res);
					_baseImage.SetUVPixel(426, 284, 16, 16);
					_baseImage.SetNinePatchBorder(8f, 8f, 8f, 8f);
					_baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
					_baseImage.SetAlphaColor(0.75f);
					_baseImage.SetPosition(0f, 0f);
					_baseImage.SetSize(0f, 0f);
				}
				{
					UnityEngine.Object res = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);
					_baseFrameImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
					_baseFrameImage.SetParent(_animObject.GetTransform());
					_baseFrameImage.SetImage(res);
					_baseFrameImage.SetUVPixel(114, 196, 28, 28);
					_baseFrameImage.SetNinePatchBorder(13f, 13f, 13f, 13f);
					_baseFrameImage.SetPosition(0f, -25f);
				}

				{
					UnityEngine.Object res = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);
					_equipItemBaseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
					// Like the button, this box sits under the outer parent and is placed by the
					// header methods rather than moving with the panel's children.
					_equipItemBaseImage.SetParent(parent);
					_equipItemBaseImage.SetAnchor(RectTransformAnchor.LeftTop);
					_equipItemBaseImage.SetImage(res);
					_equipItemBaseImage.SetUVPixel(270, 252, 40, 40);
					_equipItemBaseImage.SetNinePatchBorder(19f, 19f, 19f, 19f);
					_equipItemBaseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
					_equipItemBaseImage.SetAlphaColor(0.75f);
					_equipItemBaseImage.SetSize(300f, 48f);

					_equipItemNameText = uiCreator.CreateText();
					_equipItemNameText.rectTransform.SetAnchor(RectTransformAnchor.Left);
					_equipItemNameText.alignment = TextAnchor.MiddleLeft;
					_equipItemNameText.transform.SetParent(_equipItemBaseImage.GetRectTransform(), false);
					_equipItemNameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
					_equipItemNameText.SetFontSize(20);
					_equipItemNameText.rectTransform.anchoredPosition = new Vector2(15f, 0f);
				}

				_scrollArea = new LegacyUIListBase<UIEquipStatusMenuItemData, UIEquipStatusMenuItem>(_animObject.GetTransform(), "ScrollArea");
				// The row height of 34 and the width of 480 match UIEquipStatusMenuItem.Height and
				// Width.
				_scrollArea.CreateScrollAreaObject(LegacyUIScrollbar.ScrollDirection.Vertical, ScrollAreaWidth, 34, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);
				// The list calls UpdateItem whenever a view has to show a data row.
				_scrollArea.updateItemCallBack = UpdateItem;
				_scrollArea.SetReuse(true);
				_scrollArea.SetPosition(0f, -25f);

				{
					_nameText = uiCreator.CreateText();
					_nameText.rectTransform.SetAnchor(RectTransformAnchor.LeftTop);
					_nameText.alignment = TextAnchor.MiddleLeft;
					_nameText.transform.SetParent(_animObject.GetTransform(), false);
					_nameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
					_nameText.SetFontSize(24);
					_nameText.rectTransform.anchoredPosition = new Vector2(16f, -25f);
				}

				{
					_jobText = uiCreator.CreateText();
					_jobText.rectTransform.SetAnchor(RectTransformAnchor.RightTop);
					_jobText.alignment = TextAnchor.MiddleLeft;
					_jobText.transform.SetParent(_animObject.GetTransform(), false);
					_jobText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
					_jobText.SetFontSize(20);
					// Anchored to the top right, so the job text sits 168 units left of the right
					// edge and the level text 83.
					_jobText.rectTransform.anchoredPosition = new Vector2(0f - 168f, -29f);
				}

				{
					_levelText = uiCreator.CreateText();
					_levelText.rectTransform.SetAnchor(RectTransformAnchor.RightTop);
					_levelText.alignment = TextAnchor.MiddleLeft;
					_levelText.transform.SetParent(_animObject.GetTransform(), false);
					_levelText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
					_levelText.SetFontSize(20);
					_levelText.rectTransform.anchoredPosition = new Vector2(0f - 83f, -29f);
				}

				// The row views must exist before the scroll area is resized below.
				CreateMenuItems(ScrollItemNum, uiCreator);

				// The scroll height and frame are recomputed in StartOpenAnimation and in every
				// Open2 animation frame, so these values only hold until the first open.
				_scrollArea.SetScrollAreaAndScrollbarSize(_scrollArea.GetScrollAreaSize().x, _animObject.GetSize().y - ScrollAreaHeightMargin);
				_baseFrameImage.SetSize(_scrollArea.GetScrollAreaSize().x + FrameMarginWidth, _scrollArea.GetScrollAreaSize().y + FrameMarginHeight);
			
				SetHeaderPosition();
				SetSize(Width, Height);
			}
		}

		/// <summary>
		/// Only the first view is built from scratch; every later one is a clone of view 0, which
		/// Duplicate binds by looking up the text children by index. With num of zero nothing is
		/// created. The else branch needs view 0 to exist already, which holds because i starts at
		/// 0.
		/// </summary>
		public void CreateMenuItems(int num, LegacyUICreator uiCreator)
		{
			_scrollArea.CreateMenuItems(num);
			var contentTransform = _scrollArea.GetContentRectTransform();

			for (int i = 0; i < num; ++i) {
				UIEquipStatusMenuItem item;
				if (i < 1 )
				{
					item = new UIEquipStatusMenuItem(contentTransform, _context.message);
					item.CreateObjects(uiCreator);
				}
				else
				{
					var go = UnityEngine.Object.Instantiate(_scrollArea.GetItem(0).gameObject);
					item = new UIEquipStatusMenuItem(_context.message);
					item.Duplicate(contentTransform, go);
				}
				_scrollArea.AddScrollItem(item);
			}
		}

		/// <summary>
		/// Each part is released once and then nulled, so a second call does nothing. Update must
		/// not run afterwards because it dereferences _openCloseButton and _scrollArea. The
		/// animation object is destroyed last, after the items parented under it.
		/// </summary>
		public void Destroy()
		{
			if(_openCloseButton != null)
			{
				_openCloseButton.Destroy();
				_openCloseButton = null;
			}

			if(_equipItemBaseImage != null){
				_equipItemBaseImage.Destroy();
				_equipItemBaseImage = null;
			}

			if (_equipItemNameText != null)
			{
				GameObject.DestroyImmediate(_equipItemNameText.gameObject);
				_equipItemNameText = null;
			}

			if(_scrollArea != null)
			{
				_scrollArea.Destroy();
				_scrollArea = null;
			}

			if (_nameText != null)
			{
				GameObject.DestroyImmediate(_nameText.gameObject);
				_nameText = null;
			}

			if (_jobText != null)
			{
				GameObject.DestroyImmediate(_jobText.gameObject);
				_jobText = null;
			}

			if (_levelText != null)
			{
				GameObject.DestroyImmediate(_levelText.gameObject);
				_levelText = null;
			}

			if (_baseFrameImage != null) {
				_baseFrameImage.Destroy();
				_baseFrameImage = null;
			}

			if (_animObject != null) {
				_animObject.Destroy();
				_animObject = null;
			}
		}

		/// <summary>
		/// Called once per frame. A press while the panel is active at Open1 grows it to Open2, a
		/// press at any other active state closes it, and a press while it is inactive opens it.
		/// The scroll list is advanced every frame whether or not the button was pressed.
		/// </summary>
		public void Update()
		{
			if(_openCloseButton.GetPushedFlag())
			{
				if (_animObject.IsActive()) {

					if (_openStatus == OpenStatus.Open1)
					{
						SoundManager.PlaySE(1004);
						StartOpenAnimation();
					} else {
						SoundManager.PlaySE(1001);
						StartCloseAnimation();
					}
				} else {
					SoundManager.PlaySE(1004);
					StartOpenAnimation();
				}
			}

			_scrollArea.Update();
		}

		/// <summary>
		/// Unlike StartOpenAnimation, this always targets Height2 whatever status is passed, and it
		/// starts no animation.
		/// </summary>
		private void ChangeOpenStatus(OpenStatus status)
		{
			_openStatus = status;
			_prevMenuHeight = _menuHeight;
			_menuHeight = Height2;
		}

		public void SetEquipItemName(string name)
		{
			_equipItemNameText.text = name;
		}

		/// <summary>
		/// The job comes from master data by the status's job id, and the level text fills message
		/// template 12051 with the base level.
		/// </summary>
		public void CreateStatus(Character character, CharacterStatus status, LegacyUICreator uiCreator)
		{
			JobData job = _context.masterDatas.masterJobData.GetById(status.growth.jobId);
			_nameText.text = character.GetDisplayName();
			_jobText.text = job.jobName;
			_levelText.text = TextUtil.Replace(_context.message.statusMenuMessage.GetMessage(12051), status.growth.baseLevel.ToString());

			// The old rows are cleared so that repeated calls replace the list instead of
			// appending to it.
			_scrollArea.ClearData();
			// Display order, with TotalPower placed ahead of HitPoint, which differs from the enum
			// order.
			var statuses = new StatusType[] {
				StatusType.TotalPower,
				StatusType.HitPoint,
				StatusType.Attack,
				StatusType.Defense,
				StatusType.MagicAttack,
				StatusType.MagicDefense,
				StatusType.AttackFire,
				StatusType.AttackWater,
				StatusType.AttackEarth,
				StatusType.AttackWind,
				StatusType.DefenseFire,
				StatusType.DefenseWater,
				StatusType.DefenseEarth,
				StatusType.DefenseWind,
				StatusType.DamageLimit,
				StatusType.AttackCountLimit,
			};

			// Each row starts with beforeValue equal to afterValue, so no change is shown until
			// UpdateStatus gets different stats.
			_statusDatas = new UIEquipStatusMenuItemData[statuses.Length];
			for (int i = 0; i < statuses.Length; ++i) {
				_statusDatas[i] = AddStatus(status, _context.message, statuses[i]);
				_scrollArea.AddData(_statusDatas[i]);
			}

			// Built once after all rows are added.
			_scrollArea.InitList();
		}

		public void UpdateStatus(CharacterStatus status)
		{
			for (int i = 0; i < _statusDatas.Length; i++) {
				var data = _statusDatas[i];
				// Only afterValue is refreshed. beforeValue keeps the value captured in
				// CreateStatus, so each row shows the difference from the stats at that time.
				data.afterValue = GetStatusValue(status, data.statusType);
			}

			// InitList rebuilds the views from the updated data, and SetPrevScrollPosition is
			// called after it so the restore applies to the rebuilt list.
			_scrollArea.InitList();
			_scrollArea.SetPrevScrollPosition();
		}

		public void SetSize(float width, float height)
		{
			_animObject.SetSize(width, height);
		}

		public Vector2 GetSize()
		{
			return _animObject.GetSize();
		}

		/// <summary>
		/// Treats the position as the panel's center. When closed, the center is half a height
		/// below y; when open, it is half a height above. For example, with height 200 and y = 100
		/// the closed center is 0 and the open center is 200. y is stored as _bottomY for the later
		/// animations.
		/// </summary>
		public void SetPosition(float x, float y)
		{
			_bottomY = y;
			if (_openStatus == OpenStatus.Close)
			{
				_animObject.SetPosition(x, _bottomY - _animObject.GetSize().y * 0.5f);
				// When closed, the header uses the root position, so it stays where the open
				// panel's top would be.
				SetHeaderRootPosition();
			} else {
				_animObject.SetPosition(x, y + _animObject.GetSize().y * 0.5f);
				SetHeaderPosition();
			}
		}

		/// <summary>
		/// Showing the name box hides the open/close button, forces the Close state, pushes the
		/// panel one full height below its root and deactivates it. Passing false only hides the
		/// name box.
		/// </summary>
		public void SetActiveEquipItemName(bool b)
		{
			_equipItemBaseImage.SetActive(b);
			if (b)
			{
				_openCloseButton.SetActive(false);
				_openStatus = OpenStatus.Close;
				_animObject.SetAnimationPosition(new Vector2(
					_animObject.GetRootPosition().x,
					_animObject.GetRootPosition().y - _animObject.GetSize().y
				));
				_animObject.SetActive(false);
				SetHeaderPosition();
			}
		}

		public void SetActive(bool b)
		{
			_openCloseButton.SetActive(b);
			_equipItemBaseImage.SetActive(b);

			// A closed panel is closed immediately even when b is true, so this never shows a
			// panel that was not opened.
			if (_openStatus == OpenStatus.Close)
			{
				_animObject.CloseImmediate();
			} else {
				_animObject.SetActive(b);
			}
		}

		/// <summary>
		/// startIndex selects the pooled view and allIndex selects the data row it should show.
		/// </summary>
		public void UpdateItem(int startIndex, int allIndex)
		{
			var item = _scrollArea.GetItem(startIndex);
			var data = _scrollArea.GetData(allIndex);
			item.SetItemData(data);
		}

		/// <summary>
		/// Required by the list listener; pressing a row does nothing.
		/// </summary>
		public void OnPointerDown(PointerEventData e, int viewIndex)
		{
			
		}

		public void OnPointerUp(PointerEventData e, int viewIndex)
		{

		}

		/// <summary>
		/// From Close, both heights are set to Height, so the panel only slides in. From Open1, it
		/// grows from the current height to Height2. From Open2, the state and heights stay as they
		/// are and the animation replays. The size is set to the start height while the center is
		/// moved to the final one, _bottomY + _menuHeight / 2; for example, going from Open1 to
		/// Open2 gives size 200 and center _bottomY + 280.
		/// </summary>
		public void StartOpenAnimation()
		{
			if (_openStatus == OpenStatus.Close)
			{
				_openStatus = OpenStatus.Open1;
				_prevMenuHeight = Height;
				_menuHeight = Height;
			} else if (_openStatus == OpenStatus.Open1) {
				_openStatus = OpenStatus.Open2;
				_prevMenuHeight = _menuHeight;
				_menuHeight = Height2;
				_openCloseButton.iconImage.SetRotation(0);
			}
			_animObject.SetSize(_animObject.GetSize().x, _prevMenuHeight);
			_animObject.SetPosition(_animObject.GetRootPosition().x, _bottomY + _menuHeight * 0.5f);
			_scrollArea.SetScrollAreaAndScrollbarSize(_scrollArea.GetScrollAreaSize().x, _animObject.GetSize().y - ScrollAreaHeightMargin);
			_baseFrameImage.SetSize(_scrollArea.GetScrollAreaSize().x + FrameMarginWidth, _scrollArea.GetScrollAreaSize().y + FrameMarginHeight);
			_animObject.StartOpenAnimation();
		}

		/// <summary>
		/// At Open1, the offset eases from _menuHeight to 0, so the panel slides up from one full
		/// height below its root. At Open2, the height eases from 200 to 560 while the downward
		/// offset eases from (560 - 200) / 2 = 180 to 0. Because the center is _bottomY + 280 -
		/// offset, the bottom edge stays at _bottomY for every k: at k = 0 it is 280 - 180 - 100 =
		/// 0 above _bottomY.
		/// </summary>
		public void UpdateOpenAnimation(float t)
		{
			float k = EaseHelper.CubicEaseIn(t);
			if (_openStatus == OpenStatus.Open1)
			{
				float h = MathHelper.Lerp(_menuHeight, 0f, k);

				_animObject.SetAnimationPosition(new Vector2(
					_animObject.GetRootPosition().x,
					_animObject.GetRootPosition().y - h
				));
			} else {
				float h = MathHelper.Lerp(_prevMenuHeight, _menuHeight, k);
				float h2 = MathHelper.Lerp((_menuHeight - _prevMenuHeight) * 0.5f, 0f, k);

				_animObject.SetSize(_animObject.GetSize().x, h);

				_animObject.SetAnimationPosition(new Vector2(
					_animObject.GetRootPosition().x,
					_animObject.GetRootPosition().y - h2
				));

				// The scroll area and frame are resized on every frame so they track the growing
				// panel.
				_scrollArea.SetScrollAreaAndScrollbarSize(_scrollArea.GetScrollAreaSize().x, _animObject.GetSize().y - ScrollAreaHeightMargin);
				_baseFrameImage.SetSize(_scrollArea.GetScrollAreaSize().x + FrameMarginWidth, _scrollArea.GetScrollAreaSize().y + FrameMarginHeight);
			}
			SetHeaderPosition();
		}

		public void EndOpenAnimation()
		{
		
		}

		public void StartCloseAnimation()
		{
			_animObject.StartCloseAnimation();
			// The state changes to Close at the start rather than when the animation ends, so a
			// press during closing reopens the panel through the Close branch.
			_openStatus = OpenStatus.Close; 

			_openCloseButton.iconImage.SetRotation(180);
		}

		/// <summary>
		/// The offset eases from 0 to the panel's full current height, so it slides down by its own
		/// height; the header follows each frame.
		/// </summary>
		public void UpdateCloseAnimation(float t)
		{
			float k = EaseHelper.CubicEaseIn(t);
			float h = MathHelper.Lerp(0f, _animObject.GetSize().y, k);
			_animObject.SetAnimationPosition(new Vector2(
				_animObject.GetRootPosition().x,
				_animObject.GetRootPosition().y - h
			));
			SetHeaderPosition();
		}

		public void UpdateLoopAnimation(float t)
		{
			_scrollArea.UpdateLoopAnimation(t);
		}

		/// <summary>
		/// Same layout as SetHeaderPosition, but the y comes from the unanimated root position. The
		/// button sits 238 right of the panel center (260 - 22) and the name box 56 right (260 -
		/// 204), both 41 above the top edge.
		/// </summary>
		private void SetHeaderRootPosition()
		{
			_openCloseButton.SetPosition(
				_animObject.GetPosition().x + UIEquipStatusMenu.Width * 0.5f - 22f,
				_animObject.GetRootPosition().y + _animObject.GetSize().y * 0.5f + 25f + 16f
			);
			_equipItemBaseImage.SetPosition(
				_animObject.GetPosition().x + UIEquipStatusMenu.Width * 0.5f - 180f - 24f,
				_animObject.GetRootPosition().y + _animObject.GetSize().y * 0.5f + 25f + 16f
			);
		}

		/// <summary>
		/// Uses the current animated position, so the button and name box ride along with the
		/// panel.
		/// </summary>
		private void SetHeaderPosition()
		{
			_openCloseButton.SetPosition(
				_animObject.GetPosition().x + UIEquipStatusMenu.Width * 0.5f - 22f,
				_animObject.GetPosition().y + _animObject.GetSize().y * 0.5f + 25f + 16f
			);
			_equipItemBaseImage.SetPosition(
				_animObject.GetPosition().x + UIEquipStatusMenu.Width * 0.5f - 180f - 24f,
				_animObject.GetPosition().y + _animObject.GetSize().y * 0.5f + 25f + 16f
			);
		}

		/// <summary>
		/// The title comes from one message id per type; for None or Max no case matches and title
		/// stays null. beforeValue copies afterValue so that a new row shows no change.
		/// </summary>
		private UIEquipStatusMenuItemData AddStatus(CharacterStatus status, FieldMessageResource message, StatusType statusType)
		{
			UIEquipStatusMenuItemData data = new UIEquipStatusMenuItemData();

			switch (statusType)
			{
				case StatusType.HitPoint:
					data.title = message.statusMenuMessage.GetMessage(3103);
					break;
				case StatusType.TotalPower:
					data.title = message.statusMenuMessage.GetMessage(3104);
					break;
				case StatusType.Attack:
					data.title = message.statusMenuMessage.GetMessage(3105);
					break;
				case StatusType.Defense:
					data.title = message.statusMenuMessage.GetMessage(3106);
					break;
				case StatusType.MagicAttack:
					data.title = message.statusMenuMessage.GetMessage(3107);
					break;
				case StatusType.MagicDefense:
					data.title = message.statusMenuMessage.GetMessage(3108);
					break;
				case StatusType.AttackFire:
					data.title = message.statusMenuMessage.GetMessage(3109);
					break;
				case StatusType.AttackWater:
					data.title = message.statusMenuMessage.GetMessage(3110);
					break;
				case StatusType.AttackWind:
					data.title = message.statusMenuMessage.GetMessage(3111);
					break;
				case StatusType.AttackEarth:
					data.title = message.statusMenuMessage.GetMessage(3112);
					break;
				case StatusType.DefenseFire:
					data.title = message.statusMenuMessage.GetMessage(3113);
					break;
				case StatusType.DefenseWater:
					data.title = message.statusMenuMessage.GetMessage(3114);
					break;
				case StatusType.DefenseWind:
					data.title = message.statusMenuMessage.GetMessage(3115);
					break;
				case StatusType.DefenseEarth:
					data.title = message.statusMenuMessage.GetMessage(3116);
					break;
				case StatusType.DamageLimit:
					data.title = message.statusMenuMessage.GetMessage(3117);
					break;
				case StatusType.AttackCountLimit:
					data.title = message.statusMenuMessage.GetMessage(3118);
					break;
			}

			data.statusType = statusType;
			data.afterValue = GetStatusValue(status, statusType);
			data.beforeValue = data.afterValue;
			return data;
		}

		/// <summary>
		/// Returns -1 for types with no case.
		/// </summary>
		public static int GetStatusValue(CharacterStatus status, StatusType type)
		{
			int value = -1;
			switch (type)
			{
			case StatusType.TotalPower:
				// The higher threshold is checked first, so when both version checks pass the 37
				// formula wins over the 16 one.
				if (GlobalData.gameConfigData.IsNetworkVersionLater(37))
				{
					value = CharacterStatusUtil.GetTotalPowerForStatusVersion3(status);
				} else if (GlobalData.gameConfigData.IsNetworkVersionLater(16)) {
					value = CharacterStatusUtil.GetTotalPowerForStatusVersion2(status);
				} else {
					value = status.parameter.equipParam.GetTotalPower(); 
				}
				break;
			case StatusType.HitPoint:
				value = status.parameter.equipParam.maxHitPoint;
				break;
			case StatusType.Attack:
				value = status.parameter.equipParam.attack;
				break;
			case StatusType.Defense:
				value = status.parameter.equipParam.defense;
				break;
			case StatusType.MagicAttack:
				value = status.parameter.equipParam.magicAttack;
				break;
			case StatusType.MagicDefense:
				value = status.parameter.equipParam.magicDefense;
				break;
			case StatusType.AttackFire:
				value = status.parameter.equipParam.attackElemental.fire;
				break;
			case StatusType.AttackWater:
				value = status.parameter.equipParam.attackElemental.water;
				break;
			case StatusType.AttackWind:
				value = status.parameter.equipParam.attackElemental.wind;
				break;
			case StatusType.AttackEarth:
				value = status.parameter.equipParam.attackElemental.earth;
				break;
			case StatusType.DefenseFire:
				value = status.parameter.equipParam.defenseElemental.fire;
				break;
			case StatusType.DefenseWater:
				value = status.parameter.equipParam.defenseElemental.water;
				break;
			case StatusType.DefenseWind:
				value = status.parameter.equipParam.defenseElemental.wind;
				break;
			case StatusType.DefenseEarth:
				value = status.parameter.equipParam.defenseElemental.earth;
				break;
			case StatusType.DamageLimit:
				// Adds the stored bonus to a fixed base, for example a damageLimit of 500 shows
				// 1500; the attack count works the same way with a base of 4.
				value = 1000 + status.parameter.damageLimit;
				break;
			case StatusType.AttackCountLimit:
				value = 4 + status.parameter.attackCountLimit;
				break;
			}

			return value;
		}

	}

	/// <summary>
	/// One row of the stat list; the shown change is afterValue minus beforeValue.
	/// </summary>
	public class UIEquipStatusMenuItemData
	{
		public UIEquipStatusMenu.StatusType statusType;
		public bool isChangeStatus;
		public string title;
		public int afterValue;
		public int beforeValue;
	}

	public class UIEquipStatusMenuItem : LegacyUITableViewItemBase
	{
		/// <summary>
		/// These match the row size passed to CreateScrollAreaObject in the menu.
		/// </summary>
		public const int Width = 480;
		public const int Height = 34;

		private FieldMessageResource _message;

		public UIEquipStatusMenuItemData itemData;
		private CustomText _titleText;
		private CustomText _valueText;
        private CustomText _changeValueText;
		private readonly Color32 ValueColorPlus = new Color32(164, 197, 241, 255);
		private readonly Color32 ValueColorMinus = new Color32(241, 164, 164, 255);

		/// <summary>
		/// Used for cloned rows, whose objects are bound later by Duplicate.
		/// </summary>
		public UIEquipStatusMenuItem(FieldMessageResource message)
			: base()
		{
			_message = message;
		}

		/// <summary>
		/// Used for the first row, whose objects are then built by CreateObjects.
		/// </summary>
		public UIEquipStatusMenuItem(RectTransform parent, FieldMessageResource message)
			: base(parent)
		{
			_message = message;
			rectTransform.SetAnchor(RectTransformAnchor.LeftTop);
		}

		/// <summary>
		/// The children must be created in this order (title, value, change) because Duplicate
		/// finds them on clones by child index 0, 1 and 2.
		/// </summary>
		public void CreateObjects(LegacyUICreator uiCreator) {
			{
				_titleText = uiCreator.CreateClipRectText();
				_titleText.rectTransform.SetAnchor(RectTransformAnchor.Left);
				_titleText.alignment = TextAnchor.MiddleLeft;
				_titleText.transform.SetParent(rectTransform, false);
				_titleText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
				_titleText.SetFontSize(22);
				_titleText.rectTransform.sizeDelta = new Vector2(0, 22);
				_titleText.rectTransform.anchoredPosition = new Vector2(15f, 0f);
			}
			{
				_valueText = uiCreator.CreateClipRectText();
				_valueText.rectTransform.SetAnchor(RectTransformAnchor.Right);
				_valueText.alignment = TextAnchor.MiddleRight;
				_valueText.transform.SetParent(rectTransform, false);
				_valueText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
				_valueText.SetFontSize(22);
				_valueText.rectTransform.sizeDelta = new Vector2(0, 22);
				_valueText.rectTransform.anchoredPosition = new Vector2(- 20f, 0f);
			}
			{
                _changeValueText = uiCreator.CreateClipRectText();
				_changeValueText.rectTransform.SetAnchor(RectTransformAnchor.Right);
				_changeValueText.alignment = TextAnchor.MiddleRight;
				_changeValueText.transform.SetParent(rectTransform, false);
				_changeValueText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
				_changeValueText.SetFontSize(22);
				_changeValueText.rectTransform.sizeDelta = new Vector2(0, 22);
				_changeValueText.rectTransform.anchoredPosition = new Vector2(- 150f, 0f);
			}

			SetSize(Width, Height);
		}

		/// <summary>
		/// Takes over a cloned GameObject and binds the three text children by position, then
		/// reparents it under the list content without keeping world position.
		/// </summary>
		public void Duplicate(RectTransform parent, GameObject res)
		{
			_parent = parent;
			gameObject = res;
			rectTransform = res.GetComponent<RectTransform>();
			rectTransform.SetParent(parent, false);

			int index = 0;
			var xs = res.transform;
			_titleText = xs.GetChild(index++).GetComponent<CustomText>();
			_valueText = xs.GetChild(index++).GetComponent<CustomText>();
			_changeValueText = xs.GetChild(index++).GetComponent<CustomText>();
		}

		public RectTransform GetTransform()
		{
			return rectTransform;
		}

		/// <summary>
		/// A positive value fills message template 1137; a negative one shows its own minus sign
		/// through ToString, so -5 shows as -5; zero hides the text.
		/// </summary>
		public void SetChangeValue(int value)
		{
			if (value > 0)
			{
                _changeValueText.text = TextUtil.Replace(_message.fieldMessage.GetMessage(1137), value.ToString()); ;
                _changeValueText.color = ValueColorPlus;
				_changeValueText.gameObject.SetActive(true);
			} else if (0 > value)
			{
				_changeValueText.text = value.ToString();
                _changeValueText.color = ValueColorMinus;
				_changeValueText.gameObject.SetActive(true);
			} else
			{
				_changeValueText.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// The change text is built as a sign plus the absolute difference. For example, before 120
		/// and after 150 shows "+30" in the plus color, before 150 and after 120 shows "-30" in the
		/// minus color, and equal values hide it. The data is stored so the view keeps a reference
		/// to the row it shows.
		/// </summary>
		public void SetItemData(UIEquipStatusMenuItemData data)
		{
			_titleText.text = data.title;
			_valueText.text = TextUtil.GetNumberTextWithComma(data.afterValue);
			int diffValue = data.afterValue - data.beforeValue;
			if (diffValue != 0) {
				if (diffValue > 0)
				{
					_changeValueText.text = "+";
					_changeValueText.color = ValueColorPlus;
				} else if (0 > diffValue) {
					_changeValueText.text = "-";
					_changeValueText.color = ValueColorMinus;
				}
				_changeValueText.text += TextUtil.GetNumberTextWithComma(MathHelper.Abs(diffValue));
				_changeValueText.SetActive(true);
			} else {
				_changeValueText.SetActive(false);
			}

			this.itemData = data;
		}
	}
}
