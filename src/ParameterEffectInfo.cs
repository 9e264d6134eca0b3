/*
 * Value struct describing one effect occurrence; assigning it copies every field, including the
 * type.
 */
namespace Briletro {
    public struct ParameterEffectInfo {
        public ParameterEffectType type;
        public int index; //PCのインデクス
        public int groupId1;
        public int groupId2;
        public int value1;
        public int value2;
        public bool critical;
        public bool weak;
    }
}
