namespace Briletro
{
    /// <summary>
    /// 　64ビット値の構造体
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
    public struct DoubleLong
    {
        /// <summary>
        /// double
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(0)]
        public double d;

        /// <summary>
        /// long
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(0)]
        public long l;
    }
}
