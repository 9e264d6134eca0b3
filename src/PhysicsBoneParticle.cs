/*
 * Holds one simulated point's state and tuning, filled mostly by PhysicsBoneController.LoadBinary
 * and updated by its SkeletalUpdate.
 */
using UnityEngine;

namespace Briletro
{
    public class PhysicsBoneParticle
    {
        public const int InvalidIndex = -1;

        public Bone bone;
        /// <summary>
        /// InvalidIndex (-1) marks a root particle pinned to its bone; any other value is an index
        /// into the controller's particle array.
        /// </summary>
        public int parentIndex;
        public Vector3 position;
        public Vector3 prevPosition;

        public float damping;
        public float stiffness;
        public float inertia;
        public float radius;
        /// <summary>
        /// Used instead of a bone position when bone is null, as a local offset from the parent
        /// bone.
        /// </summary>
        public Vector3 offset;
        public PhysicsBoneParticleFlag flags;
        /// <summary>
        /// Bit mask of the collider groups to skip.
        /// </summary>
        public int ignoreColliderGroup;

        /// <summary>
        /// Limits are signed degrees; the ±180 defaults leave any angle unclamped.
        /// </summary>
        public float limitRotationMinX = -180f;
        public float limitRotationMaxX = 180f;
        public float limitRotationMinY = -180f;
        public float limitRotationMaxY = 180f;
        public float limitRotationMinZ = -180f;
        public float limitRotationMaxZ = 180f;
        public float stiffnessWeight = 1.0f;
        /// <summary>
        /// Added to the force's y component after forceRate is applied, in units per second
        /// squared.
        /// </summary>
        public float gravity = -9.8f;
        public float forceRate = 1.0f;

        /// <summary>
        /// Each setter sets or clears one flag bit; the controller clamps an axis only when that
        /// axis's Is method returns true.
        /// </summary>
        public void SetLimitRotationX (bool b)
        {
            if (b) {
                flags |= PhysicsBoneParticleFlag.LimitRotationX;
            } else {
                flags &= ~PhysicsBoneParticleFlag.LimitRotationX;
            }
        }

        public bool IsLimitRotationX ()
        {
            return (flags & PhysicsBoneParticleFlag.LimitRotationX) != 0;
        }

        public void SetLimitRotationY (bool b)
        {
            if (b) {
                flags |= PhysicsBoneParticleFlag.LimitRotationY;
            } else {
                flags &= ~PhysicsBoneParticleFlag.LimitRotationY;
            }
        }

        public bool IsLimitRotationY ()
        {
            return (flags & PhysicsBoneParticleFlag.LimitRotationY) != 0;
        }

        public void SetLimitRotationZ (bool b)
        {
            if (b) {
                flags |= PhysicsBoneParticleFlag.LimitRotationZ;
            } else {
                flags &= ~PhysicsBoneParticleFlag.LimitRotationZ;
            }
        }

        public bool IsLimitRotationZ ()
        {
            return (flags & PhysicsBoneParticleFlag.LimitRotationZ) != 0;
        }
    }
}
