/*
 * Builds one profile row made of a nine-patch background, a small icon, a left-aligned label and a
 * right-aligned value. All four parts hang under the row's own RectTransform, which is anchored to
 * the right of the given parent. The constructor creates every object, and SetIconType then fills
 * the label from the status menu messages and picks the icon region for the type. SetValue fills
 * the value, and SetBaseOffset and SetBaseWidth adjust the parts after creation. Destroy releases
 * each part and nulls its field, so a second call skips what is already gone.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
  public class UIProfileIconItem
  {
    /// <summary>
    /// Nominal size of the row: CreateObjects applies the same width of 200 through SetBaseWidth,
    /// and SetBaseWidth always keeps the background 40 high.
    /// </summary>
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

    public void Destroy()
    {
      if (this._baseImage != null)
      {
        this._baseImage.Destroy();
        this._baseImage = null;
      }
      if (this._iconImage != null)
      {
        this._iconImage.Destroy();
        this._iconImage = null;
      }
      if (_nameText != null)
      {
        UnityEngine.Object.DestroyImmediate(_nameText.gameObject);
        this._nameText = null;
      }
      if (!(_valueText != null))
        return;
      UnityEngine.Object.DestroyImmediate(_valueText.gameObject);
      this._valueText = null;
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
    /// Any type other than Like and CasinoMedal falls through the switch and leaves the label and
    /// icon unchanged. It writes into the text and icon made by the constructor, so it only works
    /// on a constructed row.
    /// </summary>
    public void SetIconType(UIProfileIconItem.IconType type, FieldMessageResource message)
    {
      switch (type)
      {
        case UIProfileIconItem.IconType.Like:
          this._nameText.text = message.statusMenuMessage.GetMessage(StatusMenuMsgNo.PROFILE_MENU_LIKE);
          this._iconImage.SetUVPixel(960, 504, 32, 32);
          this._iconImage.SetSize(45f, 45f);
          break;
        case UIProfileIconItem.IconType.CasinoMedal:
          this._nameText.text = message.statusMenuMessage.GetMessage(StatusMenuMsgNo.PROFILE_MENU_CASINOMEDAL);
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
    /// Puts the background, icon, label and value at the same x and y. This replaces the separate
    /// positions CreateObjects gave them, such as (95, -32) for the background, (15, -32) for the
    /// icon and (105, -32) for the value.
    /// </summary>
    public void SetBaseOffset(float x, float y)
    {
      this._baseImage.SetPosition(x, y);
      this._iconImage.SetPosition(x, y);
      this._nameText.SetPosition(x, y);
      this._valueText.SetPosition(x, y);
    }

    /// <summary>
    /// The value text is kept 50 narrower than the background, so the default width of 200 gives a
    /// value box 150 wide.
    /// </summary>
    public void SetBaseWidth(float width)
    {
      this._baseImage.SetSize(width, 40f);
            _valueText.rectTransform.sizeDelta = new Vector2(width - 50f, 40f);
    }

    public Vector2 GetPosition()
    {
      return this._rectTransform.anchoredPosition;
    }

    private void CreateObjects(RectTransform parent, LegacyUICreator uiCreator)
    {
      this._gameObject = new GameObject("ProfileIconItem");
      this._rectTransform = this._gameObject.AddComponent<RectTransform>();
      this._rectTransform.SetParent(parent, false);
      this._rectTransform.SetAnchor(RectTransformAnchor.Right);
      // resource1 textures the icon and resource2 the background.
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
            _nameText.rectTransform.SetAnchor(RectTransformAnchor.Left);
      this._nameText.alignment = TextAnchor.MiddleLeft;
            _nameText.transform.SetParent(_rectTransform, false);
            _nameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
      this._nameText.SetFontSize(20);
            _nameText.rectTransform.anchoredPosition = new Vector2(0.0f, 0.0f);
            _nameText.rectTransform.sizeDelta = new Vector2(0.0f, 22f);
      this._valueText = uiCreator.CreateClipRectText();
            _valueText.rectTransform.SetAnchor(RectTransformAnchor.Center);
      this._valueText.alignment = TextAnchor.MiddleRight;
            _valueText.transform.SetParent(_rectTransform, false);
            _valueText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _valueText.rectTransform.anchoredPosition = new Vector2(105f, -32f);
            _valueText.rectTransform.sizeDelta = new Vector2(0.0f, 22f);
      // Runs last because SetBaseWidth writes into both _baseImage and _valueText, which must
      // already exist.
      this.SetBaseWidth(200f);
    }

    public enum IconType
    {
      Like,
      CasinoMedal,
    }
  }
}
