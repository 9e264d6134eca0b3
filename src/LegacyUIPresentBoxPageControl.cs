/*
 * Page navigation widget with four arrow buttons (first, previous, next, last) and a "current /
 * total" text group anchored to the bottom of a parent rect. The caller sets the total with
 * SetPages, then the current page with SetCurrentPage, which compares against _pages to decide
 * which arrows show. So SetPages must come first. The caller polls the pushed flags to navigate;
 * the control never changes its own page.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	public class LegacyUIPresentBoxPageControl
	{
		//================================================================
		// 内部変数.
		//================================================================
		private int									_pages;
		private int									_currentPage;
		/// <summary>
		/// Read only inside SetPages, so set it before calling SetPages for it to take effect.
		/// </summary>
		private bool								_visibleSinglePage;
		private LegacyUIRawImageButton				_topPage;
		private LegacyUIRawImageButton				_prevPage;
		private LegacyUIRawImageButton				_nextPage;
		private LegacyUIRawImageButton				_lastPage;
		private CustomText							_currentPageText;
		private CustomText							_pageSlashText;
		private CustomText							_pagesText;


		//================================================================
		// コンストラクタ.
		//================================================================
		public LegacyUIPresentBoxPageControl(RectTransform parent, LegacyUICreator uiCreator)
		{
			CreatePageButtons(parent, uiCreator);
			CreatePageText(parent, uiCreator);
		}


		//================================================================
		// 外部設定.
		//================================================================
		public void SetPages(int pages) {
			_pages = pages;

			// テキスト.
			_pagesText.text = pages.ToString();

			bool visible;
			// Page text is hidden at one page or fewer unless single-page display is requested.
			// With pages 1 and the flag off, the text is hidden; pages 0 hides it too. Buttons are
			// not touched here.
			if (!_visibleSinglePage && _pages <= 1) {
				visible = false;
			}
			else {
				visible = true;
			}

			// 表示.
			_currentPageText.SetActive(visible);
			_pageSlashText.SetActive(visible);
			_pagesText.SetActive(visible);
		}

		public int GetPages() {
			return _pages;
		}


		public void SetCurrentPage(int page) {
			_currentPage = page;

			// テキスト.
			_currentPageText.text = page.ToString();

			// ボタン.
			bool visibleGoPrev = true;
			bool visibleGoNext = true;
			// E.g. with 5 pages, page 1 hides first/prev and shows next/last, and page 5 hides
			// next/last. With 1 page and page 1, all four arrows are hidden.
			if (_currentPage <= 1) {
				visibleGoPrev = false;
			}
			if (_currentPage >= _pages) {
				visibleGoNext = false;
			}

			_topPage.SetActive(visibleGoPrev);
			_prevPage.SetActive(visibleGoPrev);
			_nextPage.SetActive(visibleGoNext);
			_lastPage.SetActive(visibleGoNext);
		}

		public int GetCurrentPage() {
			return _currentPage;
		}


		public void SetVisibleSinglePage (bool b)
		{
			_visibleSinglePage = b;
		}

		public bool IsVisibleSinglePage()
		{
			return _visibleSinglePage;
		}


		public bool GetTopPagePushedFlag() {
			return _topPage.GetPushedFlag();
		}

		public bool GetPrevPagePushedFlag() {
			return _prevPage.GetPushedFlag();
		}

		public bool GetNextPagePushedFlag() {
			return _nextPage.GetPushedFlag();
		}

		public bool GetLastPagePushedFlag() {
			return _lastPage.GetPushedFlag();
		}


		public void SetEnableControl(bool b)
		{
			_topPage.SetEnableControl(b);
			_prevPage.SetEnableControl(b);
			_nextPage.SetEnableControl(b);
			_lastPage.SetEnableControl(b);
		}

		/// <summary>
		/// Same effect as SetEnableControl: all four arrows are enabled or disabled together.
		/// </summary>
		public void TotalizedEnableStatedChanged(bool enable)
		{
			_topPage.SetEnableControl(enable);
			_prevPage.SetEnableControl(enable);
			_nextPage.SetEnableControl(enable);
			_lastPage.SetEnableControl(enable);
		}


		//================================================================
		// 生成.
		//================================================================
		private void CreatePageButtons(RectTransform parent, LegacyUICreator uiCreator)
		{
			// First and last share one sprite, prev and next another. The left-pointing pair is
			// the right-pointing art rotated 180°, at mirrored x positions ±200 and ±140, 34 above
			// the bottom anchor.
			_topPage = CreatePageButton(parent, uiCreator);
			_topPage.baseImage.SetUVPixel(160, 944, 40, 40);
			_topPage.baseImage.SetRotation(180);
			_topPage.SetPosition(-200, 34);

			_prevPage = CreatePageButton(parent, uiCreator);
			_prevPage.baseImage.SetUVPixel(200, 944, 40, 40);
			_prevPage.baseImage.SetRotation(180);
			_prevPage.SetPosition(-140, 34);

			_nextPage = CreatePageButton(parent, uiCreator);
			_nextPage.baseImage.SetUVPixel(200, 944, 40, 40);
			_nextPage.SetPosition(140, 34);

			_lastPage = CreatePageButton(parent, uiCreator);
			_lastPage.baseImage.SetUVPixel(160, 944, 40, 40);
			_lastPage.SetPosition(200, 34);
		}

		private LegacyUIRawImageButton CreatePageButton(RectTransform parent, LegacyUICreator uiCreator)
		{
			UnityEngine.Object res = UIResource.getResource(UIPreset.GetCommonTexture());
			LegacyUIRawImageButton button = new LegacyUIRawImageButton(uiCreator);
			button.SetParent(parent);
			button.SetAnchor(RectTransformAnchor.Bottom);
			button.baseImage.SetImage(res);
			button.SetSize(40, 40);
			// The 56-pixel collider is larger than the 40-pixel image, so taps just outside the
			// arrow still count.
			button.SetColliderSize(56, 56);
			return button;
		}

		private void CreatePageText(RectTransform parent, LegacyUICreator uiCreator)
		{
			_currentPageText = uiCreator.CreateClipRectText();
			_currentPageText.transform.SetParent(parent, false);
			_currentPageText.rectTransform.SetAnchor(RectTransformAnchor.Bottom);
			_currentPageText.alignment = TextAnchor.LowerRight;
			_currentPageText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_currentPageText.SetFontSize(22);
			Vector2 currentPageTextSize = new Vector2(0, 22);
			_currentPageText.rectTransform.sizeDelta = currentPageTextSize;
			// Current page is right-aligned at x -11, the slash centred at 0 and the total
			// left-aligned at x 11, so the three read as current/total around the centre. y = 22 +
			// 22 × 0.5 = 33 for each.
			_currentPageText.rectTransform.anchoredPosition = new Vector2(-11, 22 + currentPageTextSize.y * 0.5f);

			_pageSlashText = uiCreator.CreateClipRectText();
			_pageSlashText.transform.SetParent(parent, false);
			_pageSlashText.rectTransform.SetAnchor(RectTransformAnchor.Bottom);
			_pageSlashText.alignment = TextAnchor.LowerCenter;
			_pageSlashText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_pageSlashText.SetFontSize(22);
			Vector2 pageSlashTextSize = new Vector2(0, 22);
			_pageSlashText.rectTransform.sizeDelta = pageSlashTextSize;
			_pageSlashText.rectTransform.anchoredPosition = new Vector2(0, 22 + pageSlashTextSize.y * 0.5f);
			_pageSlashText.text = '/'.ToString();


			_pagesText = uiCreator.CreateClipRectText();
			_pagesText.transform.SetParent(parent, false);
			_pagesText.rectTransform.SetAnchor(RectTransformAnchor.Bottom);
			_pagesText.alignment = TextAnchor.LowerLeft;
			_pagesText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_pagesText.SetFontSize(22);
			Vector2 pagesTextSize = new Vector2(0, 22);
			_pagesText.rectTransform.sizeDelta = pagesTextSize;
			_pagesText.rectTransform.anchoredPosition = new Vector2(11, 22 + pagesTextSize.y * 0.5f);
		}
	}
}
