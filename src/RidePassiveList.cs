/*
 * Keeps a ride packet's HavePassiveSkills. FromPacket clears the list before copying, so each
 * packet replaces the previous contents.
 */
using System.Collections.Generic;

namespace Briletro
{
	public class RidePassiveList
	{
		public List<int> passiveList = new List<int> ();

		public RidePassiveList ()
		{
		}

		public void FromPacket (CharacterRideParameter packet)
		{
			passiveList.Clear ();
			passiveList.AddRange (packet.HavePassiveSkills);
		}

		public bool HasPassive ()
		{
			return passiveList.Count > 0;
		}
	}
}
