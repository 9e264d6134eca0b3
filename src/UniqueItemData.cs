/*
 * Represents one owned item instance: its ids, stack and growth values, timestamps, accessory
 * transform, two dye colours and attached slots. FromPacket fills it from a packet and takes
 * customisation only from the first Custom entry. It sets _customize exactly when Custom is
 * non-empty. ToPacket and ToCustomBasePacket write back out, packing each dye colour into four
 * bytes in r, g, b, a order. The master ItemData is looked up lazily and cached.
 */
using UnityEngine;

namespace Briletro
{
	public class UniqueItemData
	{
		public long uniqueId;
		public int itemId;
		public int Exp;
		public int overLimit;
		public int buildup;
		public int stack;
		public Vector3 accessoryPosition;
		public Vector3 accessoryRotation;
		public Vector3 accessoryScale = Vector3.one;
		public Color32[] dyeingColors;
		public long obtainedTime;
		public long usedTime;
		public ItemSlotData[] itemSlotDatas;
		public bool locked;
		public ItemData itemData;
		public int sortCacheData;
		bool _customize;

		public UniqueItemData ()
		{
			dyeingColors = new Color32[2];
			for (int i = 0; i < dyeingColors.Length; ++i)
			{
				dyeingColors [i] = CharacterCustom.ColorsDefaultColor;
			}
		}

		/// <summary>
		/// Looks the record up once. Later calls return the cached record even if itemId has
		/// changed, until itemData is set back to null.
		/// </summary>
		public ItemData GetItemData (MasterDatas masterDatas)
		{
			if (this.itemData == null)
			{
				this.itemData = masterDatas.masterItemData.GetById (itemId);
			}
			return this.itemData;
		}

		public void FromPacket (ItemDataPacketParameter packet)
		{
			uniqueId = packet.itemUniqueId;
			itemId = packet.itemId;
			stack = packet.itemStack;
			Exp = packet.Exp;
			overLimit = packet.LimitBreak;
			buildup = packet.buildup;
			obtainedTime = packet.obtainedTime.ticksOfUniversalTime;
			usedTime = packet.usedTime.ticksOfUniversalTime;

			if (packet.Custom.Length > 0)
			{
				ItemCustomBase customPacket = packet.Custom [0];
				byte[] dyeing = customPacket.SubColor;
				// Each colour uses four bytes. An 8-byte SubColor gives two colours; a 4-byte one
				// gives one, and the loop below resets the second to the default. Bytes beyond two
				// colours are ignored.
				int length = Mathf.Min (dyeing.Length / sizeof(int), dyeingColors.Length);
				accessoryPosition = new Vector3 (customPacket.Position.x, customPacket.Position.y, customPacket.Position.z);
				accessoryRotation = new Vector3 (customPacket.Rotation.x, customPacket.Rotation.y, customPacket.Rotation.z);
				accessoryScale = new Vector3 (customPacket.Scale.x, customPacket.Scale.y, customPacket.Scale.z);

				for (int i = 0; i < length; i++)
				{
					int arrayIndex = i * sizeof(int);
					dyeingColors [i] = new Color32 (
                        dyeing[0 + arrayIndex],
                        dyeing[1 + arrayIndex],
                        dyeing[2 + arrayIndex],
                        dyeing[3 + arrayIndex]);
				}

				for (int i = length; i < dyeingColors.Length; i++)
				{
					dyeingColors [i] = CharacterCustom.ColorsDefaultColor;
				}

				_customize = true;
			} else
			{
				accessoryPosition = Vector3.zero;
				accessoryRotation = Vector3.zero;
				accessoryScale = Vector3.one;
				for (int i = 0; i < dyeingColors.Length; i++)
				{
					dyeingColors [i] = CharacterCustom.ColorsDefaultColor;
				}
				_customize = false;
			}

			// A null Slot leaves itemSlotDatas null, which IsAttachEquipSlot treats as having no
			// attachment.
			if (packet.Slot != null)
			{
				itemSlotDatas = new ItemSlotData[packet.Slot.Length];
				for (int i = 0; i < itemSlotDatas.Length; i++)
				{
					var itemSlotData = new ItemSlotData ();
					itemSlotData.FromPacket (packet.Slot [i]);
					itemSlotDatas [i] = itemSlotData;
				}
			} else
			{
				itemSlotDatas = null;
			}

			locked = packet.Locked;
		}

		public ItemDataPacketParameter ToPacket ()
		{
			ItemDataPacketParameter packet = new ItemDataPacketParameter ();
			packet.itemUniqueId = uniqueId;
			packet.itemId = itemId;
			packet.itemStack = stack;
			packet.buildup = buildup;
			packet.obtainedTime = new DateTimePacket ();
			packet.usedTime = new DateTimePacket ();

			// Only items marked customised send a Custom entry. Otherwise an empty array goes out.
			if (_customize)
			{
				packet.Custom = new ItemCustomBase[] { ToCustomBasePacket () };
			} else
			{
				packet.Custom = new ItemCustomBase[0];
			}

			return packet;
		}

		/// <summary>
		/// Inverse of the unpacking in FromPacket: two colours become 8 bytes.
		/// </summary>
		public ItemCustomBase ToCustomBasePacket ()
		{
			byte[] dyeing = new byte[dyeingColors.Length * sizeof(int)];
			for (int i = 0; i < dyeingColors.Length; i++)
			{
				int arrayIndex = i * sizeof(int);
				Color32 col = dyeingColors [i];
				dyeing [0 + arrayIndex] = col.r;
				dyeing [1 + arrayIndex] = col.g;
				dyeing [2 + arrayIndex] = col.b;
				dyeing [3 + arrayIndex] = col.a;
			}
			return new ItemCustomBase (dyeing, accessoryPosition, accessoryRotation, accessoryScale, false);
		}

		/// <summary>
		/// True when any part of the transform differs from its default of zero position, zero
		/// rotation and unit scale.
		/// </summary>
		public bool IsAcceAdjusted ()
		{
			return accessoryPosition != Vector3.zero || accessoryRotation != Vector3.zero || accessoryScale != Vector3.one;
		}

		public void SetCustomize ()
		{
			_customize = true;
		}

		public bool IsCustomize ()
		{
			return _customize;
		}

		/// <summary>
		/// True when any slot holds a non-zero uniqueId.
		/// </summary>
		public bool IsAttachEquipSlot ()
		{
			if (itemSlotDatas != null)
			{
				for (int i = 0, max = itemSlotDatas.Length; i < max; i++)
				{
					var itemSlotData = itemSlotDatas [i];
					if (itemSlotData.uniqueId != 0)
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
