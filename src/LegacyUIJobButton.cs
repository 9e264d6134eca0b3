/*
 * Builds and drives one row of a job list: a framed panel with a job icon, name, explanation,
 * level number or max-level badge, equip marker, selection highlight and a small use button. A row
 * is either built from scratch by CreateObjects or rebound onto an existing GameObject by
 * Duplicate, which reads the children by index in the same order CreateObjects parents them.
 * SetJobData fills the row and starts the icon load; if the icon is not ready at once,
 * UpdateJobIcon applies it later. GetPushedButtonType maps a pointer event to the use button or
 * the row body, and the use button only counts after SetEnabled(true).
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


namespace Briletro
{
  public class LegacyUIJobButton : LegacyUITableViewItemBase
  {
    /// <summary>
    /// Row size in pixels; CreateObjects first sizes the base frame to Height + 4, then its final
    /// SetSize call resizes it to exactly Width by Height.
    /// </summary>
    public const int Width = 512;
    public const int Height = 136;

    /// <summary>
    /// Chooses the caption of the use button; None hides it.
    /// </summary>
    public enum ButtonType
    {
      None,
      Change,
      Offer
    }

    /// <summary>
    /// Result of the hit test; Use takes precedence over Base when both contain the point.
    /// </summary>
    public enum PushedButtonType
    {
      None,
      Base,
      Use
    }

    /// <summary>
    /// Source of the localized strings for the level label and the button captions.
    /// </summary>
    private FieldMessageResource _message;
    /// <summary>
    /// Last value passed to SetButtonType, including None, returned by GetButtonType.
    /// </summary>
    private ButtonType _buttonType;

    public UIJobListData jobData;
    private LegacyUIRawImage _baseImage;
    private LegacyUIRawImage _lineImage;
    private CustomText _jobName;
    private CustomText _jobExplanation;
    private CustomText _lvText;
    private NumberRawImage _jobLevelImage;
    private CustomText _useButtonText;
    private LegacyUIRawImage _useButton;
    private LegacyUIRawImage _selectedImage;
    private LegacyUIRawImage _iconImage;

    private LegacyUIRawImage _jobIconImage;
    /// <summary>
    /// Pending icon load; set to null once applied, so the icon is assigned at most once per
    /// SetJobData call.
    /// </summary>
    private IResource _loadingResource;
    private LegacyUIRawImage _jobMasterImage;

    private LegacyUIRawImage _equipImage;

    /// <summary>
    /// Gates both the use button's visibility and whether a hit on it is reported as Use.
    /// </summary>
    private bool _enabled;

    /// <summary>
    /// Leaves the row without a parent or child objects; Duplicate can supply both from an existing
    /// GameObject.
    /// </summary>
    public LegacyUIJobButton(FieldMessageResource message)
    {
      _message = message;
    }

    public LegacyUIJobButton(RectTransform parent, FieldMessageResource message)
      : base(parent)
    {
      _message = message;

      rectTransform.SetAnchor(RectTransformAnchor.UpperLeft);
    }

    /// <summary>
    /// The order of the blocks below fixes the child order that Duplicate reads back by index, so
    /// reordering, adding or removing a block here must be mirrored there.
    /// </summary>
    public void CreateObjects(LegacyUICreator uiCreator)
    {
      var commonTexture = UIResource.getResource(UIPreset.GetCommonTexture());
      var localizeTexture = UIResource.getResource(UIPreset.GetLocalizeTexture());
      var titleIllust = UIResource.getResource(UIResource.NUM.TITLE_ILLUST);

      var normalTextColor = UIPreset.GetNormalTextColor();

      _baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
      _baseImage.SetParent(rectTransform);
      _baseImage.SetAnchor(RectTransformAnchor.Center);
      _baseImage.SetImage(commonTexture);
      _baseImage.SetUVPixel(Width, 88, 56, 56);
      // The 24-pixel borders keep the frame corners unstretched when SetSize changes the panel
      // size.
      _baseImage.SetNinePatchBorder(24, 24, 24, 24);
      _baseImage.SetSize(Width, Height + 4);

      _lineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
      _lineImage.SetParent(rectTransform);
      _lineImage.SetAnchor(RectTransformAnchor.Center);
      _lineImage.SetImage(commonTexture);
      _lineImage.SetUVPixel(536, 496, 24, 8);
      _lineImage.SetNinePatchBorder(8, 0, 8, 0);
      _lineImage.SetSize(392, 8);
      _lineImage.SetPosition(48, 17);

      _useButton = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
      _useButton.SetParent(rectTransform);
      _useButton.SetAnchor(RectTransformAnchor.LowerRight);
      _useButton.SetImage(commonTexture);
      _useButton.SetSize(104, 48);
      _useButton.SetPosition(-76, 56);

      // Three-digit level counter whose 24x32 digit cells are read from UV (0, 432) of the title
      // illustration; SetJobData switches to UV (0, 464) at max level.
      _jobLevelImage = uiCreator.CreateNumberClipRectRawImage();
      _jobLevelImage.rectTransform.SetParent(rectTransform, false);
      _jobLevelImage.rectTransform.SetAnchor(RectTransformAnchor.MiddleRight);
      _jobLevelImage.texture = titleIllust as Texture2D;
      UIResource.setGraphicAlphaSplitMaterial(_jobLevelImage.texture, true, _jobLevelImage);
      _jobLevelImage.SetBaseUV(new Vector2(0, 432));
      _jobLevelImage.SetBaseSize(new Vector2(24, 32));
      _jobLevelImage.SetDigit(3);
      _jobLevelImage.SetAnchor(NumberRawImageAnchor.Center);
      _jobLevelImage.rectTransform.sizeDelta = new Vector2(48, 32);
      _jobLevelImage.rectTransform.anchoredPosition = new Vector2(-36, -34);

      _iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
      _iconImage.SetParent(rectTransform);
      _iconImage.SetAnchor(RectTransformAnchor.UpperLeft);
      _iconImage.SetSize(48, 48);
      _iconImage.SetPosition(86, -27);
      _iconImage.SetActive(false);

      _equipImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
      _equipImage.SetParent(rectTransform);
      _equipImage.SetAnchor(RectTransformAnchor.UpperLeft);
      _equipImage.SetImage(localizeTexture);
      _equipImage.SetSize(56, 56);
      _equipImage.SetPosition(28, -25);
      _equipImage.SetActive(false);

      _jobMasterImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
      _jobMasterImage.SetParent(rectTransform);
      _jobMasterImage.SetAnchor(RectTransformAnchor.UpperRight);
      _jobMasterImage.SetImage(localizeTexture);
      _jobMasterImage.SetUVPixel(896, 152, 96, 24);
      _jobMasterImage.SetSize(96, 24);
      _jobMasterImage.SetPosition(-60, -16);
      // Hidden until SetJobData finds the job at its level cap.
      _jobMasterImage.SetActive(false);

      // Created after the other frame pieces, so as a later sibling it draws over them;
      // SetSelected toggles it and SetSize never resizes it, so it stays Width by Height + 4.
      _selectedImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
      _selectedImage.SetParent(rectTransform);
      _selectedImage.SetAnchor(RectTransformAnchor.Center);
      _selectedImage.SetImage(commonTexture);
      _selectedImage.SetUVPixel(736, 88, 56, 56);
      _selectedImage.SetNinePatchBorder(24, 24, 24, 24);
      _selectedImage.SetSize(Width, Height + 4);
      _selectedImage.SetActive(false);

      _jobName = uiCreator.CreateClipRectText();
      _jobName.rectTransform.SetAnchor(RectTransformAnchor.UpperLeft);
      _jobName.alignment = TextAnchor.UpperLeft;
      _jobName.transform.SetParent(rectTransform, false);
      _jobName.color = normalTextColor;
      _jobName.SetFontSize(22);
      var jobNameSize = new Vector2(264, 22);
      _jobName.rectTransform.sizeDelta = jobNameSize;
      // anchoredPosition is the rectangle's centre, so half the size is added to the top-left
      // offset: x = 108 + 132 = 240, y = -(25 + 11) = -36, putting the name's top-left corner at
      // (108, -25).
      _jobName.rectTransform.anchoredPosition = new Vector2(108 + jobNameSize.x * 0.5f, -(25 + jobNameSize.y * 0.5f));
      _jobExplanation = uiCreator.CreateClipRectText();
      _jobExplanation.rectTransform.SetAnchor(RectTransformAnchor.UpperLeft);
      _jobExplanation.alignment = TextAnchor.UpperLeft;
      _jobExplanation.transform.SetParent(rectTransform, false);
      _jobExplanation.color = normalTextColor;
      _jobExplanation.SetFontSize(22);
      var explanationSize = new Vector2(352, 66);
      _jobExplanation.rectTransform.sizeDelta = explanationSize;
      // Same top-left conversion: x = 20 + 176 = 196, y = -(55 + 33) = -88.
      _jobExplanation.rectTransform.anchoredPosition = new Vector2(20 + explanationSize.x * 0.5f, -(55 + explanationSize.y * 0.5f));

      _lvText = uiCreator.CreateClipRectText();
      _lvText.transform.SetParent(rectTransform, false);
      _lvText.rectTransform.SetAnchor(RectTransformAnchor.MiddleRight);
      _lvText.alignment = TextAnchor.MiddleLeft;
      _lvText.color = normalTextColor;
      _lvText.SetFontSize(22);
      _lvText.text = _message.jobChangeMenuMessage.GetMessage(1201);
      var lvSize = new Vector2(22, 22);
      _lvText.rectTransform.sizeDelta = lvSize;
      // Anchored middle-right, so x is negative: -(64 + 11) = -75 places the label's right edge 64
      // pixels from the row's right side.
      _lvText.rectTransform.anchoredPosition = new Vector2(-(64 + lvSize.x * 0.5f), -(25 + lvSize.y * 0.5f));

      _useButtonText = uiCreator.CreateClipRectText();
      _useButtonText.transform.SetParent(rectTransform, false);
      _useButtonText.rectTransform.SetAnchor(RectTransformAnchor.LowerRight);
      _useButtonText.alignment = TextAnchor.MiddleCenter;
      _useButtonText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
      _useButtonText.SetOutlineEnabled(true);
      _useButtonText.SetFontSize(22);
      var useButtonSize = new Vector2(66, 22);
      _useButtonText.rectTransform.sizeDelta = useButtonSize;
      // Anchored lower-right: x = -(44 + 33) = -77, y = 47 + 11 = 58, putting the caption's
      // lower-right corner at (-44, 47).
      _useButtonText.rectTransform.anchoredPosition = new Vector2(-(44 + useButtonSize.x * 0.5f), 47 + useButtonSize.y * 0.5f);

      _jobIconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
      _jobIconImage.SetParent(rectTransform);
      _jobIconImage.SetAnchor(RectTransformAnchor.UpperLeft);
      _jobIconImage.SetSize(50, 50);
      _jobIconImage.SetPosition(70, -35);
      // Visible from the start; its texture arrives through SetJobData or UpdateJobIcon.
      _jobIconImage.SetActive(true);

      // Resizes the base frame to Width by Height, overriding the Height + 4 set above.
      SetSize(Width, Height);
    }

    /// <summary>
    /// Rebinds this row to an existing hierarchy; res needs at least thirteen children in
    /// CreateObjects order, and n steps through them one by one, so a mismatch binds the wrong
    /// component or fails in GetChild.
    /// </summary>
    public void Duplicate(RectTransform parent, GameObject res)
    {
      _parent = parent;
      gameObject = res;

      rectTransform = res.GetComponent<RectTransform>();
      rectTransform.SetParent(parent, false);

      int n = 0;
      var transform = res.transform;
      _baseImage = new LegacyUIRawImage(transform.GetChild(n++).GetComponent<RawImage>());
      _lineImage = new LegacyUIRawImage(transform.GetChild(n++).GetComponent<RawImage>());
      _useButton = new LegacyUIRawImage(transform.GetChild(n++).GetComponent<RawImage>());
      _jobLevelImage = transform.GetChild(n++).GetComponent<NumberRawImage>();
      _iconImage = new LegacyUIRawImage(transform.GetChild(n++).GetComponent<RawImage>());
      _equipImage = new LegacyUIRawImage(transform.GetChild(n++).GetComponent<RawImage>());
      _jobMasterImage = new LegacyUIRawImage(transform.GetChild(n++).GetComponent<RawImage>());
      _selectedImage = new LegacyUIRawImage(transform.GetChild(n++).GetComponent<RawImage>());
      _jobName = transform.GetChild(n++).GetComponent<CustomText>();
      _jobExplanation = transform.GetChild(n++).GetComponent<CustomText>();
      _lvText = transform.GetChild(n++).GetComponent<CustomText>();
      _useButtonText = transform.GetChild(n++).GetComponent<CustomText>();
      _jobIconImage = new LegacyUIRawImage(transform.GetChild(n++).GetComponent<RawImage>());
    }

    public RectTransform GetTransform()
    {
      return rectTransform;
    }

    /// <summary>
    /// The base frame follows the row size; the selection frame keeps the size it was given at
    /// creation.
    /// </summary>
    public override void SetSize(float _width, float _height)
    {
      base.SetSize(_width, _height);
      _baseImage.SetSize(_width, _height);
    }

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

    /// <summary>
    /// Both this and SetButtonType toggle the use button, so whichever runs last decides whether it
    /// shows.
    /// </summary>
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

    /// <summary>
    /// Stores the data, loads the icon, sets tag to the job id and switches between quest-list text
    /// and level display for the given list type.
    /// </summary>
    public void SetJobData(UIJobListData data, LegacyUIJobList.ListType type, MasterDatas masterDatas, UIResourceManager uiResourceManager)
    {
      jobData = data;

      var jobIconFilename = TextUtil.GetJobIconFilename(data.masterData.id);
      // If the resource is already ready it is applied below right away; otherwise it stays in
      // _loadingResource for UpdateJobIcon.
      _loadingResource = uiResourceManager.startLoading(jobIconFilename);

      if (_loadingResource != null && _loadingResource.IsReady() && _jobIconImage != null)
      {
        _jobIconImage.SetImage(_loadingResource.GetResource());
        _jobIconImage.SetActive(true);

        _loadingResource = null;
      }

      tag = data.masterData.id;
      _jobName.text = data.masterData.jobName;
      // Quest-list rows show the quest explanation and hide the level label, counter and master
      // badge.
      if (type == LegacyUIJobList.ListType.JobQuestList)
      {
        _jobExplanation.text = data.masterData.jobQuestExplanation;
        _lvText.gameObject.SetActive(false);
        _jobLevelImage.gameObject.SetActive(false);
        _jobMasterImage.SetActive(false);
      }
      else
      {
        _jobExplanation.text = data.masterData.jobExplanation;
        _lvText.gameObject.SetActive(true);
        _jobLevelImage.gameObject.SetActive(true);
        _jobLevelImage.SetValue(data.level);

        // At or above the cap the counter switches to the glyph row at (0, 464) and the badge
        // appears; for example level 50 with a cap of 50 shows both, level 49 does neither.
        if (data.level >= data.masterData.GetLevelMax(masterDatas.masterJobStatusData))
        {
          _jobLevelImage.SetBaseUV(new Vector2(0, 464));  // MAX
          _jobMasterImage.SetActive(true);
        }
        else
        {
          _jobLevelImage.SetBaseUV(new Vector2(0, 432));
          _jobMasterImage.SetActive(false);
        }
      }
    }

    /// <summary>
    /// Tests the use button first, and only when enabled, then the whole row; a point outside both
    /// returns None.
    /// </summary>
    public PushedButtonType GetPushedButtonType(PointerEventData e)
    {
      PushedButtonType buttonType = PushedButtonType.None;
      // Uses the press camera from the event so screen-to-rect conversion matches the canvas that
      // received the press.
      if (_enabled && _useButton.GetRectTransform().RectangleContainsScreenPoint(e.position, e.pressEventCamera))
      {
        buttonType = PushedButtonType.Use;
      }
      if (buttonType == PushedButtonType.None && rectTransform.RectangleContainsScreenPoint(e.position, e.pressEventCamera))
      {
        buttonType = PushedButtonType.Base;
      }
      return buttonType;
    }

    public void SetNew(bool b)
    {

    }

    public void SetSelected(bool b)
    {
      _selectedImage.SetActive(b);
    }

    /// <summary>
    /// Picks the marker's UV cell: My reads (352, 88) and Other reads (352, 144) from the localized
    /// texture.
    /// </summary>
    public void SetEquipType(UIJobListData.EquipType equipType)
    {
      switch (equipType)
      {
        case UIJobListData.EquipType.None:
          _equipImage.SetActive(false);
          break;

        case UIJobListData.EquipType.My:
          _equipImage.SetActive(true);
          _equipImage.SetUVPixel(352, 88, 56, 56);
          break;

        case UIJobListData.EquipType.Other:
          _equipImage.SetActive(true);
          _equipImage.SetUVPixel(352, 144, 56, 56);
          break;
      }
    }

    /// <summary>
    /// Change and Offer share the same sprite, border and outline colour and differ only in the
    /// caption, message 1202 or 1203.
    /// </summary>
    public void SetButtonType(ButtonType type)
    {
      switch (type)
      {
        case ButtonType.None:
          _useButton.SetActive(false);
          _useButtonText.gameObject.SetActive(false);
          break;

        case ButtonType.Change:
          _useButton.SetUVPixel(584, 400, 56, 48);
          _useButton.SetNinePatchBorder(24f, 0, 24, 0);
          _useButtonText.SetOutlineColor(new Color32(180, 68, 1, 255));
          _useButtonText.text = _message.jobChangeMenuMessage.GetMessage(1202);
          _useButton.SetActive(true);
          _useButtonText.gameObject.SetActive(true);
          break;

        case ButtonType.Offer:
          _useButton.SetUVPixel(584, 400, 56, 48);
          _useButton.SetNinePatchBorder(24f, 0, 24, 0);
          _useButtonText.SetOutlineColor(new Color32(180, 68, 1, 255));
          _useButtonText.text = _message.jobChangeMenuMessage.GetMessage(1203);
          _useButton.SetActive(true);
          _useButtonText.gameObject.SetActive(true);
          break;
      }

      _buttonType = type;
    }

    public ButtonType GetButtonType()
    {
      return _buttonType;
    }

    /// <summary>
    /// Can be polled repeatedly; it does nothing until the pending load is ready, then applies the
    /// icon and clears the pending load.
    /// </summary>
    public void UpdateJobIcon()
    {
      if (_loadingResource != null && _loadingResource.IsReady() && _jobIconImage != null)
      {
        _jobIconImage.SetImage(_loadingResource.GetResource());
        _jobIconImage.SetActive(true);

        _loadingResource = null;
      }
    }

    /// <summary>
    /// Tints every image except the selection frame; text colours are multiplied by the tint, so
    /// white text (1, 1, 1, 1) under a tint of (0.5, 0.5, 0.5, 1) becomes (0.5, 0.5, 0.5, 1).
    /// </summary>
    public void SetColor(Color baseColor)
    {
      _baseImage.SetColor(baseColor);
      _lineImage.SetColor(baseColor);
      _useButton.SetColor(baseColor);
      _iconImage.SetColor(baseColor);
      _equipImage.SetColor(baseColor);
      _jobIconImage.SetColor(baseColor);
      _jobMasterImage.SetColor(baseColor);

      var normalTextColor = UIPreset.GetNormalTextColor();

      _jobLevelImage.color = baseColor;
      _jobName.color = normalTextColor * baseColor;
      _jobExplanation.color = normalTextColor * baseColor;
      _lvText.color = normalTextColor * baseColor;
      _useButtonText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE * baseColor;
    }
  }
}
