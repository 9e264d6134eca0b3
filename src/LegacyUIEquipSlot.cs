/*
 * Keeps a row of seven slot images and styles them from item slot data. The images come either
 * from CreateObjects, which builds new ones, or from Duplicate, which wraps existing children. One
 * of these must run before the other methods, because they index the array directly.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	public class LegacyUIEquipSlot
	{
		public void CreateObjects(Transform parent, LegacyUICreator uiCreator)
		{
			UnityEngine.Object resource = UIResource.getResource(UIResource.NUM.LOGO_RES_START);
			for (int i = 0; i < LegacyUIEquipSlot.EquipSlotMax; i++)
			{
				LegacyUIRawImage legacyUIRawImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
				legacyUIRawImage.SetParent(parent);
				legacyUIRawImage.SetImage(resource);
				legacyUIRawImage.SetSize(24f, 24f);
				this._equipSlotImages[i] = legacyUIRawImage;
			}
		}

		public void Duplicate(Transform trans, ref int childIndex)
		{
			for (int i = 0; i < LegacyUIEquipSlot.EquipSlotMax; i++)
			{
				// Reads seven consecutive children starting at childIndex and leaves childIndex
				// just past them, ready for the caller's next reads.
				this._equipSlotImages[i] = new LegacyUIRawImage(trans.GetChild(childIndex++).GetComponent<RawImage>());
			}
		}

		public void UpdateSlot(ItemSlotData[] itemSlotDatas)
		{
			int num;
			if (itemSlotDatas != null)
			{
				// Entries beyond seven are ignored. Slots without data, or all slots when the
				// array is null, are hidden below.
				num = Mathf.Clamp(itemSlotDatas.Length, 0, this._equipSlotImages.Length);
				for (int i = 0; i < num; i++)
				{
					ItemSlotData itemSlotData = itemSlotDatas[i];
					LegacyUIUtil.SetSlotType(itemSlotData.slotType, itemSlotData.opened, itemSlotData.uniqueId != 0L, this._equipSlotImages[i]);
				}
			}
			else
			{
				num = 0;
			}
			for (int j = num; j < this._equipSlotImages.Length; j++)
			{
				this._equipSlotImages[j].SetActive(false);
			}
		}

		public void SetColor(Color baseColor)
		{
			for (int i = 0; i < this._equipSlotImages.Length; i++)
			{
				this._equipSlotImages[i].SetColor(baseColor);
			}
		}

		public void SetPosition(float x, float y)
		{
			for (int i = 0; i < this._equipSlotImages.Length; i++)
			{
				// Each slot steps 22 units to the right, so x = 10 gives 10, 32, 54 and so on up
				// to 142.
				this._equipSlotImages[i].SetPosition(x + i * 22, y);	
			}
		}

		public void SetAnchor(RectTransformAnchor anchor)
		{
			for (int i = 0; i < this._equipSlotImages.Length; i++)
			{
				this._equipSlotImages[i].SetAnchor(anchor);
			}
		}

		private LegacyUIRawImage[] _equipSlotImages = new LegacyUIRawImage[LegacyUIEquipSlot.EquipSlotMax];

		private const int EquipSlotMax = 7;
	}
}
