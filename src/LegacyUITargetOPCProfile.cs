/*
 * Builds a 560 by 560 profile panel for another player's character on a slide-in animation object
 * and fills it once from the TargetOPCData and job master given to the constructor. The
 * constructor parents every image and text to the animation object's transform, writes the values
 * and then places the panel with LocateObject. The panel starts inactive. Callers drive it through
 * Open and Close, poll IsAnimation to learn when a slide has ended, and call Destroy last. No
 * method here changes a text after construction, so showing another character needs a new
 * instance.
 */
using UnityEngine;
using UnityDebug = UnityEngine.Debug;

namespace Briletro
{
	/// <summary>
	/// OPCのプロフィール表示
	/// 
	/// 560 * 560のピクセルパーフェクト
	/// </summary>
	public class LegacyUITargetOPCProfile : IUIAnimationLoop
	{
		//------------------------------------------------------------
		// Definition
		//------------------------------------------------------------

		public const int Width = 560;

		/// <summary>
		/// Width and Height size both the animation object and the nine-patch frame, and
		/// LocateObject moves the panel by half of each (280).
		/// </summary>
		public const int Height = 560;

		/// <summary>
		/// Labels sit in two columns: this X is for name, total power, job, bond and comment, and
		/// CategoryRightXLine is for ID and level. All of these positions are relative to a Top
		/// anchor.
		/// </summary>
		private const int CategoryLeftXLine = 170;

		private const int CategoryRightXLine = 440;

		/// <summary>
		/// X for the left-column values. Bond uses ElementRightXLine instead, and comment adds a
		/// further 180.
		/// </summary>
		private const int ElementLeftXLine = -60;

		private const int ElementRightXLine = 180;

		/// <summary>
		/// Y of row 0, the window title; every other row is measured from here.
		/// </summary>
		private const int BaseYLine = -60;

		/// <summary>
		/// Step between rows. It is negative so that each row lies lower: row n is at -60 + (-70 ×
		/// n), which gives -130 for row 1, -270 for row 3 and -410 for row 5.
		/// </summary>
		private const int SpaceY = -70;

		//------------------------------------------------------------
		// Variable
		//------------------------------------------------------------

		private UICanvas _uiCanvas;			// UIのキャンバス

		/// <summary>
		/// Root of the panel; every image and text is parented to its transform, so positioning and
		/// sliding it carries all of them along.
		/// </summary>
		private LegacyUIAnimationObjectNew _animationObject;

		private LegacyUIRawImage _windowImage;

		private LegacyUIRawImage _windowCenterImage;

		private CustomText _windowName;

		/// <summary>
		/// Fixed label texts, each sharing its row with a value field below, for example
		/// _categoryJob and _job on row 3.
		/// </summary>
		private CustomText _categoryName;

		private CustomText _categoryTotalPower;

		private CustomText _categoryJob;

		private CustomText _categoryBond;

		private CustomText _categoryComment;

		private CustomText _categoryID;

		private CustomText _categoryLevel;


		private CustomText _name;

		private CustomText _totalPower;

		private CustomText _job;

		private CustomText _bond;

		private CustomText _comment;

		private CustomText _id;

		private CustomText _level;

		//------------------------------------------------------------
		// Method
		//------------------------------------------------------------

		public LegacyUITargetOPCProfile(UICanvas uiCanvas, LegacyUICreator uiCreator, FieldMessageResource message, TargetOPCData opcData, MasterJobData masterJobData)
		{
			_uiCanvas = uiCanvas;

			_animationObject = new LegacyUIAnimationObjectNew(_uiCanvas.canvasTransform, "CharacterMenu");
			_animationObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromRight);
			_animationObject.SetAnchor(RectTransformAnchor.MiddleCenter);
			// The panel starts inactive, and LocateObject at the end of the constructor still
			// positions it while hidden.
			_animationObject.SetActive(false);
			// Registers this panel as the loop object; UpdateLoopAnimation has an empty body, so
			// that callback does nothing.
			_animationObject.SetLoopObject(this);
			_animationObject.SetSize(Width, Height);

			RectTransform animationTransform = _animationObject.GetTransform();

			// Both window images cut their regions, given in pixels by SetUVPixel, out of the same
			// common texture.
			Object commonTexture = UIResource.getResource(UIPreset.GetCommonTexture());
			_windowCenterImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Tile, uiCreator);
			_windowCenterImage.SetParent(animationTransform);
			_windowCenterImage.SetImage(commonTexture);
			_windowCenterImage.SetUVPixel(624, 152, 64, 64);
			// The tile is 512 square, 48 smaller than the 560 frame, and is created before the
			// frame under the same parent.
			_windowCenterImage.SetSize(512f, 512f);
			
			_windowImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_windowImage.SetParent(animationTransform);
			_windowImage.SetImage(commonTexture);
			_windowImage.SetUVPixel(512, 512, 88, 88);
			// The 88-pixel source region with 40-pixel borders on every side leaves an 8-pixel
			// centre to stretch. The corners therefore keep their size when the frame is drawn at
			// 560 by 560.
			_windowImage.SetNinePatchBorder(40f, 40f, 40f, 40f);
			_windowImage.SetSize(Width, Height);

			_windowName = uiCreator.CreateText();
			_windowName.rectTransform.SetParent(animationTransform, false);
			_windowName.rectTransform.SetAnchor(RectTransformAnchor.Top);
			_windowName.alignment = TextAnchor.MiddleLeft;
			_windowName.SetFontSize(22);
			_windowName.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_windowName.text = "プロフィール";
			// Every text in the panel gets this 560 by 60 box anchored at the top; only position,
			// font size and alignment differ.
			_windowName.rectTransform.sizeDelta = new Vector2(560f, 60f);
			// Row 0 is at x 60, y -60.
			_windowName.SetPosition(60f, BaseYLine + (SpaceY * 0));

			// 左側
			_categoryName = uiCreator.CreateText();
			_categoryName.rectTransform.SetParent(animationTransform, false);
			_categoryName.rectTransform.SetAnchor(RectTransformAnchor.Top);
			_categoryName.alignment = TextAnchor.MiddleLeft;
			_categoryName.SetFontSize(32);
			_categoryName.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_categoryName.rectTransform.sizeDelta = new Vector2(560f, 60f);
			// The name label is on row 1 at (170, -130), and the other left labels step down one
			// row each.
			_categoryName.SetPosition(CategoryLeftXLine, BaseYLine + (SpaceY * 1));
			_categoryName.text = "名前";

			_categoryTotalPower = uiCreator.CreateText();
			_categoryTotalPower.rectTransform.SetParent(animationTransform, false);
			_categoryTotalPower.rectTransform.SetAnchor(RectTransformAnchor.Top);
			_categoryTotalPower.alignment = TextAnchor.MiddleLeft;
			_categoryTotalPower.SetFontSize(32);
			_categoryTotalPower.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_categoryTotalPower.rectTransform.sizeDelta = new Vector2(560f, 60f);
			_categoryTotalPower.SetPosition(CategoryLeftXLine, BaseYLine + (SpaceY * 2));
			_categoryTotalPower.text = "総合力";

			_categoryJob = uiCreator.CreateText();
			_categoryJob.rectTransform.SetParent(animationTransform, false);
			_categoryJob.rectTransform.SetAnchor(RectTransformAnchor.Top);
			_categoryJob.alignment = TextAnchor.MiddleLeft;
			_categoryJob.SetFontSize(32);
			_categoryJob.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_categoryJob.rectTransform.sizeDelta = new Vector2(560f, 60f);
			_categoryJob.SetPosition(CategoryLeftXLine, BaseYLine + (SpaceY * 3));
			_categoryJob.text = "ジョブ";

			_categoryBond = uiCreator.CreateText();
			_categoryBond.rectTransform.SetParent(animationTransform, false);
			_categoryBond.rectTransform.SetAnchor(RectTransformAnchor.Top);
			_categoryBond.alignment = TextAnchor.MiddleLeft;
			_categoryBond.SetFontSize(32);
			_categoryBond.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_categoryBond.rectTransform.sizeDelta = new Vector2(560f, 60f);
			_categoryBond.SetPosition(CategoryLeftXLine, BaseYLine + (SpaceY * 4));
			_categoryBond.text = "ボンド";

			_categoryComment = uiCreator.CreateText();
			_categoryComment.rectTransform.SetParent(animationTransform, false);
			_categoryComment.rectTransform.SetAnchor(RectTransformAnchor.Top);
			_categoryComment.alignment = TextAnchor.MiddleLeft;
			_categoryComment.SetFontSize(32);
			_categoryComment.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_categoryComment.rectTransform.sizeDelta = new Vector2(560f, 60f);
			_categoryComment.SetPosition(CategoryLeftXLine, BaseYLine + (SpaceY * 5));
			_categoryComment.text = "コメント";

			// 右側
			_categoryID = uiCreator.CreateText();
			_categoryID.rectTransform.SetParent(animationTransform, false);
			_categoryID.rectTransform.SetAnchor(RectTransformAnchor.Top);
			_categoryID.alignment = TextAnchor.MiddleLeft;
			_categoryID.SetFontSize(32);
			_categoryID.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_categoryID.rectTransform.sizeDelta = new Vector2(560f, 60f);
			// ID shares row 1 with the name, and level shares row 3 with the job, so rows 2, 4 and
			// 5 of the right column stay empty.
			_categoryID.SetPosition(CategoryRightXLine, BaseYLine + (SpaceY * 1));
			_categoryID.text = "ID";

			_categoryLevel = uiCreator.CreateText();
			_categoryLevel.rectTransform.SetParent(animationTransform, false);
			_categoryLevel.rectTransform.SetAnchor(RectTransformAnchor.Top);
			_categoryLevel.alignment = TextAnchor.MiddleLeft;
			_categoryLevel.SetFontSize(32);
			_categoryLevel.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_categoryLevel.rectTransform.sizeDelta = new Vector2(560f, 60f);
			_categoryLevel.SetPosition(CategoryRightXLine, BaseYLine + (SpaceY * 3));
			_categoryLevel.text = "レベル";

			// 左
			_name = uiCreator.CreateText();
			_name.rectTransform.SetParent(animationTransform, false);
			_name.rectTransform.SetAnchor(RectTransformAnchor.Top);
			_name.alignment = TextAnchor.MiddleCenter;
			_name.SetFontSize(24);
			_name.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_name.rectTransform.sizeDelta = new Vector2(560f, 60f);
			// Values in this column are centred on X -60; bond and comment below are placed
			// differently.
			_name.SetPosition(ElementLeftXLine, BaseYLine + (SpaceY * 1));

			_totalPower = uiCreator.CreateText();
			_totalPower.rectTransform.SetParent(animationTransform, false);
			_totalPower.rectTransform.SetAnchor(RectTransformAnchor.Top);
			_totalPower.alignment = TextAnchor.MiddleCenter;
			_totalPower.SetFontSize(24);
			_totalPower.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_totalPower.rectTransform.sizeDelta = new Vector2(560f, 60f);
			_totalPower.SetPosition(ElementLeftXLine, BaseYLine + (SpaceY * 2));

			_job = uiCreator.CreateText();
			_job.rectTransform.SetParent(animationTransform, false);
			_job.rectTransform.SetAnchor(RectTransformAnchor.Top);
			_job.alignment = TextAnchor.MiddleCenter;
			_job.SetFontSize(24);
			_job.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_job.rectTransform.sizeDelta = new Vector2(560f, 60f);
			_job.SetPosition(ElementLeftXLine, BaseYLine + (SpaceY * 3));

			_bond = uiCreator.CreateText();
			_bond.rectTransform.SetParent(animationTransform, false);
			_bond.rectTransform.SetAnchor(RectTransformAnchor.Top);
			_bond.alignment = TextAnchor.MiddleLeft;
			_bond.SetFontSize(24);
			_bond.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_bond.rectTransform.sizeDelta = new Vector2(560f, 60f);
			// Bond uses left alignment at X 180, the same X as the right-column values, on row 4
			// (y -340).
			_bond.SetPosition(ElementRightXLine, BaseYLine + (SpaceY * 4));

			_comment = uiCreator.CreateText();
			_comment.rectTransform.SetParent(animationTransform, false);
			_comment.rectTransform.SetAnchor(RectTransformAnchor.Top);
			_comment.alignment = TextAnchor.UpperLeft;
			_comment.SetFontSize(24);
			_comment.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_comment.rectTransform.sizeDelta = new Vector2(560f, 60f);
			// Comment is top-aligned and lowered 65 below row 5: x = -60 + 180 = 120 and y = -410
			// - 65 = -475, so the mood text starts at the top of its box there.
			_comment.SetPosition(ElementLeftXLine + 180, BaseYLine + (SpaceY * 5) - 65);

			// 右
			_id = uiCreator.CreateText();
			_id.rectTransform.SetParent(animationTransform, false);
			_id.rectTransform.SetAnchor(RectTransformAnchor.Top);
			_id.alignment = TextAnchor.MiddleCenter;
			_id.SetFontSize(24);
			_id.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_id.rectTransform.sizeDelta = new Vector2(560f, 60f);
			_id.SetPosition(ElementRightXLine, BaseYLine + (SpaceY * 1));

			_level = uiCreator.CreateText();
			_level.rectTransform.SetParent(animationTransform, false);
			_level.rectTransform.SetAnchor(RectTransformAnchor.Top);
			_level.alignment = TextAnchor.MiddleCenter;
			_level.SetFontSize(24);
			_level.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_level.rectTransform.sizeDelta = new Vector2(560f, 60f);
			_level.SetPosition(ElementRightXLine, BaseYLine + (SpaceY * 3));

			// データあてはめ
			JobData jobData = masterJobData.GetById(opcData.jobId);
			string jobText;
			if (jobData != null)
			{
				jobText = jobData.jobName;
			}
			else
			{
				jobText = message.fieldMessage.GetMessage(908); // 未設定
			}

			string levelText;
			// Only a positive level is printed; a level of 0 or less shows the same fallback
			// message as a missing job.
			if (0 < opcData.level)
			{
				levelText = opcData.level.ToString();
			}
			else
			{
				levelText = message.fieldMessage.GetMessage(908); // 未設定
			}

			// Name, bond and mood are assigned without any check, exactly as they arrive in
			// opcData.
			_name.text = opcData.name;
			_totalPower.text = "TODO:まだ";
			_job.text = jobText;
			_bond.text = opcData.bondName;
			_comment.text = opcData.mood;
			// The ID is always printed as a number, even when it is 0.
			_id.text = opcData.id.ToString();
			_level.text = levelText;

			// Runs here so that the panel already has its position before the first Open.
			LocateObject();
		}

		public void Destroy()
		{
			// Clearing the reference makes a second Destroy do nothing. IsAnimation, Open and
			// Close use _animationObject without a null check, so they must not be called after
			// Destroy.
			if (_animationObject != null)
			{
				_animationObject.Destroy();
				_animationObject = null;
			}
		}

		/// <summary>
		/// 座標配置するメソッド
		/// </summary>
		public void LocateObject()
		{
			// The offsets are the negated right and top edges of the canvas coordinates. The panel
			// centre is then moved half its size (280) further in from them.
			float offsetX = -_uiCanvas.getCoords().getRightX();
			float offsetY = -_uiCanvas.getCoords().getTopY();

			if (Hardware.IsLandscape()) // ランドスケープの場合は上下左右に少し移す
			{
				// Landscape: y = -topY + 280 + 80 - canvas height. For example, with a top of 360
				// and a height of 720: y = -360 + 280 + 80 - 720 = -720.
				float landscapeYLine = _uiCanvas.getCoords().getHeight();
				_animationObject.SetPosition(offsetX - (_animationObject.GetSize().x * 0.5f), offsetY + (_animationObject.GetSize().y * 0.5f) + 80f - landscapeYLine);
			}
			else // ポートレートの場合はバナーを避けて配置する
			{
				// Portrait: the centre is at (-rightX - 280, -topY - 360), which is 80 lower than
				// half the height alone would give.
				_animationObject.SetPosition(offsetX - (_animationObject.GetSize().x * 0.5f), offsetY - (_animationObject.GetSize().y * 0.5f) - 80f);
			}
		}

		/// <summary>
		/// アニメーション中かの判定
		/// </summary>
		public bool IsAnimation()
		{
			// Delegates to the animation object; callers poll this after Open or Close to wait for
			// the slide to end.
			return _animationObject.IsAnimation();
		}

		/// <summary>
		/// 開くアニメーション開始
		/// </summary>
		public void Open()
		{
			_animationObject.StartOpenAnimation();
		}

		/// <summary>
		/// 閉じるアニメーション開始
		/// </summary>
		public void Close()
		{
			// Only starts the slide-out; removing the objects is left to Destroy.
			_animationObject.StartCloseAnimation();
		}

		/// <summary>
		/// IUIAnimationLoopインターフェイスの実装
		/// </summary>
		public void UpdateLoopAnimation(float t)
		{
		}
	}
}
