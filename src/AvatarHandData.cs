/*
 * Hand armor record type that inherits every armor field and helper unchanged.
 */
using UnityEngine;

namespace Briletro
{
	public class AvatarHandData : AvatarArmorData
	{
		public AvatarHandData()
		{
		}
	}
}
