/*
 * Pushes a spherical particle out of a collider attached to a bone, using the skeleton's current
 * world pose. With a pairBone, the collider is a sphere centred between the two bones. Otherwise
 * it is a capsule along the local X axis when height leaves room beyond the end caps, or else a
 * sphere at the bone. In each case an overlapping particle is moved onto the surface at the summed
 * radii; a particle that does not overlap is left alone.
 */
using UnityEngine;
using System.Diagnostics;

namespace Briletro
{
    public class PhysicsBoneCollider
    {
        public float height;
        public int group;
        public Bone bone;
        public Bone pairBone;

        public float radius = 0.05f;
        public Vector3 position = Vector3.zero;
        public Quaternion rotation = Quaternion.identity;

        public void Collide (ref Vector3 particlePosition, float particleRadius, Skeleton skeleton)
        {
            if (pairBone != null) {
                Vector3 position1 = skeleton.GetWorldPosition(bone.GetIndex());
                Vector3 position2 = skeleton.GetWorldPosition(pairBone.GetIndex());
                Quaternion rotation = skeleton.GetWorldRotation(bone.GetIndex());

                Vector3 midPoint = (position1 + position2) * 0.5f;
                // The radius is at least half the bone distance: bones 0.2 apart with radius 0.05
                // give 0.1. The offset is added afterwards, so it shifts the sphere without
                // enlarging it.
                float colRadius = Mathf.Max((midPoint - position1).magnitude, radius);
                midPoint += rotation * (this.rotation * position);

                float totalRadius = colRadius + particleRadius;
                float sqrRadius = totalRadius * totalRadius;
                Vector3 v = particlePosition - midPoint;
                float sqrLen = v.sqrMagnitude;
                // A squared length of 0 is excluded so that a particle exactly at the centre
                // causes no division by zero; it stays where it is.
                if (sqrLen > 0f && sqrLen < sqrRadius) {
                    float len = Mathf.Sqrt(sqrLen);
                    particlePosition = midPoint + v * (totalRadius / len);
                }
            } else {
                // h is the half-length of the capsule's inner segment. Height 0.3 and radius 0.05
                // give h 0.1, with end caps centred at x = ±0.1.
                float h = height * 0.5f - radius;
                float totalR = radius + particleRadius;
                float sqrTotalR = totalR * totalR;
                if (h > 0f) {
                    Vector3 bonePosition = skeleton.GetWorldPosition(bone.GetIndex());
                    Quaternion r = skeleton.GetWorldRotation(bone.GetIndex());
                    Vector3 p0 = bonePosition + r * (position + rotation * new Vector3(h, 0f, 0f));
                    Vector3 p1 = bonePosition + r * (position + rotation * new Vector3(-h, 0f, 0f));
                    Vector3 vv = p1 - p0;
                    Vector3 vp = particlePosition - p0;
                    // Projecting onto p0 to p1 picks the nearest point: p0 if the particle is at
                    // or before it, p1 if at or past it, otherwise a point between them.
                    float vDotVp = Vector3.Dot(vp, vv);
                    if (vDotVp <= 0f) {
                        float sqrLen = vp.sqrMagnitude;
                        if (sqrLen > 0f && sqrLen < sqrTotalR) {
                            float len = Mathf.Sqrt(sqrLen);
                            particlePosition = p0 + vp * (totalR / len);
                        }
                        return;
                    }

                    float vSqrLen = vv.sqrMagnitude;
                    if (vDotVp >= vSqrLen) {
                        vp = particlePosition - p1;
                        float sqrLen = vp.sqrMagnitude;
                        if (sqrLen > 0f && sqrLen < sqrTotalR) {
                            float len = Mathf.Sqrt(sqrLen);
                            particlePosition = p1 + vp * (totalR / len);
                        }
                        return;
                    }

                    if (vSqrLen > 0f) {
                        // Removing the along-segment part leaves the perpendicular from the
                        // segment. The particle then moves outward by totalR minus its distance.
                        vp -= vv * (vDotVp / vSqrLen);
                        float sqrLen = vp.sqrMagnitude;
                        if (sqrLen > 0f && sqrLen < sqrTotalR) {
                            float len = Mathf.Sqrt(sqrLen);
                            particlePosition += vp * ((totalR - len) / len);
                        }
                    }
                } else {
                    Vector3 bonePosition = skeleton.GetWorldPosition(bone.GetIndex());
                    Quaternion r = skeleton.GetWorldRotation(bone.GetIndex());
                    // Without an inner segment, the collider is a sphere at the bone, shifted by
                    // position in the bone's frame.
                    bonePosition += r * (rotation * position);
                    Vector3 v = particlePosition - bonePosition;
                    float sqrLen = v.sqrMagnitude;
                    if (sqrLen > 0f && sqrLen < sqrTotalR) {
                        float len = Mathf.Sqrt(sqrLen);
                        particlePosition = bonePosition + v * (totalR / len);
                    }
                }
            }
        }

        [Conditional("_DEBUG")]
        public void DrawCollision (Skeleton skeleton)
        {
        }
    }
}
