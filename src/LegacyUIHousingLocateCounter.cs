/*
 * Shows two rows of placement counts, one for blocks and one for furniture. Each row has a title,
 * a kinds count and a placed count, laid out right to left from the root's upper-right anchor. The
 * constructor builds both rows with zero counts and fixed limits. After that, SetText updates one
 * row's counts and turns a count red once it reaches its limit. GetHeight returns a fixed height
 * that LegacyUIHousingMenu uses to stack the menu buttons below this counter.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	/// <summary>
	/// 設置数限界数表示
	/// </summary>
	public class LegacyUIHousingLocateCounter : LegacyUIObjectBase
	{
		//----------------------------------------------------------------
		private class CategoryUI
		{
			/// <summary>
			/// One row's three texts, created by Instantiate and arranged by Locate.
			/// </summary>
			private CustomText _titleText;
			private CustomText _typeCount;
			private CustomText _numCount;
			/// <summary>
			/// Vertical offset of the row, kept so Locate can be rerun without passing it again.
			/// </summary>
			private float _posY;


			/// <summary>
			/// Message formats the counts are written into with TextUtil.Replace. Both rows are
			/// built from the same pair.
			/// </summary>
			private readonly string _typeFormat = string.Empty;
			private readonly string _numFormat = string.Empty;
			private static readonly Color32 COLOR_RED = new Color32( 255 , 0 , 0 , 255 );

			//============================================================
			public CategoryUI( string type_format , string num_format )
			{
				_typeFormat = type_format;
				_numFormat = num_format;
			}
			//============================================================
			public void Instantiate( RectTransform parent , LegacyUICreator uiCreator )
			{
				_titleText = CreateUiOBject( parent , uiCreator );
				_typeCount = CreateUiOBject( parent , uiCreator );
				_numCount = CreateUiOBject( parent , uiCreator );
			}

			//============================================================
			private CustomText CreateUiOBject( RectTransform parent , LegacyUICreator uiCreator )
			{
				CustomText text = uiCreator.CreateText();
				// Right alignment with zero width and overflow makes the anchored position act as
				// the text's right edge, which Locate relies on to pack the texts right to left.
				text.alignment = TextAnchor.MiddleRight;
				text.horizontalOverflow = HorizontalWrapMode.Overflow;
				text.transform.SetParent( parent , false );
				text.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
				text.SetFontSize( 22 );
				text.rectTransform.anchoredPosition = Vector2.zero;
				text.rectTransform.sizeDelta = new Vector2( 0 , 22 );

				text.SetOutlineColor( UIGlobal.NORMAL_TEXT_COLOR_BLACK );
				text.SetOutlineEnabled( true );
				return text;
			}

            //============================================================
			public void SetPosY( float pos_y )
			{
				_posY = pos_y;
				Locate();
			}

            //============================================================
			public void Locate()
			{
				// Packs leftward from x -15 using each text's preferred width. With a number text
				// 50 wide and a kinds text 40 wide, kinds lands at -15 - 50 - 39.6 = -104.6 and
				// the title at -104.6 - 40 - 26.4 = -171. The count setters do not call Locate, so
				// spacing follows the widths at the last Locate.
				float posX = -15.0f;
				_numCount.rectTransform.anchoredPosition = new Vector2( posX , _posY );
				posX -= _numCount.preferredWidth + 39.600002f; // 余白

				_typeCount.rectTransform.anchoredPosition = new Vector2( posX , _posY );
				posX -= _typeCount.preferredWidth + 26.400002f; // 余白

				_titleText.rectTransform.anchoredPosition = new Vector2( posX , _posY );
			}

            //============================================================
			public void SetTitle( string title_message )
			{
				_titleText.text = title_message;
			}

            //============================================================
			public void SetTypeCount( int type_num , int limit_num )
			{
				Color32 color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
				// Reaching the limit counts as full: with a limit of 100, 99 stays white and 100
				// turns red.
				if ( type_num >= limit_num )
				{
					color = COLOR_RED;
				}
				_typeCount.color = color;
				_typeCount.text = TextUtil.Replace( _typeFormat , type_num.ToString() );
			}

            //============================================================
			public void SetLocateCount( int locate_num , int limit_num )
			{
				Color32 color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
				if ( locate_num >= limit_num )
				{
					color = COLOR_RED;
				}
				_numCount.color = color;
				_numCount.text = TextUtil.Replace( _numFormat , locate_num.ToString() );
			}
		}

		//----------------------------------------------------------------
		// 表示UIY間隔
		private const float HEIGHT_DISTANCE_INTERVAL = 32.0f;

		//----------------------------------------------------------------
		private CategoryUI _blockUI;
		/// <summary>
		/// The furniture row is placed 32 below the block row, which sits at y 0.
		/// </summary>
		private CategoryUI _furnitureUI;

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		public LegacyUIHousingLocateCounter( RectTransform parent , LegacyUICreator uiCreator , FieldMessageResource message )
			: base( parent , "LocateCounter" )
		{
			Message message2 = message.housingNpcuiMessage;
			string typeFormate = message2.GetMessage( 10035 );
			string numFormat = message2.GetMessage( 10036 );

			// Both rows share the two count formats; only their titles and limits differ.
			_blockUI = new CategoryUI( typeFormate , numFormat );
			_blockUI.Instantiate( _rectTransform , uiCreator );
			_blockUI.SetTitle( message2.GetMessage( 10059 ) );
			// These starting limits must match the ones in SetText (blocks 100 kinds and 2000
			// placed, furniture 50 and 100), or the starting colours would disagree with later
			// updates.
			_blockUI.SetTypeCount( 0 , 100 );
			_blockUI.SetLocateCount( 0 , 2000 );
			_blockUI.SetPosY( 0 );

			_furnitureUI = new CategoryUI( typeFormate , numFormat );
			_furnitureUI.Instantiate( _rectTransform , uiCreator );
			_furnitureUI.SetTitle( message2.GetMessage( 10060 ) );
			_furnitureUI.SetTypeCount( 0 , 50 );
			_furnitureUI.SetLocateCount( 0 , 100 );
			_furnitureUI.SetPosY( -HEIGHT_DISTANCE_INTERVAL );

			this.SetAnchor( RectTransformAnchor.UpperRight );
			LocateUI();
		}

		//============================================================
		/// <summary>
		/// 数設定
		/// </summary>
		public void SetText( HousingObjectCategory category , int type_num , int locate_num )
		{
			// A category that is neither Block nor Furniture leaves ui null, and the method
			// returns without touching either row.
			CategoryUI ui = null;
			int type_max = 0;
			int num_max = 0;

			switch( category ){
			case HousingObjectCategory.Block:
				{
					ui = _blockUI;
					type_max = 100;
					num_max = 2000;
				}break;

			case HousingObjectCategory.Furniture:
				{
					ui = _furnitureUI;
					type_max = 50;
					num_max = 100;
				}break;
			}

			if ( ui == null )
			{
				return;
			}
			
			ui.SetTypeCount( type_num , type_max );
			ui.SetLocateCount( locate_num , num_max );
		}

		//============================================================
		/// <summary>
		/// あたり判定用の高さ取得。
		/// 内部を見に来るのでUIに高さを渡す方法が見つからず埋め込む。
		/// </summary>
		public float GetHeight()
		{
			// A fixed value, not measured from the texts. LegacyUIHousingMenu.LocateObjects
			// subtracts half of it to place the menu buttons under this counter.
			return 86.0f;
		}

        //============================================================
		private void LocateUI()
		{
			// Moves the whole counter 100 down from its upper-right anchor, then re-packs both
			// rows.
			_rectTransform.anchoredPosition = new Vector2(	0 , -100.0f );
			_blockUI.Locate();
			_furnitureUI.Locate();
		}
	}
}
