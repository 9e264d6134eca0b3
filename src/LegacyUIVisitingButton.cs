/*
 * Builds one fixed-size row of the visiting list: a nine-patch background panel, a name line, an
 * ID line and a right-anchored action button with its label. The owning list creates these rows
 * once and rebinds them through SetVisitData, which fills the texts, stores the data and tag, and
 * restyles the action button from the data's button type. Pointer-up hit tests come back through
 * the two GetPushed methods, and the action-button test only reports hits after SetEnabled(true).
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
public class LegacyUIVisitingButton : LegacyUITableViewItemBase
{
	public enum ExtendButtonType
	{
		Visit = 0,
		Remove,
		/// <summary>
		/// Shares value 0 with Visit, so SetButtonType styles MoveRoom rows exactly like Visit
		/// rows, and a switch cannot list both.
		/// </summary>
		MoveRoom = Visit,	// 部屋へ移動 (Visit ボタン)
	}
	
	public const int Width  = 448;
	public const int Height = 88;
	
	private FieldMessageResource _message;
	/// <summary>
	/// The data last bound by SetVisitData, which the owning list passes to its tap callbacks; null
	/// until the first bind.
	/// </summary>
	public UIVisitListingData _visitData;
	private LegacyUIRawImage _baseImage;
	private CustomText _nameText;
	private CustomText _idText;

	// 訪問中くんリスト用
	private CustomText _useButtonText;
	private LegacyUIRawImage _useButton;

	/// <summary>
	/// Gates the action-button hit test; it is false until SetEnabled(true), so a fresh row never
	/// reports an action-button press.
	/// </summary>
	private bool _enabled;

	public LegacyUIVisitingButton(UICanvas uiCanvas, RectTransform parent, FieldMessageResource message, LegacyUICreator uiCreator) : base(parent)
	{
		_message = message;
		rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
		
		CreateObjects(uiCreator);
	}
	
	private void CreateObjects( LegacyUICreator uiCreator )
	{
		Object prefab = UIResource.getResource(UIPreset.GetCommonTexture());
		Color textColor = UIPreset.GetNormalTextColor();

		// 全体の白パネルを生成する
		_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
		_baseImage.SetAnchor(RectTransformAnchor.Center);
		_baseImage.SetParent(rectTransform);
		_baseImage.SetImage(prefab);
		_baseImage.SetUVPixel(512, 88, 56, 56); // ボタンの白パネル512*80のUVpixelは512 88にあるらしい
		_baseImage.SetNinePatchBorder(24, 24, 24, 24);
		_baseImage.SetSize(448, 80);

		_useButton = new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator );
		_useButton.SetParent(rectTransform);
		_useButton.SetAnchor(RectTransformAnchor.Right);
		_useButton.SetImage(prefab);
		_useButton.SetSize(104, 48);
		// Anchored to the right edge, so the 104-wide button's center sits 76 units left of the
		// row's right side.
		_useButton.SetPosition(-76, 0);

		Vector2 namePivot = Vector2.zero;
		Vector2 idPivot = Vector2.zero;

		namePivot = new Vector2(60, -29.04f);
		idPivot = new Vector2(60, -58.959995f);

		// トレーナー名の文字
		_nameText = uiCreator.CreateClipRectText();
		_nameText.rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
		_nameText.alignment = TextAnchor.MiddleLeft;
		_nameText.transform.SetParent(rectTransform, false);
		_nameText.color = textColor;
		_nameText.SetFontSize( 22 );
		_nameText.rectTransform.sizeDelta = Vector2.zero;
		_nameText.rectTransform.anchoredPosition = namePivot;
		
		// ID
		_idText = uiCreator.CreateClipRectText();
		_idText.rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
		_idText.alignment = TextAnchor.MiddleLeft;
		_idText.transform.SetParent(rectTransform, false);
		_idText.color = textColor;
		_idText.SetFontSize( 22 );
		_idText.rectTransform.sizeDelta = Vector2.zero;
		_idText.rectTransform.anchoredPosition = idPivot;

		//遊びに行く
		_useButtonText = uiCreator.CreateClipRectText();
		_useButtonText.transform.SetParent(_useButton.GetRectTransform(), false);
		_useButtonText.rectTransform.SetAnchor(RectTransformAnchor.Center);
		_useButtonText.alignment = TextAnchor.MiddleCenter;
		_useButtonText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
		_useButtonText.SetOutlineEnabled( true );
		_useButtonText.SetFontSize( 22 );
		_useButtonText.rectTransform.sizeDelta = Vector2.zero;
		_useButtonText.rectTransform.anchoredPosition = Vector2.zero;


		// Resizes the row and, through the override, stretches the panel from its provisional 448
		// by 80 to 448 by 88; _baseImage must already exist at this point.
		SetSize( Width, Height );
	}

	public RectTransform GetTransform()
	{
		return rectTransform;
	}

	public override void SetSize(float _width, float _height)
	{
		base.SetSize(_width, _height);
		_baseImage.SetSize(_width, _height);
	}

	/// <summary>
	/// This setter and the next two restyle only the background panel; the action button's look
	/// comes from SetButtonType.
	/// </summary>
	public void SetImage(Texture prefabObj)
	{
		_baseImage.SetImage(prefabObj);
	}

	public void SetUVPixel(int _x, int _y, int _width, int _height)
	{
		_baseImage.SetUVPixel(_x, _y, _width, _height);
	}

	public void SetNinePatchBorder(float l, float t, float r, float b)
	{
		_baseImage.SetNinePatchBorder(l, t, r, b);
	}

	public void SetEnabled(bool b)
	{
		_enabled = b;
		
		if (_enabled)
		{
			_useButton.SetActive(true);
			_useButtonText.gameObject.SetActive(true);
		}
		else
		{
			_useButton.SetActive(false);
			_useButtonText.gameObject.SetActive(false);
		}
	}
	
	public void SetVisitData(UIVisitListingData data)
	{
		_visitData = data;
		// tag carries the visit ID, and the ID line substitutes CharacterID into the IDView
		// message text; a null data throws here.
		tag = data.VisitID;
		_nameText.text = data.CharacterName;
		_idText.text = TextUtil.Replace( _message.visitingListMenuMessage.GetMessage( VisitingListMenuMessage.Text.IDView ), data.CharacterID.ToString() );


		// Restyles the action button on every bind, so a recycled row never keeps the previous
		// entry's button look.
		SetButtonType( data.buttonType );
	}

	public bool GetPushedExtendButtonFlag( PointerEventData e )
	{
		bool bPushed = false;
		if( _enabled && RectTransformExtension.RectangleContainsScreenPoint(_useButton.GetRectTransform(), e.position, e.pressEventCamera))
		{
			bPushed = true;
		}
		return bPushed;
	}

	public bool GetPushedFlag( PointerEventData e )
	{
		// Covers the whole row, action button included, and ignores _enabled, so callers test the
		// action button first to tell the two apart.
		bool bPushed = false;
		if( RectTransformExtension.RectangleContainsScreenPoint(rectTransform, e.position, e.pressEventCamera))
		{
			bPushed = true;
		}
		return bPushed;
	}

	/// <summary>
	/// Values other than Visit (and its alias MoveRoom) and Remove fall through and leave the
	/// previous sprite, border and label unchanged.
	/// </summary>
	private void SetButtonType( ExtendButtonType type ){
		switch (type) {
			case ExtendButtonType.Visit:
				_useButton.SetUVPixel( 584, 400, 56, 48);
				// The zero top and bottom borders keep only the left and right edges unstretched;
				// the 48-pixel sprite height equals the button's height.
				_useButton.SetNinePatchBorder(24, 0, 24, 0);
				_useButtonText.SetOutlineColor( new Color32( 180, 68, 1, 255 ) );
				_useButtonText.text = _message.housingNpcuiMessage.GetMessage( HousingNpcuiMessage.Text.HomeIn );
				break;
			case ExtendButtonType.Remove:
				_useButton.SetUVPixel( 696, 400, 56, 48);
				_useButton.SetNinePatchBorder(24, 0, 24, 0);
				_useButtonText.SetOutlineColor( new Color32( 106, 0, 0, 255 ) );
				_useButtonText.text = _message.housingNpcuiMessage.GetMessage( HousingNpcuiMessage.Text.Remove );
				break;
		}
	}
}
}
