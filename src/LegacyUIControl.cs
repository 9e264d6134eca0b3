/*
 * Base for UI controls built on LegacyUIView. It keeps highlighted, enabled and selected flags,
 * which GetState combines into LegacyUIControlState bits; each real change calls NeedLayout so
 * subclasses can redraw. It declares delegate fields for pointer events, and its OnPointerDown
 * records the pressed object and, when the control is enabled, requests focus. NeedLayout and
 * OnFocusChange are empty virtual hooks for subclasses.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
	//ポインタ入力を扱うUIコントロールの基底
	public class LegacyUIControl : LegacyUIView,  IPointerDownHandler, ILegacyUIFocusChangeListener
	{
		//独自定義
		public delegate void PointerDownCallback(LegacyUIView sender, PointerEventData e);	//指押下コールバック
		public delegate void PointerDragEnterCallback(LegacyUIView sender, PointerEventData e);
		public delegate void PointerDragExitCallback(LegacyUIView sender, PointerEventData e);
		public delegate void PointerDragInsideCallback(LegacyUIView sender, PointerEventData e);
		public delegate void PointerDragOutsideCallback(LegacyUIView sender, PointerEventData e);
		public delegate void PointerUpInsideCallback(LegacyUIView sender, PointerEventData e);
		public delegate void PointerUpOutsideCallback(LegacyUIView sender, PointerEventData e);

		//コールバック宣言
		public 	PointerDownCallback	pointerDown;		//押下
		public	PointerDragInsideCallback	pointerDragInside;			//領域内ドラッグ
		public	PointerDragOutsideCallback	pointerDragOutside;			//領域外ドラッグ
		public	PointerDragEnterCallback	pointerDragEnter;			//ドラッグ進入
		public	PointerDragExitCallback		pointerDragExit;			//ドラッグ退出
		public	PointerUpInsideCallback		pointerUpInside;			//領域内で指を離した
		public	PointerUpOutsideCallback	pointerUpOutside;			//領域外で指を離した

		//フラグ系
		private	bool		_highlightEnabled;			// ハイライト有効
		private bool		_highlighted;				// ハイライト中
		private bool		_selected;					// 選択中
		private	bool		_pointerSelected	;		//ポインタで選択中
		/// <summary>
		/// Controls start enabled; the other flags start false.
		/// </summary>
		private	bool		_enabled = true;				// 操作可能

		public void	SetHighlightEnabled(bool b)
		{
			// Only stored; SetHighlighted does not check it.
			_highlightEnabled = b;
		}

		public	bool	IsHighlightEnabled()
		{
			return _highlightEnabled;
		}

		public void	SetHighlighted(bool b)
		{
			// NeedLayout runs only when the value actually changes, so repeated calls with the
			// same value cost nothing.
			if(_highlighted != b) {
				_highlighted = b;
				NeedLayout();
			}
		}

		public bool	IsHighlighted()
		{
			return _highlighted;
		}
		
		public void	SetEnabled(bool b)
		{
			if(_enabled != b) {
				_enabled = b;
				NeedLayout();
			}
		}
		
		public	bool	IsEnabled()
		{
			return _enabled;
		}
		
		public void	SetSelected(bool b)
		{
			if(_selected != b) {
				_selected = b;
				NeedLayout();
			}
		}
		
		public bool	IsSelected()
		{
			return _selected;
		}
		
		public LegacyUIControlState	GetState()
		{
			// Flags are combined with bitwise OR; a highlighted, disabled control yields Normal |
			// Highlighted | Disabled.
			LegacyUIControlState	state = LegacyUIControlState.Normal;
			if(IsHighlighted()) {
				state |= LegacyUIControlState.Highlighted;
			}
			if(!IsEnabled()) {
				state |= LegacyUIControlState.Disabled;
			}
			if(IsSelected()) {
				state |= LegacyUIControlState.Selected;
			}
			return state;
		}
		
		//ポインタで選択されているか
		public bool IsPointerSelected()
		{
			return _pointerSelected;
		}

		/// <summary>
		/// Protected, so only subclasses can mark pointer selection.
		/// </summary>
		protected void SetPointerSelected(bool b)
		{
			_pointerSelected = b;
		}


		//レイアウト更新要求
		public virtual void	NeedLayout()
		{
		}

		//フォーカス変更通知
		public virtual void OnFocusChange(UnityEngine.Object element, bool hasFocus)
		{
		}

		//押下時にフォーカスを要求
		public virtual void OnPointerDown(PointerEventData e)
		{
			// The press is recorded before the enabled check, so presses on disabled controls are
			// recorded too.
			UITest.OnPointClick(gameObject);			// 押下したオブジェクトの記録
			if(!IsEnabled()) {
				return;
			}
			RequestFocus();
		}

	}
}
