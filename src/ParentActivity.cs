/*
 * Holds the state the shop pages share: shared services, the footer layout and talk window, and
 * the exchange page's products and picked product, so every page reads and writes it through one
 * parent.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// ショップ画面のページ(MenuPageViewModelBase)をまとめる親。ページはここからショップメニューと共通の情報を見る
	/// </summary>
	public class ParentActivity
	{
		public WebShopMenu ShopMenu;
		public FieldContext FieldContext;
		public Authenticate Authenticate;
		public RectTransform FooterButtonGroupRectTransform;
		public UITalkWindow UiTalkWindow;

		/// <summary>
		/// 押されたプレビューボタン(未選択は -100)
		/// </summary>
		public int ClickedPreviewButton = -100;

		/// <summary>
		/// 交換ページの商品
		/// </summary>
		public WebShopProductData[] ExchangeProductDataList;

		/// <summary>
		/// ページで選ばれた商品
		/// </summary>
		public WebShopProductData WebShopProductData;

		public void SetActiveUiTalkWindow(bool b)
		{
			// With no talk window assigned, showing or hiding it does nothing.
			if (UiTalkWindow != null)
			{
				UiTalkWindow.setShowFlag(b);
			}
		}
	}
}
