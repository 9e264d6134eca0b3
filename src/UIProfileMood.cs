/*
 * Builds the comment block of the profile page: a 465 by 130 nine-patch background, a label with
 * the comment heading, a wrapping text for the comment itself and a small edit button. Everything
 * hangs under one right-anchored RectTransform created in the constructor, so SetPosition and
 * SetActive move or hide the block as a whole. The owner sets the text through SetValue, reads
 * GetSize to size its scroll content, and polls GetPushedEditButton for presses.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
  public class UIProfileMood
  {
    private GameObject _gameObject;
    private RectTransform _rectTransform;
    private LegacyUIRawImage _baseImage;
    private CustomText _nameText;
    private CustomText _valueText;
    private LegacyUIRawImageButton _editButton;

    public UIProfileMood(RectTransform parent, StatusMenuContext context, LegacyUICreator uiCreator)
    {
      this.CreateObjects(parent, context, uiCreator);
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

    private void CreateObjects(RectTransform parent, StatusMenuContext context, LegacyUICreator uiCreator)
    {
      this._gameObject = new GameObject("ProfileMood");
      this._rectTransform = this._gameObject.AddComponent<RectTransform>();
      this._rectTransform.SetParent(parent, false);
      this._rectTransform.SetAnchor(RectTransformAnchor.Right);
      UnityEngine.Object resource = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);
      this._baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
      this._baseImage.SetParent(this._rectTransform);
      this._baseImage.SetImage(resource);
      // GetSize returns this background's size, so changing 465 by 130 here changes the content
      // height that UIProfileMenu computes.
      this._baseImage.SetSize(465f, 130f);
      this._baseImage.SetUVPixel(0, 196, 40, 40);
      this._baseImage.SetNinePatchBorder(19f, 19f, 19f, 19f);
      this._editButton = new LegacyUIRawImageButton(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
      this._editButton.SetParent(this._rectTransform);
      this._editButton.baseImage.SetImage(resource);
      // The edit button uses the background's texture with its own 33 by 33 region, and
      // SetColliderSize makes its touch area 50 by 50, larger than the image.
      this._editButton.baseImage.SetUVPixel(424, 247, 33, 33);
      this._editButton.SetSize(33f, 33f);
      this._editButton.SetColliderSize(50f, 50f);
      this._editButton.SetPosition(205f, 85f);
      this._editButton.SetPriority(-20f);
      this._nameText = uiCreator.CreateClipRectText();
            _nameText.rectTransform.SetAnchor(RectTransformAnchor.Left);
      this._nameText.alignment = TextAnchor.MiddleLeft;
            _nameText.transform.SetParent(_rectTransform, false);
            _nameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
      this._nameText.SetFontSize(20);
            _nameText.rectTransform.anchoredPosition = new Vector2(-185f, 80f);
      this._nameText.text = context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.PROFILE_MENU_COMMENT);
      this._valueText = uiCreator.CreateClipRectText();
            _valueText.rectTransform.SetAnchor(RectTransformAnchor.Center);
      this._valueText.alignment = TextAnchor.UpperLeft;
            _valueText.transform.SetParent(_rectTransform, false);
            _valueText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
      this._valueText.horizontalOverflow = HorizontalWrapMode.Wrap;
            // The comment wraps horizontally inside a 450 by 105 box, which leaves 15 of the
            // background's width and 25 of its height as margin; no anchored position is set for
            // it here.
            _valueText.rectTransform.sizeDelta = new Vector2(450f, 105f);
    }

    public GameObject GetGameObject()
    {
      return this._gameObject;
    }

    public void SetPosition(float x, float y)
    {
      this._rectTransform.anchoredPosition = new Vector2(x, y);
    }

    public Vector2 GetSize()
    {
      return this._baseImage.GetSize();
    }

    public void SetActive(bool b)
    {
      this._gameObject.SetActive(b);
    }

    /// <summary>
    /// Passes b to the edit button's SetEnableControl, whereas SetEnableControl below uses
    /// SetEnableControlReserve; UIProfileMenu calls each one from its method of the same name.
    /// </summary>
    public void TotalizedEnableStatedChanged(bool b)
    {
      this._editButton.SetEnableControl(b);
    }

    public void SetEnableControl(bool b)
    {
      this._editButton.SetEnableControlReserve(b);
    }

    public void SetValue(string value)
    {
      this._valueText.text = value;
    }

    public bool GetPushedEditButton()
    {
      return this._editButton.GetPushedFlag();
    }
  }
}
