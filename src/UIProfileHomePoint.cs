/*
 * Shows the home point entry of a profile: a name label on the left and, to its right, a world map
 * icon whose texture region is chosen per map. The constructor builds both widgets, and Duplicate
 * binds them on a cloned object by child order. SetMapId looks a map id up through the map and
 * world map master data to find a cell in the icon atlas. Destroy removes the image and the label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	public class UIProfileHomePoint
	{
		const float IconWidth = 104.0f;
		const float IconHeight = 104.0f;

		/// <summary>ゲームオブジェクト</summary>
		GameObject _gameObject;
		RectTransform _rectTransform;

		/// <summary>地図画像</summary>
		LegacyUIRawImage _mapImage;
		/// <summary>ステータス表示テキスト</summary>
		CustomText _nameText;

		public UIProfileHomePoint( RectTransform parent, StatusMenuContext context, LegacyUICreator uiCreator )
		{
			CreateObjects( parent, context, uiCreator );
		}

		public void Destroy()
		{
			if( _mapImage != null ) {
				_mapImage.Destroy();
				_mapImage = null;
			}
			if( _nameText != null ) {
				GameObject.DestroyImmediate( _nameText.gameObject );
				_nameText = null;
			}
		}

		/// <summary>
		/// Create objects.
		/// </summary>
		private void CreateObjects( RectTransform parent, StatusMenuContext context, LegacyUICreator uiCreator )
		{
			_gameObject = new GameObject( "ProfileHomePoint" );
			_rectTransform = _gameObject.AddComponent<RectTransform>();
			_rectTransform.SetParent( parent, false );
			_rectTransform.SetAnchor( RectTransformAnchor.TopLeft );

			// The map image is created before the label, and Duplicate relies on that child order.
			_mapImage = new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect,uiCreator );
			_mapImage.SetParent( _rectTransform );
			_mapImage.SetImage( UIResource.getResource( UIResource.NUM.WORLDMAP_ICON ) );
			_mapImage.SetSize( 80.0f,80.0f );
			_mapImage.SetPosition( 110.0f,0.0f );
			
			// create status name text 
			_nameText = uiCreator.CreateClipRectText();
			_nameText.rectTransform.SetAnchor( RectTransformAnchor.Left );
			_nameText.alignment = TextAnchor.MiddleLeft;
			_nameText.transform.SetParent( _rectTransform,false );
			_nameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_nameText.SetFontSize( 20 );
			_nameText.rectTransform.anchoredPosition = new Vector2(0,0);
			_nameText.text = context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PROFILE_MENU_HOME_POINT );
		}

		public void Duplicate( RectTransform parent, GameObject res )
		{
			_gameObject = res;
			_rectTransform = res.GetComponent<RectTransform>();
			_rectTransform.SetParent( parent, false );
			
			int i = 0;
			Transform trans = res.transform;
			_mapImage = new LegacyUIRawImage( trans.GetChild( i ).GetComponent<RawImage>() ); i++;
			_nameText = trans.GetChild(i).GetComponent<CustomText>(); i++;
		}

		public GameObject GetGameObject()
		{
			return _gameObject;
		}

		public void SetPosition( float x, float y )
		{
			_rectTransform.anchoredPosition = new Vector2( x,y );
		}

		/// <summary>
		/// Looks up the map, then the world map entry for its placeId; if either lookup returns
		/// null, the icon keeps its current region.
		/// </summary>
		public void SetMapId( int mapId, MasterDatas masterDatas )
		{
			MapData currentMapData = masterDatas.masterMapData.GetById( mapId );
			
			if( currentMapData != null ) {
				WorldMapData currentWorldMapData = masterDatas.masterWorldMapData.GetById( currentMapData.placeId );

				if( currentWorldMapData != null ) {
					// The atlas holds 9 cells of 104 pixels per row, and indexing starts one row
					// down. For example, world map id 12 gives cell 11, so x = 2 * 104 = 208 and y
					// = 1 * 104 + 104 = 208.
					int x = ( ((currentWorldMapData.id-1) % 9) * 104);
					int y = ( ((currentWorldMapData.id-1) / 9 ) * 104 ) + (int)IconHeight;
					_mapImage.SetUVPixel( x,y,104,104 );
				}
			}	
	
		}

	}

}
