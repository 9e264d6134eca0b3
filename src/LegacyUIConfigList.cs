/*
 * Builds and drives a scrollable settings panel that shows one category of game options at a time
 * (camera, display, sound, chat filters or miscellaneous) and reports which option row the player
 * released a tap on. The constructor creates an animated root object, a menu window and a vertical
 * scroll list with a small pool of reusable row buttons under that root. UpdateItemList clears the
 * list, picks the category's ordered tag set, turns each tag into a UIConfigData filled with
 * localized texts, a control type and the current value from the save data, then rebuilds the list
 * and sets the window title. Later pointer-up events are matched against the visible buttons and
 * passed on through pointerUpCallBack, while open and close animations toggle input on the window
 * and list together.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro {
/// <summary>
/// Owns a slide-in animation object, the window and the scroll list built beneath it. As the loop
/// object it receives UpdateLoopAnimation ticks, and as the list's listener it receives the pointer
/// events handled below.
/// </summary>
public class LegacyUIConfigList : IUIAnimationLoop, LegacyUITableViewListener {

    /// <summary>
    /// Signature of the handler that OnPointerUp invokes with the data of the row button the
    /// pointer was released on.
    /// </summary>
    public delegate void OnPointerUpCallBack(UIConfigData data);

    // ●定数
    public const int Width = 552;            // サイズ
    /// <summary>
    /// Width and Height are the panel size the constructor passes to SetSize, which applies them to
    /// both the animation root and the window.
    /// </summary>
    public const int Height = 636;

    /// <summary>
    /// Passed as the view size and content width to CreateScrollAreaObject, so the list area is
    /// square at 512 by 512 and independent of the 552 by 636 panel size.
    /// </summary>
    public const int ScrollAreaWidth = 512;      // ScrollAreaのサイズ
    public const int ScrollAreaHeight = 512;      


    /// <summary>
    /// Categories accepted by UpdateItemList; Camera is pinned to 0 and the rest follow as 1 to 4.
    /// Each value selects one fixed tag array in the switch there, and any other value leaves the
    /// list empty with an empty title.
    /// </summary>
    public enum ListType {
		Camera = 0,             // ゲームプレイ設定
		DrawDetail,             // 映像設定
		Sound, 					// Sound
		Chat,					// Chatフィルター
		Other,					// その他
	};

    // ●private変数
    private LegacyUIListBase<UIConfigData, LegacyUIConfigButton> _scrollArea = null;
    /// <summary>
    /// Root object that carries the open and close slide animation; the window and the scroll list
    /// are parented to its transform, so moving, showing or hiding it affects them all.
    /// </summary>
    private LegacyUIAnimationObjectNew _animObject = null;
    /// <summary>
    /// Frame and title bar of the panel; its title is rewritten on every UpdateItemList call and
    /// its input is toggled by SetEnableControl.
    /// </summary>
    private LegacyUIMenuWindow _window = null;

    /// <summary>
    /// Set by the owner to learn which option row was released on. It may stay null, in which case
    /// OnPointerUp still finds the pressed button but reports nothing.
    /// </summary>
    public OnPointerUpCallBack pointerUpCallBack = null;

    /// <summary>
    /// Localized text source; every title, explanation, option label and slider end label in this
    /// class comes from its GetMessage calls.
    /// </summary>
    private Message _message = null;

    //////////﹣コンストラクタ/デストラクタ﹣//////////

    public LegacyUIConfigList(UICanvas uiCanvas, Message message, LegacyUICreator uiCreator) {
        // The message source is stored first because UpdateItemList and SetConfigData depend on it
        // for every string they build.
        _message = message;

        // The animation object is created on the canvas and then configured to slide in from the
        // left, anchored at the center and hidden until SetActive(true) is called.
        _animObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, "Configlist");
        _animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
        
        _animObject.SetAnchor(RectTransformAnchor.Center);        // 基準点を指定
        _animObject.SetActive(false);
		// Registering this instance as the loop object links the animation to UpdateLoopAnimation,
		// which passes the time value on to the scroll list.
		_animObject.SetLoopObject(this);

		// Every child built below is parented to this transform, so position changes and
		// visibility of the root carry them along through the Unity hierarchy.
		RectTransform parentTransform = _animObject.GetTransform();

        // Window
        _window = new LegacyUIMenuWindow(parentTransform, uiCreator);

		// ScrollArea
        _scrollArea = new LegacyUIListBase<UIConfigData, LegacyUIConfigButton>(parentTransform, "ScrollArea");
		// The scroll object must exist before CreateMenuItems runs, because that method places
		// buttons into its content transform. Passing this instance as the listener routes the
		// list's pointer events back to OnPointerDown and OnPointerUp here.
		_scrollArea.CreateScrollAreaObject (LegacyUIScrollbar.ScrollDirection.Vertical, ScrollAreaWidth, 136, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);

		// コールバック登録
		_scrollArea.updateItemCallBack = UpdateItem;
		// With reuse on, the list keeps a fixed set of button objects and rebinds them through
		// updateItemCallBack, which is why UpdateItem must be registered before any data is added.
		// Only five buttons are created below, yet a category can hold up to 25 entries.
		_scrollArea.SetReuse(true);
		
		// オブジェクト生成
		CreateMenuItems(5, uiCreator);

        // サイズ変更
        SetSize(Width,Height);

        // オブジェクト配置
        LocateObjects();
    }
    
    /// <summary>
    /// Fills the scroll list with num row buttons. The first is built from scratch and the rest are
    /// copies of it, so every button shares the same layout. With num equal to 0 no button is
    /// created.
    /// </summary>
    private void CreateMenuItems(int num, LegacyUICreator uiCreator) {
		
		// オブジェクト生成
		_scrollArea.CreateMenuItems(num);

		// Contentを取得
		RectTransform contentTransform = _scrollArea.GetContentRectTransform();

		// Each iteration adds its button to the list before the next one begins, so item 0 already
		// exists when the clone branch asks for it at i = 1.
		for (int i = 0; i < num; i++) {
			
			LegacyUIConfigButton resetButton = null;

			// Only the first button goes through full construction with the UI creator; for num =
			// 5 that is i = 0, and i = 1 to 4 take the clone branch.
			if ( i < 1 ) {
				resetButton = new LegacyUIConfigButton (contentTransform);
				resetButton.CreateObjects (uiCreator);
			} else {
				// Instantiate copies the first button's whole GameObject tree, and Duplicate then
				// wraps that copy and places it under the content transform instead of building it
				// again.
				GameObject itemObj = GameObject.Instantiate(_scrollArea.GetItem(0).gameObject);
				resetButton = new LegacyUIConfigButton ();
				resetButton.Duplicate (contentTransform, itemObj);
			}

			// 生成したボタンをスクロールエリアに追加
			_scrollArea.AddScrollItem(resetButton);
		}
	}

    // 破棄時に呼んでほしいメソッド
    public void Destroy () {
		
		// The null checks plus the nulling of each field make a second Destroy call do nothing.
		// The other methods do not check these fields, so they must not be called after Destroy.
		if (_scrollArea != null) {
			
			_scrollArea.Destroy ();
			_scrollArea = null;
		}

        // The animation root is destroyed after the scroll list, which lets the list tear down its
        // own objects before the parent hierarchy goes away.
        if (_animObject != null) {
            _animObject.Destroy();
            _animObject = null;
        }
    }

	// 毎フレーム呼ぶメソッド
	public void Update () {
        // Must be called every frame so the scroll list can run its per-frame work; it would throw
        // after Destroy because _scrollArea is then null.
        _scrollArea.Update();
    }

    /// <summary>
    /// Removes only the entry data from the list; the pooled button objects stay. UpdateItemList
    /// calls it first so entries from the previous category never mix with the new ones.
    /// </summary>
    public void ClearMenu() {
        // データをクリア
		_scrollArea.ClearData();
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////
    // サイズ変更
    public void SetSize(float width, float height) {
        // The same size goes to the animation root and the window, but not to the scroll list,
        // which keeps the fixed area size given in the constructor.
        _animObject.SetSize(width, height);
        _window.SetSize(width, height);

    }

	// ●位置変更
	public void SetPosition( float x, float y ) {

        // Only the root is moved; the window and the list follow because they are its children.
        _animObject.SetPosition(x, y);
        LocateObjects();

    }

    // 各オブジェクトを場所とサイズに合わせて配置
    private void LocateObjects() {
    }

    /// <summary>
    /// Shows or hides the whole panel through the root object, without starting an animation.
    /// </summary>
    public void SetActive(bool b) {
        _animObject.SetActive(b);
    }

    /// <summary>
    /// Reports the root's active state, which also covers the window and list beneath it.
    /// </summary>
    public bool IsActive() {
        return _animObject.IsActive();
    }

    /// <summary>
    /// True while the root's open or close animation is running, as reported by the animation
    /// object.
    /// </summary>
    public bool IsAnimation() {
        return _animObject.IsAnimation();
    }

    /// <summary>
    /// Window and list are switched together, so input can never be on for one and off for the
    /// other through this method.
    /// </summary>
    public void SetEnableControl(bool b) {
        _window.SetEnableControl(b);
        _scrollArea.SetEnableControl(b);
    }

    /// <summary>
    /// Rebuilds the list for one category: clear old data, select a title and an ordered tag array,
    /// create one UIConfigData per tag from the save data, add each in order, reinitialize the list
    /// and finally set the title. The order of tags in each array is the order rows appear.
    /// gameConfigData is read only in the Other branch.
    /// </summary>
    public void UpdateItemList(ListType listType, SaveData saveData, GameConfigData gameConfigData) {
		ClearMenu ();

        // Both start empty so that a listType outside the enum leaves a null tag array, which
        // skips the data loop and ends with an empty list and an empty title.
        string title = string.Empty;
        UIConfigData.ConfigTag[] getTagArray = null;

		switch (listType) {
		case ListType.Camera:

            // Camera category: 14 rows, covering buttons for the control styles and axis inversion
            // and sliders for distance, trace speed, trace angle and area.
            title = _message.GetMessage(msg.Config_list_title_camera);

			// Every tag listed here must have a matching case in SetConfigData; a tag without one
			// falls to the default case and produces a row with empty texts and no control set.
			getTagArray = new UIConfigData.ConfigTag[] {
				UIConfigData.ConfigTag.CAMERA_CONTROL_HAND,
                UIConfigData.ConfigTag.CAMERA_CONTROL_DRAG,
                UIConfigData.ConfigTag.CAMERA_DISTANCE,
                UIConfigData.ConfigTag.CAMERA_REVERSAL_X_AXIS,
                UIConfigData.ConfigTag.CAMERA_REVERSAL_Y_AXIS,
                UIConfigData.ConfigTag.CAMERA_TRACE,
                UIConfigData.ConfigTag.CAMERA_TRACE_SPEED,
                UIConfigData.ConfigTag.CAMERA_TRACE_ANGLE,
                UIConfigData.ConfigTag.CAMERA_ROTATION_SPEED,
                UIConfigData.ConfigTag.CAMERA_AREA,
                UIConfigData.ConfigTag.CAMERA_INVERT_MOVE_AND_CAMERA,
                UIConfigData.ConfigTag.CAMERA_SPLIT_MOVE_AND_CAMERA,
                UIConfigData.ConfigTag.CAMERA_SPLIT_MOVE_AND_CAMERA_PORTRAIT,
                UIConfigData.ConfigTag.CAMERA_BATTLE_CAMERA_TYPE,
			};
			break;
        // Display category: 25 rows, the largest list, mixing multi-choice buttons, on/off buttons
        // and the three count sliders for people, enemies and NPCs.
        case ListType.DrawDetail:

            title = _message.GetMessage(msg.Config_list_title_drawDetail);

            getTagArray = new UIConfigData.ConfigTag[] {
                UIConfigData.ConfigTag.DRAW_DETAIL_SCREEN_ORIENTATION,
                UIConfigData.ConfigTag.DRAW_DETAIL_SCREEN_RESOLUTION,
                UIConfigData.ConfigTag.DRAW_DETAIL_SHADOW,
                UIConfigData.ConfigTag.DRAW_DETAIL_BLOOM,
                UIConfigData.ConfigTag.DRAW_DETAIL_EFFECT_VISIBLE,
                UIConfigData.ConfigTag.DRAW_DETAIL_MAP_VISIBLE,
                UIConfigData.ConfigTag.DRAW_DETAIL_DOF,
                UIConfigData.ConfigTag.DRAW_DETAIL_ANTI_ALIASING,
                UIConfigData.ConfigTag.DRAW_DETAIL_MINIMAP_VISIBLE,
                UIConfigData.ConfigTag.DRAW_DETAIL_MINIMAP_SIZE,
                UIConfigData.ConfigTag.DRAW_DETAIL_MINIMAP_PLAYER_POS_VISIBLE,
                UIConfigData.ConfigTag.DRAW_DETAIL_DRAW_LIMIT,
                UIConfigData.ConfigTag.DRAW_DETAIL_TOUCH_EFFECT,
                UIConfigData.ConfigTag.DRAW_DETAIL_PERSON_NUM,
                UIConfigData.ConfigTag.DRAW_DETAIL_ENEMY_NUM,
                UIConfigData.ConfigTag.DRAW_DETAIL_NPC_NUM,
                UIConfigData.ConfigTag.DRAW_DETAIL_FOOT_STEP,
                UIConfigData.ConfigTag.DRAW_DETAIL_DISPLAYNAME,
                UIConfigData.ConfigTag.DRAW_DETAIL_VISIBLE_HEAD_AVATAR,
                UIConfigData.ConfigTag.DRAW_DETAIL_VISIBLE_WEAPON_AVATAR,
                UIConfigData.ConfigTag.DRAW_DETAIL_VISIBLE_MOTION_WEAPON,
                UIConfigData.ConfigTag.DRAW_DETAIL_VISIBLE_MOTION_ACCESSORY,
                UIConfigData.ConfigTag.DRAW_DETAIL_VISIBLE_MOTION_HEAD,
                UIConfigData.ConfigTag.DRAW_DETAIL_VISIBLE_SHOP_ICON,
                UIConfigData.ConfigTag.DRAW_DETAIL_VISIBLE_PARTNER_TALK,
            };
            break;
        // Sound category: four volume sliders ranging 0 to 10, followed by the voice download
        // on/off button, five rows in all.
        case ListType.Sound:
			
			title = _message.GetMessage(msg.Config_list_title_sound);
			
			getTagArray = new UIConfigData.ConfigTag[] {
                UIConfigData.ConfigTag.SOUND_BGM,
                UIConfigData.ConfigTag.SOUND_SE,
                UIConfigData.ConfigTag.SOUND_VOICE,
                UIConfigData.ConfigTag.SOUND_AMBIENT,
                UIConfigData.ConfigTag.SOUND_VOICE_DOWNLOAD,
			};
			break;
        // Chat category: 13 rows that all use the same two show labels; the first four read
        // per-channel filters and the rest read per-category filters.
        case ListType.Chat:

            title = _message.GetMessage(msg.Config_list_title_chat);

            getTagArray = new UIConfigData.ConfigTag[] {
                UIConfigData.ConfigTag.CHAT_FILTER_SAY,
                UIConfigData.ConfigTag.CHAT_FILTER_GUILD,
                UIConfigData.ConfigTag.CHAT_FILTER_PARTY,
                UIConfigData.ConfigTag.CHAT_FILTER_SYSTEM,
                UIConfigData.ConfigTag.CHAT_FILTER_QUEST,
                UIConfigData.ConfigTag.CHAT_FILTER_MISSION,
                UIConfigData.ConfigTag.CHAT_FILTER_BATTLE,
                UIConfigData.ConfigTag.CHAT_FILTER_LIKE,
                UIConfigData.ConfigTag.CHAT_FILTER_JOB_CHANGE,
                UIConfigData.ConfigTag.CHAT_FILTER_JOB_LEVEL_UP,
                UIConfigData.ConfigTag.CHAT_FILTER_ITEM,
                UIConfigData.ConfigTag.CHAT_FILTER_MONEY,
                UIConfigData.ConfigTag.CHAT_FILTER_SCREEN_SHOT,
            };
            break;
        // Miscellaneous category, whose row count depends on the version checks in the config
        // data, so the array is sized first and then filled in order.
        case ListType.Other:

            title = _message.GetMessage(msg.Config_list_title_other);

            // 設定データのバージョンで追加を簡単にするために分けて作成
            int itemNum = 5;
            // Each passing version check adds one slot. Both passing gives 5 + 1 + 1 = 7 rows, one
            // passing gives 6 and neither gives 5.
            if (gameConfigData.IsNetworkVersionLater(9)) {
                itemNum++;
            }

            if (gameConfigData.IsNetworkVersionLater(12)) {
                itemNum++;
            }
            
            // index counts the filled slots; after the five fixed rows it equals 5, and each
            // conditional row below is written only while a slot remains.
            int index = 0;
            getTagArray = new UIConfigData.ConfigTag[itemNum];

			getTagArray [index++] = UIConfigData.ConfigTag.BASE_SOFTWARE_KEYBOARD;                  // キーボード使用ON/OFF
            getTagArray[index++] = UIConfigData.ConfigTag.CHAT_LOG_WINDOW_ALPHA_COLOR;              // チャットウインドウ─透明度

            getTagArray[index++] = UIConfigData.ConfigTag.BASE_MOVE_WALK_PAD_THRESHOLD;             // walk/run境界値

            getTagArray[index++] = UIConfigData.ConfigTag.NPCPC_ONOFF;                              // パートナーユーザ表示ON/OFF
            getTagArray[index++] = UIConfigData.ConfigTag.AUTORUN_CONTROL_ONOFF;                    // オートラン操作感有効/無効

            // The extra slots are filled in order, not per check. With a 6-slot array index 5 < 6
            // places ASSISTANT_ONOFF, and then index 6 is not below 6, so DUEL_ACCEPT_ONOFF is
            // skipped whichever check added the slot.
            if( index < getTagArray.Length ) {
                getTagArray[index++] = UIConfigData.ConfigTag.ASSISTANT_ONOFF;                      // アシスタント探索機能ON/OFF
            }

            // Writes the duel row only when a seventh slot exists, so the array is never written
            // past its length.
            if( index < getTagArray.Length ) {
                getTagArray[index++] = UIConfigData.ConfigTag.DUEL_ACCEPT_ONOFF;                    // 決闘要求ON/OFF
            }
            break;
		}

        // 構成タグからデフォルト値を取得し、リストに追加する
        if (getTagArray != null) {

            // Entries are created and added in tag-array order right after ClearMenu, so allIndex
            // i is also each entry's position in the list's data, which UpdateItem later reads by
            // that index.
            for (int i = 0; i < getTagArray.Length; i++) {

                UIConfigData uiConfigData = new UIConfigData();
                uiConfigData.allIndex = i;
                // SetConfigData fills the entry in place; the same fresh object is then handed to
                // the list, so the list holds these exact instances that UpdateButton later
                // compares by reference.
                SetConfigData(getTagArray[i], uiConfigData, saveData);
                _scrollArea.AddData(uiConfigData);
            }

        }

        // リスト更新
        InitList();

        // タイトル設定
        _window.SetTitle(title);

	}

    /// <summary>
    /// Turns one tag into a displayable entry: it stores the tag, fetches the title and explanation
    /// texts, chooses the control (a button row with N labels or a slider with min, max and end
    /// labels) and sets the current value from the saved config. Two-label switches mostly use
    /// SetBool, and multi-choice rows store the saved enum or int as an index with SetInt.
    /// </summary>
    private void SetConfigData(UIConfigData.ConfigTag tag, UIConfigData uiConfigData, SaveData saveData) {

        // Only the config data section of the save data is read, and nothing in this method writes
        // back to it.
        ConfigData configData = saveData.configData;

		// The tag is stored before the switch, so it is set even when the default case leaves the
		// texts empty.
		uiConfigData.tag = tag;

		switch (tag) {
		// Choice of hand for camera control: two labels, with the saved enum cast to an int index
		// of 0 or 1.
		case UIConfigData.ConfigTag.CAMERA_CONTROL_HAND:
			uiConfigData.title = _message.GetMessage(msg.Config_camera_controlHand_title);
			uiConfigData.explanation = _message.GetMessage(msg.Config_camera_controlHand_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_camera_controlHand_detailExplanation);
			uiConfigData.SetConfigTypeButton(new string[]{ 
					_message.GetMessage(msg.Config_camera_controlHand_type0), 
					_message.GetMessage(msg.Config_camera_controlHand_type1)
			});
            uiConfigData.SetInt((int)configData.GetCameraControlHandType());
			break;
        // Drag style for camera control, stored the same way as the hand choice, as a 0 or 1 index
        // from the saved enum.
        case UIConfigData.ConfigTag.CAMERA_CONTROL_DRAG:
            uiConfigData.title = _message.GetMessage(msg.Config_camera_control_drag_title);
            uiConfigData.explanation = _message.GetMessage(msg.Config_camera_control_drag_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_camera_control_drag_detail_explanation);
            uiConfigData.SetConfigTypeButton(new string[]{ 
                    _message.GetMessage(msg.Config_camera_control_drag_type0), 
                    _message.GetMessage(msg.Config_camera_control_drag_type1)
                });
            uiConfigData.SetInt((int)configData.GetCameraControlDragType());
            break;
        // Slider from 0 to 150. Unlike the other rows its value comes from the camera manager's
        // current field camera rather than from the save data passed in.
        case UIConfigData.ConfigTag.CAMERA_DISTANCE:
			uiConfigData.title = _message.GetMessage(msg.Config_camera_distance_title);
			uiConfigData.explanation = _message.GetMessage(msg.Config_camera_distance_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_camera_distance_detailExplanation);
			uiConfigData.SetConfigTypeSlider(0, 150, _message.GetMessage(msg.Config_camera_distance_dark), _message.GetMessage(msg.Config_camera_distance_light));
			uiConfigData.SetInt(CameraManager.CameraField.GetDistanceTargetByConfig());	// 実際の距離を流用
			break;
		// Horizontal camera inversion as a two-label switch driven by a bool; the Y-axis case
		// below is built the same way.
		case UIConfigData.ConfigTag.CAMERA_REVERSAL_X_AXIS:
			uiConfigData.title = _message.GetMessage(msg.Config_camera_reversalXAxis_title);
			uiConfigData.explanation = _message.GetMessage(msg.Config_camera_reversalXAxis_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_camera_reversalXAxis_detailExplanation);
			uiConfigData.SetConfigTypeButton(new string[]{ 
					_message.GetMessage(msg.Config_camera_reversalXAxis_type0), 
					_message.GetMessage(msg.Config_camera_reversalXAxis_type1)
			});
			uiConfigData.SetBool(configData.IsCameraReversalXAxis());
			break;
		case UIConfigData.ConfigTag.CAMERA_REVERSAL_Y_AXIS:
			uiConfigData.title = _message.GetMessage(msg.Config_camera_reversalYAxis_title);
			uiConfigData.explanation = _message.GetMessage(msg.Config_camera_reversalYAxis_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_camera_reversalYAxis_detailExplanation);
			uiConfigData.SetConfigTypeButton(new string[]{ 
					_message.GetMessage(msg.Config_camera_reversalYAxis_type0), 
					_message.GetMessage(msg.Config_camera_reversalYAxis_type1)
			});
			uiConfigData.SetBool(configData.IsCameraReversalYAxis());
			break;
		// Camera follow switch; the speed and angle sliders that come next in the Camera list sit
		// directly below it.
		case UIConfigData.ConfigTag.CAMERA_TRACE:
			uiConfigData.title = _message.GetMessage(msg.Config_camera_trace_title);
			uiConfigData.explanation = _message.GetMessage(msg.Config_camera_trace_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_camera_trace_detailExplanation);
			uiConfigData.SetConfigTypeButton(new string[]{ 
					_message.GetMessage(msg.Config_camera_trace_type0), 
					_message.GetMessage(msg.Config_camera_trace_type1)
			});
			uiConfigData.SetBool(configData.IsCameraTrace());
			break;
		// Trace speed slider from 0 to 10, with the saved int used as is.
		case UIConfigData.ConfigTag.CAMERA_TRACE_SPEED:
			uiConfigData.title = _message.GetMessage(msg.Config_camera_trace_speed_title);
			uiConfigData.explanation = _message.GetMessage(msg.Config_camera_trace_speed_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_camera_trace_speed_detailExplanation);
			uiConfigData.SetConfigTypeSlider(0,10, _message.GetMessage(msg.Config_camera_trace_speed_slow), _message.GetMessage(msg.Config_camera_trace_speed_fast));
			uiConfigData.SetInt(configData.GetCameraTraceSpeed());
			break;
		// Trace angle slider from 0 to 180. The minimum end carries the "high" label and the
		// maximum end the "low" label, so a larger value is shown toward low.
		case UIConfigData.ConfigTag.CAMERA_TRACE_ANGLE:
			uiConfigData.title = _message.GetMessage(msg.Config_camera_trace_angle_title);
			uiConfigData.explanation = _message.GetMessage(msg.Config_camera_trace_angle_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_camera_trace_angle_detailExplanation);
			uiConfigData.SetConfigTypeSlider(0,180, _message.GetMessage(msg.Config_camera_trace_angle_high), _message.GetMessage(msg.Config_camera_trace_angle_low));
			uiConfigData.SetInt(configData.GetCameraTraceAngle());
			break;
		// Rotation speed offers three labels, so the saved enum is stored as an index from 0 to 2.
		case UIConfigData.ConfigTag.CAMERA_ROTATION_SPEED:
			uiConfigData.title = _message.GetMessage(msg.Config_camera_rotationSpeed_title);
			uiConfigData.explanation = _message.GetMessage(msg.Config_camera_rotationSpeed_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_camera_rotationSpeed_detailExplanation);
			uiConfigData.SetConfigTypeButton(new string[]{ 
				_message.GetMessage(msg.Config_camera_rotationSpeed_type0), 
				_message.GetMessage(msg.Config_camera_rotationSpeed_type1), 
				_message.GetMessage(msg.Config_camera_rotationSpeed_type2)
			});
            uiConfigData.SetInt((int)configData.GetCameraRotationSpeedType());
			break;
		// Slider from 0 to 10 over a saved value kept on a 0 to 100 scale. Integer division
		// truncates, so a saved 75 becomes 7 and 100 becomes 10.
		case UIConfigData.ConfigTag.CAMERA_AREA:
			uiConfigData.title = _message.GetMessage(msg.Config_camera_area_title);
			uiConfigData.explanation = _message.GetMessage(msg.Config_camera_area_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_camera_area_detailExplanation);
			uiConfigData.SetConfigTypeSlider(0,10, _message.GetMessage(msg.Config_camera_area_narrow), _message.GetMessage(msg.Config_camera_area_wide));
			uiConfigData.SetInt(configData.GetCameraAreaValue()/10);	// 0～100で格納されているので/10して変換する
			break;
		// Switch that swaps the move and camera controls, stored as a bool.
		case UIConfigData.ConfigTag.CAMERA_INVERT_MOVE_AND_CAMERA:
			uiConfigData.title = _message.GetMessage(msg.Config_camera_invertMoveAndCamera_title);
			uiConfigData.explanation = _message.GetMessage(msg.Config_camera_invertMoveAndCamera_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_camera_invertMoveAndCamera_detailExplanation);
			uiConfigData.SetConfigTypeButton(new string[]{ 
				_message.GetMessage(msg.Config_camera_invertMoveAndCamera_type0), 
				_message.GetMessage(msg.Config_camera_invertMoveAndCamera_type1)
			});
			uiConfigData.SetBool(configData.IsInvertMoveAndCamera());
			break;
		// Split of move and camera input in landscape; the portrait case below reads a separate
		// flag.
		case UIConfigData.ConfigTag.CAMERA_SPLIT_MOVE_AND_CAMERA:
			uiConfigData.title = _message.GetMessage(msg.Config_camera_splitMoveAndCamera_title);
			uiConfigData.explanation = _message.GetMessage(msg.Config_camera_splitMoveAndCamera_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_camera_splitMoveAndCamera_detailExplanation);
			uiConfigData.SetConfigTypeButton(new string[]{ 
				_message.GetMessage(msg.Config_camera_splitMoveAndCamera_type0), 
				_message.GetMessage(msg.Config_camera_splitMoveAndCamera_type1)
			});
			uiConfigData.SetBool( configData.IsSplitMoveAndCameraLandscape() );
			break;
        // Portrait counterpart of the split setting. It has its own title and explanation texts
        // but reuses the two option labels of the landscape entry.
        case UIConfigData.ConfigTag.CAMERA_SPLIT_MOVE_AND_CAMERA_PORTRAIT:
            uiConfigData.title = _message.GetMessage(msg.Config_camera_splitMoveAndCameraPortrait_title);
            uiConfigData.explanation = _message.GetMessage(msg.Config_camera_splitMoveAndCameraPortrait_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_camera_splitMoveAndCameraPortrait_detailExplanation);
            uiConfigData.SetConfigTypeButton(new string[]{                 
                _message.GetMessage(msg.Config_camera_splitMoveAndCamera_type0), 
                _message.GetMessage(msg.Config_camera_splitMoveAndCamera_type1)
            });
            uiConfigData.SetBool( configData.IsSplitMoveAndCameraPortrait() );
            break;
        // Battle camera uses the Change explanation type: detailExplanationArray holds one text
        // per option, in the same order as the three button labels, in place of a single detail
        // text.
        case UIConfigData.ConfigTag.CAMERA_BATTLE_CAMERA_TYPE:      // バトルカメラ設定
            uiConfigData.title = _message.GetMessage(msg.Config_camera_battleType_title);
            uiConfigData.explanation = _message.GetMessage(msg.Config_camera_battleType_EXPLANATION);
            uiConfigData.explanationType = UIConfigData.ExplanationType.Change;
            uiConfigData.detailExplanationArray = new string[]{
                _message.GetMessage( msg.Config_camera_Flow_Explanation ),
                _message.GetMessage( msg.Config_camera_Fixed_Explanation ),
                _message.GetMessage( msg.Config_camera_Interlock_Explanation ),
            };
            uiConfigData.SetConfigTypeButton(new string[]{ 
                _message.GetMessage(msg.Config_camera_Flow),            // 前段
                _message.GetMessage(msg.Config_camera_Fixed),           // 固定
                _message.GetMessage(msg.Config_camera_Interlock),       // 連動
            });
            // The saved battle camera enum is stored as an index 0 to 2, which lines up with both
            // the label array and the explanation array above.
            uiConfigData.SetInt((int)configData.GetBattleCameraType());
            break;
        // Screen orientation offers six labels; its value comes as an int straight from the config
        // getter, with no enum cast.
        case UIConfigData.ConfigTag.DRAW_DETAIL_SCREEN_ORIENTATION:     // 画面の向き
            uiConfigData.title = _message.GetMessage(msg.Config_screenOrientation_title);
            uiConfigData.explanation = _message.GetMessage(msg.Config_screenOrientation_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_screenOrientation_detailExplanation);
            uiConfigData.SetConfigTypeButton(new string[]{ 
                _message.GetMessage(msg.Config_screenOrientation_type0), 
                _message.GetMessage(msg.Config_screenOrientation_type1),
                _message.GetMessage(msg.Config_screenOrientation_type2), 
                _message.GetMessage(msg.Config_screenOrientation_type3),
                _message.GetMessage(msg.Config_screenOrientation_type4),
                _message.GetMessage(msg.Config_screenOrientation_type5)
            });
            uiConfigData.SetInt(configData.GetUIConfigCurrentScreenOrientation());
            break;
        // Shadow quality with three labels, stored as an enum index from 0 to 2.
        case UIConfigData.ConfigTag.DRAW_DETAIL_SHADOW:     // 影
            uiConfigData.title = _message.GetMessage(msg.Config_shadow_title);
            uiConfigData.explanation = _message.GetMessage(msg.Config_shadow_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_shadow_detailExplanation);
            uiConfigData.SetConfigTypeButton(new string[]{ 
                _message.GetMessage(msg.Config_shadow_type0),
                _message.GetMessage(msg.Config_shadow_type1),
                _message.GetMessage(msg.Config_shadow_type2)      
            });
            uiConfigData.SetInt((int)configData.GetShadowType());
            break;
        // Bloom is a plain on/off switch; the effect, map, DoF and anti-aliasing rows that follow
        // use the same two-label bool pattern.
        case UIConfigData.ConfigTag.DRAW_DETAIL_BLOOM:      // 発光表現
            uiConfigData.title = _message.GetMessage(msg.Config_bloom_title);
            uiConfigData.explanation = _message.GetMessage(msg.Config_bloom_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_bloom_detailExplanation);
            uiConfigData.SetConfigTypeButton(new string[]{ 
                _message.GetMessage(msg.Config_bloom_type0), 
                _message.GetMessage(msg.Config_bloom_type1),
            });
            uiConfigData.SetBool(configData.IsBloomEnabled());
            break;
        case UIConfigData.ConfigTag.DRAW_DETAIL_EFFECT_VISIBLE:     // エフェクト（技演出等）有効化
            uiConfigData.title = _message.GetMessage(msg.Config_effectVisible_title);
            uiConfigData.explanation = _message.GetMessage(msg.Config_effectVisible_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_effectVisible_detailExplanation);
            uiConfigData.SetConfigTypeButton(new string[]{ 
                _message.GetMessage(msg.Config_effectVisible_type0), 
                _message.GetMessage(msg.Config_effectVisible_type1)
            });
            uiConfigData.SetBool(configData.IsEffectVisible());
            break;
        case UIConfigData.ConfigTag.DRAW_DETAIL_MAP_VISIBLE:        // フィールドのマップ
            uiConfigData.title = _message.GetMessage(msg.Config_mapVisible_title);
            uiConfigData.explanation = _message.GetMessage(msg.Config_mapVisible_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_mapVisible_detailExplanation);
            uiConfigData.SetConfigTypeButton(new string[]{ 
                _message.GetMessage(msg.Config_mapVisible_type0), 
                _message.GetMessage(msg.Config_mapVisible_type1)
            });
            uiConfigData.SetBool(configData.IsMapVisible());
            break;
        case UIConfigData.ConfigTag.DRAW_DETAIL_DOF:     // カットシーンのDoF（被写界深度）
            uiConfigData.title = _message.GetMessage(msg.Config_cs_DoF_title);
            uiConfigData.explanation = _message.GetMessage(msg.Config_cs_DoF_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_cs_DoF_detailExplanation);
            uiConfigData.SetConfigTypeButton(new string[]{ 
                _message.GetMessage(msg.Config_cs_DoF_type0), 
                _message.GetMessage(msg.Config_cs_DoF_type1)
            });
            uiConfigData.SetBool(configData.IsCutsceneDoFEnabled());
            break;
        case UIConfigData.ConfigTag.DRAW_DETAIL_ANTI_ALIASING:      // アンチエイリアス設定
            uiConfigData.title = _message.GetMessage(msg.Config_antiAliasing_title);
            uiConfigData.explanation = _message.GetMessage(msg.Config_antiAliasing_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_antiAliasing_detailExplanation);
            uiConfigData.SetConfigTypeButton(new string[]{ 
    	        _message.GetMessage(msg.Config_antiAliasing_type0), 
    	        _message.GetMessage(msg.Config_antiAliasing_type1)
            });
            uiConfigData.SetBool(configData.IsAntiAliasingEnabled());
            break;
        // Minimap visibility switch; the size and player-position rows that come next in the
        // display list refine it.
        case UIConfigData.ConfigTag.DRAW_DETAIL_MINIMAP_VISIBLE:        // ミニマップ設定
            uiConfigData.title = _message.GetMessage(msg.Config_minimapVisible_title);
            uiConfigData.explanation = _message.GetMessage(msg.Config_minimapVisible_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_minimapVisible_detailExplanation);
            uiConfigData.SetConfigTypeButton(new string[]{ 
                _message.GetMessage(msg.Config_minimapVisible_type0), 
                _message.GetMessage(msg.Config_minimapVisible_type1)
            });
            uiConfigData.SetBool(configData.IsMinimapVisible());
            break;
        // Minimap size has only two labels yet is stored with SetInt, so the saved int is expected
        // to be 0 or 1 to match them.
        case UIConfigData.ConfigTag.DRAW_DETAIL_MINIMAP_SIZE:       // ミニマップ「サイズ」設定
            uiConfigData.title = _message.GetMessage(msg.Config_minimapSize_title);
            uiConfigData.explanation = _message.GetMessage(msg.Config_minimapSize_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_minimapSize_detailExplanation);
            uiConfigData.SetConfigTypeButton(new string[]{ 
                _message.GetMessage(msg.Config_minimapSize_type0), 
                _message.GetMessage(msg.Config_minimapSize_type1)
            });
            uiConfigData.SetInt(configData.GetMinimapSize());
            break;
        // On/off switch for showing the player's own position on the minimap, stored as a bool.
        case UIConfigData.ConfigTag.DRAW_DETAIL_MINIMAP_PLAYER_POS_VISIBLE:       // ミニマップ自分の位置有効/無効の設定
            uiConfigData.title = _message.GetMessage( msg.Config_minimapPlayerPos_title );
            uiConfigData.explanation = _message.GetMessage( msg.Config_minimapPlayerPos_explanation );
            uiConfigData.detailExplanation = _message.GetMessage( msg.Config_minimapPlayerPos_detailExplanation );
            uiConfigData.SetConfigTypeButton( new string[]{ 
                _message.GetMessage( msg.Config_minimapPlayerPos_type0 ), 
                _message.GetMessage( msg.Config_minimapPlayerPos_type1 )
            });
            uiConfigData.SetBool( configData.IsMinimapPlayerPosVisible() );
            break;
        // Frame rate limit with four labels, stored from the saved enum as an index from 0 to 3.
        case UIConfigData.ConfigTag.DRAW_DETAIL_DRAW_LIMIT:     // 描画上限設定
            uiConfigData.title = _message.GetMessage(msg.Config_drawLimit_title);
            uiConfigData.explanation = _message.GetMessage(msg.Config_drawLimit_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_drawLimit_detailExplanation);
            uiConfigData.SetConfigTypeButton(new string[]{             
                _message.GetMessage(msg.Config_drawLimit_type0), 
                _message.GetMessage(msg.Config_drawLimit_type1), 
                _message.GetMessage(msg.Config_drawLimit_type2), 
                _message.GetMessage(msg.Config_drawLimit_type3)
            });
            uiConfigData.SetInt((int)configData.GetTargetFrameRateType());
            break;
        // Tap effect switch stored as a bool.
        case UIConfigData.ConfigTag.DRAW_DETAIL_TOUCH_EFFECT:   // タップ時のエフェクト
            uiConfigData.title = _message.GetMessage(msg.Config_touchEffect_title);
            uiConfigData.explanation = _message.GetMessage(msg.Config_touchEffect_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_touchEffect_detailExplanation);
            uiConfigData.SetConfigTypeButton(new string[]{ 
                _message.GetMessage(msg.Config_touchEffect_type0), 
                _message.GetMessage(msg.Config_touchEffect_type1) 
            });
            uiConfigData.SetBool(configData.IsTouchEffectEnabled());
            break;
		// People limit slider from 1 to 50; the lower end starts at 1, unlike the 0-based sliders.
		// The enemy slider below shares this range.
		case UIConfigData.ConfigTag.DRAW_DETAIL_PERSON_NUM:     // 人の映像上限設定
			uiConfigData.title = _message.GetMessage(msg.Config_personLimit_title);
			uiConfigData.explanation = _message.GetMessage(msg.Config_personLimit_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_personLimit_detailExplanation);
			uiConfigData.SetConfigTypeSlider(1,50, _message.GetMessage(msg.Config_personLimit_low), _message.GetMessage(msg.Config_personLimit_high));
			uiConfigData.SetInt(configData.GetVisiblePersonNum());
			break;
		case UIConfigData.ConfigTag.DRAW_DETAIL_ENEMY_NUM:     // エネミー上限設定
			uiConfigData.title = _message.GetMessage(msg.Config_enemyLimit_title);
			uiConfigData.explanation = _message.GetMessage(msg.Config_enemyLimit_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_enemyLimit_detailExplanation);
			uiConfigData.SetConfigTypeSlider(1,50, _message.GetMessage(msg.Config_enemyLimit_low), _message.GetMessage(msg.Config_enemyLimit_high));
			uiConfigData.SetInt(configData.GetVisibleEnemyNum());
			break;
		// NPC limit slider, narrower at 1 to 30.
		case UIConfigData.ConfigTag.DRAW_DETAIL_NPC_NUM:     // NPC上限設定
			uiConfigData.title = _message.GetMessage(msg.Config_npcLimit_title);
			uiConfigData.explanation = _message.GetMessage(msg.Config_npcLimit_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_npcLimit_detailExplanation);
			uiConfigData.SetConfigTypeSlider(1,30, _message.GetMessage(msg.Config_npcLimit_low), _message.GetMessage(msg.Config_npcLimit_high));
			uiConfigData.SetInt(configData.GetVisibleNpcNum());
			break;
		// Footstep effect switch stored as a bool.
		case UIConfigData.ConfigTag.DRAW_DETAIL_FOOT_STEP:      // 足跡表示設定
			uiConfigData.title = _message.GetMessage(msg.Config_footStep_title);
			uiConfigData.explanation = _message.GetMessage(msg.Config_footStep_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_footStep_detailExplanation);
			uiConfigData.SetConfigTypeButton(new string[]{ 
				_message.GetMessage(msg.Config_footStep_type0), 
				_message.GetMessage(msg.Config_footStep_type1)
			});
			uiConfigData.SetBool(configData.IsFootEffectEnabled());
			break;
        // Name display with four labels. Here the value is set before the button labels, the
        // reverse of the usual order in this method.
        case UIConfigData.ConfigTag.DRAW_DETAIL_DISPLAYNAME:     // 名前表示設定
            uiConfigData.title = _message.GetMessage(msg.Config_dispName_title);
            uiConfigData.explanation = _message.GetMessage(msg.Config_dispName_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_dispName_detailExplanation);
            uiConfigData.SetInt((int)configData.GetDisplayNameType());
            uiConfigData.SetConfigTypeButton(new string[]{
                    _message.GetMessage(msg.Config_dispName_type0),
                    _message.GetMessage(msg.Config_dispName_type1),
                    _message.GetMessage(msg.Config_dispName_type2),
                    _message.GetMessage(msg.Config_dispName_type3)
                });
            break;
        // Head avatar display in battle with four choices, stored as an enum index from 0 to 3.
        case UIConfigData.ConfigTag.DRAW_DETAIL_VISIBLE_HEAD_AVATAR:    // バトル中の頭装備アバター表示
            uiConfigData.title = _message.GetMessage(msg.Config_visibleHeadAvatar_title);
            uiConfigData.explanation = _message.GetMessage(msg.Config_visibleHeadAvatar_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_visibleHeadAvatar_detailExplanation);
            uiConfigData.SetInt((int)configData.GetHeadAvatarVisibleType());
            uiConfigData.SetConfigTypeButton(new string[]{
                _message.GetMessage(msg.Config_visibleHeadAvatar_type0),
                _message.GetMessage(msg.Config_visibleHeadAvatar_type1),
                _message.GetMessage(msg.Config_visibleHeadAvatar_type2),
                _message.GetMessage(msg.Config_visibleHeadAvatar_type3),
            });
            break;
        // Screen resolution with five labels, stored as an enum index from 0 to 4; it appears
        // second in the display list even though its case sits here.
        case UIConfigData.ConfigTag.DRAW_DETAIL_SCREEN_RESOLUTION:       // 画面の解像度
            uiConfigData.title = _message.GetMessage(msg.Config_screenResolution_title);
            uiConfigData.explanation = _message.GetMessage(msg.Config_screenResolution_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_screenResolution_detailExplanation);
            uiConfigData.SetConfigTypeButton(new string[] {
				_message.GetMessage(msg.Config_screenResolution_type0),
				_message.GetMessage(msg.Config_screenResolution_type1),
				_message.GetMessage(msg.Config_screenResolution_type2),
				_message.GetMessage(msg.Config_screenResolution_type3),
				_message.GetMessage(msg.Config_screenResolution_type4)
            });
            uiConfigData.SetInt((int)configData.GetScreenResolutionType());
            break;
        // Weapon avatar visibility in battle as a bool switch.
        case UIConfigData.ConfigTag.DRAW_DETAIL_VISIBLE_WEAPON_AVATAR: // バトル中の装備武器アバター表示
            uiConfigData.title = _message.GetMessage(msg.Config_visibleWeaponAvatar_title);
            uiConfigData.explanation = _message.GetMessage(msg.Config_visibleWeaponAvatar_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_visibleWeaponAvatar_detailExplanation);
            uiConfigData.SetBool(configData.IsWeaponAvatarVisible());
            uiConfigData.SetConfigTypeButton(new string[]{
                _message.GetMessage(msg.Config_visibleWeaponAvatar_type0),
                _message.GetMessage(msg.Config_visibleWeaponAvatar_type1)
            });
            break;
        // Motion weapon display uses the Change explanation type, with three detail texts matching
        // the three buttons in index order; the accessory and head motion cases below follow the
        // same pattern.
        case UIConfigData.ConfigTag.DRAW_DETAIL_VISIBLE_MOTION_WEAPON:          // モーションの装備武器アバター表示
            uiConfigData.title = _message.GetMessage(msg.Config_visibleMotionWeapon_title);
            uiConfigData.explanation = _message.GetMessage(msg.Config_visibleMotionWeapon_explanation);
            uiConfigData.explanationType = UIConfigData.ExplanationType.Change;
            uiConfigData.detailExplanationArray = new string[]{
                _message.GetMessage( msg.Config_visibleMotion_Fixed_Explanation ),
                _message.GetMessage( msg.Config_visibleMotion_Invalid_Explanation ),
                _message.GetMessage( msg.Config_visibleMotion_Valid_Explanation ),
            };
            uiConfigData.SetInt((int)configData.GetVisibleMotionWeaponType());
            uiConfigData.SetConfigTypeButton(new string[]{
                _message.GetMessage(msg.Config_visibleMotionWeapon_type0),
                _message.GetMessage(msg.Config_visibleMotionWeapon_type1),
                _message.GetMessage(msg.Config_visibleMotionWeapon_type2),

            });
            break;
        case UIConfigData.ConfigTag.DRAW_DETAIL_VISIBLE_MOTION_ACCESSORY:   // モーションのアクセサリアバター表示
            uiConfigData.title = _message.GetMessage(msg.Config_visibleMotionAccessory_title);
            uiConfigData.explanation = _message.GetMessage(msg.Config_visibleMotionAccessory_explanation);
            uiConfigData.explanationType = UIConfigData.ExplanationType.Change;
            uiConfigData.detailExplanationArray = new string[]{
                _message.GetMessage( msg.Config_visibleMotionAccessory_Fixed_Explanation ),
                _message.GetMessage( msg.Config_visibleMotionAccessory_Invalid_Explanation ),
                _message.GetMessage( msg.Config_visibleMotionAccessory_Valid_Explanation ),
            };
            uiConfigData.SetInt((int)configData.GetVisibleMotionAccessoryType());
            uiConfigData.SetConfigTypeButton(new string[]{
                _message.GetMessage(msg.Config_visibleMotionAccessory_type0),
                _message.GetMessage(msg.Config_visibleMotionAccessory_type1),
                _message.GetMessage(msg.Config_visibleMotionAccessory_type2),
            });
            break;
        case UIConfigData.ConfigTag.DRAW_DETAIL_VISIBLE_MOTION_HEAD:        // モーションの頭アバター表示
            uiConfigData.title = _message.GetMessage(msg.Config_visibleMotionHead_title);
            uiConfigData.explanation = _message.GetMessage(msg.Config_visibleMotionHead_explanation);
            uiConfigData.explanationType = UIConfigData.ExplanationType.Change;
            uiConfigData.detailExplanationArray = new string[]{
                _message.GetMessage( msg.Config_visibleMotionHead_Fixed_Explanation ),
                _message.GetMessage( msg.Config_visibleMotionHead_Invalid_Explanation ),
                _message.GetMessage( msg.Config_visibleMotionHead_Valid_Explanation ),
            };
            uiConfigData.SetInt((int)configData.GetVisibleMotionHeadType());
            uiConfigData.SetConfigTypeButton(new string[]{
                _message.GetMessage(msg.Config_visibleMotionHead_type0),
                _message.GetMessage(msg.Config_visibleMotionHead_type1),
                _message.GetMessage(msg.Config_visibleMotionHead_type2),
            });
            break;
        // Shop icon visibility as a bool switch.
        case UIConfigData.ConfigTag.DRAW_DETAIL_VISIBLE_SHOP_ICON:          // ショップアイコンの表示
            uiConfigData.title = _message.GetMessage(msg.Config_visibleShopIcon_title);
            uiConfigData.explanation = _message.GetMessage(msg.Config_visibleShopIcon_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_visibleShopIcon_detailExplanation);
            uiConfigData.SetBool(configData.IsShopIconVisible());
            uiConfigData.SetConfigTypeButton(new string[]{
                _message.GetMessage(msg.Config_visibleShopIcon_type0),
                _message.GetMessage(msg.Config_visibleShopIcon_type1),
            });
            break;
        // Partner speech bubble visibility as a bool switch, the last row of the display list.
        case UIConfigData.ConfigTag.DRAW_DETAIL_VISIBLE_PARTNER_TALK:      // パートナーの吹き出し表示
            uiConfigData.title = _message.GetMessage(msg.Config_visiblePartnerTalk_title);
            uiConfigData.explanation = _message.GetMessage(msg.Config_visiblePartnerTalk_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_visiblePartnerTalk_detailExplanation);
            uiConfigData.SetBool(configData.IsPartnerTalkVisible());
            uiConfigData.SetConfigTypeButton(new string[]{
                _message.GetMessage(msg.Config_visiblePartnerTalk_type0),
                _message.GetMessage(msg.Config_visiblePartnerTalk_type1)
            });
            break;
        // BGM volume slider from 0 to 10; SE, voice and ambient below share that range and read
        // their own saved volumes.
        case UIConfigData.ConfigTag.SOUND_BGM: // BGM
			uiConfigData.title = _message.GetMessage(msg.Config_bgm_title);
			uiConfigData.explanation = _message.GetMessage(msg.Config_bgm_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_bgm_detailExplanation);
			uiConfigData.SetConfigTypeSlider(0,10, _message.GetMessage(msg.Config_bgm_low), _message.GetMessage(msg.Config_bgm_high));
			uiConfigData.SetInt(configData.GetVolumeBGM());
			break;
		case UIConfigData.ConfigTag.SOUND_SE: // SE
			uiConfigData.title = _message.GetMessage(msg.Config_se_title);
			uiConfigData.explanation = _message.GetMessage(msg.Config_se_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_se_detailExplanation);
			uiConfigData.SetConfigTypeSlider(0,10, _message.GetMessage(msg.Config_se_low), _message.GetMessage(msg.Config_se_high));
			uiConfigData.SetInt(configData.GetVolumeSE());
			break;
		case UIConfigData.ConfigTag.SOUND_VOICE: // VOICE
			uiConfigData.title = _message.GetMessage(msg.Config_voice_title);
			uiConfigData.explanation = _message.GetMessage(msg.Config_voice_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_voice_detailExplanation);
			uiConfigData.SetConfigTypeSlider(0,10, _message.GetMessage(msg.Config_voice_low), _message.GetMessage(msg.Config_voice_high));
			uiConfigData.SetInt(configData.GetVolumeVoice());
			break;
		case UIConfigData.ConfigTag.SOUND_AMBIENT: // AMBIENT
			uiConfigData.title = _message.GetMessage(msg.Config_ambient_title);
			uiConfigData.explanation = _message.GetMessage(msg.Config_ambient_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_ambient_detailExplanation);
			uiConfigData.SetConfigTypeSlider(0,10, _message.GetMessage(msg.Config_ambient_low), _message.GetMessage(msg.Config_ambient_high));
			uiConfigData.SetInt(configData.GetVolumeAmbient());
			break;
		// Voice download as a two-label switch driven by a bool, the only non-slider row in the
		// sound list.
		case UIConfigData.ConfigTag.SOUND_VOICE_DOWNLOAD:
			uiConfigData.title = _message.GetMessage(msg.Config_voiceDL_title);
			uiConfigData.explanation = _message.GetMessage(msg.Config_voiceDL_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_voiceDL_detailExplanation);
			uiConfigData.SetBool(configData.IsVoiceDownload());
			uiConfigData.SetConfigTypeButton(new string[]{ 
				_message.GetMessage(msg.Config_voiceDL_type0), 
				_message.GetMessage(msg.Config_voiceDL_type1)
			});
			break;
        // Assistant search switch, reached only when the Other list has a sixth slot.
        case UIConfigData.ConfigTag.ASSISTANT_ONOFF:      // アシスタント探索機能ON/OFF設定
            uiConfigData.title = _message.GetMessage(msg.Config_assistant_title);
            uiConfigData.explanation = _message.GetMessage(msg.Config_assistant_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_assistant_detailExplanation);
            uiConfigData.SetBool(configData.IsAutoAssistantEnable());
            uiConfigData.SetConfigTypeButton(new string[]{
                _message.GetMessage( msg.Config_assistant_type0 ),
                _message.GetMessage( msg.Config_assistant_type1 ),
            });
            break;
        // Duel request switch, reached only when the Other list has a seventh slot.
        case UIConfigData.ConfigTag.DUEL_ACCEPT_ONOFF:      // 決闘要求ON/OFF設定
            uiConfigData.title = _message.GetMessage(msg.Config_accept_duel_title);
            uiConfigData.explanation = _message.GetMessage(msg.Config_accept_duel_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_accept_duel_detailExplanation);
            uiConfigData.SetBool(configData.IsDuelEnable());
            uiConfigData.SetConfigTypeButton(new string[]{
                _message.GetMessage( msg.Config_accept_duel_type0 ),
                _message.GetMessage( msg.Config_accept_duel_type1 ),
            });
            break;
        // Partner user display switch, one of the five fixed rows of the Other list.
        case UIConfigData.ConfigTag.NPCPC_ONOFF:      // パートナーユーザ表示ON/OFF設定
            uiConfigData.title = _message.GetMessage(msg.Config_npcpc_title);
            uiConfigData.explanation = _message.GetMessage(msg.Config_npcpc_explanation);
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_npcpc_detailExplanation);
            uiConfigData.SetBool(configData.IsNpcPcEnabled());
            uiConfigData.SetConfigTypeButton(new string[]{
                _message.GetMessage( msg.Config_npcpc_type0 ),
                _message.GetMessage( msg.Config_npcpc_type1 ),
            });
            break;
        // Auto-run control switch, the last fixed row of the Other list.
        case UIConfigData.ConfigTag.AUTORUN_CONTROL_ONOFF:      // オートラン操作感有効/無効
            uiConfigData.title = _message.GetMessage(msg.Config_autoRun_control_has_feel_title );
            uiConfigData.explanation = _message.GetMessage(msg.Config_autoRun_control_has_feel_explanation );
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_autoRun_control_has_feel_detailExplanation );
            uiConfigData.SetBool( configData.IsAutoRunControlEnabled() );
            uiConfigData.SetConfigTypeButton( new string[]{
                _message.GetMessage( msg.Config_autoRun_control_has_feel_type0 ),
                _message.GetMessage( msg.Config_autoRun_control_has_feel_type1 ),
            } );
            break;
        // Chat channel filter for Say. This case and the next three read IsChatFilter with a chat
        // type, and all of them use the shared show labels.
        case UIConfigData.ConfigTag.CHAT_FILTER_SAY:      // 発言表示
            uiConfigData.title = _message.GetMessage(msg.Config_chat_filter_say_title );
            uiConfigData.explanation = _message.GetMessage(msg.Config_chat_filter_say_explanation );
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_chat_filter_say_detailExplanation );
            uiConfigData.SetBool( configData.IsChatFilter( ChatType.Say ) );
            uiConfigData.SetConfigTypeButton( new string[]{
                _message.GetMessage( msg.Config_chat_chatType_show_type0 ),
                _message.GetMessage( msg.Config_chat_chatType_show_type1 ),
            } );
            break;
        case UIConfigData.ConfigTag.CHAT_FILTER_GUILD:      // ギルド表示
            uiConfigData.title = _message.GetMessage(msg.Config_chat_filter_guild_title );
            uiConfigData.explanation = _message.GetMessage(msg.Config_chat_filter_guild_explanation );
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_chat_filter_guild_detailExplanation );
            uiConfigData.SetBool( configData.IsChatFilter( ChatType.Guild ) );
            uiConfigData.SetConfigTypeButton( new string[]{
                _message.GetMessage( msg.Config_chat_chatType_show_type0 ),
                _message.GetMessage( msg.Config_chat_chatType_show_type1 ),
            } );
            break;
        case UIConfigData.ConfigTag.CHAT_FILTER_PARTY:      // パーティ表示
            uiConfigData.title = _message.GetMessage(msg.Config_chat_filter_party_title );
            uiConfigData.explanation = _message.GetMessage(msg.Config_chat_filter_party_explanation );
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_chat_filter_party_detailExplanation );
            uiConfigData.SetBool( configData.IsChatFilter( ChatType.Party ) );
            uiConfigData.SetConfigTypeButton( new string[]{
                _message.GetMessage( msg.Config_chat_chatType_show_type0 ),
                _message.GetMessage( msg.Config_chat_chatType_show_type1 ),
            } );
            break;
        case UIConfigData.ConfigTag.CHAT_FILTER_SYSTEM:     // システム表示
            uiConfigData.title = _message.GetMessage(msg.Config_chat_filter_system_title );
            uiConfigData.explanation = _message.GetMessage(msg.Config_chat_filter_system_explanation );
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_chat_filter_system_detailExplanation );
            uiConfigData.SetBool( configData.IsChatFilter( ChatType.System ) );
            uiConfigData.SetConfigTypeButton( new string[]{
                _message.GetMessage( msg.Config_chat_chatType_show_type0 ),
                _message.GetMessage( msg.Config_chat_chatType_show_type1 ),
            } );
            break;
        // From here the chat rows read IsChatCategoryFilter with a chat category instead of a
        // channel type, still using the same two show labels.
        case UIConfigData.ConfigTag.CHAT_FILTER_QUEST:      // クエストカテゴリ
            uiConfigData.title = _message.GetMessage(msg.Config_chat_category_quest_title );
            uiConfigData.explanation = _message.GetMessage(msg.Config_chat_category_quest_explanation );
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_chat_category_quest_detailExplanation );
            uiConfigData.SetBool( configData.IsChatCategoryFilter( ChatCategory.Quest ) );
            uiConfigData.SetConfigTypeButton( new string[]{
                _message.GetMessage( msg.Config_chat_chatType_show_type0 ),
                _message.GetMessage( msg.Config_chat_chatType_show_type1 ),
            } );
            break;
        case UIConfigData.ConfigTag.CHAT_FILTER_MISSION:      // ミッションカテゴリ
            uiConfigData.title = _message.GetMessage(msg.Config_chat_category_mission_title );
            uiConfigData.explanation = _message.GetMessage(msg.Config_chat_category_mission_explanation );
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_chat_category_mission_detailExplanation );
            uiConfigData.SetBool( configData.IsChatCategoryFilter( ChatCategory.Mission ) );
            uiConfigData.SetConfigTypeButton( new string[]{
                _message.GetMessage( msg.Config_chat_chatType_show_type0 ),
                _message.GetMessage( msg.Config_chat_chatType_show_type1 ),
            } );
            break;
        // Handles CHAT_FILTER_ACHIEVE in the same category-filter pattern.
        case UIConfigData.ConfigTag.CHAT_FILTER_ACHIEVE:      // アチーブカテゴリ
            uiConfigData.title = _message.GetMessage(msg.Config_chat_category_achieve_title );
            uiConfigData.explanation = _message.GetMessage(msg.Config_chat_category_achieve_explanation );
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_chat_category_achieve_detailExplanation );
            uiConfigData.SetBool( configData.IsChatCategoryFilter( ChatCategory.Achieve ) );
            uiConfigData.SetConfigTypeButton( new string[]{
                _message.GetMessage( msg.Config_chat_chatType_show_type0 ),
                _message.GetMessage( msg.Config_chat_chatType_show_type1 ),
            } );
            break;
        case UIConfigData.ConfigTag.CHAT_FILTER_BATTLE:      // バトルカテゴリ
            uiConfigData.title = _message.GetMessage(msg.Config_chat_category_battle_title );
            uiConfigData.explanation = _message.GetMessage(msg.Config_chat_category_battle_explanation );
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_chat_category_battle_detailExplanation );
            uiConfigData.SetBool( configData.IsChatCategoryFilter( ChatCategory.Battle ) );
            uiConfigData.SetConfigTypeButton( new string[]{
                _message.GetMessage( msg.Config_chat_chatType_show_type0 ),
                _message.GetMessage( msg.Config_chat_chatType_show_type1 ),
            } );
            break;
        case UIConfigData.ConfigTag.CHAT_FILTER_LIKE:      // いいねカテゴリ
            uiConfigData.title = _message.GetMessage(msg.Config_chat_category_like_title );
            uiConfigData.explanation = _message.GetMessage(msg.Config_chat_category_like_explanation );
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_chat_category_like_detailExplanation );
            uiConfigData.SetBool( configData.IsChatCategoryFilter( ChatCategory.Like ) );
            uiConfigData.SetConfigTypeButton( new string[]{
                _message.GetMessage( msg.Config_chat_chatType_show_type0 ),
                _message.GetMessage( msg.Config_chat_chatType_show_type1 ),
            } );
            break;
        case UIConfigData.ConfigTag.CHAT_FILTER_JOB_CHANGE:      // 転職カテゴリ
            uiConfigData.title = _message.GetMessage(msg.Config_chat_category_jobchange_title );
            uiConfigData.explanation = _message.GetMessage(msg.Config_chat_category_jobchange_explanation );
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_chat_category_jobchange_detailExplanation );
            uiConfigData.SetBool( configData.IsChatCategoryFilter( ChatCategory.JobChange ) );
            uiConfigData.SetConfigTypeButton( new string[]{
                _message.GetMessage( msg.Config_chat_chatType_show_type0 ),
                _message.GetMessage( msg.Config_chat_chatType_show_type1 ),
            } );
            break;
        case UIConfigData.ConfigTag.CHAT_FILTER_JOB_LEVEL_UP:      // 職業レベル上昇カテゴリ
            uiConfigData.title = _message.GetMessage(msg.Config_chat_category_jobLzUp_title );
            uiConfigData.explanation = _message.GetMessage(msg.Config_chat_category_jobLzUp_explanation );
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_chat_category_jobLzUp_detailExplanation );
            uiConfigData.SetBool( configData.IsChatCategoryFilter( ChatCategory.JobLevelUp ) );
            uiConfigData.SetConfigTypeButton( new string[]{
                _message.GetMessage( msg.Config_chat_chatType_show_type0 ),
                _message.GetMessage( msg.Config_chat_chatType_show_type1 ),
            } );
            break;
        case UIConfigData.ConfigTag.CHAT_FILTER_ITEM:      // アイテムカテゴリ
            uiConfigData.title = _message.GetMessage(msg.Config_chat_category_item_title );
            uiConfigData.explanation = _message.GetMessage(msg.Config_chat_category_item_explanation );
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_chat_category_item_detailExplanation );
            uiConfigData.SetBool( configData.IsChatCategoryFilter( ChatCategory.Item ) );
            uiConfigData.SetConfigTypeButton( new string[]{
                _message.GetMessage( msg.Config_chat_chatType_show_type0 ),
                _message.GetMessage( msg.Config_chat_chatType_show_type1 ),
            } );
            break;
        case UIConfigData.ConfigTag.CHAT_FILTER_MONEY:      // マネーカテゴリ
            uiConfigData.title = _message.GetMessage(msg.Config_chat_category_money_title );
            uiConfigData.explanation = _message.GetMessage(msg.Config_chat_category_money_explanation );
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_chat_category_money_detailExplanation );
            uiConfigData.SetBool( configData.IsChatCategoryFilter( ChatCategory.Money ) );
            uiConfigData.SetConfigTypeButton( new string[]{
                _message.GetMessage( msg.Config_chat_chatType_show_type0 ),
                _message.GetMessage( msg.Config_chat_chatType_show_type1 ),
            } );
            break;
        // Handles CHAT_FILTER_FIELD_BUFF in the same category-filter pattern.
        case UIConfigData.ConfigTag.CHAT_FILTER_FIELD_BUFF:      // フィールドバフカテゴリ
            uiConfigData.title = _message.GetMessage(msg.Config_chat_category_fieldBuff_title );
            uiConfigData.explanation = _message.GetMessage(msg.Config_chat_category_fieldBuff_explanation );
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_chat_category_fieldBuff_detailExplanation );
            uiConfigData.SetBool( configData.IsChatCategoryFilter( ChatCategory.FieldBuff ) );
            uiConfigData.SetConfigTypeButton( new string[]{
                _message.GetMessage( msg.Config_chat_chatType_show_type0 ),
                _message.GetMessage( msg.Config_chat_chatType_show_type1 ),
            } );
            break;
        // Screenshot category filter, the last row of the chat list.
        case UIConfigData.ConfigTag.CHAT_FILTER_SCREEN_SHOT:    // スクリーンショットカテゴリ
            uiConfigData.title = _message.GetMessage(msg.Config_chat_category_screenshot_title );
            uiConfigData.explanation = _message.GetMessage(msg.Config_chat_category_screenshot_explanation );
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_chat_category_screenshot_detailExplanation );
            uiConfigData.SetBool( configData.IsChatCategoryFilter( ChatCategory.ScreenShot ) );
            uiConfigData.SetConfigTypeButton( new string[]{
                _message.GetMessage( msg.Config_chat_chatType_show_type0 ),
                _message.GetMessage( msg.Config_chat_chatType_show_type1 ),
            } );
            break;
        // Chat log window transparency as a slider from 0 to 100, with the saved int used
        // directly.
        case UIConfigData.ConfigTag.CHAT_LOG_WINDOW_ALPHA_COLOR:
            uiConfigData.title = _message.GetMessage( msg.Config_chatLog_window_alpha_title );
            uiConfigData.explanation = _message.GetMessage( msg.Config_chatLog_window_alpha_explanation );
            uiConfigData.detailExplanation = _message.GetMessage( msg.Config_chatLog_window_alpha_detailExplanation );
            uiConfigData.SetConfigTypeSlider( 0, 100, _message.GetMessage( msg.Config_chatLog_window_alpha_dark ), _message.GetMessage( msg.Config_chatLog_window_alpha_light ) );
            uiConfigData.SetInt( configData.GetChatLogWindowAlphaColor() );
            break;
        // Software keyboard switch, the first row of the Other list.
        case UIConfigData.ConfigTag.BASE_SOFTWARE_KEYBOARD:      // キーボード使用ON/OFF
            uiConfigData.title = _message.GetMessage(msg.Config_chat_softwareKeyboard_title );
            uiConfigData.explanation = _message.GetMessage(msg.Config_chat_softwareKeyboard_explanation );
            uiConfigData.detailExplanation = _message.GetMessage(msg.Config_chat_softwareKeyboard_detailExplanation );
            uiConfigData.SetBool( configData.IsSoftwareKeyboardEnabled() );
            uiConfigData.SetConfigTypeButton( new string[]{
                _message.GetMessage( msg.Config_chat_softwareKeyboard_type0 ),
                _message.GetMessage( msg.Config_chat_softwareKeyboard_type1 )
            } );
            break;
        // Slider from 0 to 100 for the walk/run threshold, using the saved int directly.
        case UIConfigData.ConfigTag.BASE_MOVE_WALK_PAD_THRESHOLD:
            uiConfigData.title = _message.GetMessage( msg.Config_movement_speed_threshold_title );
            uiConfigData.explanation = _message.GetMessage( msg.Config_movement_speed_threshold_explanation );
            uiConfigData.detailExplanation = _message.GetMessage( msg.Config_movement_speed_threshold_detailExplanation );
            uiConfigData.SetConfigTypeSlider( 0, 100, _message.GetMessage( msg.Config_movement_speed_threshold_low ), _message.GetMessage( msg.Config_movement_speed_threshold_high ) );
            uiConfigData.SetInt( configData.GetMoveWalkPadThreshold() );
            break;
		// Unknown tags get empty title and explanation but no control type and no value, so such a
		// row shows no option control.
		default:
			uiConfigData.title = string.Empty;
			uiConfigData.explanation = string.Empty;
			break;
		}
	}
    
    /// <summary>
    /// Re-initializes the scroll list from the data now held, which UpdateItemList needs after it
    /// clears and re-adds entries.
    /// </summary>
    public void InitList () {
        _scrollArea.InitList();
	}
	
	/// <summary>
	/// Refreshes the button currently showing this exact data object, matched by reference. Only
	/// the pooled buttons are searched, so an entry scrolled out of view is not redrawn here and
	/// picks up its changes when UpdateItem next binds it.
	/// </summary>
	public void UpdateButton(UIConfigData data) {
		
		// The loop stops at the first match, so at most one button is refreshed per call.
		for (int i = 0; i < _scrollArea.GetItemCount(); i++) {
			
			if (_scrollArea.GetItem (i).itemData == data) {
                _scrollArea.GetItem (i).SetData(data);
                break;
			}
		}
	}
	
	/// <summary>
	/// Callback registered with the reusable list: startIndex selects one of the pooled buttons and
	/// allIndex selects the entry in the full data list, so a button slot can show any entry as the
	/// list scrolls.
	/// </summary>
	public void UpdateItem(int startIndex, int allIndex) {
		LegacyUIConfigButton button = _scrollArea.GetItem(startIndex);
		UIConfigData itemData = _scrollArea.GetData(allIndex);

        // SetData is called on every rebind, so each button shows only the data of its most recent
        // binding.
        button.SetData(itemData);
	}

	public void OnPointerDown(PointerEventData e, int viewIndex) {

	}
	
	/// <summary>
	/// Finds which active pooled button the pointer was released on by asking each one through
	/// GetPushedFlag. The viewIndex argument is not used.
	/// </summary>
	public void OnPointerUp(PointerEventData e, int viewIndex) {
		
		for (int i = 0; i < _scrollArea.GetItemCount(); i++) {

            LegacyUIConfigButton item = _scrollArea.GetItem(i);

            // Inactive pooled buttons are skipped, so a hidden button left from a longer list
            // cannot be reported.
            if (!item.IsActive()) {
                continue;
            }

            // The first button that reports a press wins; with no callback set the loop still
            // stops there without reporting anything.
            if (item.GetPushedFlag(e)) {
                
                if (pointerUpCallBack != null) {
                    pointerUpCallBack( item.itemData );
                }

				// 一つでもボタンを押したら抜ける
				break;
			}
		}
	}
    
    /// <summary>
    /// Passes the call to the scroll list so it can return to its previous scroll position, for
    /// example after the list data is rebuilt.
    /// </summary>
    public void SetPrevScrollPosition() {
        _scrollArea.SetPrevScrollPosition();
    }

    /// <summary>
    /// Input is enabled at the start of the open animation, so the window and list accept touches
    /// while the panel slides in.
    /// </summary>
    public void StartOpenAnimation() {
        _animObject.StartOpenAnimation();
        SetEnableControl(true);
    }

    /// <summary>
    /// Input is disabled as soon as closing begins, so no touch reaches the list or window during
    /// the slide-out.
    /// </summary>
    public void StartCloseAnimation() {
        _animObject.StartCloseAnimation();
        SetEnableControl(false);
    }

    /// <summary>
    /// Loop hook for the animation object registered in the constructor; it forwards the time value
    /// t to the scroll list and changes nothing in this class.
    /// </summary>
    public void UpdateLoopAnimation( float t ) {
        _scrollArea.UpdateLoopAnimation( t );
    }

}
}
