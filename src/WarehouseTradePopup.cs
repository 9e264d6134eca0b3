/*
 * Shows a modal trade popup with two side-by-side lists, one for what is handed over and one for
 * what is obtained, plus a decide button and a cancel button. The constructor only sets size,
 * animation and empty arrays. The createObjects override builds every child, and it must have run
 * before any SetTradeData call, since those calls use the children. Each SetTradeData overload
 * clears both lists, refills them, and then runs ResetVisible followed by ResetPosition, which
 * read the stored tradeType and the list row counts. updateNormal polls buttons and the back key
 * every frame and calls the registered delegates.
 */
using UnityEngine;

namespace Briletro {
    //トレードポップアップ
    public class WarehouseTradePopup : UIControllable {
        /// <summary>
        /// Parameterless callback that updateNormal invokes when the decide button is pushed, or
        /// when the back key confirms while cancel is inactive.
        /// </summary>
        public delegate void OnDecideEventDelegate();
        public delegate void OnCancelEventDelegate();

        //入力ボタン
        private enum InputButtonType {
            /// <summary>
            /// Values double as indices into inputButton, and Max (2) sizes that array, so a new
            /// button type must be added before Max.
            /// </summary>
            Decide = 0,  //決定
            Cancel,      //キャンセル
            Max,         //項目数
        };

        //アイテムリスト用UIデータ
        private struct TradeItemListUIData {
            /// <summary>
            /// One side of the popup. In every SetTradeData path, index 0 holds the handed-over
            /// rows and index 1 holds the obtained rows.
            /// </summary>
            public UIWrapImage imageTitleBase;  //タイトル背景
            public UIWrapText textTitle;         //タイトルテキスト
            public UISelectMenu2 itemList; //アイテムリスト
        };

        //定数
        private const int MAX_TRADE_ITEM_LIST_UI_DATA = 2;
        /// <summary>
        /// Copied into the inherited width and height. Every layout offset derives from them: with
        /// 688 the list columns sit width/4 = 172 pixels either side of the popup centre.
        /// </summary>
        private const int DEFAULT_WIDTH = 688;
        private const int DEFAULT_HEIGHT = 352;
        /// <summary>
        /// Text colour for rows in the obtained list, which also get the TRADE_GET background so
        /// the two sides look different.
        /// </summary>
        private static readonly Color GET_TRADE_DATA_COLOR = new Color32(216, 216, 216, 255);

        //インスタンス変数
        private UIMenuButton[] inputButton;
        /// <summary>
        /// Filled with two entries by CreateTradeItemList. Until then, each struct's references are
        /// null.
        /// </summary>
        private TradeItemListUIData[] tradeItemListUIData;
        /// <summary>
        /// Children stay null until createObjects; each Create method builds its part only while
        /// the field is still null.
        /// </summary>
        private UIPopupWindowBackground background = null;
        private UIWrapImage imageArrowLeft = null;
        private UIWrapImage imageArrowRight = null;

        /// <summary>
        /// Source of every label; all texts are looked up by numeric message id.
        /// </summary>
        private FieldMessageResource message;
        /// <summary>
        /// Resolves item, recipe and skill ids to display names. An id with no entry shows as an
        /// empty name.
        /// </summary>
        private MasterDatas masterDatas;
        /// <summary>
        /// Written by SetTradeData and read by ResetVisible and ResetPosition. Dealing keeps both
        /// titles and the default column order. Any other type hides an empty side and swaps the
        /// columns when the obtained list has rows.
        /// </summary>
        private TradeType tradeType;
        /// <summary>
        /// Either callback may stay null; every call site checks for null first.
        /// </summary>
        private OnDecideEventDelegate onDecideEvent;
        private OnCancelEventDelegate onCancelEvent;

        //コンストラクタ
        public WarehouseTradePopup(UICanvas _uiCanvas, FieldMessageResource _message, MasterDatas _masterDatas) : base(_uiCanvas) {
            message = _message;
            masterDatas = _masterDatas;

            // The background size is taken from these once, at creation, so later changes move
            // parts but do not resize the background.
            width = DEFAULT_WIDTH;
            height = DEFAULT_HEIGHT;

            setOpenCloseAnimation(OPEN_CLOSE_ANIMATION.FADE);

            // None until the first SetTradeData, so a screen-size change before that lays the
            // popup out as a non-Dealing trade.
            tradeType = TradeType.None;

            onDecideEvent = null;
            onCancelEvent = null;

            //子を全部NULLで初期化します
            //ここでnewしてnull以外にしてはいけません。
            imageArrowLeft = null;
            // Leaving these null is what makes the null guards in the Create methods build the
            // parts in createObjects.
            imageArrowRight = null;

            background = null;
            // Allocating the arrays here lets the Create loops run over their lengths: two list
            // sides and InputButtonType.Max buttons.
            tradeItemListUIData = new TradeItemListUIData[MAX_TRADE_ITEM_LIST_UI_DATA];
            inputButton = new UIMenuButton[(int)InputButtonType.Max];
        }

        //オブジェクト構築直後の初期化
        protected override void createObjects() {
            // These run first because the title and button setup below dereferences the objects
            // they create.
            CreateBackground();
            CreateImageArrowLeft();
            CreateImageArrowRight();
            CreateTradeItemList();
            CreateInputButton();

            // ResetVisible sets the same texts again on each SetTradeData, because it may blank an
            // empty side's title.
            tradeItemListUIData[0].textTitle.setText(message.fieldMessage.GetMessage(914));  //差出
            tradeItemListUIData[1].textTitle.setText(message.fieldMessage.GetMessage(915));  //入手

            inputButton[(int)InputButtonType.Decide].setText(message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_ENTER));  //決定
            // Decide gets the yes colour and its own push sound; cancel below gets the no colour
            // and the sound that the back-key path also plays.
            inputButton[(int)InputButtonType.Decide].setBackColor(UIGlobal.BUTTON_YES_COLOR);
            inputButton[(int)InputButtonType.Decide].setPushedSEId(1004);  //決定SE
            inputButton[(int)InputButtonType.Cancel].setText(message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_CANCEL));  //取消
            inputButton[(int)InputButtonType.Cancel].setBackColor(UIGlobal.BUTTON_NO_COLOR);
            inputButton[(int)InputButtonType.Cancel].setPushedSEId(1001);  //キャンセルSE
            // Ties cancel to the popup's own resume. SetEnableCancelButton(true) restores this
            // state, and SetEnableCancelButton(false) sets the opposite.
            inputButton[(int)InputButtonType.Cancel].setIndependentResumeFlag(false);
        }

        //表示中か否かに関わらず、インスタンスを生成したり再開したりした直後
        protected override void afterInstantiateOrResume(bool instantiate) {
            base.afterInstantiateOrResume(instantiate);

            // Taken on every instantiate or resume, so input goes to this popup while it is shown.
            // It is paired with the release in afterCalledSetSuspendOrSetDestroy.
            UIGlobal.uiManager.setExclusiveControl(this);
        }

        //呼び出されたら、セットしたりリセットしたりする直後。（suspendはセットしたりリセットしたりする）
        protected override void afterCalledSetSuspendOrSetDestroy(bool suspend) {
            // Released for both suspend and destroy, so a suspended popup does not keep other UI
            // locked.
            UIGlobal.uiManager.releaseExclusiveControl(this);
        }

        /// <summary>
        /// Re-lays out with the stored tradeType, so columns swapped for a non-Dealing trade stay
        /// swapped after a resize.
        /// </summary>
        public override void CalledChangedScreenSize() {
            //画面サイズが変わったら座標をリセットする
            ResetPosition(UIGlobal.uiScreen, tradeType);
        }

        //ポップアップタイトルをセットする
        public void SetTitle(string _text) {
            // Calls made before createObjects has built the background are silently ignored.
            if (background != null) {
                background.setTitle(_text);
            }
        }

        //トレードデータをセットする
        public void SetTradeData(TradeType _tradeType, TradeData _getTradeData, TradeData _loseTradeData) {
            tradeType = _tradeType;  //リセットするのと表示位置調整のために必要

            //取引するのはアイテムだけ
            if (_loseTradeData != null) {
                //アイテムリスト（差出リスト）
                UISelectMenu2 itemList = tradeItemListUIData[0].itemList;
                // Each side is cleared before filling, so reusing the popup for another trade
                // never appends to the old rows.
                itemList.deleteAllCommand();
                // Handed-over rows use the normal list background and black text, and show stack
                // counts.
                SetItemList(itemList, _loseTradeData, UIMenuButton.BUTTON_BG_TYPE.LISTBUTTON_NORMAL,
                            UIGlobal.NORMAL_TEXT_COLOR_BLACK, true);
            } else {
                // A null side is still cleared, so the previous trade's rows do not linger.
                // ResetVisible then hides that side's title unless the trade is Dealing.
                UISelectMenu2 itemList = tradeItemListUIData[0].itemList;
                itemList.deleteAllCommand();
            }

            if (_getTradeData != null) {
                //アイテムリスト（入手リスト）
                UISelectMenu2 itemList = tradeItemListUIData[1].itemList;
                itemList.deleteAllCommand();
                SetItemList(itemList, _getTradeData, UIMenuButton.BUTTON_BG_TYPE.TRADE_GET, GET_TRADE_DATA_COLOR, true);
            } else {
                UISelectMenu2 itemList = tradeItemListUIData[1].itemList;
                itemList.deleteAllCommand();
            }

            // ResetVisible must run first: ResetPosition reads the arrows' suspend flags and the
            // list row counts that this step leaves behind.
            ResetVisible();
            ResetPosition(UIGlobal.uiScreen, tradeType);
        }

        //在庫選択アイテムで表示内容をセットする
        public void SetTradeData(TradeType _tradeType, WarehouseItemList.SelectItemData[] _getTradeData, WarehouseItemList.SelectItemData[] _loseTradeData) {
            // Same flow as the TradeData overload, but only items can appear: it uses the
            // SelectItemData version of SetItemListItem, which skips null slots and shows the
            // selected amount.
            tradeType = _tradeType;  //リセットするのと表示位置調整のために必要

            //取引するのはアイテムだけ
            if (_loseTradeData != null) {
                //アイテムリスト（差出リスト）
                UISelectMenu2 itemList = tradeItemListUIData[0].itemList;
                itemList.deleteAllCommand();
                // Goes to the SelectItemData overload of SetItemListItem, not SetItemList, so no
                // gold, quota, recipe or skill rows are possible here.
                SetItemListItem(itemList, _loseTradeData, UIMenuButton.BUTTON_BG_TYPE.LISTBUTTON_NORMAL,
                            UIGlobal.NORMAL_TEXT_COLOR_BLACK, true);
            } else {
                UISelectMenu2 itemList = tradeItemListUIData[0].itemList;
                itemList.deleteAllCommand();
            }

            if (_getTradeData != null) {
                //アイテムリスト（入手リスト）
                UISelectMenu2 itemList = tradeItemListUIData[1].itemList;
                itemList.deleteAllCommand();
                SetItemListItem(itemList, _getTradeData, UIMenuButton.BUTTON_BG_TYPE.TRADE_GET, GET_TRADE_DATA_COLOR, true);
            } else {
                UISelectMenu2 itemList = tradeItemListUIData[1].itemList;
                itemList.deleteAllCommand();
            }
            ResetVisible();
            ResetPosition(UIGlobal.uiScreen, tradeType);
        }

        //トレードパケットパラメータをセットする
        public void SetTradeData(TradeType _tradeType, TradePacketParameter _getTradeData, TradePacketParameter _loseTradeData) {
            // A null packet stays a null TradeData, which makes the TradeData overload clear that
            // side.
            TradeData getTradeData = null;
            TradeData loseTradeData = null;

            if (_getTradeData != null) {
                getTradeData = new TradeData();
                getTradeData.FromPacket(_getTradeData);
            }

            if (_loseTradeData != null) {
                loseTradeData = new TradeData();
                loseTradeData.FromPacket(_loseTradeData);
            }

            // Each packet-based overload ends up here. Every overload takes the obtained data
            // before the handed-over data.
            SetTradeData(_tradeType, getTradeData, loseTradeData);
        }

        //トレードデータをセットする
        public void SetTradeData(TradeEvent _tradeData) {
            // Forwards the event's type, then its get part, then its lose part, in the same
            // get-before-lose order.
            SetTradeData(_tradeData.tradeType, _tradeData.tradeGet, _tradeData.tradeLose);
        }

        //表示用トレードパケットパラメータをセットする
        public void SetTradeData(TradeType _tradeType, TradeDisplayPacketParameter _tradeData) {
            // Same as above, with ItemGet as the obtained side and ItemLose as the handed-over
            // side.
            SetTradeData(_tradeType, _tradeData.ItemGet, _tradeData.ItemLose);
        }

        //キャンセルボタンの有効・無効を切り替える
        public void SetEnableCancelButton(bool _enable) {
            UIMenuButton cancelButton = inputButton[(int)InputButtonType.Cancel];
            if (_enable) {
                // Enabling re-ties cancel to the popup's resume and resumes it now. Disabling
                // detaches it and suspends it at once.
                cancelButton.setIndependentResumeFlag(false);
                cancelButton.resume();
            } else {
                cancelButton.setIndependentResumeFlag(true);
                // A suspended cancel also disables the back-key cancel path in updateNormal, which
                // checks getSuspendFlag.
                cancelButton.setSuspendImmediately();
            }
        }

        //決定ボタンが押されたら発生するイベントをセットする
        public void SetOnDecideEvent(OnDecideEventDelegate _event) {
            // Replaces any earlier callback; passing null disables the action.
            onDecideEvent = _event;
        }

        //キャンセルボタンが押されたら発生するイベントをセットする
        public void SetOnCancelEvent(OnCancelEventDelegate _event) {
            onCancelEvent = _event;
        }

        //通常時のアップデート処理
        protected override void updateNormal() {
            // Base update runs first. At most one action fires per frame, checked in this order:
            // decide push, cancel push, back key for cancel, back key for decide.
            base.updateNormal();
            if (inputButton[(int)InputButtonType.Decide].getPushedFlag()) {
                //決定ボタンが押されたら
                if (onDecideEvent != null) {
                    // Callbacks run on every frame the pushed flag reads true; closing or
                    // suspending the popup is left to the callback.
                    onDecideEvent();
                }
            } else if (inputButton[(int)InputButtonType.Cancel].getPushedFlag()) {
                //キャンセルボタンが押されたら
                if (onCancelEvent != null) {
                    onCancelEvent();
                }
            } else if (!inputButton[(int)InputButtonType.Cancel].getSuspendFlag() &&
                        inputButton[(int)InputButtonType.Cancel].getEnableControl() &&
                        KeyConfig.ActionBackDown()) {
                //キャンセルボタンがアクティブかつ、キーが入力されたら
                SoundManager.PlaySE(1001);  //キャンセルSE
                // The back key acts as a cancel push while the cancel button is active. Its sound
                // is played by hand above because no button was actually pushed.
                if (onCancelEvent != null) {
                    onCancelEvent();
                }
            } else if (!inputButton[(int)InputButtonType.Decide].getSuspendFlag() &&
                        inputButton[(int)InputButtonType.Decide].getEnableControl() &&
                        KeyConfig.ActionBackDown()) {
                //決定ボタンがアクティブかつ、キーが入力されたら
                SoundManager.PlaySE(1004);  //決定SE
                // Reached only when the branch above did not take the back key, meaning cancel is
                // suspended or its control is off, for example after SetEnableCancelButton(false).
                // The back key then confirms instead.
                if (onDecideEvent != null) {
                    onDecideEvent();
                }
            }
        }

        //オブジェクト破棄直前の処理
        protected override void destroyObjects() {
            // The base teardown runs first. Clearing the callbacks afterwards stops the popup from
            // holding or invoking caller delegates once destroyed.
            base.destroyObjects();

            onDecideEvent = null;
            onCancelEvent = null;
        }

        //以下からはプライベート関数――――――――――――――――――――――――――――――

        //背景を作成する
        private void CreateBackground() {
            if (background == null) {
                // Uses the current width and height. ResetPosition later centres the background on
                // the popup position.
                background = new UIPopupWindowBackground(uiCanvas);
                background.setSize(width, height);
                background.setShowBottomLine(true);

                // Registering the part as a child is what places it on the canvas alongside the
                // popup.
                addOptionalUIAndInstantiate(background);
            }
        }

        //左矢印（メッセージ送りカーソル）を作成する
        private void CreateImageArrowLeft() {
            if (imageArrowLeft == null) {
                imageArrowLeft = new UIWrapImage(uiCanvas);
                // Added before its image is set. Both arrows share the same region of the common
                // texture.
                addOptionalUIAndInstantiate(imageArrowLeft);

                imageArrowLeft.setImage(UIResource.getResource(UIPreset.GetCommonTexture()));
                imageArrowLeft.setUVPixel(648, 744, 24, 32);
                imageArrowLeft.setSize(24, 32);

                // Detached from the popup's resume and suspended at once, so the arrow starts
                // hidden. ResetVisible keeps it suspended on every trade update.
                imageArrowLeft.setIndependentResumeFlag(true);
                imageArrowLeft.setSuspendImmediately();
            }
        }

        //右矢印（メッセージ送りカーソル）を作成する
        private void CreateImageArrowRight() {
            if (imageArrowRight == null) {
                imageArrowRight = new UIWrapImage(uiCanvas);
                addOptionalUIAndInstantiate(imageArrowRight);

                imageArrowRight.setImage(UIResource.getResource(UIPreset.GetCommonTexture()));
                imageArrowRight.setUVPixel(648, 744, 24, 32);
                imageArrowRight.setSize(24, 32);
                // A 180-degree Z rotation flips the same 24x32 sprite region, so the right arrow
                // needs no separate texture area.
                imageArrowRight.setRotation(0f, 0f, 180f);

                imageArrowRight.setIndependentResumeFlag(true);
                imageArrowRight.setSuspendImmediately();
            }
        }
        
        //トレードアイテムリストを作成する
        private void CreateTradeItemList() {
            // Runs MAX_TRADE_ITEM_LIST_UI_DATA (2) times and builds the title strip, title text
            // and list for each side.
            for (int i = 0; i < tradeItemListUIData.Length; ++i) {
                //タイトル背景
                UIWrapImage imageTitleBase = new UIWrapImage(uiCanvas, UICanvas.PARTS_TYPE.NINE_PATCH);
                addOptionalUIAndInstantiate(imageTitleBase);
                imageTitleBase.setImage(UIResource.getResource(UIPreset.GetCommonTexture()));
                imageTitleBase.setUVPixel(800, 328, 24, 24);
                imageTitleBase.setNinePatchBorder(8f, 0f, 8f, 0f);
                imageTitleBase.setSize(264, 24);
                tradeItemListUIData[i].imageTitleBase = imageTitleBase;

                //タイトルテキスト
                UIWrapText textTitle = new UIWrapText(uiCanvas);
                addOptionalUIAndInstantiate(textTitle);
                // Light text with a dark outline. The actual title text is set later by
                // createObjects and ResetVisible.
                textTitle.setColor(new Color32(225, 225, 225, 255));
                textTitle.setOutLine(true);
                textTitle.setOutLineColor(new Color32(74, 74, 74, 255));
                tradeItemListUIData[i].textTitle = textTitle;

                //アイテムリスト
                UISelectMenu2 itemList = new UISelectMenu2(uiCanvas);
                // Three visible 48-pixel rows take 144 of the list's fixed 176-pixel height.
                itemList.setFixiedSize(332, 176);
                itemList.setButtonSize(332, 48);
                itemList.setVisibleRow(3);
                addOptionalUIAndInstantiate(itemList);
                tradeItemListUIData[i].itemList = itemList;
            }
        }

        //入力ボタンを作成する
        private void CreateInputButton() {
            // Creates one button per InputButtonType before Max. Their text, colour and sound are
            // assigned afterwards in createObjects.
            for (int i = 0; i < inputButton.Length; ++i) {
                UIMenuButton uiButton = new UIMenuButton(uiCanvas);
                uiButton.setButtonType(UIMenuButton.BUTTON_TYPE.IMAGE_AND_TEXT);
                uiButton.setDefaultImage();
                uiButton.setSize(304, 56);
                // Enlarges the button's touch collider beyond its 304x56 drawn size.
                uiButton.getUIButton().setColliderBig(UIWrapButton.COLLIDER_BIG_LEVEL.VERY_BIG);

                addOptionalUIAndInstantiate(uiButton);
                inputButton[i] = uiButton;
            }
        }

        //座標をリセットする
        private void ResetPosition(UIScreen _screen, TradeType _tradeType) {
            //x, y をリセット
            int screenX = _screen.getCenterX();  //画面X
            //画面Yの下から半分
            int screenY = _screen.getBottomY() - getHeight() / 2;
            // Centre Y is the screen bottom minus half the popup height minus a fixed offset. For
            // example, with height 352 in landscape it comes to bottomY - 176 - 188.
            if (_screen.getLandScapeFlag()) {
                //横画面なら
                screenY -= 188;  //ズラす
            } else {
                //横画面以外なら
                screenY -= 285;  //ズラす
            }

            // Sets the inherited x and y, which every following offset uses.
            setPosition(screenX, screenY);
            background.setPosition(x, y);

            // Side 0 defaults to the column at x - width/4 and side 1 to x + width/4. With height
            // 352, the title strips sit at y - 176 + 72 = y - 104, and the texts sit 3 pixels
            // below that.
            tradeItemListUIData[0].imageTitleBase.setPosition(x - width / 4, y - height / 2 + 72);
            tradeItemListUIData[1].imageTitleBase.setPosition(x + width / 4, y - height / 2 + 72);
            tradeItemListUIData[0].textTitle.setPosition(x - width / 4, y - height / 2 + 69);
            tradeItemListUIData[1].textTitle.setPosition(x + width / 4, y - height / 2 + 69);
            // Lists are offset by half their own height from y - height/2 + 67. The obtained list
            // is shifted a further 11 pixels inward.
            tradeItemListUIData[0].itemList.setPosition(x - width / 4, y - height / 2 + 67 + tradeItemListUIData[0].itemList.getHeight() / 2);
            tradeItemListUIData[1].itemList.setPosition(x + width / 4 - 11, y - height / 2 + 67 + tradeItemListUIData[1].itemList.getHeight() / 2);
            // For non-Dealing trades that have obtained rows, all three parts of side 0 and side 1
            // trade places. The obtained list then takes the x - width/4 column and keeps its
            // 11-pixel shift, while the handed-over list moves to the other column.
            if (_tradeType != TradeType.Dealing && tradeItemListUIData[1].itemList.getCommandMax() != 0) {
                //交換でなくかつ、入手アイテムリストに項目がある場合
                int tmpX = 0;
                int tmpY = 0;

                tmpX = tradeItemListUIData[1].imageTitleBase.getX();
                tmpY = tradeItemListUIData[1].imageTitleBase.getY();
                tradeItemListUIData[1].imageTitleBase.setPosition(tradeItemListUIData[0].imageTitleBase.getX(), tradeItemListUIData[0].imageTitleBase.getY());
                tradeItemListUIData[0].imageTitleBase.setPosition(tmpX, tmpY);

                tmpX = tradeItemListUIData[1].textTitle.getX();
                tmpY = tradeItemListUIData[1].textTitle.getY();
                tradeItemListUIData[1].textTitle.setPosition(tradeItemListUIData[0].textTitle.getX(), tradeItemListUIData[0].textTitle.getY());
                tradeItemListUIData[0].textTitle.setPosition(tmpX, tmpY);

                tmpX = tradeItemListUIData[1].itemList.getX();
                tmpY = tradeItemListUIData[1].itemList.getY();
                tradeItemListUIData[1].itemList.setPosition(tradeItemListUIData[0].itemList.getX(), tradeItemListUIData[0].itemList.getY());
                tradeItemListUIData[0].itemList.setPosition(tmpX, tmpY);
            }

            // Decide sits in the x + width/4 column and cancel in the x - width/4 column, both 272
            // plus half their height from y - height/2.
            inputButton[(int)InputButtonType.Decide].setPosition(x + width / 4, y - height / 2 + 272 + inputButton[(int)InputButtonType.Decide].getHeight() / 2);
            inputButton[(int)InputButtonType.Cancel].setPosition(x - width / 4, y - height / 2 + 272 + inputButton[(int)InputButtonType.Cancel].getHeight() / 2);

            // Each arrow uses offset 152 while suspended and its own offset while shown: 168 for
            // the right arrow and 136 for the left, which stacks them.
            if (imageArrowRight.getSuspendFlag()) {
                imageArrowRight.setPosition(x, y - height / 2 + 152 + imageArrowRight.getHeight() / 2);
            } else {
                imageArrowRight.setPosition(x, y - height / 2 + 168 + imageArrowRight.getHeight() / 2);
            }

            if (imageArrowLeft.getSuspendFlag()) {
                imageArrowLeft.setPosition(x, y - height / 2 + 152 + imageArrowLeft.getHeight() / 2);
            } else {
                imageArrowLeft.setPosition(x, y - height / 2 + 136 + imageArrowLeft.getHeight() / 2);
            }
        }

        //表示状態をリセットする
        private void ResetVisible() {
            // Titles are restored on every call, because a previous non-Dealing trade may have
            // blanked one.
            tradeItemListUIData[0].textTitle.setText(message.fieldMessage.GetMessage(914));  //差出
            tradeItemListUIData[1].textTitle.setText(message.fieldMessage.GetMessage(915));  //入手

            // Both title strips are resumed first and re-suspended below only when their side is
            // empty in a non-Dealing trade.
            tradeItemListUIData[0].imageTitleBase.resume();
            tradeItemListUIData[1].imageTitleBase.resume();

            // For Dealing, both titles stay visible even if one list has no rows.
            if (tradeType != TradeType.Dealing) {
                //交換とかじゃないときは矢印は表示するも何もない
                imageArrowLeft.setSuspendImmediately();
                imageArrowRight.setSuspendImmediately();

                if (tradeItemListUIData[0].itemList.getCommandMax() == 0) {
                    //差出リストに何もなければ
                    tradeItemListUIData[0].imageTitleBase.setSuspend();
                    tradeItemListUIData[0].textTitle.setText(string.Empty);
                }
                if (tradeItemListUIData[1].itemList.getCommandMax() == 0) {
                    //入手リストに何もなければ
                    tradeItemListUIData[1].imageTitleBase.setSuspend();
                    tradeItemListUIData[1].textTitle.setText(string.Empty);
                }
            }

            // This runs for every trade type, so after any SetTradeData both arrows end up
            // suspended.
            imageArrowLeft.setSuspend();  //表示しない
            imageArrowRight.setSuspend();  //表示しない
        }

        //アイテムリストを設定する
        private void SetItemList(UISelectMenu2 _itemList, TradeData _tradeData, UIMenuButton.BUTTON_BG_TYPE _bgType, Color32 _color, bool _viewStack) {
            //アイテム
            if (_tradeData.items != null && _tradeData.items.Length > 0) {
                // Rows are appended in a fixed order: items, gold, gem, kariGold, like points,
                // base exp, the four quotas, recipes, then skills. A zero or negative amount, or a
                // null or empty array, adds no row; gold 500 alone yields one row.
                SetItemListItem(_itemList, _tradeData.items, _bgType, _color, _viewStack);
            }

            //ゴールド
            if (_tradeData.gold > 0) {
                SetItemListGold(_itemList, _tradeData.gold, _bgType, _color);
            }

            //ジェム
            if (_tradeData.gem > 0) {
                SetItemListGem(_itemList, _tradeData.gem, _bgType, _color);
            }

            //仮ゴールド
            if (_tradeData.kariGold > 0) {
                SetItemListKariGold(_itemList, _tradeData.kariGold, _bgType, _color);
            }

            //友好度
            if (_tradeData.likePoint > 0) {
                SetItemListLikePoint(_itemList, _tradeData.likePoint, _bgType, _color);
            }

            //ベース経験値
            if (_tradeData.baseExp > 0) {
                SetItemListBaseExp(_itemList, _tradeData.baseExp, _bgType, _color);
            }

            //市場出品枠
            if (_tradeData.marketExhibitQuota > 0) {
                SetItemListBazarQuota(_itemList, _tradeData.marketExhibitQuota, _bgType, _color);
            }

            //合成枠
            if (_tradeData.composeQuota > 0) {
                SetItemListComposeQuota(_itemList, _tradeData.composeQuota, _bgType, _color);
            }

            //バッグ枠
            if (_tradeData.bagQuota > 0) {
                SetItemListBagQuota(_itemList, _tradeData.bagQuota, _bgType, _color);
            }

            //絆枠
            if (_tradeData.bondQuota > 0) {
                SetItemListBondQuota(_itemList, _tradeData.bondQuota, _bgType, _color);
            }

            //レシピ
            if (_tradeData.recipeIds != null && _tradeData.recipeIds.Length > 0) {
                SetItemListRecipe(_itemList, _tradeData.recipeIds, _bgType, _color);
            }

            //スキル
            if (_tradeData.skillIds != null && _tradeData.skillIds.Length > 0) {
                SetItemListSkill(_itemList, _tradeData.skillIds, _bgType, _color);
            }
        }

        //アイテムリストにアイテムを表示する
        private void SetItemListItem(UISelectMenu2 _itemList, UniqueItemData[] _items, UIMenuButton.BUTTON_BG_TYPE _bgType, Color32 _color, bool _viewStack) {
            // Adds one row per array entry. When masterDatas has no item data, the row still
            // appears with an empty name and no stack text.
            for (int i = 0; i < _items.Length; ++i) {
                UniqueItemData item = _items[i];
                ItemData itemData = item.GetItemData(masterDatas);
                string itemName = itemData != null ? itemData.name : string.Empty;

                _itemList.addCommand(itemName);
                // getLastAddedButton must directly follow addCommand so the styling lands on the
                // row just added.
                UIMenuButton button = _itemList.getLastAddedButton();
                button.setBGType(_bgType);
                button.setTextColor(_color);

                // A stack count is shown only for stackable items when _viewStack is true.
                // Otherwise the right text is set to empty explicitly.
                if (itemData != null && itemData.IsStack() && _viewStack) {
                    string stackText = message.fieldMessage.GetMessage(1003);  //所持数

                    // TextUtil.Replace fills message 1003's template with the count. A stack of 5
                    // inserts "5".
                    button.setRightText(TextUtil.Replace(stackText, item.stack.ToString()));
                    button.getRightText().setColor(_color);
                } else {
                    button.setRightText(string.Empty);
                }
            }
        }

        //アイテムリストにアイテムを表示する　WarehouseItemList.SelectItemData
        private void SetItemListItem(UISelectMenu2 _itemList, WarehouseItemList.SelectItemData[] _items, UIMenuButton.BUTTON_BG_TYPE _bgType, Color32 _color, bool _viewStack) {
            for (int i = 0; i < _items.Length; ++i) {
                var item = _items[i];
                // Null slots are skipped, so the list can have fewer rows than the array has
                // entries.
                if (item == null) {
                    continue;
                }
                ItemData itemData = item.GetItemData(masterDatas);
                string itemName = string.Empty;
                if (itemData != null) {
                    // Equip-slot cores show their name and buildup value through message 1071's
                    // template. Other items show their plain name.
                    if (itemData.IsEquipSlotCore()) {
                        itemName = TextUtil.Replace(message.fieldMessage.GetMessage(1071), itemData.name, item.buildup.ToString());
                    }
                    else {
                        itemName = itemData.name;
                    }
                }

                _itemList.addCommand(itemName);
                UIMenuButton button = _itemList.getLastAddedButton();
                button.setBGType(_bgType);
                button.setTextColor(_color);

                if (itemData != null && itemData.IsStack() && _viewStack) {
                    string stackText = message.fieldMessage.GetMessage(1003);  //所持数

                    // Shows selectedStack, the amount chosen in the warehouse, rather than any
                    // full stack.
                    button.setRightText(TextUtil.Replace(stackText, _items[i].selectedStack.ToString()));
                    button.getRightText().setColor(_color);
                } else {
                    button.setRightText(string.Empty);
                }
            }
        }

        //アイテムリストにゴールドを表示する
        private void SetItemListGold(UISelectMenu2 _itemList, int _gold, UIMenuButton.BUTTON_BG_TYPE _bgType, Color32 _color) {
            // The gold row has an empty left label; the amount appears only in the right text,
            // through message 1124's template.
            _itemList.addCommand(string.Empty);
            UIMenuButton button = _itemList.getLastAddedButton();
            button.setBGType(_bgType);
            button.setTextColor(_color);
            button.setRightText(TextUtil.Replace(message.fieldMessage.GetMessage(1124), _gold.ToString()));
            button.getRightText().setColor(_color);
        }

        //アイテムリストにジェムを表示する
        private void SetItemListGem(UISelectMenu2 _itemList, int _gem, UIMenuButton.BUTTON_BG_TYPE _bgType, Color32 _color) {
            _itemList.addCommand(message.fieldMessage.GetMessage(1128));  //ジェム
            UIMenuButton button = _itemList.getLastAddedButton();
            button.setBGType(_bgType);
            button.setTextColor(_color);

            // Gem, kariGold and like-point rows reuse the same count template (1003) as item
            // stacks.
            string stackText = message.fieldMessage.GetMessage(1003);  //所持数

            button.setRightText(TextUtil.Replace(stackText, _gem.ToString()));
            button.getRightText().setColor(_color);
        }

        //アイテムリストに仮ゴールドを表示する
        private void SetItemListKariGold(UISelectMenu2 _itemList, int _kariGold, UIMenuButton.BUTTON_BG_TYPE _bgType, Color32 _color) {
            _itemList.addCommand(message.fieldMessage.GetMessage(1131));  //仮ゴールド
            UIMenuButton button = _itemList.getLastAddedButton();
            button.setBGType(_bgType);
            button.setTextColor(_color);

            string stackText = message.fieldMessage.GetMessage(1003);  //所持数

            button.setRightText(TextUtil.Replace(stackText, _kariGold.ToString()));
            button.getRightText().setColor(_color);
        }

        //アイテムリストに友好度を表示する
        private void SetItemListLikePoint(UISelectMenu2 _itemList, int _likePoint, UIMenuButton.BUTTON_BG_TYPE _bgType, Color32 _color) {
            _itemList.addCommand(message.fieldMessage.GetMessage(1140));  //友好度
            UIMenuButton button = _itemList.getLastAddedButton();
            button.setBGType(_bgType);
            button.setTextColor(_color);

            string stackText = message.fieldMessage.GetMessage(1003);  //所持数

            button.setRightText(TextUtil.Replace(stackText, _likePoint.ToString()));
            button.getRightText().setColor(_color);
        }

        //アイテムリストにベース経験値を表示する
        private void SetItemListBaseExp(UISelectMenu2 _itemList, int _baseExp, UIMenuButton.BUTTON_BG_TYPE _bgType, Color32 _color) {
            _itemList.addCommand(message.fieldMessage.GetMessage(1125));  //ベース経験値
            UIMenuButton button = _itemList.getLastAddedButton();
            button.setBGType(_bgType);
            button.setTextColor(_color);
            // Base exp shows as a bare number with no template.
            button.setRightText(_baseExp.ToString());
            button.getRightText().setColor(_color);
        }

        //アイテムリストに市場出品枠を表示する
        private void SetItemListBazarQuota(UISelectMenu2 _itemList, int _bazarQuota, UIMenuButton.BUTTON_BG_TYPE _bgType, Color32 _color) {
            _itemList.addCommand(message.fieldMessage.GetMessage(1132));  //市場出品枠
            UIMenuButton button = _itemList.getLastAddedButton();
            button.setBGType(_bgType);
            button.setTextColor(_color);

            // The four quota rows all share template 1136 for their amount.
            string stackText = message.fieldMessage.GetMessage(1136);  //枠数

            button.setRightText(TextUtil.Replace(stackText, _bazarQuota.ToString()));
            button.getRightText().setColor(_color);
        }

        //アイテムリストに合成枠を表示する
        private void SetItemListComposeQuota(UISelectMenu2 _itemList, int _composeQuota, UIMenuButton.BUTTON_BG_TYPE _bgType, Color32 _color) {
            _itemList.addCommand(message.fieldMessage.GetMessage(1133));  //合成枠
            UIMenuButton button = _itemList.getLastAddedButton();
            button.setBGType(_bgType);
            button.setTextColor(_color);

            string stackText = message.fieldMessage.GetMessage(1136);  //枠数

            button.setRightText(TextUtil.Replace(stackText, _composeQuota.ToString()));
            button.getRightText().setColor(_color);
        }


        //アイテムリストにバッグ枠を表示する
        private void SetItemListBagQuota(UISelectMenu2 _itemList, int _bagQuota, UIMenuButton.BUTTON_BG_TYPE _bgType, Color32 _color) {
            _itemList.addCommand(message.fieldMessage.GetMessage(1134));  //バッグ枠
            UIMenuButton button = _itemList.getLastAddedButton();
            button.setBGType(_bgType);
            button.setTextColor(_color);

            string stackText = message.fieldMessage.GetMessage(1136);  //枠数

            button.setRightText(TextUtil.Replace(stackText, _bagQuota.ToString()));
            button.getRightText().setColor(_color);
        }

        //アイテムリストに絆枠を表示する
        private void SetItemListBondQuota(UISelectMenu2 _itemList, int _bondQuota, UIMenuButton.BUTTON_BG_TYPE _bgType, Color32 _color) {
            _itemList.addCommand(message.fieldMessage.GetMessage(1135));  //絆枠
            UIMenuButton button = _itemList.getLastAddedButton();
            button.setBGType(_bgType);
            button.setTextColor(_color);

            string stackText = message.fieldMessage.GetMessage(1136);  //枠数

            button.setRightText(TextUtil.Replace(stackText, _bondQuota.ToString()));
            button.getRightText().setColor(_color);
        }

        //アイテムリストにレシピを表示する
        private void SetItemListRecipe(UISelectMenu2 _itemList, int[] _recipeIds, UIMenuButton.BUTTON_BG_TYPE _bgType, Color32 _color) {
            for (int i = 0; i < _recipeIds.Length; ++i) {
                RecipeData recipeData = masterDatas.masterRecipeData.GetById(_recipeIds[i]);
                string recipeName = recipeData != null ? recipeData.name : string.Empty;

                _itemList.addCommand(recipeName);
                UIMenuButton button = _itemList.getLastAddedButton();
                button.setBGType(_bgType);
                button.setTextColor(_color);
                // Recipe rows get a recipe icon, and their label is shifted 22 on x so it sits
                // beside the icon.
                button.setImageIcon(UIMenuButton.ICON_TYPE.RECIPE);
                button.SetTextOffset(22, 0);
            }
        }

        //アイテムリストにスキルを表示する
        private void SetItemListSkill(UISelectMenu2 _itemList, int[] _skillIds, UIMenuButton.BUTTON_BG_TYPE _bgType, Color32 _color) {
            for (int i = 0; i < _skillIds.Length; ++i) {
                // Skill rows carry only the name: no icon and no right text. A missing skill id
                // gives an empty name.
                SkillData skillData = masterDatas.masterSkillData.GetById(_skillIds[i]);
                string skillName = skillData != null ? skillData.name : string.Empty;

                _itemList.addCommand(skillName);
                UIMenuButton button = _itemList.getLastAddedButton();
                button.setBGType(_bgType);
                button.setTextColor(_color);
            }
        }
    }
}
