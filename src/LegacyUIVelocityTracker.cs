/*
 * Estimates each touch pointer's velocity from a short history of positions. Every tracked pointer
 * keeps a ten-slot ring of positions and times, and all the rings share one write index. Down
 * events write into the current slot, each move batch advances the index and fills the new slot
 * for every pointer, and up events drop the pointer. ComputeVelocity must run after the event
 * batches to refresh the stored velocities that GetVelocity returns.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
	public class LegacyUIVelocityTracker
	{
		private const int HistoryNum = 10;			                        //入力情報の保存最大数
		private const float MaxAgeSeconds = 0.2f;	                        //最大時間(秒)
		
		private List<PointerInfo> _pointerInfos;	                        //指ごとの情報
		private int _currentHistoryIndex;		                            //入力情報の保存場所
		
		/// <summary>
		/// 速度追跡クラス
		/// </summary>
		public LegacyUIVelocityTracker()
		{
			_pointerInfos = new List<PointerInfo>();
			_currentHistoryIndex = 0;
		}

		/// <summary>
		/// ダウン操作処理: ダウン操作イベントを入力情報に記録
		/// </summary>
		public void ProcessDownEvents(List<PointerEventData> events)
		{
			for(int i = 0,imax = events.Count;i < imax;i++) {
				PointerEventData e = events[i];
				// Finds the pointer by id, or starts a new history if the id is unseen. The sample
				// goes into the current slot without advancing the index.
				PointerInfo i0 = null;
				for(int j = 0,jmax = _pointerInfos.Count;j < jmax;j++) {
					PointerInfo i1 = _pointerInfos[j];
					if(i1.pointerId == e.pointerId) {
						i0 = i1;
						break;
					}
				}
				if(i0 == null) {
					i0 = new PointerInfo(e);
					_pointerInfos.Add(i0);
				}

				i0.positions[_currentHistoryIndex] = e.position;
				i0.times[_currentHistoryIndex] = e.clickTime;
			}
		}
		
		/// <summary>
		/// アップ操作処理: アップ操作イベントを入力情報から削除
		/// </summary>
		public void ProcessUpEvents(List<PointerEventData> events)
		{
			for(int i = 0,imax = events.Count;i < imax;i++) {
				PointerEventData e = events[i];
				// Removes only the first entry with this id. Later entries shift down, which
				// changes the indices that GetVelocity(int) accepts.
				for(int j = 0,jmax = _pointerInfos.Count;j < jmax;j++) {
					PointerInfo i0 = _pointerInfos[j];
					if(i0.pointerId == e.pointerId) {
						//離れた指は情報を削除
						_pointerInfos.RemoveAt(j);
						break;
					}
				}
			}
		}

		/// <summary>
		/// 移動操作処理: 移動操作イベントを入力情報に記録
		/// </summary>
		public void ProcessMoveEvents(List<PointerEventData> events)
		{
			//次に保存すべき入力情報のある場所
			int i = (_currentHistoryIndex + 1) % HistoryNum;
			// The ring index is shared by all pointers. Pointers not present in this batch carry
			// their previous position into the new slot, stamped with the current time.
			_currentHistoryIndex = i;//入力情報の保存場所を書き換える
			int prev = (i + HistoryNum - 1) % HistoryNum;
			for(int k = 0,kmax = _pointerInfos.Count;k < kmax;k++) {
				PointerInfo p = _pointerInfos[k];
				p.positions[i] = p.positions[prev];
				p.times[i] = Time.unscaledTime;
			}
			
			for(int j = 0,jmax = events.Count;j < jmax;j++) {
				PointerEventData e = events[j];
				for(int k = 0,kmax = _pointerInfos.Count;k < kmax;k++) {
					PointerInfo i0 = _pointerInfos[k];
					if(i0.pointerId == e.pointerId) {
						i0.positions[i] = e.position;
						i0.times[i] = Time.unscaledTime;
						break;
					}
				}
			}
		}
		
		
		/// <summary>
		/// 速度取得
		/// </summary>
		public Vector2 GetVelocity(int index)
		{
			// index is a position in the tracked list, not a pointerId, and any index out of range
			// returns zero. GetVelocity() therefore reads the earliest-added pointer that is still
			// down.
			return (index < 0 || index >= _pointerInfos.Count) ? Vector2.zero : _pointerInfos[index].velocity;
		}

		/// <summary>
		/// 主な指の速度取得(pointerId[0])
		/// </summary>
		public Vector2 GetVelocity()
		{
			return this.GetVelocity(0);
		}
		
		/// <summary>
		/// 全ての指の速度計算
		/// </summary>
		public void ComputeVelocity()
		{
			for(int i = 0,imax = _pointerInfos.Count;i < imax;i++) {
				ComputeVelocity(_pointerInfos[i]);
			}
		}


		private void ComputeVelocity(PointerInfo info)
		{
			//ここで速度(velocity)を計算する

			//最後に入力された値から順にさかのぼって見ていき、
			//使用できるサンプルの合計数をカウントする
			int h = _currentHistoryIndex;
			// Walks back from the newest slot while each sample is no more than 0.2 s older than
			// the newest, across at most ten slots. h ends on the oldest usable slot, and mh
			// counts the usable samples.
			float offt = info.times[h] - MaxAgeSeconds;
			int mh = 1;
			for(int i = 1; i < HistoryNum;i++) {
				int nexth = (h + HistoryNum - 1) % HistoryNum;
				float nextt = info.times[nexth];
				if(nextt < offt) {
					break;
				}
				h = nexth;
				mh = i + 1;
			}

			//使用できたサンプルの情報から
			
			//最古の情報の位置
			Vector2 m0 = info.positions[h];
			//最古の情報の時間
			float t0 = info.times[h];

			//結果を求める
			Vector2 v = Vector2.zero;
			
			// Each later sample's velocity is measured from the oldest sample and folded in as (v
			// + dv)/2, so later samples weigh more. Samples at 0, 0.1 and 0.2 s with x = 0, 10, 30
			// give dv.x of 100 and then 150, so v.x = 125. A component that is exactly zero counts
			// as unset and is replaced rather than averaged.
			for(int i = 1;i < mh;i++) {
				int ni = (h + i) % HistoryNum;
				
				//最古の情報からの経過時間を取得
				float dt = info.times[ni] - t0;
				
				//経過時間がない場合は次へスキップ
				if(dt <= 0) {
					continue;
				}
				
				//最古の情報から見た移動量
				Vector2 dm = info.positions[ni] - m0;

				//速度
				Vector2 dv = dm / dt;
				
				//スムーズに使えるように処理
				v.x = (v.x == 0) ? dv.x : (v.x + dv.x) * 0.5f;
				v.y = (v.y == 0) ? dv.y : (v.y + dv.y) * 0.5f;
			}
			
			//代入
			info.velocity = v;
		}
		
		
		/// <summary>
		/// 入力情報
		/// </summary>
		private class PointerInfo
		{
			//入力情報グループ
			public int pointerId;			 //指を識別するID
			public Vector2[] positions;		 //位置
			public float[] times;			 //入力時間
			public Vector2 velocity;		 //速度
			
			public PointerInfo(PointerEventData e)
			{
				this.pointerId = e.pointerId;
				this.positions = new Vector2[HistoryNum];
				this.times = new float[HistoryNum];
				this.velocity = Vector2.zero;
			}
		}
	}
}
