/*
 * One row of a recipe list, either built fresh by CreateObjects or bound to an already-built copy
 * by Duplicate. SetRecipeData fills the texts and starts or sets the icon. A weapon or armour icon
 * loads in the background, and Update, polled by the owner, attaches it once ready.
 * GetPushedButtonType tells a tap on the help button from a tap on the rest of the row.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
	/// <summary>
	/// レシピ一覧の 1 行 (完成品のアイコンと名前、作成時間、素材のそろい具合、ヘルプボタン)
	/// </summary>
	public class LegacyUIRecipeButton : LegacyUITableViewItemBase
	{
		/// <summary>
		/// Result of GetPushedButtonType: Nothing when the press falls outside the whole row.
		/// </summary>
		public enum PushedButtonType
		{
			Nothing,
			Base,
			Help,
		}

		/// <summary>
		/// SetSize gives the row this footprint; the 488x128 backgrounds leave a 12-pixel margin at
		/// each side and 4 at top and bottom.
		/// </summary>
		public const int Width = 512;
		public const int Height = 136;

		public UIRecipeListData recipeData;

		private UIResourceManager _uiResourceManager;
		/// <summary>
		/// Pending icon load. It is non-null only from startLoading until Update applies it.
		/// </summary>
		private IResource _loadingResource;
		private LegacyUIRawImage _baseImage;
		private LegacyUIRawImage _selectedImage;
		private LegacyUIRawImage _iconImage;
		private LegacyUIRawImage _helpButton;
		private CustomText _nameText;
		private CustomText _stateText;
		private CustomText _timeText;

		public LegacyUIRecipeButton(UIResourceManager uiResourceManager)
		{
			_uiResourceManager = uiResourceManager;
		}

		public LegacyUIRecipeButton(RectTransform parent, UIResourceManager uiResourceManager)
			: base(parent)
		{
			_uiResourceManager = uiResourceManager;
			rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
		}

		public void CreateObjects(LegacyUICreator uiCreator)
		{
			// The seven children are made in this order: base, selected, icon, help, name, state,
			// time. The icon sits at the left edge (x -188) and the help button at the lower right
			// (204, -32).
			_baseImage = LegacyUIItemRowUtil.CreateImage(this.rectTransform, LegacyUIRawImage.ImageType.ClipRect, null, RectTransformAnchor.Center, 488f, 128f, 0f, 0f, uiCreator);
			_baseImage.SetColor(new Color(0f, 0f, 0f, 0.4f));
			_selectedImage = LegacyUIItemRowUtil.CreateImage(this.rectTransform, LegacyUIRawImage.ImageType.ClipRect, null, RectTransformAnchor.Center, 488f, 128f, 0f, 0f, uiCreator);
			_selectedImage.SetColor(new Color32(255, 180, 61, 96));
			_iconImage = LegacyUIItemRowUtil.CreateImage(this.rectTransform, LegacyUIRawImage.ImageType.ClipRect, null, RectTransformAnchor.Center, 96f, 96f, -188f, 0f, uiCreator);
			_helpButton = LegacyUIItemRowUtil.CreateImage(this.rectTransform, LegacyUIRawImage.ImageType.ClipRect, null, RectTransformAnchor.Center, 48f, 48f, 204f, -32f, uiCreator);
			_nameText = LegacyUIItemRowUtil.CreateText(this.rectTransform, RectTransformAnchor.Center, TextAnchor.MiddleLeft, 22, UIPreset.GetNormalTextColor(), 300f, 28f, 10f, 32f, uiCreator);
			_stateText = LegacyUIItemRowUtil.CreateText(this.rectTransform, RectTransformAnchor.Center, TextAnchor.MiddleLeft, 22, UIPreset.GetNormalTextColor(), 300f, 24f, 10f, 0f, uiCreator);
			_timeText = LegacyUIItemRowUtil.CreateText(this.rectTransform, RectTransformAnchor.Center, TextAnchor.MiddleLeft, 22, UIPreset.GetNormalTextColor(), 200f, 24f, -40f, -32f, uiCreator);
			SetSize(Width, Height);
		}

		/// <summary>子の順は CreateObjects と同じ</summary>
		public void Duplicate(RectTransform parent, GameObject res)
		{
			_parent = parent;
			gameObject = res;
			rectTransform = res.GetComponent<RectTransform>();
			rectTransform.SetParent(parent, false);

			// depth walks children 0 to 6. If it falls out of step with CreateObjects, a field
			// gets the wrong RawImage or a null CustomText.
			int depth = 0;
			Transform t = res.transform;
			_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, t.GetChild(depth++).GetComponent<RawImage>());
			_selectedImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, t.GetChild(depth++).GetComponent<RawImage>());
			_iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, t.GetChild(depth++).GetComponent<RawImage>());
			_helpButton = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, t.GetChild(depth++).GetComponent<RawImage>());
			_nameText = t.GetChild(depth++).GetComponent<CustomText>();
			_stateText = t.GetChild(depth++).GetComponent<CustomText>();
			_timeText = t.GetChild(depth++).GetComponent<CustomText>();
		}

		/// <summary>読み込み中の完成品アイコンがそろえば貼る</summary>
		public void Update()
		{
			// Returns until a pending load is ready, then sets the texture and drops the handle,
			// so each load is applied only once.
			if (_loadingResource == null || !_loadingResource.IsReady()) return;
			_iconImage.SetImageForDefaultMaterial(_loadingResource.GetResource());
			_iconImage.SetActive(true);
			_loadingResource = null;
		}

		public void SetRecipeData(UIRecipeListData data, MasterDatas masterDatas, SaveData saveData)
		{
			recipeData = data;
			ItemData item = data.finishedItemData;
			_nameText.text = item != null ? item.name : data.masterData.name;
			_timeText.text = data.masterData.timeMinute + " min";
			_stateText.text = data.displayType.ToString();

			// Clearing the pending load and hiding the icon first keeps a reused row from showing
			// the previous recipe's icon. If neither branch below applies, the icon stays hidden.
			_loadingResource = null;
			_iconImage.SetActive(false);
			if (item != null && (item.IsWeapon() || item.IsArmor()))
			{
				// The icon filename depends on the player's avatar gender. Calling Update at once
				// shows a resource that is already ready without waiting a frame.
				_loadingResource = _uiResourceManager.startLoading(TextUtil.GetEquipItemIconFilename(item, saveData.GetPlayer().humanAvatar.gender));
				Update();
			}
			else if (data.itemIconType != ItemIconType.None)
			{
				// The icon shows only when SetItemIcon reports that it set one.
				_iconImage.SetActive(LegacyUIUtil.SetItemIcon(data.itemIconType, _iconImage));
			}
		}

		public void SetSelected(bool b)
		{
			_selectedImage.SetActive(b);
		}

		/// <summary>作れないレシピは暗く表示する</summary>
		public void SetEnabled(bool b)
		{
			Color color = b ? Color.white : new Color(0.5f, 0.5f, 0.5f, 1f);
			_iconImage.SetColor(color);
			_nameText.color = b ? UIPreset.GetNormalTextColor() : Color.gray;
		}

		public PushedButtonType GetPushedButtonType(PointerEventData e)
		{
			// Help is tested first because the help button lies inside the row's rectangle;
			// otherwise a press on it would read as Base.
			if (_helpButton.GetRectTransform().RectangleContainsScreenPoint(e.position, e.pressEventCamera)) return PushedButtonType.Help;
			if (this.rectTransform.RectangleContainsScreenPoint(e.position, e.pressEventCamera)) return PushedButtonType.Base;
			return PushedButtonType.Nothing;
		}
	}
}
