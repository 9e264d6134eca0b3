/*
 * Shows a scrollable, animated window of raid rewards still to be received, with a close button
 * and a receive button. UpdateItemList flattens the reward parameters into header rows plus one
 * row per gem, kari-gold, gold and item reward. It then rebuilds the list and enables the receive
 * button only when at least one reward row exists. Update polls the receive button each frame and
 * fires pointerUpReceiveCallBack, and callers poll GetPushedFlagCloseButton to close. Row views
 * are recycled, with UpdateItem binding a view to an entry.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
public class LegacyUIRaidRewardItemList : LegacyUIListBase<UIRaidRewardItemData, LegacyUIRaidRewardItem>, LegacyUITableViewListener
{
				/// <summary>
				/// Fired from Update on any frame where the receive button reports pushed.
				/// </summary>
				public delegate void OnPointerUpReceiveCallBack ();
				private const int Width = 552;
				private const int Height = 636;
				private const int ScrollAreaWidth = 512;
				private const int ScrollAreaHeight = 448;
				private const int ButtonIndexClose = 0;
				private const int ButtonIndexReceive = 1;
				private const int ButtonIndexMax = 2;
				public LegacyUIRaidRewardItemList.OnPointerUpReceiveCallBack pointerUpReceiveCallBack;
				private UICanvas _canvas;
				private FieldMessageResource _message;
				private LegacyUICreator _uiCreator;
				private LegacyUIMenuWindow _window;
				private CustomText _raidRewardExplanationText;
				/// <summary>
				/// The panel's own control state, which TotalizedEnableStatedChanged restores when
				/// the outer state is enabled.
				/// </summary>
				private bool _enableControl = true;

				/// <summary>
				/// SetSize needs _window, and LocateObjects reads the scroll area and scrollbar
				/// sizes, so both run after those are built.
				/// </summary>
				public LegacyUIRaidRewardItemList (UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator) : base (uiCanvas.canvasTransform, string.Empty)
				{
								this._canvas = uiCanvas;
								this._message = message;
								this._uiCreator = uiCreator;
								this.SetAnchor (RectTransformAnchor.Center);

								this._window = new LegacyUIMenuWindow (this._rectTransform, uiCreator);

								this._raidRewardExplanationText = uiCreator.CreateText ();
								this._raidRewardExplanationText.transform.SetParent (this._rectTransform, false);
								this._raidRewardExplanationText.rectTransform.SetAnchor (RectTransformAnchor.Top);
								this._raidRewardExplanationText.alignment = TextAnchor.UpperCenter;
								this._raidRewardExplanationText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
								this._raidRewardExplanationText.SetFontSize (22);
								this._raidRewardExplanationText.text = message.raidRewardMenuMessage.GetMessage (102);
								// The explanation line (message 102) sits 69 units below the panel
								// top, above the scroll area.
								this._raidRewardExplanationText.SetPosition (0f, -69f);

								// Rows are 72 units tall, matching LegacyUIRaidRewardItem.Height,
								// and eight views are recycled for all entries.
								this.CreateScrollAreaObject (ScrollAreaWidth, 72, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);
								this._scrollArea.SetPosition (0f, -32f);
								this.CreateMenuItems (8);
								this.CreateButtons ();

								this._scrollbar.SetSize (8f, 448f);
								this.SetSize (552f, Height);

								this.LocateObjects ();
				}

				/// <summary>
				/// Runs base.Update first, then checks the receive button. Unlike the close check,
				/// this check is not gated on IsAnimation, and the callback is optional.
				/// </summary>
				public override void Update ()
				{
								base.Update ();
								if (_window.GetButton(ButtonIndexReceive).GetPushedFlag()==true) {
								if (this.pointerUpReceiveCallBack != null) {
												this.pointerUpReceiveCallBack ();
								}
								}
				}

				/// <summary>
				/// Rebuilds the rows from scratch. Only parameters whose ReceiveStatus is the
				/// default value or STAY_RECEIVE are used. For each one, rows are added in the
				/// order gem, kari-gold, gold, then items with a non-zero id. num counts reward
				/// rows only, not headers, and sets both the window count and whether the receive
				/// button is enabled.
				/// </summary>
				public void UpdateItemList (RaidRewardParameter[] list, MasterDatas masterDatas)
				{
								this._dataList.Clear ();
								int num = 0;
								// Holds the type of the last header added. It is compared against
								// each kept parameter so that consecutive parameters of one type
								// share one header.
								RaidRewardParameter.RaidRewardType raidRewardType = default(RaidRewardParameter.RaidRewardType);
								for (int index = 0; index < list.Length; ++index) {
												RaidRewardParameter raidRewardParameter = list [index];
												RaidRewardParameter.ReceivesStatus receivesStatus = raidRewardParameter.ReceiveStatus;
												if (receivesStatus == default(RaidRewardParameter.ReceivesStatus) || receivesStatus == RaidRewardParameter.ReceivesStatus.STAY_RECEIVE) {
																// Example: kept parameters of types A, A, B, A put
																// the two As' rows in one run and start a new header
																// before B. The final A gets another header of its
																// own because the type changed back.
																if (raidRewardType != raidRewardParameter.RewardType) {
																				raidRewardType = raidRewardParameter.RewardType;
																				UIRaidRewardItemData item = new UIRaidRewardItemData ();
																				item.rewardType = raidRewardType;
																				item.rewardItemType = UIRaidRewardItemData.RewardItemType.None;
																				this._dataList.Add (item);
																}
																// Example: a parameter with gem 10, kariGold 0, gold
																// 500 and items with ids 0 and 42 adds a gem row, a
																// gold row and one item row, raising num by 3.
																if (0 < raidRewardParameter.TradeParam.gem) {
																				UIRaidRewardItemData item = new UIRaidRewardItemData ();
																				item.stack = raidRewardParameter.TradeParam.gem;
																				item.rewardItemType = UIRaidRewardItemData.RewardItemType.Gem;
																				this._dataList.Add (item);
																				num++;
																}
																if (0 < raidRewardParameter.TradeParam.kariGold) {
																				UIRaidRewardItemData item = new UIRaidRewardItemData ();
																				item.stack = raidRewardParameter.TradeParam.kariGold;
																				item.rewardItemType = UIRaidRewardItemData.RewardItemType.KariGold;
																				this._dataList.Add (item);
																				num++;
																}
																if (0 < raidRewardParameter.TradeParam.gold) {
																				UIRaidRewardItemData item = new UIRaidRewardItemData ();
																				item.stack = raidRewardParameter.TradeParam.gold;
																				item.rewardItemType = UIRaidRewardItemData.RewardItemType.Gold;
																				this._dataList.Add (item);
																				num++;
																}
																// Item entries with itemId 0 add no row.
																for (int i = 0; i < raidRewardParameter.TradeParam.itemDatas.Length; i++) {
																				ItemDataPacketParameter item2 = raidRewardParameter.TradeParam.itemDatas [i];

																				if (item2.itemId != 0) {
																								UIRaidRewardItemData item = new UIRaidRewardItemData ();
																								// Each item row carries its master ItemData and the
																								// icon type LegacyUIUtil picks for it.
																								// LegacyUIRaidRewardItem.SetData uses that icon type
																								// when the item has no material category.
																								ItemData itemdata = masterDatas.masterItemData.GetById (item2.itemId);
																								item.itemData = itemdata;
																								item.stack=item2.itemStack;
																								item.overLimit=item2.LimitBreak;
																								item.buildup = item2.buildup;
																								item.rewardItemType = UIRaidRewardItemData.RewardItemType.Item;
																								item.itemIconType = LegacyUIUtil.GetItemIcon (itemdata, masterDatas);
																								this._dataList.Add (item);
																								num++;
																				}
																}
												}
								}
								this.CreateList ();
								// The receive button is reserve-enabled and styled Selected only
								// when at least one reward row exists; otherwise it is styled
								// Invalid.
								bool Available=0 < num;
								this._window.GetButton (LegacyUIRaidRewardItemList.ButtonIndexReceive).SetEnableControlReserve (Available);
								if (Available) {
												this._window.SetButtonType (LegacyUIRaidRewardItemList.ButtonIndexReceive, LegacyUIMenuWindow.ButtonType.Selected);
								} else {
												this._window.SetButtonType (LegacyUIRaidRewardItemList.ButtonIndexReceive, LegacyUIMenuWindow.ButtonType.Invalid);
								}

								this._window.SetTitle (this._message.raidRewardMenuMessage.GetMessage (101));
								this._window.SetCount (num.ToString());
				}

				public bool GetPushedFlagCloseButton ()
				{
								if (this.IsAnimation ()) {
												return false;
								}
								// The back key counts as pressing close, and both are ignored
								// while IsAnimation is true.
								return this._window.GetButton (LegacyUIRaidRewardItemList.ButtonIndexClose).GetPushedFlag () || KeyConfig.ActionBackDown ();
				}

				public override void SetSize (float width, float height)
				{
								_rectTransform.sizeDelta = new Vector2 (width, height);
								_window.SetSize (width, height);
				}

				public override void SetEnableControl (bool b)
				{
								this._enableControl = b;
								base.SetEnableControl (b);
								this._window.SetEnableControl (b);
				}

				/// <summary>
				/// false disables the panel and its window. true restores the state last given to
				/// SetEnableControl rather than forcing enabled, and _enableControl is left
				/// unchanged.
				/// </summary>
				public void TotalizedEnableStatedChanged (bool enable)
				{
								if (enable) {
												enable = this._enableControl;
								}
								base.SetEnableControl (enable);
								this._window.SetEnableControl (enable);
				}

				/// <summary>
				/// Enters from the right in landscape or from the top in portrait, the opposite
				/// sides from the raid item list. StartCloseAnimation leaves toward the left or
				/// bottom, and StartCloseBackAnimation leaves back the way it came.
				/// </summary>
				public override void StartOpenAnimation ()
				{
								if (Hardware.IsLandscape ()) {
												this.SetAnimationType (LegacyUIListBase<UIRaidRewardItemData,LegacyUIRaidRewardItem>.AnimationType.Right);
								} else {
												this.SetAnimationType (LegacyUIListBase<UIRaidRewardItemData,LegacyUIRaidRewardItem>.AnimationType.Top);
								}
								base.StartOpenAnimation ();
				}

				public override void StartCloseAnimation ()
				{
								if (Hardware.IsLandscape ()) {
												this.SetAnimationType (LegacyUIListBase<UIRaidRewardItemData,LegacyUIRaidRewardItem>.AnimationType.Left);
								} else {
												this.SetAnimationType (LegacyUIListBase<UIRaidRewardItemData,LegacyUIRaidRewardItem>.AnimationType.Bottom);
								}
								base.StartCloseAnimation ();
				}

				public void StartCloseBackAnimation ()
				{
								if (Hardware.IsLandscape ()) {
												this.SetAnimationType (LegacyUIListBase<UIRaidRewardItemData,LegacyUIRaidRewardItem>.AnimationType.Right);
								} else {
												this.SetAnimationType (LegacyUIListBase<UIRaidRewardItemData,LegacyUIRaidRewardItem>.AnimationType.Top);
								}
								base.StartCloseAnimation ();
				}

				/// <summary>
				/// Pushes the centred panel half the canvas plus half its own size past the chosen
				/// edge. Example: on a 720-tall canvas with the 636-tall panel, Top gives y = (720
				/// + 636)/2 = 678, so the panel's lower edge at 678 - 318 = 360 lines up with the
				/// canvas top.
				/// </summary>
				protected override void SetAnimOffset ()
				{
								switch (this.GetAnimationType ()) {
					case LegacyUIListBase<UIRaidRewardItemData,LegacyUIRaidRewardItem>.AnimationType.Left:
						RectTransform canvasTransform = this._canvas.canvasTransform;
						Rect rect = canvasTransform.rect;
						this.SetAnimationOffset (new Vector2 (-(rect.width + this.GetSize ().x) * 0.5f, 0f));
						break;
					case LegacyUIListBase<UIRaidRewardItemData,LegacyUIRaidRewardItem>.AnimationType.Right:
						RectTransform canvasTransform2 = this._canvas.canvasTransform;
						Rect rect2 = canvasTransform2.rect;
						this.SetAnimationOffset (new Vector2 ((rect2.width + this.GetSize ().x) * 0.5f, 0f));
						break;
					case LegacyUIListBase<UIRaidRewardItemData,LegacyUIRaidRewardItem>.AnimationType.Top:
						RectTransform canvasTransform3 = this._canvas.canvasTransform;
						Rect rect3 = canvasTransform3.rect;
						this.SetAnimationOffset (new Vector2 (0f, (rect3.height + this.GetSize ().y) * 0.5f));
						break;
					case LegacyUIListBase<UIRaidRewardItemData,LegacyUIRaidRewardItem>.AnimationType.Bottom:
						RectTransform canvasTransform4 = this._canvas.canvasTransform;
						Rect rect4 = canvasTransform4.rect;
						this.SetAnimationOffset (new Vector2 (0f, -(rect4.height + this.GetSize ().y) * 0.5f));
						break;
					default:
							base.SetAnimOffset ();
						break;
								}
				}

				/// <summary>
				/// startIndex picks the recycled row view, and allIndex picks the entry in
				/// _dataList.
				/// </summary>
				public override void UpdateItem (int startIndex, int allIndex)
				{
								LegacyUIRaidRewardItem item = this._itemList [startIndex];
								UIRaidRewardItemData data = this._dataList [allIndex];
								item.SetData (data, this._message);
				}

				/// <summary>
				/// Both pointer handlers are empty, so tapping a row does nothing; the only actions
				/// are the window buttons.
				/// </summary>
				public void OnPointerDown (PointerEventData e, int viewIndex)
				{
				}

				public void OnPointerUp (PointerEventData e, int viewIndex)
				{
				}

				/// <summary>
				/// Only the first view builds its children. The rest clone its GameObject and
				/// rebind through Duplicate, which depends on the child order that CreateObjects
				/// uses.
				/// </summary>
				public override void CreateMenuItems (int num)
				{
								base.CreateMenuItems (num);
								RectTransform contentRectTransform = this._scrollArea.GetContentRectTransform ();
								for (int index = 0; index < num; ++index) {
												LegacyUIRaidRewardItem child;
												if (index < 1) {
																child = new LegacyUIRaidRewardItem (contentRectTransform);
																child.CreateObjects (this._uiCreator);
												} else {
																GameObject res = GameObject.Instantiate<GameObject> (this._itemList [0].gameObject);
																child = new LegacyUIRaidRewardItem ();
																child.Duplicate (contentRectTransform, res);
												}
												this._scrollArea.AddItem (child);
												this._itemList.Add (child);
								}
				}


				/// <summary>
				/// Uses the same layout as the raid item list: arrows centred just above and below
				/// the scroll area, and the scrollbar 2 units to its right at the area's vertical
				/// centre.
				/// </summary>
				protected override void LocateObjects ()
				{
								this._scrollArrow [0].SetPosition (this._scrollArea.GetPosition ().x, this._scrollArea.GetPosition ().y + (this._scrollArea.GetSize ().y / 2f + this._scrollArrow [0].GetSize ().y / 2f));
								this._scrollArrow [1].SetPosition (this._scrollArea.GetPosition ().x, this._scrollArea.GetPosition ().y - (this._scrollArea.GetSize ().y / 2f + this._scrollArrow [1].GetSize ().y / 2f));
								this._scrollbar.SetPosition (this._scrollArea.GetPosition ().x + (this._scrollArea.GetSize ().x / 2f + this._scrollbar.GetSize ().x / 2f + 2f), this._scrollArea.GetPosition ().y);
				}

				private void CreateButtons ()
				{
								// Close sits on the left at x -160 and receive on the right at x
								// 160, both 152 wide. The receive button starts as Normal, and
								// UpdateItemList restyles it.
								this._window.CreateButtons (2);
								this._window.SetButton (LegacyUIRaidRewardItemList.ButtonIndexClose, LegacyUIMenuWindow.ButtonType.Cancel, this._message.raidRewardMenuMessage.GetMessage (103));
								this._window.SetButtonSize (0, 152f);
								this._window.SetButtonPosition (0, -160f);
								this._window.SetButton (LegacyUIRaidRewardItemList.ButtonIndexReceive, LegacyUIMenuWindow.ButtonType.Normal, this._message.raidRewardMenuMessage.GetMessage (104));
								this._window.SetButtonSize (LegacyUIRaidRewardItemList.ButtonIndexReceive, 152f);
								this._window.SetButtonPosition (LegacyUIRaidRewardItemList.ButtonIndexReceive, 160f);
				}

				/// <summary>
				/// Rebuilds the rows, then passes message 105 as the text for an empty list.
				/// </summary>
				private void CreateList ()
				{
								this.InitList ();
				
								this.ShowEmptyText (this._message.raidRewardMenuMessage.GetMessage (105), this._uiCreator);
				}
}
}
