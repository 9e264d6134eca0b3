/*
 * Holds shared casino constants and converts between chip types, bet types and medal amounts.
 * GetBetPatternByMedalNum breaks an amount into per-type chip counts with a greedy largest-first
 * pass, and GetMinBetChipCountByMedalNum adds up that pattern. Both rely on GetValueByChipType for
 * the worth of each type index 0..3.
 */
using UnityEngine;

namespace Briletro
{
    public static class CasinoUtility
    {
        public const int MaxBet = 5000;

        public static readonly Vector3 SecretRoomCenterPos = new Vector3(-317.0f, 0.0f, -10.0f);

        /// <summary>
        /// Returns 5, 5, 4 and 999 for the four chip types and -1 for any other type; the first
        /// three equal the ratio of each chip's value to the next larger one (5/1, 25/5, 100/25).
        /// </summary>
        public static int GetUpperShiftCountByCasinoChipType(CasinoChipType type)
        {
            int upperNum = -1;

            switch (type)
            {
                case CasinoChipType.Chip_1:
                    upperNum = 5;
                    break;
                case CasinoChipType.Chip_5:
                    upperNum = 5;
                    break;
                case CasinoChipType.Chip_25:
                    upperNum = 4;
                    break;
                case CasinoChipType.Chip_100:
                    upperNum = 999;
                    break;
            }
            return upperNum;
        }

        /// <summary>
        /// 配当数から、必要なチップ
        /// </summary>
        public static int[] GetBetPatternByMedalNum(int medalNum)
        {
            // Index i counts chips of type (CasinoChipType)i; an amount of 0 leaves all four at
            // zero.
            int[] betPattern = new int[4];

            // Walks from the highest index down, taking as many of each chip as fit before moving
            // to a smaller one. With indices 0..3 worth 1, 5, 25 and 100, the amount 137 becomes
            // one 100, one 25, two 5s and two 1s, giving {2, 2, 1, 1}.
            for (int i = 4 - 1; 0 <= i; i--)
            {
                var value = GetValueByChipType((CasinoChipType)i);

                while (value <= medalNum)
                {
                    medalNum -= value;
                    betPattern[i]++;
                }
            }
            return betPattern;
        }

        /// <summary>
        /// 配当数から、掛け金の数を取得（1,5,25,100のチップ配列を取得して、それらの合計を返す）
        /// </summary>
        public static int GetMinBetChipCountByMedalNum(int medalNum)
        {
            // For 137 this adds {2, 2, 1, 1} to 6 chips; because each value divides the next, the
            // greedy pattern is also the smallest possible count.
            int[] betPattern = GetBetPatternByMedalNum(medalNum);

            int count = 0;
            for (int i = 0; i < 4; i++)
            {
                count += betPattern[i];
            }

            return count;
        }

        /// <summary>
        /// タイプから価値を返す
        /// </summary>
        public static int GetValueByChipType(CasinoChipType chipType)
        {
            switch (chipType)
            {
                case CasinoChipType.Chip_1:
                    return 1;
                case CasinoChipType.Chip_5:
                    return 5;
                case CasinoChipType.Chip_25:
                    return 25;
                case CasinoChipType.Chip_100:
                    return 100;
                default:
                    // Any other type, including None, is worth 0.
                    return 0;
            }
        }

        /// <summary>
        /// 価値からチップのカテゴリを返す
        /// </summary>
        public static CasinoChipType GetChipTypeByValue(int value)
        {
            // Stays None when the value matches no chip, for example 500.
            CasinoChipType type = CasinoChipType.None;

            for (int i = 0; i < 4; i++)
            {
                if (value == GetValueByChipType((CasinoChipType)i))
                {
                    type = (CasinoChipType)i;
                    break;
                }
            }

            return type;
        }

        /// <summary>
        /// ベットタイプから価値を返す
        /// </summary>
        public static int GetValueByBetType(CasinoChipBetType betType)
        {
            switch (betType)
            {
                case CasinoChipBetType.Bet_1:
                    return 1;
                case CasinoChipBetType.Bet_5:
                    return 5;
                case CasinoChipBetType.Bet_25:
                    return 25;
                case CasinoChipBetType.Bet_100:
                    return 100;
                case CasinoChipBetType.Bet_500:
                    return 500;
                case CasinoChipBetType.Bet_1000:
                    return 1000;
                case CasinoChipBetType.Bet_5000:
                    // Same number as the bet ceiling, so the largest bet step equals MaxBet.
                    return MaxBet;
                default:
                    return 0;
            }
        }
    }
}
