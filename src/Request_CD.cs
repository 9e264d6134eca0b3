/*
 * Serializes character creation and item customization requests. CreateCharacterReq and
 * CreateCharacterReqPlus write the same three pairs in the same order: the auth parameter under
 * 200, the name under 91 and the avatar packet under 154. They differ only in the auth parameter
 * type and the request code. CustomizeReq sends an array of ItemCustom packets under code 241.
 */
namespace Briletro
{
    public class CreateCharacterReq : RequestPacketBase
    {
        public AuthReqParameter AuthParam;
        public string playerName;
        public HumanAvatarPacket humanAvatar;
        public CreateCharacterReq(string playerName, HumanAvatarPacket humanAvatar, AuthReqParameter auth)
        {
            this.playerName = playerName;
            this.humanAvatar = humanAvatar;
            AuthParam = auth;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.CreateCharacter;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(3);
            writer.WriteParameterCode(200);
            // Code 200 holds a nested parameter packet here, while several equip and compose
            // requests use 200 for a plain identifier string. A code only has meaning within one
            // request.
            writer.WriteParameterPacket(AuthParam);
            writer.WriteParameterCode(91);
            writer.WriteString(playerName);
            writer.WriteParameterCode(154);
            writer.WriteParameterPacket(humanAvatar);
        }
    }
    public class CreateCharacterReqPlus : RequestPacketBase
    {
        public AuthReqParameterPlus AuthParam;
        public string PlayerName;
        public HumanAvatarPacket humanAvatar;
        /// <summary>
        /// The constructor parameter PlayerName shadows the field, which is why the assignment
        /// needs the this. qualifier.
        /// </summary>
        public CreateCharacterReqPlus(string PlayerName, HumanAvatarPacket humanAvatar, AuthReqParameterPlus auth)
        {
            this.PlayerName = PlayerName;
            this.humanAvatar = humanAvatar;
            AuthParam = auth;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.CreateCharacterPlus;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(3);
            writer.WriteParameterCode(200);
            writer.WriteParameterPacket(AuthParam);
            writer.WriteParameterCode(91);
            writer.WriteString(PlayerName);
            writer.WriteParameterCode(154);
            writer.WriteParameterPacket(humanAvatar);
        }
    }
    public class CustomizeReq : RequestPacketBase
    {
        /// <summary>
        /// The constructor does not set this. Assign it before calling Write, or reading its Length
        /// throws NullReferenceException. The whole array is written, from index 0 to Length.
        /// </summary>
        public ItemCustom[] customData;
        public CustomizeReq()
        {
        }

        public override RequestCode GetRequestCode()
        {
            return RequestCode.Customize;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(1);
            writer.WriteParameterCode(241);
            writer.WriteParameterPacketArray<ItemCustom>(customData, 0, customData.Length);
        }
    }
}
