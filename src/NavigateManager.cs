/*
 * Guides a follow character toward a goal that may lie several maps away, optionally with a lead
 * character walking ahead. A SetNavigateBy call stores the character IDs, the goal and the map
 * route from RouteTableManager. The goal is a grid position or an offset from a character or
 * trigger. BeginNavigate, and MapIn after each map change, then find the character instances by ID
 * and pick the point to head for on the current map: the warp trigger into the next map, or the
 * goal itself on the last map. That point goes to the direction arrow and to the lead. MapOut and
 * SuspendNavigate drop the instances but keep the follower's auto-run state, and Update suspends
 * or resumes guiding by the distance between the two characters.
 */
using System.Collections.Generic;
using UnityEngine;
using Briletro;

namespace Briletro
{
	public class NavigateManager
	{
		/********************************************
		 * public メンバ.
		 *******************************************/
		public bool isNavigate;							//ナビゲート中であるか.
		/// <summary>
		/// Set by Update once the lead is 12 units or more from the follower, and cleared when they
		/// come back within 8 units or when a new navigation is set.
		/// </summary>
		public bool isNavigateSuspend;					//ナビゲート中断中であるか.
		/// <summary>
		/// Set to null by MapOut, SuspendNavigate and EndNavigate, and found again by
		/// ResetCharacter.
		/// </summary>
		public Character leadCharacter;					//先導キャラのインスタンス.
		public Character followCharacter;				//追従キャラのインスタンス.

		/********************************************
		 * private メンバ.
		 *******************************************/
		private const float ARROW_HIDE_DISTANCE_HORIZONTAL_SQUARE = 64f;	//ナビゲートを再開する距離の２乗.
		private const float ARROW_SHOW_DISTANCE_HORIZONTAL_SQUARE = 144f;	//ナビゲートを中断する距離の２乗.

		/// <summary>
		/// Map IDs in the order RouteTableManager returns them: goal map at index 0, starting map
		/// last. Empty when no route was found.
		/// </summary>
		private List<int> mapRouteList;
		private int leadCharacterID;					//先導キャラのID.
		private int followCharacterID;					//追従キャラのID.
		/// <summary>
		/// Absolute goal when no character or trigger ID is set; otherwise an offset that
		/// GetGoalPosition adds to that target's position.
		/// </summary>
		private Vector3 goalPosition;					//ゴールのグリッド座標、もしくはゴールとの差分ベクトル.
		private int goalCharacterID;					//ゴールとして設定されたキャラのID.
		private int goalTriggerID;						//ゴールとして設定されたトリガーのID.
		private int nextMapID;							//次のマップのマップID.
		private int nowMapID;							//現在のマップのマップID.
		/// <summary>
		/// Counts maps passed since the start; GetNowMapID reads the list from its end, so 0 means
		/// the starting map.
		/// </summary>
		private int nowMapIndex;						//マップルートでの現在地.
		/// <summary>
		/// Remembers the follower's auto-run while no follower instance is held, so ResetCharacter
		/// can hand it back after a map change.
		/// </summary>
		private bool autoRunFlag;						//プレイヤーオート走りのON/OFFフラグ.
		private NavigateTargetDecision.NavigateType navigateType;//方向矢印と先行キャラの目的地を切り替えるタイプ.

		private NavigateArrow			navigateArrow; 	//方向矢印.
		private WayPointManager			wayPointManager;//ウェイポイント管理クラス.
		private TriggerManager			triggerManager;	//トリガーマネージャ.
		private MapObjectResource		mapObjectResource;//マップ情報取得用.
		private FieldMain				field;			//先導キャラへ渡すフィールド.
		private CharacterManager		characterManager;//キャラ取得用.

		/********************************************
		 * public メソッド.
		 *******************************************/
		/*
		 * 関数名:NavigateManager
		 * 機能	:コンストラクタ.
		 * フィールド初期化等を行う。
		 */
		public NavigateManager( NavigateArrow navigateArrow , WayPointManager wayPointManager , TriggerManager triggerManager , MapObjectResource mapObjectResource , FieldMain field , CharacterManager characterManager )
		{
			this.navigateArrow		= navigateArrow;
			this.wayPointManager	= wayPointManager;
			this.triggerManager		= triggerManager;
			this.mapObjectResource	= mapObjectResource;
			this.field				= field;
			this.characterManager	= characterManager;

			this.isNavigate			= false;
			this.nextMapID			= -1;
			this.nowMapID			= -1;
			this.leadCharacterID	= -1;
			this.followCharacterID	= -1;
			this.goalCharacterID	= -1;
			this.goalTriggerID		= -1;
			this.autoRunFlag		= false;
		}

		/// <summary>
		/// Refreshes the cached flag from the follower when one is held; between MapOut and MapIn
		/// it returns the value remembered at MapOut.
		/// </summary>
		public bool isAutoRun
		{
			get{
				if( !Character.IsNullOrDestroy( this.followCharacter ) ){
					autoRunFlag = this.followCharacter.isAutoRun;
				}
				return autoRunFlag;
			}
		}
		
		/*
		 * 関数名:SetNavigateByPosition
		 * 機能	:目標となるグリッド座標を指定して、ナビゲートを設定する。
		 */
		public void SetNavigateByPosition( int leadID , int followID , int beginMapID , int endMapID , Vector3 goal , NavigateTargetDecision.NavigateType type , RouteTableManager routeTableManager )
		{
			this.leadCharacterID	= leadID;
			this.followCharacterID	= followID;

			this.goalCharacterID	= -1;
			this.goalTriggerID		= -1;
			this.goalPosition		= goal;

			this.nowMapIndex		= 0;
			this.nowMapID			= beginMapID;
			this.navigateType		= type;

			// A failed search leaves the list empty.
			routeTableManager.GetRoute( nowMapID , endMapID , out mapRouteList );
			
			// A single entry only comes back when the start and goal maps are the same, so the
			// goal map is also the next map.
			if( mapRouteList.Count == 1 )
			{
				nextMapID = endMapID;
			}
			else
			{
				// With nowMapIndex at 0 this is the second-to-last entry, the map after the start;
				// an empty list gives -1.
				nextMapID = GetNextMapID();
			}
			// Nothing is shown yet; BeginNavigate or MapIn must resolve the characters first.
			this.isNavigate			= true;
			this.isNavigateSuspend	= false;
		}

		/*
		 * 関数名:SetNavigateByCharacter
		 * 機能	:目標となるキャラを位置とオフセットを指定して、ナビゲートを設定する。
		 */
		public void SetNavigateByCharacter( int leadID , int followID , int beginMapID , int endMapID , int characterID , Vector3 goalOffset , NavigateTargetDecision.NavigateType type , RouteTableManager routeTableManager )
		{
			this.leadCharacterID	= leadID;
			this.followCharacterID	= followID;

			this.goalCharacterID	= characterID;
			this.goalTriggerID		= -1;
			
			this.nowMapIndex		= 0;
			this.nowMapID			= beginMapID;
			this.goalPosition		= goalOffset;
			this.navigateType		= type;

			routeTableManager.GetRoute( nowMapID , endMapID , out mapRouteList );
			
			if( mapRouteList.Count == 1 )
			{
				nextMapID = endMapID;
			}
			else
			{
				nextMapID = GetNextMapID();
			}
			this.isNavigate			= true;
			this.isNavigateSuspend	= false;
		}

		/*
		 * 関数名:SetNavigateByTrigger
		 * 機能	:目標となるトリガーに目的地を位置とオフセットを指定して、ナビゲートを設定する。
		 */
		public void SetNavigateByTrigger( int leadID , int followID , int beginMapID , int endMapID , int triggerID , Vector3 goalOffset , NavigateTargetDecision.NavigateType type , RouteTableManager routeTableManager )
		{
			this.leadCharacterID	= leadID;
			this.followCharacterID	= followID;

			this.goalCharacterID	= -1;
			this.goalTriggerID		= triggerID;
			
			this.nowMapIndex		= 0;
			this.nowMapID			= beginMapID;
			this.goalPosition		= goalOffset;
			this.navigateType		= type;

			routeTableManager.GetRoute( nowMapID , endMapID , out mapRouteList );
			
			if( mapRouteList.Count == 1 )
			{
				nextMapID = endMapID;
			}
			else
			{
				nextMapID = GetNextMapID();
			}
			this.isNavigate			= true;
			this.isNavigateSuspend	= false;
		}

		/*
		 * 関数名:BeginNavigate
		 * 機能	:ナビゲートを開始する。
		 */
		public void BeginNavigate()
		{
			if( !isNavigate ){ return; }

			// ResetCharacter ends navigation itself when the follower cannot be found, so the
			// route is set only when it returns true.
			if( !ResetCharacter() ){ return; }
			
			SetRoute();
		}

		/*
		 * 関数名:SuspendNavigate
		 * 機能	:ナビゲートを停止する。
		 */
		public void SuspendNavigate()
		{
			if( !isNavigate ){ return; }

			// Unlike EndNavigate, isNavigate and the route stay set, so BeginNavigate or MapIn can
			// resume from the same map index.
			navigateArrow.SetEnable( false );

			if( !Character.IsNullOrDestroy( this.followCharacter ) ){
				autoRunFlag = this.followCharacter.isAutoRun;
			}
			leadCharacter = followCharacter = null;
		}

		/*
		 * 関数名:EndNavigate
		 * 機能	:ナビゲートを終了する。
		 */
		public void EndNavigate()
		{
			if( !isNavigate ){ return; }

			// Cleared first, so public methods called afterwards return early and Update stops
			// comparing distances.
			isNavigate		= false;

			navigateArrow.SetEnable( false );

			if( !Character.IsNullOrDestroy( this.followCharacter ) ){
				// Auto-run is switched off only here; suspending and changing maps keep it.
				if( followCharacter.isAutoRun ){
					followCharacter.isAutoRun = false;
				}
			}
			leadCharacter = followCharacter = null;
			nextMapID			= -1;
			nowMapID			= -1;
			leadCharacterID		= -1;
			followCharacterID	= -1;
			goalCharacterID		= -1;
			goalTriggerID		= -1;
			autoRunFlag			= false;
		}

		/*
		 * 関数名:MapOut
		 * 機能	:マップアウト時に行う処理。一時的にキャラの指定を外す。
		 */
		public void MapOut()
		{
			if( !isNavigate ){ return; }

			//オート走りの状態を記憶して、キャラの指定を一旦外す。
			if( !Character.IsNullOrDestroy( this.followCharacter ) ){
				autoRunFlag 	= this.followCharacter.isAutoRun;
			}
			leadCharacter = followCharacter = null;
		}

		/*
		 * 関数名:MapIn
		 * 機能	:マップインのイベントから呼ばれる。
		 */
		public void MapIn( int mapID )
		{
			if( !isNavigate ){ return; }
			//次のマップに入ったらカウントを進める。
			if( nextMapID == mapID ){
				nowMapIndex++;
			}
			else if( nowMapID != mapID ){ 
				EndNavigate(); return; 
			}
			if( !ResetCharacter() ){ return; }
			
			SetRoute();
		}

		/*********************************
		 * ルート独自計算処理
		 ********************************/	
		//現在地を取得する。
		int GetNowMapID()
		{
			// The list runs goal first, so the index is taken from the end. Example: [C, B, A]
			// with nowMapIndex 1 returns B; an index of 3 or more returns -1.
			if( mapRouteList.Count == 0){ return -1; }
			if( mapRouteList.Count <= nowMapIndex ){ return -1; }
				
			return mapRouteList[mapRouteList.Count - 1 - nowMapIndex ];
		}
		
		//次の地点を取得する。
		int GetNextMapID()
		{
			if( mapRouteList.Count == 0){ return -1; }
			if( mapRouteList.Count <= nowMapIndex - 1 ){ return -1; }
			
			// One step further along the route than GetNowMapID. Example: [C, B, A] with
			// nowMapIndex 0 reads list[1], B.
			return mapRouteList[mapRouteList.Count - 1 - nowMapIndex - 1 ];
		}
		
		// 最終的にたどり着くマップIDを取得する。
		public int GetGoalMapID()
		{
			if( mapRouteList.Count == 0){ return -1; }
			// Index 0 holds the goal map because the route list is built from the goal back to the
			// start.
			return mapRouteList[ 0 ];
		}
		
		//ルートが有効かどうか取得する。
		public bool IsCurrentMapRouteValid()
		{
			// False after EndNavigate, for an empty route, or once nowMapIndex has run past the
			// route's end.
			if( !isNavigate ){ return false; }
			if( GetNowMapID() == -1 || GetGoalMapID() == -1 ){ return false; }
			return true;
		}

		/*
		 * 関数名:ResetCharacter
		 * 機能	:IDを元に先導キャラと追従キャラのインスタンスを取得する。
		 */
		private bool ResetCharacter()
		{
			// Keeps user characters that match an ID and are not in an action event. A character
			// that matches nothing leaves the stored reference as it was, so a reference cleared
			// by MapOut stays null unless found again.
			for( int i = 0, count = characterManager.GetCharacterCount(); i < count; ++i ){
				Character c = characterManager.GetCharacterByIndex( i );
				if( c.NetworkId == leadCharacterID && !c.isActionEvent && c.IsUser ){
					leadCharacter = c;
				}
				if( c.NetworkId == followCharacterID && !c.isActionEvent && c.IsUser ){
					followCharacter = c;
				}
			}
			if( Character.IsNullOrDestroy( followCharacter ) ){
				EndNavigate();//追従キャラがいなくなったらナビゲートを終了する。
				return false;
			}
			//記憶しておいたオート走りの状態を追従キャラに復帰させる。
			if( !followCharacter.isAutoRun ){
				followCharacter.isAutoRun = this.autoRunFlag;
				autoRunFlag = false;
			}
			return true;
		}
		
		/*
		 * 関数名:SetRoute
		 * 機能	:現在のマップとゴールのマップから目的地を決め、方向矢印と先導キャラに設定する。
		 */
		private void SetRoute()
		{
			int goalMapID = GetGoalMapID();
			// Recomputed from the index, so an index past the route or an empty route stops here
			// before the arrow is touched.
			nowMapID = GetNowMapID();
			if( nowMapID == -1 || goalMapID == -1 ){ return; }

			// Stays zero when no enabled warp trigger leads to the next map.
			Vector3 goal = Vector2.zero;

			if( nowMapID == goalMapID ){
				nextMapID	= nowMapIndex;
				goal		= GetGoalPosition();
			}
			else{
				nextMapID	= GetNextMapID();
				// Takes the first enabled warp trigger in the master data whose destination is the
				// next map; its position is the target on this map.
				foreach( MapTriggerData t in mapObjectResource.masterTriggerData.records ){
					if( t.triggerType == MapTriggerType.Warp && t.warpMapId == nextMapID && triggerManager.GetById( t.id ).IsEnabled() ){ 
						goal = t.position;
						break; 
					}
				}
			}
			
			// The arrow is updated even without a lead character; the lead gets the target only
			// when ResetCharacter found one.
			ShowNavigateArrow( goal );

			if( ! Character.IsNullOrDestroy( leadCharacter ) ){
				SetLeadRouteData( goal );
			}
		}

		public void ShowNavigateArrow( Vector3 goal )
		{
			this.navigateArrow.SetEnable( true );

			SetSoloRouteData( goal );
		}

		/// <summary>
		/// Points the arrow from the follower toward goal and marks the final approach, true only
		/// on the route's goal map.
		/// </summary>
		public void SetSoloRouteData( Vector3 goal )
		{
			this.navigateArrow.SetCharacter( followCharacter );
			this.navigateArrow.SetLookPosition( goal );
			this.navigateArrow.SetApproacheEndFlag( nowMapID == GetGoalMapID() );
		}

		/*
		 * 関数名:SetLeadRouteData
		 * 機能	:先導キャラ自身のナビゲートに関する各種パラメータを設定する。
		 */
		private void SetLeadRouteData( Vector3 goal )
		{
			// The lead receives the follower, target and type together with this manager, the
			// waypoint graph and the field.
			leadCharacter.SetNavigate( this.followCharacter , goal , this.navigateType , this , this.wayPointManager , this.field );
		}
		
		/*
		 * 関数名:GetGoalPosition
		 * 機能	:ゴールの３次元座標を取得する。ゴールにキャラの指定があった場合は、キャラの座標にオフセットを加えて返す。
		 */
		private Vector3 GetGoalPosition()
		{
			// Example: offset (0,0,2) with the goal character at (10,0,5) gives (10,0,7). If the
			// character, or an enabled goal trigger, is not found, the offset alone is returned.
			Vector3 goal = goalPosition;
			if( goalCharacterID != -1 ){
				Character goalCharacter = characterManager.GetActorById( goalCharacterID );
				if( goalCharacter != null ){
					goal += goalCharacter.Position;
				}
			}
			else if(goalTriggerID != -1){
				foreach( MapTriggerData t in mapObjectResource.masterTriggerData.records ){
					if( t.id == goalTriggerID && triggerManager.GetById( t.id ).IsEnabled() ){ 
						goal += t.position;
						break; 
					}
				}
			}
			return goal;
		}
		
		/*
		 * 関数名:Update
		 * 機能	:更新処理。先導キャラと追従キャラの距離に応じて、
		 * 		 ナビゲートを中断したり、再開したりする。
		 */
		public void Update()
		{
			if( !isNavigate ){ return; }
			
			// Both characters must be held, so nothing happens between MapOut and MapIn.
			if( ! Character.IsNullOrDestroy( leadCharacter ) && ! Character.IsNullOrDestroy( followCharacter ) ){
				Vector3 subtract = leadCharacter.Position - followCharacter.Position;
				// Example: a squared distance of 50 (about 7 units) resumes a suspended navigation
				// by recomputing the route; 150 (about 12.2) suspends it and calls
				// SetBrainRootNode on the lead; 100 changes nothing.
				if( ARROW_HIDE_DISTANCE_HORIZONTAL_SQUARE > subtract.sqrMagnitude ){
					if( isNavigateSuspend ){
						SetRoute();
						isNavigateSuspend = false;
					}
				}
				else if( subtract.sqrMagnitude >= ARROW_SHOW_DISTANCE_HORIZONTAL_SQUARE && !isNavigateSuspend ){
					isNavigateSuspend = true;
					leadCharacter.SetBrainRootNode();
				}
			}
		}
	}
	
}
