/*
 * A plain record of avatar part ids for one set; accessoryIds starts as a three-slot array of
 * zeros on every new instance.
 */
using UnityEngine;

namespace Briletro
{
    public class SetAvatarData : IdData
    {
        public int faceId;
        public int hairId;
        public int topId;
        public int bottomId;
        public int headId;
        public int rightHandId;
        public int leftHandId;
        public int mainWeaponId;
        public int subWeaponId;
        public int headAccessoryId;
        public int[] accessoryIds = new int[3];
    }
}
