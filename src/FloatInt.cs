/*
 * Overlays float f and int i at offset 0, sharing the same bits.
 */
using System.Runtime.InteropServices;

namespace Briletro
{
    [StructLayout(LayoutKind.Explicit)]
    public struct FloatInt
    {
        [FieldOffset(0)]
        public float f;
        [FieldOffset(0)]
        public int i;

    }
}
