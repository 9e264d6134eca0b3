using System;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
  /// <summary>
  /// One labelled counter row with an icon, used for like points and casino medals; it owns its own
  /// GameObject and is placed by SetPosition rather than by a list cell.
  /// </summary>
  public class UIProfileIconItem
  {
    public const int Width = 200;
    public const int Height = 40;
    GameObject _gameObject;
    RectTransform _rectTransform;
    LegacyUIRawImage _baseImage;
    LegacyUIRawImage _iconImage;
    CustomText _nameText;
    CustomText _valueText;

    public UIProfileIconItem(RectTransform parent, LegacyUICreator uiCreator)
    {
      this.CreateObjects(parent, uiCreator);
    }

    /// <summary>
    /// Each part is null-checked and cleared, so calling Destroy twice does nothing the second
    /// time. The root _gameObject is left in place here.
    /// </summary>
    public void Destroy()
    {
      if (this._baseImage != null)
      {
        this._baseImage.Destroy();
        this._baseImage = (LegacyUIRawImage) null;
      }
      if (this._iconImage != null)
      {
        this._iconImage.Destroy();
        this._iconImage = (LegacyUIRawImage) null;
      }
      if ((UnityEngine.Object) this._nameText != (UnityEngine.Object) null)
      {
        UnityEngine.Object.DestroyImmediate((UnityEngine.Object) ((Component) this._nameText).gameObject);
        this._nameText = (CustomText) null;
      }
      if (!((UnityEngine.Object) this._valueText != (UnityEngine.Object) null))
        return;
      UnityEngine.Object.DestroyImmediate((UnityEngine.Object) ((Component) this._valueText).gameObject);
      this._valueText = (CustomText) null;
    }

    public void SetActive(bool b)
    {
      this._gameObject.SetActive(b);
    }

    public void SetPosition(float x, float y)
    {
      this._rectTransform.anchoredPosition = new Vector2(x, y);
    }

    /// <summary>
    /// Only Like and CasinoMedal set anything; any other value leaves the label empty and the icon
    /// without a source rectangle.
    /// </summary>
    public void SetIconType(UIProfileIconItem.IconType type, FieldMessageResource message)
    {
      switch (type)
      {
        case UIProfileIconItem.IconType.Like:
          this._nameText.text = message.statusMenuMessage.GetMessage(11109);
          // The source rectangle is 32x32 pixels in the atlas but is drawn at 45x45, so the icon
          // is scaled up.
          this._iconImage.SetUVPixel(960, 504, 32, 32);
          this._iconImage.SetSize(45f, 45f);
          break;
        case UIProfileIconItem.IconType.CasinoMedal:
          this._nameText.text = message.statusMenuMessage.GetMessage(11112);
          this._iconImage.SetUVPixel(408, 872, 32, 32);
          this._iconImage.SetSize(45f, 45f);
          break;
      }
    }

    public void SetValue(string value)
    {
      this._valueText.text = value;
    }

    /// <summary>
    /// Moves all four parts by the same offset, which replaces each part's own default position,
    /// including the icon's 15 and the frame's 95.
    /// </summary>
    public void SetBaseOffset(float x, float y)
    {
      this._baseImage.SetPosition(x, y);
      this._iconImage.SetPosition(x, y);
      this._nameText.SetPosition(x, y);
      this._valueText.SetPosition(x, y);
    }

    /// <summary>
    /// The value text is kept 50 units narrower than the frame, which leaves room for the icon on
    /// the left. For example, a width of 200 gives a text width of 150.
    /// </summary>
    public void SetBaseWidth(float width)
    {
      this._baseImage.SetSize(width, 40f);
      ((Graphic) this._valueText).rectTransform.sizeDelta = new Vector2(width - 50f, 40f);
    }

    public Vector2 GetPosition()
    {
      return this._rectTransform.anchoredPosition;
    }

    /// <summary>
    /// The frame and icon come from two different atlases; the icon takes its source rectangle from
    /// SetIconType, so that must be called before the row is shown.
    /// </summary>
    private void CreateObjects(RectTransform parent, LegacyUICreator uiCreator)
    {
      this._gameObject = new GameObject("ProfileIconItem");
      this._rectTransform = this._gameObject.AddComponent<RectTransform>();
      this._rectTransform.SetParent((Transform) parent, false);
      this._rectTransform.SetAnchor(RectTransformAnchor.Right);
      UnityEngine.Object resource1 = UIResource.getResource(UIResource.NUM.LOGO_RES_START);
      UnityEngine.Object resource2 = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);
      this._baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
      this._baseImage.SetParent(this._rectTransform);
      this._baseImage.SetImage(resource2);
      this._baseImage.SetPosition(95f, -32f);
      this._baseImage.SetUVPixel(0, 196, 40, 40);
      this._baseImage.SetNinePatchBorder(19f, 19f, 19f, 19f);
      this._iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
      this._iconImage.SetParent(this._rectTransform);
      this._iconImage.SetAnchor(RectTransformAnchor.Center);
      this._iconImage.SetImage(resource1);
      this._iconImage.SetPosition(15f, -32f);
      this._nameText = uiCreator.CreateClipRectText();
      ((Graphic) this._nameText).rectTransform.SetAnchor(RectTransformAnchor.Left);
      this._nameText.alignment = TextAnchor.MiddleLeft;
      ((Component) this._nameText).transform.SetParent((Transform) this._rectTransform, false);
      ((Graphic) this._nameText).color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
      this._nameText.SetFontSize(20);
      ((Graphic) this._nameText).rectTransform.anchoredPosition = new Vector2(0.0f, 0.0f);
      ((Graphic) this._nameText).rectTransform.sizeDelta = new Vector2(0.0f, 22f);
      this._valueText = uiCreator.CreateClipRectText();
      ((Graphic) this._valueText).rectTransform.SetAnchor(RectTransformAnchor.Center);
      this._valueText.alignment = TextAnchor.MiddleRight;
      ((Component) this._valueText).transform.SetParent((Transform) this._rectTransform, false);
      ((Graphic) this._valueText).color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
      ((Graphic) this._valueText).rectTransform.anchoredPosition = new Vector2(105f, -32f);
      ((Graphic) this._valueText).rectTransform.sizeDelta = new Vector2(0.0f, 22f);
      // Applies the default width of 200 and at the same time sizes the value text, which was
      // created with a width of 0.
      this.SetBaseWidth(200f);
    }

    public enum IconType
    {
      Like,
      CasinoMedal,
    }
  }
}
