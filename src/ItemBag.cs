
/*
 * Holds a player's items in an array whose first itemNum entries are live, and answers lookups,
 * counts and capacity questions over them. FromPacket rebuilds the whole bag from server data, and
 * AddItem, ChangeItem, RemoveItem and RemoveItemWithStack then edit it. Every successful edit
 * raises _updateSlotFlag. GetSlotConsumption, which IsFull and GetBlankSlotNum share, rebuilds the
 * cached slot total only while that flag is set. Capacity is counted two ways:
 * AddItem(UniqueItemData) limits the entry count to maxNum, while IsFull and GetBlankSlotNum
 * compare summed bagSlotConsumption against maxNum.
 */
namespace Briletro
{
    public class ItemBag
    {

        /// <summary>
        /// Returns how much one matching item adds to the total built by CheckExistCountByMstId.
        /// </summary>
        public delegate int CheckExistCountCallback(UniqueItemData item);
        /// <summary>
        /// Same as above, with a caller value passed by reference so the callback can read and
        /// update it across all matching items.
        /// </summary>
        public delegate int CheckExistCountCallback<T>(UniqueItemData item, ref T args);

        /// <summary>
        /// Only indices below itemNum are live, and the methods here leave entries at or past
        /// itemNum null. Writing here or to itemNum directly does not raise _updateSlotFlag, so the
        /// cached slot total stays as it was until the next edit method runs.
        /// </summary>
        public UniqueItemData[] items;
        /// <summary>
        /// Counts entries, not slots; an item whose master data uses several bag slots still counts
        /// once here.
        /// </summary>
        public int itemNum;
        /// <summary>
        /// Taken from the packet's bagMax; AddItem(UniqueItemData) compares it with itemNum, while
        /// IsFull and GetBlankSlotNum compare it with summed slot consumption.
        /// </summary>
        public int maxNum;
        /// <summary>
        /// Sum of bagSlotConsumption over live items, valid only while _updateSlotFlag is false.
        /// </summary>
        int _slotTotal;
        /// <summary>
        /// Set by every successful edit so the next GetSlotConsumption call rebuilds _slotTotal.
        /// </summary>
        bool _updateSlotFlag;


        //*********************************************
        // 取得
        //*********************************************
        public UniqueItemData GetItemDataByIndex(int index)
        {
            // The index is not checked against itemNum, so an index at or past itemNum returns a
            // null entry, and one past the array length throws.
            return items[index];
        }

        public UniqueItemData GetItemData(long uniqueId)
        {
            // Linear scan in array order; returns the first entry with this uniqueId, or null when
            // none matches.
            for (int i = 0; i < itemNum; ++i)
            {
                UniqueItemData item = items[i];
                if (item.uniqueId == uniqueId)
                {
                    return item;
                }
            }
            return null;
        }

        public UniqueItemData GetItemDataByMstId(int mstId)
        {
            // Scans from the end, so when several entries share a master id the highest index
            // wins; with matches at indices 1 and 4, index 4 is returned.
            for (int i = itemNum - 1; i >= 0; --i)
            {
                UniqueItemData item = items[i];
                if (item.itemId == mstId)
                {
                    return item;
                }
            }
            return null;
        }

        public UniqueItemData GetItemDataByItemEffect(CommandEffectType effectType, MasterDatas masterDatas)
        {
            for (int i = 0; i < itemNum; ++i)
            {
                UniqueItemData item = items[i];
                ItemData data = item.GetItemData(masterDatas);
                // Only the first effect of each item's master data is compared; the first item in
                // array order whose first effect matches is returned.
                if (data.itemEffects[0].type == effectType)
                {
                    return item;
                }
            }
            return null;
        }

        public bool IsAttachEquipSlot(long uniqueId)
        {
            // True as soon as any slot of any live item carries this uniqueId; items whose
            // itemSlotDatas is null are skipped.
            for (int i = 0; i < itemNum; ++i)
            {
                UniqueItemData item = items[i];
                ItemSlotData[] itemSlots = item.itemSlotDatas;

                if (itemSlots != null)
                {
                    for (int s = 0; s < itemSlots.Length; ++s)
                    {
                        ItemSlotData itemSlotData = itemSlots[s];

                        if (itemSlotData.uniqueId == uniqueId)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public int GetAttachEquipSlotCount(long uniqueId)
        {
            int num = 0;
            // Counts every matching slot across all items, so the result can exceed one; two items
            // each holding the id in one slot give 2.
            for (int i = 0; i < itemNum; ++i)
            {
                UniqueItemData item = items[i];
                ItemSlotData[] itemSlots = item.itemSlotDatas;

                if (itemSlots != null)
                {
                    for (int s = 0; s < itemSlots.Length; ++s)
                    {
                        ItemSlotData itemSlotData = itemSlots[s];

                        if (itemSlotData.uniqueId == uniqueId)
                            ++num;
                    }
                }
            }
            return num;
        }

        //*********************************************
        // 増加
        //*********************************************
        public bool AddItem(UniqueItemData item)
        {
            // Refuses once itemNum reaches maxNum and never grows the array, so it relies on items
            // being at least maxNum long, which FromPacket ensures.
            if (maxNum <= itemNum)
            {
                return false;
            }
            items[itemNum++] = item;
            _updateSlotFlag = true;
            return true;
        }

        public bool AddItem(ItemDataPacketParameter packet)
        {
            // Ignores maxNum and grows by doubling instead, so this overload returns true on every
            // path; an empty array becomes length 1, and a full array of 4 becomes 8.
            if (itemNum >= items.Length)
            {
                Resize(UnityEngine.Mathf.Max(itemNum * 2, 1));
            }
            UniqueItemData item = new UniqueItemData();
            item.FromPacket(packet);
            items[itemNum++] = item;
            _updateSlotFlag = true;
            return true;
        }


        //*********************************************
        // 変更
        //*********************************************
        public bool ChangeItem(ItemDataPacketParameter packet)
        {
            // Keeps the existing object in its position and updates it through FromPacket; an
            // unknown uniqueId returns false and leaves the flag unchanged.
            UniqueItemData item = GetItemData(packet.itemUniqueId);
            if (item == null)
            {
                return false;
            }
            item.FromPacket(packet);
            _updateSlotFlag = true;
            return true;
        }


        //*********************************************
        // 削除
        //*********************************************
        public bool RemoveItem(long uniqueId)
        {
            int removeIndex = -1;
            for (int i = 0; i < itemNum; ++i)
            {
                if (items[i].uniqueId == uniqueId)
                {
                    removeIndex = i;
                    break;
                }
            }
            if (removeIndex == -1)
            {
                return false;
            }

            // Shifts later entries left to keep array order; removing B from [A, B, C] gives [A,
            // C, null] with itemNum 2.
            for (int i = removeIndex; i < itemNum - 1; ++i)
            {
                items[i] = items[i + 1];
            }
            // Clears the vacated last slot so entries past itemNum stay null and the removed
            // object is no longer held by the array.
            items[itemNum - 1] = null;
            itemNum--;

            _updateSlotFlag = true;

            return true;
        }

        public bool RemoveItemWithStack(long uniqueId, int stack)
        {
            UniqueItemData item = GetItemData(uniqueId);
            if (item == null)
            {
                return false;
            }
            // Only a strictly smaller count decrements in place; with stack 5, removing 2 leaves
            // 3, while removing 5 or 7 drops the entry outright.
            if (stack < item.stack)
            {
                item.stack -= stack;
                _updateSlotFlag = true;
                return true;
            }
            return RemoveItem(uniqueId);
        }


        //*********************************************
        //   数量
        //*********************************************
        public int CheckExistCountByMstId(int itemId, CheckExistCountCallback func)
        {
            int count = 0;
            for (int i = 0; i < itemNum; ++i)
            {
                UniqueItemData item = items[i];
                if (item.itemId == itemId)
                {
                    // The callback decides each matching item's contribution; items with other
                    // master ids are never passed to it.
                    count += func(item);
                }
            }
            return count;
        }

        /// <summary>
        ///  引数付きデリゲート、ItemBagは参照渡しされないので、引数で渡すために追加。
        ///  本当は引数もジェネリックにしたいが、デリゲートは引数の数まで委譲できないため片方に固定とした
        /// </summary>
        public int CheckExistCountByMstId<T>(int itemId, ref T args, CheckExistCountCallback<T> func)
        {
            int count = 0;
            for (int i = 0; i < itemNum; ++i)
            {
                UniqueItemData item = items[i];
                if (item.itemId == itemId)
                {
                    // The same args reference goes to every call, so whatever the callback writes
                    // is seen by the next call and by the caller afterwards.
                    count += func(item, ref args);
                }
            }
            return count;
        }

        public int CheckExistCountByMstId(int itemId)
        {
            int count = 0;
            for (int i = 0; i < itemNum; ++i)
            {
                if (items[i].itemId == itemId)
                {
                    // Entries with stacks 3 and 4 give 7, and no match gives 0.
                    count += items[i].stack;
                }
            }
            return count;
        }

        public int CheckOverLimitCountByMstId(int itemId)
        {
            int count = 0;
            for (int i = 0; i < itemNum; ++i)
            {
                if (items[i].itemId == itemId)
                {
                    // Keeps the largest overLimit among matches rather than a sum; values 1 and 3
                    // give 3, and no match gives 0.
                    if (count < items[i].overLimit)
                    {
                        count = items[i].overLimit;
                    }
                }
            }
            return count;
        }


        //*********************************************
        //   容量
        //*********************************************
        public bool IsEmpty()
        {
            // Counts entries, so items whose master data uses zero slots still make the bag
            // non-empty.
            return itemNum < 1;
        }

        public bool IsFull(MasterDatas masterDatas)
        {
            // Three items using 2 slots each fill a bag whose maxNum is 6, even though itemNum is
            // 3.
            return GetSlotConsumption(masterDatas) >= maxNum;
        }

        public int GetBlankSlotNum(MasterDatas masterDatas)
        {
            // Goes negative when consumption exceeds maxNum, which
            // AddItem(ItemDataPacketParameter) allows.
            int blank = maxNum - GetSlotConsumption(masterDatas);
            return blank;
        }

        int GetSlotConsumption(MasterDatas masterDatas)
        {
            // Clearing the flag first lets repeated IsFull or GetBlankSlotNum calls reuse
            // _slotTotal; items using 1, 1 and 3 slots give 5.
            if (_updateSlotFlag)
            {
                _updateSlotFlag = false;
                _slotTotal = 0;
                for (int i = 0; i < itemNum; i++)
                {
                    ItemData data = items[i].GetItemData(masterDatas);
                    _slotTotal += data.bagSlotConsumption;
                }
            }
            return _slotTotal;
        }


        //*********************************************
        //   サーバー
        //*********************************************
        public void FromPacket(ItemBagPacketParameter itemBagPacket)
        {
            ItemDataPacketParameter[] itemDatas = itemBagPacket.itemDatas;
            maxNum = itemBagPacket.bagMax;
            itemNum = itemDatas.Length;
            // Sized to at least maxNum so AddItem(UniqueItemData) can fill to capacity without
            // resizing; 3 items with bagMax 50 give length 50, and 60 items with bagMax 50 give
            // 60.
            items = new UniqueItemData[UnityEngine.Mathf.Max(itemNum, maxNum)];
            for (int i = 0; i < itemNum; ++i)
            {
                UniqueItemData item = new UniqueItemData();
                item.FromPacket(itemDatas[i]);
                items[i] = item;
            }
            // The previous array is dropped, and the flag forces a fresh slot total for the new
            // contents.
            _updateSlotFlag = true;
        }

        /// <summary>
        /// Uncached and filtered, unlike GetSlotConsumption: entries without master data or not
        /// shown in the bag are skipped, so the result can be lower.
        /// </summary>
        public int GetUIItemNum(MasterDatas masterDatas)
        {
            int num = 0;
            for (int i = 0; i < itemNum; ++i)
            {
                ItemData data = items[i].GetItemData(masterDatas);
                if (data == null || data.IsShownInItemBag() == false)
                {
                    continue;
                }
                num += data.bagSlotConsumption;
            }
            return num;
        }







        /// <summary>
        /// Copies every old element, so size must be at least items.Length; the caller passes
        /// double the count when the array is full.
        /// </summary>
        void Resize(int size)
        {
            UniqueItemData[] newItems = new UniqueItemData[size];
            for (int i = 0; i < items.Length; ++i)
            {
                newItems[i] = items[i];
            }
            items = newItems;
        }
    }


}
