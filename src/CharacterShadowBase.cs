/*
 * Abstract contract for a Character's shadow: set up from a GameObject array and free-index list,
 * release into that list, update, report use and toggle visibility.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Briletro
{
	public abstract class CharacterShadowBase
	{
		public Character	character;

		public abstract bool IsUsed();
		public abstract void Initialization( GameObject[] list, List<int> free );
		public abstract void Finalization( List<int> free );
		public abstract void Update();
		public abstract void SetVisible( bool b );
	}
}
