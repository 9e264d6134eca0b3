/*
 * Compile-time constants, so any caller embeds these numbers when it is built.
 */
namespace Briletro {
    public static class NpcConstant {
        public const int MARKET_A = 102005;
        public const int MARKET_B = 201301;
        public const int MARKET_C = 301301;
    }
}
