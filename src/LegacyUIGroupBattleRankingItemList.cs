/*
 * Builds and drives a sliding group battle ranking window. It contains a title band showing both
 * sides' total points, a filter button and a close button, a vertically scrolling list that reuses
 * nine row views, and a separate row for the player's own entry. The constructor's order matters:
 * CreateWindow creates _animObject and _window, which the buttons, scroll area and own row attach
 * to, and the row views must exist before UpdateItemList fills the list. The caller polls the
 * button push flags, calls Update each frame so the scroll area can refresh rows through
 * UpdateItem, and drives the open and close hooks, which slide the window in from the left and out
 * to the right.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
	/// <summary>
	/// グループバトルのランキングリスト表示
	/// </summary>
	public class LegacyUIGroupBattleRankingItemList : IUIAnimationOpen, IUIAnimationClose, LegacyUITableViewListener
	{
		// 共通定数
		const int						ShowRankingNum			= 9;
		/// <summary>
		/// Window size in pixels. Width is also used to place the window just outside the canvas
		/// during the slide animations.
		/// </summary>
		const int						Width					= 552;
		const int						Height					= 636;
		public const int				ScrollAreaWidth			= 512;			// スクロール領域の横幅(スクロールバーの部分は含まない)
		public const int				ScrollAreaHeight		= 364;			// スクロール領域の縦幅(アイテムの高さは含んでいるので指定縦幅で固定される)

		// ボタン定数
		const int						ButtonIndexFilter		= 0;
		const int						ButtonIndexEnd			= 1;
		const int						ButtonIndexMax			= 2;

		// UI
		LegacyUIAnimationObjectNew			_animObject;
		/// <summary>
		/// Fixed row for the player's own entry below the list. It stays null when there are
		/// records but none of them carries the player's id.
		/// </summary>
		LegacyUIGroupBattleRankingItem 		_ownItem;
		LegacyUIRawImage					_separatorImage;
		LegacyUIListBase<GroupBattleRankingData, LegacyUIGroupBattleRankingItem> 	_scrollArea;
		LegacyUIMenuWindow					_window;
		LegacyUIRawImage					_windowTopUnder;
		CustomText							_playerTotalPoint;
		CustomText							_enemyTotalPoint;

		// コンテキスト
		FieldMessageResource				_messageResource;
		UICanvas							_uiCanvas;
		LegacyUICreator						_uiCreator;
		/// <summary>
		/// The full, unfiltered ranking. The filtered UpdateItemList always starts again from this
		/// data, so successive filters never stack.
		/// </summary>
		GroupBattleRankingItemDataList		_data;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public LegacyUIGroupBattleRankingItemList(FieldContext contexst, UICanvas canvas, LegacyUICreator uiCreator, GroupBattleRankingItemDataList data, SaveData saveData)
		{
		    _messageResource				= contexst.messageResource;
			_uiCanvas						= canvas;
			_uiCreator						= uiCreator;
			_data							= data;

			// ウィンドウ
			CreateWindow(_data.playerTotalPoint, _data.enemyTotalPoint);

			// ボタン
			CreateButton();

			// スクロールエリア
			CreateScrollArea();

			// アイテム
			CreateRankingItem(ShowRankingNum, _data, saveData.GetPlayer());

			// リストアイテム全更新処理
			UpdateItemList(_data.records, 0, _data.records.Count);
		}

		/// <summary>
		/// 更新
		/// </summary>
		public void Update()
		{
			_scrollArea.Update();
		}

		/// <summary>
		/// 破棄
		/// </summary>
		public void Destroy()
		{
			Release();
		}

		/// <summary>
		/// リリース処理
		/// </summary>
		void Release()
		{
			// Only _animObject is destroyed here; the window, scroll area, separator and own row
			// are all created under its transform. Setting it to null makes a second call do
			// nothing.
			if(_animObject != null)
			{
				_animObject.Destroy();
				_animObject = null;
			}
		}

		/// <summary>
		/// アニメーション中かどうか
		/// </summary>
		public bool IsAnimation()
		{
			return _animObject.IsAnimation();
		}

		/// <summary>
		/// 絞り込みボタンが押されたかどうか
		/// </summary>
		public bool GetIsFilterButtonPushed()
		{
			return _window.GetButton(ButtonIndexFilter).GetPushedFlag();
		}

		/// <summary>
		/// 閉じるボタンが押されたかどうか
		/// </summary>
		public bool GetIsEndButtonPushed()
		{
			return _window.GetButton(ButtonIndexEnd).GetPushedFlag();
		}

		/// <summary>
		/// 操作の有効無効
		/// </summary>
		public void SetEnableControl(bool b)
		{
			_window.SetEnableControl(b);
		}

		/// <summary>
		/// 開くアニメーションの開始
		/// </summary>
		public void StartOpenAnimation()
		{
			// Starts just outside the left edge, at half the canvas width plus half the window
			// width. For example, a 1280-wide canvas gives x = -(640 + 276) = -916.
			_animObject.SetPosition(-(_uiCanvas.getCoords().getWidth()/2 + Width/2), 0);
			_animObject.SetOpenAnimationDuration(0.2f);
			_animObject.StartOpenAnimation();
		}

		/// <summary>
		/// 開くアニメーションの更新
		/// </summary>
		public void UpdateOpenAnimation(float t)
		{
			Vector2 position = MathHelper.Lerp(new Vector2(-(_uiCanvas.getCoords().getWidth()/2 + Width/2), 0), Vector2.zero, t);
			_animObject.SetPosition(position.x, position.y);

			// Once t reaches 1, the exact end position is pinned, whatever the interpolation
			// produced.
			if(1 <= t)
			{
				_animObject.SetPosition(0, 0);
			}
		}

		/// <summary>
		/// 開くアニメーションの終了時処理
		/// </summary>
		public void EndOpenAnimation()
		{
		}

		/// <summary>
		/// 閉じるアニメーションの開始
		/// </summary>
		public void StartCloseAnimation()
		{
			_animObject.SetPosition(0, 0);
			_animObject.SetCloseAnimationDuration(0.2f);
			_animObject.StartCloseAnimation();
		}

		/// <summary>
		/// 閉じるアニメーションの更新
		/// </summary>
		public void UpdateCloseAnimation(float t)
		{
			// Slides to the mirrored position beyond the right edge.
			Vector2 position = MathHelper.Lerp(Vector2.zero, new Vector2(_uiCanvas.getCoords().getWidth()/2 + Width/2, 0), t);
			_animObject.SetPosition(position.x, position.y);

			// When the close finishes, the position is reset to the origin instead of being left
			// off-screen.
			if(1 <= t)
			{
				_animObject.SetPosition(0, 0);
			}
		}

		/// <summary>
		/// ウィンドウの作成
		/// </summary>
		void CreateWindow(int playerTotalPoint, int enemyTotalPoint)
		{
			// アニメーション付きオブジェクトの作成
			_animObject = new LegacyUIAnimationObjectNew(_uiCanvas.canvasTransform, "ranking");
			_animObject.SetAnchor(RectTransformAnchor.Center);
			_animObject.SetPosition(0, 0);
			_animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.Custom);
			_animObject.SetOpenObject(this);
			_animObject.SetCloseObject(this);
			// Starts inactive. This object supplies the custom open and close animation callbacks
			// set just above.
			_animObject.SetActive(false);
			
			// ウィンドウ本体
			Object commonTexture = UIResource.getResource(UIPreset.GetCommonTexture());

			_window = new LegacyUIMenuWindow(_animObject.GetTransform(), _uiCreator);
			_window.SetSize(Width, Height);
			_window.SetTitle(_messageResource.groupBattleMessage.GetMessage(201));
			
			//ウィンドウのタイトル部分の画像
			_windowTopUnder = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, _uiCreator);
			_windowTopUnder.SetParent(_window.GetRectTransform());
			_windowTopUnder.SetAnchor(RectTransformAnchor.Top);
			_windowTopUnder.SetImage(commonTexture);
			_windowTopUnder.SetUVPixel(512, 216, 104, 64);
			_windowTopUnder.SetNinePatchBorder(48.0f,
			                              0.0f,
			                              48.0f,
			                              0.0f);
			_windowTopUnder.SetPosition(0, -92);
			_windowTopUnder.SetSize(Width, 64);

			// Horizontal inset of both score texts: 40 px on a tie, 70 px when an arrow is drawn,
			// which leaves room for the arrow placed at 48 px from the edge.
			float offset = 40.0f;

			if(playerTotalPoint != enemyTotalPoint)
			{
				offset = 70.0f;

				// ウィンドウのオープン部分画像
				Object transitionTexture = UIResource.getResource(UIPreset.GetLocalizeTexture());
				LegacyUIRawImage groupBattleWindowTopArrow = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, _uiCreator);
				groupBattleWindowTopArrow.SetParent(_window.GetRectTransform());
				groupBattleWindowTopArrow.SetImage(transitionTexture);
				groupBattleWindowTopArrow.SetUVPixel(976, 272, 48, 32);
				groupBattleWindowTopArrow.SetSize(48, 32);
				
				// The arrow is drawn on the side with the higher total: top-left beside the
				// player's score, or top-right beside the enemy's. For example, totals of 120 and
				// 80 anchor it top-left at (48, -90).
				if (playerTotalPoint > enemyTotalPoint)
				{
					groupBattleWindowTopArrow.SetAnchor(RectTransformAnchor.TopLeft);
					groupBattleWindowTopArrow.SetPosition(48, -90);
				}
				else
				{
					groupBattleWindowTopArrow.SetAnchor(RectTransformAnchor.TopRight);
					groupBattleWindowTopArrow.SetPosition(-48, -90);
				}
			
			}

			// スコア
			_playerTotalPoint = _uiCreator.CreateClipRectText();
			_playerTotalPoint.transform.SetParent(_window.GetRectTransform(), false);
			_playerTotalPoint.rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
			_playerTotalPoint.alignment = TextAnchor.MiddleLeft;
			_playerTotalPoint.fontSize = 22;
			_playerTotalPoint.SetPosition(offset, -90);
			_playerTotalPoint.color = UIGlobal.BUTTON_NO_COLOR;
			// The message template's placeholder is replaced with the total. The player's score
			// sits on the left and the enemy's mirrors it on the right.
			_playerTotalPoint.text = TextUtil.Replace(_messageResource.groupBattleMessage.GetMessage(202), playerTotalPoint.ToString());
			
			_enemyTotalPoint = _uiCreator.CreateClipRectText();
			_enemyTotalPoint.transform.SetParent(_window.GetRectTransform(), false);
			_enemyTotalPoint.rectTransform.SetAnchor(RectTransformAnchor.TopRight);
			_enemyTotalPoint.alignment = TextAnchor.MiddleRight;
			_enemyTotalPoint.fontSize = 22;
			_enemyTotalPoint.SetPosition(-offset, -90);
			_enemyTotalPoint.color = UIGlobal.BUTTON_YES_COLOR;
			_enemyTotalPoint.text = TextUtil.Replace(_messageResource.groupBattleMessage.GetMessage(203), enemyTotalPoint.ToString());
		}

		/// <summary>
		/// ボタンの作成
		/// </summary>
		void CreateButton()
		{
			_window.CreateButtons(ButtonIndexMax);

			// The filter button goes on the left and the close button on the right, mirrored at x
			// ±160 and 32 px above the window's bottom. Each button's anchor and position are set
			// after SetButtonPosition.
			_window.		SetButton(ButtonIndexFilter, LegacyUIMenuWindow.ButtonType.Normal, _messageResource.fieldMessage.GetMessage(604));
			
			_window.		SetButtonSize(ButtonIndexFilter, 152.0f);
			_window.		SetButtonPosition(ButtonIndexFilter, 160.0f);
			_window.GetButton(ButtonIndexFilter).SetAnchor(RectTransformAnchor.Bottom);
			_window.GetButton(ButtonIndexFilter).SetPosition(-160.0f, 32.0f);
			
			_window.		SetButton(ButtonIndexEnd, LegacyUIMenuWindow.ButtonType.Cancel, _messageResource.commonMessage.GetMessage(106));
			
			_window.		SetButtonSize(ButtonIndexEnd, 152.0f);
			_window.		SetButtonPosition(ButtonIndexEnd, 160.0f);
			_window.GetButton(ButtonIndexEnd).SetAnchor(RectTransformAnchor.Bottom);
			_window.GetButton(ButtonIndexEnd).SetPosition(160.0f, 32.0f);
		}

		void CreateScrollArea()
		{
			Object window = UIResource.getResource(UIResource.NUM.LOGO_RES_START);

			_scrollArea = new LegacyUIListBase<GroupBattleRankingData, LegacyUIGroupBattleRankingItem>(_animObject.GetTransform(), "ScrollArea");
			_scrollArea.CreateScrollAreaObject(LegacyUIScrollbar.ScrollDirection.Vertical, ScrollAreaWidth, 80, ScrollAreaWidth, ScrollAreaHeight, this, _uiCreator);
			_scrollArea.SetPosition(0, -76);
			// The list calls UpdateItem to fill a reused row view with the record at a given
			// overall index. Because views are reused, only the views created in CreateRankingItem
			// ever exist, however many records there are.
			_scrollArea.updateItemCallBack = new LegacyUIListBase<GroupBattleRankingData, LegacyUIGroupBattleRankingItem>.UpdateItemCallback(UpdateItem);
			_scrollArea.SetReuse(true);

			_separatorImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, _uiCreator);
			_separatorImage.SetParent(_animObject.GetTransform());
			_separatorImage.SetAnchor(RectTransformAnchor.Center);
			_separatorImage.SetImage(window);
			_separatorImage.SetUVPixel(536, 496, 24, 8);
			_separatorImage.SetNinePatchBorder(8.0f, 0.0f, 8.0f, 0.0f);
			_separatorImage.SetSize(512, 8);
			_separatorImage.SetPosition(0, 114);	// スクロールエリアの上の区切りはスクロールエリア外だが位置はスクロールエリア基準
		}

		/// <summary>
		/// Creates num row views only when there are records. With no records, only the own row is
		/// built, from the player's id and name, data.ownTotalPoint and rank 0.
		/// </summary>
		void CreateRankingItem(int num, GroupBattleRankingItemDataList data, CharacterData chara)
		{
			// アイテムが存在する場合にのみ生成
			if (0 < data.records.Count)
			{
				// スクロールエリアの生成
				_scrollArea.CreateMenuItems(num);

				RectTransform contentRectTransform = _scrollArea.GetContentRectTransform();
				LegacyUIGroupBattleRankingItem displayFormElement = null;

				// 対象領域内に表示可能な要素を作成し配置する
				for (int i = 0; i < num; ++i)
				{
					LegacyUIGroupBattleRankingItem scrollItem;

					// 最初の一つ目のみ新規作成し、以降は複製する
					if(0 == i) 
					{
						scrollItem = displayFormElement = new LegacyUIGroupBattleRankingItem(contentRectTransform);
						scrollItem.CreateObjects(_uiCreator);
					}
					else
					{
						// Every row after the first clones the first row's GameObject and wraps
						// the copy, instead of building its objects again through CreateObjects.
						GameObject duplicateObject = GameObject.Instantiate(displayFormElement.gameObject);
						scrollItem = new LegacyUIGroupBattleRankingItem();
						scrollItem.Duplicate(contentRectTransform, duplicateObject);
					}
					
					// 作成した要素を登録
					_scrollArea.AddScrollItem(scrollItem);
				}

				// 自分ステータス欄に表示用データを作成
				for(int i = 0, iMax = data.records.Count; i < iMax; ++i)
				{
					// Uses the first record whose PlayerId equals the player's id. Without a
					// match, no own row is created.
					if(data.records[i].PlayerId == chara.id)
					{
						_ownItem = new LegacyUIGroupBattleRankingItem(_animObject.GetTransform());
						_ownItem.CreateObjects(_uiCreator);
						_ownItem.SetData(data.records[i], _messageResource);
						_ownItem.SetAnchor(RectTransformAnchor.Center);
						// Placed at y -156, below the scroll area and outside the scrolling
						// content.
						_ownItem.SetPosition(0, -156);

						break;
					}
				}
			}
			// リストが０の場合は、自分のランキングが存在しないので、
			// 自分の名前、順位に0、ポイントは外部より指定で作成。
			else
			{
				_ownItem = new LegacyUIGroupBattleRankingItem(_animObject.GetTransform());
				_ownItem.CreateObjects(_uiCreator);

				GroupBattleRankingData ownData = new GroupBattleRankingData();
				ownData.IsPlayerGroup	= true;
				ownData.PlayerId		= chara.id;
				ownData.PlayerName		= chara.name;
				ownData.Point			= data.ownTotalPoint;
				ownData.Rank			= 0;							// 見ために0を表記しておく
				
				_ownItem.SetData(ownData, _messageResource);
				_ownItem.SetAnchor(RectTransformAnchor.Center);
				_ownItem.SetPosition(0, -156);
			}
		}

		/// <summary>
		/// リストアイテム削除
		/// </summary>
		public void ClearRankingItem()
		{
			_scrollArea.ClearData();
		}

		/// <summary>
		/// リストアイテムの全体更新処理
		/// </summary>
		public void UpdateItemList(List<GroupBattleRankingData> contentList, int startIndex, int endIndex)
		{
			// リストアイテム削除
			ClearRankingItem();
			
			// リストアイテム再登録
			for (int i = startIndex, iMax = Mathf.Min(endIndex, contentList.Count); i < iMax; ++i)
			{
				// endIndex is clamped to the list size. For example, (0, 20) on 12 records adds
				// indices 0 to 11, and a startIndex at or past the end adds nothing.
				_scrollArea.AddData(contentList[i]);
			}
			
			// リストアイテムの再初期化処理
			_scrollArea.InitList();
		}

		/// <summary>
		/// リストアイテムの全体更新処理
		/// </summary>
		public void UpdateItemList(SortFilterTypeData[] filter)
		{
			// リストアイテム削除
			ClearRankingItem();
			
			// リストアイテム再登録
			for(int i = 0, iMax = _data.records.Count; i < iMax; ++i)
			{
				// A record is dropped when IsSkipFilter returns true. Kept records stay in the
				// order of _data.records.
				if(LegacyUISortFilterGroupBattleRanking.IsSkipFilter(_data.records[i], filter) == false)
				{
					_scrollArea.AddData(_data.records[i]);
				}
			}
			
			// リストアイテムの再初期化処理
			_scrollArea.InitList();
		}

		/// <summary>
		/// リストアイテムの指定アイテム更新処理
		/// </summary>
		public void UpdateItem(int showIndex, int allIndex)
		{
			// showIndex selects one of the reused row views; allIndex selects the record among all
			// the data added to the list.
			LegacyUIGroupBattleRankingItem dispForm 			= _scrollArea.GetItem(showIndex);
			GroupBattleRankingData groupBattleRankingData		= _scrollArea.GetData(allIndex);

			dispForm.SetData(groupBattleRankingData, _messageResource);
		}

		// スクロールアイテム用
		public void OnPointerDown(PointerEventData e, int viewIndex){}
		public void OnPointerUp(PointerEventData e, int viewIndex){}
	}
}
