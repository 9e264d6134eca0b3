/*
 * Builds and drives a scrolling list of blocked users inside a menu window that slides in from the
 * left. LegacyUIUserBlockItemList reads _userData.blockList into UIUserBlockListData entries and
 * hands them to a LegacyUIListBase. That list keeps a small pool of LegacyUIUserBlockItem rows and
 * calls UpdateItem to bind an entry to a row. The first row is built piece by piece and the others
 * are cloned from it, so both ways of building a row rely on the same child order. Pointer-up
 * events are tested against each active row's delete button, and the matching entry goes to
 * pointerUpCallBack; the animation loop reports when an open or close slide finishes.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


namespace Briletro {
  /// <summary>
  /// One row of the block list: a nine-patch background, a partition line, a delete button image
  /// with its label, and the user's name and ID texts. A row is built either by CreateObjects or by
  /// wrapping a clone with Duplicate.
  /// </summary>
  public class LegacyUIUserBlockItem : LegacyUITableViewItemBase {
    public const int Width = 448;
    public const int Height = 136;
    FieldMessageResource _message;
    public UIUserBlockListData blockData;

    LegacyUIRawImage _baseImage;  // Main background.
    LegacyUIRawImage _lineImage;  // Lower background.
    CustomText _nameText;  // User name.
    CustomText _idText;  // User ID.
    CustomText _useButtonText;  // "Delete".
    LegacyUIRawImage _useButton;  // "Delete" background.

    /// <summary>
    /// Used for rows that get their objects from Duplicate, which also supplies the parent and the
    /// RectTransform.
    /// </summary>
    public LegacyUIUserBlockItem(FieldMessageResource message) {
      _message = message;
    }

    /// <summary>
    /// Used for the first row, which CreateObjects then fills; the item is anchored to the parent's
    /// upper-left corner.
    /// </summary>
    public LegacyUIUserBlockItem(RectTransform parent, FieldMessageResource message) : base(parent) {
      _message = message;
      rectTransform.SetAnchor(RectTransformAnchor.UpperLeft);
    }

    /// <summary>
    /// Creates the six children in a fixed order: background, partition, button image, name, ID and
    /// button label. Each SetParent adds the child after the previous ones, so they become child
    /// indices 0 to 5. Duplicate reads a clone's children by exactly those indices, so any child
    /// added or reordered here must be matched there. All images use one common texture and pick
    /// regions of it with SetUVPixel.
    /// </summary>
    public void CreateObjects(LegacyUICreator uiCreator) {
      UnityEngine.Object tex = UIResource.getResource(UIPreset.GetCommonTexture());
      Color normal = UIPreset.GetNormalTextColor();

      // Background.
      _baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
      // The 140-pixel height set below lasts only until the SetSize call at the end of this
      // method, whose override resizes the background to Width by Height.
      _baseImage.SetAnchor(RectTransformAnchor.Center);
      _baseImage.SetParent(rectTransform);
      _baseImage.SetImage(tex);
      _baseImage.SetUVPixel(512, (92 - 4), 56, 56);
      _baseImage.SetNinePatchBorder(24, 24, 24, 24);
      _baseImage.SetSize(Width, Height + 4);

      // Partition.
      _lineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
      // The partition is 24 pixels narrower than the row and offset by (0, 17) from the row
      // centre. Its 8-pixel left and right borders keep the ends from stretching.
      _lineImage.SetParent(rectTransform);
      _lineImage.SetAnchor(RectTransformAnchor.Center);
      _lineImage.SetImage(tex);
      _lineImage.SetUVPixel(536, 496, 24, 8);
      _lineImage.SetNinePatchBorder(8, 0, 8, 0);
      _lineImage.SetSize(Width - 24, 8);
      _lineImage.SetPosition(0, 17);

      // Delete button background.
      _useButton = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
      // The button is 104 by 48, anchored to the lower-right corner at (-76, 56). Its UV and
      // border are assigned again further down, and those later values are the ones the button
      // keeps.
      _useButton.SetParent(rectTransform);
      _useButton.SetAnchor(RectTransformAnchor.LowerRight);
      _useButton.SetImage(tex);
      _useButton.SetSize(84 + 20, 52 - 4);
      _useButton.SetPosition(-76, 56);
      _useButton.SetUVPixel(584, 400, 56, 48);
      _useButton.SetNinePatchBorder(24, 0, 24, 0);

      // Username.
      _nameText = uiCreator.CreateClipRectText();
      // The name box is 132 by 22. Adding half its size to the offsets means that, with a centred
      // pivot, its top-left corner lands 42 pixels right of and 22 pixels below the row's
      // upper-left corner, which gives an anchored position of (108, -33).
      _nameText.rectTransform.SetAnchor(RectTransformAnchor.UpperLeft);
      _nameText.alignment = TextAnchor.MiddleCenter;
      _nameText.transform.SetParent(rectTransform, false);
      _nameText.color = normal;
      _nameText.SetFontSize(22);
      Vector2 nameTextSize = new Vector2(132, 22);
      _nameText.rectTransform.sizeDelta = nameTextSize;
      _nameText.rectTransform.anchoredPosition = new Vector2(42 + nameTextSize.x * 0.5f, -(22 + nameTextSize.y * 0.5f));

      // ID
      _idText = uiCreator.CreateClipRectText();
      // The same half-size rule works from the upper-right anchor: x = -(32 + 66) = -98 and y =
      // -(18 + 11) = -29, so the ID box ends 32 pixels in from the right edge.
      _idText.rectTransform.SetAnchor(RectTransformAnchor.UpperRight);
      _idText.alignment = TextAnchor.UpperLeft;
      _idText.transform.SetParent(rectTransform, false);
      _idText.color = normal;
      _idText.SetFontSize(22);
      Vector2 idTextSize = new Vector2(132, 22);
      _idText.rectTransform.sizeDelta = idTextSize;
      _idText.rectTransform.anchoredPosition = new Vector2(-(32 + idTextSize.x * 0.5f), -(18 + idTextSize.y * 0.5f));

      // "Delete" text.
      _useButtonText = uiCreator.CreateClipRectText();
      // The 66 by 22 label is anchored lower-right at (-(44 + 33), 47 + 11) = (-77, 58), next to
      // the button image's (-76, 56), so the text sits over the button.
      _useButtonText.transform.SetParent(rectTransform, false);
      _useButtonText.rectTransform.SetAnchor(RectTransformAnchor.LowerRight);
      _useButtonText.alignment = TextAnchor.MiddleCenter;
      _useButtonText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
      _useButtonText.SetOutlineEnabled(true);
      _useButtonText.SetFontSize(22);
      Vector2 useTextSize = new Vector2(66, 22);
      _useButtonText.rectTransform.sizeDelta = useTextSize;
      _useButtonText.rectTransform.anchoredPosition = new Vector2(-(44 + useTextSize.x * 0.5f), 47 + useTextSize.y * 0.5f);

      // Settings for "delete".
      _useButton.SetUVPixel(  696 , 400 , 56 , 48 );
      // Together with the SetUVPixel call just above, this replaces the region and border the
      // button image got when it was created. The label also gets its outline colour here.
      _useButton.SetNinePatchBorder( 24 , 0 , 24 , 0 );
      _useButtonText.SetOutlineColor( new Color32 (0x6a, 0x00, 0x00, 0xff) );

      // "Delete" string.
      _useButtonText.text = _message.friendListMenuMessage.GetMessage(FriendListMenuMsgNo.COMMUNITY_BLOCK_LIST_ITEM_BUTTON);

      // Goes through the override, so the row and its background both end at 448 by 136.
      SetSize(Width, Height);
    }

    /// <summary>
    /// Takes over a clone of a fully built row instead of creating children. It reparents the clone
    /// without keeping its world position, then wraps children 0 to 5 in the order CreateObjects
    /// made them. The clone has to come from a row built by CreateObjects; otherwise GetComponent
    /// finds no RawImage or CustomText on the expected child.
    /// </summary>
    public void Duplicate(RectTransform parent, GameObject res) {
      _parent = parent;
      gameObject = res;
      rectTransform = res.GetComponent<RectTransform>();
      rectTransform.SetParent(parent, false);

      // index goes up after each lookup, so the order of these lines decides which child index
      // each field reads.
      int index = 0;
      Transform tr = res.transform;
      _baseImage = new LegacyUIRawImage(tr.GetChild(index++).GetComponent<RawImage>());
      _lineImage = new LegacyUIRawImage(tr.GetChild(index++).GetComponent<RawImage>());
      _useButton = new LegacyUIRawImage(tr.GetChild(index++).GetComponent<RawImage>());
      _nameText = tr.GetChild(index++).GetComponent<CustomText>();
      _idText = tr.GetChild(index++).GetComponent<CustomText>();
      _useButtonText = tr.GetChild(index++).GetComponent<CustomText>();
    }

    public RectTransform GetTransform() {
      return rectTransform;
    }

    /// <summary>
    /// Keeps the background the same size as the row; the other children keep their own sizes and
    /// anchors.
    /// </summary>
    public override void SetSize(float _width, float _height) {
      base.SetSize(_width, _height);
      _baseImage.SetSize(_width, _height);
    }

    public void SetImage(Texture prefabObj) {
      _baseImage.SetImage(prefabObj);
    }

    public void SetUVPixel(int _x, int _y, int _width, int _height) {
      _baseImage.SetUVPixel(_x, _y, _width, _height);
    }

    public void SetNinePatchBorder(float l, float t, float r, float b) {
      _baseImage.SetNinePatchBorder(l, t, r, b);
    }

    /// <summary>
    /// Shows or hides only the delete button and its label, and calls SetActive only when the state
    /// actually changes. The name and ID texts stay visible.
    /// </summary>
    public void SetEnabled(bool b) {
      if (_useButton.IsActive() != b) {
        _useButton.SetActive(b);
      }

      if (_useButtonText.IsActive() != b) {
        _useButtonText.gameObject.SetActive(b);
      }
    }

    /// <summary>
    /// The ID line is the list-ID message with the PartnerID put in by TextUtil.Replace. The entry
    /// is kept in blockData so that OnPointerUp can pass it back.
    /// </summary>
    public void SetBlockData(UIUserBlockListData data) {
      blockData = data;

      _nameText.text = data.Name;
      _idText.text = TextUtil.Replace(_message.friendListMenuMessage.GetMessage(FriendListMenuMsgNo.FRIEND_LIST_MENU_MSG_LIST_ID), data.PartnerID.ToString());
    }

    /// <summary>
    /// Returns false while the button is hidden, so a hidden button never counts as pressed.
    /// Otherwise it tests the pointer position against the button rectangle, using the camera of
    /// the press.
    /// </summary>
    public bool GetPushedButtonFlag(UnityEngine.EventSystems.PointerEventData e) {
      if (!_useButton.IsActive()) {
        return false;
      }

      bool bPushed = false;
      if (_useButton.GetRectTransform().RectangleContainsScreenPoint(e.position, e.pressEventCamera)) {
        bPushed = true;
      }

      return bPushed;
    }

    /// <summary>
    /// Same hit test, but against the whole row instead of its button.
    /// </summary>
    public bool GetPushedFlag(UnityEngine.EventSystems.PointerEventData e) {
      bool bPushed = false;
      if (rectTransform.RectangleContainsScreenPoint(e.position, e.pressEventCamera)) {
        bPushed = true;
      }

      return bPushed;
    }
  }

  /// <summary>
  /// Owns the block list window: an animated container, created inactive on the canvas, that holds
  /// a menu window and a vertical scroll area with five reusable rows. It serves as the scroll
  /// area's listener and as its own animation loop object.
  /// </summary>
  public class LegacyUIUserBlockItemList : IUIAnimationLoop, LegacyUITableViewListener {
    public const int Width = 488;
    public const int Height = 636;
    public const int ScrollAreaWidth = 448;
    public const int ScrollAreaHeight = 512;
    /// <summary>
    /// Number of row objects built. The 512-pixel view holds 512 / 136 ≈ 3.8 rows of height 136.
    /// </summary>
    const int ItemNum = 5;

    public delegate void OnAnimationEndCallBack(bool b);
    public delegate void OnPointerUpCallBack(UIUserBlockListData contactData);

    LegacyUIAnimationObjectNew _animObject;
    LegacyUIListBase<UIUserBlockListData, LegacyUIUserBlockItem> _scrollArea;
    LegacyUIMenuWindow _window;

    public OnPointerUpCallBack pointerUpCallBack;
    public OnAnimationEndCallBack animationEndCallBack;

    FieldMessageResource _message;
    UserData _userData;
    LegacyUICreator _uiCreator;
    UICanvas _uiCanvas;

    /// <summary>
    /// Set when an open or close slide starts and cleared once UpdateLoopAnimation sees it end, so
    /// animationEndCallBack fires once per started slide.
    /// </summary>
    bool _isAnimationStarted;

    /// <summary>
    /// The window and scroll area are parented to the animation object's transform, so they slide
    /// with it. The scroll area gets the row height, a 448 by 512 view, UpdateItem as its binder
    /// and this object as its listener. The rows are built before SetSize and LocateObjects lay out
    /// the window.
    /// </summary>
    public LegacyUIUserBlockItemList(UICanvas uiCanvas, FieldContext fieldContext, FieldMessageResource message, SaveData saveData, UserData userData, LegacyUICreator uiCreator) {
      _uiCanvas = uiCanvas;
      _message = message;
      _userData = userData;
      _uiCreator = uiCreator;

      _animObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, "BlockList");
      _animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
      _animObject.SetAnchor(RectTransformAnchor.LowerLeft);
      _animObject.SetActive(false);
      _animObject.SetLoopObject(this);

      RectTransform parent = _animObject.GetTransform();
      _window = new LegacyUIMenuWindow(parent, uiCreator);
      _window.SetTitle(_message.friendListMenuMessage.GetMessage(FriendListMenuMsgNo.COMMUNITY_BLOCK_LIST_TITLE));

      _scrollArea = new LegacyUIListBase<UIUserBlockListData, LegacyUIUserBlockItem>(parent, "ScrollArea");
      _scrollArea.CreateScrollAreaObject(LegacyUIScrollbar.ScrollDirection.Vertical, ScrollAreaWidth, LegacyUIUserBlockItem.Height, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);
      _scrollArea.updateItemCallBack = UpdateItem;
      _scrollArea.SetReuse(true);

      CreateMenuItems(ItemNum, uiCreator);

      SetSize(Width, Height);
      LocateObjects();
    }

    /// <summary>
    /// Builds row 0 with CreateObjects and clones every later row from it. Row 0 is added to the
    /// scroll area in the first pass, so GetItem(0) already returns it when the second pass needs a
    /// source to copy.
    /// </summary>
    void CreateMenuItems(int num, LegacyUICreator uiCreator) {
      _scrollArea.CreateMenuItems(num);

      RectTransform contentRect = _scrollArea.GetContentRectTransform();
      for (int i = 0; i < num; i++) {
        LegacyUIUserBlockItem item;
        if (i < 1) {
          item = new LegacyUIUserBlockItem(contentRect, _message);
          item.CreateObjects(uiCreator);
        } else {
          // Instantiate copies row 0's GameObject with all six children, and Duplicate then
          // reparents the copy under the content rectangle.
          GameObject instance = GameObject.Instantiate(_scrollArea.GetItem(0).gameObject);
          item = new LegacyUIUserBlockItem(_message);
          item.Duplicate(contentRect, instance);
        }

        _scrollArea.AddScrollItem(item);
      }
    }

    /// <summary>
    /// Each part is destroyed once and set to null, so a second call does nothing.
    /// </summary>
    public void Destroy() {
      if (_scrollArea != null) {
        _scrollArea.Destroy();
        _scrollArea = null;
      }

      if (_animObject != null) {
        _animObject.Destroy();
        _animObject = null;
      }
    }

    public void Update() {
      _scrollArea.Update();
    }

    public void SetSize(float width, float height) {
      _animObject.SetSize(width, height);
      _window.SetSize(width, height);
    }

    public void SetPosition(float x, float y) {
      _animObject.SetPosition(x, y);
    }

    /// <summary>
    /// Places the window relative to the canvas's bottom-left corner: x = left + 388 and y = bottom
    /// + 316, in either orientation.
    /// </summary>
    public void LocateObjects() {
      float baseLeft = _uiCanvas.getCoords().getLeftX();
      float baseDown = _uiCanvas.getCoords().getBottomY();

      if (Hardware.IsLandscape()) {
        _animObject.SetPosition(baseLeft + 120 + 268, baseDown + 372 - 54 - 2);
      } else {
        _animObject.SetPosition(baseLeft + 120 + 268, baseDown + 372 - 54 - 2);
      }
    }

    public LegacyUIUserBlockItem GetButton(int index) {
      return _scrollArea.GetItem(index);
    }

    public void SetActive(bool b) {
      _animObject.SetActive(b);
    }

    public void SetEnableControl(bool b) {
      _scrollArea.SetEnableControl(b);
    }

    /// <summary>
    /// The new entry is added to the scroll area, but UpdateList then clears the scroll data and
    /// reloads it from _userData.blockList. What ends up shown is whatever the user data holds.
    /// </summary>
    public void AddBlockData(int characterId, string name) {
      UIUserBlockListData data = new UIUserBlockListData(characterId, name);
      _scrollArea.AddData(data);
      UpdateList();
    }

    /// <summary>
    /// Removes only the first entry whose PartnerID matches, and nothing when none matches. The
    /// list is then reset, and ShowEmptyText is given the empty-list message.
    /// </summary>
    public void RemoveBlockData (int characterId) {
      int count = _scrollArea.GetDataCount();
      for (int i = 0; i < count; ++i) {
        if( _scrollArea.GetData(i).PartnerID == characterId) {
          _scrollArea.RemoveData(i);
          break;
        }
      }

      _scrollArea.InitList();
      _scrollArea.ShowEmptyText(_message.friendListMenuMessage.GetMessage(FriendListMenuMsgNo.COMMUNITY_BLOCK_LIST_EMPTY), _uiCreator);
    }

    /// <summary>
    /// Clears the data before reloading it from the user data, so repeated calls don't add
    /// duplicates. The window counter is updated from the entry count and BlockUpperLimit through
    /// TextUtil.CommonFraction.
    /// </summary>
    public void UpdateList() {
      _scrollArea.ClearData();

      List<UIUserBlockListData> datas = new List<UIUserBlockListData>(GetBlockList());
      _scrollArea.SetData(datas);
      InitList();
      _window.SetCount(TextUtil.CommonFraction(_scrollArea.GetDataCount(), _userData.blockList.BlockUpperLimit ));
    }

    public void InitList() {
      _scrollArea.InitList();
      _scrollArea.ShowEmptyText(_message.friendListMenuMessage.GetMessage(FriendListMenuMsgNo.COMMUNITY_BLOCK_LIST_EMPTY), _uiCreator);
    }

    /// <summary>
    /// Called by the scroll area when a pooled row has to show another entry: startIndex picks the
    /// row object and allIndex picks the entry in the full data list.
    /// </summary>
    public void UpdateItem(int startIndex, int allIndex) {
      LegacyUIUserBlockItem item = _scrollArea.GetItem(startIndex);
      UIUserBlockListData data = _scrollArea.GetData(allIndex);

      item.SetBlockData(data);
    }

    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData e, int viewIndex) {
    }

    /// <summary>
    /// Checks each active row's delete button. The first button hit sends its row's blockData to
    /// pointerUpCallBack and ends the search; a release outside every button does nothing, and
    /// viewIndex is not used.
    /// </summary>
    public void OnPointerUp(UnityEngine.EventSystems.PointerEventData e, int viewIndex) {
      for (int i = 0; i < _scrollArea.GetItemCount(); i++) {
        var item = _scrollArea.GetItem(i);
        if (!item.IsActive()) {
          continue;
        }

        if (item.GetPushedButtonFlag(e)) {
          if (pointerUpCallBack != null) {
            pointerUpCallBack(item.blockData);
          }
          break;
        }
      }
    }

    /// <summary>
    /// Copies the block list element by element, keeping its order and each PartnerId and Name. An
    /// empty list gives an empty array.
    /// </summary>
    UIUserBlockListData[] GetBlockList() {
      UserBlockListData blockListData = _userData.blockList;

      List<BlockListDataElement> blockList = blockListData.blockList;
      int count = blockList.Count;
      UIUserBlockListData[] decos = new UIUserBlockListData[count];
      int index = 0;
      for (int i = 0, n = blockList.Count; i < n; i++) {
        var userBlock = blockList[i];
        var data = new UIUserBlockListData(userBlock.PartnerId, userBlock.Name);
        decos[index++] = data;
      }

      return decos;
    }

    public BlockListDataElement GetBlockData(int characterId) {
      return null;
    }

    /// <summary>
    /// Control is turned on as soon as the opening slide starts; StartCloseAnimation turns it off
    /// as soon as closing starts.
    /// </summary>
    public void StartOpenAnimation() {
      _isAnimationStarted = true;
      _animObject.StartOpenAnimation();

      SetEnableControl(true);
    }

    public void StartCloseAnimation() {
      _isAnimationStarted = true;
      _animObject.StartCloseAnimation();

      SetEnableControl(false);
    }

    //================================================================================
    // class IUIAnimationLoop
    //================================================================================
    public void UpdateLoopAnimation(float t) {
      // Reports the end of a slide only after one was started and the animation object has
      // stopped: true if it ended open, false if closed. The scroll area is animated on every call
      // either way.
      if (_isAnimationStarted && !_animObject.IsAnimation()) {
        _isAnimationStarted = false;
        if (_animObject.IsOpen()) {
          if (animationEndCallBack != null) {
            animationEndCallBack(true);
          }
        } else {
          if (animationEndCallBack != null) {
            animationEndCallBack(false);
          }
        }
      }

      _scrollArea.UpdateLoopAnimation(t);
    }
  }

  /// <summary>
  /// Plain entry shown by one row: the blocked user's ID and name.
  /// </summary>
  public class UIUserBlockListData {
    public int PartnerID;
    public string Name;

    public UIUserBlockListData(int partnerId, string name) {
      PartnerID = partnerId;
      Name = name;
    }
  }
}
