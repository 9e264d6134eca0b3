/*
 * Receives Unity EventSystem pointer callbacks on an object with a BoxCollider2D and a
 * RectTransform, and records them in "unsync" fields. Update copies these into "sync" fields once
 * per frame, so the getters return values that stay steady for the whole frame. Clicks are queued
 * as a count and released one per frame. Push and drag detection can each be turned off: turning
 * push off clears click and push state, and changing it also switches the collider. Pointer
 * positions are converted from screen pixels through UIGlobal.uiScreen.coords.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
	//UIフレームワークにboxColliderによる入力検出を加えた機能
	public class LegacyUICollider :	MonoBehaviour, IPointerClickHandler,  IPointerDownHandler, IPointerUpHandler, IDragHandler, IPointerEnterHandler, IPointerExitHandler, IEndDragHandler

	{
		// フラグ系
		private	bool enableDragFlag;			//ドラッグ検出フラグ
		/// <summary>
		/// Push detection starts on; drag detection stays off until setEnableDrag(true).
		/// </summary>
		private	bool enablePushFlag = true;		//プッシュ検出フラグ

		private	bool unsyncEnterFlag;				//進入フラグ
		private bool unsyncEnterFlagOnlyOneFrame;	//進入フラグ(１フレームのみの場合)
		private	bool syncEnterFlag;		//同期済み進入フラグ

		// ドラッグ移動量
		private int unsyncDragX;
		/// <summary>
		/// Drag values hold the total offset from the press position, not the movement since last
		/// frame.
		/// </summary>
		private int unsyncDragY;
		private int syncDragX;
		private int syncDragY;
		/// <summary>
		/// Holds the previous frame's synced totals.
		/// </summary>
		private int lastDragX;
		private int lastDragY;

		// ドラッグ操作
		private bool unsyncDraggingFlag;
		private bool syncDraggingFlag;
		private float unsyncDraggingStartTime;
		private float syncDraggingStartTime;

		// ドラッグ座標
		private	int unsyncPointerX;
		private	int unsyncPointerY;
		private	int syncPointerX;
		private	int syncPointerY;

		//  プッシュ操作
		private	bool		unsyncPushingFlag;			//プッシュ開始状態かどうか
		private	bool		syncPushingFlag;			//同期済みプッシュ開始状態かどうか

		/// <summary>
		/// Clicks not yet released to the sync side; Update hands out one per frame.
		/// </summary>
		private	int			unsyncClickedCount;			//クリック回数
		private	int			syncClickedCount;			//同期済みクリック回数

		private float		unsyncKeyDownStartTime;		// プッシュ開始時刻(キー入力開始時刻)
		private float		syncKeyDownStartTime;		//同期済みプッシュ開始時刻(キー入力開始時刻)


		private	BoxCollider2D	boxCollider;				//タッチ検出用のbox
		private	RectTransform	rectTransform;				//box情報



		void	Awake()
		{
			// Both components must be on the same object; SetSize and the collider setters use
			// them directly.
			rectTransform = gameObject.GetComponent<RectTransform>();
			boxCollider   = gameObject.GetComponent<BoxCollider2D>();

			enableDragFlag = false;
		}

		// コライダー初期化
		public	void	SetSize(float width, float height)
		{
			// Keeps the rect and the collider the same size.
			rectTransform.sizeDelta = new Vector2(width, height);
			boxCollider.size = new Vector2(width, height);
		}

		// Update 毎フレーム呼ばれる
		public void Update()
		{

			#region プッシュ含めて何も検出しない場合
			// While push is off, queued clicks are discarded as well, so clicks made during that
			// time never show up later.
			if(enablePushFlag == false ){
				syncPushingFlag		= false;				//タッチ状態をキャンセル
				syncClickedCount	= 0;					//クリック回数もクリア
				unsyncClickedCount	= 0;					//クリック回数もクリア
			}
			#endregion

			#region 進入検出をする場合
			else
			{
				// プッシュ状態のUpdate
				syncKeyDownStartTime	= unsyncKeyDownStartTime;	//同期済みプッシュ開始時刻
				syncPushingFlag = unsyncPushingFlag;
				
				//クリック回数のUpdate
				if(unsyncClickedCount >= 1){ 
					// Example: two clicks in one frame give a count of 2, so getPushedFlag is true
					// for two frames in a row and false on the third.
					syncPointerX	= unsyncPointerX;	//x位置
					syncPointerY	= unsyncPointerY;	//y位置
					syncClickedCount = 1;
					unsyncClickedCount--;
				}else{
					syncClickedCount = 0;
				}
			}
			#endregion

			//進入検出
			syncEnterFlag = unsyncEnterFlag;	//進入検出状態
			
			// Nothing in this class sets this flag, so the branch only runs if another path sets
			// it.
			if(unsyncEnterFlagOnlyOneFrame){
				syncEnterFlag = true;
				unsyncEnterFlagOnlyOneFrame = false;
			}
			
			//ドラッグ状態の更新
			if(enableDragFlag){
				// With drag enabled, the pointer position is synced every frame, even when no
				// click is pending.
				syncPointerX	= unsyncPointerX;		//x位置
				syncPointerY	= unsyncPointerY;		//y位置
				
				// Saved before the totals below are overwritten, so getLastDragX/Y return last
				// frame's totals.
				lastDragX		= syncDragX;			//X加算分の保持
				lastDragY		= syncDragY;			//y加算分の保持	
				syncDraggingFlag	= unsyncDraggingFlag;
					
				// When not dragging, the totals fall back to 0.
				if(syncDraggingFlag){
					syncDraggingStartTime	= unsyncDraggingStartTime;	//処理開始時間
					syncDragX		= unsyncDragX;			//x移動分
					syncDragY		= unsyncDragY;			//y移動分
				}else{	
					syncDraggingStartTime	= 0.0f;									//処理開始時間
					syncDragX		= 0;										//x移動分
					syncDragY		= 0;										//y移動分		
				}		
			
			}else{
				// Drag detection off gives zeros and no dragging, whatever the pointer is doing.
				syncDraggingStartTime	= 0.0f;
				syncDraggingFlag	= false;
				syncDragX 		= 0;
				syncDragY 		= 0;
			}

		}


		//ドラッグ
		public void OnDrag(PointerEventData eventData){
			unsyncDraggingFlag		= true;
			// Positions are cast to int before conversion, which drops any fractional pixel.
			unsyncPointerX			= UIGlobal.uiScreen.coords.convertFromActualScreenX((int)eventData.position.x);
			unsyncPointerY			= UIGlobal.uiScreen.coords.convertFromActualScreenY((int)eventData.position.y);
			// The offset is the current position minus pressPosition, both converted to UI
			// coordinates.
			unsyncDragX				= UIGlobal.uiScreen.coords.convertFromActualScreenX((int)eventData.position.x)-UIGlobal.uiScreen.coords.convertFromActualScreenX((int)eventData.pressPosition.x);
			unsyncDragY				= UIGlobal.uiScreen.coords.convertFromActualScreenY((int)eventData.position.y)-UIGlobal.uiScreen.coords.convertFromActualScreenY((int)eventData.pressPosition.y);	
		}

		//ドラッグ終了
		public void OnEndDrag(PointerEventData eventData){
			unsyncDraggingFlag	= false;
		}

		//進入終了
		public void OnPointerExit(PointerEventData eventData){
			unsyncEnterFlag		= false;
		}

		//進入
		public void OnPointerEnter(PointerEventData eventData){

			// Entering only counts while pressed, so hovering without a press leaves the flag
			// false.
			if( unsyncPushingFlag ) {
				unsyncEnterFlag		= true;
			}
		}

		//プッシュ終了
		public void OnPointerUp(PointerEventData eventData){
			// Release stops push and drag but leaves the enter flag as it is.
			unsyncPushingFlag	= false;
			unsyncDraggingFlag	= false;
		}

		//プッシュ開始
		public void OnPointerDown(PointerEventData eventData){
			// A press starts push and drag together and resets the offsets. Time.unscaledTime
			// keeps the timers independent of timeScale.
			unsyncPushingFlag		= true;
			unsyncEnterFlag			= true;
			unsyncDragX				= 0;
			unsyncDragY				= 0;
			unsyncKeyDownStartTime	= Time.unscaledTime;			
			unsyncDraggingFlag		= true;
			unsyncPointerX			= UIGlobal.uiScreen.coords.convertFromActualScreenX((int)eventData.position.x);
			unsyncPointerY			= UIGlobal.uiScreen.coords.convertFromActualScreenY((int)eventData.position.y);
			unsyncDraggingStartTime	= unsyncKeyDownStartTime;
			
		}

		//クリック検知
		public void OnPointerClick(PointerEventData eventData){
			UITest.OnPointClick(gameObject);		// 押下したオブジェクトの記録
			// Consumed one at a time in Update.
			unsyncClickedCount++;
		}

		//boxColliderのオフセット設定
		public void setBoxCollierOffSet(Vector2 offset){
			boxCollider.offset = offset;
		}

		//コライダーの有効無効を設定
		public void SetColliderEnabled(bool b){
			boxCollider.enabled = b;
		}


		//プッシュ検出を有効化するかどうか
		public void setEnablePush(bool _enableFlag){
			
			//変更がある場合はコライダーの有効無効も切り替える
			if(enablePushFlag != _enableFlag){
				// The collider is only touched when the setting actually changes.
				boxCollider.enabled = _enableFlag;
			}

			enablePushFlag = _enableFlag;
		}
		
		//ドラッグ検出を有効化するかどうか
		public void setEnableDrag(bool _enableFlag){
			enableDragFlag = _enableFlag;
		}



		#region ボタンがONの状態で画面移行した時の誤動作修正用の処理
		
		//プッシュ状態をクリアする
		public	void	clearPushedStatus()
		{
			// Both sides are cleared so the next Update cannot copy stale unsync values back.
			// Because unsyncEnterFlag is cleared, the synced enter flag clears on the next Update.
			syncPushingFlag = false;
			syncDraggingFlag = false;
			syncClickedCount = 0;

			unsyncEnterFlag	  = false;
			unsyncPushingFlag = false;
			unsyncDraggingFlag = false;
			unsyncClickedCount = 0;
		}
		#endregion
		#region ボタン押下状態チェック関数

		//プッシュ開始状態かどうかの取得関数
		public	bool	getPushingFlag()
		{
			return syncPushingFlag;
		}
		
		//クリックされているかどうかの取得関数
		public	bool	getPushedFlag()	
		{
			if(syncClickedCount >= 1){
				return true;
			}else{
				return false;
			}
		}
		
		//Colliderに入っているかどうかの取得関数
		public	bool	getEnterFlag()
		{
			return syncEnterFlag;
		}
		
		//プッシュ開始からの経過時間
		public	float	getPushingTime()
		{
			// The start time is only synced while push is enabled; before any press it is 0, so
			// this returns elapsed unscaled time.
			return Time.unscaledTime - syncKeyDownStartTime;
		}
		#endregion
		#region ドラッグ状態チェック用

		//ドラッグ状態かどうかの取得関数
		public bool	getDraggingFlag()
		{
			return syncDraggingFlag;
		}

		//ドラッグ状態(＝触れている状態)となっている秒数取得
		public float getDraggingTime() 
		{
			// When not dragging, the start time is 0, so check getDraggingFlag before using this
			// value.
			return Time.unscaledTime - syncDraggingStartTime;
		}

		//X方向の移動量
		public int getDragX()
		{
			return syncDragX;	
		}
		
		//Y方向の移動量
		public int getDragY()
		{
			return syncDragY;
		}

		//直前のX移動量
		public int getLastDragX()
		{
			return lastDragX;	
		}

		//直前のY移動量
		public int getLastDragY()
		{
			return lastDragY;
		}
		#endregion

		#region ドラッグ座標位置
		//ドラッグされているx
		public	int getPointerX()
		{
			return syncPointerX;
		}
		
		//ドラッグされているy
		public	int getPointerY()
		{
			return syncPointerY;
		}
		#endregion

	}

}
