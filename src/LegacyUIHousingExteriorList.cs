/*
 * Builds the housing exterior parts list. A data type pairs a room part with its unlock data and
 * unlock state, a 512x74 row draws the name, lock and cost, and a scroll list requests nine rows
 * and tracks the chosen part. The list constructor creates the scroll area and the row pool, and
 * InitList(current_data) then seeds the current selection. Pointer releases are hit-tested against
 * each active row's base image, and a new pick moves the selection frame and updates selectData.
 * Entries are compared by partsData.id, so two entries with the same id count as the same choice.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro {
    public class UiHousingExteriorData
    {
        public HousingRoomData partsData;
        public HousingRoomUnlockData unlockData;
        /// <summary>
        /// Not set by the constructor, so it is false until assigned; while it is false, SetData
        /// shows the locked look.
        /// </summary>
        public bool IsUnlock;

        public UiHousingExteriorData( HousingRoomData master ,HousingRoomUnlockData unlock_data)
        {
            partsData = master;
            unlockData = unlock_data;
        }

    }

	public class LegacyUIHousingExteriorListItem : LegacyUITableViewItemBase {
		public const int BASE_SIZE_X = 512;
		public const int BASE_SIZE_Y = 74;
		private const int NAME_SIZE_X = 376;
		private const int COST_POS_X = 154;

		private LegacyUIRawImage _baseImage;
		private CustomText _nameText;
		private LegacyUIRawImage _lockIcon;
		private LegacyUIRawImage _coinIcon;
		private CustomText _costValueText;

		private LegacyUIRawImage _selectFrame;
		
		private Message _message;

		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public LegacyUIHousingExteriorListItem( RectTransform parent , FieldMessageResource message) : base( parent ) {

			_message = message.housingNpcuiMessage;

			this.rectTransform.SetAnchor( RectTransformAnchor.MiddleLeft );

		}

		/// <summary>
		/// 複製用コンストラクタ.
		/// </summary>
		public LegacyUIHousingExteriorListItem(FieldMessageResource message) { 
			_message = message.housingNpcuiMessage;

		}

		/// <summary>
		/// オブジェクト生成.
		/// </summary>
		public void CreateObjects( LegacyUICreator uiCreator ) {

			Object resource			= UIResource.getResource( UIPreset.GetCommonTexture() );
            Color labelColor        = UIPreset.GetNormalTextColor();

            //----------------------------------------
			// 元画像.
			//----------------------------------------
			_baseImage = new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator );
			_baseImage.SetParent( this.rectTransform );
			_baseImage.SetImage( resource );
			_baseImage.SetUVPixel( 512, 88, 56, 56 );
			_baseImage.SetNinePatchBorder( 24, 24, 24, 24);
			// The base and the select frame share the row's size and position, so the frame
			// overlays the row exactly.
			_baseImage.SetSize( BASE_SIZE_X, BASE_SIZE_Y );
			_baseImage.SetPosition( 0, 0 );

			//----------------------------------------
			// 名前.
			//----------------------------------------
			_nameText = uiCreator.CreateClipRectText();
			_nameText.alignment = TextAnchor.MiddleLeft;
			_nameText.transform.SetParent( this.rectTransform, false );
            _nameText.color = labelColor;

			_nameText.SetFontSize( 22 );

			_nameText.rectTransform.anchoredPosition = Vector2.zero;
			_nameText.rectTransform.sizeDelta = new Vector2( NAME_SIZE_X, 22 );

			//----------------------------------------
			// 解放アイコン.
			//----------------------------------------
			_lockIcon = new LegacyUIRawImage( LegacyUIRawImage.ImageType.ClipRect, uiCreator );
			_lockIcon.SetParent( this.rectTransform );
			_lockIcon.SetImage( resource );
			_lockIcon.SetUVPixel( 402, 983, 29, 38 );
			_lockIcon.SetSize( 29, 38 );
			_lockIcon.SetPosition( -212, 0 );

			//----------------------------------------
			// コインアイコン.
			//----------------------------------------
			_coinIcon = new LegacyUIRawImage( LegacyUIRawImage.ImageType.ClipRect, uiCreator );
			_coinIcon.SetParent( this.rectTransform );
			_coinIcon.SetImage( resource );
			_coinIcon.SetUVPixel( 994, 505, 28, 28 );
			_coinIcon.SetSize( 30, 30 );
			_coinIcon.SetPosition( 86, 0 );

			//----------------------------------------
			// 必要金額.
			//----------------------------------------
			_costValueText = uiCreator.CreateClipRectText();
			_costValueText.alignment = TextAnchor.MiddleLeft;
			_costValueText.transform.SetParent( this.rectTransform, false );
            _costValueText.color = labelColor;
			
			_costValueText.SetFontSize( 22 );
			
			_costValueText.rectTransform.anchoredPosition = new Vector2( COST_POS_X, 0 );
			_costValueText.rectTransform.sizeDelta = new Vector2( 100, 22 );


			//----------------------------------------
			// 選択.
			//----------------------------------------
			_selectFrame = new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator );
			_selectFrame.SetParent( this.rectTransform );
			_selectFrame.SetImage( resource );
			_selectFrame.SetUVPixel( 736, 88, 56, 56 );
			_selectFrame.SetNinePatchBorder( 24, 24, 24, 24);
			_selectFrame.SetSize( BASE_SIZE_X, BASE_SIZE_Y );
			_selectFrame.SetPosition( 0, 0 );

		}
		
		/// <summary>
		/// Duplicate( Copy ).
		/// </summary>
		public void Duplicate( RectTransform parent, GameObject res ) {			
            // The clone already holds the six children built by CreateObjects, so only the
            // references are rebound and nothing is restyled.
            _parent		 = parent;
			this.gameObject				= res;
			this.rectTransform			= res.GetComponent<RectTransform>();
			this.rectTransform.SetParent( parent, false );
			int                 counter = 0;
			Transform			child   = res.transform;

			_baseImage		= new LegacyUIRawImage( child.GetChild( counter ++ ).GetComponent<RawImage>() );
			_nameText		= child.GetChild( counter ++ ).GetComponent<CustomText>();
			_lockIcon		= new LegacyUIRawImage( child.GetChild( counter ++ ).GetComponent<RawImage>() );
			_coinIcon		= new LegacyUIRawImage( child.GetChild( counter ++ ).GetComponent<RawImage>() );
			_costValueText	= child.GetChild( counter ++ ).GetComponent<CustomText>();
			_selectFrame	= new LegacyUIRawImage( child.GetChild( counter ++ ).GetComponent<RawImage>() );
        }
		
		/// <summary>
		/// ボタンが押されたかのチェック.
		/// </summary>
		/// <returns>The pushed button.</returns>
		public bool GetPushedButton( PointerEventData e ) {
			bool isValid = false;

			// Only the base image rectangle counts, which makes the whole row the hit area;
			// pressEventCamera makes the test use the camera the press came from.
			if( RectTransformExtension.RectangleContainsScreenPoint( _baseImage.GetRectTransform(), e.position, e.pressEventCamera ) ) {
				isValid = true;
			}

			return isValid;
		}

		public void SetData(UiHousingExteriorData data)
		{
			// Both branches set the state of every element they touch, so the result does not
			// depend on what the row showed before.
			if (data.IsUnlock)
			{
				_baseImage.SetColor( Color.white );
				_lockIcon.SetActive( false );
				_coinIcon.SetActive( false );
				_costValueText.SetActive( false );
			}
			else
			{
				// Locked rows are darkened to a 174 gray (100+74).
				_baseImage.SetColor( new Color32( 100+74, 100+74, 100+74, 255 ) );
				_lockIcon.SetActive( true );
				_coinIcon.SetActive( true );
				_costValueText.SetActive( true );
				// Message 10024 is a template whose placeholder is replaced with the unlock cost,
				// so unlockData must be non-null for locked entries.
				_costValueText.text = TextUtil.Replace( _message.GetMessage(10024) , data.unlockData.unlockCost.ToString() );
			}
			// The name is set in both states.
			_nameText.text = data.partsData.viewName;
		}

		public void SetSelectFrameActive(bool b) {
			_selectFrame.SetActive(b);
		}
		
	}

	public class LegacyUIHousingExteriorList : LegacyUIListBase<UiHousingExteriorData, LegacyUIHousingExteriorListItem>, LegacyUITableViewListener {
		private const int ScrollAreaWidth = 512;
		private const int ScrollAreaHeight = 382;
		
		/// <summary>
		/// Id of the part currently chosen; SelectItem compares against it to ignore repeat taps.
		/// </summary>
		private int											_currentPartsMasterId;
		private UiHousingExteriorData						_selectData;
		
		public UiHousingExteriorData selectData{ get{return _selectData;} }
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public LegacyUIHousingExteriorList(  UICanvas uiCanvas, LegacyUICreator uiCreator, FieldMessageResource message ) : base( uiCanvas.canvasTransform, "ExteriorList" ) {
			CreateScrollAreaObject( ScrollAreaWidth, 74, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator );
			CreateListObject( uiCreator,message );
			InitList();
		}
		
		/// <summary>
		/// Creates list children.
		/// </summary>
		private void CreateListObject(  LegacyUICreator uiCreator,FieldMessageResource message ) {
			
			// Requests nine rows from the base. The loop builds showMenuNum of them, the first
			// from scratch and the rest as Instantiate clones of row 0, so row 0 must exist before
			// any cloning.
			base.CreateMenuItems( 9 );
			
			RectTransform contentRT = _scrollArea.GetContentRectTransform();
			
			for ( int i = 0; i < showMenuNum; i ++ ) {
				LegacyUIHousingExteriorListItem item;
				if ( i == 0 ) {
					item = new LegacyUIHousingExteriorListItem( contentRT, message );
					item.CreateObjects( uiCreator );
				} else {
					GameObject copyRes = GameObject.Instantiate( _itemList[0].gameObject );
					item = new LegacyUIHousingExteriorListItem( message );
					item.Duplicate( contentRT, copyRes );
				}
				// Each row is registered with both the scroll area and _itemList, and _itemList is
				// what OnPointerUp and SelectItem iterate.
				_scrollArea.AddItem( item );
				_itemList.Add( item );
			}
		}

		/// <summary>
		/// リストの更新コールバック.
		/// </summary>
		public override void UpdateItem ( int startIndex, int allIndex ) {
			base.UpdateItem ( startIndex, allIndex );
		}
		
		/// <summary>
		/// リストの初期化.
		/// </summary>
		public void InitList( UiHousingExteriorData current_data ) {

			// Seeds the selection from the caller; current_data must be non-null because its
			// partsData.id is read. No selection frame is switched on here.
			base.InitList();

			this._selectData                  = current_data;

			_currentPartsMasterId = current_data.partsData.id;
		}

		/// <summary>
		/// OnPointerDownコールバック.
		/// </summary>
		public void OnPointerDown( PointerEventData e, int viewIndex ) {
			
		}
		
		/// <summary>
		/// OnPointerUpコールバック.	
		/// </summary>
		public void OnPointerUp( PointerEventData e, int viewIndex ) {
			// リストボタンの押下チェック.
			for ( int i = 0; i < _itemList.Count; i ++ ) {
				LegacyUIHousingExteriorListItem item = _itemList[i];
				if( !item.IsActive() ) {
					continue;
				}
				// The sound plays on any hit, even when SelectItem then ignores a repeat of the
				// current part.
				if( item.GetPushedButton( e ) ) {
					SoundManager.PlaySE( 1004 );
					SelectItem( item );
					break;
				}
			}
		}


		private void SelectItem( LegacyUIHousingExteriorListItem ui_item ){
			
			// The tapped row's startIndex is used as the index into _dataList. _selectData is
			// assigned before the repeat check, so it is refreshed even when the method returns
			// early.
			this._selectData                  = _dataList[ui_item.startIndex];
			
			int selectKey                     = _selectData.partsData.id;
			
			// 既に選択している項目を選択した時は動作しない.
			if( selectKey == _currentPartsMasterId ) {
				return;
			}
			_currentPartsMasterId  = selectKey;
			
			// 前回選択した項目を無効にする.
			for ( int i = 0; i < _itemList.Count; i ++ ) {
				_itemList[i].SetSelectFrameActive(false);
			}
			
			ui_item.SetSelectFrameActive(true);
			
			return;
		}

	}
}
