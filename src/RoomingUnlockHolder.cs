/*
 * Tracks what can still be unlocked for room editing, built from the list of already unlocked ids
 * and the master data. Selection registers each selection-list choice as locked when it has an
 * unlock record with a nonzero cost that is not yet unlocked, keyed by its view item id. It
 * reports lock and unlock changes through optional callbacks. Expansion builds one setting per
 * master expansion record and derives the current expansion count from the unlocked room-expand
 * elements. OnLockItem must be set on Choices before Construct for locked items to be reported.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro {
    public class RoomingUnlockHolder {

        private struct configure {
            /// <summary>
            /// Both values are only initial capacities, for the choice dictionary and the expansion
            /// list.
            /// </summary>
            public const int UnlockODataNumLimit = 64;
            public const int ExpandeDataNumLimit = 16;
        }

        public readonly Selection Choices;
        public readonly Expansion RoomExpands;

        public RoomingUnlockHolder() {
            Choices = new Selection();
            RoomExpands = new Expansion();
        }

        public void Construct(List<int> unlockList, LegacyUIRoomingEditSelection uiSelection, MasterDatas masterDatas) {
            Choices.Construct(unlockList, uiSelection, masterDatas);
            RoomExpands.Construct(unlockList, masterDatas);
        }

        // ----------------------------------------------
        // クラス内Interface

        public interface IChoiceData {
            /// <summary>
            /// Implemented by Selection's records: itemId comes from the view item, unlockId and
            /// unlockCost from the unlock record, and name and description from the choice record.
            /// </summary>
            string itemName { get; }
            int itemId { get; }
            int unlockId { get; }
            string description { get; }
            int unlockCost { get; }
        }

        public interface IExpandSetting {
            /// <summary>
            /// Implemented by Expansion's records, where UnlockCost comes from the unlock record
            /// and every other value from the expansion record. RoomingRoomLayout reads RoomNum as
            /// columns and FloorNum as rows.
            /// </summary>
            int ExpandNo { get; }
            int FloorNum { get; }
            int RoomNum { get; }
            int RetainNum { get; }
            int UnlockId { get; }
            int UnlockCost { get; }
        }

        public delegate void LockItemClbk(LegacyUIRoomingViewItem item);

        // ----------------------------------------------

        public class Selection {

            // ----------------

            private class UnlockableItem : IChoiceData {
                public readonly HousingRoomUnlockData UnlockDatum;
                public readonly LegacyUIRoomingViewItem ViewItem;
                public readonly HousingNpcuiChoiceData NpcuiChoice;
                public bool IsLocked;
                public UnlockableItem(HousingRoomUnlockData unlockDatum, LegacyUIRoomingViewItem viewItem, HousingNpcuiChoiceData npcuiChoi) {
                    // Every registered item starts locked, and Selection.Unlock is the only place
                    // here that clears the flag.
                    IsLocked = true;
                    UnlockDatum = unlockDatum;
                    ViewItem = viewItem;
                    NpcuiChoice = npcuiChoi;
                }

                public string itemName { get { return NpcuiChoice.itemName; } }

                public int itemId { get { return ViewItem.itemId; } }

                public string description { get { return NpcuiChoice.description; } }

                public int unlockId { get { return UnlockDatum.id; } }

                public int unlockCost { get { return UnlockDatum.unlockCost; } }
            }

            // ----------------

            private Dictionary<int, UnlockableItem> _dict;

            private LockItemClbk _onLockItem;
            private LockItemClbk _onUnlockItem;
            
            // ----------------

            public Selection() {
                _dict = new Dictionary<int, UnlockableItem>(configure.UnlockODataNumLimit);
            }

            public LockItemClbk OnLockItem {
                set { _onLockItem = value; }
            }

            public LockItemClbk OnUnlockItem {
                set { _onUnlockItem = value; }
            }

            public void Construct(List<int> unlockList, LegacyUIRoomingEditSelection uiSelection, MasterDatas masterDatas) {
                // Rebuilds from scratch, so a repeated Construct keeps no stale entries. The lock
                // callback fires only if it was set before this call.
                _dict.Clear();

                HousingRoomUnlockData[] wk_roomUnlock = masterDatas.masterHousingRoomUnlockData.records;
                // Walks the selection lists from RoomGrade through RoomBgm inclusive, in enum
                // order.
                for (LegacyUIRoomingEditSelection.ListId lisId = LegacyUIRoomingEditSelection.ListId.RoomGrade; lisId <= LegacyUIRoomingEditSelection.ListId.RoomBgm; ++lisId) {
                    List<LegacyUIRoomingViewItem> items = uiSelection[lisId].GetItems();
                    HousingNpcuiChoiceData[] choiceTable = uiSelection.SelectionChoiceTable[(int)lisId];
                    for (int index = 0; index < items.Count; ++index) {
                        // So UI item 0 pairs with choice key 1, item 1 with key 2, and so on.
                        HousingNpcuiChoiceData choice = MasterHelper.BinarySearch(index + 1, choiceTable); // 先頭スキップ

                        // An item is registered only when its unlock record exists, has a nonzero
                        // cost and is not yet in unlockList. Anything skipped counts as unlocked,
                        // since IsLocked returns false for ids that are not registered.
                        HousingRoomUnlockData unlockDatum = MasterHelper.BinarySearch(choice.unlockId, wk_roomUnlock);
                        if (unlockDatum == null) {
                            continue;
                        }
                        if (unlockDatum.unlockCost == 0) { // 白もち。基本
                            continue;
                        }

                        if (unlockList.Contains(unlockDatum.id)) { // アンロック済み
                            continue;
                        }

                        LegacyUIRoomingViewItem item = items[index];
                        // Keyed by view item id; Dictionary.Add throws if two lists share an item
                        // id.
                        _dict.Add(item.itemId, new UnlockableItem(unlockDatum, item, choice));
                        if (_onLockItem != null) {
                            _onLockItem(item);
                        }
                    }
                }
            }

            private UnlockableItem find_record(int choiItemId) {
                UnlockableItem data = null;
                _dict.TryGetValue(choiItemId, out data);
                return data;
            }

            public bool IsLocked(int choiItemId) {
                UnlockableItem item = find_record(choiItemId);
                // Ids that were never registered, such as free or already unlocked choices, read
                // as unlocked.
                return item != null ? item.IsLocked : false;
            }

            public bool Unlock(int choiItemId) {
                UnlockableItem item = find_record(choiItemId);
                // Only a change from locked to unlocked returns true and fires the callback, which
                // runs before the flag is cleared. A repeat call returns false with no callback.
                if (item != null && item.IsLocked) {
                    if (_onUnlockItem != null) {
                        _onUnlockItem(item.ViewItem);
                    }
                    item.IsLocked = false;
                    return true;
                }
                return false;
            }

            public IChoiceData FindChoice(int choiItemId) {
                // Returns null for ids that were not registered.
                return find_record(choiItemId);
            }
        }

        // ----------------------------------------------

        public class Expansion {

            // ----------------

            private class UnlockableExpand : IExpandSetting {
                public readonly HousingNpcuiExpandData ExpandDatum;
                public readonly HousingRoomUnlockData UnlockDatum;
                public UnlockableExpand(HousingNpcuiExpandData expandDatum, HousingRoomUnlockData unlockDatum) {
                    ExpandDatum = expandDatum;
                    UnlockDatum = unlockDatum;
                }

                public int ExpandNo {
                    get { return ExpandDatum.id; }
                }

                public int FloorNum {
                    get { return ExpandDatum.floorNum; }
                }

                public int RoomNum {
                    get { return ExpandDatum.roomNum; }
                }

                public int RetainNum {
                    get { return ExpandDatum.retainNum; }
                }

                public int UnlockId {
                    get { return ExpandDatum.unlockId; }
                }

                public int UnlockCost {
                    get { return UnlockDatum.unlockCost; }
                }
            }

            // ----------------

            private UnlockableExpand[] _table;
            private int _expandCount;

            // ----------------

            public Expansion() {
                _expandCount = 0;
            }

            public IExpandSetting[] Table {
                get { return _table; }
            }

            public int ExpandCount {
                get { return _expandCount; }
            }

            public void Construct(List<int> unlockList, MasterDatas masterDatas) {
                List<UnlockableExpand> list = new List<UnlockableExpand>(configure.ExpandeDataNumLimit);

                HousingRoomUnlockData[] wk_roomUnlock = masterDatas.masterHousingRoomUnlockData.records;

                foreach (HousingNpcuiExpandData expandDatum in masterDatas.masterHousingNpcuiExpandData.records) {
                    // One setting per expansion record, in master order, paired with the unlock
                    // record found by binary search on the expansion's unlockId.
                    HousingRoomUnlockData unlockDatum = MasterHelper.BinarySearch(expandDatum.unlockId, wk_roomUnlock);
                    list.Add(new UnlockableExpand(expandDatum, unlockDatum));
                }

                // 拡張レベルを調べる

                _expandCount = 0;
                // The count is the largest RoomExpand unlockDataValue minus one among unlocked
                // records. Unlocked elements with values 2 and 4 give 3; with none, the count
                // stays 0 because the maximum starts there.
                for (int unlockIndex=0; unlockIndex<wk_roomUnlock.Length; ++unlockIndex) {
                    HousingRoomUnlockData unlock = wk_roomUnlock[unlockIndex];

                    if (!unlockList.Contains(unlock.id)) {
                        continue; // 未アンロック
                    }
                    for (int elemIndex=0; elemIndex<unlock.unlockElems.Length; ++elemIndex) {
                        HousingRoomUnlockElem element = unlock.unlockElems[elemIndex];
                        if (element.category != HousingUnlockCategory.RoomExpand) {
                            continue; // 拡張アイテム以外
                        }

                        _expandCount = Mathf.Max(_expandCount, element.unlockDataValue - 1); 
                    }
                }

                // Table exposes this array directly and is null until Construct runs.
                _table = list.ToArray();
            }

            public void Unlock(int expandNo, int unlockId) {
                // Sets the count straight to expandNo, so it can also go down.
                _expandCount = expandNo;
            }
        }
    }
}
