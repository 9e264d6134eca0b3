/*
 * Hands out sequential animation ids to LegacyUIView instances, counting up from the constructor's
 * start value and returning the same id again for a view already registered.
 */
using Briletro;

namespace Briletro
{
	public class CharacterCreateUIAnimationList
	{
		private int _animationId;

		private class UIAnimationPair
		{
			public LegacyUIView view;
			public int animationId;
		}

		private System.Collections.Generic.List< UIAnimationPair > _animations = new System.Collections.Generic.List< UIAnimationPair >();

		public CharacterCreateUIAnimationList( int start )
		{
			_animationId = start;
		}

		/// <summary>
		/// With start 10, the first view gets 10, a second view gets 11, and the first view asking
		/// again still gets 10.
		/// </summary>
		public int CreateAnimationId( LegacyUIView view )
		{
			int animationId = GetAnimationId( view );
			if( -1 == animationId )
			{
				animationId = _animationId++;
				UIAnimationPair animation = new UIAnimationPair();
				animation.view = view;
				animation.animationId = animationId;
				_animations.Add( animation );
			}
			return animationId;
		}

		/// <summary>
		/// Does a linear search by reference equality and returns -1 when the view is not
		/// registered.
		/// </summary>
		public int GetAnimationId( LegacyUIView view )
		{
			for( int i = 0, max = _animations.Count; i < max; ++i )
			{
				UIAnimationPair animation = _animations[ i ];
				if( animation.view == view )
				{
					return animation.animationId;
				}
			}
			return -1;
		}
	}
}
