/*
 * Builds a panel that slides in from the right edge and describes one group-finder content: name,
 * banner, the quest to clear, remaining term, player count, required item, an attend button and a
 * help button. SetContentData fills these from master data, save data and server time, paints
 * unmet conditions red and decides the attend button's control state and tint.
 * SetContentDataForExpiration then overrides the term row and attend button with a fixed disabled
 * state. Update, called every frame, applies the banner once loaded and forwards at most one
 * button press per frame to the matching callback with the current content id. All data sources
 * come through the shared context.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class UIGroupFinderDescriptionMenu
	{
		public const int Width = 560;
		public const int Height = 560;
		/// <summary>
		/// Receives the id of the content shown when the button was released.
		/// </summary>
		public delegate void OnPointerUpCallback(int contentId);

		private GroupFinderMenuContext context;
		private LegacyUIAnimationObjectNew animObject;
		private LegacyUIRawImage uiWindow;
		private LegacyUIRawImage uiWindowTile;
		private LegacyUIRawImage uiWindowTop;
		private LegacyUIRawImage uiWindowBottom;
		private CustomText textContentName;
		private LegacyUIRawImage uiLine;
		private LegacyUIRawImage uiBanner;
		private CustomText textClearQuest;
		private CustomText textRemainedTerm;
		private CustomText textPlayerNum;
		private CustomText textNeedItem;
		private LegacyUIRawImageButton uiAttendButton;
		private LegacyUIRawImageButton uiHelpButton;
		private UIResourceManager uiResourceManager = new UIResourceManager(1);
		/// <summary>
		/// Set by SetContentData and passed to both callbacks.
		/// </summary>
		private int contentId;
		private IResource bannerRes;

		/// <summary>
		/// A null callback makes Update skip that button; because of the short-circuit, its pushed
		/// flag is not even read.
		/// </summary>
		public UIGroupFinderDescriptionMenu.OnPointerUpCallback pointerUpAttendButton;
		public UIGroupFinderDescriptionMenu.OnPointerUpCallback pointerUpHelpButton;

		/// <summary>
		/// Opaque white tint for the attend button; the next field is the opaque red used for unmet
		/// condition rows.
		/// </summary>
		private Color EnableConditionImageColor = new Color32(255, 255, 255, 255);
		private Color DisabledConditionTextColor = new Color32(255, 0, 0, 255);


		/// <summary>
		/// Everything starts hidden and right-anchored, so the panel slides in from the right edge
		/// when opened.
		/// </summary>
		public UIGroupFinderDescriptionMenu(UICanvas uiCanvas, GroupFinderMenuContext inContext)
		{
			this.context = inContext;
			this.animObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, "GroupFinderDesc");
			this.animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromRight);
			this.animObject.SetAnchor(RectTransformAnchor.Right);
			this.animObject.SetActive(false);

			RectTransform baseRectTransform = this.animObject.GetTransform();
			UnityEngine.Object commonTexture = UIResource.getResource(UIPreset.GetCommonTexture());

			this.uiWindowTile = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Tile, context.uiCreator);
			this.uiWindowTile.SetParent(baseRectTransform);
			this.uiWindowTile.SetImage(commonTexture);
			// A 64x64 tile; SetSize sizes this layer to whole multiples of 64.
			this.uiWindowTile.SetUVPixel(624, 152, 64, 64);

			this.uiBanner = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, context.uiCreator);
			this.uiBanner.SetParent(baseRectTransform);
			this.uiBanner.SetAnchor(RectTransformAnchor.Top);
			this.uiBanner.GetRectTransform().pivot = new Vector2(0.5f, 1.0f);
			this.uiBanner.SetSize(512.0f, 200.0f);
			this.uiBanner.SetPosition(0.0f, -60.0f);
			this.uiBanner.SetActive(false);

			this.uiWindowTop = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, context.uiCreator);
			this.uiWindowTop.SetParent(baseRectTransform);
			this.uiWindowTop.SetAnchor(RectTransformAnchor.Top);
			this.uiWindowTop.SetImage(commonTexture);
			this.uiWindowTop.SetUVPixel(656, 592, 8, 48);
			this.uiWindowTop.SetPosition(0.0f, -48.0f);

			this.uiWindowBottom = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, context.uiCreator);
			this.uiWindowBottom.SetParent(baseRectTransform);
			this.uiWindowBottom.SetAnchor(RectTransformAnchor.Bottom);
			this.uiWindowBottom.SetImage(commonTexture);
			this.uiWindowBottom.SetUVPixel(656, 640, 8, 48);
			this.uiWindowBottom.SetPosition(0.0f, 48.0f);

			this.uiWindow = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, context.uiCreator);
			this.uiWindow.SetParent(baseRectTransform);
			this.uiWindow.SetImage(commonTexture);
			this.uiWindow.SetUVPixel(512, 512, 88, 88);
			this.uiWindow.SetNinePatchBorder(40.0f, 40.0f, 40.0f, 40.0f);

			this.uiLine = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, context.uiCreator);
			this.uiLine.SetParent(baseRectTransform);
			this.uiLine.SetAnchor(RectTransformAnchor.Top);
			this.uiLine.SetImage(commonTexture);
			this.uiLine.SetUVPixel(512, 496, 24, 8);
			this.uiLine.SetNinePatchBorder(8.0f, 0.0f, 8.0f, 0.0f);
			this.uiLine.SetPosition(0.0f, -52.0f);

			this.uiAttendButton = new LegacyUIRawImageButton(context.uiCreator);
			this.uiAttendButton.SetParent(baseRectTransform);
			this.uiAttendButton.SetAnchor(RectTransformAnchor.BottomLeft);
			this.uiAttendButton.baseImage.SetImage(commonTexture);
			this.uiAttendButton.baseImage.SetUVPixel(512, 88, 56, 56);
			this.uiAttendButton.baseImage.SetNinePatchBorder(24.0f, 24.0f, 24.0f, 24.0f);
			this.uiAttendButton.SetSizeAndColliderSize(160.0f, 72.0f);
			this.uiAttendButton.SetPosition(-140.0f, 96.0f);
			this.uiAttendButton.SetText(context.messageResource.groupFinderMenuMessage.GetMessage(156));

			this.uiHelpButton = new LegacyUIRawImageButton(context.uiCreator);
			this.uiHelpButton.SetParent(baseRectTransform);
			this.uiHelpButton.SetAnchor(RectTransformAnchor.BottomRight);
			this.uiHelpButton.baseImage.SetImage(commonTexture);
			this.uiHelpButton.baseImage.SetUVPixel(512, 88, 56, 56);
			this.uiHelpButton.baseImage.SetNinePatchBorder(24.0f, 24.0f, 24.0f, 24.0f);
			this.uiHelpButton.SetSizeAndColliderSize(160.0f, 72.0f);
			this.uiHelpButton.SetPosition(140f, 96.0f);
			this.uiHelpButton.SetText(context.messageResource.groupFinderMenuMessage.GetMessage(158));
			// Stays hidden until SetContentData shows it for GroupBattle content.
			this.uiHelpButton.SetActive(false);

			this.textContentName = context.uiCreator.CreateText();
			this.textContentName.transform.SetParent(baseRectTransform, false);
			this.textContentName.rectTransform.SetAnchor(RectTransformAnchor.Top);
			this.textContentName.alignment = TextAnchor.MiddleCenter;
			this.textContentName.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			this.textContentName.SetFontSize(22);
			this.textContentName.rectTransform.anchoredPosition = new Vector2(0.0f, -35.0f);

			this.textClearQuest = context.uiCreator.CreateText();
			this.textClearQuest.transform.SetParent(baseRectTransform, false);
			this.textClearQuest.rectTransform.SetAnchor(RectTransformAnchor.Left);
			this.textClearQuest.alignment = TextAnchor.MiddleLeft;
			this.textClearQuest.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			this.textClearQuest.SetFontSize(22);
			// Left-aligned rows 40 in from the left, spaced 30 apart from -300 to -390.
			this.textClearQuest.rectTransform.anchoredPosition = new Vector2(40.0f, -300.0f);

			this.textRemainedTerm = context.uiCreator.CreateText();
			this.textRemainedTerm.transform.SetParent(baseRectTransform, false);
			this.textRemainedTerm.rectTransform.SetAnchor(RectTransformAnchor.Left);
			this.textRemainedTerm.alignment = TextAnchor.MiddleLeft;
			this.textRemainedTerm.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			this.textRemainedTerm.SetFontSize(22);
			this.textRemainedTerm.rectTransform.anchoredPosition = new Vector2(40.0f, -330.0f);

			this.textPlayerNum = context.uiCreator.CreateText();
			this.textPlayerNum.transform.SetParent(baseRectTransform, false);
			this.textPlayerNum.rectTransform.SetAnchor(RectTransformAnchor.Left);
			this.textPlayerNum.alignment = TextAnchor.MiddleLeft;
			this.textPlayerNum.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			this.textPlayerNum.SetFontSize(22);
			this.textPlayerNum.rectTransform.anchoredPosition = new Vector2(40.0f, -360.0f);

			this.textNeedItem = context.uiCreator.CreateText();
			this.textNeedItem.transform.SetParent(baseRectTransform, false);
			this.textNeedItem.rectTransform.SetAnchor(RectTransformAnchor.Left);
			this.textNeedItem.alignment = TextAnchor.MiddleLeft;
			this.textNeedItem.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			this.textNeedItem.SetFontSize(22);
			this.textNeedItem.rectTransform.anchoredPosition = new Vector2(40.0f, -390.0f);

			this.SetSize(Width, Height);
			this.LocateObjects();
		}

		public void Destroy()
		{
			if (this.animObject != null) {
				this.animObject.Destroy();
				this.animObject = null;
			}
			this.uiResourceManager.deleteAll();
		}

		/// <summary>
		/// Attend is checked first: if both buttons report a press in the same frame, only the
		/// attend callback runs and the help flag is not read. Either press plays the same sound
		/// effect before its callback.
		/// </summary>
		public void Update()
		{
			if (this.bannerRes != null && this.bannerRes.IsReady()) {
				this.uiBanner.SetImage(this.bannerRes.GetResource());
				this.uiBanner.SetUVPixel(0, 0, 512, 200);
				this.uiBanner.SetActive(true);
				this.bannerRes = null;
			}

			if (this.pointerUpAttendButton != null && this.uiAttendButton.GetPushedFlag()) {
				SoundManager.PlaySE(1004);
				this.pointerUpAttendButton(this.contentId);
			}
			else if (this.pointerUpHelpButton != null && this.uiHelpButton.GetPushedFlag()) {
				SoundManager.PlaySE(1004);
				this.pointerUpHelpButton(this.contentId);
			}
		}

		/// <summary>
		/// Resets the banner first so the previous content's banner is not left on screen while the
		/// new one loads, or when the new content has none.
		/// </summary>
		public void SetContentData(GroupFinderData contentData, GroupFinderConditionData conditionData, GroupFinderIntervalData intervalData,
			GroupBattleIntervalData groupBattleIntervalData)
		{
			this.contentId = contentData.id;

			this.textContentName.text = contentData.contentName;

			this.uiBanner.SetImage(null);
			this.uiBanner.SetActive(false);
			// Dropping the old handle keeps a load still pending for the previous content from
			// being applied.
			this.bannerRes = null;
			if (!string.IsNullOrEmpty(contentData.bannerName)) {
				this.bannerRes = this.uiResourceManager.startLoading(contentData.bannerName);
			}
			else if (contentData.bannerId != 0) {
				this.bannerRes = this.uiResourceManager.startLoading("105_bana_" + contentData.bannerId.ToString());
			}

			// showCondition and clearQuest start true and are ANDed with each element's unmatched
			// result, so each stays true only while every element so far is unmatched. When both
			// have turned false the flag is set and the loop stops. Empty elems: both stay true
			// and the flag stays false. Example: an element within level range with no quest
			// requirement turns showCondition false; with clearQuestId 0 it also turns clearQuest
			// false, setting the flag.
			int playerLevel = this.context.saveData.GetPlayer().status.growth.baseLevel;
			bool entryConditionUnmatched = false;
			bool showCondition = true;
			bool clearQuest = true;
			bool isBan = true;
			string clearQuestTitle = string.Empty;
			for (int i = 0; i < conditionData.elems.Length; ++i) {
				GroupFinderConditionElemData elem = conditionData.elems[i];

				if (showCondition) {
					bool unmatched = false;
					// Level bounds are inclusive: level 10 against min 10, max 20 counts as
					// matched.
					if (playerLevel < elem.minLevel || elem.maxLevel < playerLevel) {
						unmatched = true;
					}
					if (elem.showConditionType == GroupFinderContentShowConditionType.QuestOffer) {
						if (!this.context.saveData.IsQuestOffer(elem.showConditionQuestId)) {
							unmatched = true;
						}
						else {
							// The quest must be offered and its main sequence must reach the
							// required one. Example: required 3, current 2 is unmatched.
							int beforeSequence = this.context.questManager.GetMainSequence(elem.showConditionQuestId);
							if (elem.showConditionQuestSequence > beforeSequence) {
								unmatched = true;
							}
						}
					}
					else if (elem.showConditionType == GroupFinderContentShowConditionType.QuestClear) {
						QuestData questData = this.context.masterDatas.masterQuestData.GetById(elem.showConditionQuestId);
						if (!this.context.saveData.IsQuestComplete(questData.clearBitNum)) {
							unmatched = true;
						}
					}
					showCondition &= unmatched;
				}

				if (clearQuest) {
					bool unmatched = false;
					// clearQuestId 0 means no quest to clear, which counts as matched and turns
					// clearQuest false.
					if (elem.clearQuestId != 0) {
						QuestData questData = this.context.masterDatas.masterQuestData.GetById(elem.clearQuestId);
						if (questData == null) {
							unmatched = true;
						}
						else {
							// Keeps the title of the last quest looked up before the loop ended.
							clearQuestTitle = questData.questTitleName;
							if (!this.context.saveData.IsQuestComplete(questData.clearBitNum)) {
								unmatched = true;
							}
						}
					}
					clearQuest &= unmatched;
				}

				if (!showCondition && !clearQuest) {
					entryConditionUnmatched = true;
					break;
				}
			}

			// The row appears only if a quest title was found; it is white when clearQuest ended
			// false and red when it stayed true.
			if (!string.IsNullOrEmpty(clearQuestTitle)) {
				if (!clearQuest) {
					this.textClearQuest.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
				}
				else {
					this.textClearQuest.color = this.DisabledConditionTextColor;
				}
				this.textClearQuest.text = TextUtil.Replace(this.context.messageResource.groupFinderMenuMessage.GetMessage(151), clearQuestTitle);
				this.textClearQuest.SetActive(true);
			}
			else {
				this.textClearQuest.SetActive(false);
			}

			if (intervalData != null) {
				long currentTimeTicks = this.context.fieldContext.serverDateTime.Ticks;
				long remainedIntervalTimeTicks = intervalData.GetEndTimeTicks() - currentTimeTicks;
				// Integer division truncates toward zero when converting ticks to whole seconds.
				int remainedIntervalTimeSec = (int)(remainedIntervalTimeTicks / TimeSpan.TicksPerSecond);
				// From one day up, whole days are shown, rounded down: 190,800 s shows 2.
				if (remainedIntervalTimeSec >= 86400) {
					int remainedIntervalDays = (remainedIntervalTimeSec / 86400);
					this.textRemainedTerm.text = TextUtil.Replace(this.context.messageResource.groupFinderMenuMessage.GetMessage(152), remainedIntervalDays.ToString());
					this.textRemainedTerm.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
				}
				else {
					// Hours round up: 5,400 s gives (5,400 + 3,599) / 3,600 = 2. A gap of -10 s
					// gives 3,589 / 3,600 = 0, shown in red.
					int remainedIntervalHours = Mathf.Max((remainedIntervalTimeSec + 3600 - 1) / 3600, 0);
					if (remainedIntervalHours > 0) {
						this.textRemainedTerm.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
					}
					else {
						this.textRemainedTerm.color = this.DisabledConditionTextColor;
						// Clearing the flag sends the attend button to its last branch unless
						// isBan is set.
						entryConditionUnmatched = false;
					}
					this.textRemainedTerm.text = TextUtil.Replace(this.context.messageResource.groupFinderMenuMessage.GetMessage(153), remainedIntervalHours.ToString());
				}
				this.textRemainedTerm.SetActive(true);
			}
			else {
				this.textRemainedTerm.SetActive(false);
			}

			int playerNumMsgId;
			// min < max picks 157, otherwise 154; both receive minimum then maximum.
			if (contentData.minPlayerNum < contentData.maxPlayerNum) {
				playerNumMsgId = 157;
			}
			else {
				playerNumMsgId = 154;
			}
			this.textPlayerNum.text = TextUtil.Replace(this.context.messageResource.groupFinderMenuMessage.GetMessage(playerNumMsgId), contentData.minPlayerNum.ToString(), contentData.maxPlayerNum.ToString());

			// needItemId 0 hides the row; an id missing from master data leaves the row as it was
			// and clears the flag.
			if (contentData.needItemId != 0) {
				ItemData itemData = this.context.masterDatas.masterItemData.GetById(contentData.needItemId);
				if (itemData != null) {
					int itemHaveCount = this.context.userData.inventory.bag.CheckExistCountByMstId(itemData.id);
					// The count must reach needItemCount: holding 2 of 3 paints the row red and
					// clears the flag.
					if (itemHaveCount >= contentData.needItemCount) {
						this.textNeedItem.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
					}
					else {
						this.textNeedItem.color = this.DisabledConditionTextColor;
						entryConditionUnmatched = false;
					}
					this.textNeedItem.text = TextUtil.Replace(this.context.messageResource.groupFinderMenuMessage.GetMessage(155), itemData.name, contentData.needItemCount.ToString());
					this.textNeedItem.SetActive(true);
				}
				else {
					entryConditionUnmatched = false;
				}
			}
			else {
				this.textNeedItem.SetActive(false);
			}

			// isBan starts true and is ANDed only with this value, so it ends true only for
			// GroupBattle content whose interval data exists and excludes the current server time;
			// null interval data never counts as closed.
			bool groupBattleClosed = false;
			if (contentData.contentCategory == GroupFinderContentCategory.GroupBattle) {
				// 連合軍コンテンツ
				if (groupBattleIntervalData != null && !groupBattleIntervalData.IsInnerInterval(this.context.fieldContext.serverDateTime)) {
					groupBattleClosed = true;
				}
			}
			isBan &= groupBattleClosed;

			// Three outcomes: isBan keeps control enabled with the disabled tint; a set flag
			// enables it with the white tint; otherwise control is disabled and the tint dimmed.
			if (isBan) {
				this.uiAttendButton.SetEnableControl(true);
				this.uiAttendButton.baseImage.SetColor(UIGlobal.DISABLED_COLOR);
			}
			else if (entryConditionUnmatched) {
				this.uiAttendButton.SetEnableControl(true);
				this.uiAttendButton.baseImage.SetColor(this.EnableConditionImageColor);
			}
			else {
				this.uiAttendButton.SetEnableControl(false);
				this.uiAttendButton.baseImage.SetColor(UIGlobal.DISABLED_COLOR);
			}

			if (contentData.contentCategory == GroupFinderContentCategory.GroupBattle) {
				// 連合軍コンテンツ
				this.uiHelpButton.SetActive(true);
			}
			else {
				this.uiHelpButton.SetActive(false);
			}
		}

		/// <summary>
		/// Only the term row and the attend button change, so call this after SetContentData; it
		/// does not activate the term row, which stays hidden if interval data was null.
		/// </summary>
		public void SetContentDataForExpiration()
		{
			// 期限切れの場合は固定で強制的にエントリー出来なくなる

			this.textRemainedTerm.color = this.DisabledConditionTextColor;
			this.textRemainedTerm.text = TextUtil.Replace(this.context.messageResource.groupFinderMenuMessage.GetMessage(153), "0");

			this.uiAttendButton.SetEnableControl(false);
			this.uiAttendButton.baseImage.SetColor(UIGlobal.DISABLED_COLOR);
		}

		/// <summary>
		/// Example for 560x560: the tile gets 8 x 64 = 512 per side, the top and bottom bars 560 -
		/// 48 = 512 wide and the divider 560 - 122 = 438 wide.
		/// </summary>
		public void SetSize(float width, float height)
		{
			this.animObject.SetSize(width, height);
			int width64Count = ((int)width / 64);
			int height64Count = ((int)height / 64);
			this.uiWindowTile.SetSize(64 * width64Count, 64 * height64Count);
			this.uiWindow.SetSize(width, height);
			this.uiWindowTop.SetSize(width - 48.0f, 48.0f);
			this.uiWindowBottom.SetSize(width - 48.0f, 48.0f);
			this.uiLine.SetSize(width - 122.0f, 8.0f);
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

		public bool IsOpen()
		{
			return this.animObject.IsOpen();
		}

		private void LocateObjects()
		{
		}

		/// <summary>
		/// Only the attend button; the help button's control state is unaffected.
		/// </summary>
		public void SetEnableControl(bool enable)
		{
			this.uiAttendButton.SetEnableControl(enable);
		}

		/// <summary>
		/// This enables attend control even if SetContentData disabled it, so the order of these
		/// calls decides the final state.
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
