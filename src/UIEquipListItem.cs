/*
 * Represents one cell of the equipment grid, either built fresh by CreateObjects or bound by
 * Duplicate to a copy with the same children. SetData fills the cell from a UIEquipListItemData.
 * Weapon and armour icons load asynchronously by file name and are attached when Update finds the
 * resource ready. Other items use a fixed icon type. The equip mark and selection frame follow the
 * data's flags.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
	/// <summary>
	/// 装備アイテム一覧の 1 マス (125x125: アイコン、装備中マーク、選択枠)。装備品のアイコンは表示中キャラの性別で読む
	/// </summary>
	public class UIEquipListItem : LegacyUITableViewItemBase
	{
		public const int Width = 125;
		public const int Height = 125;

		private UIEquipListItemData _itemData;
		private UIResourceManager _uiResourceManager;
		private FieldMessageResource _message;
		private IResource _loadingResource;
		private LegacyUIRawImage _baseImage;
		private LegacyUIRawImage _iconImage;
		private LegacyUIRawImage _equipMark;
		private LegacyUIRawImage _selectedImage;

		/// <summary>
		/// Leaves the parent, game object and rect transform unset; Duplicate assigns all three.
		/// </summary>
		public UIEquipListItem(UIResourceManager uiResourceManager, FieldMessageResource message)
		{
			_uiResourceManager = uiResourceManager;
			_message = message;
		}

		public UIEquipListItem(RectTransform parent, UIResourceManager uiResourceManager, FieldMessageResource message)
			: base(parent)
		{
			_uiResourceManager = uiResourceManager;
			_message = message;
		}

		public void CreateObjects(LegacyUICreator uiCreator)
		{
			// Children are created in the order base, icon, equip mark, selection frame; Duplicate
			// reads children by index, so reordering them here breaks Duplicate.
			_baseImage = LegacyUIItemRowUtil.CreateImage(this.rectTransform, LegacyUIRawImage.ImageType.ClipRect, null, RectTransformAnchor.Center, 116f, 116f, 0f, 0f, uiCreator);
			_baseImage.SetColor(new Color(0f, 0f, 0f, 0.4f));
			_iconImage = LegacyUIItemRowUtil.CreateImage(this.rectTransform, LegacyUIRawImage.ImageType.ClipRect, null, RectTransformAnchor.Center, 96f, 96f, 0f, 0f, uiCreator);
			// The 32-pixel mark is offset by -42 and 42 from the centre, which puts it in the
			// upper left corner of the 116-pixel base.
			_equipMark = LegacyUIItemRowUtil.CreateImage(this.rectTransform, LegacyUIRawImage.ImageType.ClipRect, null, RectTransformAnchor.Center, 32f, 32f, -42f, 42f, uiCreator);
			_selectedImage = LegacyUIItemRowUtil.CreateImage(this.rectTransform, LegacyUIRawImage.ImageType.ClipRect, null, RectTransformAnchor.Center, 116f, 116f, 0f, 0f, uiCreator);
			_selectedImage.SetColor(new Color32(255, 180, 61, 96));
			SetSize(Width, Height);
		}

		/// <summary>子の順は CreateObjects と同じ</summary>
		public void Duplicate(RectTransform parent, GameObject res)
		{
			_parent = parent;
			gameObject = res;
			rectTransform = res.GetComponent<RectTransform>();
			rectTransform.SetParent(parent, false);

			// depth counts up so that each wrapper takes the next child, from index 0 to 3.
			int depth = 0;
			Transform t = res.transform;
			_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, t.GetChild(depth++).GetComponent<RawImage>());
			_iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, t.GetChild(depth++).GetComponent<RawImage>());
			_equipMark = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, t.GetChild(depth++).GetComponent<RawImage>());
			_selectedImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, t.GetChild(depth++).GetComponent<RawImage>());
		}

		/// <summary>
		/// 装備中マークは表示中キャラの装備なら白、他キャラの装備なら灰。使えない装備は暗く表示する
		/// </summary>
		public void SetData(UIEquipListItemData data, Character character)
		{
			_itemData = data;
			// Clearing the pending load first keeps a reused cell from showing the previous item's
			// icon when that load completes.
			_loadingResource = null;
			_iconImage.SetActive(false);
			if (data.masterData != null && (data.masterData.IsWeapon() || data.masterData.IsArmor()))
			{
				// The icon file depends on the character's gender, so character must not be null
				// for weapons and armour.
				_loadingResource = _uiResourceManager.startLoading(TextUtil.GetEquipItemIconFilename(data.masterData, character.GetGender()));
				// Called at once in case the resource is already ready.
				Update();
			}
			else if (data.itemIconType != ItemIconType.None)
			{
				_iconImage.SetActive(LegacyUIUtil.SetItemIcon(data.itemIconType, _iconImage));
			}
			// Unusable items are tinted half grey.
			_iconImage.SetColor(data.disable ? new Color(0.5f, 0.5f, 0.5f, 1f) : Color.white);
			_equipMark.SetActive(data.equipType != UIEquipListItemData.EquipType.None);
			_equipMark.SetColor(data.equipType == UIEquipListItemData.EquipType.My ? Color.white : Color.gray);
			SetSelected(data.selected);
		}

		/// <summary>読み込み中の装備アイコンがそろえば貼る</summary>
		public void Update()
		{
			if (_loadingResource == null || !_loadingResource.IsReady()) return;
			_iconImage.SetImageForDefaultMaterial(_loadingResource.GetResource());
			_iconImage.SetActive(true);
			_loadingResource = null;
		}

		public UIEquipListItemData GetItemData()
		{
			return _itemData;
		}

		public RectTransform GetTransform()
		{
			return this.rectTransform;
		}

		public void SetSelected(bool b)
		{
			_selectedImage.SetActive(b);
		}

		public bool GetPushedButton(PointerEventData e)
		{
			// Hit test in screen space, using the camera of the press event.
			return this.rectTransform.RectangleContainsScreenPoint(e.position, e.pressEventCamera);
		}
	}
}
