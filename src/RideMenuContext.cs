/*
 * Groups field context, messages, player status, master, save and user data in one holder.
 */
using UnityEngine;

namespace Briletro
{
	public class RideMenuContext
	{
		public FieldContext fieldContext;
		public FieldMessageResource messageResource;
		public CharacterStatus playerStatus;
		public MasterDatas masterDatas;
		public SaveData saveData;
		public UserData userData;
	}
}
