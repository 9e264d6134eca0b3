/*
 * Builds and runs a window that slides in from the right to show one recipe: the result item's
 * name, the build time, a scrolling list of materials with needed and owned counts, and up to
 * three buttons. The constructor places every visual under the animation object's transform and
 * then calls LocateObjects to position them. SetRecipeData fills the material list, picks an
 * InfoType, and sets which buttons show, their text and whether they can be used. Update polls the
 * buttons each frame and passes the current InfoType to whichever callback is set. LocateObjects
 * must run again whenever _infoType changes, because the decision button's position depends on it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


namespace Briletro
{
    /// <summary>
    /// レシピの情報表示ウィンドウのUI
    /// </summary>
    public class LegacyUIRecipeInformation : IUIAnimationLoop, LegacyUITableViewListener
    {
        /// <summary>
        /// SetRecipeData chooses the state and Update passes it to every button callback.
        /// Unselection is the enum's zero value, so _infoType stays Unselection until SetRecipeData
        /// first runs.
        /// </summary>
        public enum InfoType
        {
            Unselection,//選択してない
            CanCreate,//作れる
            CantCreate,//作れない
            Creating,//作成中
            Created,//作成済み
        }

		/// <summary>
		/// 標準の幅
		/// </summary>
		public const int Width = 560;

		/// <summary>
		/// 標準の高さ
		/// </summary>
		public const int Height = 560;

        /// <summary>
        /// Width of the material list, passed twice to CreateScrollAreaObject.
        /// </summary>
        public const int ScrollAreaWidth = 432;

        /// <summary>
        /// 216 is three times the 72 that is passed beside it to CreateScrollAreaObject; four item
        /// objects are created for reuse.
        /// </summary>
        public const int  ScrollAreaHeight = 216;
        
        /// <summary>
        /// Holds the material data in order plus a fixed set of reusable view items, which
        /// UpdateItem fills from that data.
        /// </summary>
        LegacyUIListBase<UIRecipeMaterialData, LegacyUIRecipeMaterial> _scrollArea;

        /// <summary>
        /// Root of the window: every other object is parented to its transform, and size, position,
        /// visibility and the open and close animations all go through it.
        /// </summary>
        LegacyUIAnimationObjectNew _animObject;


        FieldMessageResource _message;

        /// <summary>
        /// Read by LocateObjects to place the decision button and by Update as the argument to each
        /// callback.
        /// </summary>
        InfoType _infoType;

        CustomText _nameText;
        LegacyUIRawImage _lineImage;
        LegacyUIRawImage _windowImage;
        LegacyUIRawImage _windowCenterImage;
        LegacyUIRawImage _windowTopImage;
        LegacyUIRawImage _windowBottomImage;
        LegacyUIRawImage _iconImage;

        /// <summary>
        /// 決定ボタン。
        /// </summary>
        LegacyUIRawImageButton _decisionButton;

        /// <summary>
        /// キャンセルボタン
        /// </summary>
        LegacyUIRawImageButton _cancelButton;

        /// <summary>
        /// 短縮ボタン
        /// </summary>
        LegacyUIRawImageButton _courseButton;

        /// <summary>
        /// 料金ラベル。
        /// </summary>
        LegacyUIBoxGachaInformationCostLabel _costLabel;

        /// <summary>
        /// 完成時間
        /// </summary>
        CustomText _finishedTimeText;

        /// <summary>
        /// The callback receives the state current at the moment of the push, so one decision
        /// handler can tell creating, finishing and starting apart.
        /// </summary>
        public delegate void OnPointerUpCallBack(InfoType type);

        /// <summary>
        /// 決定ボタンを押したときに呼ばれるCallBack。
        /// </summary>
        public OnPointerUpCallBack pointerUpDecisionButtonCallBack = null;

        /// <summary>
        /// キャンセルボタンを押したときに呼ばれるCallBack。
        /// </summary>
        public OnPointerUpCallBack pointerUpCancelButtonCallBack = null;

        /// <summary>
        /// 短縮ボタンを押したときに呼ばれるCallBack。
        /// </summary>
        public OnPointerUpCallBack pointerUpCourseButtonCallBack = null;

        /// <summary>
        /// チュートリアルの試練フラグ
        /// </summary>
        public bool tutorialFlag;

        /// <summary>
        /// 短縮フラグ
        /// </summary>
        public bool courseFlag;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LegacyUIRecipeInformation(UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator)
        {
            _message = message;

            // The window starts hidden and only appears through StartOpenAnimation.
            _animObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, "RecipeInfo");
            _animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromRight);
            _animObject.SetAnchor(RectTransformAnchor.Right | RectTransformAnchor.Center);
            _animObject.SetActive(false);
			_animObject.SetLoopObject(this);

            RectTransform baseObj = _animObject.GetTransform();

            // The frame is built first, so the scroll list, buttons and labels added later come
            // after it among the root's children and draw on top of it.
            CreateWindow(baseObj, uiCreator);
            
            _scrollArea = new LegacyUIListBase<UIRecipeMaterialData, LegacyUIRecipeMaterial>(baseObj, "ScrollArea");
            // This instance is passed as the table view listener; its OnPointerDown and
            // OnPointerUp do nothing.
            _scrollArea.CreateScrollAreaObject(LegacyUIScrollbar.ScrollDirection.Vertical, ScrollAreaWidth, 72, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);
            _scrollArea.updateItemCallBack = UpdateItem;
            // With reuse on, the few view items are refilled through UpdateItem rather than made
            // one per material.
            _scrollArea.SetReuse(true);
            // This must follow CreateScrollAreaObject, because the items are parented to the
            // content transform that it creates.
            CreateMenuItems(4, uiCreator);

            // All three buttons use the same 56x56 region of the common texture with 24-pixel
            // nine-patch borders, stretched to 160x72 with a matching collider.
            Object buttonImageBase = UIResource.getResource(UIPreset.GetCommonTexture());

            _decisionButton = new LegacyUIRawImageButton(uiCreator);
            _decisionButton.SetParent(baseObj);
            _decisionButton.baseImage.SetImage(buttonImageBase);
            _decisionButton.baseImage.SetUVPixel(512, 88, 56, 56);
            _decisionButton.baseImage.SetNinePatchBorder(24,24, 24,24);
            _decisionButton.SetSize(160, 72);
			_decisionButton.SetColliderSize(160, 72);
            _decisionButton.SetTextColor(UIPreset.GetNormalTextColor());

            _cancelButton = new LegacyUIRawImageButton(uiCreator);
            _cancelButton.SetParent(baseObj);
            _cancelButton.baseImage.SetImage(buttonImageBase);
            _cancelButton.baseImage.SetUVPixel(512, 88, 56, 56);
            _cancelButton.baseImage.SetNinePatchBorder(24,24, 24,24);
            _cancelButton.SetSize(160, 72);
			_cancelButton.SetColliderSize(160, 72);
            _cancelButton.SetTextColor(UIPreset.GetNormalTextColor());

            _courseButton = new LegacyUIRawImageButton(uiCreator);
            _courseButton.SetParent(baseObj);
            _courseButton.baseImage.SetImage(buttonImageBase);
            _courseButton.baseImage.SetUVPixel(512, 88, 56, 56);
            _courseButton.baseImage.SetNinePatchBorder(24,24, 24,24);
            _courseButton.SetSize(160, 72);
			_courseButton.SetColliderSize(160, 72);
            _courseButton.SetTextColor(UIPreset.GetNormalTextColor());
            // The course button stays hidden until SetRecipeData shows it for an idle slot outside
            // the tutorial.
            _courseButton.SetActive(false);

            _costLabel = new LegacyUIBoxGachaInformationCostLabel(baseObj, uiCreator);
            // Here the cost label holds the result item's name and owned count rather than a
            // price; SetRecipeData fills it with CostIconType.None.
            _costLabel.SetPosition(0, -200);

			_finishedTimeText = uiCreator.CreateText();
			_finishedTimeText.transform.SetParent(baseObj, false);
            _finishedTimeText.rectTransform.SetAnchor(RectTransformAnchor.Center);
            _finishedTimeText.alignment = TextAnchor.MiddleLeft;
			_finishedTimeText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _finishedTimeText.SetFontSize(22);
            
            
			// The offsets in LocateObjects are fixed numbers laid out for this 560x560 size.
			SetSize(Width, Height);

			LocateObjects();
		}

        /// <summary>
        /// Creation order is also drawing order: the 512x512 tiled center, then the top and bottom
        /// strips, then the 560x560 nine-patch frame with 40-pixel borders over them, then the name
        /// text, the divider line and the icon. The icon is created hidden and nothing here shows
        /// it.
        /// </summary>
        void CreateWindow(RectTransform parent, LegacyUICreator uiCreator)
        {
            Object imageBase = UIResource.getResource(UIPreset.GetCommonTexture());

            _windowCenterImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Tile, uiCreator);
            _windowCenterImage.SetParent(parent);
            _windowCenterImage.SetImage(imageBase);
            _windowCenterImage.SetUVPixel(624, 152, 64, 64);
			_windowCenterImage.SetSize(512, 512);

            _windowTopImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
            _windowTopImage.SetParent(parent);
            _windowTopImage.SetImage(imageBase);
            _windowTopImage.SetUVPixel(656, 592, 8, 48);
			_windowTopImage.SetSize(512, 48);

            _windowBottomImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
            _windowBottomImage.SetParent(parent);
            _windowBottomImage.SetAnchor(RectTransformAnchor.Bottom);
            _windowBottomImage.SetImage(imageBase);
            _windowBottomImage.SetUVPixel(656, 640, 8,48);
            _windowBottomImage.SetNinePatchBorder(0, 40, 0, 0);
			_windowBottomImage.SetSize(512, 48);

            _windowImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
            _windowImage.SetParent(parent);
            _windowImage.SetImage(imageBase);
            _windowImage.SetUVPixel(512, 512, 88, 88);
			_windowImage.SetNinePatchBorder(40, 40, 40, 40);
			_windowImage.SetSize(Width, Height);
			
            _nameText = uiCreator.CreateText();
			_nameText.transform.SetParent(parent, false);
			_nameText.rectTransform.SetAnchor(RectTransformAnchor.Center);
			_nameText.alignment = TextAnchor.MiddleCenter;
			_nameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _nameText.SetFontSize(22);

            _lineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
            _lineImage.SetParent(parent);
            _lineImage.SetImage(imageBase);
            _lineImage.SetUVPixel(512, 496, 24, 8);
            _lineImage.SetNinePatchBorder(8, 0, 8, 0);
            _lineImage.SetSize(448, 8);

            _iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
            _iconImage.SetParent(parent);
            _iconImage.SetAnchor(RectTransformAnchor.Center);
            _iconImage.SetSize(128, 128);
            _iconImage.SetActive(false);
        }

        /// <summary>
        /// Only the first item is built with CreateObjects. Each later item clones item 0's
        /// GameObject with Instantiate and binds to the copy through Duplicate. This works because
        /// item 0 is added to the list at the end of the first pass, before GetItem(0) is read. A
        /// num of 1 builds one item and 0 builds none.
        /// </summary>
        void CreateMenuItems(int num, LegacyUICreator uiCreator)
        {
            _scrollArea.CreateMenuItems(num);
            
            RectTransform content = _scrollArea.GetContentRectTransform();
            for ( int i = 0; i < num; i++ )
            {
                LegacyUIRecipeMaterial infoItem;
				if (i < 1)
                {
                    infoItem = new LegacyUIRecipeMaterial(content, _message);
                    infoItem.CreateObjects(uiCreator);
				}
				else
                {
					GameObject duplication = GameObject.Instantiate(_scrollArea.GetItem(0).gameObject);
                    infoItem = new LegacyUIRecipeMaterial(_message);
					infoItem.Duplicate(content, duplication);
				}
				
				_scrollArea.AddScrollItem(infoItem);
			}
        }

        /// <summary>
        /// Each reference is set to null after it is destroyed, so a second call skips it.
        /// </summary>
        public void Destroy()
        {
            {
                if (_courseButton != null)
                {
                    _courseButton.Destroy();
                    _courseButton = null;
                }


                if (_scrollArea != null)
                {
                    _scrollArea.Destroy();
                    _scrollArea = null;
                }
        
                if (_animObject != null)
                {
                    _animObject.Destroy();
                    _animObject = null;
                }
            }
        }
        
        /// <summary>
        /// 更新処理
        /// </summary>
        public void Update()
        {
            //アイテムリストの更新
            _scrollArea.Update();


            // The else-if chain fires at most one callback per frame, with decision before cancel
            // before course. Hidden buttons are skipped through activeSelf, so a button that
            // SetRecipeData turned off cannot fire.
            if (_decisionButton.gameObject.activeSelf && _decisionButton.GetPushedFlag())
            {
                if (pointerUpDecisionButtonCallBack != null)
                {
                    pointerUpDecisionButtonCallBack(_infoType);
                }
            }
            else if (_cancelButton.gameObject.activeSelf && _cancelButton.GetPushedFlag())
            {
                if (pointerUpCancelButtonCallBack != null)
                {
                    pointerUpCancelButtonCallBack(_infoType);
                }
            }
            else if (_courseButton.gameObject.activeSelf && _courseButton.GetPushedFlag())
            {
                if (pointerUpCourseButtonCallBack != null)
                {
                    pointerUpCourseButtonCallBack(_infoType);
                }
            }

        }

        /// <summary>
        /// サイズを設定。
        /// </summary>
        public void SetSize(float width, float height)
        {
            // Unlike SetPosition, this does not call LocateObjects, because the child offsets are
            // constants.
            _animObject.SetSize(width, height);
		}

        /// <summary>
        /// 設定されたサイズを取得。
        /// </summary>
        public Vector2 GetSize()
        {
            return _animObject.GetSize();
        }

        /// <summary>
        /// UIの座標を設定
        /// </summary>
        public void SetPosition(float x, float y)
        {
            // The children are placed again right after the root moves.
            _animObject.SetPosition(x, y);
			LocateObjects();
		}

         public bool IsActive()
        {
            return _animObject.IsActive();
		}

         public bool IsAnimation()
        {
            return _animObject.IsAnimation();
		}

        /// <summary>
        /// Every offset is fixed. In Creating, the decision button moves down from y 166 to 78
        /// while the cancel button sits at (-150, 166). Cancel and course share that spot, but
        /// SetRecipeData never shows both at once. The bottom strip's y is 24 + 48/2 = 48.
        /// </summary>
        void LocateObjects()
        {
            _windowTopImage.SetPosition(0, 232);
            _windowBottomImage.SetPosition(0, 24 + _windowBottomImage.GetSize().y / 2);
            _nameText.rectTransform.anchoredPosition = new Vector2(0, 245);
            _iconImage.SetPosition(-100, 132);
            _lineImage.SetPosition(0, 228);
            _scrollArea.SetPosition(0, -72);
            //決定ボタンセット
            if (_infoType == InfoType.Creating)
            {
                _decisionButton.SetPosition(150, 78);
            }
            else
            {
                _decisionButton.SetPosition(150, 166);
            }
            _cancelButton.SetPosition(-150, 166);
            _courseButton.SetPosition(-150, 166);
            _finishedTimeText.rectTransform.anchoredPosition = new Vector2(-220, 70);
        }

        /// <summary>
        /// 各ボタンを操作可能にするか設定する。
        /// </summary>
        public void SetEnableControl(bool b)
        {
            // The course button is left out here; only SetRecipeData changes whether it can be
            // used.
            _scrollArea.SetEnableControl(b);
            _decisionButton.SetEnableControl(b);
            _cancelButton.SetEnableControl(b);
        }

		/// <summary>
		/// 決定ボタンの参照を取得する。
		/// </summary>
		public LegacyUIRawImageButton GetDecisionButton()
		{
			return _decisionButton;
		}

		/// <summary>
		/// 決定ボタンを有効にするか
		/// </summary>
		public void SetDecisionButtonEnabled(bool b)
		{
			// Usability, base color and text color are set together, so a disabled button also
			// shows the invalid text color.
			_decisionButton.SetEnableControlReserve(b);
			_decisionButton.SetEnableControlColor(b);

			if (b)
			{
				_decisionButton.SetTextColor(UIPreset.GetNormalTextColor());
			}
			else
			{
				_decisionButton.SetTextColor(UIPreset.GetInvalidTextColor());
			}
		}

		/// <summary>
		/// キャンセルボタンの参照を取得する。
		/// </summary>
		public LegacyUIRawImageButton GetCancelButton()
		{
			return _cancelButton;
		}

        /// <summary>
        /// Rebuilds the window for one recipe and one slot. Material ids of 0 are empty entries and
        /// are skipped. canCreate becomes false as soon as any material needs more than is owned:
        /// needing 3 while holding 2 gives CantCreate. A recipe with no materials stays creatable.
        /// tutorialFlag and courseFlag are read only here, so they must be set before the call.
        /// </summary>
        public void SetRecipeData(int recipeId, UIComposeEachSlot slot, MasterDatas masterDatas, Inventory inventory, ItemBag.CheckExistCountCallback func)
        {
            _scrollArea.ClearData();

            RecipeData recipeData = masterDatas.masterRecipeData.GetById(recipeId);

            bool canCreate = true;

            for (int i = 0; i < recipeData.materialItemIds.Length; i++ )
            {
                int id = recipeData.materialItemIds[i];

                if (id != 0)
                {
                    UIRecipeMaterialData uiRecipeMaterialData = new UIRecipeMaterialData();

                    ItemData itemData = masterDatas.masterItemData.GetById(id);

                    uiRecipeMaterialData.itemData = itemData;
                    uiRecipeMaterialData.needNum = recipeData.materialItemNums[i];
                    uiRecipeMaterialData.haveNum = inventory.bag.CheckExistCountByMstId(id, func);
                    // The counts are marked for checking only while the slot is idle.
                    uiRecipeMaterialData.checkNum = (!slot.IsBusy()) ? true : false;
                    uiRecipeMaterialData.itemIconType = LegacyUIUtil.GetItemIcon(itemData, masterDatas);

                    _scrollArea.AddData(uiRecipeMaterialData);

                    if (uiRecipeMaterialData.needNum > uiRecipeMaterialData.haveNum)
                    {
                        canCreate = false;
                    }
                }
            }

            CreateMaterialList();

            ItemData resultItemData = masterDatas.masterItemData.GetById(recipeData.finishedItemId);

            _nameText.text = resultItemData.name;

            {
                // Splits the minutes into days, hours and minutes. For 1565 minutes: 1565/60 = 26
                // hours, 26/24 = 1 day, 26%24 = 2 hours, 1565%60 = 5 minutes, so message 3004 gets
                // 1, 2 and 5. When both day and hour are 0, message 3006 is used, even for 0
                // minutes.
                int day = recipeData.timeMinute / 60 / 24;
                int hour = recipeData.timeMinute / 60 % 24;
                int minute = recipeData.timeMinute % 60;

                if (day > 0)
                {
                    _finishedTimeText.text = TextUtil.Replace(_message.itemSynthesisMenuMessage.GetMessage(3004), day.ToString(), hour.ToString(), minute.ToString());
                }
                else if (hour > 0)
                {
                    _finishedTimeText.text = TextUtil.Replace(_message.itemSynthesisMenuMessage.GetMessage(3005), hour.ToString(), minute.ToString());
                }
                else
                {
                    _finishedTimeText.text = TextUtil.Replace(_message.itemSynthesisMenuMessage.GetMessage(3006), minute.ToString());
                }
            }
            
            {

                // A busy slot is either Created, when finished, or Creating. An idle slot is
                // CanCreate or CantCreate.
                if (slot.IsBusy())
                {
					//作成中なら決定ボタンを常に有効にする。
					_decisionButton.SetEnableControlColor(true);

                    //作業中だった場合
                    if (slot.isCreatingFinished())
                    {
                        //完成している
                        _infoType = LegacyUIRecipeInformation.InfoType.Created;

                        _decisionButton.gameObject.SetActive(true);
                        _cancelButton.gameObject.SetActive(false);
                        _courseButton.gameObject.SetActive(false);

                        _decisionButton.SetText(_message.itemSynthesisMenuMessage.GetMessage(1001));
                        SetDecisionButtonEnabled(true);
                    }
                    else
                    {
                        //作成中
						_infoType = LegacyUIRecipeInformation.InfoType.Creating;

						_decisionButton.gameObject.SetActive(true);
						_cancelButton.gameObject.SetActive(true);
                        _courseButton.gameObject.SetActive(false);
						
						_decisionButton.SetText(_message.itemSynthesisMenuMessage.GetMessage(1002));
						_cancelButton.SetText(_message.itemSynthesisMenuMessage.GetMessage(1003));

                        // Rounds the remaining time up to the next multiple of 10 and always adds
                        // at least one step: 23 gives 30, 30 gives 40 and 0 gives 10. The decision
                        // button is usable only when inventory.gem.Check accepts that amount.
                        int tempRemainingTime = (slot.remainingTime / 10 + 1) * 10;

                        if (!inventory.gem.Check(tempRemainingTime))
                        {
							SetDecisionButtonEnabled(false);
						}
						else
						{
							SetDecisionButtonEnabled(true);
						}
                    }
                }
                else
                {
					_decisionButton.gameObject.SetActive(true);
					_cancelButton.gameObject.SetActive(false);

                    // In the tutorial the course button stays hidden. Otherwise courseFlag picks a
                    // gray, disabled button with text 1006 or an active one with text 1005.
                    if (!tutorialFlag)
                    {
                        _courseButton.gameObject.SetActive(true);
                        if (courseFlag)
                        {
                            _courseButton.SetEnableControl(false);
                            _courseButton.SetBaseColor(Color.gray);
                            _courseButton.SetText(_message.itemSynthesisMenuMessage.GetMessage(1006));
                        }
                        else
                        {
                            _courseButton.SetText(_message.itemSynthesisMenuMessage.GetMessage(1005));
                            // Restores the white base color and control in case an earlier call
                            // with courseFlag set left the button gray and disabled.
                            _courseButton.SetBaseColor(Color.white);
                            _courseButton.SetEnableControl(true);
                        }
                        
                    }
                    else
                    {
                        _courseButton.gameObject.SetActive(false);
                    }
                    

					_decisionButton.SetText(_message.itemSynthesisMenuMessage.GetMessage(1004));

                    // The decision button keeps its text 1004 either way; only its usability and
                    // colors follow canCreate.
                    if (!canCreate)
                    {
                        //作成出来ない
                        _infoType = LegacyUIRecipeInformation.InfoType.CantCreate;

						//必要素材足りないので決定ボタン使用不可
						SetDecisionButtonEnabled(false);
                    }
                    else
                    {
                        //作成出来る
                        _infoType = LegacyUIRecipeInformation.InfoType.CanCreate;
						SetDecisionButtonEnabled(true);
                    }
                }
            }
           
            string str;
            // The label gets the result name, or an empty string when there is no item data, plus
            // the owned count of the finished item, looked up without the check callback.
            if (resultItemData != null)
            {
                str = resultItemData.name;
            }
            else
            {
                str = string.Empty;
            }

            string ownStr = inventory.bag.CheckExistCountByMstId(recipeData.finishedItemId).ToString();
            _costLabel.SetLabel(CostIconType.None, str, ownStr);

            // This must come last, because _infoType may have changed above and the decision
            // button's position depends on it.
            LocateObjects();
        }

        /// <summary>
        /// 素材リストの作成。
        /// </summary>
        void CreateMaterialList()
        {
            // Called after every AddData, so the list starts from the complete material set.
            _scrollArea.InitList();
        }

        /// <summary>
        /// startIndex picks the reused view item and allIndex picks the material entry it should
        /// now show.
        /// </summary>
        public void UpdateItem(int startIndex, int allIndex)
        {
            //メニュー側のアイテムを取得し、
            LegacyUIRecipeMaterial item = _scrollArea.GetItem(startIndex);
            //実データのインデックスを取得し、データを更新
            UIRecipeMaterialData recipeMaterialData = _scrollArea.GetData(allIndex);
            item.SetRecipeData(recipeMaterialData);
        }
         
		/// <summary>
		/// List taps do nothing here; this class reacts only to its own buttons.
		/// </summary>
		public void OnPointerDown(PointerEventData e, int viewIndex)
		{
		}
        
		public void OnPointerUp(PointerEventData e, int viewIndex)
		{
		}

		/// <summary>
		/// Input is turned on as the slide-in starts. The course button is not affected.
		/// </summary>
		public void StartOpenAnimation()
        {
			_animObject.StartOpenAnimation();
			SetEnableControl(true);
		}

		/// <summary>
		/// Input is turned off as soon as the close starts, so nothing can be pushed while the
		/// window slides out.
		/// </summary>
		public void StartCloseAnimation()
		{
			_animObject.StartCloseAnimation();
			SetEnableControl(false);
		}

		/// <summary>
		/// The loop animation time is handed on to the material list.
		/// </summary>
		public void UpdateLoopAnimation(float t)
		{
			_scrollArea.UpdateLoopAnimation(t);
		}
    }
}
