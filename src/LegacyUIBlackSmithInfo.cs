/*
 * Drives the blacksmith item-info panel: one window that slides in from the right and shows an
 * item's name, rarity, slots, level-up bar, stat list, limit-break pips, a material list, a
 * confirm button and an extra slot list. The constructor builds every child once under one
 * animated root, and each Show method then refills the shared widgets for one mode and switches
 * parts on or off. Build-up mode works in steps: ShowBuildup draws the current state,
 * SetAfterStatus or ClearAfterStatus sets the preview delta, and SetBuildupStatus or
 * SetExperienceBar animates or skips to the result. Enabling, per-frame updates and loop animation
 * are passed down to the child lists, and the shown state lives entirely in those children.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro {
    public class LegacyUIBlackSmithInfo : IUIAnimationLoop {
        /// <summary>
        /// Values below 100 give the grey, disabled-look button and values from 101 up give the
        /// white, usable one. SetConfirmButton groups its cases by that split, and Unknown matches
        /// neither group.
        /// </summary>
        public enum ConfirmButtonState {
            Unknown = 0,

            // 文字色グレー.
            LackZell = 1,   // 武器強化：ゼル不足
            NoMaterial = 2, // 武器強化：アイテム不足
            Limit = 3,      // 武器強化：限界突破が上限

            // 文字色白.
            BuildUp = 101,     // 武器強化
            LimitBreak = 102,  // スキル強化
            EquipAwaken = 103, // 武器のエクストラ覚醒
        }
        /// <summary>
        /// Width and Height size both the outer nine-patch frame and the animated root, so the
        /// frame fills the whole panel.
        /// </summary>
        private const int Width = 560;
        private const int Height = 560;

        /// <summary>
        /// Rarity and slot widgets are created with the instance but only get objects in the
        /// constructor through CreateObjects.
        /// </summary>
        private LegacyUIRarity _rarity = new LegacyUIRarity();
        private LegacyUIEquipSlot _equipSlot = new LegacyUIEquipSlot();

		private FieldMessageResource _message;
		/// <summary>
		/// Root of the whole panel: every child is parented under its transform, and position,
		/// size, open/close and destruction go through it.
		/// </summary>
		private LegacyUIAnimationObjectNew _animObject;

        private CustomText _nameText;
        private LegacyUIRawImage _jobLineImage;
        private LegacyUIRawImage _windowImage;
        private LegacyUIRawImage _windowCenterImage;
        private LegacyUIRawImage _windowTopImage;
        private LegacyUIRawImage _windowBottomImage;
		private LegacyUIBlackSmithLimitBreak _uiLimitbreak;
		private LegacyUIBlackSmithEquipStatusItemList _uiStatus;
        private LegacyUIExperienceBar _uiExperienceBar;
		private LegacyUIBlackSmithMaterialItemList _materialItemList;
		private LegacyUIRawImageButton _uiConfirmButton;

        private CustomText _equipSlotListNameText;
        private LegacyUIRawImage _equipSlotListLineImage;
        private LegacyUIBlackSmithEquipSlotItemList _equipSlotList;

        public LegacyUIBlackSmithInfo(UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator) {
            this._message = message;
            // Starts inactive and is shown only by StartOpenAnimation. Passing this as the loop
            // object ties the root to UpdateLoopAnimation, the IUIAnimationLoop member this class
            // implements.
            this._animObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, string.Empty);
            this._animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromRight);
            this._animObject.SetAnchor(RectTransformAnchor.RightCenter);
            this._animObject.SetActive(false);
            this._animObject.SetLoopObject(this);

            RectTransform parent = this._animObject.GetTransform();
			// One shared texture sheet supplies every frame, line and button image below, and each
			// widget picks its region with SetUVPixel pixel coordinates.
			UnityEngine.Object resource = UIResource.getResource(UIPreset.GetCommonTexture());
            
			//Window
			//中央
			this._windowCenterImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Tile, uiCreator);
			this._windowCenterImage.SetParent(parent);
			this._windowCenterImage.SetImage(resource);
			this._windowCenterImage.SetUVPixel(624, 152, 64, 64);
			this._windowCenterImage.SetSize(512, 512);
			//ふち上
			this._windowTopImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			this._windowTopImage.SetParent(parent);
			this._windowTopImage.SetImage(resource);
			this._windowTopImage.SetUVPixel(656, 592 , 4 * 2, 6 * 8);
			this._windowTopImage.SetSize(512, 48);
			this._windowTopImage.SetPosition(0, 232);

			//ふち下
			this._windowBottomImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			this._windowBottomImage.SetParent(parent);
        	this._windowBottomImage.SetAnchor(RectTransformAnchor.Bottom);
			this._windowBottomImage.SetImage(resource);
			this._windowBottomImage.SetUVPixel(656, 640, 4 * 2, 6 * 8);
			this._windowBottomImage.SetNinePatchBorder(0 , 40, 0, 0);
			this._windowBottomImage.SetSize(512, 210);                        
			this._windowBottomImage.SetPosition(0, 128);

			//ふち
			this._windowImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			this._windowImage.SetParent(parent);
			this._windowImage.SetImage(resource);
			this._windowImage.SetUVPixel(512, 512, 88, 88);
			this._windowImage.SetNinePatchBorder(40, 40, 40, 40);
			this._windowImage.SetSize(Width, Height);
            
            //2行目のライン.
            this._jobLineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
            this._jobLineImage.SetParent(parent);
            this._jobLineImage.SetImage(resource);
            this._jobLineImage.SetUVPixel(512, 496, 24, 8);
            this._jobLineImage.SetNinePatchBorder(8, 0, 8, 0);
            this._jobLineImage.SetSize(448, 8);
            this._jobLineImage.SetPosition(0, 228);

            //武器名.
            this._nameText = uiCreator.CreateText();
            this._nameText.transform.SetParent(parent, false);
            this._nameText.rectTransform.SetAnchor(RectTransformAnchor.Center);
            this._nameText.alignment = TextAnchor.MiddleCenter;
            this._nameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            this._nameText.SetFontSize(22);
            this._nameText.rectTransform.anchoredPosition = new Vector2(0, 245);

            //極意化.
            this._uiLimitbreak = new LegacyUIBlackSmithLimitBreak();
            this._uiLimitbreak.CreateObject(parent, uiCreator);
            this._uiLimitbreak.SetPosition(130, -256);
            this._uiLimitbreak.SetLimitBreak(0, 0);
            
            //ステータス.
            this._uiStatus = new LegacyUIBlackSmithEquipStatusItemList(parent, message, uiCreator);
            this._uiStatus.SetPosition(109, 117);

            //経験値の棒.
            this._uiExperienceBar = new LegacyUIExperienceBar(parent, uiCreator);
	    this._uiExperienceBar.SetAnchor(RectTransformAnchor.Center);
            this._uiExperienceBar.SetPosition(0, -40);
            
            //素材の個数用アイテムリスト.
            this._materialItemList = new LegacyUIBlackSmithMaterialItemList(parent, message, uiCreator);

            //極意化ボタン.
            this._uiConfirmButton = new LegacyUIRawImageButton(uiCreator);
            this._uiConfirmButton.SetParent(parent);
            this._uiConfirmButton.SetAnchor(RectTransformAnchor.Center);
            this._uiConfirmButton.baseImage.SetImage(resource);
            this._uiConfirmButton.baseImage.SetUVPixel(584, 400, 56, 48);
            this._uiConfirmButton.baseImage.SetNinePatchBorder(24, 0, 24, 0);
            this._uiConfirmButton.SetSize(320, 80);
            this._uiConfirmButton.SetColliderSize(320, 80);
            this._uiConfirmButton.SetFontSize(40);
            this._uiConfirmButton.SetTextOutlineEnabled(true);
            this._uiConfirmButton.SetTextOutlineColor(new Color32(183, 78, 13, 255));
            this._uiConfirmButton.SetPosition(0, -220);
            
            //レアリティ.
            this._rarity.CreateObjects(parent, uiCreator);
            this._rarity.SetAnchor(RectTransformAnchor.Center);
            this._rarity.SetPosition(-230, 210);
            
            //スロット.
            this._equipSlot.CreateObjects(parent, uiCreator);
            this._equipSlot.SetAnchor(RectTransformAnchor.Center);
            this._equipSlot.SetPosition(-150, 210);

            //拡張スロットリスト.
            this._equipSlotList = new LegacyUIBlackSmithEquipSlotItemList(parent, message, uiCreator);
            this._equipSlotList.SetAnchor(RectTransformAnchor.Bottom);
            // Offset from the bottom anchor by half the list's own height plus 36, so a list 200
            // high is placed at y = 136 and a taller list moves up with it.
            this._equipSlotList.SetPosition(0, this._equipSlotList.GetSize().y * 0.5f + 36); 

            //拡張スロットリストのライン.
            this._equipSlotListLineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
            this._equipSlotListLineImage.SetAnchor(RectTransformAnchor.Top);
            // The separator line and title are parented to the slot list, not to the panel, so
            // they follow its placement. Their visibility is still toggled separately in
            // SetActiveEquipSlotListTitle.
            this._equipSlotListLineImage.SetParent(this._equipSlotList.GetTransform());
            this._equipSlotListLineImage.SetImage(resource);
            this._equipSlotListLineImage.SetUVPixel(512, 496, 24, 8);
            this._equipSlotListLineImage.SetNinePatchBorder(8, 0, 8, 0);
            this._equipSlotListLineImage.SetSize(448, 8);
            this._equipSlotListLineImage.SetPosition(0, 0);

            //拡張スロットリストの名前.
            this._equipSlotListNameText = uiCreator.CreateText();
            this._equipSlotListNameText.transform.SetParent(this._equipSlotList.GetTransform(), false);
            this._equipSlotListNameText.rectTransform.SetAnchor(RectTransformAnchor.Top);
            this._equipSlotListNameText.alignment = TextAnchor.MiddleCenter;
            this._equipSlotListNameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            this._equipSlotListNameText.SetFontSize(22);
            this._equipSlotListNameText.rectTransform.anchoredPosition = new Vector2(0, 11);
            // Title text is fixed here once and never changed by the Show methods.
            this._equipSlotListNameText.text = this._message.equipSlotMenuMessage.GetMessage(EquipSlotMenuMsgNo.EQUIP_SLOT_MENU_MSG_SET_CORE_EQUIP_SLOT_LIST_TITLE);
            
            this.SetSize(Width, Height);
        }

        /// <summary>
        /// Releases only the status list, material list and animated root, and nulls them. Update
        /// and the other forwarding methods use those fields without checks, so nothing else may be
        /// called afterwards.
        /// </summary>
        public void Destroy() {
            if (this._uiStatus != null) {
                this._uiStatus.Destroy();
                this._uiStatus = null;
            }
            if (this._materialItemList != null) {
                this._materialItemList.Destroy();
                this._materialItemList = null;
            }
            if (this._animObject != null) {
                this._animObject.Destroy();
                this._animObject = null;
            }
        }

		/// <summary>
		/// Per-frame forwarding to the three scrollable lists. All three must still exist, so call
		/// this only between construction and Destroy.
		/// </summary>
		public void Update() {
            this._equipSlotList.Update();
            this._materialItemList.Update();
			this._uiStatus.Update();
        }

		/// <summary>
		/// Fills the panel for weapon build-up: header, experience bar at the current level, stats
		/// at the current level and max level, limit-break pips, gold cost and an enabled build-up
		/// button. The slot list and its title are hidden.
		/// </summary>
		public void ShowBuildup(UniqueItemData uniqueItemData, MasterDatas masterDatas) {
			ItemData itemData = uniqueItemData.GetItemData(masterDatas);
			
			this._nameText.text = itemData.name;
			this._rarity.SetAwaken(itemData.awakenType);
			this._rarity.SetRareRank(itemData.rareRank);
            this._equipSlot.UpdateSlot(uniqueItemData.itemSlotDatas);

            // Bar is cleared before SetExpBar, so an item whose level has no level-up entry shows
            // an empty bar and not the previous item's values.
            this._uiExperienceBar.ResetValue();
            //次の強化レベルへの必要経験値を表示する
            this.SetExpBar(uniqueItemData, itemData, masterDatas);

			RarityBaseData rarityBaseData = masterDatas.masterRarityBaseData.GetById(itemData.rareRank);
            // Stats for the item as it is now. They are passed by ref as the baseline that later
            // SetChangeStatus deltas are drawn against.
            CharacterStatusEquipParameter prevParam = CharacterStatusUtil.GetEquipLevelupState(uniqueItemData, masterDatas);
            this._uiStatus.UpdateItemList(
                itemData,
                uniqueItemData.overLimit,
                uniqueItemData.buildup,
                rarityBaseData.GetItemLevelMax(uniqueItemData.overLimit),
                ref prevParam,
                masterDatas
            );

            this._uiLimitbreak.SetLimitBreak(uniqueItemData.overLimit, rarityBaseData.LimitBreakCount);
            this.SetConfirmButton(ConfirmButtonState.BuildUp);

            // Build-up shows only the gold line in the material list, and SetMoney later fills its
            // need and have values.
            this._materialItemList.UpdateItemListForGold();
            this._materialItemList.SetPosition(0, -132);
            this._materialItemList.SetSize(432, 72);

            this._materialItemList.SetActive(true);
            this._uiConfirmButton.SetActive(true);
            // 武器強化では表示するように変更.
            this._uiExperienceBar.SetActive(true);
            this.SetActiveEquipSlotListTitle(false);
            this.SetActiveEquipSlotList(false);
        }

        //武器強化後、演出が終わったら数値を更新する.
		public void SetBuildupStatus(UniqueItemData uniqueItemData, int prevLevel, MasterDatas masterDatas) {
            ItemData itemData = uniqueItemData.itemData;

            // Searches the item's level-up table for the entry of the new level to get that
            // level's nextExp.
            List<EquipLevelupData> pointList = masterDatas.masterEquipLevelupData.GetListByGrowthId(itemData.equipLevelupId);
			if(pointList != null) {
				for(int i = 0; i < pointList.Count; i++) {
					EquipLevelupData d = pointList[i];
					if(d.level != uniqueItemData.buildup) continue;

					// Levels gained add 100 each on top of progress within the new level. If
					// Percent gives 40 and the item went from level 3 to 5, the target is 40 + 2 *
					// 100 = 240.
					int percentage = (MathHelper.Percent(uniqueItemData.Exp, d.nextExp)) + ((uniqueItemData.buildup - prevLevel) * 100);
					this._uiExperienceBar.SetTargetValue(percentage);
					break;
				}
			}
			// Runs even when no entry matches, in which case the bar animates to whatever target
			// it already held.
			this._uiExperienceBar.StartAnimation();

			RarityBaseData rarityBaseData = masterDatas.masterRarityBaseData.GetById(itemData.rareRank);
            CharacterStatusEquipParameter prevParam = CharacterStatusUtil.GetEquipLevelupState(uniqueItemData, masterDatas);
			this._uiStatus.UpdateItemList(
				itemData,
				uniqueItemData.overLimit,
				uniqueItemData.buildup,
				rarityBaseData.GetItemLevelMax(uniqueItemData.overLimit),
				ref prevParam,
				masterDatas
			);
			// Rebuilding the status list would lose its scroll offset, so the earlier position is
			// put back.
			this._uiStatus.SetPrevScrollPosition();

            // Only the new total Exp is shown and the gain part is 0, since the bar animation
            // already shows the increase.
            this._uiExperienceBar.SetExpText(uniqueItemData.Exp, 0);
        }

        /// <summary>
        /// Same layout as ShowBuildup but with the limit-break button text. It does not call
        /// ResetValue before SetExpBar, so if the level has no level-up entry, the bar keeps its
        /// earlier values.
        /// </summary>
        public void ShowLimitBreak(UniqueItemData uniqueItemData, MasterDatas masterDatas) {
			ItemData itemData = uniqueItemData.GetItemData(masterDatas);

            this._nameText.text = itemData.name;
            this._rarity.SetAwaken(itemData.awakenType);
            this._rarity.SetRareRank(itemData.rareRank);
            this._equipSlot.UpdateSlot(uniqueItemData.itemSlotDatas);

            this.SetExpBar(uniqueItemData, itemData, masterDatas);

            RarityBaseData rarityBaseData = masterDatas.masterRarityBaseData.GetById(itemData.rareRank);
            CharacterStatusEquipParameter prevParam = CharacterStatusUtil.GetEquipLevelupState(uniqueItemData, masterDatas);
            this._uiStatus.UpdateItemList(
                itemData,
                uniqueItemData.overLimit,
                uniqueItemData.buildup,
                rarityBaseData.GetItemLevelMax(uniqueItemData.overLimit),
                ref prevParam,
                masterDatas
            );

            this._uiLimitbreak.SetLimitBreak(uniqueItemData.overLimit, rarityBaseData.LimitBreakCount);
            this.SetConfirmButton(ConfirmButtonState.LimitBreak);

            this._materialItemList.UpdateItemListForGold();
            this._materialItemList.SetPosition(0, -132);
            this._materialItemList.SetSize(432, 72);

            this._materialItemList.SetActive(true);
            this._uiConfirmButton.SetActive(true);
            // スキル強化では表示するように変更.
            this._uiExperienceBar.SetActive(true);
            this.SetActiveEquipSlotListTitle(false);
            this.SetActiveEquipSlotList(false);
        }

        /// <summary>
        /// Two passes: the first sets colours, control reserve and button image by the grey/white
        /// grouping, and the second picks the label by exact state. Unknown skips the first pass,
        /// so the button keeps its previous look, and ends with an empty label.
        /// </summary>
        public void SetConfirmButton(ConfirmButtonState state) {
            switch(state) {
		    case ConfirmButtonState.LackZell:
            case ConfirmButtonState.NoMaterial:
            case ConfirmButtonState.Limit:
                this._uiConfirmButton.SetTextColor(UIGlobal.DISABLED_COLOR);
                this._uiConfirmButton.SetTextOutlineColor(new Color32(0, 0, 0, 255));
                // Reserve and colour are turned off together, so a grey state both blocks pressing
                // and stops the enabled colour being reapplied. The UV region at 752 is the greyed
                // button face.
                this._uiConfirmButton.SetEnableControlReserve(false);
                this._uiConfirmButton.SetEnableControlColor(false);
                this._uiConfirmButton.baseImage.SetUVPixel(752, 400, 56, 48);
                break;
            case ConfirmButtonState.BuildUp:
            case ConfirmButtonState.LimitBreak:
            case ConfirmButtonState.EquipAwaken:
                this._uiConfirmButton.SetTextColor(new Color32(255, 255, 255, 255));
                this._uiConfirmButton.SetTextOutlineColor(new Color32(183, 78, 13, 255));
                // Restores what the grey branch turned off, so the panel can switch from a
                // disabled state back to an enabled one without being rebuilt.
                this._uiConfirmButton.SetEnableControlReserve(true);
                this._uiConfirmButton.SetEnableControlColor(true);
                this._uiConfirmButton.baseImage.SetUVPixel(584, 400, 56, 48);
                break;
            }

            string confirmText;
            switch(state) {
            case ConfirmButtonState.BuildUp:
                confirmText = this._message.blacksmithMessage.GetMessage(BlackSmithMsgNo.TITLE_BUILD);
                break;
            case ConfirmButtonState.LimitBreak:
                confirmText = this._message.blacksmithMessage.GetMessage(BlackSmithMsgNo.TITLE_LIMIT2);
                break;
            case ConfirmButtonState.EquipAwaken:
                confirmText = this._message.blacksmithMessage.GetMessage(BlackSmithMsgNo.BLACKSMITH_MENU_MSG_INFO_TITLE_EQUIP_AWAKEN);
                break;
            case ConfirmButtonState.LackZell:
                confirmText = this._message.blacksmithMessage.GetMessage(BlackSmithMsgNo.ALERT_LACK_ZELL);
                break;
            case ConfirmButtonState.NoMaterial:
                confirmText = this._message.blacksmithMessage.GetMessage(BlackSmithMsgNo.ALERT_NOMATERIAL);
                break;
            case ConfirmButtonState.Limit:
                confirmText = this._message.blacksmithMessage.GetMessage(BlackSmithMsgNo.ALERT_LIMIT);
                break;
            default:
                confirmText = string.Empty;
                break;
            }
            this._uiConfirmButton.SetText(confirmText);
        }

        //強化後に、表示しているステータス欄を初期状態に戻す.
        public void ClearAfterStatus() {
            CharacterStatusEquipParameter sub = new CharacterStatusEquipParameter();
            this._uiStatus.SetChangeStatus(0, 0, ref sub);
        }
        
        /// <summary>
        /// need is the cost and have the player's amount. Both go to the gold line set up by
        /// UpdateItemListForGold.
        /// </summary>
        public void SetMoney(int need, int have) {
            this._materialItemList.SetGold(need, have);
        }

        //武器強化の高速化周りー.
        //経験値バーをスキップする、増加量を引数で取る場合.
        public void SetExperienceBar(UniqueItemData uniqueItemData, BuildupParams buildParam) {
            // Skipping comes first so that the target set next is taken as the final value and not
            // animated toward.
            this._uiExperienceBar.SetSkipAnimation();
            // Same encoding as SetBuildupStatus, with 100 per level gained. With buildPercentage
            // 30 and a move from level 2 to 4, the target is 30 + 2 * 100 = 230.
            int _percentage = buildParam.buildPercentage + ((buildParam.buildUpLevel - uniqueItemData.buildup) * 100);
            this._uiExperienceBar.SetTargetValue(_percentage);
            // Shows the current Exp together with the gain successExp.
            this._uiExperienceBar.SetExpText(uniqueItemData.Exp, buildParam.successExp);

            //パーセンテージが100だとずっとLvアップしない異常が発生してしまうので、
            //100%になった場合は強制的に100と表示させる
            if (buildParam.isLevelMax)
            {
                this._uiExperienceBar.SetPercentText(100);
            }
        }

        //高速強化するときに、初めに先に行っておく処理.
        public void SetAfterStatus(UniqueItemData uniqueItemData, int buildupLevel, int overLimit, MasterDatas masterDatas) {
            ItemData itemData = uniqueItemData.GetItemData(masterDatas);
            RarityBaseData rarityBaseData = masterDatas.masterRarityBaseData.GetById(itemData.rareRank);
            
            CharacterStatusEquipParameter after = CharacterStatusUtil.GetEquipLevelupState(itemData, buildupLevel, overLimit, masterDatas);
            CharacterStatusEquipParameter prevParam = CharacterStatusUtil.GetEquipLevelupState(itemData, uniqueItemData.buildup, uniqueItemData.overLimit, masterDatas);
            CharacterStatusEquipParameter sub;
            // sub receives after minus prevParam field by field, as the increase to show next to
            // each stat.
            CharacterStatusEquipParameter.Subtract(ref after, ref prevParam, out sub);

            // Level and level-cap deltas go with the stat delta. A move from level 5 to 8 while
            // the cap rises from 40 to 50 passes 3 and 10.
            this._uiStatus.SetChangeStatus(buildupLevel - uniqueItemData.buildup, rarityBaseData.GetItemLevelMax(overLimit) - rarityBaseData.GetItemLevelMax(uniqueItemData.overLimit), ref sub);
        }
        
        //武器強化直後の演出用の下地.
        public void SetBaseStatusWeapon(UniqueItemData uniqueItemData, RarityBaseData limitBreakData, MasterDatas masterDatas) {
            CharacterStatusEquipParameter prevParam = CharacterStatusUtil.GetEquipLevelupState(uniqueItemData, masterDatas);
            this._uiStatus.UpdateItemList(
                uniqueItemData.itemData,
                uniqueItemData.overLimit,
                uniqueItemData.buildup,
                limitBreakData.GetItemLevelMax(uniqueItemData.overLimit),
                ref prevParam,
                masterDatas
            );
            this._uiStatus.SetPrevScrollPosition();
        }

        public void SetLimitBreak(int overLimit, int limitBreakCount) {
            this._uiLimitbreak.SetLimitBreak(overLimit, limitBreakCount);
        }
        /// <summary>
        /// The extra flag goes to the limit-break widget, and the two-argument overload leaves it
        /// out.
        /// </summary>
        public void SetLimitBreak(int overLimit, int limitBreakCount, bool levelUp) {
            this._uiLimitbreak.SetLimitBreak(overLimit, limitBreakCount, levelUp);
        }
        //経験値バーのアニメーション終わってるかフラグ.
        public bool IsExpAnimation() {
            return this._uiExperienceBar.isAnimation();
        }

        //アニメーション処理を終わらせる.
        public void SetSkipAnimation() {
            this._uiExperienceBar.SetSkipAnimation();
        }
        
		public bool ConfirmButtonGetPushedFlag() {
			return this._uiConfirmButton.GetPushedFlag();
		}

        /// <summary>
        /// Changes pressability and the enabled colour together. It does not touch the control
        /// reserve that SetConfirmButton sets, so a grey state set there still holds.
        /// </summary>
        public void SetConfirmButtonEnableControl(bool b) {
            this._uiConfirmButton.SetEnableControl(b);
            this._uiConfirmButton.SetEnableControlColor(b);
        }

        /// <summary>
        /// Slot-expansion mode: header, bar and stats as in build-up, but the material list,
        /// confirm button, slot list and its title are all hidden, and only the bar and status stay
        /// visible.
        /// </summary>
        public void ShowEquipSlotExpand(UniqueItemData uniqueItemData, MasterDatas masterDatas) {
            ItemData itemData = uniqueItemData.GetItemData(masterDatas);
            
            this._nameText.text = itemData.name;
            this._rarity.SetAwaken(itemData.awakenType);
            this._rarity.SetRareRank(itemData.rareRank);
            this._equipSlot.UpdateSlot(uniqueItemData.itemSlotDatas);
            
            this._uiExperienceBar.ResetValue();
            this.SetExpBar(uniqueItemData, itemData, masterDatas);
            
            RarityBaseData rarityBaseData = masterDatas.masterRarityBaseData.GetById(itemData.rareRank);
            CharacterStatusEquipParameter prevParam = CharacterStatusUtil.GetEquipLevelupState(uniqueItemData, masterDatas);
            this._uiStatus.UpdateItemList(
                itemData,
                uniqueItemData.overLimit,
                uniqueItemData.buildup,
                rarityBaseData.GetItemLevelMax(uniqueItemData.overLimit),
                ref prevParam,
                masterDatas
            );
            this._uiLimitbreak.SetLimitBreak(uniqueItemData.overLimit, rarityBaseData.LimitBreakCount);

            this._materialItemList.SetActive(false);
            this._uiConfirmButton.SetActive(false);
            this._uiExperienceBar.SetActive(true);
            
            this.SetActiveEquipSlotListTitle(false);
            this.SetActiveEquipSlotList(false);
        }

        /// <summary>
        /// Slot-list mode hides the bar, material list and button and shows the slot list with its
        /// title line.
        /// </summary>
        public void ShowEquipSlotList(UniqueItemData uniqueItemData, MasterDatas masterDatas, Inventory inventory) {
            ItemData itemData = uniqueItemData.GetItemData(masterDatas);
            
            this._nameText.text = itemData.name;
            this._rarity.SetAwaken(itemData.awakenType);
            this._rarity.SetRareRank(itemData.rareRank);
            this._equipSlot.UpdateSlot(uniqueItemData.itemSlotDatas);
            
            this._uiExperienceBar.ResetValue();
            this.SetExpBar(uniqueItemData, itemData, masterDatas);
            
            RarityBaseData rarityBaseData = masterDatas.masterRarityBaseData.GetById(itemData.rareRank);
            CharacterStatusEquipParameter prevParam = CharacterStatusUtil.GetEquipLevelupState(uniqueItemData, masterDatas);
            this._uiStatus.UpdateItemList(
                itemData,
                uniqueItemData.overLimit,
                uniqueItemData.buildup,
                rarityBaseData.GetItemLevelMax(uniqueItemData.overLimit),
                ref prevParam,
                masterDatas
            );
            this._uiLimitbreak.SetLimitBreak(uniqueItemData.overLimit, rarityBaseData.LimitBreakCount);

            this._materialItemList.SetActive(false);
            this._uiConfirmButton.SetActive(false);
            this._uiExperienceBar.SetActive(false);
            
            this.SetActiveEquipSlotListTitle(true);
            this.SetActiveEquipSlotList(true);
            
            // Filled after it is made active, from the item, master data and inventory.
            this._equipSlotList.UpdateItemList(uniqueItemData, masterDatas, inventory);
        }

        /// <summary>
        /// itemData comes from the awaken entry rather than from uniqueItemData.GetItemData, so the
        /// stats and header below describe the item after extra awakening while its level and
        /// overLimit stay the same.
        /// </summary>
        public void ShowEquipAwaken(UIEquipAwakenItemData equipAwakenItemData, MasterDatas masterDatas) {
            UniqueItemData uniqueItemData = equipAwakenItemData.item;
            ItemData itemData = equipAwakenItemData.itemData;
            
            this._nameText.text = itemData.name;
            this._rarity.SetAwaken(itemData.awakenType);
            this._rarity.SetRareRank(itemData.rareRank);
            this._equipSlot.UpdateSlot(uniqueItemData.itemSlotDatas);

            this._uiExperienceBar.ResetValue();
            this.SetExpBar(uniqueItemData, itemData, masterDatas);
            
            RarityBaseData rarityBaseData = masterDatas.masterRarityBaseData.GetById(itemData.rareRank);
            // Built from the post-awaken itemData at the current level and overLimit.
            CharacterStatusEquipParameter prevParam = CharacterStatusUtil.GetEquipLevelupState(itemData, uniqueItemData.buildup, uniqueItemData.overLimit, masterDatas);
            this._uiStatus.UpdateItemList(
                itemData,
                uniqueItemData.overLimit,
                uniqueItemData.buildup,
                rarityBaseData.GetItemLevelMax(uniqueItemData.overLimit),
                ref prevParam,
                masterDatas
            );
            this._uiLimitbreak.SetLimitBreak(uniqueItemData.overLimit, rarityBaseData.LimitBreakCount);
            
            // エクストラ覚醒後のステータス増加分を設定する
            {
                // The item as it is now, used only as the baseline for the awakening gain.
                ItemData prev = uniqueItemData.GetItemData(masterDatas);

                // Both sides use the same level and overLimit, so sub holds only what awakening
                // itself adds. Level and cap deltas are therefore passed as 0.
                CharacterStatusEquipParameter after = CharacterStatusUtil.GetEquipLevelupState(itemData, uniqueItemData.buildup, uniqueItemData.overLimit, masterDatas);
                CharacterStatusEquipParameter prevStatus = CharacterStatusUtil.GetEquipLevelupState(prev, uniqueItemData.buildup, uniqueItemData.overLimit, masterDatas);
                CharacterStatusEquipParameter sub;
                CharacterStatusEquipParameter.Subtract(ref after, ref prevStatus, out sub);

                this._uiStatus.SetChangeStatus(0, 0, ref sub);
            }
            
            this.SetConfirmButton(ConfirmButtonState.EquipAwaken);
            // Applied after SetConfirmButton so the button keeps the awaken label but takes the
            // grey look and blocked input. This is the same as the grey branch there, but without
            // changing the text to an alert.
            if (equipAwakenItemData.IsLackMaterial()) {
                this._uiConfirmButton.SetTextColor(UIGlobal.DISABLED_COLOR);
                this._uiConfirmButton.SetTextOutlineColor(new Color32 (0, 0, 0, 255));
                this._uiConfirmButton.SetEnableControlReserve(false);
                this._uiConfirmButton.SetEnableControlColor(false);
                this._uiConfirmButton.baseImage.SetUVPixel(752, 400, 56, 48);
            }
            
            // Unlike build-up, the list shows the awaken materials. It sits at y -120 and is 97.2
            // high to make room for them.
            this._materialItemList.UpdateItemList(equipAwakenItemData, masterDatas);
            this._materialItemList.SetPosition(0, -120);
            this._materialItemList.SetSize(432, 97.2f);

            this._materialItemList.SetActive(true);
            this._uiConfirmButton.SetActive(true);
            this._uiExperienceBar.SetActive(true);
            
            this.SetActiveEquipSlotListTitle(false);
            this.SetActiveEquipSlotList(false);
        }

        /// <summary>
        /// Replaces any earlier callback, since only one is held.
        /// </summary>
        public void SetEquipSlotListPointerUpCallback(LegacyUIBlackSmithEquipSlotItemList.OnPointerUpCallBack callback) {
            this._equipSlotList.pointerUpCallBack = callback;
        }

        public void SetEquipSlotListPrevScrollPosition() {
            this._equipSlotList.SetPrevScrollPosition();
        }
        
        public void SetEquipStatusPrevScrollPosition() {
            this._uiStatus.SetPrevScrollPosition();
        }

        public void SetEquipSlotListSelected(bool b, int index) {
            this._equipSlotList.SetSelectedByIndex(b, index);
        }
        
        /// <summary>
        /// Position and size act on the animated root, so every child moves and sizes with it.
        /// </summary>
        public void SetPosition(float x, float y) {
            this._animObject.SetPosition(x, y);
        }
        
        public void SetSize(float width, float height) {
            this._animObject.SetSize(width, height);
        }

        public Vector2 GetSize() {
            return this._animObject.GetSize();
        }
        
        /// <summary>
        /// Turns input on or off for the button and all three lists in one call. It leaves the
        /// button's control reserve and colour as SetConfirmButton set them.
        /// </summary>
        public void SetEnableControl(bool b) {
            this._uiConfirmButton.SetEnableControl(b);
            this._equipSlotList.SetEnableControl(b);
            this._materialItemList.SetEnableControl(b);
			this._uiStatus.SetEnableControl(b);
        }

		/// <summary>
		/// Forwards an overall enable change to the children. The button gets a plain
		/// SetEnableControl, and the lists get their own TotalizedEnableStatedChanged.
		/// </summary>
		public void TotalizedEnableStatedChanged(bool enable) {
			this._uiConfirmButton.SetEnableControl(enable);
			this._equipSlotList.TotalizedEnableStatedChanged(enable);
			this._materialItemList.TotalizedEnableStatedChanged(enable);
			this._uiStatus.TotalizedEnableStatedChanged(enable);
		}
        
        /// <summary>
        /// Input is enabled as the slide-in starts and disabled as the slide-out starts, so the
        /// panel never takes presses while closed.
        /// </summary>
        public void StartOpenAnimation() {
            this._animObject.StartOpenAnimation();
            this.SetEnableControl(true);
        }
        
        public void StartCloseAnimation() {
            this._animObject.StartCloseAnimation();
            this.SetEnableControl(false);
        }
        
        /// <summary>
        /// t goes to the material and status lists, while the bar steps its own animation without
        /// it. This runs while the animated root loops.
        /// </summary>
        public void UpdateLoopAnimation(float t) {
            this._uiExperienceBar.UpdateAnimation();
            this._materialItemList.UpdateLoopAnimation(t);
            this._uiStatus.UpdateLoopAnimation(t);
        }

        /// <summary>
        /// Puts the bar at the item's current level with no pending gain: text shows Exp with 0
        /// gain, target 0, and now is the percentage toward d.nextExp. If no level-up entry matches
        /// the current buildup, the bar is left as it was.
        /// </summary>
        private void SetExpBar(UniqueItemData uniqueItemData, ItemData itemData, MasterDatas masterDatas) {
            List<EquipLevelupData> pointList = masterDatas.masterEquipLevelupData.GetListByGrowthId (itemData.equipLevelupId);
			if(pointList != null) {
				for(int i = 0; i < pointList.Count; i++) {
					EquipLevelupData d = pointList[i];
					if(d.level != uniqueItemData.buildup) continue;

                    int percentage = MathHelper.Percent(uniqueItemData.Exp, d.nextExp);
                    this._uiExperienceBar.SetExpText(uniqueItemData.Exp, 0);
                    this._uiExperienceBar.SetTargetValue(0);
                    this._uiExperienceBar.SetNowValue(percentage);
					break;
				}
			}
        }

        /// <summary>
        /// The separator line and title are toggled as a pair, apart from the list itself, even
        /// though both are children of the list's transform.
        /// </summary>
        private void SetActiveEquipSlotListTitle(bool b) {
            this._equipSlotListLineImage.SetActive(b);
            this._equipSlotListNameText.SetActive(b);
        }
        
        private void SetActiveEquipSlotList(bool b) {
            this._equipSlotList.SetActive(b);
        }
	}
}
