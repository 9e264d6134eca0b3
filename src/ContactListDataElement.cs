/*
 * Plain record of one recent contact, filled once by the constructor; its fields stay public and
 * can be changed afterwards.
 */
using System;

namespace Briletro
{
	/// <summary>
	/// 最近関わった相手(コンタクト)の1件: 相手のキャラクターID、名前、関わり方、その時刻。
	/// </summary>
	public class ContactListDataElement
	{
		public enum ContactType
		{
			/// <summary>
			/// Each entry records how the contact happened: a duel or a trade.
			/// </summary>
			DUEL,					// 決闘した
			KomayaTradeHistory,		// 取引した
		}

		public int PartnerId;
		public string Name;
		public ContactType Type;
		public DateTime LastPlayTime;

		public ContactListDataElement(int partnerId, string name, ContactType type, DateTime lastPlayTime)
		{
			PartnerId = partnerId;
			Name = name;
			Type = type;
			LastPlayTime = lastPlayTime;
		}
	}
}
