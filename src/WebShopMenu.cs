using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The web shop: gacha, goods, exchange, gem and course pages on one side panel, opened on the
	/// page it was booted for. The shop's windows read its state to lock their input while an age
	/// check or a purchase confirmation is up. A purchase goes through the purchaser, whose store
	/// answers "not paid". The goods page (LegacyUIShopWindow) is built on the field's canvas with
	/// this menu as its parent activity while the shop button is chosen.
	/// </summary>
	public class WebShopMenu : ISidePanelMenu, IScene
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
		/// The goods page for the shop button (the page asks the web shop for its products); any other button closes it.
		/// </summary>
		private void OpenPage()
		{
			ClosePage();
			if (_bootType != WebShopBootType.Shop) {
				return;
			}
			UICanvas canvas = UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasNumber.BATTLE_2D);
			GameObject page = new GameObject("ShopWindow", typeof(RectTransform));
			page.transform.SetParent(canvas.canvasTransform, false);
			// the page's footer buttons are not in this port: an empty group stands for them
			GameObject footer = new GameObject("FooterButtonGroup", typeof(RectTransform));
			footer.transform.SetParent(page.transform, false);
			_page = page.AddComponent<LegacyUIShopWindow>();
			_page.ParentActivity = new ParentActivity { ShopMenu = this, FieldContext = _fieldContext, Authenticate = _authenticate, FooterButtonGroupRectTransform = (RectTransform)footer.transform };
			_page.CreateObjects(_uiCreator);
			_page.Initialize();
			_page.OnEntered();
		}

		private void ClosePage()
		{
			if (_page != null) {
				_page.OnExit();
				_page.Relase();
				Object.Destroy(_page.gameObject);
				_page = null;
			}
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
			SetState(_bootType == WebShopBootType.Change ? StateId.SelectChange : StateId.SelectShop);
			OpenPage();
		}

		private void BackRootMenu()
		{
			if (isBusy()) {
				return;
			}
			ClosePage();
			_fieldContext.uiField.uiImproveSidePanel.PopPanel();
			SetState(StateId.Release);
		}
	}
}
