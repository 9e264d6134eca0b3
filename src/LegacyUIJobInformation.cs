/*
 * Shows one job's details in a panel that slides in from the right. The constructor builds
 * everything inside a 480 by 400 frame: a nine-patch window from the common texture, a name line,
 * a divider, a level line and an explanation box. SetJobData then only swaps the three texts.
 * Open, close, position and size calls go straight to the animation object.
 */
using UnityEngine;

namespace Briletro {
	/// <summary>
	/// The job change menu's right-hand panel: the selected job's name, its level against the cap
	/// and its explanation, sliding in from the right.
	/// </summary>
	public class LegacyUIJobInformation {
		private const int Width = 480;
		private const int Height = 400;

		private LegacyUIAnimationObjectNew _animObject;
		private LegacyUIRawImage _windowImage;
		private LegacyUIRawImage _lineImage;
		private CustomText _nameText;
		private CustomText _levelText;
		private CustomText _explanationText;
		private FieldMessageResource _message;
		private bool _enableControl = true;

		public LegacyUIJobInformation(UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator) {
			_message = message;
			_animObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, string.Empty);
			_animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromRight);
			_animObject.SetAnchor(RectTransformAnchor.CenterRight);
			_animObject.SetActive(false);

			// Every child is parented to the animation object's transform, so it moves with the
			// panel.
			var parent = _animObject.GetTransform();
			var listdesign = UIResource.getResource(UIPreset.GetCommonTexture());
			_windowImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_windowImage.SetParent(parent);
			_windowImage.SetImage(listdesign);
			_windowImage.SetUVPixel(512, 512, 88, 88);
			_windowImage.SetNinePatchBorder(40, 40, 40, 40);
			_windowImage.SetSize(Width, Height);

			// Layout runs top-down from the center: the name at 200 - 40 = 160, the divider at
			// 140, the level at 110, and the 416 by 240 explanation box centered at -20.
			_nameText = CreateText(parent, uiCreator, TextAnchor.MiddleCenter, 24, Height / 2 - 40);
			_lineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_lineImage.SetParent(parent);
			_lineImage.SetImage(listdesign);
			_lineImage.SetUVPixel(512, 496, 24, 8);
			_lineImage.SetNinePatchBorder(8, 0, 8, 0);
			// The divider is 480 - 112 = 368 wide, leaving 56 on each side.
			_lineImage.SetSize(Width - 112, 8);
			_lineImage.SetPosition(0.0f, Height / 2 - 60);
			_levelText = CreateText(parent, uiCreator, TextAnchor.MiddleCenter, 22, Height / 2 - 90);
			_explanationText = CreateText(parent, uiCreator, TextAnchor.UpperLeft, 20, -20);
			_explanationText.rectTransform.sizeDelta = new Vector2(Width - 64, Height - 160);

			_animObject.SetSize(Width, Height);
		}

		private static CustomText CreateText(RectTransform parent, LegacyUICreator uiCreator, TextAnchor alignment, int fontSize, float y) {
			var text = uiCreator.CreateText();
			// The text is parented with worldPositionStays false, so its anchored y is a local
			// offset from the panel center.
			text.transform.SetParent(parent, false);
			text.rectTransform.SetAnchor(RectTransformAnchor.Center);
			text.alignment = alignment;
			text.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			text.SetFontSize(fontSize);
			text.rectTransform.anchoredPosition = new Vector2(0.0f, y);
			return text;
		}

		/// <summary>
		/// Afterwards the animation object is null, so the forwarding methods must not be called
		/// again.
		/// </summary>
		public void Destroy() {
			if (_animObject != null) {
				_animObject.Destroy();
				_animObject = null;
			}
		}

		public void Update() {
		}

		public void SetJobData(UIJobListData data, MasterDatas masterDatas) {
			_nameText.text = data.masterData.jobName;
			// A level of 12 with a cap of 50 from the job status table reads "Lv 12 / 50".
			_levelText.text = "Lv " + data.level + " / " + data.masterData.GetLevelMax(masterDatas.masterJobStatusData);
			_explanationText.text = data.masterData.jobExplanation;
		}

		public void SetPosition(float x, float y) {
			_animObject.SetPosition(x, y);
		}

		public Vector2 GetSize() {
			return _animObject.GetSize();
		}

		public void SetEnableControl(bool b) {
			_enableControl = b;
		}

		public bool IsActive() {
			return _animObject.IsActive();
		}

		public bool IsAnimation() {
			return _animObject.IsAnimation();
		}

		public void StartOpenAnimation() {
			_animObject.StartOpenAnimation();
		}

		public void StartCloseAnimation() {
			_animObject.StartCloseAnimation();
		}
	}
}
