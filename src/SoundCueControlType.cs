/*
 * Two-member int enum where PreferLast is 0, so default values read as PreferLast.
 */
using UnityEngine;

namespace Briletro
{
	public enum SoundCueControlType : int
	{
		PreferLast,
		PreferFirst
	}
}
