// The players met lately (duel, trade), kept in the save data. AddContact comes with ContactListDataElement.
using System;
using System.Collections.Generic;

namespace Briletro
{
	public partial class UserContactListData
	{
		private List<ContactListDataElement> _contacts = new List<ContactListDataElement>();

		// A partner already listed is updated in place, so each partner appears once with the latest meeting.
		public void AddContact(int partnerId, string name, ContactListDataElement.ContactType type, DateTime lastPlayTime)
		{
			ContactListDataElement element = _contacts.Find(e => e.PartnerId == partnerId);
			if (element == null)
			{
				_contacts.Add(new ContactListDataElement(partnerId, name, type, lastPlayTime));
				return;
			}
			element.Name = name;
			element.Type = type;
			element.LastPlayTime = lastPlayTime;
		}
	}
}
