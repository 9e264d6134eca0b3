/*
 * Builds a top-anchored panel for the current quest. It shows a quest row with its own button
 * hidden, an auto-run button, and a warp line with place, fare and button, or a fallback text when
 * no quest is set. SetData switches between these states, and a negative fare hides the warp line.
 * Update must run every frame. It advances a timer that either bounces the quest row and auto-run
 * button from an offset back to rest, or fades them out and then clears the data, depending on
 * which Start method ran last.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Briletro
{

  public class LegacyUIActiveQuestWindow
  {
    public const int Width = 420;
    public const int Height = 114;

    FieldMessageResource _message;

    private GameObject _gameObject;
    private RectTransform _rectTransform;

    private LegacyUIRawImage _activeWindowImage;
    private LegacyUIRawImage _activeWindowCenterImage;
    private LegacyUIQuestListItem _activeQuest;
    private LegacyUIRawImageButton _autoRunButton;
    private LegacyUIRawImageButton _warpButton;

    private CustomText _nonActiveText;
    private CustomText _warpPlaceText;
    private CustomText _warpCostText;

    /// <summary>
    /// The timer starts at the full 1.2 second duration, so no effect plays until a Start method
    /// resets it to 0.
    /// </summary>
    private float _currentAnimTime = 1.2f;
    private float _animDuration = 1.2f;

    private float _animOffset;
    private bool delsectEffectMode = false;

    /// <summary>
    /// This offset is added to the quest row's y and subtracted from the auto-run button's y, so
    /// the two move in opposite directions. With startY 50, the row starts at y 33 and the button
    /// at y -48, and both settle at their rest positions of -17 and 2.
    /// </summary>
    private float animationActiveQuestY = 0;



    // public
    //

    public LegacyUIActiveQuestWindow(
        RectTransform parent,
        FieldMessageResource message,
        LegacyUICreator uiCreator)
    {
      animationActiveQuestY = 0;
      _message = message;
      // The panel owns its GameObject, and every child below is parented to its rect.
      _gameObject = new GameObject("ActiveQuest");
      _rectTransform = _gameObject.AddComponent<RectTransform>();
      _gameObject.transform.SetParent(parent, false);
      _rectTransform.SetAnchor(RectTransformAnchor.Top);
      var bgTexture = UIResource.getResource(UIPreset.GetCommonTexture());

      _activeWindowImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
      _activeWindowImage.SetParent(_rectTransform);
      _activeWindowImage.SetImage(bgTexture);
      _activeWindowImage.SetUVPixel(512, 144, 104, 136);
      _activeWindowImage.SetNinePatchBorder(48, 64, 48, 64);
      _activeWindowImage.SetSize(552, 196); // 148をspanで挟んで416に152をspanで挟んで456

      _activeWindowCenterImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
      _activeWindowCenterImage.SetParent(_rectTransform);
      _activeWindowCenterImage.SetImage(bgTexture);
      _activeWindowCenterImage.SetUVPixel(472, 264, 40, 8);
      _activeWindowCenterImage.SetNinePatchBorder(16, 0, 16, 0);
      _activeWindowCenterImage.SetSize(552, 88); //148をspanで挟んで416に152をspanで挟んで456

      _warpButton = new LegacyUIRawImageButton(uiCreator);
      _warpButton.SetParent(_rectTransform);
      _warpButton.baseImage.SetImage(bgTexture);
      _warpButton.baseImage.SetUVPixel(512, 88, 56, 56);
      _warpButton.baseImage.SetNinePatchBorder(24, 0, 24, 0);
      // The base image is drawn at half scale, and the collider is set to half the 264x80 size,
      // which is 132x40.
      _warpButton.baseImage.SetScale(0.5f);
      _warpButton.SetSize(264, 80);
      _warpButton.SetColliderSize(264 / 2, 80 / 2);
      _warpButton.SetText(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_QUEST_WINDOW_MOVE));
      _warpButton.SetTextColor(UIPreset.GetNormalTextColor());
      // The warp button stays hidden until SetData receives a fare of 0 or more.
      _warpButton.gameObject.SetActive(false);

      _activeQuest = new LegacyUIQuestListItem(_rectTransform, message);
      _activeQuest.CreateObjects(uiCreator);
      _activeQuest.SetAnchor(RectTransformAnchor.Center);
      // The quest row's own button is hidden; this panel supplies the auto-run and warp buttons
      // instead.
      _activeQuest.SetButtonType(LegacyUIQuestListItem.ButtonType.Invisible);

      _autoRunButton = new LegacyUIRawImageButton(uiCreator);
      _autoRunButton.SetParent(_rectTransform);
      _autoRunButton.baseImage.SetImage(bgTexture);
      _autoRunButton.baseImage.SetUVPixel(696, 400, 56, 48);
      _autoRunButton.baseImage.SetNinePatchBorder(24, 0, 24, 0);
      _autoRunButton.SetSize(124, 48);
      _autoRunButton.SetColliderSize(124, 48);
      _autoRunButton.SetText(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_QUEST_AUTORUN));
      _autoRunButton.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
      _autoRunButton.SetTextOutlineEnabled(true);
      _autoRunButton.SetTextOutlineColor(new Color32(106,0,0,255));

      _nonActiveText = uiCreator.CreateText();
      _nonActiveText.alignment = TextAnchor.MiddleCenter;
      _nonActiveText.transform.SetParent(_rectTransform, false);
      _nonActiveText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
      _nonActiveText.SetFontSize(22);
      _nonActiveText.text = _message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_QUEST_WINDOW_NON_ACTIVE);

      _warpPlaceText = uiCreator.CreateText();
      _warpPlaceText.alignment = TextAnchor.MiddleLeft;
      _warpPlaceText.transform.SetParent(_rectTransform, false);
      _warpPlaceText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
      _warpPlaceText.SetFontSize(22);
      _warpPlaceText.gameObject.SetActive(false);

      _warpCostText = uiCreator.CreateText();
      _warpCostText.alignment = TextAnchor.MiddleRight;
      _warpCostText.transform.SetParent(_rectTransform, false);
      _warpCostText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
      _warpCostText.SetFontSize(22);
      _warpCostText.gameObject.SetActive(false);

      SetSize(LegacyUIActiveQuestWindow.Width, LegacyUIActiveQuestWindow.Height);

      LocateOjbects();

      delsectEffectMode = false;
    }

    /// <summary>
    /// Rest positions are (0, -17) for the quest row and (180, 2) for the auto-run button, shifted
    /// by the current animation offset.
    /// </summary>
    void LocateActiveQuestWindow()
    {
      _activeQuest.SetPosition(0, -17 + animationActiveQuestY);
      _autoRunButton.SetPosition(180, 2 - animationActiveQuestY);
    }

    /// <summary>
    /// The warp cost x of 110 here is the same value SetData restores after DisableAutoRunButton
    /// has moved it to 230.
    /// </summary>
    public void LocateOjbects()
    {
      _activeWindowCenterImage.SetPosition(0, 2);
      this.LocateActiveQuestWindow();
      _warpPlaceText.rectTransform.anchoredPosition = new Vector2(-220, -73);
      _warpCostText.rectTransform.anchoredPosition = new Vector2(110, -73);
      _warpButton.SetPosition(180, -66); // 72から66に修正

    }

    /// <summary>
    /// _animOffset and the current offset are left unchanged, so the row fades where it stands. The
    /// data is cleared when the fade ends.
    /// </summary>
    public void StartDeselectEffect()
    {
      delsectEffectMode = true;
      _currentAnimTime = 0;
      SoundManager.PlaySE(2009);
    }

    public void StartSelectEffect()
    {
      StartSelectEffect(50);
    }

    /// <summary>
    /// Alpha is reset to 1 so a row faded by an earlier deselect shows again. The offset is applied
    /// at once, so the first frame drawn starts at startY.
    /// </summary>
    public void StartSelectEffect(float startY)
    {
      _activeQuest.SetAlpha(1);
      _autoRunButton.SetAlphaColor(1);

      delsectEffectMode = false;
      _currentAnimTime = 0;
      _animOffset = startY;

      animationActiveQuestY = _animOffset;

      SoundManager.PlaySE(2009);
    }

    /// <summary>
    /// The ratio is elapsed time over 1.2 seconds, clamped to 1. For example, 0.6 seconds gives
    /// 0.5. When selecting, y eases from _animOffset to 0 with a bounce. When deselecting, alpha
    /// falls linearly to 0.
    /// </summary>
    public void UpdateSelectEffect()
    {
      _currentAnimTime += Time.deltaTime;
      float ratio = _currentAnimTime / _animDuration;
      if (ratio > 1)
      {
        ratio = 1;
      }

      if (!delsectEffectMode)
      {
        animationActiveQuestY = MathHelper.Lerp(_animOffset, 0, EaseHelper.BounceEaseOut(ratio));
      } else {
        _activeQuest.SetAlpha(1-ratio);
        _autoRunButton.SetAlphaColor(1-ratio);

        // The ratio stays clamped at 1 and the mode stays set, so this branch runs again on each
        // later frame until StartSelectEffect clears the mode.
        if (ratio == 1)
        {
          SetData(null);
          delsectEffectMode = true;
        }
      }

      LocateActiveQuestWindow();
    }

    public RectTransform GetTransform()
    {
      return _rectTransform;
    }

    /// <summary>
    /// The quest row with its auto-run button and the non-active text are always shown in opposite
    /// states.
    /// </summary>
    public void SetQuestActive(bool b)
    {
      _activeQuest.gameObject.SetActive(b);
      _autoRunButton.gameObject.SetActive(b);
      _autoRunButton.SetEnableControl(b);
      _nonActiveText.gameObject.SetActive(!b);
    }

    /// <summary>
    /// Only turns input on or off; what is shown does not change.
    /// </summary>
    public void SetEnableControl(bool b)
    {
      _warpButton.SetEnableControl(b);
      _autoRunButton.SetEnableControl(b);
    }

    public void Update()
    {
      UpdateSelectEffect();
    }



    // accessor
    //
    public void SetPosition(float x, float y)
    {
      _rectTransform.anchoredPosition = new Vector2(x, y);
    }

    public void SetSize(float width, float height)
    {
      _rectTransform.sizeDelta = new Vector2(width, height);
    }


    /// <summary>
    /// Null hides everything and clears questData, so GetQuestData returns null. Otherwise the
    /// auto-run label is reset, because DisableAutoRunButton may have replaced it. A fare of 0 or
    /// more shows the warp line, so a fare of 0 still shows it, while -1 hides it.
    /// </summary>
    public void SetData(UIQuestItemData data)
    {
      if (data == null)
      {
        SetQuestActive(false);
        SetWarpActive(false);
        _activeQuest.questData = null;
      } else {
        SetQuestActive(true);
        _activeQuest.SetData(data);
        _autoRunButton.SetText(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_QUEST_AUTORUN));
        bool showWarp = data.fare >= 0;
        if (showWarp) {
          _warpPlaceText.text = data.warpPlaceName;
          _warpCostText.text = TextUtil.Replace(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_QUEST_WINDOW_ZELL), data.fare.ToString());
          // Undoes the shift to x 230 that DisableAutoRunButton applies.
          _warpCostText.rectTransform.anchoredPosition = new Vector2(110, -73);
        }
        SetWarpActive(showWarp);
      }
    }

    /// <summary>
    /// Visibility and input of the place text, cost text and warp button always change together.
    /// </summary>
    void SetWarpActive(bool b)
    {
      _warpPlaceText.gameObject.SetActive(b);
      _warpCostText.gameObject.SetActive(b);
      _warpButton.gameObject.SetActive(b);
      _warpButton.SetEnableControl(b);
    }

    public UIQuestItemData GetQuestData()
    {
      return _activeQuest.questData;
    }

    /// <summary>
    /// Returns false throughout deselect mode, which stays on after the fade ends. Otherwise it
    /// reports whether the auto-run button is active.
    /// </summary>
    public bool IsActiveAutoRunButton()
    {
      // 選択解除演出中は現在地の役割もアクティブクエストウィンドウが持つ形になっているのでそこのタップは抑制する
      if (this.delsectEffectMode)
      {
        return false;
      }

      return _autoRunButton.gameObject.activeSelf;
    }

    public bool GetPushedAutoRunButton()
    {
      return _autoRunButton.GetPushedFlag();
    }

    /// <summary>
    /// With a warp fare, the auto-run button is relabelled with the move message, the warp button
    /// is hidden and disabled, and the cost text moves from x 110 to x 230. Without a fare, or with
    /// no quest, the auto-run button is hidden instead. SetData reverses these changes.
    /// </summary>
    public void DisableAutoRunButton()
    {
      UIQuestItemData questData = GetQuestData();
      if (questData != null) {
        if (questData.fare >= 0)
        {
          _autoRunButton.SetText(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_QUEST_WINDOW_MOVE));
          _warpCostText.rectTransform.anchoredPosition = new Vector2(230, -73);
          _warpButton.gameObject.SetActive(false);
          _warpButton.SetEnableControl(false);
        } else {
          _autoRunButton.SetActive(false);
        }
      } else {
        _autoRunButton.SetActive(false);
      }
    }

    /// <summary>
    /// Reports the visibility that SetWarpActive and DisableAutoRunButton control.
    /// </summary>
    public bool IsActiveWarpButton()
    {
      return _warpButton.gameObject.activeSelf;
    }

    public bool GetPushedWarpButton()
    {
      return _warpButton.GetPushedFlag();
    }
  }
}
