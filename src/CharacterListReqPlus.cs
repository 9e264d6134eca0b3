/*
 * Same shape as the plain character-list request, but under the CharacterListPlus request code,
 * with an AuthReqParameterPlus packet under code 200.
 */
using Briletro;

namespace Briletro
{
    public class CharacterListReqPlus : RequestPacketBase
    {
        /// <summary>
        /// The field is private and set only by the constructor, so the auth packet cannot be
        /// swapped after construction.
        /// </summary>
        AuthReqParameterPlus AuthParam;//新しい奴で

        public CharacterListReqPlus(AuthReqParameterPlus auth)
        {
            AuthParam = auth;

        }

        public override RequestCode GetRequestCode()
        {
            return RequestCode.CharacterListPlus;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(1);
            writer.WriteParameterCode(200); writer.WriteParameterPacket(AuthParam);
        }
    }
}
