/*
 * Shows time-limited shop banners in a horizontal, one-item-wide table view that recycles two item
 * views across a data list. CreateObjects builds the view and must come first; Destroy frees it.
 * UpdateItemList keeps the master records whose interval contains a given time and sets whether
 * dragging is allowed. It then binds the first items through CreateList. Each Update polls the
 * items' banner loading and, when there are two or more banners, runs the carousel. The carousel
 * advances one banner after an idle period and snaps to a neighbour when a drag ends. A tap
 * without drag reports the banner under the pointer through pointerUpCallBack.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
	public class LegacyUIShopBannerCarousel : LegacyUITableViewListener
	{
		public delegate void OnPointerUpCallBack(UIShopBannerCarouselItemData data);

		/// <summary>
		/// Only two item views exist; CreateList maps data indexes onto these slots with modulo.
		/// </summary>
		private const int ShowMenuNum = 2;

		/// <summary>
		/// Seconds without a scroll before the carousel advances by itself.
		/// </summary>
		private const float AutoScrollDuration = 5.0f;
		/// <summary>
		/// Seconds each animated scroll takes, for both auto advance and drag snapping.
		/// </summary>
		private const float ScrollDuration = 0.2f;

		public OnPointerUpCallBack pointerUpCallBack;

		private LegacyUITableView _scrollArea;
		private RectTransform _rectTransform;

		private List<LegacyUIShopBannerCarouselItem> _itemList = new List<LegacyUIShopBannerCarouselItem>();
		private List<UIShopBannerCarouselItemData> _dataList = new List<UIShopBannerCarouselItemData>();
		/// <summary>
		/// Shared by every item view for banner texture loading and released in Destroy.
		/// </summary>
		private UIResourceManager _uiResourceManager = new UIResourceManager(3);

		private SaveData _saveData;

		/// <summary>
		/// Serves as the idle timer or the scroll timer depending on _autoScroll, and is reset to
		/// zero at each switch.
		/// </summary>
		private float _updateTime;
		private Vector2 _startPos;
		private Vector2 _targetPos;
		private bool _autoScroll;

		/// <summary>
		/// Set on press and read by UpdateCarousel to pause timing. SetActive(false) clears it so a
		/// press cut off by hiding does not leave the carousel paused.
		/// </summary>
		private bool _pointerDown;

		public LegacyUIShopBannerCarousel(SaveData saveData)
		{
			_saveData = saveData;
		}

		public void CreateObjects(RectTransform parent, LegacyUICreator uiCreator)
		{
			GameObject resource = uiCreator.CreateTableView();
			resource.transform.SetParent(parent, false);

			_rectTransform = resource.transform as RectTransform;
			_rectTransform.SetAnchor(RectTransformAnchor.LowerLeft);

			_scrollArea = resource.GetComponent<LegacyUITableView>();
			_scrollArea.SetScrollDirection(LegacyUITableView.ScrollDirection.Horizontal);
			_scrollArea.SetItemSize(LegacyUIShopBannerCarouselItem.Width, LegacyUIShopBannerCarouselItem.Height);
			_scrollArea.SetSize(LegacyUIShopBannerCarouselItem.Width, LegacyUIShopBannerCarouselItem.Height);
			_scrollArea.SetTableViewListener(this);
			_scrollArea.SetReuse(true);
			// A drag end arrives as a pointer up, where e.dragging routes it to OnCarouselEndDrag.
			// Inertia is off, so content rests where it was released until the snap.
			_scrollArea.SetDragEndSendPointerUpCallback(true);
			_scrollArea.SetInertiaEnabled(false);
			CreateMenuItems(ShowMenuNum, uiCreator);
		}

		public void Destroy()
		{
			// The table view is used without a null check, so this expects CreateObjects to have
			// run.
			_scrollArea.ClearItems();
			if (_rectTransform != null)
			{
				Object.DestroyImmediate(_rectTransform.gameObject);
				_rectTransform = null;
			}
			if (_uiResourceManager != null)
			{
				_uiResourceManager.deleteAll();
				_uiResourceManager = null;
			}
		}

		public void Update()
		{
			// 表示の更新を行う
			for (int i = 0; i < _itemList.Count; i++)
			{
				LegacyUIShopBannerCarouselItem item = _itemList[i];

				if (item.IsActive())
				{
					item.Update();
				}
			}
			// カルーセルの処理
			if (1 < _dataList.Count)
			{
				UpdateCarousel();
			}
		}

		public void UpdateItemList(MasterShopBannerData masterShopBannerData, long targetTime)
		{
			// UI表示用リスト更新
			_dataList.Clear();
			for (int i = 0; i < masterShopBannerData.records.Length; i++)
			{
				ShopBannerData data = masterShopBannerData.records[i];
				// Only records whose interval contains targetTime are kept, in master order.
				if (data.IsInnerInterval(targetTime))
				{
					_dataList.Add(new UIShopBannerCarouselItemData(data.bannerCategory, data.viewId, data.bannerId));
				}
			}
			if (1 < _dataList.Count)
			{
				// カルーセル有効
				_scrollArea.SetMovementType(ScrollRect.MovementType.Unrestricted);
			}
			else
			{
				// カルーセル無効
				if (_dataList.Count == 0)
				{	// NOTE:Briletro テスト用のガシャのバナーを生成しておく
					_dataList.Add(new UIShopBannerCarouselItemData(ShopBannerCategory.Gacha, 0, 0));
				}
				// ドラッグ禁止
				_scrollArea.SetMovementType(ScrollRect.MovementType.Clamped);
			}

			CreateList();
		}

		public void SetColor(Color baseColor)
		{
			for (int i = 0; i < _itemList.Count; i++)
			{
				LegacyUIShopBannerCarouselItem item = _itemList[i];
				item.SetColor(baseColor);
			}
		}

		public void MoveByIndex(int index)
		{
			// 自動スクロールの場合は動きが反応しすぎて表示の際にコンテンツ外が表示されるので強制でStopする
			_autoScroll = false;
			// The jump happens at once, without animation, and the timer reset makes the next auto
			// advance wait the full idle period.
			_updateTime = 0.0f;
			Vector2 pos = CalcTargetPosition(index);
			_scrollArea.SetScrollPosition(pos.x, pos.y);
		}

		public void SetActive(bool b)
		{
			if (!b)
			{
				_pointerDown = false;
			}
			_rectTransform.gameObject.SetActive(b);
		}

		public bool IsActive()
		{
			return _rectTransform.gameObject.activeSelf;
		}

		public RectTransform GetRectTransform()
		{
			return _rectTransform;
		}

		public void SetPosition(float x, float y)
		{
			_rectTransform.anchoredPosition = new Vector2(x, y);
		}

		public Vector2 GetSize()
		{
			return _rectTransform.sizeDelta;
		}

		public void SetEnableControl(bool b)
		{
			_scrollArea.SetEnableControl(b);
		}

		public bool GetEnableControl()
		{
			return _scrollArea.GetEnableControl();
		}

		/// <summary>
		/// startIndex is a view slot (0 or 1), and allIndex is an index into _dataList.
		/// </summary>
		public void UpdateItem(int startIndex, int allIndex)
		{
			LegacyUIShopBannerCarouselItem item = _itemList[startIndex];

			UIShopBannerCarouselItemData data = _dataList[allIndex];
			item.SetData(data, _saveData);
		}

		public void OnPointerDown(PointerEventData e, int viewIndex)
		{
			_pointerDown = true;
		}

		public void OnPointerUp(PointerEventData e, int viewIndex)
		{
			// The press must have begun on this carousel. A drag snaps; a tap gives the first
			// active item whose image contains the release point.
			if (_pointerDown)
			{
				_pointerDown = false;

				if (e.dragging)
				{
					OnCarouselEndDrag(e);
				}
				else
				{
					for (int i = 0; i < _itemList.Count; i++)
					{
						LegacyUIShopBannerCarouselItem item = _itemList[i];
						if (!item.IsActive())
						{
							continue;
						}
						bool p = item.GetPushedButtonFlag(e);
						if (p)
						{
							if (pointerUpCallBack != null)
							{
								pointerUpCallBack(item.data);
							}
							break;
						}
					}
				}
			}
		}

		private void CreateMenuItems(int num, LegacyUICreator uiCreator)
		{
			_scrollArea.ClearItems();
			_itemList.Clear();

			RectTransform parent = _scrollArea.GetContentRectTransform();
			for (int i = 0; i < num; i++)
			{
				LegacyUIShopBannerCarouselItem item;
				// The first view is built through the creator. The second is cloned from the
				// first's GameObject and rewrapped by Duplicate, which takes child 0 as its image.
				if (i < 1)
				{
					item = new LegacyUIShopBannerCarouselItem(parent, _uiResourceManager);
					item.CreateObjects(uiCreator);
				}
				else
				{
					GameObject obj = Object.Instantiate(_itemList[0].gameObject);
					item = new LegacyUIShopBannerCarouselItem(_uiResourceManager);
					item.Duplicate(parent, obj);
				}

				_scrollArea.AddItem(item);
				_itemList.Add(item);
			}
		}

		private void CreateList()
		{
			_scrollArea.Init(_dataList.Count, 1);

			for (int i = 0; i < ShowMenuNum; i++)
			{
				if (i >= _dataList.Count)
				{
					break;
				}
				int all = i;
				// For example, with start index 3, i=0 binds slot 1 and i=1 binds slot 0. With a
				// single entry only slot start%2 is bound.
				int local = (_scrollArea.GetStartIndex() + i) % ShowMenuNum;
				UpdateItem(local, all);
			}
		}

		private void StartScroll(int index)
		{
			RectTransform parent = _scrollArea.GetContentRectTransform();
			_startPos = parent.anchoredPosition;
			_targetPos = CalcTargetPosition(index);
			_autoScroll = true;
			_updateTime = 0.0f;
		}

		private void UpdateScroll()
		{
			// t runs from 0 to 1 over ScrollDuration, so at 0.1 seconds t is 0.5 before easing.
			float t = Mathf.Clamp(_updateTime / ScrollDuration, 0.0f, 1.0f);
			Vector2 pos = Vector2.Lerp(_startPos, _targetPos, EaseHelper.QuadEaseOut(t));
			_scrollArea.SetScrollPosition(pos.x, pos.y);
		}

		private Vector2 CalcTargetPosition(int index)
		{
			RectTransform rt = _scrollArea.GetContentRectTransform();
			// Index 2 gives x = -512, and y is kept unchanged.
			return new Vector2(index * -LegacyUIShopBannerCarouselItem.Width, rt.anchoredPosition.y);
		}

		private int GetCurrentIndex()
		{
			RectTransform rt = _scrollArea.GetContentRectTransform();
			// Truncates toward zero: x = -300 gives 1.17, which becomes 1.
			return (int)(rt.anchoredPosition.x / -LegacyUIShopBannerCarouselItem.Width);
		}

		private void OnCarouselEndDrag(PointerEventData e)
		{
			RectTransform rt = _scrollArea.GetContentRectTransform();
			// For example, released at x = -300 gives 1.17. If the finger moved left, floor(1.17)
			// + 1 targets index 2 at -512. Otherwise ceil(1.17) - 1 targets index 1 at -256, and
			// zero movement counts as rightward.
			float x = rt.anchoredPosition.x / -LegacyUIShopBannerCarouselItem.Width;
			int swich;
			int flag;
			// ドラッグ方向でスクロール方向とスクロール位置切り替えを行う
			if (e.pressPosition.x - e.position.x > 0.0f)
			{
				swich = 1;
				flag = Mathf.FloorToInt(x);
			}
			else
			{
				swich = -1;
				flag = Mathf.CeilToInt(x);
			}
			StartScroll(flag + swich);
		}

		private void UpdateCarousel()
		{
			// A held pointer freezes both the idle timer and any running scroll.
			if (!_pointerDown)
			{
				_updateTime += Time.deltaTime;
				if (!_autoScroll)
				{
					if (_updateTime > AutoScrollDuration)
					{
						StartScroll(GetCurrentIndex() + 1);
					}
				}
				else
				{
					UpdateScroll();
					// The frame that ends the scroll has already placed the content at t = 1 in
					// UpdateScroll.
					if (_updateTime >= ScrollDuration)
					{
						_autoScroll = false;
						_updateTime = 0.0f;
					}
				}
			}
		}
	}

	public class LegacyUIShopBannerCarouselItem : LegacyUITableViewItemBase
	{
		/// <summary>
		/// One index step in the carousel's position math, and the UV size of the banner.
		/// </summary>
		public const int Width = 256;
		public const int Height = 82;

		public UIShopBannerCarouselItemData data;

		private UIResourceManager _uiResourceManager;
		private LegacyUIRawImage _iconImage;
		private IResource _loadingResource;

		public LegacyUIShopBannerCarouselItem(UIResourceManager uiResourceManager)
		{
			_uiResourceManager = uiResourceManager;
		}

		public LegacyUIShopBannerCarouselItem(RectTransform parent, UIResourceManager uiResourceManager) : base(parent)
		{
			_uiResourceManager = uiResourceManager;
			// at the content's top left, where the table view places its items (below it they lay outside the view's collider)
			rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
		}

		public void CreateObjects(LegacyUICreator uiCreator)
		{
			_iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
			_iconImage.SetParent(rectTransform);
			_iconImage.SetAnchor(RectTransformAnchor.Center);
			_iconImage.SetSize(Width, Height);

			SetSize(Width, Height);
		}

		public void Duplicate(RectTransform parent, GameObject res)
		{
			_parent = parent;
			gameObject = res;

			rectTransform = res.GetComponent<RectTransform>();
			rectTransform.SetParent(parent, false);

			int i = 0;
			Transform tr = res.transform;
			_iconImage = new LegacyUIRawImage(tr.GetChild(i++).GetComponent<RawImage>());
		}

		public void Update()
		{
			// Polls each frame until the pending banner is ready.
			if (_loadingResource != null)
			{
				SetIconImage();
			}
		}

		public void SetColor(Color baseColor)
		{
			_iconImage.SetColor(baseColor);
		}

		public void SetData(UIShopBannerCarouselItemData data, SaveData saveData)
		{
			this.data = data;

			// NOTE:Briletro バナー表示
			string path;
			// bannerId 12 gives "004_shop_12", while 0 gives the unsuffixed name. Either is
			// resolved through the save data's language path.
			if (data.bannerId != 0)
			{
				path = "004_shop_" + data.bannerId;
			}
			else
			{
				path = "004_shop";
			}
			_loadingResource = _uiResourceManager.startLoading(saveData.GetLanguagePath(path));
			// Clears the recycled view's previous banner while loading. An already-ready resource
			// is applied at once by SetIconImage.
			_iconImage.SetImage(null);
			SetIconImage();
		}

		public bool GetPushedButtonFlag(PointerEventData e)
		{
			bool flag;
			if (_iconImage.GetRectTransform().RectangleContainsScreenPoint(e.position, e.pressEventCamera))
			{
				flag = true;
			}
			else
			{
				flag = false;
			}
			return flag;
		}

		private void SetIconImage()
		{
			// The pending reference is cleared only once it is applied, so Update stops polling.
			if (_loadingResource.IsReady())
			{
				_iconImage.SetImage(_loadingResource.GetResource());
				_iconImage.SetUVPixel(0, 0, Width, Height);
				_loadingResource = null;
			}
		}
	}

	public class UIShopBannerCarouselItemData
	{
		public ShopBannerCategory bannerCategory;
		public int viewId;
		public int bannerId;

		public UIShopBannerCarouselItemData(ShopBannerCategory bannerCategory, int viewId, int bannerId)
		{
			this.bannerCategory = bannerCategory;
			this.viewId = viewId;
			this.bannerId = bannerId;
		}
	}
}
