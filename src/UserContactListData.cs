// The players met lately (duel, trade), kept in the save data. AddContact comes with ContactListDataElement.
namespace Briletro
{
	public partial class UserContactListData
	{
	}
}
