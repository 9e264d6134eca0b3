/*
 * Wraps one Unity Canvas that sits under a shared main canvas, is sorted by its layer number, and
 * owns the parts placed on it. The constructor builds the canvas object and sizes its virtual
 * coordinate system. create() asks the UI creator for a widget, wraps it in a parts object,
 * parents it to this canvas and registers it. update() ticks every registered part and adds up
 * elapsed milliseconds, which getElapsedTime() exposes. UICanvasManager calls deleteAll() to
 * finalize the parts and then destroy() to remove the canvas object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	public class UICanvas
	{
		/// <summary>
		/// Depth step per sorting order; the canvas z is set to minus sortingOrder times this
		/// value, so layer 14 sits at z = -1400.
		/// </summary>
		public const int SORT_OFFSET = 100;
		public const int EACH_BLOCK_SIZE = 640;
		// Canvas番号の別名
		public static class Element { public const int AdvapakoCardMenu = 14; }
		public static class Name { public const int _019_MessageAndPopup = 19; }

		/// <summary>
		/// Milliseconds summed over update() calls since construction; it is never reset.
		/// </summary>
		private int elapsedTime;

		public RectTransform  canvasTransform;
		public Canvas         canvas;
		private GameObject    canvasObj;
		Camera                worldCamera;

		public enum PARTS_TYPE
		{
			BUTTON               = 0,
			BUTTON_DRAGGABLE     = 1,
			TEXT                 = 2,
			RUBY_TEXT            = 3,
			IMAGE                = 4,
			NINE_PATCH           = 5,
			NUMBER               = 6
		}

		LegacyUICreator       uiCreator;
		public List<CanvasPartsBase> partsList = new List<CanvasPartsBase>();
		UICoordinateSystem    coords = new UICoordinateSystem();

		public UICanvas( int layer, Camera camera, Canvas mainCanvas, LegacyUICreator uiCreator)
		{
			calledFromConstructor( layer, camera, mainCanvas, uiCreator);
		}

		public int getElapsedTime()
		{
			return elapsedTime;
		}

		public UICoordinateSystem getCoords()
		{
			return coords;
		}

		public void update( int milliseconds)
		{
			for( int i = 0, count = partsList.Count; i < count; i++)
			{
				partsList[i].update();
			}

			elapsedTime += milliseconds;
		}

		void calledFromConstructor( int layer, Camera camera, Canvas mainCanvas, LegacyUICreator uiCreator)
		{
			worldCamera = camera;
			this.uiCreator = uiCreator;

			// new Canvasオブジェクト
			canvasObj = new GameObject();
			canvasObj.layer = (int) ObjectLayer.LAYER_ENUM.UI;
			canvas      = canvasObj.AddComponent<Canvas>();

			canvasTransform = canvas.transform as RectTransform;
			canvasTransform.SetParent( mainCanvas.transform, false);
			canvas.overrideSorting = true;
			canvas.sortingOrder    = layer;
			canvasTransform.SetAnchor( RectTransformAnchor.TopLeft);
			// A negative z in proportion to sortingOrder separates the canvases in depth as well
			// as in sort order.
			canvasTransform.anchoredPosition3D = new Vector3( 0,0,0 + -canvas.sortingOrder*SORT_OFFSET );
			canvasTransform.sizeDelta = Vector2.zero;
			// The virtual size is computed only here; after an orientation change
			// setLandscapeOrPortlait() must run again, and UICanvasManager forwards that call to
			// each existing canvas.
			setLandscapeOrPortlait();
		}

		public Camera getWorldCamera()
		{
			return worldCamera;
		}
		public int getOrderInLayer()
		{
			return canvas.sortingOrder;
		}

		public void setLandscapeOrPortlait()
		{
			coords.calculateVirtualScreenSize(
				Hardware.IsLandscape(),
				UIGlobal.MINIMUM_WIDTH,
				UIGlobal.MINIMUM_HEIGHT );
		}



		public int getOffsetX()
		{
			return coords.getOffsetX();
		}
		public int getOffsetY()
		{
			return coords.getOffsetY();
		}

		public int getWidth()
		{
			return coords.getWidth();
		}
		public int getWidthWithoutOffset()
		{
			// Subtracting the negated offset adds it, so a width of 1280 with an offset of 40
			// returns 1320.
			return coords.getWidth() - -coords.getOffsetX();
		}
		public int getHeight()
		{
			return coords.getHeight();
		}
		public int getHeightWithoutOffset()
		{
			return coords.getHeight() - -coords.getOffsetY();
		}

		/// <summary>
		/// IMAGE, NINE_PATCH and NUMBER all wrap their RawImage in CanvasPartsImage and differ only
		/// in the creator method that builds it.
		/// </summary>
		public CanvasPartsBase create( PARTS_TYPE type)
		{
			GameObject gameObject = null;
			CanvasPartsBase parts = null;
			switch( type)
			{
				case PARTS_TYPE.BUTTON:
					CanvasPartsButtonComponent button = uiCreator.CreateButton();
					gameObject = button.gameObject;
					parts = new CanvasPartsButton( this, gameObject, button, false);
					break;
					
				case PARTS_TYPE.BUTTON_DRAGGABLE:
					CanvasPartsButtonDraggableComponent drag_button = uiCreator.CreateDragButton();
					gameObject = drag_button.gameObject;
					parts = new CanvasPartsButton( this, gameObject, drag_button, true);
					break;
					
				case PARTS_TYPE.TEXT:
					CustomText text = uiCreator.CreateText();
					gameObject = text.gameObject;
					parts = new CanvasPartsText( this, gameObject, text);
					break;
					
				case PARTS_TYPE.RUBY_TEXT:
					LegacyUIText ruby_text = uiCreator.CreateRubyText();
					gameObject = ruby_text.gameObject;
                    parts = new CanvasPartsRubyText( this, gameObject, ruby_text);
					break;
					
				case PARTS_TYPE.IMAGE:
					RawImage image = uiCreator.CreateRawImage();
					gameObject = image.gameObject;
					parts = new CanvasPartsImage( this, gameObject, image);
					break;
					
				case PARTS_TYPE.NINE_PATCH:
					RawImage ninePatch = uiCreator.CreateNinePatchRawImage();
					gameObject = ninePatch.gameObject;
					parts = new CanvasPartsImage( this, gameObject, ninePatch);
					break;
					
				case PARTS_TYPE.NUMBER:
					RawImage uiNumber = uiCreator.CreateNumberRawImage();
					gameObject = uiNumber.gameObject;
					parts = new CanvasPartsImage( this, gameObject, uiNumber);
					break;
			}

			// Partsをセット
			parts.rectTransform.SetParent( canvasTransform, false);

			// このCanvasの管理リストに入れる
			this.add( parts);

			return parts;
		}
		/// <summary>
		/// There is no duplicate check, so a part added twice is updated twice per frame.
		/// </summary>
		public void add( CanvasPartsBase newParts)
		{
			partsList.Add( newParts);
		}
		public void delete( CanvasPartsBase delParts)
		{
			if( delParts == null)
			{
				return;
			}
			// The part is removed before Finalization so update() stops reaching it; List.Remove
			// drops only the first match.
			partsList.Remove( delParts);
			delParts.Finalization();
		}
		public void deleteAll()
		{
			// Every part is finalized first, then the list is cleared in one step instead of
			// removing entries one by one.
			for( int i = 0, count = partsList.Count ; i < count ; i++)
			{
				partsList[i].Finalization();
			}
			partsList.Clear();
		}
		public void destroy()
		{
			// Destroys the canvas GameObject, and Unity takes its child objects with it at the end
			// of the frame; call deleteAll() first so each part is finalized.
			UnityEngine.Object.Destroy( canvasObj);
		}
	}
}
