/*
 * Places one battle character by position, rotation and character ID.
 */
using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// バトルで使用するキャラクター配置データ構造体
    /// </summary>
    public struct BattleCharacterLayoutData
    {
        public Vector3 position;
        public Quaternion rotation;
        public int characterId;
    }
}
