/*
 * Shows the room-blueprint menu and applies the chosen blueprint to the room. On entry it builds
 * two inputs for the menu. The first is a map from item master id to how many of that item the
 * player owns, counting both inventory stacks and placed blocks. The second is the list of
 * blueprint items in the bag that have data for the current room size. Update then polls the
 * menu's cancel and decide buttons. Decide hands the cached blueprint data for the chosen id to
 * the base ApplyRoomBlueprint and returns to Idle.
 */
using System.Collections.Generic;

namespace Briletro{
    public class StateBlueprintMenu : EditState {
        /// <summary>
        /// Last blueprint id applied by this object. It starts at 0 and lets a repeated decide on
        /// the same blueprint do nothing.
        /// </summary>
        private int _selectedId;
        
        public StateBlueprintMenu(HousingStateManager owner, HousingGeneralParameter param) : base(owner,param){}
        
        public override void InitializeState(){
            // Sums stacks per master id. Example: two inventory stacks of id 5 holding 3 and 2
            // give 5.
            Dictionary<int, int> dicItemNum = new Dictionary<int, int>();
            for (int i=0; i<_generalParameter.aHousingInventoryItem.Length; ++i){
                HousingBlockItemData invItem = _generalParameter.aHousingInventoryItem[i];
                if (!dicItemNum.ContainsKey(invItem.masterItemData.id)){
                    dicItemNum.Add(invItem.masterItemData.id, invItem.stack);
                }else{
                    dicItemNum[invItem.masterItemData.id] += invItem.stack;
                }
            }
            // Each placed block adds one to its item's count. With the stacks above plus four
            // placed id-5 blocks, the entry becomes 9.
            var dicItr = _generalParameter.dicBlockInstance.GetEnumerator();
            while (dicItr.MoveNext()){
                var block = dicItr.Current.Value;
                int itemMstId = block.masterData.itemMstId;
                if (!dicItemNum.ContainsKey(itemMstId)){
                    dicItemNum.Add(itemMstId, 1);
                }else{
                    dicItemNum[itemMstId] ++;
                }
            }
            
            _generalParameter.housingMenu.blueprintMenu.SetContext(dicItemNum, _generalParameter.housingData.roomSize,  _generalParameter.blueprintResource,  _generalParameter.masterDatas);
            
            // Keeps only bag items whose first effect is HousingRoomBlueprint. That effect's
            // value1 is the blueprint id.
            List<ItemData> itemList = new List<ItemData>();
            for (int i=0; i<_generalParameter.userData.inventory.bag.itemNum; ++i){
                UniqueItemData checkItem = _generalParameter.userData.inventory.bag.items[i];
                ItemData masterData = checkItem.GetItemData(_generalParameter.masterDatas);
                if (masterData.itemEffects[0].type != CommandEffectType.HousingRoomBlueprint){
                    continue;
                }
                int id = masterData.itemEffects[0].value1;
                // Blueprints with no entry for the current room size are left out, so the menu
                // lists only ones that can be applied here.
                HousingRoomBlueprintElem elem = _generalParameter.masterDatas.masterHousingRoomBlueprintData.GetByIdWithSizeFlag(id, _generalParameter.housingData.roomSize);
                if (elem == null){
                    continue;
                }
                itemList.Add(masterData);
            }
            _generalParameter.housingMenu.blueprintMenu.SetBlueprintItem(itemList);
            SetUiEnabled(false);
            _generalParameter.housingMenu.blueprintMenu.SetActive(true);
        }
        
        public override void FinishState(){
            _generalParameter.housingMenu.blueprintMenu.SetActive(false);
            SetUiEnabled(true);
        }
        
        public override void SelectGrid(HousingGridPosition input_pos){}
        
        /// <summary>
        /// Cancel returns to Idle straight away. Decide with nothing selected leaves the menu open.
        /// </summary>
        public override void Update(){
            if (_generalParameter.housingMenu.blueprintMenu.GetPushedCancel()){
                SoundManager.PlaySE(1001);
                _stateOwner.ChangeState(HousingStateManager.EditStateId.Idle);
                return;
            }
            if (_generalParameter.housingMenu.blueprintMenu.GetPushedDecide()){
                SoundManager.PlaySE(1004);
                var itemData = _generalParameter.housingMenu.blueprintMenu.currentSelectedItem;
                if (itemData == null){
                    return;
                }
                int id = itemData.itemEffects[0].value1;
                // A blueprint that differs from the last applied one is applied and closes the
                // menu. Choosing the same one again keeps the menu open and does nothing.
                if (id != _selectedId){
                    _selectedId = id;
                    ApplyRoomBlueprint();
                    _stateOwner.ChangeState(HousingStateManager.EditStateId.Idle);
                }
            }
        }
        
        /// <summary>
        /// Looks up the cached layout by id and current room size, then passes it to the base
        /// overload.
        /// </summary>
        private void ApplyRoomBlueprint(){
            var roomSize = _generalParameter.housingData.roomSize;
            var cacheData = _generalParameter.blueprintResource.GetCacheData(_selectedId, roomSize);
            ApplyRoomBlueprint(cacheData);
        }
    }
}
