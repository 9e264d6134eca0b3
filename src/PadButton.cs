/*
 * Each button is a distinct power of two, so a set of held buttons fits in one int with bitwise
 * OR, e.g. Up | Circle = 33.
 */
namespace Briletro {
    public enum PadButton {
        None = 0,
        Up = 1,
        Right = 2,
        Down = 4,
        Left = 8,

        Triangle = 16,
        Circle = 32,
        Cross = 64,
        Square = 128,
        
        L1 = 256,
        L2 = 512,
        L3 = 1024,
        R1 = 2048,
        R2 = 4096,
        R3 = 8192,
        
        Select = 16384,
        Start = 32768,
        Home = 65536,
        Back = 131072,
    }
}
