/*
 * Hosts the passive screen, which switches between a list view and a totals view with a mode
 * button and offers a filter button for the list. Both views are created on first use at the
 * current size. SetPassive reloads whichever views exist from the current character's saved
 * status. Update checks the mode button first. A press makes sure the target view exists, swaps
 * visibility and the button label, reloads data, then flips _isList. A filter press is forwarded
 * to pointerUpFilterButtonCallBack only when the mode button was not pressed in that update.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
	///////////////////////////////////////////////////////////////////////////////
	// UIPassiveMenu
	//
	//	パッシブ
	//
	///////////////////////////////////////////////////////////////////////////////
	public class UIPassiveMenu
	{
		private StatusMenuContext		_context;
		private LegacyUICreator			_uiCreator;
		private GameObject				_gameObject;
		private RectTransform			_rectTransform;
		private UIPassiveTotal			_passiveTotal;
		private UIPassiveList			_passiveList;
		private LegacyUIRawImageButton	_filterButton;
		private LegacyUIRawImageButton	_modeChangeButton;
		private bool					_isList;

		public delegate void	OnPointerUpFilterButtonCallBack();
		public OnPointerUpFilterButtonCallBack pointerUpFilterButtonCallBack;

		//
		// コンストラクタ
		//
		public UIPassiveMenu(RectTransform parent, StatusMenuContext context, LegacyUICreator uiCreator)
		{
			_context		= context;
			_uiCreator		= uiCreator;

			_gameObject			= new GameObject( "PassiveMenu" );
			_rectTransform		= _gameObject.AddComponent<RectTransform>();
			_rectTransform.SetParent( parent, false );

			// Both buttons cut the same 44 by 44 pixel region from this texture and stretch it
			// with 21-pixel nine-patch borders. Their colliders are larger than their visuals.
			UnityEngine.Object	obj	= UIResource.getResource( UIResource.NUM.TITLE_ILLUST_ALPHA );

			_filterButton					= new LegacyUIRawImageButton( uiCreator );
			_filterButton.SetParent			( _rectTransform );
			_filterButton.SetAnchor			( RectTransformAnchor.Bottom | RectTransformAnchor.Left );
			_filterButton.baseImage.SetImage( obj );
			_filterButton.baseImage.SetUVPixel( 268, 250, 44, 44 );
			_filterButton.baseImage.SetNinePatchBorder	( 21, 21, 21, 21 );
			_filterButton.baseImage.SetColor( UIGlobal.IMAGE_COLOR_BLACK );
			_filterButton.SetSize			( 105.0f, 50.0f );
			_filterButton.SetColliderSize	( 150.0f, 50.0f );
			_filterButton.SetPosition		(  75.0f, 37.0f );
			_filterButton.SetFontSize		( 16 );
			_filterButton.SetTextColor		( UIGlobal.NORMAL_TEXT_COLOR_WHITE );
			_filterButton.SetText			( context.message.fieldMessage.GetMessage( 604 ) );
			// Hidden at start even though the list view is shown first; Update makes it visible
			// only when the mode button switches back to the list.
			_filterButton.SetActive			( false );

			_modeChangeButton					= new LegacyUIRawImageButton( uiCreator );
			_modeChangeButton.SetParent			( _rectTransform );
			_modeChangeButton.SetAnchor			( RectTransformAnchor.Bottom | RectTransformAnchor.Right );
			_modeChangeButton.baseImage.SetImage( obj );
			_modeChangeButton.baseImage.SetUVPixel( 268, 250, 44, 44 );
			_modeChangeButton.baseImage.SetNinePatchBorder	( 21, 21, 21, 21 );
			_modeChangeButton.baseImage.SetColor( UIGlobal.IMAGE_COLOR_ORANGE );
			_modeChangeButton.SetTextColor		( UIGlobal.NORMAL_TEXT_COLOR_WHITE );
			_modeChangeButton.SetSize			(  90.0f, 50.0f );
			_modeChangeButton.SetColliderSize	( 120.0f, 80.0f );
			_modeChangeButton.SetPosition		( -62.0f, 37.0f );
			_modeChangeButton.SetFontSize		( 16 );
			_modeChangeButton.SetText			( context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_TOTAL_BUTTON ) );

			CreatePassiveList	();
			// True while the list view is current. The mode button's label names the other view.
			_isList				= true;
		}
		//
		// パッシブ合計
		//
		private void CreatePassiveTotal()
		{
			// Built only on the first switch to totals, sized from _rectTransform so it matches
			// the last SetSize.
			if( _passiveTotal == null )
			{
				_passiveTotal					= new UIPassiveTotal( _rectTransform, _context, _uiCreator );
				_passiveTotal.SetSize			( _rectTransform.sizeDelta.x, _rectTransform.sizeDelta.y );
			}
		}
		//
		// パッシブ一覧
		//
		private void CreatePassiveList()
		{
			if( _passiveList == null )
			{
				_passiveList					= new UIPassiveList( _rectTransform, _context, _uiCreator );
				_passiveList.SetSize			( _rectTransform.sizeDelta.x, _rectTransform.sizeDelta.y );
			}
		}

		//
		// 破棄
		//
		public void Destroy()
		{
			// Child UI is destroyed before the root GameObject that parents it. Null checks make
			// repeated calls harmless.
			if( _filterButton != null )
			{
				_filterButton.Destroy();
				_filterButton					= null;
			}

			if( _passiveTotal != null )
			{
				_passiveTotal.Destroy();
				_passiveTotal					= null;
			}

			if( _passiveList != null )
			{
				_passiveList.Destroy();
				_passiveList					= null;
			}

			if( _gameObject != null )
			{
				UnityEngine.GameObject.DestroyImmediate( _gameObject );
				_gameObject					= null;
			}
		}


		//
		// 更新
		//
		public void Update()
		{
			if( _passiveTotal != null )
			{
				_passiveTotal.Update			();
			}

			if( _passiveList != null )
			{
				_passiveList.Update				();
			}

			// A mode press takes priority; in that update the filter button is not checked.
			if( _modeChangeButton.GetPushedFlag() )
			{
				SoundManager.PlaySE				( 1004 );

				if( _isList )
				{
					CreatePassiveTotal			();
					_passiveTotal.SetActive		( true );
					_passiveList.SetActive		( false );
					_filterButton.SetActive		( false );
					_modeChangeButton.SetText	( _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_LIST_BUTTON )	);
				}
				else
				{
					CreatePassiveList			();
					// _passiveTotal exists here, because the totals view can only be current after
					// CreatePassiveTotal has run.
					_passiveTotal.SetActive		( false );
					_passiveList.SetActive		( true );
					_filterButton.SetActive		( true );
					_modeChangeButton.SetText	( _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_TOTAL_BUTTON ) );
				}

				// Reloads after the swap so a view created just now is filled before it is shown.
				SetPassive						();
				_isList							= !_isList;
			}
			else if( _filterButton.GetPushedFlag() )
			{
				SoundManager.PlaySE				( 1004 );
				if( pointerUpFilterButtonCallBack != null )
				{
					pointerUpFilterButtonCallBack();
				}
				return;
			}
		}
		//
		// パッシブを設定
		//
		public void SetPassive()
		{
			// Finds the current character by id and its saved status by NetworkId. Views not yet
			// created are skipped and are filled on the next switch.
			Character character	= _context.characterManager.GetUserById( _context.currentCharacterId );
			CharacterStatus characterStatus	= _context.saveData.GetCharacterStatus( character.NetworkId );
			if( _passiveTotal != null )
			{
				_passiveTotal.SetPassiveSkill	( characterStatus );
			}
			
			if( _passiveList != null )
			{
				_passiveList.SetPassiveSkill	( characterStatus );
			}
		}

		//
		// サイズ設定
		//
		public void SetSize(float width, float height)
		{
			// Stored so that views created later read the same size.
			_rectTransform.sizeDelta		= new Vector2( width, height );

			if( _passiveTotal != null )
			{
				_passiveTotal.SetSize			( _rectTransform.sizeDelta.x, _rectTransform.sizeDelta.y );
			}

			if( _passiveList != null )
			{
				_passiveList.SetSize			( _rectTransform.sizeDelta.x, _rectTransform.sizeDelta.y );
			}
		}

		//
		// アクティブ
		//
		public void SetActive(bool b)
		{
			_gameObject.SetActive( b );
		}

		//
		// アクティブ
		//
		public bool IsActive()
		{
			return _gameObject.activeSelf;
		}
		//
		// イベントステートのおかげで操作可能かどうか切り替える
		//
		public void TotalizedEnableStatedChanged(bool b)
		{
			// The event-state switch calls SetEnableControl on both buttons, while the next method
			// calls SetEnableControlReserve.
			_filterButton.SetEnableControl( b );
			_modeChangeButton.SetEnableControl( b );
		}

		//
		// ボタン操作可能かどうか切り替え
		//
		public void SetEnableControl(bool b)
		{
			_filterButton.SetEnableControlReserve( b );
			_modeChangeButton.SetEnableControlReserve( b );
		}
		//
		// ソートフィルター設定
		//
		public void SetFilterList( SortFilterTypeData[] filterList )
		{
			// Filters live in the list view, which the constructor always creates. They apply on
			// the next SetPassive.
			_passiveList.SetFilterList( filterList );
		}

		public SortFilterTypeData[] GetFilterList ()
		{
			return _passiveList.GetFilterList();
		}
		//
		// ループアニメーションを更新
		//
		public void UpdateLoopAnimation	(float t)
		{
			if( _passiveList != null )
			{
				_passiveList.UpdateLoopAnimation	(t);
			}

			if( _passiveTotal != null )
			{
				_passiveTotal.UpdateLoopAnimation	(t);
			}
		}
	}

	public class UIPassiveSkillItemData
	{
		public enum SkillType
		{
			Common,
			Job,
			Equip,

			Max,
		}

		/// <summary>
		/// allIndex is the row's creation order. typeText and passiveName form the label.
		/// UIPassiveList sets jobName only for skill rows, not for equipment rows.
		/// </summary>
		public int				allIndex;
		public UIPassiveSkillItemData.SkillType	type;
		public string			typeText;
		public string			jobName;
		public string			passiveName;
	}
}
