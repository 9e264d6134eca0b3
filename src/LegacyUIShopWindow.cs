/*
 * Shows the web shop's products as a vertical table view with three products per row, a scrollbar,
 * up and down arrows, and a preview button. When the prepare state is entered, the page is built
 * at once from a cached product list. Otherwise the list is fetched first, and the page is built
 * only if the request succeeds. Once the page is built, Update runs every frame while it is
 * showing: it applies loaded icons, syncs the scrollbar and arrows, and gates scrolling and the
 * preview click on the shop menu state. A pointer release stores the touched product in
 * ParentActivity.WebShopProductData, and hiding or releasing the page tears down the rows and the
 * preview button.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Net;
using UnityEngine.EventSystems;

namespace Briletro
{
	public class LegacyUIShopWindow : MenuPageViewModelBase, LegacyUITableViewListener
	{
		/// <summary>
		/// Set by CreateObjects and used by InitializePage and CreateItem to build every widget, so
		/// CreateObjects has to run before the page is prepared.
		/// </summary>
		private LegacyUICreator uiCreator;

		/// <summary>
		/// Holds one entry per table row, and each row holds up to three products. CreateItem
		/// rebuilds it and DestroyResource empties it.
		/// </summary>
		private List<LegacyUIShopWindowItem> itemList = new List<LegacyUIShopWindowItem>();

		private LegacyUIScrollbar itemScrollBar;

		private LegacyUIRawImage upperArrowImage;

		private LegacyUIRawImage lowerArrowImage;

		/// <summary>
		/// Set in CreateItem, and true only when the rows are taller than the 510-unit view. Update
		/// shows the arrows only then.
		/// </summary>
		private bool hasScrollArrow;

		public LegacyUIRawImageButton previewButton;

		public LegacyUIShopWindow()
		{
			return;
		}

		public void CreateObjects(LegacyUICreator uiCreator)
		{
			this.uiCreator = uiCreator;
			return;
		}

		private void Update()
		{
			// IsShowingThisPage is set only by createShopPageUI, so no widget is touched before
			// InitializePage has created it.
			if (!this.IsShowingThisPage)
			{
				return;
			}
			for (int i = 0; i < this.itemList.Count; i++)
			{
				this.itemList[i].Update();
			}
			// The scrollbar follows the content's anchored y only when the content is taller than
			// the view.
			if (this.ScrollView != null && this.ScrollView.GetContentSize().y > this.ScrollView.GetSize().y)
			{
				this.itemScrollBar.SetScrollPosition(this.ScrollView.GetContentRectTransform().anchoredPosition.y);
			}
			// A scroll position y of 1 is the start position that CreateItem sets. The upper arrow
			// hides there and shows once the list moves away from it, and the lower arrow mirrors
			// this at 0.
			if (this.hasScrollArrow && this.ScrollView != null && this.ScrollView.GetScrollPosition().y >= 1f && this.upperArrowImage != null)
			{
				this.upperArrowImage.SetActive(false);
			}
			else
			{
				if (this.hasScrollArrow && this.ScrollView != null && this.ScrollView.GetScrollPosition().y < 1f && this.upperArrowImage != null)
				{
					this.upperArrowImage.SetActive(true);
				}
			}
			if (this.hasScrollArrow && this.ScrollView != null && this.ScrollView.GetScrollPosition().y <= 0f && this.lowerArrowImage != null)
			{
				this.lowerArrowImage.SetActive(false);
			}
			else
			{
				if (this.hasScrollArrow && this.ScrollView != null && this.ScrollView.GetScrollPosition().y > 0f && this.lowerArrowImage != null)
				{
					this.lowerArrowImage.SetActive(true);
				}
			}
			// Scrolling is locked during the age check. It is unlocked only in states other than
			// the age check and purchase confirmation, so during confirmation it keeps whatever
			// setting it had.
			if (this.ParentActivity.ShopMenu.GetStateId() == WebShopMenu.StateId.AgeCheck && this.ScrollView.GetEnableControl())
			{
				this.ScrollView.SetEnableControl(false);
			}
			if (this.ParentActivity.ShopMenu.GetStateId() != WebShopMenu.StateId.AgeCheck && this.ParentActivity.ShopMenu.GetStateId() != WebShopMenu.StateId.ConfirmBuyShop && !this.ScrollView.GetEnableControl())
			{
				this.ScrollView.SetEnableControl(true);
			}
			// The click is reported with the same -100 key that InitializePage looks up in
			// gachaAvatarDic. It is ignored during purchase confirmation or while the shop menu is
			// busy.
			if (this.previewButton != null && this.previewButton.GetPushedFlag() && this.ParentActivity.ShopMenu.GetStateId() != WebShopMenu.StateId.ConfirmBuyShop && !this.ParentActivity.ShopMenu.isBusy())
			{
				this.ParentActivity.ClickedPreviewButton = -100;
			}
			return;
		}

		public override void Initialize()
		{
			base.Initialize();
			return;
		}

		/// <summary>
		/// Every row increments the purchase count of its matching product and re-checks suspension
		/// on all of its buttons.
		/// </summary>
		public void CountPurchaseNumber(int productId)
		{
			for (int i = 0; i < this.itemList.Count; i++)
			{
				this.itemList[i].CountPurchaseNumber(productId, this.ParentActivity.ShopMenu.userData, GlobalData.gameConfigData);
			}
			return;
		}

		protected override void onPrepareStateEntered()
		{
			if (this.ParentActivity.ShopMenu.GoodsProductDataList != null)
			{
				this.createShopPageUI();
			}
			else
			{
				// The connecting icon stays up until the result or failure callback hides it.
				this.ParentActivity.FieldContext.connectingIcon.Show();
				new GoodsProductListRequest(this.ParentActivity.Authenticate, this.ParentActivity.FieldContext.messageResource.shopMessage)
				{
					OnResultRequest = new GoodsProductApiRequestBase.ResultRequest(this.onResultRequest),
					OnFailedRequestWithData = new GoodsProductApiRequestBase.FailedRequestWithData(this.onFailedResultRequest)
				}.Send();
			}
			return;
		}

		private void onResultRequest(WebShopProductData[] webShopProductData)
		{
			// The list is cached on the shop menu, so later prepares take the branch without a
			// request.
			this.ParentActivity.ShopMenu.GoodsProductDataList = webShopProductData;
			this.createShopPageUI();
			this.ParentActivity.FieldContext.connectingIcon.Hide();
			return;
		}

		private void createShopPageUI()
		{
			// The order matters: widgets are built before the state becomes SelectShop and before
			// IsShowingThisPage lets Update touch them, and the base prepare handler runs last.
			this.InitializePage();
			this.ParentActivity.ShopMenu.SetState(WebShopMenu.StateId.SelectShop);
			this.IsShowingThisPage = true;
			base.onPrepareStateEntered();
			return;
		}

		private void onFailedResultRequest(UrlConnection connection)
		{
			// A 401 refreshes the token. For any failure the icon is hidden and the base prepare
			// step still runs, but no page UI is built and IsShowingThisPage is not set.
			HttpStatusCode httpStatusCode = (HttpStatusCode)connection.GetStatusCode();
			if (httpStatusCode == HttpStatusCode.Unauthorized)
			{
				this.ParentActivity.Authenticate.RefreshToken();
			}
			this.ParentActivity.FieldContext.connectingIcon.Hide();
			base.onPrepareStateEntered();
			return;
		}

		protected override void onPlayableStateEntered()
		{
			if (!this.ParentActivity.FooterButtonGroupRectTransform.gameObject.activeSelf)
			{
				this.ParentActivity.FooterButtonGroupRectTransform.gameObject.SetActive(true);
			}
			this.ParentActivity.SetActiveUiTalkWindow(true);
			base.onPlayableStateEntered();
			return;
		}

		public override void InitializePage()
		{
			this.ScrollViewObject = this.uiCreator.CreateTableView();
			this.ScrollViewObject.transform.SetParent(base.transform, false);
			this.ScrollView = this.ScrollViewObject.GetComponent<LegacyUITableView>();
			this.ScrollView.SetScrollDirection(LegacyUITableView.ScrollDirection.Vertical);
			// Rows are 504 by 232 in a 504 by 510 view, so a little over two rows are visible.
			// CreateItem sizes the content with the same 232 step.
			this.ScrollView.SetItemSize(504, 232);
			this.ScrollView.SetSize(504f, 510f);
			this.ScrollView.SetTableViewListener(this);
			this.ItemContentRectTransform = this.ScrollView.GetContentRectTransform();
			// The preview button is a nine-patch drawn at 704 by 80 and scaled by half, so the 352
			// by 40 collider matches its visible size.
			UnityEngine.Object original = UIResource.getResource(UIPreset.GetCommonTexture());
			this.previewButton = new LegacyUIRawImageButton(this.uiCreator);
			this.previewButton.SetParent(base.transform);
			this.previewButton.baseImage.SetImage(original);
			this.previewButton.baseImage.SetUVPixel(512, 88, 56, 56);
			this.previewButton.baseImage.SetNinePatchBorder(24f, 24f, 24f, 24f);
			this.previewButton.baseImage.SetSize(704f, 80f);
			this.previewButton.SetText(this.ParentActivity.FieldContext.messageResource.shopMessage.GetMessage(93));
			this.previewButton.SetFontSize(22);
			this.previewButton.baseImage.SetScale(0.5f);
			this.previewButton.SetPosition(-60f, -284f);
			this.previewButton.SetColliderSize(352f, 40f);
			if (!this.ParentActivity.ShopMenu.gachaAvatarDic.ContainsKey(-100))
			{
				this.previewButton.SetActive(false);
			}
			this.CreateItem(this.uiCreator);
			return;
		}

		public void CreateItem(LegacyUICreator uiCreator)
		{
			UnityEngine.Object obj = UIResource.getResource(UIResource.NUM.LOGO_RES_START);
			// The row list and table are emptied and the view is reset to its start position
			// before rebuilding.
			this.itemList.Clear();
			this.ScrollView.ClearItems();
			this.ScrollView.SetPosition(2f, -2f);
			this.ScrollView.SetScrollNormalizedPosition(new Vector2(0f, 1f));
			// This buffer holds one row. Products fill it in order, and a row is emitted after
			// every third product or at the last product.
			WebShopProductData[] array = new WebShopProductData[3];
			int num = 0;
			for (int i = 0; i < this.ParentActivity.ShopMenu.GoodsProductDataList.Length; i++)
			{
				array[num] = this.ParentActivity.ShopMenu.GoodsProductDataList[i];
				num++;
				if (num == 3 || i == this.ParentActivity.ShopMenu.GoodsProductDataList.Length - 1)
				{
					num = 0;
					LegacyUIShopWindowItem legacyUIShopWindowItem = null;
					legacyUIShopWindowItem = new LegacyUIShopWindowItem(this.ScrollView.GetContentRectTransform(), array, this.ParentActivity.FieldContext.messageResource.shopMessage, this.ParentActivity.ShopMenu.saveData, uiCreator);
					for (int j = 0; j < legacyUIShopWindowItem.ShopItemButton.Length; j++)
					{
						ShopItemButton shopItemButton = legacyUIShopWindowItem.ShopItemButton[j];
						if (shopItemButton != null)
						{
							shopItemButton.CheckNeedsSuspend(this.ParentActivity.ShopMenu.userData, GlobalData.gameConfigData);
						}
					}
					this.itemList.Add(legacyUIShopWindowItem);
					this.ScrollView.AddItem(legacyUIShopWindowItem);
					// Clearing the buffer keeps stale products out of a short final row. With
					// seven products the third row gets {p6, null, null} instead of {p6, p4, p5},
					// and the row constructor has already copied the references into its buttons.
					for (int k = 0; k < 3; k++)
					{
						array[k] = null;
					}
				}
			}
			// The height is 232 per row, with the row count rounded up. Seven products give 7/3 =
			// 2 rows plus 1 for the remainder, so 3 rows and 696 units; an empty list gives 0.
			this.ScrollView.SetContentSize(504f, 232 * ((this.ParentActivity.ShopMenu.GoodsProductDataList.Length % 3 != 0) ? (this.ParentActivity.ShopMenu.GoodsProductDataList.Length / 3 + 1) : (this.ParentActivity.ShopMenu.GoodsProductDataList.Length / 3)));
			// The scrollbar and arrows are created once and reused on later rebuilds, because
			// DestroyResource does not destroy them.
			if (this.itemScrollBar == null)
			{
				this.itemScrollBar = new LegacyUIScrollbar(base.transform, LegacyUIScrollbar.ScrollDirection.Vertical, uiCreator);
			}
			this.itemScrollBar.SetSize(8f, this.ScrollView.GetSize().y);
			// The clamp yields the larger of the content and view heights, so a short list reports
			// a scroll area equal to the 510 view.
			this.itemScrollBar.SetScrollAreaSize(this.ScrollView.GetSize().y, Mathf.Clamp(this.ScrollView.GetContentSize().y, this.ScrollView.GetSize().y, this.ScrollView.GetContentSize().y));
			// This places the bar just right of the view, at 504/2 + 8/2 + 6 = 262.
			this.itemScrollBar.SetPosition(this.ScrollView.GetSize().x / 2f + this.itemScrollBar.GetSize().x / 2f + 6f, 0f);
			if (this.upperArrowImage == null)
			{
				this.upperArrowImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			}
			this.upperArrowImage.SetParent(base.transform);
			this.upperArrowImage.SetActive(false);
			this.upperArrowImage.SetAnchor(RectTransformAnchor.Center);
			this.upperArrowImage.SetImage(obj);
			this.upperArrowImage.SetUVPixel(496, 16, 16, 8);
			this.upperArrowImage.SetSize(16f, 8f);
			this.upperArrowImage.SetPosition(0f, 261f);
			if (this.lowerArrowImage == null)
			{
				this.lowerArrowImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			}
			this.lowerArrowImage.SetParent(base.transform);
			this.lowerArrowImage.SetActive(false);
			this.lowerArrowImage.SetAnchor(RectTransformAnchor.Center);
			this.lowerArrowImage.SetImage(obj);
			// The lower arrow reuses the upper arrow's sprite, flipped by the negative y scale.
			this.lowerArrowImage.GetRectTransform().localScale = new Vector2(1f, -1f);
			this.lowerArrowImage.SetUVPixel(496, 16, 16, 8);
			this.lowerArrowImage.SetSize(16f, 8f);
			this.lowerArrowImage.SetPosition(0f, -261f);
			// For example, 7 products give 696 > 510, so arrows are used, while 6 products give
			// 464, so none are.
			this.hasScrollArrow = (this.ScrollView.GetSize().y < this.ScrollView.GetContentSize().y);
			this.ScrollView.Init(1, this.itemList.Count);
			return;
		}

		protected override void onHideStateEntered()
		{
			// Clearing IsShowingThisPage stops Update until the page is built again.
			this.DestroyResource();
			this.ReleaseItems();
			this.IsShowingThisPage = false;
			base.onHideStateEntered();
			return;
		}

		public void UpdateItem(int showIndex, int allIndex)
		{
			return;
		}

		public void OnPointerDown(PointerEventData e, int viewIndex)
		{
			return;
		}

		public void OnPointerUp(PointerEventData e, int viewIndex)
		{
			if (this.ParentActivity.ShopMenu.isBusy())
			{
				return;
			}
			// Every active row is hit-tested with no early exit, so if several rows match, the
			// last one wins. Products flagged NeedsSuspend never become the selection.
			for (int i = 0; i < this.itemList.Count; i++)
			{
				LegacyUIShopWindowItem legacyUIShopWindowItem = this.itemList[i];
				if (legacyUIShopWindowItem.gameObject.activeSelf)
				{
					WebShopProductData pushedButtonFlag = legacyUIShopWindowItem.GetPushedButtonFlag(e);
					if (pushedButtonFlag != null && !pushedButtonFlag.NeedsSuspend)
					{
						this.ParentActivity.WebShopProductData = pushedButtonFlag;
					}
				}
			}
			return;
		}

		public override void Relase()
		{
			this.DestroyResource();
			base.Relase();
			return;
		}

		private void DestroyResource()
		{
			for (int i = 0; i < this.itemList.Count; i++)
			{
				this.itemList[i].Release();
				this.itemList[i] = null;
			}
			this.itemList.Clear();
			// Nulling the button means a repeated call, such as onHideStateEntered followed by
			// Relase, skips it.
			if (this.previewButton != null)
			{
				this.previewButton.Destroy();
				this.previewButton = null;
			}
			return;
		}
	}
}
