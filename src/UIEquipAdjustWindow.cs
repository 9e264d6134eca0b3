/*
 * Wraps the adjust menu in an animated window. When no item is being adjusted, it shows a dark
 * panel with an explanatory text, and it hides that panel while the menu is open. Per-frame
 * updates, open and close, and the decision query are all passed through to the menu.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro {
	public class UIEquipAdjustWindow : IUIAnimationLoop {
		public const float Width = 540;
		public const float Height = 630;
		public const float LandscapeHeight = 630;
		public const float PortRaitHeight = 540;


		private LegacyUIAnimationObjectNew _animObject;

		private LegacyUIRawImage _baseImage;
		private UIEquipAdjustMenu _equipAdjustMenu;
		private CustomText _emptyText;

		public OnPointerUpFilterButtonCallBack pointerUpFilterButtonCallBack;
		public delegate void OnPointerUpFilterButtonCallBack();

		/// <summary>
		/// The panel and the menu are both created under the animation object's transform, and the
		/// window starts inactive until the animation object shows it.
		/// </summary>
		public UIEquipAdjustWindow(RectTransform parent, StatusMenuContext context, LegacyUICreator uiCreator) {
			UnityEngine.Object resource = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);

			_animObject = new LegacyUIAnimationObjectNew(parent, "EquipAdjustWindow");
			_animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.None);
			_animObject.SetAnchor(RectTransformAnchor.Center);
			_animObject.SetActive(false);
			_animObject.SetLoopObject(this);

			_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_baseImage.SetParent(_animObject.GetTransform());
			_baseImage.SetImage(resource);
			_baseImage.SetUVPixel(426, 284, 16, 16);
			_baseImage.SetNinePatchBorder(8f, 8f, 8f, 8f);
			_baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
			_baseImage.SetAlphaColor(0.75f);

			// 表示不能時の描画
			_emptyText = uiCreator.CreateClipRectText();
			_emptyText.rectTransform.SetAnchor(RectTransformAnchor.Top);
			_emptyText.transform.SetParent(_baseImage.GetRectTransform(), false);
			_emptyText.alignment = TextAnchor.MiddleCenter;
			_emptyText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_emptyText.SetFontSize(20);
			_emptyText.rectTransform.anchoredPosition = new Vector2(0, -70);
			_emptyText.text = context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.EQUIP_ADJUST_EMPTY);

			// 微調整
			_equipAdjustMenu = new UIEquipAdjustMenu(_animObject.GetTransform(), context, uiCreator);

			// The full height is passed on, and the menu subtracts its tab strip from it.
			SetSize(Width, Height);
		}

		public void Destroy() {
			if (_equipAdjustMenu != null) {
				_equipAdjustMenu.Destroy();
				_equipAdjustMenu = null;
			}

			if (_animObject != null) {
				_animObject.Destroy();
				_animObject = null;
			}
		}

		/// <summary>
		/// Menu input is handled only while the menu is open.
		/// </summary>
		public void Update() {
			if (_equipAdjustMenu.IsActive()) {
				_equipAdjustMenu.Update();
			}
		}

		public bool IsActive() {
			return _animObject.IsActive();
		}

		public void SetSize(float width, float height) {
			_animObject.SetSize(width, height);

			_baseImage.SetSize(width, height);
			_equipAdjustMenu.SetSize(width, height);
		}

		public Vector2 GetSize() {
			return _animObject.GetSize();
		}

		public void SetPosition(float x, float y) {
			_animObject.SetPosition(x, y);
		}

		public void SetEnableControl(bool b) {
		}

		public void SetEnableControlReserve(bool b) {
		}

		/// <summary>
		/// Open and Close swap what is visible: either the menu, or the panel with the empty text.
		/// </summary>
		public void Open(Character currentCharacter, UIEquipPartsMenuItemData itemData) {
			_equipAdjustMenu.Open(currentCharacter, itemData);
			_baseImage.SetActive(false);
			_emptyText.SetActive(false);
		}

		public void Close() {
			// Closing the menu saves and sends any changed offsets.
			_equipAdjustMenu.Close();
			_baseImage.SetActive(true);
			_emptyText.SetActive(true);
		}

		/// <summary>
		/// Reports no press while an open or close animation runs. Otherwise either the decision
		/// button or the back action counts as a press.
		/// </summary>
		public bool GetPushedFlagDecisionButton() {
			if (IsAnimation()) {
				return false;
			}
			return _equipAdjustMenu.GetPushedFlagDecisionButton() || KeyConfig.ActionBackDown();
		}

		/// <summary>
		/// Acts only while the menu is open, since reverting needs the character that Open set.
		/// </summary>
		public void RestoreAcceAdjust(){
			if (_equipAdjustMenu.IsActive()) {
				_equipAdjustMenu.RestoreAcceAdjustAndSave();
			}
		}

		public bool IsActiveAdjustMenu(){
			return _equipAdjustMenu.IsActive();
		}

		public bool IsAnimation() {
			return _animObject.IsAnimation();
		}

		public void StartOpenAnimation() {
			_animObject.StartOpenAnimation();
			SetEnableControl(true);
		}

		public void StartCloseAnimation() {
			_animObject.StartCloseAnimation();
			SetEnableControl(false);
		}

		public void UpdateLoopAnimation(float t) {
		}
	}
}
