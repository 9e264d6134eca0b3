using System.Collections.Generic;
using NorbeMex;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The web shop: gacha, goods, exchange, gem and course pages on one side panel, opened on the
	/// page it was booted for. The shop's windows read its state to lock their input while an age
	/// check or a purchase confirmation is up. A purchase goes through the purchaser, whose store
	/// answers "not paid". The goods page (LegacyUIShopWindow) is built on the field's canvas with
	/// this menu as its parent activity while the shop button is chosen; a product tapped there is
	/// confirmed and bought from the game's server for gems. The gem page is entered through the age
	/// check and lists the store's products (the purchaser's); a product's row confirms and buys it
	/// through the purchaser, whose answer is shown. The exchange page (LegacyUIExchangeWindow) lists the products the server's
	/// third-currency shop offers (their tiles from the web shop); a product tapped there is confirmed and taken from the server
	/// for alchemy stones.
	/// </summary>
	public class WebShopMenu : ISidePanelMenu, IScene, IStorePurchaseListener
	{
		public enum StateId
		{
			None,
			Init,
			SelectShop,
			SelectChange,
			AgeCheck,
			ConfirmBuyShop,
			ConfirmChange,
			Release
		}

		private StateId _state = StateId.None;
		private WebShopBootType _bootType;
		private FieldContext _fieldContext;
		private FieldMessageResource _message;
		public SaveData saveData;
		public UserData userData;
		/// <summary>Goods page products, fetched once by the shop window and kept for the menu's life.</summary>
		public WebShopProductData[] GoodsProductDataList;
		/// <summary>Gacha avatar entries by gachaId (a page checks its own key before showing its preview button).</summary>
		public Dictionary<int, List<GachaAvatarData>> gachaAvatarDic = new Dictionary<int, List<GachaAvatarData>>();
		private Authenticate _authenticate;
		private LegacyUICreator _uiCreator;
		private LegacyUIShopWindow _page;
		private LegacyUIExchangeWindow _changePage;
		private Purchaser _purchaser;
		private GameConfigData _gameConfigData;
		private AgeCheck _ageCheck;
		private UIWebShopAlert _alert;
		private GameObject _gemPage;
		private List<LegacyUIRawImageButton> _gemButtons = new List<LegacyUIRawImageButton>();
		private List<StoreProductData> _gemProducts;
		private StoreProductData _buyProduct;
		private WebShopProductData _buyGoods;

		public WebShopMenu()
		{
			DebugGCWatcher.Register(this);
		}

		public void Start(WebShopBootType type, int viewProductId, UIFade fade, CharacterManager characterManager, Authenticate authenticate, Purchaser purchaser, TrackingTool trackingTool, PushTool pushTool, FieldContext fieldContext, FieldMain field, FieldTutorialContext tutorialContext, LegacyUICreator uiCreator, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData)
		{
			_bootType = type;
			_fieldContext = fieldContext;
			_message = fieldContext.messageResource;
			this.saveData = saveData;
			this.userData = userData;
			_authenticate = authenticate;
			_uiCreator = uiCreator;
			_purchaser = purchaser;
			_gameConfigData = gameConfigData;
			_ageCheck = new AgeCheck(_message.shopMessage);
			foreach (GachaAvatarData avatar in masterDatas.masterGachaAvatarData.records) {
				if (!gachaAvatarDic.ContainsKey(avatar.gachaId)) {
					gachaAvatarDic.Add(avatar.gachaId, new List<GachaAvatarData>());
				}
				gachaAvatarDic[avatar.gachaId].Add(avatar);
			}
			SetState(StateId.Init);
		}

		public void Update()
		{
			switch (_state) {
			case StateId.Init: Init(); break;
			case StateId.AgeCheck: UpdateAgeCheck(); break;
			case StateId.SelectShop: case StateId.SelectChange: UpdateSelectShop(); break;
			case StateId.ConfirmBuyShop: case StateId.ConfirmChange: UpdateConfirmBuy(); break;
			case StateId.Release: SetState(StateId.None); break;
			}
		}

		/// <summary>
		/// Nothing of its own to free: the side panel goes with the field's UI.
		/// </summary>
		public void Destroy()
		{
		}

		public bool IsFinished()
		{
			return _state == StateId.None;
		}

		public StateId GetStateId()
		{
			return _state;
		}

		public void SetState(StateId state)
		{
			_state = state;
		}

		/// <summary>
		/// True while the shop is opening or closing.
		/// </summary>
		public bool isBusy()
		{
			return _state == StateId.Init || _state == StateId.Release;
		}

		public void OnPointerUpMenuButton(ImproveUISidePanel panel, int tag)
		{
			_bootType = (WebShopBootType)tag;
			SetState(_bootType == WebShopBootType.Change ? StateId.SelectChange : StateId.SelectShop);
			OpenPage();
		}

		/// <summary>
		/// The goods page for the shop button (the page asks the web shop for its products), the age check for the gem
		/// shop button, the server's third-currency shop asked for the exchange button; any other button closes the page.
		/// </summary>
		private void OpenPage()
		{
			ClosePage();
			if (_bootType == WebShopBootType.GemShop) {
				_ageCheck.Open(_authenticate, _gameConfigData);
				SetState(StateId.AgeCheck);
				return;
			}
			if (_bootType == WebShopBootType.Change) {
				_fieldContext.sendBuffer.SendReferenceThirdCurrencyShop();
				_fieldContext.connectingIcon.Show();
				return;
			}
			if (_bootType != WebShopBootType.Shop) {
				return;
			}
			_page = NewPage<LegacyUIShopWindow>("ShopWindow");
			_page.CreateObjects(_uiCreator);
			_page.Initialize();
			_page.OnEntered();
		}

		/// <summary>
		/// A page on the field's canvas with this menu as its parent activity.
		/// </summary>
		private T NewPage<T>(string name) where T : MenuPageViewModelBase
		{
			UICanvas canvas = UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasNumber.BATTLE_2D);
			GameObject page = new GameObject(name, typeof(RectTransform));
			page.transform.SetParent(canvas.canvasTransform, false);
			// the page's footer buttons are not in this port: an empty group stands for them
			GameObject footer = new GameObject("FooterButtonGroup", typeof(RectTransform));
			footer.transform.SetParent(page.transform, false);
			T view = page.AddComponent<T>();
			view.ParentActivity = new ParentActivity { ShopMenu = this, FieldContext = _fieldContext, Authenticate = _authenticate, FooterButtonGroupRectTransform = (RectTransform)footer.transform };
			return view;
		}

		/// <summary>
		/// The server's list of the third-currency shop's products: the web shop's exchange page products it lists make the
		/// exchange page, unless another button was chosen meanwhile.
		/// </summary>
		public void OnRecvReferenceThirdCurrencyShopEvent(ReferenceThirdCurrencyShopEvent packet)
		{
			new GoodsProductListRequest(_authenticate, _message.shopMessage, WebShopBootType.Change) {
				OnResultRequest = products => {
					_fieldContext.connectingIcon.Hide();
					if (_state != StateId.SelectChange || _changePage != null) {
						return;
					}
					_changePage = NewPage<LegacyUIExchangeWindow>("ExchangeWindow");
					_changePage.ParentActivity.ExchangeProductDataList = System.Array.FindAll(products, p => System.Array.IndexOf(packet.ProductIds, p.ProductIdNumber) >= 0);
					_changePage.CreateObjects(_uiCreator);
					_changePage.Initialize();
					_changePage.OnEntered();
				},
				OnFailedRequestWithData = connection => _fieldContext.connectingIcon.Hide()
			}.Send();
		}

		private void ClosePage()
		{
			foreach (MenuPageViewModelBase page in new MenuPageViewModelBase[] { _page, _changePage }) {
				if (page != null) {
					page.OnExit();
					page.Relase();
					Object.Destroy(page.gameObject);
				}
			}
			_page = null;
			_changePage = null;
			if (_gemPage != null) {
				_purchaser.SetStorePurchaseListener(null);
				_gemButtons.Clear();
				Object.Destroy(_gemPage);
				_gemPage = null;
			}
		}

		/// <summary>
		/// The age check's answer: the gem page when it lets the player in, else the shop without a page.
		/// </summary>
		private void UpdateAgeCheck()
		{
			_ageCheck.Update();
			if (!_ageCheck.finished) {
				return;
			}
			bool goGemShop = _ageCheck.goGemShop;
			_ageCheck.Release();
			SetState(StateId.SelectShop);
			if (goGemShop) {
				OpenGemPage();
			}
		}

		/// <summary>
		/// The gem page: the store's products are asked of the purchaser (set up for the signed-in user, with the fields
		/// the web APIs send), one row each once they come.
		/// </summary>
		private void OpenGemPage()
		{
			UICanvas canvas = UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasNumber.BATTLE_2D);
			_gemPage = new GameObject("GemShopWindow", typeof(RectTransform));
			_gemPage.transform.SetParent(canvas.canvasTransform, false);
			XYPay.GetInst().InitUserInfo(_authenticate.GetAuthId(), _authenticate.GetAuthToken(), "android", "norvelinpf");
			_purchaser.SetStorePurchaseListener(this);
			_purchaser.Initialize();
		}

		/// <summary>
		/// A product tapped on the goods or the exchange page or a gem page's row asks to confirm its purchase; the answer's OK
		/// closes its alert.
		/// </summary>
		private void UpdateSelectShop()
		{
			if (_alert.TryOK()) {
				return;
			}
			MenuPageViewModelBase page = _page != null ? _page : _changePage;
			if (page != null && page.ParentActivity.WebShopProductData != null) {
				_buyGoods = page.ParentActivity.WebShopProductData;
				page.ParentActivity.WebShopProductData = null;
				_alert.AlertYesNo(TextUtil.Replace(_message.shopMessage.GetMessage(page == _page ? ShopMsgNo.SHOP_SHOP_CONFIRM : ShopMsgNo.SHOP_CHANGE_CONFIRM), _buyGoods.name, _buyGoods.costButtonText));
				SetState(page == _page ? StateId.ConfirmBuyShop : StateId.ConfirmChange);
				return;
			}
			for (int i = 0; i < _gemButtons.Count; i++) {
				if (_gemButtons[i].GetPushedFlag()) {
					_buyProduct = _gemProducts[i];
					_alert.AlertYesNo(TextUtil.Replace(_message.shopMessage.GetMessage(ShopMsgNo.SHOP_GEM_SHOP_CONFIRM), _buyProduct.localizedTitle, _buyProduct.localizedPriceString));
					SetState(StateId.ConfirmBuyShop);
					return;
				}
			}
		}

		/// <summary>
		/// Yes buys the goods (or takes the exchange page's product) from the game's server, or the gem page's product through
		/// the purchaser (its pay window, then the store's answer comes to the listener below); No goes back to the page.
		/// </summary>
		private void UpdateConfirmBuy()
		{
			if (_buyGoods != null) {
				if (_alert.TryYes()) {
					if (_changePage != null) {
						_fieldContext.sendBuffer.SendBuyThirdCurrencyShop(_buyGoods.ProductIdNumber);
					} else {
						_fieldContext.sendBuffer.SendTryBuyStore(_buyGoods.ProductIdNumber, _authenticate.GetAuthToken());
					}
					_fieldContext.connectingIcon.Show();
					_buyGoods = null;
				} else if (_alert.TryNo()) {
					_buyGoods = null;
					SetState(_changePage != null ? StateId.SelectChange : StateId.SelectShop);
				}
				return;
			}
			if (_buyProduct == null) {
				return;
			}
			if (_alert.TryYes()) {
				string productId = _buyProduct.productId;
				_buyProduct = null;
				_purchaser.Purchase(productId);
			} else if (_alert.TryNo()) {
				_buyProduct = null;
				SetState(StateId.SelectShop);
			}
		}

		/// <summary>
		/// The server's answer to a goods purchase: the page counts it (a product at its limit is suspended) and the answer is
		/// shown.
		/// </summary>
		public void OnRecvBuyStoreEvent(BuyStoreEvent packet)
		{
			_fieldContext.connectingIcon.Hide();
			bool success = packet.Result == WebApiResponse.Success;
			if (success && _page != null) {
				_page.CountPurchaseNumber(packet.ProductId);
			}
			_alert.AlertOK(_message.shopMessage.GetMessage(success ? ShopMsgNo.SHOP_INFO_SUCCESSED_SHOP : ShopMsgNo.SHOP_ALERT_FAILED_SHOP));
			SetState(StateId.SelectShop);
		}

		/// <summary>
		/// The server's answer to an exchange (the stones short refuse it) is shown.
		/// </summary>
		public void OnRecvBuyThirdCurrencyShopEvent(BuyThirdCurrencyShopEvent packet)
		{
			_fieldContext.connectingIcon.Hide();
			_alert.AlertOK(_message.shopMessage.GetMessage(packet.Result == InventoryUpdateResponseCode.Success ? ShopMsgNo.SHOP_INFO_SUCCESSED_CHANGE : ShopMsgNo.SHOP_ALERT_FAILED_CHANGE));
			SetState(StateId.SelectChange);
		}

		public void OnSetupSucceeded()
		{
			_purchaser.RetrieveProducts(null, null);
		}

		public void OnSetupFailed(StoreInitializationFailureReason reason)
		{
		}

		/// <summary>
		/// One row a product: its title and price.
		/// </summary>
		public void OnRetrieveProductSucceeded(List<StoreProductData> products)
		{
			_gemProducts = products;
			Object texture = UIResource.getResource(UIPreset.GetCommonTexture());
			for (int i = 0; i < products.Count; i++) {
				LegacyUIRawImageButton button = new LegacyUIRawImageButton(_uiCreator);
				button.SetParent(_gemPage.transform);
				button.baseImage.SetImage(texture);
				button.baseImage.SetUVPixel(512, 88, 56, 56);
				button.baseImage.SetNinePatchBorder(24f, 24f, 24f, 24f);
				button.SetSizeAndColliderSize(480f, 80f);
				button.SetText(TextUtil.Replace(_message.shopMessage.GetMessage(ShopMsgNo.SHOP_STORE_PRICE), products[i].localizedTitle, products[i].localizedPriceString));
				button.SetFontSize(22);
				button.SetPosition(0f, 200f - 96f * i);
				_gemButtons.Add(button);
			}
		}

		public void OnRetrieveProductFailed()
		{
		}

		public void OnPurchaseSucceeded(StorePurchaseData purchase)
		{
			_purchaser.FinishTransaction(purchase.productId, purchase.transactionId);
			_alert.AlertOK(_message.shopMessage.GetMessage(ShopMsgNo.SHOP_INFO_SUCCESSED_GEM_SHOP));
			SetState(StateId.SelectShop);
		}

		/// <summary>
		/// The store's refusal is shown; a purchase the player closed ends without a word.
		/// </summary>
		public void OnPurchaseFailed(string productId, StorePurchaseFailureReason reason)
		{
			if (reason != StorePurchaseFailureReason.UserCancelled) {
				_alert.AlertOK(_message.shopMessage.GetMessage(ShopMsgNo.SHOP_ALERT_FAILED_GEM_SHOP));
			}
			SetState(StateId.SelectShop);
		}

		public void OnFinishTransactionSucceeded(string productId, string transactionId)
		{
		}

		public void OnFinishTransactionFailed(string productId, string transactionId)
		{
		}

		public void OnPointerUpMenuBackButton(bool close)
		{
			BackRootMenu();
		}

		/// <summary>
		/// One side panel button a boot type, titled with the shop message of the same number.
		/// </summary>
		private void Init()
		{
			SidePanelData panelData = new SidePanelData(this);
			panelData.PushButtonData((int)WebShopBootType.Gacha, SideMenuIcon.Shop, _message.shopMessage.GetMessage(1 + (int)WebShopBootType.Gacha));
			panelData.PushButtonData((int)WebShopBootType.Shop, SideMenuIcon.Shop, _message.shopMessage.GetMessage(1 + (int)WebShopBootType.Shop));
			panelData.PushButtonData((int)WebShopBootType.Change, SideMenuIcon.Shop, _message.shopMessage.GetMessage(1 + (int)WebShopBootType.Change));
			panelData.PushButtonData((int)WebShopBootType.GemShop, SideMenuIcon.Shop, _message.shopMessage.GetMessage(1 + (int)WebShopBootType.GemShop));
			panelData.PushButtonData((int)WebShopBootType.CourseShop, SideMenuIcon.Shop, _message.shopMessage.GetMessage(1 + (int)WebShopBootType.CourseShop));
			_fieldContext.uiField.uiImproveSidePanel.PushPanel(panelData);
			_alert = new UIWebShopAlert(UICanvasManager.getInstance().getCanvas(UICanvasManager.UICanvasType.Field_WindowModal), _fieldContext.messageResource.commonMessage);
			UIGlobal.uiManager.instantiateAndAdd(_alert);
			SetState(_bootType == WebShopBootType.Change ? StateId.SelectChange : StateId.SelectShop);
			OpenPage();
		}

		private void BackRootMenu()
		{
			if (isBusy()) {
				return;
			}
			ClosePage();
			_alert.setDestroyImmediately();
			_fieldContext.uiField.uiImproveSidePanel.PopPanel();
			SetState(StateId.Release);
		}
	}
}
