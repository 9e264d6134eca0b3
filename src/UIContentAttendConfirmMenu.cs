/*
 * Builds a centered confirmation dialog with a content banner, the entry count against the
 * content's minimum and maximum, a countdown, a notice line and two buttons. SetContentData turns
 * server tick times into a deadline on Unity's realtimeSinceStartup clock and starts an
 * asynchronous banner load. Update must run every frame: it applies the banner once it is ready,
 * refreshes the countdown and raises a forced-cancel flag once the deadline has passed. Callers
 * poll GetPushedCancelButton and GetPushedAttendButton. SetStateWaigingFixGroup switches the
 * dialog between its choosing state and its waiting state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	public class UIContentAttendConfirmMenu
	{
		/// <summary>
		/// Default dialog size, applied by the constructor through SetSize.
		/// </summary>
		public const int Width = 552;
		public const int Height = 636;

		/// <summary>
		/// Upper bound for the displayed seconds: Update clamps the shown value to 0..40 even when
		/// the deadline lies further away.
		/// </summary>
		private const int FixTimeLimitSec = 40;
		/// <summary>
		/// Root of the whole hierarchy; visibility, size, position and animation queries all
		/// delegate to it, and Destroy tears it down.
		/// </summary>
		private LegacyUIAnimationObjectNew animObject;
		private FieldMessageResource messageResource;
		private LegacyUIMenuWindow uiWindow;
		private LegacyUIRawImage uiBanner;
		private CustomText textPlayerNum;
		private CustomText textRemainedTime;
		private CustomText textNotice;
		private LegacyUIRawImageButton uiCancelButton;
		private LegacyUIRawImageButton uiAttendButton;
		private UIResourceManager uiResourceManager = new UIResourceManager(1);
		/// <summary>
		/// Pending banner load, non-null only while waiting; Update clears it after applying the
		/// image so the image is set once.
		/// </summary>
		private IResource bannerRes;
		private int playerNum;
		private int minPlayerNum;
		private int maxPlayerNum;
		/// <summary>
		/// Template cached by the constructor; Update substitutes the remaining seconds into it
		/// each frame.
		/// </summary>
		private string remainedTimeMessage;
		/// <summary>
		/// Deadline measured in realtimeSinceStartup seconds, not in server ticks.
		/// </summary>
		private float fixEndTime;
		/// <summary>
		/// Once set, GetPushedCancelButton reports true; no member of this class clears it.
		/// </summary>
		private bool forceCancel;


		/// <summary>
		/// Creates everything hidden, with no open animation type; children are parented to the
		/// window's rect transform so they move with it. Both buttons use the same nine-patch
		/// texture region and differ only in tint, text and side (-140 and +140, 120 above the
		/// bottom).
		/// </summary>
		public UIContentAttendConfirmMenu(UICanvas uiCanvas, FieldMessageResource inMessageResource, LegacyUICreator uiCreator)
		{
			this.messageResource = inMessageResource;
			this.animObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, "GroupAttend");
			this.animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.None);
			this.animObject.SetAnchor(RectTransformAnchor.Center);
			this.animObject.SetActive(false);

			RectTransform baseRectTransform = this.animObject.GetTransform();
			UnityEngine.Object commonTexture = UIResource.getResource(UIPreset.GetCommonTexture());

			this.uiWindow = new LegacyUIMenuWindow(baseRectTransform, uiCreator);
			this.uiWindow.SetTitle(this.messageResource.groupFinderMenuMessage.GetMessage(301));

			RectTransform windowRectTransform = this.uiWindow.GetRectTransform();

			this.uiBanner = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			this.uiBanner.SetParent(windowRectTransform);
			this.uiBanner.SetAnchor(RectTransformAnchor.Top);
			// A top-center pivot makes position -60 the banner's top edge, so its 200 height
			// reaches down to -260, above the text rows.
			this.uiBanner.GetRectTransform().pivot = new Vector2(0.5f, 1.0f);
			this.uiBanner.SetSize(512.0f, 200.0f);
			this.uiBanner.SetPosition(0.0f, -60.0f);
			this.uiBanner.SetActive(false);

			this.textPlayerNum = uiCreator.CreateText();
			this.textPlayerNum.transform.SetParent(windowRectTransform, false);
			this.textPlayerNum.rectTransform.SetAnchor(RectTransformAnchor.Top);
			this.textPlayerNum.alignment = TextAnchor.MiddleCenter;
			this.textPlayerNum.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			this.textPlayerNum.SetFontSize(22);
			// Text rows are stacked 30 apart: count at -300, countdown at -330, notice at -360.
			this.textPlayerNum.rectTransform.anchoredPosition = new Vector2(0.0f, -300.0f);

			this.textRemainedTime = uiCreator.CreateText();
			this.textRemainedTime.transform.SetParent(windowRectTransform, false);
			this.textRemainedTime.rectTransform.SetAnchor(RectTransformAnchor.Top);
			this.textRemainedTime.alignment = TextAnchor.MiddleCenter;
			this.textRemainedTime.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			this.textRemainedTime.SetFontSize(22);
			this.textRemainedTime.rectTransform.anchoredPosition = new Vector2(0.0f, -330.0f);
			this.remainedTimeMessage = this.messageResource.groupFinderMenuMessage.GetMessage(303);

			this.textNotice = uiCreator.CreateText();
			this.textNotice.transform.SetParent(windowRectTransform, false);
			this.textNotice.rectTransform.SetAnchor(RectTransformAnchor.Top);
			this.textNotice.alignment = TextAnchor.UpperCenter;
			this.textNotice.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			this.textNotice.SetFontSize(22);
			this.textNotice.rectTransform.anchoredPosition = new Vector2(0.0f, -360.0f);
			this.textNotice.text = this.messageResource.groupFinderMenuMessage.GetMessage(304);

			this.uiCancelButton = new LegacyUIRawImageButton(uiCreator);
			this.uiCancelButton.SetParent(windowRectTransform);
			this.uiCancelButton.SetAnchor(RectTransformAnchor.Bottom);
			this.uiCancelButton.baseImage.SetImage(commonTexture);
			this.uiCancelButton.baseImage.SetUVPixel(512, 88, 56, 56);
			this.uiCancelButton.baseImage.SetNinePatchBorder(24.0f, 24.0f, 24.0f, 24.0f);
			this.uiCancelButton.baseImage.SetColor(UIPreset.GetNoColor());
			this.uiCancelButton.SetSizeAndColliderSize(160.0f, 80.0f);
			this.uiCancelButton.SetPosition(-140.0f, 120.0f);
			this.uiCancelButton.SetFontSize(28);
			this.uiCancelButton.SetText(messageResource.groupFinderMenuMessage.GetMessage(306));

			this.uiAttendButton = new LegacyUIRawImageButton(uiCreator);
			this.uiAttendButton.SetParent(windowRectTransform);
			this.uiAttendButton.SetAnchor(RectTransformAnchor.Bottom);
			this.uiAttendButton.baseImage.SetImage(commonTexture);
			this.uiAttendButton.baseImage.SetUVPixel(512, 88, 56, 56);
			this.uiAttendButton.baseImage.SetNinePatchBorder(24.0f, 24.0f, 24.0f, 24.0f);
			this.uiAttendButton.baseImage.SetColor(UIPreset.GetYesColor());
			this.uiAttendButton.SetSizeAndColliderSize(160.0f, 80.0f);
			this.uiAttendButton.SetPosition(140.0f, 120.0f);
			this.uiAttendButton.SetFontSize(28);
			this.uiAttendButton.SetText(messageResource.groupFinderMenuMessage.GetMessage(307));

			this.SetSize(Width, Height);
			this.LocateObjects();
		}

		/// <summary>
		/// The null check means a repeated call skips the root teardown but still calls deleteAll;
		/// other members use animObject without a check and must not be called afterwards.
		/// </summary>
		public void Destroy()
		{
			if (this.animObject != null) {
				this.animObject.Destroy();
				this.animObject = null;
			}
			this.uiResourceManager.deleteAll();
		}

		/// <summary>
		/// The deadline is set before the content lookup, so the countdown runs even for an unknown
		/// id, which leaves banner and counts untouched. Example: a 300,000,000-tick gap is 30 s;
		/// at realtimeSinceStartup 100.0, fixEndTime becomes 130.0. A past fix time gives a
		/// negative gap and a forced cancel on the next Update.
		/// </summary>
		public void SetContentData(int contentId, long currentTimeTicks, long inFixEndTimeTicks, MasterDatas masterDatas, SaveData saveData)
		{
			TimeSpan remainedTime = TimeSpan.FromTicks(inFixEndTimeTicks - currentTimeTicks);
			this.fixEndTime = (float)remainedTime.TotalSeconds + Time.realtimeSinceStartup;

			GroupFinderData contentData = masterDatas.masterGroupFinderData.GetById(contentId);
			if (contentData == null) {
				return;
			}

			// A non-empty bannerName wins; otherwise a non-zero bannerId is appended to a fixed
			// prefix; with neither, no load starts.
			if (!string.IsNullOrEmpty(contentData.bannerName)) {
				this.bannerRes = this.uiResourceManager.startLoading(contentData.bannerName);
			}
			else if (contentData.bannerId != 0) {
				this.bannerRes = this.uiResourceManager.startLoading("105_bana_" + contentData.bannerId.ToString());
			}

			this.minPlayerNum = contentData.minPlayerNum;
			this.maxPlayerNum = contentData.maxPlayerNum;
			// playerNum keeps its last value here, 0 until SetPlayerNum is called.
			this.ApplyPlayerNum();
		}

		public void SetPlayerNum(int newPlayerNum)
		{
			this.playerNum = newPlayerNum;
			this.ApplyPlayerNum();
		}

		/// <summary>
		/// Chooses the template by whether the size is a range; both templates receive count,
		/// minimum and maximum in that order. Example: min 2, max 4 picks 308; min 4, max 4 picks
		/// 302.
		/// </summary>
		private void ApplyPlayerNum()
		{
			int msgId;
			if (this.minPlayerNum < this.maxPlayerNum) {
				msgId = 308;	// ◆エントリー人数/{0}/{1}/{2}
			}
			else {
				msgId = 302;	// ◆エントリー人数/{0}/{1}
			}
			this.textPlayerNum.text = TextUtil.Replace(this.messageResource.groupFinderMenuMessage.GetMessage(msgId), this.playerNum.ToString(), this.minPlayerNum.ToString(), this.maxPlayerNum.ToString());
		}

		/// <summary>
		/// True hides the countdown, swaps the notice and disables both buttons, dimming each tint
		/// by multiplying it with DISABLED_COLOR; false restores all of these.
		/// </summary>
		public void SetStateWaigingFixGroup(bool b)
		{
			if (b) {
				this.textRemainedTime.SetActive(false);

				this.textNotice.text = this.messageResource.groupFinderMenuMessage.GetMessage(305);	// エントリー完了時の注意文2

				this.uiCancelButton.SetEnableControl(false);
				this.uiCancelButton.baseImage.SetColor(UIPreset.ButtonNoColor * UIGlobal.DISABLED_COLOR);
				this.uiAttendButton.SetEnableControl(false);
				this.uiAttendButton.baseImage.SetColor(UIPreset.ButtonYesColor * UIGlobal.DISABLED_COLOR);
			}
			else {
				this.textRemainedTime.SetActive(true);

				this.textNotice.text = this.messageResource.groupFinderMenuMessage.GetMessage(304);	// エントリー完了時の注意文1

				this.uiCancelButton.SetEnableControl(true);
				this.uiCancelButton.baseImage.SetColor(UIPreset.ButtonNoColor);
				this.uiAttendButton.SetEnableControl(true);
				this.uiAttendButton.baseImage.SetColor(UIPreset.ButtonYesColor);
			}
		}

		public void Update()
		{
			if (this.bannerRes != null && this.bannerRes.IsReady()) {
				this.uiBanner.SetImage(this.bannerRes.GetResource());
				this.uiBanner.SetUVPixel(0, 0, 512, 200);
				this.uiBanner.SetActive(true);
				this.bannerRes = null;
			}

			// Goes negative after the deadline, so the flag is set again every frame from then on.
			float remainTime = this.fixEndTime - Time.realtimeSinceStartup;
			if (remainTime <= 0.0f) {
				this.forceCancel = true;
			}
			// The deadline check runs even while hidden; only the text refresh needs the dialog to
			// be active.
			if (this.IsActive()) {
				// The cast truncates toward zero, then the clamp bounds it: 12.7 shows 12, -3.2
				// shows 0, 55.0 shows 40.
				int remainedSec = Mathf.Clamp((int)remainTime, 0, FixTimeLimitSec);
				this.textRemainedTime.text = TextUtil.Replace(this.remainedTimeMessage, remainedSec.ToString());
			}
		}

		/// <summary>
		/// A timeout reports the same as a press, so callers handle both through one cancel path.
		/// </summary>
		public bool GetPushedCancelButton()
		{
			return this.uiCancelButton.GetPushedFlag() || this.forceCancel;
		}

		public bool GetPushedAttendButton()
		{
			return this.uiAttendButton.GetPushedFlag();
		}

		public void SetSize(float width, float height)
		{
			this.animObject.SetSize(width, height);
			this.uiWindow.SetSize(width, height);
		}

		public Vector2 GetSize()
		{
			return this.animObject.GetSize();
		}

		public void SetPosition(float x, float y)
		{
			this.animObject.SetPosition(x, y);
			this.LocateObjects();
		}

		public bool IsActive()
		{
			return this.animObject.IsActive();
		}

		public bool IsAnimation()
		{
			return this.animObject.IsAnimation();
		}

		private void LocateObjects()
		{
		}

		public void SetEnableControl(bool enable)
		{
			this.uiCancelButton.SetEnableControl(enable);
			this.uiAttendButton.SetEnableControl(enable);
		}
		
		/// <summary>
		/// Buttons are enabled as the open animation starts and disabled as the close animation
		/// starts.
		/// </summary>
		public void StartOpenAnimation()
		{
			this.animObject.StartOpenAnimation();
			this.SetEnableControl(true);
		}
		
		public void StartCloseAnimation()
		{
			this.animObject.StartCloseAnimation();
			this.SetEnableControl(false);
		}
	}
}
