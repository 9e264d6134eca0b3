/*
 * Builds the sliding reward-list window for one numbers draw and feeds it rows from master data.
 * The constructor creates the animated root, the window frame, the explanation text and a vertical
 * scroll area. It then builds a fixed pool of row views, loads the row data, and calls InitList
 * once. The scroll area calls UpdateItem to bind a data entry to a pooled row, so the pool can be
 * much smaller than the data. GetRewardData turns reward records into a flat list of header and
 * reward rows, which GetRewardItemData later filters by digit type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
	/// <summary>
	/// カジノエクストラボーナス報酬内容UIリスト
	/// </summary>
	public class LegacyUINumbersRewardItemList : LegacyUITableViewListener
	{
		/// <summary>
		/// 横幅
		/// </summary>
		private const int Width = 552;

		/// <summary>
		/// 縦幅
		/// </summary>
		private const int Height = 636;

		/// <summary>
		/// スクロールエリアの横幅
		/// </summary>
		private const int ScrollAreaWidth = 512;

		/// <summary>
		/// スクロールエリアの縦幅
		/// </summary>
		private const int ScrollAreaHeight = 448;


		/// <summary>
		/// テキストデータ
		/// </summary>
		private FieldMessageResource _message = null;

		/// <summary>
		/// UI生成オブジェクト
		/// </summary>
		private LegacyUICreator _uiCreator = null;

		/// <summary>
		/// UIキャンバス
		/// </summary>
		private UICanvas _uiCanvas = null;

		/// <summary>
		/// アニメーションオブジェクト
		/// </summary>
		private LegacyUIAnimationObjectNew _animationObject = null;

		/// <summary>
		/// ウィンドウ
		/// </summary>
		private LegacyUIMenuWindow _window;

		/// <summary>
		/// 説明テキスト
		/// </summary>
		private CustomText _rewardExplanationText;

		/// <summary>
		/// スクロールエリア
		/// </summary>
		private LegacyUIListBase<UINumbersRewardItemData, LegacyUINumbersRewardItem> _scrollArea = null;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public LegacyUINumbersRewardItemList(UICanvas uiCanvas, LegacyUICreator uiCreator, FieldMessageResource message, MasterDatas masterData, int numbersId)
		{
			_uiCanvas = uiCanvas;
			_uiCreator = uiCreator;
			_message = message;

			// アニメーションオブジェクト生成
			_animationObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, "RewardList");
			_animationObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
			_animationObject.SetAnchor(RectTransformAnchor.CenterLeft);
			_animationObject.SetActive(false);
			_animationObject.SetSize(Width, Height);
			// Every other part is created under this root transform, so moving or hiding the root
			// moves or hides the whole window.
			var canvaTransform = _animationObject.GetTransform();

			// ウィンドウ作成
			_window = new LegacyUIMenuWindow(canvaTransform, uiCreator);
			_window.SetTitle(_message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_REWARD_LIST_WINDOW_NAME));
			_window.SetSize(Width, Height);

			// 説明テキスト
			_rewardExplanationText = uiCreator.CreateText();
			_rewardExplanationText.transform.SetParent(canvaTransform, false);
			_rewardExplanationText.rectTransform.SetAnchor(RectTransformAnchor.Top);
			_rewardExplanationText.alignment = TextAnchor.UpperCenter;				// 中央揃え、
			_rewardExplanationText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_rewardExplanationText.SetFontSize(22);
			_rewardExplanationText.SetPosition(0.0f, -69.0f);
			_rewardExplanationText.text = _message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_REWARD_LIST_REWARD_EXPLANATION);

			// スクロールエリア生成
			_scrollArea = new LegacyUIListBase<UINumbersRewardItemData, LegacyUINumbersRewardItem>(canvaTransform, "ScrollArea");
			// Each cell is ScrollAreaWidth by the row height (512x72) inside a 512x448 viewport.
			// This object is passed in as the listener, and its pointer methods are defined below.
			// Reuse lets the pooled rows be rebound as the list scrolls.
			_scrollArea.CreateScrollAreaObject(LegacyUIScrollbar.ScrollDirection.Vertical, ScrollAreaWidth, LegacyUINumbersRewardItem.Height, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);
			// UpdateItem is the binding callback that fills a pooled row with one data entry.
			_scrollArea.updateItemCallBack = UpdateItem;
			_scrollArea.SetReuse(true);
			_scrollArea.SetPosition(0, -32.0f);

			// メニューの作成
			CreateMenuItems(8);

			// The row pool and the data are both in place before InitList, which runs only once,
			// here.
			UpdateItemData(masterData, numbersId);

			// 初回のみ
			_scrollArea.InitList();
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		public void Destroy()
		{
			// Only the animation root is destroyed here; the window, the text and the scroll area
			// were all created under its transform. Setting the field to null makes a second call
			// do nothing.
			if (_animationObject != null)
			{
				_animationObject.Destroy();
				_animationObject = null;
			}
		}

		public void Update()
		{
			// Passes the owner's per-frame call on to the scroll area.
			_scrollArea.Update();
		}

		public void LocateObjects()
		{
			// UICanvasからキャンバスの左端、下端の座標を求める
			float leftX = _uiCanvas.getCoords().getLeftX();
			float bottomY = _uiCanvas.getCoords().getBottomY();

			// アニメーションオブジェクトの表示座標決定
			if (Hardware.IsLandscape())
			{
				// Both orientations place the window 430 to the right of the canvas's left edge
				// and 316 (318 - 2) above its bottom edge.
				_animationObject.SetPosition(leftX + 430.0f, bottomY + 318.0f - 2.0f);
			}
			else
			{
				_animationObject.SetPosition(leftX + 430.0f , bottomY + 318.0f - 2.0f);
			}
		}

		/// <summary>
		/// サーバーとの接続中にタップを禁じるためのコントロールのオンオフ
		/// </summary>
		/// <param name="b">true:活性 false:非活性</param>
		public void SetEnableControl(bool b)
		{
			// Only the scroll area takes input in this window.
			_scrollArea.SetEnableControl(b);
		}


		/// <summary>
		/// メニュー作成
		/// </summary>
		/// <param name="num">生成個数</param>
		private void CreateMenuItems(int num)
		{
			// 同期限界数を先に登録しておいてから、毎回CreateMenuIteamを実行させる
			_scrollArea.CreateMenuItems(num);

			// メニュースクロールエリアにメニューをすべて登録
			RectTransform content = _scrollArea.GetContentRectTransform();
			// Row 0 is built fully with CreateObjects. Rows 1 to num-1 are clones of row 0's
			// GameObject, rebound with Duplicate. The cloning reads GetItem(0), which works only
			// because row 0 is added at the end of the first pass. With num 8 and rows 72 high,
			// the 448-high viewport (448 / 72 ≈ 6.2) can show parts of up to seven rows at once.
			for (int i = 0; i < num; i++)
			{
				var iteam = (LegacyUINumbersRewardItem)null;

				// 一個だけ生成させて複製して置く
				if (i < 1)
				{
					// アイテムの生成
					iteam = new LegacyUINumbersRewardItem(content);
					iteam.CreateObjects(_uiCreator);
				}
				else
				{
					// 一個だけ複製して置く
					var duplicate = Object.Instantiate(_scrollArea.GetItem(0).gameObject);


					// アイテムの複製
					iteam = new LegacyUINumbersRewardItem();
					// The clone is not yet bound to any data; UpdateItem fills it when the scroll
					// area shows it.
					iteam.Duplicate(content, duplicate);
				}

				// スクロールエリアへ追加
				_scrollArea.AddScrollItem(iteam);
			}
		}

		/// <summary>
		/// データ設定
		/// </summary>
		/// <param name="masterData">マスターデータ</param>
		/// <param name="numbersId">ナンバーズID</param>
		private void UpdateItemData(MasterDatas masterData, int numbersId)
		{
			// ソートリストを生成
			List<UINumbersRewardItemData> sortedList = GetRewardData(masterData, numbersId);

			// 登録
			for (int i = 0; i < sortedList.Count; i++)
			{
				// UIリスト入力情報
				UINumbersRewardItemData setData = sortedList[i];

				// 登録
				_scrollArea.AddData(setData);
			}

		}

		/// <summary>
		/// UIリストのアイテムの情報を更新するコールバック
		/// </summary>
		/// <param name="showIndex">表示中の添字</param>
		/// <param name="allIndex">全体の添字</param>
		public void UpdateItem(int showIndex, int allIndex)
		{
			// 対象アイテム
			LegacyUINumbersRewardItem item = _scrollArea.GetItem(showIndex);

			// データを取得してセット
			UINumbersRewardItemData data = _scrollArea.GetData(allIndex);
			// showIndex picks the pooled row and allIndex picks the data entry, so the same row
			// object receives different data as the list scrolls.
			item.SetData(data, _message);
		}

		/// <summary>
		/// worldPositionPressにタップした座標が入ってくる
		/// タップしたときに呼び出される
		/// </summary>
		/// <param name="viewIndex">スクロールインデックス</param>
		/// <param name="e">タップ時のイベント</param>
		public void OnPointerDown(PointerEventData e, int viewIndex)
		{

		}

		/// <summary>
		/// worldPositionPressにタップした座標が入ってくる
		/// タップが放されたときに呼び出される
		/// </summary>
		/// <param name="viewIndex">スクロールインデックス</param>
		/// <param name="e">タップ時のイベント</param>
		public void OnPointerUp(PointerEventData e, int viewIndex)
		{

		}


		/// <summary>
		/// オープンアニメーション開始
		/// </summary>
		public void StartOpenAnimation()
		{
			// アニメーション開始
			_animationObject.StartOpenAnimation();

			// 必ずスクロールリストは一番上からスタートするので、スクロールしていた位置は解除する
			_scrollArea.SetScrollPosition(0.0f, 0.0f);

			// 操作を制御する
			SetEnableControl(true);
		}

		/// <summary>
		/// クローズアニメーション開始
		/// </summary>
		public void StartCloseAnimation()
		{
			// アニメーション開始
			_animationObject.StartCloseAnimation();

			// 操作を制御する
			SetEnableControl(false);
		}

		/// <summary>
		/// アニメーション中かどうか
		/// </summary>
		/// <returns>画面の開閉アニメーション中であれば</returns>
		public bool IsAnimation()
		{
			// アニメーション中かどうか
			return _animationObject.IsAnimation();
		}

		/// <summary>
		/// マッチ数ごとの報酬表示リストの取得
		/// </summary>
		/// <param name="digitType">マッチ数</param>
		/// <returns>マッチ数ごとの報酬リスト</returns>
		public List<UINumbersRewardItemData> GetRewardItemData(NumbersMatchDigitType digitType)
		{
			// Scans every data entry in order and keeps those of the given digit type that have a
			// non-zero stack. Header rows are built with stack 0, so they drop out. The result
			// holds only reward rows, in list order, and is empty if nothing matches.
			List<UINumbersRewardItemData> data = new List<UINumbersRewardItemData>();
			// データ数取得
			int dataCount = _scrollArea.GetDataCount();
			for (int i = 0; i < dataCount; i++)
			{
				UINumbersRewardItemData tmpData = _scrollArea.GetData(i);
				if (tmpData.digitType != digitType)
				{
					// 目的の対象ではない
					continue;
				}

				if (tmpData.stack == 0)
				{
					// 報酬なし
					continue;
				}

				// 追加
				data.Add(tmpData);
			}
			return data;
		}

		/// <summary>
		/// 配信表示用リストの生成
		/// </summary>
		/// <param name="master">マスターデータ</param>
		/// <param name="numbersId">ナンバーズID</param>
		/// <returns>表示用ソートリスト</returns>
		private List<UINumbersRewardItemData> GetRewardData(MasterDatas master, int numbersId)
		{
			// NumbersIdに紐づくマッチ報酬を取得
			List<CasinoNumbersRewardData> all = new List<CasinoNumbersRewardData>();
			// Records are kept in master order, and only those for numbersId are copied.
			for (int i = 0; i < master.masterCasinoNumbersRewardData.records.Length; i++)
			{
				// 対象データ取得
				CasinoNumbersRewardData val = master.masterCasinoNumbersRewardData.records[i];

				if (val.numbersId == numbersId)
				{
					// 登録
					all.Add(val);
				}
			}

			// ソートデータをを生成
			List<UINumbersRewardItemData> sortData = new List<UINumbersRewardItemData>();

			// lastDigitType starts at None, so the first record always gets a header unless its
			// own type is None. A header is added whenever digitType differs from the previous
			// record's, so the grouping depends on records of one type being next to each other.
			// Types A, A, B give header A, A's rows, A's rows, header B, B's rows; A, B, A would
			// give a second A header.
			NumbersMatchDigitType lastDigitType = NumbersMatchDigitType.None;

			for (int i = 0; i < all.Count; i++)
			{
				// 対象データ取得
				CasinoNumbersRewardData val = all[i];

				if (val.digitType != lastDigitType)
				{
					lastDigitType = val.digitType;

					// ヘッダー情報を生成
					UINumbersRewardItemData header = new UINumbersRewardItemData();
					header.rewardItemType = UINumbersRewardItemData.RewardItemType.None;
					header.digitType = val.digitType;
					header.stack = 0;
					sortData.Add(header);
				}

				// アイテム
				if (val.itemNum != 0)
				{
					// UI用表示情報を生成
					UINumbersRewardItemData data = new UINumbersRewardItemData();
					// Each record can yield up to five rows, always in the order item, gem,
					// KariGold, gold (rewardZell), casino medal. The item row is added for any
					// non-zero itemNum; the others are added only for amounts above 0.
					data.rewardItemType = UINumbersRewardItemData.RewardItemType.Item;
					data.digitType = val.digitType;
					data.itemIconType = ItemIconType.None;
					// The item is looked up by rewardItemId. itemIconType is set to None, and
					// SetData passes it to the icon helper when the item has no material category.
					data.itemData = master.masterItemData.GetById(val.rewardItemId);
					data.stack = val.itemNum;
					data.overLimit = val.buildUp;

					// 登録
					sortData.Add(data);
				}

				// 魔法石
				if (0 < val.rewardGem)
				{
					// UI用表示情報を生成
					UINumbersRewardItemData data = new UINumbersRewardItemData();
					data.rewardItemType = UINumbersRewardItemData.RewardItemType.Gem;
					data.digitType = val.digitType;
					data.stack = val.rewardGem;

					// 登録
					sortData.Add(data);
				}

				// せれすコイン
				if (0 < val.rewardKariGold)
				{
					// UI用表示情報を生成
					UINumbersRewardItemData data = new UINumbersRewardItemData();
					data.rewardItemType = UINumbersRewardItemData.RewardItemType.KariGold;
					data.digitType = val.digitType;
					data.stack = val.rewardKariGold;

					// 登録
					sortData.Add(data);
				}

				// 所持金
				if (0 < val.rewardZell)
				{
					// UI用表示情報を生成
					UINumbersRewardItemData data = new UINumbersRewardItemData();
					data.rewardItemType = UINumbersRewardItemData.RewardItemType.Gold;
					data.digitType = val.digitType;
					data.stack = val.rewardZell;

					// 登録
					sortData.Add(data);
				}

				// カジノメダル
				if (0 < val.rewardCasinoMedal)
				{
					// UI用表示情報を生成
					UINumbersRewardItemData data = new UINumbersRewardItemData();
					data.rewardItemType = UINumbersRewardItemData.RewardItemType.CasinoMedal;
					data.digitType = val.digitType;
					data.stack = val.rewardCasinoMedal;

					// 登録
					sortData.Add(data);
				}
			}

			// The list mixes header and reward rows in display order and is added to the scroll
			// area unchanged.
			return sortData;
		}
	}
}
