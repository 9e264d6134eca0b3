/*
 * Holds a graph of maps joined by costed edges, read from a binary file, and finds the cheapest
 * chain of maps between two map IDs. LoadFile requests the file asynchronously, and its callback
 * passes the asset through Load to LoadBinary. LoadBinary builds the nodes array and rewrites each
 * edge's destination from a map ID to an index into that array. GetRoute then runs a
 * lowest-cost-first search over nodes and returns the map IDs from goal back to start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Briletro;

namespace Briletro
{
	public class RouteTableManager
	{
		/* メンバ */
		private RoutePoint[] nodes;
		private IResource routeResource;

		/*********************
		 * public メソッド
		 ********************/
		//初期化
		public RouteTableManager()
		{
		}
		
		//終了処理
		public void Finalization()
		{
			nodes = null;

			ResourceManager.UnloadImmidiate( routeResource );
			routeResource = null;
		}
		
		public bool LoadFile( string fileName )
		{
			// Drops the previous table first, so nodes stays null until the callback parses the
			// new file.
			Finalization();
	
			if( string.IsNullOrEmpty(fileName) )
			{
				return false;
			}

			string filePath = "system/route/" + fileName + ".bin";
			// True here only means the load was requested; nodes is filled later by the callback,
			// and only on success.
			routeResource = ResourceManager.Load( filePath, (param, res, result) => {
				if (result.GetCode() == ResultCode.Success) {
					Load(res);
				}
			});
			
			return true;
		}
		
		public bool Load(UnityEngine.Object res)
		{
			TextAsset textAsset = res as TextAsset;
			if( textAsset == null )
			{
				Unload();
				return false;
			}
			
			return LoadBinary( textAsset.bytes );
		}
		
		public bool LoadBinary(byte[] data)
		{
			ByteArrayInputStream reader = new ByteArrayInputStream( data );

			// Header: an ignored int, then the node format version, which must be 1.
			reader.ReadInt();		// version
			int nodeVersion = reader.ReadInt();	// variation(ノードのフォーマットバージョン)
			if( nodeVersion != 1 )
			{
				Unload();	// サポートされていないバージョンのため読み込み不可能
				return false;
			}
			
			// Each record is an int map ID, a byte travel type, a byte cost (0 to 255) and an int
			// destination map ID.
			int routeCount = reader.ReadInt();
			List<RoutePoint> routeList = new List<RoutePoint>();
			RoutePoint currentPoint = null;
			int currentId = 0;// ID=0は存在しない前提
			List<RouteParameter> nextList = new List<RouteParameter>();
			for( int i = 0; i < routeCount; ++i )
			{
				int mapId = reader.ReadInt();
				// Records join one RoutePoint only while consecutive records share a map ID, so a
				// map's edges must be adjacent in the file.
				if( currentId != mapId )
				{
					// IDが変わった場合一度nextを登録する
					currentId = mapId;
					if( currentPoint != null )
					{
						currentPoint.next = nextList.ToArray();
						nextList.Clear();
					}
					currentPoint = new RoutePoint();
					routeList.Add( currentPoint );
					currentPoint.mapID = mapId;
				}
				
				RouteParameter param = new RouteParameter();
				param.type = (RouteParameter.ProcessType)reader.ReadByte();
				param.cost = reader.ReadByte();
				param.nextWaypointID = reader.ReadInt();
				nextList.Add( param );
			}
			
			if( currentPoint != null )
			{
				currentPoint.next = nextList.ToArray();
				// 遷移先のみのマップも経路の終点として登録する
				for( int j = 0; j < routeList.Count; ++j )
				{
					foreach( RouteParameter rpa in routeList[j].next )
					{
						int nextId = rpa.nextWaypointID;
						if( !routeList.Exists( p => p.mapID == nextId ) )
						{
							RoutePoint endOnly = new RoutePoint();
							endOnly.mapID = nextId;
							endOnly.next = new RouteParameter[0];
							routeList.Add( endOnly );
						}
					}
				}
				nodes = routeList.ToArray();
				
				foreach( RoutePoint rp in nodes )
				{
					foreach( RouteParameter rpa in rp.next )
					{
						// IDが読み込まれているので、indexへ置き換え
						rpa.nextWaypointID = GetNodeIndex( rpa.nextWaypointID );
					}
				}
			}
			else
			{
				// A file with no records yields an empty graph, still reported as success.
				nodes = new RoutePoint[0];
			}
			
			return true;
		}
		
		//マスタから読み込んだ情報を解放する。
		public void Unload()
		{
			nodes = new RoutePoint[0];
		}
		
		/* ルート検索関数 */
		public bool GetRoute( int beginMapID, int endMapID,  out List<int> ret )
		{
			ret = new List<int>();

			//初期地点と終点が同じ場合は終点だけを含むリストとして返す。
			if( beginMapID == endMapID )
			{
				ret.Add( endMapID );
				return true;
			}

			List<RoutePointNode> openList = new List<RoutePointNode>();
			List<RoutePointNode> closeList = new List<RoutePointNode>( nodes.Length );
			
			// An unknown start map fails with an empty list; an unknown goal runs the search until
			// the open list is exhausted and then fails.
			int wayID = GetNodeIndex( beginMapID );
			if( wayID == -1 )
			{
				return false;	//不正ID
			}
			
			RoutePointNode start = new RoutePointNode();
			start.basePoint = nodes[wayID];
			start.parentNode = null;
			start.totalCost = 0;
			// Only the start's neighbours go into the open list; the start node itself is not
			// added to closeList.
			AddOpenList( start, openList );
			
			RoutePointNode endPoint = null;
			
			while( openList.Count > 0 )
			{
				// The cheapest pending node is taken each time, so the goal is reached along its
				// lowest-cost path. Example: A to B cost 3, A to C cost 1, C to B cost 1: C (1)
				// comes first, then B via C (2) before B direct (3), giving [B, C, A].
				RoutePointNode node = GetOpendListNode( openList );
				//ゴールなら計算終了
				if( node.basePoint.mapID == endMapID )
				{
					endPoint = node;
					break;
				}
				
				//検索済みかチェックする
				bool isAlready = false;
				foreach(RoutePointNode rn in closeList)
				{
					// RoutePoint does not override Equals, so this compares references; every
					// search node for one map shares the same nodes entry.
					if( rn.basePoint.Equals( node.basePoint ) )
					{
						//同じwaypointがクローズリストにあったらスキップ。
						isAlready = true;
						break;
					}
				}
				if( isAlready )
				{
					continue;
				}
				
				closeList.Add( node );
				AddOpenList( node, openList );
			}
			
			if( endPoint == null )
			{
				return false;
			}
			
			// Walking parents from the goal yields the goal first and the start last.
			for( RoutePointNode rn = endPoint; rn != null; rn = rn.parentNode )
			{
				ret.Add( rn.basePoint.mapID );
			}
			
			return true;
		}
		
		/* ノードをオープンリストへ入れる */
		private void AddOpenList( RoutePointNode node, List<RoutePointNode> openList )
		{
			for( int i = 0; i < node.basePoint.next.Length; ++i )
			{
				RoutePointNode newNode = new RoutePointNode();
				// nextWaypointID is an index into nodes by now; costs add up along the path.
				newNode.basePoint = nodes[ node.basePoint.next[i].nextWaypointID ];
				newNode.parentNode = node;
				newNode.totalCost = node.totalCost + node.basePoint.next[i].cost;
				openList.Add( newNode );
			}
		}
		
		private RoutePointNode GetOpendListNode( List<RoutePointNode> openList )
		{
			RoutePointNode ret = null;
			int totalCost = int.MaxValue;
			
			for( int i = 0; i < openList.Count; ++i )
			{
				// Strict comparison keeps the earliest added node among equal costs.
				if( openList[i].totalCost < totalCost )
				{
					ret = openList[i];
					totalCost = openList[i].totalCost;
				}
			}
			
			openList.Remove( ret );
			
			return ret;
		}
		
		/// <summary>
		/// Returns the index of the first node with that map ID, or -1.
		/// </summary>
		private int GetNodeIndex( int beginMapID )
		{
			for( int i = 0; i < nodes.Length; ++i )
			{
				if( nodes[i].mapID == beginMapID )
				{
					return i;
				}
			}
			
			return -1;	//ない
		}
	}
}
