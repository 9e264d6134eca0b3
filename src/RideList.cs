// The mounts the user owns (UserData.rideList), filled from the server's CharacterRideEvent list.
using System.Collections.Generic;

namespace Briletro
{
	public class RideList
	{
		/// <summary>
		/// One status per mount from the last packet that carried a list.
		/// </summary>
		private List<CharacterRideStatus> _statusList = new List<CharacterRideStatus>();
		/// <summary>
		/// True if any entry in the last packet had IsRiding. IsRiding also requires an active
		/// mount.
		/// </summary>
		private bool _isRiding;

		// 一覧をサーバーから取り直す必要があるか (最初の受信まで true)
		public bool needUpdate = true;
		// 騎乗できる場所か (禁止する側が false にする)
		public bool allowRiding = true;
		// 騎乗開始の予約 (0 = 予約なし)
		public int reservedRideMasterId;
		// 騎乗に登録されている騎獣 (なければ null)
		public CharacterRideStatus activeRideStatus;

		public void FromPacket(CharacterRideEvent packet)
		{
			// A packet without a list changes nothing, and needUpdate keeps its value.
			if (packet.RideCharacters == null)
			{
				return;
			}
			// Everything is reset before rebuilding, so mounts missing from the packet drop out.
			_statusList.Clear();
			activeRideStatus = null;
			_isRiding = false;
			foreach (var p in packet.RideCharacters)
			{
				var status = new CharacterRideStatus();
				status.rideMasterId = p.MountId;
				status.level = p.Level;
				status.exp = p.Exp;
				status.limitBreakCount = p.LimitBreak;
				status.nowAvatarLookId = p.NowLookId;
				status.openLookIds = p.OpenLookIds;
				status.isActive = p.IsActive;
				_statusList.Add(status);
				if (p.IsActive)
				{
					// If several entries are active, the last one in the packet wins.
					activeRideStatus = status;
				}
				_isRiding |= p.IsRiding;
			}
			needUpdate = false;
		}

		public bool TryGetRideStatus(int rideMasterId, out CharacterRideStatus rideStatus)
		{
			// Find returns the first match, or null when the id isn't listed.
			rideStatus = _statusList.Find(s => s.rideMasterId == rideMasterId);
			return rideStatus != null;
		}

		// 騎乗中か
		public bool IsRiding()
		{
			return _isRiding && activeRideStatus != null;
		}

		// 騎乗に登録された騎獣があるか
		public bool IsRideActive()
		{
			return activeRideStatus != null;
		}
	}
}
