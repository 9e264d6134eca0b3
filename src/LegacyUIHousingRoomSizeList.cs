/*
 * Defines the data for one room-size row, the view of a row, and the scrolling list that manages
 * those views. The list builds a pool of 9 row views in a scroll area. The first view is built
 * element by element, and the others are instantiated copies rebound by child order. Rows are
 * reused and refilled through UpdateItem as the list scrolls. On pointer up the list hit-tests the
 * active rows, plays a sound, records the tapped row's room size and moves the selection frame to
 * that row.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
/// <summary>
/// UiHousingRoomSizeDataクラス
/// ハウジング部屋サイズ変更データを保持し、やり取りする構造体的なクラス
/// </summary>
public class UiHousingRoomSizeData
{
	public string roomSizeName;
	/// <summary>
	/// A bit flag. It is matched against the unlocked mask, and equality against it decides which
	/// row is selected.
	/// </summary>
	public HousingRoomSizeFlag roomSize;
	public bool IsUnlock;
	/// <summary>
	/// Shown only while the entry is locked.
	/// </summary>
	public int unlockCost;

	public UiHousingRoomSizeData()
	{
	}

	public UiHousingRoomSizeData(string inRoomSizeName, HousingRoomSizeFlag inRoomSize, bool inIsUnlock, int inUnlockCost)
	{
		this.roomSizeName	= inRoomSizeName;
		this.roomSize		= inRoomSize;
		this.IsUnlock		= inIsUnlock;
		this.unlockCost		= inUnlockCost;
	}
}

/// <summary>
/// LegacyUIHousingRoomSizeListItemクラス
/// ハウジング部屋サイズ変更のリスト用アイテム
/// </summary>
public class LegacyUIHousingRoomSizeListItem : LegacyUITableViewItemBase
{
	//--------------------------------------------------------------------
	// constant
	//--------------------------------------------------------------------
	public const int BASE_SIZE_X = 512;
	public const int BASE_SIZE_Y = 74;
	private const int NAME_SIZE_X = 376;
	private const int COST_POS_X = 154;

	//-------------------------------------------------------------------
	// member variable
	//-------------------------------------------------------------------
	private LegacyUIRawImage _baseImage;									// 外枠
	private CustomText _nameText;											// 名前
	private LegacyUIRawImage _lockIcon;										// アンロックアイコン
	private LegacyUIRawImage _coinIcon;										// コインアイコン
	private CustomText _costValueText;										// 値段
	private LegacyUIRawImage _selectFrame;									// 選択中の枠
	private Message _message;												// メッセージ
	
	//-------------------------------------------------------------------
	// member functions
	//-------------------------------------------------------------------
	public LegacyUIHousingRoomSizeListItem(RectTransform parent, FieldMessageResource message) : base(parent)
	{
		_message = message.housingNpcuiMessage;
		// Anchored at the top so that rows stack downwards in the scroll content.
		rectTransform.SetAnchor(RectTransformAnchor.Top);	// 上で固定
	}

	/// <summary>
	/// Used for cloned rows. Duplicate supplies the parent and GameObject later.
	/// </summary>
	public LegacyUIHousingRoomSizeListItem(FieldMessageResource message)
	{
		_message = message.housingNpcuiMessage;
	}

	/// <summary>
	/// The child order created here (frame, name, lock, coin, cost, selection frame) is the order
	/// Duplicate reads back. Reordering either method breaks the clones.
	/// </summary>
	public void CreateObjects(LegacyUICreator uiCreator)
	{
		Object tex = UIResource.getResource(UIPreset.GetCommonTexture());
		Color textColor = UIPreset.GetNormalTextColor();
		
		// 外枠
		_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
		_baseImage.SetParent(rectTransform);
		_baseImage.SetImage(tex);
		_baseImage.SetUVPixel(512, 88, 56, 56);
		_baseImage.SetNinePatchBorder(24, 24, 24, 24);
		_baseImage.SetSize(BASE_SIZE_X, BASE_SIZE_Y);
		_baseImage.SetPosition(0, 0);

		// 名前
		_nameText = uiCreator.CreateClipRectText();
		_nameText.alignment = TextAnchor.MiddleLeft;
		_nameText.transform.SetParent(rectTransform, false);
		_nameText.color = textColor;
		_nameText.SetFontSize(22);
		_nameText.rectTransform.anchoredPosition = Vector2.zero;
		// The name is 376 wide and left-aligned from the row centre.
		_nameText.rectTransform.sizeDelta = new Vector2(NAME_SIZE_X, 22f);

		// ロックアイコン
		_lockIcon = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
		_lockIcon.SetParent(rectTransform);
		_lockIcon.SetImage(tex);
		_lockIcon.SetUVPixel(402, 983, 29, 38);
		_lockIcon.SetSize(29, 38);
		// The lock icon sits near the left edge of the 512-wide frame.
		_lockIcon.SetPosition(-212, 0);

		// コインアイコン
		_coinIcon = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
		_coinIcon.SetParent(rectTransform);
		_coinIcon.SetImage(tex);
		_coinIcon.SetUVPixel(994, 505, 28, 28);
		_coinIcon.SetSize(30, 30);
		_coinIcon.SetPosition(86, 0);
		
		// 解放に必要なコイン数
		_costValueText = uiCreator.CreateClipRectText();
		_costValueText.alignment = TextAnchor.MiddleLeft;
		_costValueText.transform.SetParent(rectTransform, false);
		_costValueText.color = textColor;
		_costValueText.SetFontSize(22);
		_costValueText.rectTransform.anchoredPosition = new Vector2(COST_POS_X, 0);
		_costValueText.rectTransform.sizeDelta = new Vector2(100f, 22f);

		// 選択中の枠
		_selectFrame = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
		_selectFrame.SetParent(rectTransform);
		_selectFrame.SetImage(tex);
		_selectFrame.SetUVPixel(736, 88, 56, 56);
		_selectFrame.SetNinePatchBorder(24, 24, 24, 24);
		_selectFrame.SetSize(BASE_SIZE_X, BASE_SIZE_Y);
		// Created last, so it is drawn over the other children.
		_selectFrame.SetPosition(0, 0);
	}

	/// <summary>
	/// Expects `res` to be a copy of a row built by CreateObjects. It rebinds the wrappers to the
	/// copy's children by position rather than rebuilding them.
	/// </summary>
	public void Duplicate(RectTransform parent, GameObject res)
	{
		_parent = parent;
		this.gameObject = res;
		rectTransform = res.GetComponent<RectTransform>();
		rectTransform.SetParent(parent, false);
		
		int i = 0;
		Transform trans = res.transform;
		_baseImage = new LegacyUIRawImage(trans.GetChild(i++).GetComponent<RawImage>());
		_nameText = trans.GetChild(i++).GetComponent<CustomText>();
		_lockIcon = new LegacyUIRawImage(trans.GetChild(i++).GetComponent<RawImage>());
		_coinIcon = new LegacyUIRawImage(trans.GetChild(i++).GetComponent<RawImage>());
		_costValueText = trans.GetChild(i++).GetComponent<CustomText>();
		_selectFrame = new LegacyUIRawImage(trans.GetChild(i++).GetComponent<RawImage>());
	}

	/// <summary>
	///　タッチ判定の取得
	/// </summary>
	/// <returns>
	/// タッチされていればtrueが返される
	/// </returns>
	/// <param name="e">タッチイベント用パラメータ</param>
	public bool GetPushedButton(PointerEventData e)
	{
		bool b = false;
		// The hit test uses the frame's rectangle and the camera that handled the press.
		if (_baseImage.GetRectTransform().RectangleContainsScreenPoint(e.position, e.pressEventCamera))
		{
			b = true;
		}
		return b;
	}

	/// <summary>
	/// リストアイテムが表すデータをセットする
	/// </summary>
	/// <param name="data">辞書アイテムデータ</param>
	public void SetData(UiHousingRoomSizeData data, HousingRoomSizeFlag roomSizeFlag)
	{
		// Unlocked rows are shown at full brightness with no cost. Locked rows are greyed out and
		// show the lock, the coin and the cost, which is inserted into message 10024.
		if (data.IsUnlock)
		{
			_baseImage.SetColor(Color.white);
			_lockIcon.SetActive(false);
			_coinIcon.SetActive(false);
			_costValueText.SetActive(false);
		}
		else
		{
			_baseImage.SetColor(new Color32(174, 174, 174, 255));
			_lockIcon.SetActive(true);
			_coinIcon.SetActive(true);
			_costValueText.SetActive(true);
			_costValueText.text = TextUtil.Replace(_message.GetMessage(10024), data.unlockCost.ToString());
		}
		
		// The name is set in both cases.
		_nameText.text = data.roomSizeName;
	}
	
	/// <summary>
	/// 選択中の枠の表示を切り替える
	/// </summary>
	/// <param name="b">選択中にするかどうか</param>
	public void SetSelectFrameActive(bool b)
	{
		_selectFrame.SetActive(b);
	}
}




/// <summary>
/// LegacyUIHousingRoomSizeListクラス
/// ハウジング部屋サイズ変更のリスト管理用
/// </summary>
public class LegacyUIHousingRoomSizeList : LegacyUIListBase<UiHousingRoomSizeData, LegacyUIHousingRoomSizeListItem>, LegacyUITableViewListener
{
	//-------------------------------------------------------------------
	// constant
	//-------------------------------------------------------------------
	private const int ScrollAreaWidth = 512;
	/// <summary>
	/// 444 / 74 = 6, so six rows fit in view; the pool holds 9.
	/// </summary>
	private const int ScrollAreaHeight = 444;
	
	//-------------------------------------------------------------------
	// member variable
	//-------------------------------------------------------------------
	private HousingRoomSizeFlag _selectedRoomSize;
	
	//-------------------------------------------------------------------
	// member functions
	//-------------------------------------------------------------------
	/// <summary>
	/// リスト生成
	/// </summary>
	/// <param name="uiCanvas">UICanvas</param>
	/// <param name="uiCreator">UIクリエータークラス</param>
	/// <param name="message">マネージャー</param>
	public LegacyUIHousingRoomSizeList(UICanvas uiCanvas, LegacyUICreator uiCreator, FieldMessageResource message) : base(uiCanvas.canvasTransform, "RoomSizeList")
	{
		// Passes this list as the listener, which is how OnPointerDown and OnPointerUp receive
		// touches.
		CreateScrollAreaObject(ScrollAreaWidth, LegacyUIHousingRoomSizeListItem.BASE_SIZE_Y, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);
		CreateListObject(uiCreator, message);
		// Initialised with no data here; LegacyUIHousingRoomSizeChanger.SetRoomSize fills the data
		// and calls InitList again.
		InitList();
	}

	/// <summary>
	/// 選択中の大きさを取得
	/// </summary>
/// <returns>選択中のリストアイテムが表すサイズ情報</returns> 
	public HousingRoomSizeFlag selectedRoomSize
	{
		get { return _selectedRoomSize; }
	}

	/// <summary>
	/// 配置リストアイテム生成
	/// </summary>
	/// <param name="uiCreator">uiクリエータークラス</param>
	/// <param name="message">メッセージマネージャ</param>
	private void CreateListObject(LegacyUICreator uiCreator, FieldMessageResource message)
	{
		// リスト表示数を9個先作っておく 
		CreateMenuItems(9);
		
		// シングルリストで選択項目をチェック
		RectTransform parent = _scrollArea.GetContentRectTransform();
		
		// The loop runs `showMenuNum` times, a value held by the base class.
		for (int i = 0; i < showMenuNum; ++i)
		{
			LegacyUIHousingRoomSizeListItem ui;
			// Only the first row is built by hand. Later rows are cloned from `_itemList[0]`,
			// which exists because each row is added to `_itemList` before the next pass.
			if (i == 0)
			{
				// ui_listItemのインスタンスだけは手動で作らないと
				ui = new LegacyUIHousingRoomSizeListItem(parent, message);
				ui.CreateObjects(uiCreator);
			}
			else
			{
				// Instantiate copies the row's GameObject together with its children, so Duplicate
				// can pick them out by index.
				GameObject obj = Object.Instantiate(_itemList[0].gameObject) as GameObject;
				ui = new LegacyUIHousingRoomSizeListItem(message);
				ui.Duplicate(parent, obj);
			}
			
			// リストにまとめている
			_scrollArea.AddItem(ui);
			_itemList.Add(ui);
		}
	}

	/// <summary>
	/// リスト更新
	/// </summary>
	/// <param name="startIndex">開始インデックス</param>
	/// <param name="allIndex">全体インデックス</param>
	public override void UpdateItem(int startIndex, int allIndex)
	{
		base.UpdateItem(startIndex, allIndex);
	}

	/// <summary>
	/// リストを初期化
	/// </summary>
	/// <param name="current_size">始めに選択されているように初期化するサイズ</param>
	public void InitList(HousingRoomSizeFlag current_size)
	{
		// The base initialisation runs before the selection is stored.
		base.InitList();
		_selectedRoomSize = current_size;
	}
	
	/// <summary>
	/// ボタンが押されたときの処理
	/// </summary>
	/// <param name="e">ポインタ情報</param>
	/// <param name="viewIndex">インデックス</param>
	public void OnPointerDown(PointerEventData e, int viewIndex)
	{
	}
	
	/// <summary>
	/// ボタンが離されたときの処理
	/// </summary>
	/// <param name="e">ポインタ情報</param>
	/// <param name="viewIndex">インデックス</param>
	public void OnPointerUp(PointerEventData e, int viewIndex)
	{
		// 全てのリスト要素を走査
		for (int i = 0; i < _itemList.Count; ++i)
		{
			// 簡単に使うために
			LegacyUIHousingRoomSizeListItem item = _itemList[i];
			// Inactive rows are pooled views with no entry to show, so they must not be hit.
			if (item.IsActive() == false)
			{
				// もし非アクティブなら処理しない
				continue;
			}

			// 押されているかのチェック
			if (item.GetPushedButton(e))
			{
				// 決定音
				SoundManager.PlaySE(1004);
				SelectItem(item);
				// Only the first row that contains the point is selected.
				break;
			}
		}
	}

	/// <summary>
	///  リスト項目の選択へ処理を繋げる
	/// </summary>
	/// <param name="ui_item">項目を表すGUI</param>
	private void SelectItem(LegacyUIHousingRoomSizeListItem ui_item)
	{
		// The row's `startIndex` is used as the index into `_dataList` to find the entry the row
		// shows.
		UiHousingRoomSizeData data = _dataList[ui_item.startIndex];
		_selectedRoomSize = data.roomSize;
		// GUIの移管
		for (int i = 0; i < _itemList.Count; ++i)
		{
			// Clears the frame on every pooled row before marking the tapped one, so only one
			// frame is visible.
			_itemList[i].SetSelectFrameActive(false);
		}
		ui_item.SetSelectFrameActive(true);
	}
}

} // namespace Briletro
