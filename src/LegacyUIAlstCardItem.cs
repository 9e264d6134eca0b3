/*
 * A fixed-size 512×84 table row for one card, with a base frame, a right-hand button and its
 * label, rarity, an element icon, a selection frame and the card name. The row is built either by
 * CreateObjects from texture resources or by Duplicate, which binds to the children of an existing
 * GameObject in the same order. SetData fills in the visuals and may change a row to Remove.
 * SetButtonType decides which button visuals show, hiding the button for unowned cards outside
 * ShowCard. GetPushedButtonFlag hit-tests the whole row in ShowCard mode and only the right button
 * in Set and Remove modes.
 */
namespace Briletro
{
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;
	using System.Collections.Generic;

	// アルストカードアイテム
	// サイズは固定。

	public class LegacyUIAlstCardItem : LegacyUITableViewItemBase
	{
		/// <summary>
		/// ShowCard makes the whole row tappable, Set and Remove show the right-hand button, and
		/// Invisible shows no button and cannot be pressed.
		/// </summary>
		public enum ButtonType
		{
			ShowCard = 0,
			Invisible,
			Set,
			Remove,
		}

		public const int Width = 512;
		public const int Height = 84;

		AlstCardStatusData _data = null;
		ButtonType _buttonType;

		LegacyUIRawImage _baseImage = null;
		LegacyUIRawImage _buttonImage = null;
		LegacyUIRawImage _elementalIconImage = null;
		LegacyUIRawImage _selectedImage = null;	// 選択時の選択枠

		CustomText _cardName = null;
		CustomText _buttonText = null;

		FieldMessageResource _message = null;
		LegacyUIRarity _rarity = new LegacyUIRarity();

		/// <summary>
		/// Stores only the message resource and passes no parent to the base, unlike the other
		/// constructor.
		/// </summary>
		public LegacyUIAlstCardItem( FieldMessageResource message )
		{
			_message = message;

			if( _message != null )
			{
			}
		}

		public LegacyUIAlstCardItem( RectTransform parent, FieldMessageResource message )
			: base( parent )
		{
			_message = message;

			// 初期設定
			rectTransform.SetAnchor( RectTransformAnchor.LeftTop );
		}

		// オブジェクトを生成
		public void CreateObjects( LegacyUICreator uiCreator )
		{
			// 共通リソース取得
			UnityEngine.Object commonRes = UIResource.getResource( UIPreset.GetCommonTexture() );
			UnityEngine.Object cardRes = UIResource.getResource( UIPreset.GetLocalizeTexture() );

			// ベース画像
			_baseImage = new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator );
			_baseImage.SetParent( rectTransform );
			_baseImage.SetAnchor( RectTransformAnchor.Center );
			_baseImage.SetImage( commonRes );
			_baseImage.SetUVPixel( 512, 88, 56, 56 );
			_baseImage.SetNinePatchBorder( 24f, 24f, 24f, 24f );
			_baseImage.SetSize( Width, Height );

			// 右ボタン画像
			_buttonImage = new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator );
			_buttonImage.SetParent( rectTransform );
			_buttonImage.SetAnchor( RectTransformAnchor.Right );
			_buttonImage.SetImage( commonRes );
			_buttonImage.SetUVPixel( 584, 400, 56, 48 );
			_buttonImage.SetNinePatchBorder( 24f, 0f, 24f, 0f );
			_buttonImage.SetSize( 104f, 48f );
			// The button is anchored to the right at -76; _buttonText uses the same -76 offset so
			// the label sits on the button.
			_buttonImage.SetPosition( -76f, 0f );

			// レアリティ
			_rarity.CreateObjects( rectTransform, uiCreator );
			_rarity.SetAnchor( RectTransformAnchor.LeftTop );
			_rarity.SetPosition( 120f, -16f );
			_rarity.SetAwaken( ItemAwakenType.None );

			// エレメタルアイコン
			_elementalIconImage = new LegacyUIRawImage( LegacyUIRawImage.ImageType.ClipRect, uiCreator );
			_elementalIconImage.SetParent( rectTransform );
			_elementalIconImage.SetAnchor( RectTransformAnchor.LeftTop );
			_elementalIconImage.SetImage( cardRes );
			_elementalIconImage.SetUVPixel( 0, 456, 32, 32 );
			_elementalIconImage.SetSize( 32f, 32f );
			_elementalIconImage.SetPosition( 80f, -32f );

			// 選択枠
			_selectedImage = new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator );
			_selectedImage.SetParent( rectTransform );
			_selectedImage.SetAnchor( RectTransformAnchor.Center );
			_selectedImage.SetImage( commonRes );
			_selectedImage.SetUVPixel( 736, 88, 56, 56 );
			_selectedImage.SetNinePatchBorder( 24f, 24f, 24f, 24f );
			_selectedImage.SetSize( Width, Height );
			_selectedImage.SetActive( false );

			// カード名
			_cardName = uiCreator.CreateClipRectText();
			_cardName.transform.SetParent( rectTransform, false );
			_cardName.rectTransform.SetAnchor( RectTransformAnchor.Left );
			_cardName.alignment = TextAnchor.MiddleLeft;
			_cardName.color = UIGlobal.NORMAL_TEXT_COLOR_BLACK;
			_cardName.SetFontSize( 22 );
			_cardName.rectTransform.sizeDelta = new Vector2( 264f, 22f );
			// x = 108 + 264 / 2 = 240, so with the left anchor the 264-wide name box starts 108
			// units from the left edge.
			_cardName.rectTransform.anchoredPosition = new Vector2( 108f + _cardName.rectTransform.sizeDelta.x / 2f, 0f );

			// ボタンテキスト
			_buttonText = uiCreator.CreateClipRectText();
			_buttonText.transform.SetParent( rectTransform, false );
			_buttonText.rectTransform.SetAnchor( RectTransformAnchor.Right );
			_buttonText.alignment = TextAnchor.MiddleCenter;
			_buttonText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_buttonText.SetOutlineEnabled( true );
			_buttonText.SetFontSize( 22 );
			_buttonText.rectTransform.anchoredPosition = new Vector2( -76f, 0f );


			// The SetSize override also resizes the base image; Init then hides the button and its
			// label until a button type asks for them.
			SetSize( Width, Height );
			Init();
		}

		// Itemの複製
		public void Duplicate( RectTransform parent, GameObject res )
		{
			// Duplicate reads children by index in the same order CreateObjects adds them: base,
			// button, the rarity's children (which move childID through the ref), icon, selection
			// frame, name, button text. Changing either order breaks the binding.
			_parent = parent;
			gameObject = res;

			rectTransform = res.GetComponent< RectTransform >();
			rectTransform.SetParent( parent, false );

			int childID = 0;
			Transform resTrans = res.transform;

			_baseImage = new LegacyUIRawImage( resTrans.GetChild( childID++ ).GetComponent< RawImage >() );
			_buttonImage = new LegacyUIRawImage( resTrans.GetChild( childID++ ).GetComponent< RawImage >() );
			_rarity.Duplicate( resTrans, ref childID );
			_elementalIconImage = new LegacyUIRawImage( resTrans.GetChild( childID++ ).GetComponent< RawImage >() );
			_selectedImage = new LegacyUIRawImage( resTrans.GetChild( childID++ ).GetComponent< RawImage >() );

			_cardName = resTrans.GetChild( childID++ ).GetComponent< CustomText >();
			_buttonText = resTrans.GetChild( childID++ ).GetComponent< CustomText >();

			Init();
		}

		private void Init()
		{
			// 右ボタンが非表示、テキスト非表示にしておく
			if( _buttonImage.IsActive() == true )
			{
				_buttonImage.SetActive( false );
			}

			if( _buttonText.IsActive() == true )
			{
				_buttonText.SetActive( false );
			}
		}


		// このアイテムがどのボタンが押されているかを返す
		public bool GetPushedButtonFlag( PointerEventData e )
		{
			bool ret = false;

			// ShowCard tests the base image's rectangle, Invisible never counts as a hit, and Set
			// and Remove test only the button's rectangle.
			if( _buttonType == ButtonType.ShowCard )
			{
				// ベース画像の矩形を使用
				if( _baseImage.GetRectTransform().RectangleContainsScreenPoint( e.position, e.pressEventCamera ) == true )
				{
					ret = true;
				}
			}
			else if( _buttonType == ButtonType.Invisible )
			{
				// 不可視でボタンを押すことはありえない
				ret = false;
			}
			else
			{
				// 右ボタンの矩形を使用
				if( _buttonImage.GetRectTransform().RectangleContainsScreenPoint( e.position, e.pressEventCamera ) == true )
				{
					ret = true;
				}
			}

			return ret;
		}

		public AlstCardStatusData GetData()
		{
			return _data;
		}

		// このアイテムがどんなボタンがなのかを返す
		public ButtonType GetButtonType()
		{
			return _buttonType;
		}

		// カードデータをセット
		public void SetData( AlstCardStatusData data )
		{
			_data = data;

			// SetIsHave changes visuals only for unowned cards.
			SetElementalIcon( _data.elementalType );
			SetCardName( _data.name );
			SetRarity( _data.rareRank );
			SetIsHave( _data.isHave );

			// カードを見るモード以外
			if( _buttonType != ButtonType.ShowCard )
			{
				// セットされていたら外すボタンに変更
				if( data.isSet == true )
				{
					SetButtonType( ButtonType.Remove );
				}
			}
		}

		// ボタンのタイプを設定
		public void SetButtonType( ButtonType type )
		{
			_buttonType = type;

			// カードを持っていないときボタンは出さない
			if( _data.isHave == false )
			{
				if( _buttonType != ButtonType.ShowCard )
				{
					_buttonType = ButtonType.Invisible;
				}
			}

			// ボタンのタイプで設定を変更
			switch( _buttonType )
			{
				case ButtonType.ShowCard:
					if( _buttonImage.IsActive() == true )
					{
						_buttonImage.SetActive( false );
					}

					if( _buttonText.IsActive() == true )
					{
						_buttonText.SetActive( false );
					}
					break;

				case ButtonType.Invisible:
					if( _buttonImage.IsActive() == true )
					{
						_buttonImage.SetActive( false );
					}

					if( _buttonText.IsActive() == true )
					{
						_buttonText.SetActive( false );
					}

					if( _selectedImage.IsActive() == true )
					{
						_selectedImage.SetActive( false );
					}
					break;

				case ButtonType.Set:
					if( _buttonImage.IsActive() == false )
					{
						_buttonImage.SetActive( true );
					}

					if( _buttonText.IsActive() == false )
					{
						_buttonText.SetActive( true );
					}

					// 選択枠を消す
					if( _selectedImage.IsActive() == true )
					{
						_selectedImage.SetActive( false );
					}

					// Set and Remove differ only in the texture x (584 or 640), the outline colour
					// and the label text.
					_buttonImage.SetUVPixel( 584, 400, 56, 48 );
					_buttonImage.SetNinePatchBorder( 24f, 0f, 24f, 0f );

					_buttonText.SetOutlineColor( new Color32( 180, 68, 1, 255 ) );
					_buttonText.text = "セット";
					break;

				case ButtonType.Remove:
					if( _buttonImage.IsActive() == false )
					{
						_buttonImage.SetActive( true );
					}

					if( _buttonText.IsActive() == false )
					{
						_buttonText.SetActive( true );
					}

					// 選択枠を消す
					if( _selectedImage.IsActive() == true )
					{
						_selectedImage.SetActive( false );
					}

					_buttonImage.SetUVPixel( 640, 400, 56, 48 );
					_buttonImage.SetNinePatchBorder( 24f, 0f, 24f, 0f );

					_buttonText.SetOutlineColor( new Color32( 17, 2, 109, 255 ) );
					_buttonText.text = "外す";
					break;
			}
		}


		public override void SetSize( float _width, float _height )
		{
			// 基底のサイズ変更を呼ぶ
			base.SetSize( _width, _height );

			// ベース画像のサイズを変更
			_baseImage.SetSize( _width, _height );
		}


		// 選択枠を表示切替
		public void SetIsSelected( bool b )
		{
			// セット・取り外しのときは選択枠を表示しない
			if( _buttonType == ButtonType.ShowCard )
			{
				if( _selectedImage.IsActive() != b )
				{
					_selectedImage.SetActive( b );
				}
			}
		}

		private void SetElementalIcon( AlstCardElementalType elementalType )
		{
			// The icon x is 32 × (type − 1): type 1 gives 0 and type 3 gives 64, on row 432.
			_elementalIconImage.SetUVPixel( 0 + 32 * ( ( int )elementalType - 1 ), 432, 32, 32 );
		}

		private void SetCardName( string name )
		{
			_cardName.text = name;
		}

		private void SetRarity( int rarity )
		{
			_rarity.SetRareRank( rarity );
		}

		// デッキ編集用
		private void SetIsHave( bool b )
		{
			// Only the unowned case changes anything: the name becomes a fixed label, the base is
			// greyed, the icon is hidden and the rarity becomes transparent.
			if( b == false )
			{
				_cardName.text = "所持していません";

				// ベース画像をグレーアウト
				_baseImage.SetColor( UIGlobal.GRAYOUT_COLOR );

				// エレメンタルの非表示
				_elementalIconImage.SetActive( false );

				// レアリティを非表示
				_rarity.SetAlphaColor( 0f );
			}
		}
	}
}
