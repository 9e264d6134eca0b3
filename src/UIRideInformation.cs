/*
 * Builds the ride information window: a frame of images and a title under an animated root on one
 * canvas, plus five sub-panels on a middle canvas. The sub-panels are not parented to the root, so
 * every position change goes through ApplyAnimationPosition to move them along at fixed offsets.
 * That covers SetPosition and each open or close frame. The class is its own open, close and loop
 * handler, and it forwards loop ticks and enable-state changes to the status, skill and material
 * lists.
 */
using UnityEngine;

namespace Briletro
{
	public class UIRideInformation : IUIAnimationOpen, IUIAnimationClose, IUIAnimationLoop {
		/// <summary>
		/// Fixed window size in pixels, applied once through SetSize at the end of the constructor.
		/// </summary>
		private const int	Width = 560;
		private const int	Height = 560;

		private LegacyUIAnimationObjectNew		animObject;

		private LegacyUIRawImage					uiWindow;
		private LegacyUIRawImage					uiWindowTile;
		private LegacyUIRawImage					uiWindowTop;
		private LegacyUIRawImage					uiWindowBottom;
		
		private CustomText						textWindowTitle;
		private LegacyUIRawImage					uiLine;

		public UIRideStatusList					uiStatusList;
		public LegacyUIExperienceBar				uiExpBar;
		public UIRideSkillList					uiSkillList;
		public UIRideMaterialList					uiMaterialList;
		public UIRideSkinInfo						uiSkinInfo;

		public UIRideInformation (UICanvas uiCanvas, UICanvas uiCanvasMiddle, RideMenuContext inContext, LegacyUICreator uiCreator) {
			animObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, "RideInfo" );
			animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromRight);
			animObject.SetAnchor(RectTransformAnchor.Right);
			animObject.SetOpenObject(this);
			animObject.SetCloseObject(this);
			animObject.SetLoopObject(this);
			animObject.SetActive(false);

			RectTransform parent = animObject.GetTransform();

			// All frame images are cut from one common texture by the pixel rectangles given to
			// SetUVPixel.
			Object uiRes = UIResource.getResource(UIPreset.GetCommonTexture());

			uiWindowTile = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Tile, uiCreator);
			uiWindowTile.SetParent(parent);
			uiWindowTile.SetImage(uiRes);
			uiWindowTile.SetUVPixel(624, 152, 64, 64);

			uiWindowTop = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			uiWindowTop.SetParent(parent);
			uiWindowTop.SetAnchor(RectTransformAnchor.Top);
			uiWindowTop.SetImage(uiRes);
			uiWindowTop.SetUVPixel(656, 592, 8, 48);
			uiWindowTop.SetPosition(0, -48);

			uiWindowBottom = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			uiWindowBottom.SetParent(parent);
			uiWindowBottom.SetAnchor(RectTransformAnchor.Bottom);
			uiWindowBottom.SetImage(uiRes);
			uiWindowBottom.SetUVPixel(656, 640, 8, 48);
			uiWindowBottom.SetNinePatchBorder(0, 40, 0, 0);
			uiWindowBottom.SetPosition(0, 148);

			uiWindow = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator );
			uiWindow.SetParent(parent);
			uiWindow.SetImage(uiRes);
			uiWindow.SetUVPixel(512, 512, 88, 88);
			uiWindow.SetNinePatchBorder(40, 40, 40, 40);

			uiLine = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			uiLine.SetParent(parent);
			uiLine.SetAnchor(RectTransformAnchor.Top);
			uiLine.SetImage(uiRes);
			uiLine.SetUVPixel(512, 496, 24, 8);
			uiLine.SetNinePatchBorder(8, 0, 8, 0);
			uiLine.SetPosition(0, -52);

			textWindowTitle = uiCreator.CreateText();
			textWindowTitle.transform.SetParent(parent, false);
			textWindowTitle.rectTransform.SetAnchor(RectTransformAnchor.Top);
			textWindowTitle.alignment = TextAnchor.MiddleCenter;
			textWindowTitle.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			textWindowTitle.SetFontSize(22);
			textWindowTitle.rectTransform.anchoredPosition = new Vector2(0, -35);

			// Every sub-panel starts hidden; callers switch on the ones they need.
			uiStatusList = new UIRideStatusList(uiCanvasMiddle.canvasTransform, inContext, uiCreator);
			uiStatusList.SetAnchor(RectTransformAnchor.Right);
			uiStatusList.SetActive(false);

			uiExpBar = new LegacyUIExperienceBar(uiCanvasMiddle.canvasTransform, uiCreator);
			uiExpBar.SetAnchor(RectTransformAnchor.Right);
			uiExpBar.SetActive(false);

			uiSkillList = new UIRideSkillList(uiCanvasMiddle.canvasTransform, inContext, uiCreator);
			uiSkillList.SetAnchor(RectTransformAnchor.Right);
			uiSkillList.SetActive(false);

			uiMaterialList = new UIRideMaterialList(uiCanvasMiddle.canvasTransform, inContext, uiCreator);
			uiMaterialList.SetAnchor(RectTransformAnchor.Right);
			uiMaterialList.SetActive(false);

			uiSkinInfo = new UIRideSkinInfo(uiCanvasMiddle.canvasTransform, uiCreator);
			uiSkinInfo.SetAnchor(RectTransformAnchor.Right);
			uiSkinInfo.SetActive(false);

			SetSize(Width, Height);
		}
		
		/// <summary>
		/// Sub-panels live on the middle canvas and are destroyed one by one. Each field is nulled,
		/// so a repeated call skips it.
		/// </summary>
		public void Destroy ()
		{
			if (uiStatusList != null) {
				uiStatusList.Destroy();
				uiStatusList = null;
			}
			if (uiExpBar != null) {
				uiExpBar.SetDestroy();
				uiExpBar = null;
			}
			if (uiSkillList != null) {
				uiSkillList.Destroy();
				uiSkillList = null;
			}
			if (uiMaterialList != null) {
				uiMaterialList.Destroy();
				uiMaterialList = null;
			}
			if (uiSkinInfo != null) {
				uiSkinInfo.Destroy();
				uiSkinInfo = null;
			}
			if (animObject != null) {
				animObject.Destroy();
				animObject = null;
			}
		}

		private void SetSize(float width, float height) {
			animObject.SetSize(width, height);

			// The tile layer snaps down to whole 64-pixel tiles. At 560 × 560, 560 / 64 = 8 tiles,
			// so the layer is 512 × 512 while the window stays 560; the top and bottom strips are
			// 512 wide and the line is 438.
			int numX = (int)width / 64;
			int numY = (int)height / 64;
			uiWindowTile.SetSize(64 * numX, 64 * numY);

			uiWindow.SetSize(width, height);
			uiWindowTop.SetSize(width - 48f, 48);
			uiWindowBottom.SetSize(width - 48f, 250);
			uiLine.SetSize(width - 122f, 8f);
		}

		public Vector2 GetSize () {
			return animObject.GetSize();
		}

		/// <summary>
		/// The position is read back from animObject rather than taken from x and y, and the
		/// sub-panels are placed from the value read back.
		/// </summary>
		public void SetPosition (float x, float y) {
			animObject.SetPosition(x, y);

			Vector2 position = animObject.GetPosition();
			ApplyAnimationPosition(position.x, position.y);
		}

		public Vector2 GetPosition () {
			return animObject.GetPosition();
		}

		public void SetTitle(string title) {
			textWindowTitle.text = title;
		}
		
		public bool IsActive () {
			return animObject.IsActive();
		}

		public bool IsAnimation () {
			return animObject.IsAnimation();
		}

		public void TotalizedEnableStatedChanged (bool b) {
			uiStatusList.TotalizedEnableStatedChanged(b);
			uiSkillList.TotalizedEnableStatedChanged(b);
			uiMaterialList.TotalizedEnableStatedChanged(b);
		}

		public void StartOpenAnimation () {
			animObject.StartOpenAnimation();
		}

		/// <summary>
		/// Slides in from the right by the full width with a quadratic ease-out. With width 560 and
		/// root x 0, x runs from 560 at t = 0 to 0 at t = 1, and y stays at the root.
		/// </summary>
		public void UpdateOpenAnimation (float t) {
			Vector2 rootPosition = animObject.GetRootPosition();
			float width = animObject.GetSize().x;
			Vector2 newPosition;
			newPosition.x = MathHelper.Lerp(rootPosition.x + width, rootPosition.x, EaseHelper.QuadEaseOut(t));
			newPosition.y = rootPosition.y;
			animObject.SetAnimationPosition(newPosition);

			ApplyAnimationPosition(newPosition.x, newPosition.y);
		}

		public void EndOpenAnimation () {

		}

		public void StartCloseAnimation () {
			animObject.StartCloseAnimation();
		}

		/// <summary>
		/// Mirrors the open slide, moving from the root to one width to the right along the same
		/// ease-out curve.
		/// </summary>
		public void UpdateCloseAnimation (float t) {
			Vector2 rootPosition = animObject.GetRootPosition();
			float width = animObject.GetSize().x;
			Vector2 newPosition;
			newPosition.x = MathHelper.Lerp(rootPosition.x, rootPosition.x + width, EaseHelper.QuadEaseOut(t));
			newPosition.y = rootPosition.y;
			animObject.SetAnimationPosition(newPosition);

			ApplyAnimationPosition(newPosition.x, newPosition.y);
		}
		
		/// <summary>
		/// Only the status, skill and material lists get loop ticks; the experience bar and the
		/// skin info do not.
		/// </summary>
		public void UpdateLoopAnimation(float t) {
			uiStatusList.UpdateLoopAnimation(t);
			uiSkillList.UpdateLoopAnimation(t);
			uiMaterialList.UpdateLoopAnimation(t);
		}
		
		/// <summary>
		/// Offsets from the window position: the status list sits at (+109, +147), the skill list
		/// and skin info both sit 165 below, and the material list sits 132 below. The experience
		/// bar sits at the window position itself.
		/// </summary>
		private void ApplyAnimationPosition (float x, float y)
		{
			uiStatusList.SetPosition(x + 109f, y + 147);
			
			uiExpBar.SetPosition(x, y);
			
			uiSkillList.SetPosition(x, y - 165f);
			
			uiMaterialList.SetPosition(x, y - 132f);
			
			uiSkinInfo.SetPosition(x, y - 165f);
		}
	}
}
