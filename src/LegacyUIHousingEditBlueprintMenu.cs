/*
 * Runs the blueprint screen: a selector on the left and the material panel on the right, driven
 * frame by frame through a small state machine in Update. In Active both children update, and when
 * the selection changes to a blueprint item its data load starts and the state moves to LoadWait
 * with input disabled. LoadWait waits for the loader, counts the blueprint's objects, compares
 * them with the usable counts from SetContext, fills the panel sorted by item id, and enables the
 * decide button only when every material is sufficient. SetActive(false) starts both close
 * animations, and CloseWait hides the menu once both have finished. SetContext must be called
 * before a blueprint is selected, because loading reads the loader and master data it stores.
 */
using System.Collections.Generic;
using UnityEngine;
using Briletro;

namespace Briletro
{
	/// <summary> 図面データ </summary>
	public class LegacyUIHousingEditBlueprintMenu : LegacyUIObjectBase
	{
		/// <summary>
		/// None means idle; SetActive(true) enters Active, StartLoadBlueprintData enters LoadWait,
		/// and SetActive(false) enters CloseWait.
		/// </summary>
		private enum State
		{
			None = 0,
			Active,
			LoadWait,
			CloseWait,
		}
		private State _currentState = State.None;

		public ItemData currentSelectedItem;
		private UICanvas _uiCanvas;
		private LegacyUIHousingEditBlueprintSelect _blueprintSelecter;
		private LegacyUIHousingEditBlueprintInfo _info;

		/// <summary>
		/// Kept so UpdateLoadWait can fetch the loaded data and reissue the same load if none is
		/// cached.
		/// </summary>
		private int _loadingBlueprintId;
		private HousingRoomBlueprintResources _resourceManager;
		private HousingRoomSizeFlag _currentRoomSize;
		private MasterDatas _masterDataHolder;
		/// <summary>
		/// Maps an item master id to the number of that item available; SetContext replaces the
		/// whole dictionary.
		/// </summary>
		private Dictionary<int, int> _dicUsableBlockCounter = new Dictionary<int, int>();

		public LegacyUIHousingEditBlueprintMenu(UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator)
			: base(uiCanvas.canvasTransform, "BlueprintMenu")
		{
			_uiCanvas = uiCanvas;
			_blueprintSelecter = new LegacyUIHousingEditBlueprintSelect(_rectTransform, message, uiCreator);
			_info = new LegacyUIHousingEditBlueprintInfo(_rectTransform, message, uiCreator);
			Locate();
		}
		public void Locate()
		{
			float uiW = _uiCanvas.getCoords().getWidth();
			float uiH = _uiCanvas.getCoords().getHeight();
			SetSize(uiW, uiH);

			float uiL =  _uiCanvas.getCoords().getLeftX();
			float uiR = -_uiCanvas.getCoords().getRightX();
			float uiT = -_uiCanvas.getCoords().getTopY();
			float uiB =  _uiCanvas.getCoords().getBottomY();

			// The selector's y is 360 above the bottom edge and the panel's y is 360 below the top
			// edge; each x is inset 70 plus half the panel width from its side.
			_blueprintSelecter.SetPosition(uiL + _info.GetSize().x * 0.5f + 70, uiB + 360);
			_info.SetPosition(uiR - _info.GetSize().x * 0.5f - 70, uiT - 360);
		}

		public void Update()
		{
			switch (_currentState)
			{
				case State.None:
					break;
				case State.Active:
					UpdateActive();
					break;
				case State.LoadWait: 
					UpdateLoadWait();
					break;
				case State.CloseWait: 
					UpdateCloseWait();
					break;
			}
		}
		private void UpdateActive()
		{
			_blueprintSelecter.Update();
			_info.Update();

			// Compares references, so a load starts only when the selector reports a different
			// item.
			if (currentSelectedItem != _blueprintSelecter.selectedItemData)
			{
				currentSelectedItem = _blueprintSelecter.selectedItemData;
				// Only the first effect is checked; a non-blueprint item stays selected but leaves
				// the panel unchanged.
				if (currentSelectedItem.itemEffects[0].type != CommandEffectType.HousingRoomBlueprint)
				{
					return;
				}
				var blueprintId = currentSelectedItem.itemEffects[0].value1;
				StartLoadBlueprintData(blueprintId);
			}
		}
		private void UpdateLoadWait()
		{
			if (_resourceManager.isLoading())
			{
				return;
			}
			// Re-enabled before the data check; if the cache misses, StartLoadBlueprintData
			// disables input again.
			SetEnableControl(true);
			HousingRoomBlueprintCacheData data = _resourceManager.GetCacheData(_loadingBlueprintId, _currentRoomSize);
			if (data == null)
			{
				// Reissues the same load and stays in LoadWait, repeating each frame until the
				// cache has data.
				StartLoadBlueprintData(_loadingBlueprintId);
				return;
			}
			var counter = new Dictionary<int, int>();
			//オブジェクトをカウント
			for (int i = 0; i < data.objectDatas.Length; ++i)
			{
				HousingEditObjectData d = data.objectDatas[i];
				// Warp point objects are left out, so they never appear as required materials.
				if (HousingUtility.IsWarpPointObject(d.objId))
				{
					continue;
				}
				// Tallies placements per object id, e.g. ids [5, 5, 9] give {5: 2, 9: 1}.
				if (counter.ContainsKey(d.objId))
				{
					counter[d.objId]++;
				}
				else
				{
					counter.Add(d.objId, 1);
				}
			}

			bool isCanCreate = true;
			var index = 0;
			UIRoomBlueprintMaterialData[] materialDatas = new UIRoomBlueprintMaterialData[counter.Count];
			//カウントから表示データを作成
			foreach (var pair in counter)
			{
				var housingObjId = pair.Key;
				var requiredNum = pair.Value;
				HousingObjectData housingObjData = _masterDataHolder.masterHousingObjectData.GetById(housingObjId);
				var itemId = housingObjData.itemMstId;
				ItemData itemData = _masterDataHolder.masterItemData.GetById(itemId);
				
				int usable = 0;
				// An item missing from the dictionary leaves usable at 0, so it counts as
				// unavailable.
				_dicUsableBlockCounter.TryGetValue(itemId, out usable);
				
				UIRoomBlueprintMaterialData materialData = new UIRoomBlueprintMaterialData(itemData, requiredNum, usable);
				materialData.itemIconType = LegacyUIUtil.GetItemIcon(itemData, _masterDataHolder);
				materialDatas[index++] = materialData;
				// Once any material falls short (e.g. required 3, usable 2) the flag stays false
				// for the rest of the loop.
				isCanCreate = isCanCreate && !(usable < requiredNum);
			}
			
			//表示される順番が変わったことへの対策
			//menuに表示される順も、itemIdの数が小さい順に表示したい ので sort
			SortHelper.Sort(materialDatas, 0, materialDatas.Length, CompareId);
			
			// Sorting first makes the panel list materials in ascending item id whatever order the
			// dictionary enumerates in.
			_info.SetScrollData(materialDatas);

			// Restarts the panel's open animation so the new list slides in.
			_info.StartOpenAnimation();
			_blueprintSelecter.SetEnableDecideButtton(isCanCreate);
			_currentState = State.Active;
		}

		/// <summary>
		/// Orders by ascending item id: a negative result puts a first, zero means equal ids.
		/// </summary>
		static int CompareId(UIRoomBlueprintMaterialData a, UIRoomBlueprintMaterialData b) { return a.itemData.id - b.itemData.id; }

		private void UpdateCloseWait()
		{
			if (_blueprintSelecter.IsAnimation() || _info.IsAnimation())
			{
				return;
			}
			// Calls the base directly, because the override would start the close animations again
			// and re-enter CloseWait.
			base.SetActive(false);
			_currentState = State.None;
		}
		/// <summary>
		/// Reads _currentRoomSize, _masterDataHolder and _resourceManager, so SetContext must have
		/// run; the blueprint file is chosen by both id and room size.
		/// </summary>
		private void StartLoadBlueprintData(int blueprint_id)
		{
			_loadingBlueprintId = blueprint_id;
			HousingRoomBlueprintElem dataElem = _masterDataHolder.masterHousingRoomBlueprintData.GetByIdWithSizeFlag(_loadingBlueprintId, _currentRoomSize);
			_resourceManager.Load(_loadingBlueprintId, _currentRoomSize, dataElem.filename);
			SetEnableControl(false);
			_currentState = State.LoadWait;
		}

		public override void Destroy()
		{
			if (_info != null)
			{
				_info.Destroy();
				_info = null;
			}
			if (_blueprintSelecter != null)
			{
				_blueprintSelecter.Destroy();
				_blueprintSelecter = null;
			}
			base.Destroy();
		}

		/// <summary>
		/// Forwards the flag to both child panels before applying it to this object.
		/// </summary>
		public override void SetEnableControl(bool b)
		{
			_blueprintSelecter.SetEnableControl(b);
			_info.SetEnableControl(b);
			base.SetEnableControl(b);
		}
		/// <summary> 建材データを設定 </summary>
		public void SetContext(Dictionary<int, int> dic_usable_block_counter, HousingRoomSizeFlag room_size, HousingRoomBlueprintResources resource, MasterDatas master)
		{
			// The dictionary is stored as passed, not copied, so later changes by the caller show
			// up in the next count.
			_dicUsableBlockCounter = dic_usable_block_counter;
			_currentRoomSize = room_size;
			_resourceManager = resource;
			_masterDataHolder = master;
		}
		/// <summary> リストデータを設定 </summary>
		public void SetBlueprintItem(List<ItemData> a_item)
		{
			// Each entry keeps its list index together with the item.
			UIRoomBlueprintItemData[] dataA = new UIRoomBlueprintItemData[a_item.Count];
			for (int i = 0; i < dataA.Length; ++i)
			{
				dataA[i] = new UIRoomBlueprintItemData(i, a_item[i]);
			}
			_blueprintSelecter.SetItemData(dataA);
		}
		public override void SetActive(bool b)
		{
			// Opening clears the selection so the next pick counts as a change and triggers a
			// load; the panel is emptied and decide stays off until a blueprint with enough
			// materials has loaded.
			if (b)
			{
				base.SetActive(b);
				currentSelectedItem = null;
				_blueprintSelecter.InitSelectedFrame();
				_info.SetScrollData(null);
				_blueprintSelecter.SetEnableDecideButtton(false);
				_blueprintSelecter.StartOpenAnimation();
				_info.StartOpenAnimation();
				_currentState = State.Active;
			}
			else
			{
				_blueprintSelecter.StartCloseAnimation();
				_info.StartCloseAnimation();
				// The menu stays visible until UpdateCloseWait sees both animations finish.
				_currentState = State.CloseWait;
			}
		}
		public bool GetPushedCancel()
		{
			return _blueprintSelecter.GetPushedCancel();
		}
		public bool GetPushedDecide()
		{
			return _blueprintSelecter.GetPushedDecide();
		}
	}
}
