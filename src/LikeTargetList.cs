/*
 * Remembers recently liked character ids for 60 seconds each: AddTarget adds an id or restarts its
 * timer, Update subtracts elapsed time and drops expired entries, and IsContains checks
 * membership.
 */
using System.Collections.Generic;


namespace Briletro
{
	public class LikeTargetList
	{
		private class LikeTarget
		{
			public int characterId;
			public float limitTime;
		}

		private List<LikeTarget> _targets = new List<LikeTarget>();

		private const float LimitTime = 60.0f;		// 有効時間（エラーを考慮して少しながめに）


		public void Update( float deltaTime )
		{
			// Walks backward so RemoveAt does not shift entries not yet visited.
			for( int i = _targets.Count - 1; i >= 0; --i ) {
				LikeTarget target = _targets[i];
				target.limitTime -= deltaTime;
				if( target.limitTime <= 0.0f ) {
					_targets.RemoveAt( i );
				}
			}
		}

		public void AddTarget( int targetId )
		{
			LikeTarget data = GetTarget( targetId );
			if( data == null ) {
				data = new LikeTarget();
				data.characterId = targetId;
				_targets.Add( data );
			}
			data.limitTime = LimitTime;
		}

		public bool IsContains( int targetId )
		{
			return GetTarget( targetId ) != null;
		}

		private LikeTarget GetTarget( int targetId )
		{
			for( int i = 0, n = _targets.Count; i < n; i++ ) {
				LikeTarget data = _targets[i];
				if( data.characterId == targetId ) {
					return data;
				}
			}
			return null;
		}
	}
}
