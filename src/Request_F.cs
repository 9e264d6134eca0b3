/*
 * Serializes field buff, fishing and friend requests. FieldBuffList and FishingList send no
 * parameters, and the rest emit code/value pairs after a count that matches them. Most friend
 * requests have a parameterless constructor and public fields that the caller fills in before
 * Write, so any field left unset is sent as its default, 0 for ints. In the friend requests, code
 * 1 is the friend id and code 2 the partner id. Code 10 carries text in both the mood and talk
 * requests.
 */
namespace Briletro
{
    public class FieldBuffListReq : RequestPacketBase
    {
        public FieldBuffListReq()
        {
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.FieldBuffList;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(0);
        }
    }
    public class FieldBuffStartReq : RequestPacketBase
    {
        public long uniqueItemId;
        /// <summary>
        /// The constructor's uniqueId is stored as uniqueItemId and sent as a long under code 1.
        /// </summary>
        public FieldBuffStartReq(long uniqueId)
        {
            this.uniqueItemId = uniqueId;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.FieldBuffStart;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(1);
            writer.WriteParameterCode(1);
            writer.WriteLong(uniqueItemId);
        }
    }
    public class FishingListReq : RequestPacketBase
    {
        public FishingListReq()
        {
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.FishingList;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            // FishingListReq, like FieldBuffListReq, sends only its request code and a zero count.
            writer.WriteParameterCount(0);
        }
    }
    public class FriendAttractReq : RequestPacketBase
    {
        public int PartnerId;
        public FriendAttractReq(int PartnerId)
        {
            // The partner id goes under code 2, the same partner slot used in FriendRelationReq
            // and FriendTalkReq.
            this.PartnerId = PartnerId;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.FriendAttract;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(1);
            writer.WriteParameterCode(2);
            writer.WriteInt(PartnerId);
        }
    }
    public class FriendMakeAlreadyReadReq : RequestPacketBase
    {
        /// <summary>
        /// FriendId must be assigned after construction, or it is sent as 0.
        /// </summary>
        public int FriendId;
        public FriendMakeAlreadyReadReq()
        {
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.FriendMakeAlreadyRead;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(1);
            writer.WriteParameterCode(1);
            writer.WriteInt(FriendId);
        }
    }
    public class FriendMoodChangeReq : RequestPacketBase
    {
        /// <summary>
        /// The mood is set once by the constructor and sent as a string under code 10.
        /// </summary>
        public string Mood;
        public FriendMoodChangeReq(string mood)
        {
            this.Mood = mood;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.FriendMoodChange;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(1);
            writer.WriteParameterCode(10);
            writer.WriteString(Mood);
        }
    }
    public class FriendPastLogReq : RequestPacketBase
    {
        public int FriendId;
        /// <summary>
        /// Sent as a nested parameter packet under code 16, between the int friend id under 1 and
        /// the int limit under 17.
        /// </summary>
        public DateTimePacket UpperLimitTime;
        public int MaxAcquireNumber;
        public FriendPastLogReq()
        {
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.FriendPastLog;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            // The count of 3 matches the friend id, time limit and acquire limit pairs below.
            writer.WriteParameterCount(3);
            writer.WriteParameterCode(1);
            writer.WriteInt(FriendId);
            writer.WriteParameterCode(16);
            writer.WriteParameterPacket(UpperLimitTime);
            writer.WriteParameterCode(17);
            writer.WriteInt(MaxAcquireNumber);
        }
    }
    public class FriendRelationReq : RequestPacketBase
    {
        public int FriendId;
        public int PartnerId;
        /// <summary>
        /// Narrowed to a byte when written, so FriendState values must fit in 0–255.
        /// </summary>
        public FriendState NewState;
        /// <summary>
        /// The caller fills in the public fields, which are sent as friend id (1), partner id (2)
        /// and new state (3).
        /// </summary>
        public FriendRelationReq()
        {
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.FriendRelation;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(3);
            writer.WriteParameterCode(1);
            writer.WriteInt(FriendId);
            writer.WriteParameterCode(2);
            writer.WriteInt(PartnerId);
            writer.WriteParameterCode(3);
            writer.WriteByte((byte)NewState);
        }
    }
    public class FriendTalkReq : RequestPacketBase
    {
        public int FriendId;
        /// <summary>
        /// Both FriendId and PartnerId are sent. The message follows under code 10, the same code
        /// FriendMoodChangeReq uses for its mood text.
        /// </summary>
        public int PartnerId;
        public string Message;
        public FriendTalkReq()
        {
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.FriendTalk;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(3);
            writer.WriteParameterCode(1);
            writer.WriteInt(FriendId);
            writer.WriteParameterCode(2);
            writer.WriteInt(PartnerId);
            writer.WriteParameterCode(10);
            writer.WriteString(Message);
        }
    }
    public class FriendUnreadLogReq : RequestPacketBase
    {
        public int FriendId;
        /// <summary>
        /// The caller must set both values, because an unset int is written as 0.
        /// </summary>
        public int MaxAcquireNumber;
        public FriendUnreadLogReq()
        {
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.FriendUnreadLog;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(2);
            writer.WriteParameterCode(1);
            writer.WriteInt(FriendId);
            // The acquire limit uses code 18 here, while FriendPastLogReq sends its limit under
            // 17.
            writer.WriteParameterCode(18);
            writer.WriteInt(MaxAcquireNumber);
        }
    }
}
