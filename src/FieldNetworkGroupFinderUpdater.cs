/*
 * Bridges the field's group finder info list to the shared receiver. The list runs its received
 * events through a private adapter that routes each one by its operation code. Update returns the
 * list's result unchanged, and IsEventReceived lets a caller check for pending events first.
 */
namespace Briletro
{
	public class FieldNetworkGroupFinderUpdater
	{
		private class GroupFinderEventReceiver : IGroupFinderEventReceiver
		{
			private FieldNetworkReceiver netReceiver;

			public GroupFinderEventReceiver(FieldNetworkReceiver inNetReceiver)
			{
				netReceiver = inNetReceiver;
			}

			public bool OnRecvGroupFinderEvent(GroupFinderEvent packet)
			{
				switch (packet.Operation)
				{
				case GroupFinderOperationCode.EntryGroupFinder:
					return netReceiver.OnRecvGroupFinderEntryApply(packet);
				case GroupFinderOperationCode.EntryCancel:
					return netReceiver.OnRecvGroupFinderEntryCancel(packet);
				case GroupFinderOperationCode.GroupStateInfo:
					return netReceiver.OnRecvGroupFinderStateInfo(packet);
				// Any other operation is reported back as false without reaching the receiver.
				default:
					return false;
				}
			}
		}

		private GroupFinderInfoList groupFinderInfoList;

		private GroupFinderEventReceiver groupFinderReceiver;

		public FieldNetworkGroupFinderUpdater(FieldMain inFieldMain, FieldNetworkReceiver inNetReceiver)
		{
			// The list reference is taken once here, so later calls keep using this instance.
			groupFinderInfoList = inFieldMain.groupFinderInfoList;
			groupFinderReceiver = new GroupFinderEventReceiver(inNetReceiver);
		}

		public bool IsEventReceived()
		{
			return groupFinderInfoList.HasGroupFinderEvent();
		}

		public bool Update()
		{
			bool result = groupFinderInfoList.ExecuteRecvEvent(groupFinderReceiver);
			return result;
		}
	}
}
