/*
 * Counts nested matching requests: MatchingStart adds one and records the type only when none is
 * active, MatchingAbort subtracts one, and IsMatching tests for a positive count. Example:
 * Start(A), Start(B), then Abort leaves count 1 and type A. As a struct it is copied on
 * assignment, so only the copy whose methods are called changes.
 */
using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// マッチング管理情報
    /// 主にボスマッチングの制御用だが、用途を広げれば何にでも使える
    /// </summary>
    public struct MatchingInfo
    {
        private int _matchingRefCount;  // 何らかのマッチング中であることを示すフラグ、0 = no 1以上 = yes
        private MatchingType _matchingType; // 現在のマッチングの中身

        /// <summary>
        /// Resets to no matching, with BossMatching as the stored type.
        /// </summary>
        public void Clear()
        {
            _matchingRefCount = 0;
            _matchingType = MatchingType.BossMatching;
        }


        /// <summary>
        /// マッチングの開始
        /// </summary>
        public void MatchingStart(MatchingType matchingType)
        {
            if (IsMatching() == false)  // マッチング中ではない場合のみ
            {
                _matchingType = matchingType;
            }
            _matchingRefCount++;
        }

        /// <summary>
        ///マッチングの中断
        /// </summary>
        public void MatchingAbort()
        {
            // No floor at zero, so the count can go negative, and a later start may then still
            // leave IsMatching false.
            _matchingRefCount--;
        }

        /// <summary>
        /// マッチング中判定
        /// </summary>
        /// <returns>前回のフレームでGroupFinderEventで二重Matching状態になっていた場合はmatchingRefCount参照が0になることがあるため、>0を判定に使用すること</returns>
        public bool IsMatching()
        {
            return _matchingRefCount > 0;
        }

        /// <summary>
        /// マッチングの中身を取得する
        /// </summary>
        public MatchingType GetMatchingType()
        {
            return _matchingType;
        }
    }
}
