/*
 * Shows a scrollable, animated window listing raid ranking entries, each paired with its enemy
 * master data. The constructor builds the window, a top strip, a scroll area with five recycled
 * row views, one close button and a page control, then positions the scroll arrows and scrollbar.
 * UpdateItemList refills the data list and rebuilds the rows, and UpdateItem binds a recycled row
 * view to one data entry. Callers poll GetPushedFlagCloseButton to close, and OnPointerUp reports
 * a tapped row through pointerUpCallBack.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
public class LegacyUIRaidItemList : LegacyUIListBase<UIRaidItemData, LegacyUIRaidItem>, LegacyUITableViewListener
{
				/// <summary>
				/// Receives the data entry of the row whose button the release landed on, from
				/// OnPointerUp.
				/// </summary>
				public delegate void OnPointerUpCallBack (UIRaidItemData data);

				private const int Width = 552;
				private const int Height = 636;
				private const int ScrollAreaWidth = 512;
				private const int ScrollAreaHeight = 448;
				private const int ButtonIndexClose = 0;
				private const int ButtonIndexMax = 1;
				public LegacyUIRaidItemList.OnPointerUpCallBack pointerUpCallBack;
				public LegacyUIPresentBoxPageControl pageControl;
				private UICanvas _canvas;
				private FieldMessageResource _message;
				private LegacyUICreator _uiCreator;
				private LegacyUIMenuWindow _window;
				private LegacyUIRawImage _windowTopUnder;
				/// <summary>
				/// The control state last asked for through SetEnableControl;
				/// TotalizedEnableStatedChanged falls back to it when the outer state is enabled,
				/// so a panel disabled on its own stays disabled.
				/// </summary>
				private bool _enableControl = true;

				/// <summary>
				/// Order matters here: SetSize touches _window and _windowTopUnder, so it runs
				/// after both exist, and LocateObjects reads the scroll area and scrollbar sizes,
				/// so it runs last.
				/// </summary>
				public LegacyUIRaidItemList (UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator) : base (uiCanvas.canvasTransform, string.Empty)
				{
								this._canvas = uiCanvas;
								this._message = message;
								this._uiCreator = uiCreator;
								this.SetAnchor (RectTransformAnchor.Center);

								this._window = new LegacyUIMenuWindow (this._rectTransform, uiCreator);

								UnityEngine.Object resource = UIResource.getResource (UIPreset.GetCommonTexture ());
								this._windowTopUnder = new LegacyUIRawImage (LegacyUIRawImage.ImageType.NinePatch, uiCreator);
								this._windowTopUnder.SetParent (this._window.GetRectTransform ());
								this._windowTopUnder.SetAnchor (RectTransformAnchor.Top);
								this._windowTopUnder.SetImage (resource);
								// The nine-patch has 48-unit left and right borders, so only the
								// middle stretches when SetSize widens the strip to the panel
								// width.
								this._windowTopUnder.SetUVPixel (ScrollAreaWidth, 216, 104, 64);
								this._windowTopUnder.SetNinePatchBorder (48f, 0f, 48f, 0f);
								// The strip sits 92 units below the window top; CreateButtons puts
								// the buttons at nearly the same depth.
								this._windowTopUnder.SetPosition (0f, -92f);

								// Rows are 136 units tall in a 512 by 448 view, and five views are
								// recycled for all entries.
								this.CreateScrollAreaObject (ScrollAreaWidth, 136, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);
								this._scrollArea.SetPosition (0f, -32f);
								this.CreateMenuItems (5);
								this.CreateButtons ();

								pageControl = new LegacyUIPresentBoxPageControl (_window.GetRectTransform (), uiCreator);

								this._scrollbar.SetSize (8f, 448f);
								this.SetSize (552f, 636f);

								this.LocateObjects ();
				}

				/// <summary>
				/// Rebuilds the list from scratch. Each entry that IsSkipFilter keeps gets its
				/// enemy data looked up by MonsterDisplayId. The window count shows raidListCount
				/// as passed in, not the number of rows built.
				/// </summary>
				public void UpdateItemList (RaidRankingParameter[] list, int raidListCount, MasterDatas masterDatas)
				{
								this._dataList.Clear ();
								for (int index = 0; index < list.Length; ++index) {
												RaidRankingParameter raidRranking = list [index];
												if (!this.IsSkipFilter (raidRranking)) {
																UIRaidItemData uiraidItemData = new UIRaidItemData (raidRranking);
																uiraidItemData.enemyData = masterDatas.masterEnemyData.GetById (raidRranking.MonsterDisplayId);
																this._dataList.Add (uiraidItemData);
												}
								}
								this.CreateList ();
								this._window.SetTitle (this._message.raidRewardMenuMessage.GetMessage (1));
								this._window.SetCount (raidListCount.ToString ());
				}

				public bool GetPushedFlagCloseButton ()
				{
								// Presses are ignored while IsAnimation reports a running
								// animation.
								if (this.IsAnimation ()) {
												return false;
								}
								// The back key counts the same as the close button.
								return this._window.GetButton (LegacyUIRaidItemList.ButtonIndexClose).GetPushedFlag () || KeyConfig.ActionBackDown ();
				}

				public override void SetSize (float width, float height)
				{
								_rectTransform.sizeDelta = new Vector2 (width, height);
								_window.SetSize (width, height);
								_windowTopUnder.SetSize (width, 64f);
				}

				public override void SetEnableControl (bool b)
				{
								this._enableControl = b;
								base.SetEnableControl (b);
								this._window.SetEnableControl (b);
								pageControl.SetEnableControl (b);
				}

				/// <summary>
				/// Combines an outer enable state with this panel's own. false disables everything;
				/// true restores _enableControl instead of forcing enabled. Example: after
				/// SetEnableControl(false), a call with true still leaves the panel disabled.
				/// _enableControl itself is not changed here.
				/// </summary>
				public void TotalizedEnableStatedChanged (bool enable)
				{
								if (enable) {
												enable = this._enableControl;
								}
								base.SetEnableControl (enable);
								this._window.SetEnableControl (enable);
								this.pageControl.TotalizedEnableStatedChanged (enable);
				}

				/// <summary>
				/// Slides in from the left in landscape and from the bottom in portrait.
				/// StartCloseAnimation leaves toward the opposite side, while
				/// StartCloseBackAnimation leaves the way it came in.
				/// </summary>
				public override void StartOpenAnimation ()
				{
								if (Hardware.IsLandscape ()) {
												this.SetAnimationType (LegacyUIListBase<UIRaidItemData,LegacyUIRaidItem>.AnimationType.Left);
								} else {
												this.SetAnimationType (LegacyUIListBase<UIRaidItemData,LegacyUIRaidItem>.AnimationType.Bottom);
								}
								base.StartOpenAnimation ();
				}

				public override void StartCloseAnimation ()
				{
								if (Hardware.IsLandscape ()) {
												this.SetAnimationType (LegacyUIListBase<UIRaidItemData,LegacyUIRaidItem>.AnimationType.Right);
								} else {
												this.SetAnimationType (LegacyUIListBase<UIRaidItemData,LegacyUIRaidItem>.AnimationType.Top);
								}
								base.StartCloseAnimation ();
				}

				public void StartCloseBackAnimation ()
				{
								if (Hardware.IsLandscape ()) {
												this.SetAnimationType (LegacyUIListBase<UIRaidItemData,LegacyUIRaidItem>.AnimationType.Left);
								} else {
												this.SetAnimationType (LegacyUIListBase<UIRaidItemData,LegacyUIRaidItem>.AnimationType.Bottom);
								}
								base.StartCloseAnimation ();
				}

				/// <summary>
				/// Each offset moves the centred panel by half the canvas plus half its own size,
				/// which puts it just past the canvas edge. Example: on a 1280-wide canvas with the
				/// 552-wide panel, Left gives x = -(1280+552)/2 = -916, so the panel's right edge
				/// is at -916+276 = -640, the canvas's left edge.
				/// </summary>
				protected override void SetAnimOffset ()
				{
								switch (this.GetAnimationType ()) {
					case LegacyUIListBase<UIRaidItemData, LegacyUIRaidItem>.AnimationType.Left:
						RectTransform canvasTransform = this._canvas.canvasTransform;
						Rect rect = canvasTransform.rect;
						this.SetAnimationOffset (new Vector2 (-(rect.width + this.GetSize ().x) * 0.5f, 0f));
						break;
					case LegacyUIListBase<UIRaidItemData, LegacyUIRaidItem>.AnimationType.Right:
						RectTransform canvasTransform2 = this._canvas.canvasTransform;
						Rect rect2 = canvasTransform2.rect;
						this.SetAnimationOffset (new Vector2 ((rect2.width + this.GetSize ().x) * 0.5f, 0f));
						break;
					case LegacyUIListBase<UIRaidItemData, LegacyUIRaidItem>.AnimationType.Top:
						RectTransform canvasTransform3 = this._canvas.canvasTransform;
						Rect rect3 = canvasTransform3.rect;
						this.SetAnimationOffset (new Vector2 (0f, (rect3.height + this.GetSize ().y) * 0.5f));
						break;
					case LegacyUIListBase<UIRaidItemData, LegacyUIRaidItem>.AnimationType.Bottom:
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
				/// startIndex picks the recycled row view, and allIndex picks the entry in the full
				/// data list.
				/// </summary>
				public override void UpdateItem (int startIndex, int allIndex)
				{
								LegacyUIRaidItem item = this._itemList [startIndex];
								UIRaidItemData data = this._dataList [allIndex];
								item.SetData (data, this._message);
				}

				public void OnPointerDown (PointerEventData e, int viewIndex)
				{
				}

				/// <summary>
				/// Scans the active row views and hands the first one whose button reports this
				/// release to pointerUpCallBack, then stops, so one release fires at most one
				/// callback. Inactive recycled views are skipped.
				/// </summary>
				public void OnPointerUp (PointerEventData e, int viewIndex)
				{
								int num = 0;
								while (num < this._itemList.Count) {
												LegacyUIRaidItem item = this._itemList [num];
												if (item.IsActive ()) {
																if (item.GetPushedButtonFlag (e)) {
																				if (pointerUpCallBack != null) {
																								pointerUpCallBack (item.data);
																				}
																				break;
																}
												}
												num++;
								}

				}

				/// <summary>
				/// Only the first row builds its objects. The rest clone its GameObject and rebind
				/// their parts through Duplicate, which reads children by position and so depends
				/// on the order in which CreateObjects creates them.
				/// </summary>
				public override void CreateMenuItems (int num)
				{
								base.CreateMenuItems (num);
								RectTransform contentRectTransform = this._scrollArea.GetContentRectTransform ();
								for (int index = 0; index < num; ++index) {
												LegacyUIRaidItem child;
												if (index < 1) {
																child = new LegacyUIRaidItem (contentRectTransform);
																child.CreateObjects (_uiCreator);
												} else {
																GameObject res = GameObject.Instantiate<GameObject> (this._itemList [0].gameObject);
																child = new LegacyUIRaidItem ();
																child.Duplicate (contentRectTransform, res);
												}
												this._scrollArea.AddItem (child);
												this._itemList.Add (child);
								}
				}

				/// <summary>
				/// Places the arrows just above and below the scroll area, centred on it, and the
				/// scrollbar to its right with a 2-unit gap. Example: an area at (0,-32) sized 512
				/// by 448 with an 8-wide bar gives bar x = 256 + 4 + 2 = 262, and arrow centres at
				/// y = -32 ± (224 + half the arrow height).
				/// </summary>
				protected override void LocateObjects ()
				{
								this._scrollArrow [0].SetPosition (this._scrollArea.GetPosition ().x, this._scrollArea.GetPosition ().y + (this._scrollArea.GetSize ().y / 2f + this._scrollArrow [0].GetSize ().y / 2f));
								this._scrollArrow [1].SetPosition (this._scrollArea.GetPosition ().x, this._scrollArea.GetPosition ().y - (this._scrollArea.GetSize ().y / 2f + this._scrollArrow [1].GetSize ().y / 2f));
								this._scrollbar.SetPosition (this._scrollArea.GetPosition ().x + (this._scrollArea.GetSize ().x / 2f + this._scrollbar.GetSize ().x / 2f + 2f), this._scrollArea.GetPosition ().y);
				}

				private void CreateButtons ()
				{
								// Creates a single button, at index ButtonIndexClose, 152 wide at
								// x 160.
								this._window.CreateButtons (1);
								this._window.SetButton (LegacyUIRaidItemList.ButtonIndexClose, LegacyUIMenuWindow.ButtonType.Cancel, this._message.raidRewardMenuMessage.GetMessage (103));
								this._window.SetButtonSize (LegacyUIRaidItemList.ButtonIndexClose, 152f);
								this._window.SetButtonPosition (LegacyUIRaidItemList.ButtonIndexClose, 160f);
				
								// Re-anchors each button to the window top and moves it to y =
								// -91, one unit off the top strip's -92 offset, keeping the x set
								// above.
								for (int index = 0; index < LegacyUIRaidItemList.ButtonIndexMax; ++index) {
												this._window.GetButton (index).SetAnchor (RectTransformAnchor.Top);
												Vector2 position = this._window.GetButton (index).GetPosition ();
												this._window.GetButton (index).SetPosition (position.x, -92 + 1);
								}
				}

				/// <summary>
				/// Rebuilds the rows from _dataList, then passes message 9 as the text for an empty
				/// list.
				/// </summary>
				private void CreateList ()
				{
								this.InitList ();
								this.ShowEmptyText (this._message.raidRewardMenuMessage.GetMessage (9), this._uiCreator);
				}


				private bool IsSkipFilter (RaidRankingParameter raidRranking)
				{
								return false;
				}


}
}
