/*
 * Type tags for serialized values. They start at Byte 1, so 0 matches no member, run through ULong
 * 13, and ParameterPacket is set apart at 80.
 */
namespace Briletro
{
    public enum NetworkSerializeType
    {
        Byte = 1,
        Short,
        Int,
        Long,
        Float,
        Double,
        Bool,
        String,
        ArrayID,
        SByte,
        UShort,
        UInt,
        ULong,
        ParameterPacket = 80,
    }
}
