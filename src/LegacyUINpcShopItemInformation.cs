/*
 * Shows a right-anchored, slide-in detail panel for one NPC shop entry: a framed window with a
 * name title, a reward icon, the list of required materials and a cost label. The constructor
 * builds every child once, and SetNpcShopItemData then refills them for each selected entry. Icons
 * load asynchronously through the panel's own resource manager: each load is stored in
 * _loadingResource, applied at once if it is already ready, and otherwise polled by Update every
 * frame until it is. The enable flag set by SetEnableControl is combined with an outer enable
 * state in TotalizedEnableStatedChanged and passed on to the material list.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
    public class LegacyUINpcShopItemInformation : IUIAnimationLoop
    {
		private const int Width = 560;
		private const int Height = 560;
		private LegacyUIAnimationObjectNew _animObject;
		private CustomText _nameText;
		private LegacyUIRawImage _lineImage;
		private LegacyUIRawImage _windowImage;
		private LegacyUIRawImage _windowCenterImage;
		private LegacyUIRawImage _windowTopImage;
		private LegacyUIRawImage _windowBottomImage;
		private LegacyUINpcShopMaterialItemList _materialItemList;
		private LegacyUIRawImage _iconImage;
		private LegacyUIBoxGachaInformationCostLabel _costLabel;
		private UIResourceManager _uiResourceManager = new UIResourceManager(1);
		/// <summary>
		/// Pending icon load, or null when none is waiting. Each new load replaces it, so only the
		/// most recently requested icon is ever applied.
		/// </summary>
		private IResource _loadingResource;
		/// <summary>
		/// Enable state requested by this panel. TotalizedEnableStatedChanged uses it to keep the
		/// material list disabled even when the outer state turns enabled.
		/// </summary>
		private bool _enableControl = true;

		/// <summary>
		/// Builds the window first and then the icon, material list and cost label, all under the
		/// animation object's transform. The panel starts inactive until an open animation runs.
		/// </summary>
		public LegacyUINpcShopItemInformation(RectTransform parent, FieldMessageResource message, LegacyUICreator uiCreator)
		{
			_animObject = new LegacyUIAnimationObjectNew(parent, string.Empty);
			_animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromRight);
			_animObject.SetAnchor(RectTransformAnchor.Right);
			_animObject.SetActive(false);
			_animObject.SetLoopObject(this);

			RectTransform rectTransform = _animObject.GetTransform();

			CreateWindow(rectTransform, uiCreator);

			_iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			_iconImage.SetParent(rectTransform);
			_iconImage.SetAnchor(RectTransformAnchor.Center);
			_iconImage.SetSize(128, 128);
			_iconImage.SetPosition(0, 112);
			
			_materialItemList = new LegacyUINpcShopMaterialItemList(rectTransform, message, uiCreator);
			_materialItemList.SetPosition(0, -72);

			_costLabel = new LegacyUIBoxGachaInformationCostLabel(rectTransform, uiCreator);
			_costLabel.SetPosition(0, -200);

			SetSize(Width, Height);
		}

		/// <summary>
		/// Releases the children and deletes everything loaded through _uiResourceManager. Update
		/// and the setters use the material list and animation object without null checks, so they
		/// must not be called after this.
		/// </summary>
		public void Destroy()
		{
			if (_materialItemList != null) {
				_materialItemList.Destroy();
				_materialItemList = null;
			}

			if (_animObject != null)
			{
				_animObject.Destroy();
				_animObject = null;
			}
			
			_uiResourceManager.deleteAll();
		}

        /// <summary>
        /// Polls the pending icon load each frame. SetIconImage clears _loadingResource once the
        /// resource is ready, which ends the polling.
        /// </summary>
        public void Update()
		{
			_materialItemList.Update();

			if (_loadingResource != null) {
				SetIconImage();
			}
		}

		/// <summary>
		/// Refills the panel for one entry: title, materials, icon, then the cost label.
		/// </summary>
		public void SetNpcShopItemData(UINpcShopItemData npcShopItemData, MasterDatas masterDatas, SaveData saveData, Inventory inventory)
		{
			_nameText.text = npcShopItemData.npcShopData.name;

			_materialItemList.UpdateItemList(npcShopItemData, masterDatas);

			SetIcon(npcShopItemData, masterDatas, saveData);

			// The cost label describes the first non-null reward item, if there is one.
			ItemData itemData = null;
			for (int i = 0; i < npcShopItemData.rewardItemDatas.Length; ++i) {
				itemData = npcShopItemData.rewardItemDatas[i];
				if (itemData != null) {
					break;
				}
			}
			CostIconType costIconType;
			string itemName, musideaseiSu;
			// The first matching case wins, in the order item, gem, kariGold, casino medal, gold.
			// For example, with no reward item, rewardGem 0 and rewardKariGold 5, the label shows
			// the AlchemyStone icon and the player's kariGold balance with thousands separators.
			// For an item, it shows the item name and how many the bag holds.
			if (itemData != null) {
				itemName = itemData.name;
				musideaseiSu = inventory.bag.CheckExistCountByMstId(itemData.id).ToString();
				costIconType = CostIconType.None;
			} else if (npcShopItemData.rewardGem > 0) {
				itemName = string.Empty;
				musideaseiSu = TextUtil.GetNumberTextWithComma(inventory.gem.money);
				costIconType = CostIconType.Gem;
			} else if (npcShopItemData.rewardKariGold > 0) {
				itemName = string.Empty;
				musideaseiSu = TextUtil.GetNumberTextWithComma(inventory.kariGold.money);
				costIconType = CostIconType.AlchemyStone;
			} else if (npcShopItemData.rewardCasinoMedal > 0) {
				itemName = string.Empty;
				musideaseiSu = TextUtil.GetNumberTextWithComma(inventory.casinoMedal.money);
				costIconType = CostIconType.CasinoMedal;
			} else if (npcShopItemData.rewardGold > 0) {
				itemName = string.Empty;
				musideaseiSu = TextUtil.GetNumberTextWithComma(inventory.gold.money);
				costIconType = CostIconType.Money;
			} else {
				itemName = string.Empty;
				musideaseiSu = string.Empty;
				costIconType = CostIconType.None;
			}
			_costLabel.SetLabel(costIconType, itemName, musideaseiSu);
		}

		public void SetPosition(float x, float y)
		{
			_animObject.SetPosition(x, y);
		}

		public void SetSize(float width, float height)
		{
			_animObject.SetSize(width, height);
		}

		public Vector2 GetSize()
		{
			return _animObject.GetSize();
		}

		public void SetEnableControl(bool b)
		{
			_enableControl = b;
			_materialItemList.SetEnableControl(b);
		}

		/// <summary>
		/// Only narrows the state. A false value always passes through, while a true value becomes
		/// _enableControl. For example, after SetEnableControl(false), a true argument still leaves
		/// the material list disabled.
		/// </summary>
		public void TotalizedEnableStatedChanged(bool enable)
		{
			if (enable) {
				enable = _enableControl;
			}
			_materialItemList.SetEnableControl(enable);
		}

		/// <summary>
		/// Opening enables the controls and closing disables them, both through SetEnableControl,
		/// so the stored flag follows the panel's visibility.
		/// </summary>
		public void StartOpenAnimation()
		{
			_animObject.StartOpenAnimation();
			SetEnableControl(true);
		}

		public void StartCloseAnimation()
		{
			_animObject.StartCloseAnimation();
			SetEnableControl(false);
		}
		
		public void UpdateLoopAnimation(float t)
		{
			_materialItemList.UpdateLoopAnimation(t);
		}

		/// <summary>
		/// Lays out the frame from regions of the shared common texture. A tiled 512x512 centre
		/// sits inside the 560x560 nine-patch outer frame, which has 40-pixel borders. A 48-pixel
		/// top strip at y 256 - 24 = 232 lines up with the centre's top edge. The name text at y
		/// 245 and an 8-pixel divider line at y 228 sit in that strip.
		/// </summary>
		private void CreateWindow(RectTransform parent, LegacyUICreator uiCreator)
		{
			Object resource = UIResource.getResource(UIPreset.GetCommonTexture());
			
			_windowCenterImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Tile, uiCreator);
			_windowCenterImage.SetParent(parent);
			_windowCenterImage.SetImage(resource);
			_windowCenterImage.SetUVPixel(624, 152, 64, 64);
			_windowCenterImage.SetSize(512, 512);

			_windowTopImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			_windowTopImage.SetParent(parent);
			_windowTopImage.SetImage(resource);
			_windowTopImage.SetUVPixel(656, 592, 8, 48);
			_windowTopImage.SetSize(512, 48);
			_windowTopImage.SetPosition(0, 256 - 24);

			_windowBottomImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_windowBottomImage.SetParent(parent);
			_windowBottomImage.SetAnchor(RectTransformAnchor.Bottom);
			_windowBottomImage.SetImage(resource);
			_windowBottomImage.SetUVPixel(656, 640, 8, 48);
			_windowBottomImage.SetNinePatchBorder(0, 40, 0, 0);
			_windowBottomImage.SetSize(512, 48);
			// The bottom strip is anchored to the bottom, so its y of 24 + 48 / 2 = 48 is measured
			// from the bottom edge, not from the centre.
			_windowBottomImage.SetPosition(0, 24 + _windowBottomImage.GetSize().y / 2);

			_windowImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_windowImage.SetParent(parent);
			_windowImage.SetImage(resource);
			_windowImage.SetUVPixel(512, 512, 88, 88);
			_windowImage.SetNinePatchBorder(40, 40, 40, 40);
			_windowImage.SetSize(Width, Height);

			_nameText = uiCreator.CreateText();
			_nameText.transform.SetParent(parent, false);
			_nameText.rectTransform.SetAnchor(RectTransformAnchor.Center);
			_nameText.alignment = TextAnchor.MiddleCenter;
			_nameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_nameText.SetFontSize(22);
			_nameText.rectTransform.anchoredPosition = new Vector2(0, 245);

			_lineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_lineImage.SetParent(parent);
			_lineImage.SetImage(resource);
			_lineImage.SetUVPixel(512, 496, 24, 8);
			_lineImage.SetNinePatchBorder(8, 0, 8, 0);
			_lineImage.SetSize(448, 8);
			_lineImage.SetPosition(0, 228);
		}

		/// <summary>
		/// Tries sources in priority order: reward items, then finished items of reward recipes,
		/// then reward skills. It stops trying once a setter returns true. The icon is hidden,
		/// untinted and any earlier pending load is dropped first, so nothing from the previous
		/// entry can show through.
		/// </summary>
		private void SetIcon(UINpcShopItemData npcShopItemData, MasterDatas masterDatas, SaveData saveData)
		{
			bool isSetImage = false;
			_iconImage.SetActive(false);
			_iconImage.SetColor(Color.white);
			_loadingResource = null;
			for (int index = 0; index < npcShopItemData.rewardItemDatas.Length; ++index)
			{
				ItemData itemData = npcShopItemData.rewardItemDatas[index];
				if (itemData != null && !isSetImage)
				{
					isSetImage = SetItemIcon(itemData, masterDatas, saveData);
				}
			}
			if (!isSetImage)
			{
				// Iterates by the recipe array's length but reads the finished-item array, so
				// rewardRecipeFinishedItemDatas must be at least as long as rewardRecipeDatas.
				for (int index = 0; index < npcShopItemData.rewardRecipeDatas.Length; ++index)
				{
					ItemData itemData = npcShopItemData.rewardRecipeFinishedItemDatas[index];
					if (itemData != null && !isSetImage)
					{
						isSetImage = SetItemIcon(itemData, masterDatas, saveData);
					}
				}
			}

			if (!isSetImage)
			{
				for (int index = 0; index < npcShopItemData.rewardSkillDatas.Length; ++index)
				{
					SkillData skillData = npcShopItemData.rewardSkillDatas[index];
					if (skillData != null && !isSetImage)
					{
						isSetImage = SetSkillIcon(skillData);
					}
				}
			}
		}
		
		/// <summary>
		/// Chooses the icon source from the item's first effect, so itemData.itemEffects must not
		/// be empty. Each branch that starts a load returns true. A master-data miss falls through
		/// to false, and the next reward is then tried.
		/// </summary>
		private bool SetItemIcon(ItemData itemData, MasterDatas masterDatas, SaveData saveData)
		{
			ItemEffectInfo info = itemData.itemEffects[0];
			// A dye shows no texture. The icon is instead filled with the palette colour, forced
			// fully opaque. This branch returns false, so SetIcon keeps searching and a later
			// reward's icon load can replace the swatch.
			if (info.type == CommandEffectType.DyeingId)
			{
				var data = masterDatas.masterColorPaletteData.GetById(info.value1);
				if (data != null)
				{
					_iconImage.SetImageForDefaultMaterial(null);
					Color color = data.color;
					color.a = 1.0f;
					_iconImage.SetColor(color);
					_iconImage.SetActive(true);
				}
			}
			else if (info.type == CommandEffectType.StampId)
			{
				var data = masterDatas.masterStampData.GetById(info.value1);
				if (data != null)
				{
					string path = saveData.GetLanguagePath(data.fileName);

					_iconImage.SetImageForDefaultMaterial(null);
					_loadingResource = _uiResourceManager.startLoading(path);
					SetIconImage();
					return true;
				}
			}
			else if (info.type == CommandEffectType.EmotionId)
			{
				var data = masterDatas.masterEmotionData.GetById(info.value1);
				if (data != null)
				{
					string path = data.iconFileName;
					
					_iconImage.SetImageForDefaultMaterial(null);
					_loadingResource = _uiResourceManager.startLoading(path);
					SetIconImage();
					return true;
				}
			}
			else if (info.type == CommandEffectType.FaceId)
			{
				var dataList = masterDatas.masterFaceData.GetListByFaceId(info.value1);
				if (dataList != null && dataList.Count > 0)
				{
					LoadFaceIcon(dataList, saveData);
					return true;
				}
			}
			else if (info.type == CommandEffectType.HairId)
			{
				var dataList = masterDatas.masterHairData.GetListByHairId(info.value1);
				if (dataList != null && dataList.Count > 0)
				{
					LoadHairIcon(dataList, saveData);
					return true;
				}
			}
			else if (info.type == CommandEffectType.FrontHairId)
			{
				var dataList = masterDatas.masterFrontHairData.GetListByHairId(info.value1);
				if (dataList != null && dataList.Count > 0)
				{
					LoadFrontHairIcon(dataList, saveData);
					return true;
				}
			}
			else if (info.type == CommandEffectType.BackHairId)
			{
				var dataList = masterDatas.masterBackHairData.GetListByHairId(info.value1);
				if (dataList != null && dataList.Count > 0)
				{
					LoadBackHairIcon(dataList, saveData);
					return true;
				}
			}
			else if (info.type == CommandEffectType.AddHairId)
			{
				var dataList = masterDatas.masterAddHairData.GetListByHairId(info.value1);
				if (dataList != null && dataList.Count > 0)
				{
					LoadAddHairIcon(dataList, saveData);
					return true;
				}
			}
			else if (info.type == CommandEffectType.HousingObject)
			{
				var data = masterDatas.masterHousingObjectData.GetById(info.value1);
				if (data != null)
				{
					string path = data.modelName;
					
					_iconImage.SetImageForDefaultMaterial(null);
					_loadingResource = _uiResourceManager.startLoading(path);
					SetIconImage();
					return true;
				}
			}
			else if (itemData.IsWeapon() || itemData.IsArmor()) {
				CharacterData playerData = saveData.GetPlayer();
				GenderType gender = playerData.humanAvatar.gender;
				var path = TextUtil.GetEquipItemIconFilename(itemData, gender);
				
				_iconImage.SetImageForDefaultMaterial(null);
				_loadingResource = _uiResourceManager.startLoading(path);
				SetIconImage();
				return true;
			}
			return false;
		}
		
		private bool SetSkillIcon(SkillData skillData)
		{
			string path = TextUtil.GetSkillIconFilename(skillData.id);
			
			_iconImage.SetImageForDefaultMaterial(null);
			_loadingResource = _uiResourceManager.startLoading(path);
			SetIconImage();
			return true;
		}
		
		/// <summary>
		/// Requires a non-null _loadingResource. It is called straight after each startLoading so
		/// that an already-ready resource shows in the same frame. Otherwise it does nothing, and
		/// Update retries it.
		/// </summary>
		private void SetIconImage()
		{
			if (_loadingResource.IsReady()) {
				_iconImage.SetImage(_loadingResource.GetResource());
				_iconImage.SetActive(true);
				_loadingResource = null;
			}
		}
		
		/// <summary>
		/// Uses the entry whose gender matches the player's and falls back to the first entry.
		/// Callers guarantee that the list is non-empty. The four hair loaders below follow the
		/// same rule and differ only in the file-name prefix.
		/// </summary>
		private void LoadFaceIcon(System.Collections.Generic.List<FaceData> list, SaveData saveData)
		{
			CharacterData playerData = saveData.GetPlayer();
			GenderType gender = playerData.humanAvatar.gender;
			FaceData data = null;
			for (int i = 0; i < list.Count; ++i) {
				if (list[i].gender == gender) {
					data = list[i];
					break;
				}
			}
			if (data == null) {
				data = list[0];
			}
			var path = "002_faceicon_" + data.faceIconId;

			_iconImage.SetImageForDefaultMaterial(null);
			_loadingResource = _uiResourceManager.startLoading(path);
			SetIconImage();
		}
		
		private void LoadHairIcon(System.Collections.Generic.List<HairData> list, SaveData saveData)
		{
			CharacterData playerData = saveData.GetPlayer();
			GenderType gender = playerData.humanAvatar.gender;
			HairData data = null;
			for (int i = 0; i < list.Count; ++i) {
				if (list[i].gender == gender) {
					data = list[i];
					break;
				}
			}
			if (data == null) {
				data = list[0];
			}
			var path = "002_hairicon_" + data.hairIconId;

			_iconImage.SetImageForDefaultMaterial(null);
			_loadingResource = _uiResourceManager.startLoading(path);
			SetIconImage();
		}
		
		private void LoadFrontHairIcon(System.Collections.Generic.List<HairData> list, SaveData saveData)
		{
			CharacterData playerData = saveData.GetPlayer();
			GenderType gender = playerData.humanAvatar.gender;
			HairData data = null;
			for (int i = 0; i < list.Count; ++i) {
				if (list[i].gender == gender) {
					data = list[i];
					break;
				}
			}
			if (data == null) {
				data = list[0];
			}
			var path = "002_fronthairicon_" + data.hairIconId;

			_iconImage.SetImageForDefaultMaterial(null);
			_loadingResource = _uiResourceManager.startLoading(path);
			SetIconImage();
		}
		
		private void LoadBackHairIcon(System.Collections.Generic.List<HairData> list, SaveData saveData)
		{
			CharacterData playerData = saveData.GetPlayer();
			GenderType gender = playerData.humanAvatar.gender;
			HairData data = null;
			for (int i = 0; i < list.Count; ++i) {
				if (list[i].gender == gender) {
					data = list[i];
					break;
				}
			}
			if (data == null) {
				data = list[0];
			}
			var path = "002_backhairicon_" + data.hairIconId;

			_iconImage.SetImageForDefaultMaterial(null);
			_loadingResource = _uiResourceManager.startLoading(path);
			SetIconImage();
		}
		
		private void LoadAddHairIcon(System.Collections.Generic.List<HairData> list, SaveData saveData)
		{
			CharacterData playerData = saveData.GetPlayer();
			GenderType gender = playerData.humanAvatar.gender;
			HairData data = null;
			for (int i = 0; i < list.Count; ++i) {
				if (list[i].gender == gender) {
					data = list[i];
					break;
				}
			}
			if (data == null) {
				data = list[0];
			}
			var path = "002_addhairicon_" + data.hairIconId;

			_iconImage.SetImageForDefaultMaterial(null);
			_loadingResource = _uiResourceManager.startLoading(path);
			SetIconImage();
		}
    }
}
