/*
 * Finds a walking path through a graph of waypoint positions for a character of a given body size.
 * LoadFile requests the binary file, and its callback runs Load and LoadBinary, which create the
 * waypoints and their child links and set isReady. GetRoute snaps the start and end positions to
 * the nearest waypoints each can reach by a sphere cast and runs an A* search between them. It
 * then trims the list where the character can cut across, and returns positions in walking order
 * ending at the exact end point.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	public class WayPointManager
	{
		/* Waypointノード用のクラス */
		private class WayPoint
		{
			public int index;
			public Vector3 position;
			/// <summary>
			/// Waypoints reachable from this one; the search follows only these links.
			/// </summary>
			public WayPoint[] child;
			
			public WayPoint() { index = -1; position = Vector3.zero; }
			public WayPoint( int i, Vector3 p ) { index = i; position = p; }
			public void Finalization(){ child = null; }
		}
		
		/* ルート*/
		private class RouteNode
		{
			public WayPoint baseNode;
			public RouteNode parentNode;
			/// <summary>
			/// Path length so far, measured from the start position through each waypoint.
			/// </summary>
			public float actualCost;
			/// <summary>
			/// Holds actualCost plus the straight-line distance to the end; the open list is sorted
			/// by this value.
			/// </summary>
			public float expectCost;
			public RouteNode( WayPoint b, RouteNode p, float ac, float ec )
			{
				baseNode = b;
				parentNode = p;
				actualCost = ac;
				expectCost = ec;
			}
		}
		
		/* メンバ */
		private WayPoint[] waypoints;
		/// <summary>
		/// isLoad turns true when the file is requested, isReady only after LoadBinary has parsed
		/// it; GetRoute needs isReady.
		/// </summary>
		public  bool isLoad;
		private IResource waypointResource;
		public bool isReady;
		
		/* 初期化 */
		public WayPointManager()
		{
		}

		//キャラの体格にてらして通行可能か。
		private bool IsConnected( Vector3 from, Vector3 to, float bodySize )
		{
			// Reachability is a sphere cast of the character's body size between the two points.
			return CharacterMoveCalculator.IsSphereCastConnected( from, to, bodySize, 1792 );
		}

		/*openListへの挿入*/
		private void OpenListInsert( ref List<RouteNode> openList, RouteNode parent, WayPoint child, Vector3 start, Vector3 end )
		{
			bool findFlag = false;
			// The heuristic uses the exact end position, not the goal waypoint.
			float expectCost = Vector3.Distance( end, child.position );
			
			float actualCostParent = 0;
			float distance = 0;
			
			if( parent != null )
			{
				actualCostParent = parent.actualCost;
				distance = Vector3.Distance( parent.baseNode.position, child.position );
			}
			else
			{
				// The first waypoint's cost is counted from the start position itself.
				distance = Vector3.Distance( start, child.position );
			}
			
			RouteNode node = new RouteNode( child, parent, actualCostParent + distance, actualCostParent + distance + expectCost );
			
			// Inserts before the first entry with a larger total, keeping the list ascending;
			// equal totals go after existing ones. Example: totals [5, 9] with 7 inserted become
			// [5, 7, 9], so openList[0] is the cheapest.
			for( int i = 0, icnt = openList.Count; i < icnt; ++i )
			{
				if( node.expectCost < openList[i].expectCost )
				{
					openList.Insert(i, node);
					findFlag = true;
					break;
				}
			}
			
			if( !findFlag )
			{
				openList.Add(node);
			}
		}

		private void ClearWayPointData()
		{
			if (waypoints != null) {
				for( int i = 0; i < waypoints.Length; ++i)
				{
					waypoints[i].Finalization();
				}
			}
			isReady = false;
		}
		
		//終了処理
		public void Finalization()
		{
			ClearWayPointData();
			
			waypoints = null;
			isLoad = false;

			ResourceManager.UnloadImmidiate(waypointResource);
			waypointResource = null;
		}

		//データファイルを指定し、ロードする。
		public bool LoadFile( string fileName )
		{
			// Clears the old graph first, so isReady stays false until the new file is parsed.
			Finalization();

			if( string.IsNullOrEmpty(fileName) )
			{
				return false;
			}
			
			string filePath = "system/waypoint/" + fileName + ".bin";
			waypointResource = ResourceManager.Load( filePath, (object param, UnityEngine.Object res, Result result) => {
				if (result.GetCode() == ResultCode.Success) {
					Load(res);
				}
			});
			
			isLoad = true;
			
			return true;	
		}
		
		// 読み込み完了時に呼ばれるロード処理
		public bool Load(UnityEngine.Object res)
		{
			TextAsset textAsset = res as TextAsset;
			if( textAsset == null )
			{
				// データがないときは、強制的にアンロードして終了する
				Unload();
				return false;
			}

			// バイナリ読み込み
			return LoadBinary( textAsset.bytes );
		}
			
		public bool LoadBinary(byte[] data)
		{
			ByteArrayInputStream reader = new ByteArrayInputStream(data);

			// Header: an ignored int, then the node format version, which must be 1.
			reader.ReadInt();		// version
			int nodeVersion = reader.ReadInt();	// variation(ノードのフォーマットバージョン)
			if( nodeVersion != 1 )
			{
				Unload();	// サポートされていないバージョンのため読み込み不可能
				return false;
			}
			
			//ウェイポイント座標の読み込み
			int count = reader.ReadInt();
			waypoints = new WayPoint[count];
			
			for( int n = 0; n < count; ++n )
			{
				WayPoint wp = new WayPoint();	//child属性はまだ。必要な分だけnewする
				wp.index = n;
				reader.ReadVector3( out wp.position );
				
				waypoints[n] = wp;
			}
			
			// Positions are all read before the links, so a child may refer to a waypoint later in
			// the file; each child index must lie in 0 to count - 1.
			for ( int n = 0; n < count; ++n )
			{
				int index = n;
				int cnt = reader.ReadInt();	
				WayPoint parent = waypoints[index];
				parent.child = new WayPoint[cnt];
				for( int c = 0; c < cnt; ++c )
				{
					int childIndex = reader.ReadInt();
					parent.child[c] = waypoints[childIndex];
				}
			}
			
			isReady = true;
			
			return true;
		}
		
		//マスタから読み込んだ情報を解放する。
		public void Unload()
		{
			waypoints = new WayPoint[0];
		}
		
		/* ルート検索関数 */
		/* 開始地点と終了地点の座標（任意）を渡すと、そこに到達するまでの道のりに含まれるwaypointを取得する。*/
		public bool GetRoute( Vector3 start, int index, float bodySize, out List<Vector3> ret )
		{
			// Uses the waypoint at index as the end point; index must be within the loaded array.
			return GetRoute( start, waypoints[index].position, bodySize, out ret );
		}
		
		//waypointの座標を取得する。
		public bool GetRoute( Vector3 start, Vector3 end, float bodySize, out List<Vector3> ret )
		{
			ret = new List<Vector3>();
			if( !isReady )
			{
				return false;
			}

			List<RouteNode> openList = new List<RouteNode>();
			List<RouteNode> closeList = new List<RouteNode>( waypoints.Length );
			
			//ゴール地点に近いWayPointを探す。（ゴールはWayPointに含まれるとは限らない）
			WayPoint goalWay = null;
			float goalDiff = float.MaxValue;
			
			//スタート地点に近いWayPoint
			int startWay = -1;
			float startDiff = float.MaxValue;
			
			// Every waypoint is tested against both ends, so each search costs two sphere casts
			// per waypoint before A* starts.
			for( int n = 0; n < waypoints.Length; ++n )
			{
				WayPoint wp = waypoints[n];

				if( this.IsConnected( start, wp.position, bodySize ) ){
					float diff = Vector3.Distance(wp.position, start );
					if( diff < startDiff )
					{
						startWay = n;
						startDiff = diff;
					}
				}
				
				if( this.IsConnected( end, wp.position, bodySize ) ){
					float diff = Vector3.Distance(wp.position, end );
					if( diff < goalDiff )
					{
						goalWay = wp;
						goalDiff = diff;
					}
				}
			}
			
			//スタート地点かゴール地点からウェイポイントが探知できない場合は探知失敗。
			if( goalWay == null )
			{
				return false;
			}
			
			//スタート値のオープンリスト登録
			if( startWay != -1 )
			{
				OpenListInsert( ref openList, null, waypoints[ startWay ], start, end );
			}
			else
			{
				return false;
			}
			
			RouteNode endPoint = null;
			
			while( openList.Count > 0 )
			{
				// Pops the lowest total; the goal test happens when a node is removed, not when it
				// is inserted.
				RouteNode node = openList[0];
				openList.RemoveAt(0);
				
				//ゴールなら計算終了
				if( goalWay.index == node.baseNode.index )
				{
					endPoint = node;
					break;
				}
				
				//検索済みかチェックする
				bool isAlready = false;
				
				for( int n = 0; n < closeList.Count; ++n )
				{
					// A waypoint is expanded at most once; later copies of it are skipped.
					if( closeList[n].baseNode.index == node.baseNode.index )
					{
						//同じwaypointがクローズリストにあったらスキップ。
						isAlready = true;
						break;
					}
				}
				
				//クローズリストに無いならオープンリストを生成する
				if( isAlready )
				{
					continue;
				}
				
				closeList.Add( node );
				
				for( int n = 0; n < node.baseNode.child.Length; ++n )
				{
					WayPoint openNode = node.baseNode.child[n];
					OpenListInsert( ref openList, node, openNode, start, end );
				}
			}
			
			if( endPoint != null )
			{
				for( RouteNode rn = endPoint; rn != null; rn = rn.parentNode )
				{
					// Inserting at the front turns the parent chain into start-to-goal order.
					ret.Insert( 0, rn.baseNode.position );
				}
			}
			else
			{
				return false;
			}

			//開始地点から２番目のwaypointへ直接通行可能なら、先頭のwaypointは回り道になるので削除する。
			if( ret.Count >= 2 )
			{
				if( IsConnected( start, ret[1], bodySize ) )
				{
					ret.RemoveAt(0);
				}
				//通行できない場合は、先頭と２番目のwaypointの中間点へ通行可能なら、先頭をその中間点に置き換える。
				else
				{
					Vector3 middle = (ret[0] + ret[1])/2;
					if( IsConnected( start, middle, bodySize ) )
					{
						ret[0] = middle;
					}
				}
			}
			
			//ゴール地点から最後から２番目のwaypointへ通行可能なら、最後のwaypointを削除する。
			if( ret.Count >= 2 && IsConnected( end, ret[ret.Count - 2 ], bodySize ) )
			{
				ret.RemoveAt(ret.Count - 1);
			}
			
			//waypointが１つで、開始地点からの距離がゴールまでの距離より遠い場合は、そのwaypointを削除する。
			if( ret.Count == 1 )
			{
				Vector3 goalVector = end - start;
				if( ( ret[0] - start ).sqrMagnitude > goalVector.sqrMagnitude )
				{
					ret.RemoveAt(0);
				}
			}
			
			// The exact end is always last, so any successful result holds at least one point.
			ret.Add (end);
			
			return true;
		}
	}
}
