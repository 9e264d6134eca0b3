/*
 * Decodes a level-up event into public fields: base level, experience and status; job id, level
 * and experience; learned skill ids; a skill set limit; an object type; and a ride parameter. Read
 * consumes the event code, then a parameter count, then that many code-value pairs in any order.
 * Each recognized code fills one field. Every other code is skipped so the reader stays aligned
 * for the next pair.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class LevelUpEvent : EventPacketBase
    {
        public int characterId;

        public int afterBaseLevel;

        public int afterBaseExp;

        public int afterBaseNextExp;

        public CharacterStatusBasePacket afterBaseStatus;

        public int afterJobId;

        public int afterJobLevel;

        public int afterJobExp;

        public int afterJobNextExp;

        public int[] learnSkillIds;

        public int maxSkillSetNum;

        public ObjectType objectType;

        public CharacterRideParameter LevelUpRideParameter;

        public override EventCode GetEventCode ()
        {
            return EventCode.LevelUp;
        }

        /// <summary>
        /// Fields whose codes never arrive keep their prior values, which are zero or null on a
        /// fresh instance. If a code is sent twice, the later value is kept.
        /// </summary>
        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                // Each case must consume exactly its own value, because the next iteration reads
                // the following bytes as a parameter code.
                switch (reader.ReadParameterCode ()) {
                case 30:
                    this.characterId = reader.ReadPackInt32 ();
                    break;
                case 51:
                    this.afterBaseLevel = reader.ReadPackInt32 ();
                    break;
                case 40:
                    this.afterBaseExp = reader.ReadPackInt32 ();
                    break;
                case 67:
                    this.afterBaseNextExp = reader.ReadPackInt32 ();
                    break;
                case 225:
                    this.afterBaseStatus = reader.ReadParameterPacket<CharacterStatusBasePacket> ();
                    break;
                case 52:
                    this.afterJobId = reader.ReadPackInt32 ();
                    break;
                case 53:
                    this.afterJobLevel = reader.ReadPackInt32 ();
                    break;
                case 54:
                    this.afterJobExp = reader.ReadPackInt32 ();
                    break;
                case 68:
                    this.afterJobNextExp = reader.ReadPackInt32 ();
                    break;
                case 37:
                    this.learnSkillIds = reader.ReadIntArray ();
                    break;
                case 0:
                    this.maxSkillSetNum = reader.ReadPackInt32 ();
                    break;
                case 1:
                    // The byte is cast without a range check, so an undefined value still becomes
                    // an ObjectType outside its named members.
                    this.objectType = (ObjectType)reader.ReadByte ();
                    break;
                case 2:
                    this.LevelUpRideParameter = reader.ReadParameterPacket<CharacterRideParameter> ();
                    break;
                default:
                    reader.SkipParameter ();
                    break;
                }
            }
        }
    }
}
