/*
 * UIProfileItemData holds a name, value, index, position and value offset for one list entry,
 * while UIProfileItem is a labelled value row built on LegacyUITableViewItemBase. A row is made in
 * one of two ways. Either the parent constructor is followed by CreateObjects, or the
 * parameterless constructor is followed by Duplicate, which adopts an already cloned GameObject
 * and finds its parts by child index. The setters then change the texts, the value's alignment,
 * and the background's position and width.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
  public class UIProfileItemData
  {
    public int allIndex;
    public string name;
    public string value;
    public Vector2 pos;
    public Vector2 valueOffset;

    public UIProfileItemData()
    {
    }

    public void SetPosition(float x, float y)
    {
      this.pos = new Vector2(x, y);
    }

    public void SetValueOffset(float x, float y)
    {
      this.valueOffset = new Vector2(x, y);
    }
  }

  public class UIProfileItem : LegacyUITableViewItemBase
  {
    public const int Width = 170;
    public const int Height = 40;
    LegacyUIRawImage _baseImage;
    CustomText _nameText;
    CustomText _valueText;

    public UIProfileItem()
    {
    }

    /// <summary>
    /// Used for a row built from scratch; rows made through Duplicate instead take their anchor
    /// from the copied RectTransform.
    /// </summary>
    public UIProfileItem(RectTransform parent)
      : base(parent)
    {
      this.SetAnchor(RectTransformAnchor.Right);
    }

    public void Destroy()
    {
      if (this._baseImage != null)
      {
        this._baseImage.Destroy();
        this._baseImage = null;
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

    /// <summary>
    /// Creation order matters: the background, then the label, then the value are parented under
    /// rectTransform, and Duplicate relies on that child order to find them again in a clone.
    /// </summary>
    public void CreateObjects(LegacyUICreator uiCreator)
    {
      UnityEngine.Object resource = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);
      this._baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
      this._baseImage.SetParent(this.rectTransform);
      this._baseImage.SetImage(resource);
      this._baseImage.SetPosition(110f, 0.0f);
      this._baseImage.SetUVPixel(0, 196, 40, 40);
      this._baseImage.SetNinePatchBorder(19f, 19f, 19f, 19f);
      this._nameText = uiCreator.CreateClipRectText();
            _nameText.rectTransform.SetAnchor(RectTransformAnchor.Left);
      this._nameText.alignment = TextAnchor.MiddleLeft;
            _nameText.transform.SetParent(rectTransform, false);
            _nameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
      this._nameText.SetFontSize(20);
            _nameText.rectTransform.anchoredPosition = new Vector2(0.0f, 0.0f);
            _nameText.rectTransform.sizeDelta = new Vector2(0.0f, 22f);
      this._valueText = uiCreator.CreateClipRectText();
            _valueText.rectTransform.SetAnchor(RectTransformAnchor.Center);
      this._valueText.alignment = TextAnchor.MiddleCenter;
            _valueText.transform.SetParent(rectTransform, false);
            _valueText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _valueText.rectTransform.anchoredPosition = new Vector2(110f, 0.0f);
            _valueText.rectTransform.sizeDelta = new Vector2(0.0f, 22f);
      this.SetBaseWidth(170f);
    }

    /// <summary>
    /// Expects res to be a clone of a row built by CreateObjects, with the RawImage at child 0, the
    /// label at child 1 and the value at child 2. Passing false to SetParent keeps the clone's
    /// local layout instead of its world position.
    /// </summary>
    public void Duplicate(RectTransform parent, GameObject res)
    {
      this.gameObject = res;
      this.rectTransform = res.GetComponent<RectTransform>();
      this.rectTransform.SetParent(parent, false);
      int num = 0;
      Transform transform = res.transform;
      this._baseImage = new LegacyUIRawImage(transform.GetChild(num++).GetComponent<RawImage>());
      this._nameText = transform.GetChild(num++).GetComponent<CustomText>();
      this._valueText = transform.GetChild(num++).GetComponent<CustomText>();
    }

    public void SetName(string name)
    {
      this._nameText.text = name;
    }

    public void SetValue(string value)
    {
      this._valueText.text = value;
    }

    public void SetAlignment(TextAnchor anchor)
    {
      this._valueText.alignment = anchor;
    }

    /// <summary>
    /// Moves the background and the value but not the label, so the label stays at the row's left
    /// while the value box shifts.
    /// </summary>
    public void SetBaseOffset(float x, float y)
    {
      this._baseImage.SetPosition(x, y);
      this._valueText.SetPosition(x, y);
    }

    /// <summary>
    /// The value text is 30 narrower than the background: the default 170 gives 140, and a width of
    /// 66 gives 36.
    /// </summary>
    public void SetBaseWidth(float width)
    {
      this._baseImage.SetSize(width, 40f);
            _valueText.rectTransform.sizeDelta = new Vector2(width - 30f, 40f);
    }
  }
}
