/*
 * Holds the stateless rules of the card battle. They decide which element is returned against
 * another and compare two status sets across the four elements. They also flip a result or a team
 * colour to the other side's view. The comparison methods expect status values that already
 * include elemental effects.
 */
using UnityEngine;

namespace Briletro {
    public static class AlstCardBattleUtility {
        /// <summary>
        /// Matches the four elements (fire, water, earth, wind) compared in
        /// GetBattleResultAlreadyAppliedElementalType.
        /// </summary>
        public const int ElementalTypeNum = 4;
        public const int CountMax = 3;
        public enum BattleResult {
            Win,
            Lose,
            Draw,
        };

        /// <summary>
        /// 属性に対しての有利な属性を取得する
        /// </summary>
        /// <param name="elementalType">属性</param>
        /// <returns>有利な属性</returns>
        public static AlstCardElementalType GetWeakElementalType( AlstCardElementalType elementalType ) {
            // Follows the cycle Fire to Water, Water to Earth, Earth to Wind, Wind to Fire. Any
            // other value, including None, yields None.
            switch( elementalType ) {
                case AlstCardElementalType.Fire: return AlstCardElementalType.Water;
                case AlstCardElementalType.Water: return AlstCardElementalType.Earth;
                case AlstCardElementalType.Earth: return AlstCardElementalType.Wind;
                case AlstCardElementalType.Wind: return AlstCardElementalType.Fire;
            }
            return AlstCardElementalType.None;
        }
        /// <summary>
        /// バトルの結果を取得する（すでに、属性は掛けられた後のステータスを使用）
        /// </summary>
        /// <param name="lhs">味方</param>
        /// <param name="rhs">敵</param>
        /// <returns>勝敗</returns>
        public static BattleResult GetBattleResultAlreadyAppliedElementalType( AlstCardStatusData lhs, AlstCardStatusData rhs ) {
            // Each element is compared separately. The higher value scores a point for its side
            // and a tie scores a point for both, so the two totals always sum to between 4 and 8.
            int lhsWinCount = 0;
            int rhsWinCount = 0;
            if( lhs.fire < rhs.fire ) {
                rhsWinCount += 1;
            }
            else if( lhs.fire == rhs.fire ) {
                lhsWinCount += 1;
                rhsWinCount += 1;
            }
            else {
                lhsWinCount += 1;
            }
            if (lhs.water < rhs.water) {
                rhsWinCount += 1;
            }
            else if (lhs.water == rhs.water) {
                lhsWinCount += 1;
                rhsWinCount += 1;
            }
            else {
                lhsWinCount += 1;
            }
            if (lhs.earth < rhs.earth) {
                rhsWinCount += 1;
            }
            else if (lhs.earth == rhs.earth) {
                lhsWinCount += 1;
                rhsWinCount += 1;
            }
            else {
                lhsWinCount += 1;
            }
            if (lhs.wind < rhs.wind) {
                rhsWinCount += 1;
            }
            else if (lhs.wind == rhs.wind) {
                lhsWinCount += 1;
                rhsWinCount += 1;
            }
            else {
                lhsWinCount += 1;
            }

            // Because ties raise both totals equally, only the elements each side wins outright
            // decide this. Example: fire 5 vs 2, water 3 vs 3, earth 3 vs 4, wind 1 vs 1 gives lhs
            // 3 and rhs 3, so Draw. With wind 2 vs 1 instead, lhs 3 beats rhs 2 and the result is
            // Win.
            if (lhsWinCount < rhsWinCount) {
                return BattleResult.Lose;
            }
            else if (lhsWinCount == rhsWinCount) {
                return BattleResult.Draw;
            }
            else {
                return BattleResult.Win;
            }
        }

        /// 火の勝敗取得
        public static BattleResult GetIsFireResultAlreadyAppliedElementalType(AlstCardStatusData lhs, AlstCardStatusData rhs) {
            // The four single-element methods compare one stat exactly as one step of the total
            // comparison. They return the outcome directly from lhs's point of view, with equal
            // values giving Draw.
            if( lhs.fire < rhs.fire ) {
                return BattleResult.Lose;
            }
            else if( lhs.fire == rhs.fire ) {
                return BattleResult.Draw;
            }
            else {
                return BattleResult.Win;
            }
        }
        /// 水の勝敗取得
        public static BattleResult GetIsWaterResultAlreadyAppliedElementalType(AlstCardStatusData lhs, AlstCardStatusData rhs) {
            if (lhs.water < rhs.water) {
                return BattleResult.Lose;
            }
            else if (lhs.water == rhs.water) {
                return BattleResult.Draw;
            }
            else {
                return BattleResult.Win;
            }
        }
        /// 土の勝敗取得
        public static BattleResult GetIsEarthResultAlreadyAppliedElementalType(AlstCardStatusData lhs, AlstCardStatusData rhs) {
            if (lhs.earth < rhs.earth) {
                return BattleResult.Lose;
            }
            else if (lhs.earth == rhs.earth) {
                return BattleResult.Draw;
            }
            else {
                return BattleResult.Win;
            }
        }
        /// 風の勝敗取得
        public static BattleResult GetIsWindResultAlreadyAppliedElementalType(AlstCardStatusData lhs, AlstCardStatusData rhs) {
            if (lhs.wind < rhs.wind) {
                return BattleResult.Lose;
            }
            else if (lhs.wind == rhs.wind) {
                return BattleResult.Draw;
            }
            else {
                return BattleResult.Win;
            }
        }

        /// <summary>
        /// バトルの反転した結果を取得
        /// </summary>
        /// <param name="result">勝敗</param>
        /// <returns>相手から見た勝敗</returns>
        public static BattleResult GetReverseBattleResult( BattleResult result ) {
            // Swaps Win and Lose to view a result from the opponent's side. Draw, and any value
            // outside the enum, yields Draw.
            switch( result ) {
            case BattleResult.Win: return BattleResult.Lose;
            case BattleResult.Lose: return BattleResult.Win;
            case BattleResult.Draw: return BattleResult.Draw;
            }
            return BattleResult.Draw;
        }
        /// <summary>
        /// バトルの色の反転を取得
        /// </summary>
        /// <param name="color">色</param>
        /// <returns>反転した色</returns>
        public static AlstCardBattleColor GetReverseBattleColor( AlstCardBattleColor color ) {
            // Swaps Blue and Red. None or any other value yields None.
            switch( color ) {
            case AlstCardBattleColor.Blue: return AlstCardBattleColor.Red;
            case AlstCardBattleColor.Red: return AlstCardBattleColor.Blue;
            }
            return AlstCardBattleColor.None;
        }
    };
}
