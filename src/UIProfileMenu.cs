/*
 * Lays out a character's profile page inside a vertical scroll area and fills it from the status
 * menu context. The constructor builds one UIProfileItem and clones it for the other labelled
 * rows. It also adds two icon rows, a home point block, a mood block and an invisible button over
 * the job row. SetProfile reads the current character's save data, status and job, writes every
 * value, and then places the rows with LocateObjectsPlayer or LocateObjectsPertner depending on
 * user.IsMy. The owner calls SetSize for the viewport, calls Update and UpdateLoopAnimation each
 * frame, and polls the two button getters.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
  public class UIProfileMenu : LegacyUITableViewListener
  {
    /// <summary>
    /// Width stays 490 everywhere it is used; the height of 470 is only the starting value passed
    /// to CreateScrollAreaObject, and SetSize replaces it.
    /// </summary>
    public const int ScrollAreaWidth = 490;
    public const int ScrollAreaHeight = 470;
    /// <summary>
    /// Space kept above the scroll area (HeaderSize) and below it (FooterSize); SetSize repeats
    /// these values as the literals 5 and 75.
    /// </summary>
    private const float HeaderSize = 5f;
    private const float FooterSize = 75f;
    private StatusMenuContext _context;
    private GameObject _gameObject;
    private RectTransform _rectTransform;
    private LegacyUIListBase<UIProfileItemData, UIProfileItem> _scrollArea;
    private UIProfileItem _name;
    private UIProfileItem _id;
    private UIProfileItem _totalPower;
    private UIProfileHomePoint _homePoint;
    private UIProfileItem _job;
    private LegacyUIRawImageButton _jobButton;
    private UIProfileItem _level;
    private UIProfileItem _exp;
    private UIProfileItem _nextExp;
    private UIProfileItem _bond;
    private UIProfileIconItem _like;
    private UIProfileIconItem _casinoMedal;
    private UIProfileItem _favorability;
    private UIProfileMood _mood;

    public UIProfileMenu(RectTransform parent, StatusMenuContext context, LegacyUICreator uiCreator)
    {
      this._context = context;
      this._gameObject = new GameObject("ProfileMenu");
      this._rectTransform = this._gameObject.AddComponent<RectTransform>();
      this._rectTransform.SetParent(parent, false);
      this._scrollArea = new LegacyUIListBase<UIProfileItemData, UIProfileItem>(this._rectTransform, "ScrollArea");
      this._scrollArea.CreateScrollAreaObject(LegacyUIScrollbar.ScrollDirection.Vertical, 170, 40, 490, 470, this, uiCreator);
      this._scrollArea.SetAnchor(RectTransformAnchor.Top);
      this._scrollArea.SetReuse(false);
      RectTransform contentRectTransform = this._scrollArea.GetContentRectTransform();
      // _name is the template. Each later DuplicateProfileItem call clones its current GameObject,
      // so anything set on _name before cloning, its name text included, is copied into the clone
      // and must be overwritten for each row.
      this._name = new UIProfileItem(contentRectTransform);
      this._name.CreateObjects(uiCreator);
      this._name.SetName(this._context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.PROFILE_MENU_NAME));
      this._id = this.DuplicateProfileItem(this._name, contentRectTransform);
      this._id.SetName(this._context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.PROFILE_MENU_ID));
      // The ID row moves its background and value 78 to the right and narrows them to 160, which
      // leaves a value text 130 wide.
      this._id.SetBaseOffset(78f, 0.0f);
      this._id.SetBaseWidth(160f);
      this._id.SetAlignment(TextAnchor.MiddleCenter);
      this._totalPower = this.DuplicateProfileItem(this._name, contentRectTransform);
      this._totalPower.SetName(this._context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.PROFILE_MENU_TOTAL_POWER));
      this._totalPower.SetAlignment(TextAnchor.MiddleRight);
      this._homePoint = new UIProfileHomePoint(contentRectTransform, context, uiCreator);
      this._job = this.DuplicateProfileItem(this._name, contentRectTransform);
      this._job.SetName(this._context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.PROFILE_MENU_JOB));
      // The job button's image is hidden, so it acts only as a 270 by 60 hit area laid over the
      // job row; its state is read through GetPushedJobButon.
      this._jobButton = new LegacyUIRawImageButton(uiCreator);
      this._jobButton.SetParent(contentRectTransform);
      this._jobButton.SetAnchor(RectTransformAnchor.Right);
      this._jobButton.baseImage.SetActive(false);
      this._jobButton.SetColliderSize(270f, 60f);
      this._jobButton.SetPriority(-20f);
      this._level = this.DuplicateProfileItem(this._name, contentRectTransform);
      this._level.SetName(this._context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.PROFILE_MENU_LEVEL));
      // The level row uses a short 66-wide box moved 125 to the right, so its value text is 36
      // wide.
      this._level.SetBaseOffset(125f, 0.0f);
      this._level.SetBaseWidth(66f);
      this._level.SetAlignment(TextAnchor.MiddleRight);
      this._exp = this.DuplicateProfileItem(this._name, contentRectTransform);
      this._exp.SetName(this._context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_MSG_STATUS_EXP));
      this._exp.SetAlignment(TextAnchor.MiddleRight);
      this._nextExp = this.DuplicateProfileItem(this._name, contentRectTransform);
      this._nextExp.SetName(this._context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_MSG_STATUS_NEXT_EXP));
      this._nextExp.SetAlignment(TextAnchor.MiddleRight);
      this._nextExp.SetBaseOffset(98f, 0.0f);
      this._nextExp.SetBaseWidth(125f);
      this._bond = this.DuplicateProfileItem(this._name, contentRectTransform);
      this._bond.SetName(this._context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.PROFILE_MENU_BOND));
      this._like = new UIProfileIconItem(contentRectTransform, uiCreator);
      this._like.SetIconType(UIProfileIconItem.IconType.Like, context.message);
      this._casinoMedal = new UIProfileIconItem(contentRectTransform, uiCreator);
      this._casinoMedal.SetIconType(UIProfileIconItem.IconType.CasinoMedal, context.message);
      this._favorability = this.DuplicateProfileItem(this._name, contentRectTransform);
      this._favorability.SetName(this._context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.PROFILE_MENU_FABORABILITY));
      this._favorability.SetAlignment(TextAnchor.MiddleRight);
      this._mood = new UIProfileMood(contentRectTransform, context, uiCreator);
      // This position is provisional; both LocateObjects methods move the mood block again.
      this._mood.SetPosition(255f, -450f);
    }

    /// <summary>
    /// Instantiate is called without a parent, so Duplicate reparents the clone under parent
    /// afterwards. The source row must have been built with CreateObjects so that the child order
    /// Duplicate expects is present.
    /// </summary>
    public UIProfileItem DuplicateProfileItem(UIProfileItem item, RectTransform parent)
    {
      GameObject res = UnityEngine.Object.Instantiate<GameObject>(item.gameObject);
      UIProfileItem uiProfileItem = new UIProfileItem();
      uiProfileItem.Duplicate(parent, res);
      return uiProfileItem;
    }

    /// <summary>
    /// Each part is destroyed and nulled only while it is still set, so a repeated call skips parts
    /// already released. The rows under the scroll area's content go before the scroll area and the
    /// root GameObject.
    /// </summary>
    public void Destroy()
    {
      if (this._name != null)
      {
        this._name.Destroy();
        this._name = null;
      }
      if (this._id != null)
      {
        this._id.Destroy();
        this._id = null;
      }
      if (this._totalPower != null)
      {
        this._totalPower.Destroy();
        this._totalPower = null;
      }
      if (this._job != null)
      {
        this._job.Destroy();
        this._job = null;
      }
      if (this._jobButton != null)
      {
        this._jobButton.Destroy();
        this._jobButton = null;
      }
      if (this._level != null)
      {
        this._level.Destroy();
        this._level = null;
      }
      if (this._exp != null)
      {
        this._exp.Destroy();
        this._exp = null;
      }
      if (this._nextExp != null)
      {
        this._nextExp.Destroy();
        this._nextExp = null;
      }
      if (this._bond != null)
      {
        this._bond.Destroy();
        this._bond = null;
      }
      if (this._mood != null)
      {
        this._mood.Destroy();
        this._mood = null;
      }
      if (this._like != null)
      {
        this._like.Destroy();
        this._like = null;
      }
      if (this._casinoMedal != null)
      {
        this._casinoMedal.Destroy();
        this._casinoMedal = null;
      }
      if (this._favorability != null)
      {
        this._favorability.Destroy();
        this._favorability = null;
      }
      if (this._scrollArea != null)
      {
        this._scrollArea.Destroy();
        this._scrollArea = null;
      }
      if (!(_gameObject != null))
        return;
      UnityEngine.Object.DestroyImmediate(_gameObject);
      this._gameObject = null;
    }

    public void Update()
    {
      this._scrollArea.Update();
    }

    /// <summary>
    /// Requires currentCharacterId to name a character known to characterManager. Its NetworkId
    /// must also have character data and status in the save data, and its job id must be present in
    /// the master job data.
    /// </summary>
    public void SetProfile()
    {
      Character user = this._context.characterManager.GetUserById(this._context.currentCharacterId);
      CharacterData characterData = this._context.saveData.GetCharacterData(user.NetworkId);
      CharacterStatus characterStatus = this._context.saveData.GetCharacterStatus(user.NetworkId);
      JobData byId = this._context.masterDatas.masterJobData.GetById(characterStatus.growth.jobId);
      this._name.SetValue(characterData.name);
      this._id.SetValue(user.NetworkId.ToString());
      // The higher threshold is tested first, so when both version checks pass the newest total
      // power formula is used. When neither passes, the total comes from the equipment parameters.
      if (this._context.gameConfigData.IsNetworkVersionLater(37))
        this._totalPower.SetValue(TextUtil.GetNumberTextWithComma(CharacterStatusUtil.GetTotalPowerForStatusVersion3(characterStatus)));
      else if (this._context.gameConfigData.IsNetworkVersionLater(16))
        this._totalPower.SetValue(TextUtil.GetNumberTextWithComma(CharacterStatusUtil.GetTotalPowerForStatusVersion2(characterStatus)));
      else
        this._totalPower.SetValue(TextUtil.GetNumberTextWithComma(characterStatus.parameter.equipParam.GetTotalPower()));
      this._homePoint.SetMapId(this._context.saveData.fieldData.respawnMapId, this._context.masterDatas);
      this._job.SetValue(byId.jobName);
      this._level.SetValue(characterStatus.growth.baseLevel.ToString());
      this._exp.SetValue(characterStatus.growth.baseExp.ToString());
      // Shows the gap between the next-level threshold and the current experience; for example,
      // 1500 and 1200 give 300.
      this._nextExp.SetValue((characterStatus.growth.baseNextExp - characterStatus.growth.baseExp).ToString());
      this._bond.SetValue(this._context.userData.activeBondData.activeBondName);
      this._like.SetValue(TextUtil.GetNumberTextWithComma(this._context.userData.inventory.likePoint.money));
      this._casinoMedal.SetValue(TextUtil.GetNumberTextWithComma(this._context.userData.inventory.casinoMedal.money));
      this._favorability.SetValue(TextUtil.GetNumberTextWithComma(characterData.favorability));
      this._mood.SetValue(this._context.saveData.profile);
      // The layout runs after the values are written and decides which of the player-only and
      // partner-only rows are shown.
      if (user.IsMy)
        this.LocateObjectsPlayer();
      else
        this.LocateObjectsPertner();
    }

    /// <summary>
    /// With a height of 600 the scroll area becomes 520 tall (600 minus 5 and 75). When
    /// GetScrollAreaSize returns that height, its centre is set to -5 - 260 = -265, which puts its
    /// top edge 5 below the menu's top.
    /// </summary>
    public void SetSize(float width, float height)
    {
      this._rectTransform.sizeDelta = new Vector2(width, height);
      this._scrollArea.SetScrollAreaAndScrollbarSize(490f, height - 5f - 75f);
      this._scrollArea.SetPosition(0.0f, (float) (-5.0 - _scrollArea.GetScrollAreaSize().y * 0.5));
    }

    public bool GetPushedEditMoodButon()
    {
      return this._mood.GetPushedEditButton();
    }

    public bool GetPushedJobButon()
    {
      return this._jobButton.GetPushedFlag();
    }

    public void SetActive(bool b)
    {
      this._gameObject.SetActive(b);
    }

    public bool IsActive()
    {
      return this._gameObject.activeSelf;
    }

    /// <summary>
    /// Differs from SetEnableControl only for the job button, which gets SetEnableControl here and
    /// SetEnableControlReserve there; the mood block follows the same split.
    /// </summary>
    public void TotalizedEnableStatedChanged(bool b)
    {
      this._scrollArea.SetEnableControl(b);
      this._scrollArea.SetScrollAreaEnabled(b);
      this._mood.TotalizedEnableStatedChanged(b);
      this._jobButton.SetEnableControl(b);
    }

    public void SetEnableControl(bool b)
    {
      this._scrollArea.SetEnableControl(b);
      this._scrollArea.SetScrollAreaEnabled(b);
      this._mood.SetEnableControl(b);
      this._jobButton.SetEnableControlReserve(b);
    }

    /// <summary>
    /// UpdateItem, OnPointerDown and OnPointerUp are left empty, because the rows are placed
    /// directly by the LocateObjects methods and are not filled per list index.
    /// </summary>
    public void UpdateItem(int startIndex, int allIndex)
    {
    }

    public void OnPointerDown(PointerEventData e, int viewIndex)
    {
    }

    public void OnPointerUp(PointerEventData e, int viewIndex)
    {
    }

    public void UpdateLoopAnimation(float t)
    {
      this._scrollArea.UpdateLoopAnimation(t);
    }

    /// <summary>
    /// Rows sit 63 apart starting at y -65, with a left column at x 65 and a right column at 65 +
    /// 265 = 330. num5 counts the rows, so the bond row lands at -65 - 63*4 = -317 and the like row
    /// at -380.
    /// </summary>
    private void LocateObjectsPlayer()
    {
      float num1 = 65f;
      float num2 = -65f;
      float num3 = 265f;
      float num4 = 63f;
      int num5 = 0;
      this._like.SetActive(true);
      this._casinoMedal.SetActive(true);
      this._favorability.SetActive(false);
      this._mood.SetActive(true);
      this._name.SetPosition2(num1, num2);
      this._id.SetPosition2(num1 + num3, num2);
      ++num5;
      this._totalPower.SetPosition2(num1, num2 - num4 * num5);
      this._homePoint.SetPosition(num1 + num3, num2 - num4 * num5);
      ++num5;
      this._job.SetPosition2(num1, num2 - num4 * num5);
      this._jobButton.SetPosition(num1 + 68f, num2 - num4 * num5);
      this._level.SetPosition2(num1 + num3, num2 - num4 * num5);
      ++num5;
      this._exp.SetPosition2(num1, num2 - num4 * num5);
      this._nextExp.SetPosition2(num1 + num3, num2 - num4 * num5);
      ++num5;
      this._bond.SetPosition2(num1, num2 - num4 * num5);
      ++num5;
      this._like.SetPosition(num1, num2 - num4 * num5);
      // The casino medal row skips one step and drops 7 more: -65 - 63*6 - 7 = -450.
      int num6 = num5 + 1;
      this._casinoMedal.SetPosition(num1, (float) ((double) num2 - (double) num4 * num6 - 7.0));
      // The mood block goes 168 below the casino medal row, at -618 in this layout.
      this._mood.SetPosition(255f, this._casinoMedal.GetPosition().y - 168f);
      // The content height reaches down to the mood block's centre plus half its height; with the
      // 130 height set in UIProfileMood that is 618 + 65 = 683. InitListSpecify is called once the
      // new size is set.
      this._scrollArea.SetContentSize(490f, (float) -(_casinoMedal.GetPosition().y - 168.0) + this._mood.GetSize().y * 0.5f);
      this._scrollArea.InitListSpecify();
    }

    /// <summary>
    /// Uses the same grid as LocateObjectsPlayer up to the bond row. The partner page hides like,
    /// casino medal and mood, and shows favorability in the like row's place at y -380.
    /// </summary>
    private void LocateObjectsPertner()
    {
      float num1 = 65f;
      float num2 = -65f;
      float num3 = 265f;
      float num4 = 63f;
      int num5 = 0;
      this._like.SetActive(false);
      this._casinoMedal.SetActive(false);
      this._favorability.SetActive(true);
      this._mood.SetActive(false);
      this._name.SetPosition2(num1, num2);
      this._id.SetPosition2(num1 + num3, num2);
      ++num5;
      this._totalPower.SetPosition2(num1, num2 - num4 * num5);
      this._homePoint.SetPosition(num1 + num3, num2 - num4 * num5);
      ++num5;
      this._job.SetPosition2(num1, num2 - num4 * num5);
      this._jobButton.SetPosition(num1 + 68f, num2 - num4 * num5);
      this._level.SetPosition2(num1 + num3, num2 - num4 * num5);
      ++num5;
      this._exp.SetPosition2(num1, num2 - num4 * num5);
      this._nextExp.SetPosition2(num1 + num3, num2 - num4 * num5);
      ++num5;
      this._bond.SetPosition2(num1, num2 - num4 * num5);
      ++num5;
      this._favorability.SetPosition2(num1, num2 - num4 * num5);
      // The mood block is hidden here, but it is still placed 140 below favorability and its
      // height still counts toward the content size: 520 + 65 = 585.
      this._mood.SetPosition(255f, this._favorability.GetPosition().y - 140f);
      this._scrollArea.SetContentSize(490f, (float) -(_favorability.GetPosition().y - 140.0) + this._mood.GetSize().y * 0.5f);
      this._scrollArea.InitListSpecify();
    }
  }
}
