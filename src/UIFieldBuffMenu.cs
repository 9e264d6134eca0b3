/*
 * Side panel that slides in from the left and shows the active field and bond buffs in a scrolling
 * list with a back button. UpdateItemList flattens both buff lists into one UIFieldBuffData row
 * per ability effect found in master data. A fixed pool of 20 row views is created once, and each
 * view is filled through the UpdateItem callback. Opening disables input on this panel and on the
 * controller until the open animation ends. Closing disables this panel and gives input back to
 * the controller. LocateObjects repositions everything against the screen edges, both at
 * construction and on a screen size change.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace Briletro
{
	public class UIFieldBuffMenu : IUIAnimationOpen, IUIAnimationClose, IUIAnimationLoop, LegacyUITableViewListener
	{
		public const int PanelWidth = 160;
		
		/// <summary>
		/// Extra width added to the background beyond the panel width, and also the vertical gap
		/// left above the scroll area.
		/// </summary>
		private const int PanelImageSurplus = 50;
		private const int PanelImageWidth = 210;
		public const int Width = 160;
		public const int Height = 560;
		/// <summary>
		/// Number of row views created once in the constructor and reused for all data rows.
		/// </summary>
		const int ScrollItemNum = 20;
		public const int ScrollAreaWidth = 160;
		public const int ScrollAreaHeight = 560;
		/// <summary>
		/// Panel width plus the screen's left coordinate. LocateObjects recomputes it and uses it
		/// to size the panel and the background.
		/// </summary>
		float CloseOffsetX = PanelWidth;
		
		ImproveUISidePanelController _controller;
		FieldMessageResource _message;
		LegacyUIAnimationObjectNew _animObject;
		LegacyUIRawImage _baseImage;
		LegacyUIListBase<UIFieldBuffData, LegacyUIFieldBuff> _scrollArea;
		ImproveUISideMenuButton _backButton;
		
		public UIFieldBuffMenu( UICanvas uiCanvas, ImproveUISidePanelController controller, FieldMessageResource message, LegacyUICreator uiCreator )
		{
			_controller = controller;
			_message = message;
			
			_animObject = new LegacyUIAnimationObjectNew( uiCanvas.canvasTransform, "FieldBuffMenu" );
			_animObject.SetAnimationType( LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft );
			_animObject.SetAnchor( RectTransformAnchor.Left );
			_animObject.SetActive( false );
			_animObject.SetOpenObject( this );
			_animObject.SetCloseObject( this );
			_animObject.SetLoopObject( this );
			
			RectTransform rootRectTransform = _animObject.GetTransform();
			
			_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator );
			_baseImage.SetParent( _animObject.GetTransform() );
			_baseImage.SetColor( new Color32( 23, 22, 16, 255 ) );
			_baseImage.SetUVPixel( 0, 0, 64, 64);
			_baseImage.SetNinePatchBorder( 1.0f, 1.0f, 1.0f, 1.0f );
			
			Object icon = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);
			_backButton  = new ImproveUISideMenuButton( _animObject.GetTransform(), message, uiCreator );
			_backButton.SetAnchor( RectTransformAnchor.UpperLeft );
			_backButton.SetPosition( 80.0f, 42.0f );
			_backButton.SetIconTexture( icon );
			_backButton.SetIconUVPixel( 368, 144 );
			_backButton.SetText( _message.fieldMessage.GetMessage(10001) );
			
			_scrollArea = new LegacyUIListBase<UIFieldBuffData, LegacyUIFieldBuff>(rootRectTransform, "ScrollArea" );
			_scrollArea.CreateScrollAreaObject( LegacyUIScrollbar.ScrollDirection.Vertical, ScrollAreaWidth, 40, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator );
			_scrollArea.SetAnchor( RectTransformAnchor.Left );
			// This initial position is replaced by LocateObjects at the end of the constructor.
			_scrollArea.SetPosition( _scrollArea.GetScrollAreaSize().x * 0.5f, -_scrollArea.GetScrollAreaSize().y * 0.5f - PanelImageSurplus );
			// The list calls UpdateItem with a pool index and a data index whenever a pooled view
			// needs data.
			_scrollArea.updateItemCallBack = UpdateItem;
			_scrollArea.SetReuse(true);
			//画面に表示できるだけのリスト項目を生成する
			CreateMenuItems( ScrollItemNum, uiCreator );
			
			LocateObjects();
		}
		
		public void Destroy()
		{
			if (null != _scrollArea)
			{
				_scrollArea.Destroy();
				_scrollArea = null;
			}
			
			if (null != _backButton)
			{
				_backButton.Destroy();
				_backButton = null;
			}
			
			if (null != _baseImage)
			{
				_baseImage.Destroy();
				_baseImage = null;
			}
			
			if (null != _animObject)
			{
				_animObject.Destroy();
				_animObject = null;
			}
		}
		
		public void Update()
		{
			// Only active views get UpdateBuff, so unused pool slots are skipped before the list
			// itself updates.
			for(int i = 0; i < _scrollArea.GetItemCount(); i++){
				if(_scrollArea.GetItem(i).IsActive()){
					_scrollArea.GetItem(i).UpdateBuff();
				}
			}
			_scrollArea.Update();
		}
		
		public bool GetPushedFlagBackButton()
		{
			return _backButton.GetPushedFlag();
		}
		
		public void SetActive( bool b )
		{
			_animObject.SetActive( b );
		}
		
		public bool IsActive()
		{
			return _animObject.IsActive();
		}
		
		public bool IsAnimation()
		{
			return _animObject.IsAnimation();
		}
		
		public void TotalizedEnableStatedChanged( bool b )
		{
			_scrollArea.SetScrollAreaEnabled( b );
			_scrollArea.SetEnableControl( b );
		}
		
		public void SetEnableControl( bool b )
		{
			_scrollArea.SetScrollAreaEnabled( b );
			_scrollArea.SetEnableControl( b );
		}
		
		public void CalledChangedScreenSize()
		{
			LocateObjects();
		}
		
		public void UpdateItem( int startIndex, int allIndex )
		{
			LegacyUIFieldBuff item = _scrollArea.GetItem( startIndex );
			UIFieldBuffData data = _scrollArea.GetData( allIndex );
			
			// The view's tag records the row's allIndex from the data.
			item.tag = data.allIndex;
			
			item.SetBuff( data );
		}
		
		public void UpdateItemList( ActiveFieldBuff fieldBuff, ActiveBondBuff bondBuff, MasterDatas masterDatas )
		{
			// Rows are rebuilt from scratch on each call, with field buff rows placed first and
			// bond buff rows after them.
			_scrollArea.ClearData();
			
			for (int i = 0; i < fieldBuff.buffList.Count; i++)
			{
				ActiveFieldBuffData data = fieldBuff.buffList[i];
				// One buff can expand into several rows, one per ability effect, and a buff with
				// no effect list adds none. Example: field buffs with 2 and 3 effects plus a bond
				// buff with 1 effect give 6 rows.
				List<AbilityEffectData> effectList = masterDatas.masterAbilityEffectData.GetById(data.fieldBuffId);
				if(effectList != null){
					for(int j = 0; j < effectList.Count; j++){
						UIFieldBuffData d = new UIFieldBuffData();
						d.buffType = UIFieldBuffData.BuffType.FieldBuff;
						d.fieldBuff = data;
						d.abilityEffect = effectList[j];
						_scrollArea.AddData(d);
					}
				}
			}
			
			for (int i = 0; i < bondBuff.buffList.Count; i++)
			{
				ActiveBondBuffData data = bondBuff.buffList[i];
				List<AbilityEffectData> effectList = masterDatas.masterAbilityEffectData.GetById(data.bondBuffId);
				if(effectList != null){
					for(int j = 0; j < effectList.Count; j++){
						UIFieldBuffData d = new UIFieldBuffData();
						d.buffType = UIFieldBuffData.BuffType.BondBuff;
						d.bondBuff = data;
						d.abilityEffect = effectList[j];
						_scrollArea.AddData(d);
					}
				}
			}
			
			_scrollArea.InitList();
			SetPrevScrollPosition();
		}
		
		/// <summary>
		/// Pointer events from rows are not acted on. These empty bodies only satisfy
		/// LegacyUITableViewListener.
		/// </summary>
		public void OnPointerDown( PointerEventData e, int viewIndex )
		{
		}

		public void OnPointerUp( PointerEventData e, int viewIndex )
		{
		}
		
		public void StartOpenAnimation()
		{
			// With PanelWidth at 160, the panel rests at x 80 and the offset of minus 80 starts
			// the slide at x 0.
			_animObject.SetPosition( PanelWidth * 0.5f, 0.0f );
			_animObject.SetAnimationOffset( new Vector2( -PanelWidth * 0.5f, 0.0f ) );
			_animObject.StartOpenAnimation();
			
			// Both this panel and the controller stay disabled during the slide, and
			// EndOpenAnimation re-enables only this panel.
			TotalizedEnableStatedChanged( false );
			_controller.TotalizedEnableStatedChanged( false );
		}
		
		public void UpdateOpenAnimation( float t )
		{
			// Moves from the offset start to the rest position. BackEaseOut carries the panel
			// slightly past the rest point before it settles.
			Vector2 pos = MathHelper.Lerp( _animObject.GetRootPosition() + _animObject.GetAnimationOffset(), _animObject.GetRootPosition(), EaseHelper.BackEaseOut(t) );
			_animObject.SetAnimationPosition( pos );
		}
		
		public void EndOpenAnimation()
		{
			TotalizedEnableStatedChanged( true );
		}
		
		public void StartCloseAnimation()
		{
			// Close moves the panel back by the same offset it opened from.
			_animObject.SetAnimationOffset( new Vector2( -PanelWidth * 0.5f, 0.0f ) );
			_animObject.StartCloseAnimation();
			
			TotalizedEnableStatedChanged( false );
			// The controller regains input as soon as the close starts, while this panel stays
			// disabled.
			_controller.TotalizedEnableStatedChanged( true );
		}
		
		public void UpdateCloseAnimation( float t )
		{
			// Reverses the open path, moving from the rest position out to the offset, with
			// BackEaseIn pulling back slightly before it leaves.
			Vector2 pos = MathHelper.Lerp( _animObject.GetRootPosition(), _animObject.GetRootPosition() + _animObject.GetAnimationOffset(), EaseHelper.BackEaseIn(t) );
			_animObject.SetAnimationPosition( pos );
		}
		
		public void UpdateLoopAnimation( float t )
		{
			_scrollArea.UpdateLoopAnimation( t );
		}
		
		void CreateMenuItems( int num, LegacyUICreator uiCreator )
		{
			_scrollArea.CreateMenuItems( num );
			
			RectTransform content = _scrollArea.GetContentRectTransform();
			
			for ( int i = 0; i < num; ++i )
			{
				LegacyUIFieldBuff item = null;
				
				// Only the first view is built from scratch. Every later one is cloned from its
				// GameObject, so index 0 must exist before the loop reaches index 1.
				if ( i < 1 )
				{
					item = new LegacyUIFieldBuff( content, _message );
					item.CreateObjects(uiCreator);
				}
				else
				{
					GameObject obj = Object.Instantiate(_scrollArea.GetItem(0).gameObject);
					item = new LegacyUIFieldBuff( _message );
					item.Duplicate( content, obj );
				}
				
				_scrollArea.AddScrollItem( item );
			}
		}
		
		void SetPrevScrollPosition()
		{
			_scrollArea.SetPrevScrollPosition();
		}
		
		void LocateObjects()
		{
			// Uses the screen height plus one, and the left and top coordinates offset every
			// element placed below.
			float screenHeight = UIGlobal.uiScreen.getHeight()+1;
			float ofsX = UIGlobal.uiScreen.coords.getLeftX();
			float ofsY = UIGlobal.uiScreen.coords.getTopY();
			float y = UIGlobal.uiScreen.coords.getTopY();
			
			// Example: with a left coordinate of 20, the panel is 180 wide and centred at x 90,
			// and the background is 230 wide and shifted 25 to the left.
			CloseOffsetX = PanelWidth + ofsX;
			_animObject.SetSize( CloseOffsetX, screenHeight );
			_animObject.SetPosition( CloseOffsetX * 0.5f, 0.0f );
			
			_baseImage.SetSize( CloseOffsetX + PanelImageSurplus, screenHeight );
			_baseImage.SetPosition( -PanelImageSurplus * 0.5f, 0.0f );
			
			_scrollArea.SetPosition( ofsX + _scrollArea.GetScrollAreaSize().x * 0.5f, -ofsY - _scrollArea.GetScrollAreaSize().y * 0.5f - PanelImageSurplus );
			
			// Same 80, 42 placement as the constructor, shifted by the screen's left and top
			// coordinates.
			_backButton.SetPosition( ofsX + 80.0f, y + 42.0f );
		}
	}
}
