/*
 * Builds and drives one row of an achievement list. CreateObjects builds fourteen child visuals in
 * a fixed order, and Duplicate wraps an existing hierarchy by reading those children back by index
 * in the same order. SetData fills the row from a UIAchieveItemData: it picks the title and
 * description set, sets the button state, the progress text, the reward line and the time limit,
 * and starts loading the icon. Update must then run each frame until the icon resource reports
 * ready. GetPushedButtonFlag lets the list owner hit-test the button against a pointer event.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace Briletro
{

  /// <summary>
  /// A table-view row with a fixed Width by Height rect, which is applied at the end of
  /// CreateObjects.
  /// </summary>
  public class LegacyUIAchieveItem : LegacyUITableViewItemBase
  {
    /// <summary>
    /// The base image is drawn at 512x140, 4 pixels taller than Height, and centred, so it reaches
    /// 2 pixels past the top and bottom of the row.
    /// </summary>
    public const int Width = 512;
    public const int Height = 136;

    private UIResourceManager _uiResourceManager;
    /// <summary>
    /// The data from the last SetData call, kept so the row's achievement can be read back later.
    /// </summary>
    public UIAchieveItemData achieveData;

    FieldMessageResource _message;

    /// <summary>
    /// Invisible hides the button and its label. Get and Review show the same button art and differ
    /// only in the label message.
    /// </summary>
    public enum ButtonType
    {
      Invisible,
      Get,
      Review
    }
    /// <summary>
    /// Holds the last type passed to SetButtonType. GetPushedButtonFlag reads it, so a hidden
    /// button never reports a press.
    /// </summary>
    private ButtonType _buttonType;

    private LegacyUIRawImage _baseImage;
    private LegacyUIRawImage _achieveBaseImage;
    private LegacyUIRawImage _achieveImage;
    private CustomText _achieveText;
    private LegacyUIRawImage _rewardBaseImage;
    private CustomText _rewardText;
    private LegacyUIRawImage _iconImage;
    /// <summary>
    /// This is non-null while an icon load is pending. SetIconImage clears it once the resource is
    /// ready, which stops Update from polling.
    /// </summary>
    private IResource _loadingResource;
    private LegacyUIRawImage _lineImage;
    private CustomText _nameText;
    private CustomText _explanationText;
    private CustomText _buttonText;
    private LegacyUIRawImage _button;
    private CustomText _limitTimeText;
    private LegacyUIRawImage _limitTimeBaseImage;

    /// <summary>
    /// Leaves the parent and rect unset. Duplicate can then assign the parent, game object and rect
    /// transform from an existing hierarchy.
    /// </summary>
    public LegacyUIAchieveItem(UIResourceManager uiResourceManager, FieldMessageResource message)
    {
      _uiResourceManager = uiResourceManager;
      _message = message;
    }

    /// <summary>
    /// The top-left anchor makes the row's position count from the parent's top-left corner.
    /// </summary>
    public LegacyUIAchieveItem(RectTransform parent, UIResourceManager uiResourceManager, FieldMessageResource message)
      : base(parent)
    {
      _uiResourceManager = uiResourceManager;
      _message = message;
      rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
    }

    //
    // UIObject creation functions
    //
    public void CreateObjects(LegacyUICreator uiCreator)
    {
      // Both textures are atlases shared by several images. Each image picks its region with
      // SetUVPixel in pixels, and the nine-patch borders keep the edges unstretched when SetSize
      // is larger than that region.
      UnityEngine.Object baseWindowTexture = UIResource.getResource(UIPreset.GetCommonTexture());
      UnityEngine.Object textTexture = UIResource.getResource(UIPreset.GetLocalizeTexture());
      Color pinkColor = UIPreset.GetNormalTextColor();

      // base
      //
      _baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
      _baseImage.SetParent(rectTransform);
      _baseImage.SetAnchor(RectTransformAnchor.Center);
      _baseImage.SetImage(baseWindowTexture);
      _baseImage.SetUVPixel(512, 88, 56, 56);
      _baseImage.SetNinePatchBorder(24, 24, 24, 24);
      _baseImage.SetSize(512, 140);

      // reward base
      //
      _rewardBaseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
      _rewardBaseImage.SetParent(rectTransform);
      _rewardBaseImage.SetAnchor(RectTransformAnchor.Center);
      _rewardBaseImage.SetImage(baseWindowTexture);
      _rewardBaseImage.SetUVPixel(832, 328, 16, 24);
      _rewardBaseImage.SetNinePatchBorder(0, 0, 8, 0);
      _rewardBaseImage.SetSize(296, 24);
      // The strip is 296 wide and centred at x 88, so it spans -60 to 236. The achieve base (200
      // wide at x -140) spans -240 to -40, so the two sit side by side along the bottom band at y
      // -54.
      _rewardBaseImage.SetPosition(88, -54);

      // achieve base
      //
      _achieveBaseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
      _achieveBaseImage.SetParent(rectTransform);
      _achieveBaseImage.SetAnchor(RectTransformAnchor.Center);
      _achieveBaseImage.SetImage(baseWindowTexture);
      _achieveBaseImage.SetUVPixel(800, 328, 24, 24);
      _achieveBaseImage.SetNinePatchBorder(8, 0, 8, 0);
      _achieveBaseImage.SetSize(200, 24);
      _achieveBaseImage.SetPosition(-140, -54);

      // line
      //
      _lineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
      _lineImage.SetParent(rectTransform);
      _lineImage.SetAnchor(RectTransformAnchor.Center);
      _lineImage.SetImage(baseWindowTexture);
      _lineImage.SetUVPixel(536, 496, 24, 8);
      _lineImage.SetNinePatchBorder(8, 0, 8, 0);
      _lineImage.SetSize(396, 8);
      // The line is 396 wide at x 48, so it spans -150 to 246. It lies right of the icon, which is
      // centred at x -196.
      _lineImage.SetPosition(48, 17);

      // button
      //
      _button = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
      _button.SetParent(rectTransform);
      // Anchored to the bottom-right corner, the 104x48 button is centred 76 left of the right
      // edge and 56 above the bottom. _buttonText uses the same anchor and offset, so the label
      // stays centred on it.
      _button.SetAnchor(RectTransformAnchor.BottomRight);
      _button.SetImage(baseWindowTexture);
      _button.SetUVPixel(584, 400, 56, 48);
      _button.SetNinePatchBorder(24, 0, 24, 0);
      _button.SetSize(104, 48);
      _button.SetPosition(-76, 56);

      _limitTimeBaseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
      _limitTimeBaseImage.SetParent(rectTransform);
      // _limitTimeText uses the same Left anchor and offset, so the text stays on this plate.
      // SetLimitTime shows the plate or hides it.
      _limitTimeBaseImage.SetAnchor(RectTransformAnchor.Left);
      _limitTimeBaseImage.SetImage(baseWindowTexture);
      _limitTimeBaseImage.SetUVPixel(800, 328, 24, 24);
      _limitTimeBaseImage.SetNinePatchBorder(8, 0, 8, 0);
      _limitTimeBaseImage.SetSize(200, 24);
      _limitTimeBaseImage.SetPosition(-115, -13);


      // icon image (でかいアイコン)
      //
      _iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
      _iconImage.SetParent(rectTransform);
      _iconImage.SetAnchor(RectTransformAnchor.Center);
      _iconImage.SetSize(96, 96);
      _iconImage.SetPosition(-196, 10);

      // achieveria
      //
      _achieveImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
      _achieveImage.SetParent(rectTransform);
      _achieveImage.SetAnchor(RectTransformAnchor.Center);
      // This image comes from the localized atlas rather than the common one, so its picture
      // follows the language texture.
      _achieveImage.SetImage(textTexture);
      _achieveImage.SetUVPixel(512, 208, 80, 24);
      _achieveImage.SetSize(80, 24);
      _achieveImage.SetPosition(-200, -50);

      // achieve name text
      //
      _nameText = uiCreator.CreateClipRectText();
      _nameText.transform.SetParent(rectTransform, false);
      _nameText.rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
      _nameText.alignment = TextAnchor.UpperLeft;
      _nameText.color = pinkColor;
      _nameText.SetFontSize(22);
      _nameText.rectTransform.sizeDelta = new Vector2(0, 22);
      // A zero-width box anchored top-left. With a centred pivot, y = -(25 + 22 / 2) = -36 puts
      // the top of the 22-high box 25 below the row's top edge.
      _nameText.rectTransform.anchoredPosition = new Vector2(119, -(25 + _nameText.rectTransform.sizeDelta.y / 2));

      // achieve explanation text
      //
      _explanationText = uiCreator.CreateClipRectText();
      _explanationText.transform.SetParent(rectTransform, false);
      _explanationText.rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
      _explanationText.alignment = TextAnchor.UpperLeft;
      _explanationText.color = pinkColor;
      _explanationText.SetFontSize(22);
      _explanationText.rectTransform.sizeDelta = new Vector2(0, 66);
      // The box is 66 high, room for three 22-point lines. y = -(61 + 33) = -94 puts its top 61
      // below the row's top.
      _explanationText.rectTransform.anchoredPosition = new Vector2(119, -(61 + _explanationText.rectTransform.sizeDelta.y / 2)); // NOTE: 55から61に変更

      // button text
      //
      _buttonText = uiCreator.CreateClipRectText();
      _buttonText.transform.SetParent(rectTransform, false);
      _buttonText.rectTransform.SetAnchor(RectTransformAnchor.BottomRight);
      _buttonText.alignment = TextAnchor.MiddleCenter;
      _buttonText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
      _buttonText.SetOutlineEnabled(true);
      _buttonText.SetFontSize(22);
      // No sizeDelta is set. Only the position matters, because it matches _button so the label
      // centres on it.
      _buttonText.rectTransform.anchoredPosition = new Vector2(-76, 56);

      // achieve text
      //
      _achieveText = uiCreator.CreateClipRectText();
      _achieveText.transform.SetParent(rectTransform, false);
      _achieveText.rectTransform.SetAnchor(RectTransformAnchor.BottomRight);
      _achieveText.alignment = TextAnchor.MiddleCenter;
      _achieveText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
      _achieveText.SetOutlineEnabled(true);
      _achieveText.SetOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
      _achieveText.SetFontSize(22);
      _achieveText.rectTransform.sizeDelta = new Vector2(0, 22);
      // In centre coordinates of the 512x136 row, the bottom-right offset (-360, 18) lands at
      // (-104, -50). That is inside the achieve base, which spans x -240 to -40.
      _achieveText.rectTransform.anchoredPosition = new Vector2(-360, 18);

      // reward text
      //
      _rewardText = uiCreator.CreateClipRectText();
      _rewardText.transform.SetParent(rectTransform, false);
      _rewardText.rectTransform.SetAnchor(RectTransformAnchor.BottomRight);
      _rewardText.alignment = TextAnchor.MiddleRight;
      _rewardText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
      _rewardText.SetOutlineEnabled(true);
      _rewardText.SetOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
      _rewardText.SetFontSize(22);
      _rewardText.rectTransform.sizeDelta = new Vector2(0, 22);
      // The offset (-18, 18) lands at (238, -50) in centre coordinates, at the right end of the
      // reward strip. This is why the text is right-aligned.
      _rewardText.rectTransform.anchoredPosition = new Vector2(-18, 18);

      // limitTime text
      //
      _limitTimeText = uiCreator.CreateClipRectText();
      _limitTimeText.transform.SetParent(rectTransform, false);
      _limitTimeText.rectTransform.SetAnchor(RectTransformAnchor.Left);
      _limitTimeText.alignment = TextAnchor.MiddleCenter;
      _limitTimeText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
      _limitTimeText.SetOutlineEnabled(true);
      _limitTimeText.SetOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
      _limitTimeText.SetFontSize(16);
      _limitTimeText.rectTransform.sizeDelta = new Vector2(0, 16);
      _limitTimeText.rectTransform.anchoredPosition = new Vector2(-115, -13);

      // Size is set last. The anchors above are relative to the parent rect, so the BottomRight
      // and Left offsets resolve against this 512x136 size.
      SetSize(LegacyUIAchieveItem.Width, LegacyUIAchieveItem.Height);

    }

    /// <summary>
    /// Wraps an existing row hierarchy without changing its layout, UVs or texts. Its children must
    /// be in the order CreateObjects creates them. _buttonType and _loadingResource are not
    /// restored here; SetData sets them.
    /// </summary>
    public void Duplicate(RectTransform parent, GameObject res)
    {
      _parent = parent;
      gameObject = res;

      rectTransform = res.GetComponent<RectTransform>();
      rectTransform.SetParent(parent, false);

      int index = 0;
      Transform trans = res.transform;

      _baseImage = new LegacyUIRawImage(trans.GetChild(index++).GetComponent<RawImage>());
      _rewardBaseImage = new LegacyUIRawImage(trans.GetChild(index++).GetComponent<RawImage>());
      _achieveBaseImage = new LegacyUIRawImage(trans.GetChild(index++).GetComponent<RawImage>());
      _lineImage = new LegacyUIRawImage(trans.GetChild(index++).GetComponent<RawImage>());
      _button = new LegacyUIRawImage(trans.GetChild(index++).GetComponent<RawImage>());
      _limitTimeBaseImage = new LegacyUIRawImage(trans.GetChild(index++).GetComponent<RawImage>());
      _iconImage = new LegacyUIRawImage(trans.GetChild(index++).GetComponent<RawImage>());
      _achieveImage = new LegacyUIRawImage(trans.GetChild(index++).GetComponent<RawImage>());
      _nameText = trans.GetChild(index++).GetComponent<CustomText>();
      _explanationText = trans.GetChild(index++).GetComponent<CustomText>();
      _buttonText = trans.GetChild(index++).GetComponent<CustomText>();
      _achieveText = trans.GetChild(index++).GetComponent<CustomText>();
      _rewardText = trans.GetChild(index++).GetComponent<CustomText>();
      _limitTimeText = trans.GetChild(index++).GetComponent<CustomText>();
    }



    //
    // update
    //

    public void Update()
    {
      // Polls once per frame only while an icon load is pending.
      if (_loadingResource != null)
      {
        SetIconImage();
      }
    }

    /// <summary>
    /// Requires _loadingResource to be non-null. SetData calls this right after starting a load, so
    /// a resource that is already ready shows without waiting a frame.
    /// </summary>
    private void SetIconImage()
    {
      if (_loadingResource.IsReady())
      {
        _iconImage.SetImage(_loadingResource.GetResource());
        _iconImage.SetActive(true);
        _loadingResource = null;
      }
    }

    /// <summary>
    /// Get and Review both reset the same UV region and border, so the button can be switched back
    /// from any state. Invisible leaves the art unchanged and only deactivates the button and its
    /// label.
    /// </summary>
    public void SetButtonType(ButtonType type)
    {
      switch (type)
      {
      case ButtonType.Invisible:
        _button.SetActive(false);
        _buttonText.gameObject.SetActive(false);
        break;
      case ButtonType.Get:
        _button.SetUVPixel(584, 400, 56, 48);
        _button.SetNinePatchBorder(24, 0, 24, 0);
        _buttonText.SetOutlineColor(new Color32(180,68,1,255));
        _buttonText.text = _message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_ACHIEVE_LIST_BUTTON_GET);
        _button.SetActive(true);
        _buttonText.gameObject.SetActive(true);
        break;
      case ButtonType.Review:
        _button.SetUVPixel(584, 400, 56, 48);
        _button.SetNinePatchBorder(24, 0, 24, 0);
        _buttonText.SetOutlineColor(new Color32(180,68,1,255));
        _buttonText.text = _message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_ACHIEVE_LIST_BUTTON_REVIEW);
        _button.SetActive(true);
        _buttonText.gameObject.SetActive(true);
        break;
      }
      _buttonType = type;
    }

    /// <summary>
    /// The after-texts show when the receive button is shown for a non-review achievement, or when
    /// the achievement is complete. Example: a review achievement with the button shown and not
    /// complete gets the before-texts and a Review button. Once it is complete with the button
    /// still shown, it gets the after-texts and a Get button.
    /// </summary>
    public void SetData(UIAchieveItemData data, MasterDatas masterDatas)
    {
      achieveData = data;
      var isReview = data.achieveData.ReferParam == AchievementCategory.STORE_REVIEW;

      if ((data.isDispRecieveButton && !isReview) || data.isComplete) {
        _nameText.text = data.achieveData.AfterTitle;
        _explanationText.text = data.achieveData.AfterDescription;
      } else {
        _nameText.text = data.achieveData.BeforeTitle;
        _explanationText.text = data.achieveData.BeforeDescription;
      }
      if (data.isDispRecieveButton) {
        if (isReview && !data.isComplete) {
          SetButtonType(ButtonType.Review);
        } else {
          SetButtonType(ButtonType.Get);
        }
      } else {
        SetButtonType(ButtonType.Invisible);
      }

      string iconPath = TextUtil.GetAchieveIconFilename(data.achieveData.iconId);
      // アイコン上書き
      _loadingResource = _uiResourceManager.startLoading(iconPath);
      _iconImage.SetImage(null);
      SetIconImage();

      // Formats nowCount against ConditionCount with the shared fraction helper.
      _achieveText.text = TextUtil.CommonFraction(data.nowCount, data.achieveData.ConditionCount);
      _rewardText.text = CreateRewardText(data, masterDatas);

      SetLimitTime(data.limitDay, data.limitHour, data.limitMinute);
    }


    /// <summary>
    /// Appends one formatted piece per non-zero amount, always in the order zell, gem, kariGold,
    /// then each item slot with a non-zero id. No separator is added here. Example: zell 100, gem
    /// 0, kariGold 0 and one item with id 5 and count 2 give the zell piece followed by the item
    /// piece. When all amounts are zero and no item has an id, the result is an empty string.
    /// </summary>
    private string CreateRewardText(UIAchieveItemData _data, MasterDatas masterDatas)
    {
      var s = new StringBuilder();
      if (_data.rewardData.zell != 0)
      {
        s.Append(TextUtil.Replace(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_ACHIEVE_LIST_REWARD_ZELL),
          /*ゼル*/_data.rewardData.zell.ToString()));
      }
      if (_data.rewardData.gem != 0)
      {
        s.Append(TextUtil.Replace(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_ACHIEVE_LIST_REWARD_GEM),
          /*ジェム*/_data.rewardData.gem.ToString()));
      }
      if (_data.rewardData.kariGold != 0)
      {
        s.Append(TextUtil.Replace(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_ACHIEVE_LIST_REWARD_KARI_GOLD),
          /*仮ゴールド*/_data.rewardData.kariGold.ToString()));
      }

      if (_data.rewardData.itemDataAry != null)
      {
        for (int i = 0; i < _data.rewardData.itemDataAry.Length; ++i)
        {
          RewardItemData itemInfo = _data.rewardData.itemDataAry[i];
          // An id of 0 marks an empty reward slot, which is skipped.
          if (itemInfo.id == 0) continue;
          ItemData itemData = masterDatas.masterItemData.GetById(_data.rewardData.itemDataAry[i].id);
          s.Append(TextUtil.Replace(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_ACHIEVE_LIST_REWARD_ITEM),
            /*アイテム名*/itemData.name, /*数*/_data.rewardData.itemDataAry[i].count.ToString()));

        }
      }
      return s.ToString();
    }

    /// <summary>
    /// Days take priority: a positive day count uses the day template with all three values.
    /// Otherwise any positive hour or minute uses the hour-and-minute template. Example: (0, 3, 0)
    /// gives the second template with 3 and 0. When all three are zero or less, the text is emptied
    /// and the plate is hidden.
    /// </summary>
    private void SetLimitTime(int limitDay, int limitHour, int limitMinute)
    {
      if (limitDay > 0)
      {
        _limitTimeText.text = TextUtil.Replace(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_QUEST_LIST_LIMIT_TIME_DAY),
          /*日数*/limitDay.ToString(),
          /*時刻*/limitHour.ToString(),
          /*分数*/limitMinute.ToString());
        _limitTimeBaseImage.SetActive(true);
      }
      else if (limitHour > 0 || limitMinute > 0)
      {
        _limitTimeText.text = TextUtil.Replace(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_QUEST_LIST_LIMIT_TIME),
          /*時刻*/limitHour.ToString(),
          /*分数*/limitMinute.ToString());
        _limitTimeBaseImage.SetActive(true);
      }
      else
      {
        _limitTimeText.text = string.Empty;
        _limitTimeBaseImage.SetActive(false); // NOTE: 制限時間表示がなくなった場合は制限時間ベースも非表示にする
      }
    }

    /// <summary>
    /// The screen point is mapped through the press event camera. An Invisible button never counts
    /// as pushed, even though its rect still exists.
    /// </summary>
    public bool GetPushedButtonFlag(PointerEventData e)
    {
      bool isPushed = false;
      if (_buttonType != ButtonType.Invisible && _button.GetRectTransform().RectangleContainsScreenPoint(e.position, e.pressEventCamera)) {
        isPushed = true;
      }
      return isPushed;
    }
  }
}
