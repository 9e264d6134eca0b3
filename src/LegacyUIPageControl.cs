/*
 * Page control that forwards the page count, current page and single-page visibility to a
 * LegacyUIPageDot on the same GameObject, fetched in Awake.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
	public class LegacyUIPageControl : LegacyUIControl
	{
		public delegate void ValueChangedCallback(LegacyUIPageControl sender);
		
		public ValueChangedCallback valueChanged;

		private LegacyUIPageDot _pageDot;

		public void SetPages(int pages)
		{
			_pageDot.SetPages(pages);
		}

		public int GetPages()
		{
			return _pageDot.GetPages();
		}

		public void SetCurrentPage(int page)
		{
			_pageDot.SetCurrentPage(page);
			// Fires on every call, even when the page is unchanged or clamped by the dot.
			if (valueChanged != null) {
				valueChanged(this);
			}
		}

		public int GetCurrentPage()
		{
			return _pageDot.GetCurrentPage();
		}

		public void SetVisibleSinglePage(bool b)
		{
			_pageDot.SetVisibleSinglePage(b);
		}

		public bool IsVisibleSinglePage()
		{
			return _pageDot.IsVisibleSinglePage();
		}

		private void Awake()
		{
			_pageDot = GetComponent<LegacyUIPageDot> ();
		}
	
	}
}
