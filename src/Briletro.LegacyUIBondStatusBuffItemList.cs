/*
 * Shows the buffs granted at the current bond level as a vertical scrolling list, with each buff
 * marked reached or not yet reached. The constructor creates a RectTransform under the given
 * parent, builds the scroll area with this object as its listener, registers UpdateItem as the row
 * callback and creates twelve row views. UpdateItemList clears and refills the scroll area's data
 * from the master tables, then calls InitList. The scroll area then calls UpdateItem to bind a
 * data row to a view. Destroy releases the scroll area before the game object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
	public class LegacyUIBondStatusBuffItemList : IUIAnimationLoop, LegacyUITableViewListener
	{
		private const int ScrollAreaWidth = 490;
		private const int ScrollAreaHeight = 470;
		/// <summary>
		/// SetSize takes the same 5 off the top and 75 off the bottom of the given height before
		/// sizing the scroll area.
		/// </summary>
		private const float HeaderSize = 5f;
		private const float FooterSize = 75f;
		private FieldMessageResource _message;
		private GameObject _gameObject;
		private RectTransform _rectTransform;
		private LegacyUIListBase<UIBondStatusBuffItemData, LegacyUIBondStatusBuffItem> _scrollArea;
		/// <summary>
		/// Holds the last value passed to SetEnableControl, so TotalizedEnableStatedChanged can
		/// restore it when control is turned back on.
		/// </summary>
		private bool _enableControl = true;

		public LegacyUIBondStatusBuffItemList(RectTransform parent, FieldMessageResource message, LegacyUICreator uiCreator)
		{
			this._message = message;
			this._gameObject = new GameObject("");
			this._rectTransform = this._gameObject.AddComponent<RectTransform>();
			this._rectTransform.SetParent(parent, false);
			this._rectTransform.SetAnchor(RectTransformAnchor.Top);
			this._scrollArea = new LegacyUIListBase<UIBondStatusBuffItemData, LegacyUIBondStatusBuffItem>(this._rectTransform, "");
			// The 512 by 52 match LegacyUIBondStatusBuffItem's Width and Height, and 490 by 470
			// match ScrollAreaWidth and ScrollAreaHeight.
			this._scrollArea.CreateScrollAreaObject(LegacyUIScrollbar.ScrollDirection.Vertical, 512, 52, 490, 470, this, uiCreator);
			this._scrollArea.updateItemCallBack = new LegacyUIListBase<UIBondStatusBuffItemData, LegacyUIBondStatusBuffItem>.UpdateItemCallback(this.UpdateItem);
			this._scrollArea.SetReuse(true);
			// Runs last because it needs the content transform of the scroll area created above.
			this.CreateMenuItems(12, uiCreator);
		}

		public void Destroy()
		{
			// Each field is nulled after release, so a second Destroy call does nothing.
			if (this._scrollArea != null)
			{
				this._scrollArea.Destroy();
				this._scrollArea = null;
			}
			if (this._gameObject != null)
			{
				UnityEngine.Object.DestroyImmediate(this._gameObject);
				this._gameObject = null;
			}
		}

		public void Update()
		{
			// Must not be called after Destroy, which nulls _scrollArea.
			this._scrollArea.Update();
		}

		public void UpdateItemList(BondData bondData, MasterDatas masterDatas)
		{
			this._scrollArea.ClearData();
			// Running bond point total: the threshold of each record is the sum of needPoint over
			// it and every record before it. Example: needPoint 100, 200, 300 gives thresholds
			// 100, 300, 600.
			int num = 0;
			for (int i = 0; i < masterDatas.masterBondPointData.records.Length; i++)
			{
				BondPointData bondPointData = masterDatas.masterBondPointData.records[i];
				// Added before the buff lookup, so a record with no buff entry still raises the
				// threshold of later records.
				num += bondPointData.needPoint;
				BondPointBuffData byId = masterDatas.masterBondPointBuffData.GetById(bondPointData.id);
				if (byId != null)
				{
					for (int j = 0; j < byId.levels.Length; j++)
					{
						BondPointBuffLevelData bondPointBuffLevelData = byId.levels[j];
						// Only a level equal to the current bondLevel adds rows; a record whose
						// buff has no such level adds none.
						if (bondPointBuffLevelData.bondLevel == bondData.bondLevel)
						{
							List<AbilityEffectData> byId2 = masterDatas.masterAbilityEffectData.GetById(bondPointBuffLevelData.passiveBuffId);
							if (byId2 != null)
							{
								for (int k = 0; k < byId2.Count; k++)
								{
									AbilityEffectData abilityEffectData = byId2[k];
									FieldBuffIconType type = LegacyUIFieldBuff.GetIconType(abilityEffectData.targetParam);
									string buffName = LegacyUIFieldBuff.GetBuffName(type, abilityEffectData.mul1, abilityEffectData.add2, this._message);
									UIBondStatusBuffItemData uIBondStatusBuffItemData = new UIBondStatusBuffItemData();
									// The row's position in the data, read back by the row view to
									// choose its background shade.
									uIBondStatusBuffItemData.allIndex = this._scrollArea.GetDataCount();
									uIBondStatusBuffItemData.name = buffName;
									uIBondStatusBuffItemData.bondPoint = num;
									// Example: with totalPoint 350 and thresholds 100, 300, 600,
									// rows from the first two records are valid and rows from the
									// third are greyed out.
									uIBondStatusBuffItemData.valid = (bondData.totalPoint >= num);
									this._scrollArea.AddData(uIBondStatusBuffItemData);
								}
							}
							// Stops at the first matching level, so a later level with the same
							// bondLevel in the same buff is ignored.
							break;
						}
					}
				}
			}
			this.CreateList();
		}

		public void SetPrevScrollPosition()
		{
			this._scrollArea.SetPrevScrollPosition();
		}

		public void SetActive(bool b)
		{
			this._gameObject.SetActive(b);
		}

		public void SetSize(float width, float height)
		{
			this._rectTransform.sizeDelta = new Vector2(width, height);
			// Example: height 600 gives a scroll area 520 high.
			this._scrollArea.SetScrollAreaAndScrollbarSize(490f, height - 5f - 75f);
			// With a 520 high area this gives y = -5 - 260 = -265.
			this._scrollArea.SetPosition(0f, -5f - this._scrollArea.GetScrollAreaSize().y * 0.5f);
		}

		public void SetEnableControl(bool b)
		{
			this._enableControl = b;
			this._scrollArea.SetEnableControl(b);
		}

		/// <summary>
		/// A false value always disables the scroll area. A true value only re-enables it if this
		/// list's own SetEnableControl setting also allows it.
		/// </summary>
		public void TotalizedEnableStatedChanged(bool enable)
		{
			if (enable)
			{
				enable = this._enableControl;
			}
			this._scrollArea.SetEnableControl(enable);
		}

		public void UpdateLoopAnimation(float t)
		{
			this._scrollArea.UpdateLoopAnimation(t);
		}

		/// <summary>
		/// startIndex selects the reused view and allIndex selects the data row, so one view shows
		/// different rows as the list scrolls.
		/// </summary>
		public void UpdateItem(int startIndex, int allIndex)
		{
			LegacyUIBondStatusBuffItem item = this._scrollArea.GetItem(startIndex);
			UIBondStatusBuffItemData data = this._scrollArea.GetData(allIndex);
			item.SetData(data, this._message);
		}

		public void OnPointerDown(PointerEventData e, int viewIndex)
		{
		}

		public void OnPointerUp(PointerEventData e, int viewIndex)
		{
		}

		/// <summary>
		/// Only the first view is built from scratch; each later one clones its GameObject and
		/// rebinds the child references with Duplicate. The first view must be added to the scroll
		/// area before the loop reaches i = 1, because the clone reads GetItem(0).
		/// </summary>
		private void CreateMenuItems(int num, LegacyUICreator uiCreator)
		{
			this._scrollArea.CreateMenuItems(num);
			RectTransform contentRectTransform = this._scrollArea.GetContentRectTransform();
			for (int i = 0; i < num; i++)
			{
				LegacyUIBondStatusBuffItem legacyUIBondStatusBuffItem;
				if (i < 1)
				{
					legacyUIBondStatusBuffItem = new LegacyUIBondStatusBuffItem(contentRectTransform);
					legacyUIBondStatusBuffItem.CreateObjects(uiCreator);
				}
				else
				{
					GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this._scrollArea.GetItem(0).gameObject);
					legacyUIBondStatusBuffItem = new LegacyUIBondStatusBuffItem();
					legacyUIBondStatusBuffItem.Duplicate(contentRectTransform, gameObject);
				}
				this._scrollArea.AddScrollItem(legacyUIBondStatusBuffItem);
			}
		}

		private void CreateList()
		{
			this._scrollArea.InitList();
		}
	}
}
