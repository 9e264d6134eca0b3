/*
 * Decodes the field-entry reply: whether entry succeeded, the map and channel IDs, three
 * permission flags and a set of entry flags. These are keyed by codes 221, 17 and 0 to 4.
 */
using System;

namespace Briletro
{
	public class EnterFieldEvent : EventPacketBase
	{
		public EnterFieldEvent()
		{
		}
		public override EventCode GetEventCode()
		{
			return EventCode.EnterField;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int paramCount = reader.ReadParameterCount();
			for (int i = 0; i < paramCount; ++i)
			{
				switch (reader.ReadParameterCode())
				{
					case 221:
						entered = reader.ReadBool();
						break;
					case 17:
						mapId = reader.ReadPackInt32();
						break;
					case 0:
						// Code 0 means channelId here but a GM flag in ChatEvent, so a code has
						// meaning only within one event.
						this.channelId = reader.ReadPackInt32();
						break;
					case 1:
						this.EnableEnterRoom = reader.ReadBool();
						break;
					case 2:
						this.allowJobChangeAnywhere = reader.ReadBool();
						break;
					case 3:
						this.sendOtherPartner = reader.ReadBool();
						break;
					case 4:
						// Flags arrives as a packed integer and is cast straight to
						// EnterFieldFlag, keeping every bit the sender set.
						this.Flags = (EnterFieldFlag)reader.ReadPackInt32();
						break;
					default:
						reader.SkipParameter();
						break;
				}
			}
		}

		public bool entered;
        public int mapId;
        public int channelId;
        /// <summary>
        /// ルームに入られることが可能であるか
        /// </summary>
        public bool EnableEnterRoom;
        /// <summary>
        /// どこでもジョブチェンジ可能か
        /// </summary>
        public bool allowJobChangeAnywhere;
        public bool sendOtherPartner;
        /// <summary>
        /// フィールド進入フラグ(複数種指定可能なのでbitで持つ)
        /// </summary>
        public EnterFieldFlag Flags;
	}
}
