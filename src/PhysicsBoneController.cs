/*
 * Loads a chain of simulated particles and bone colliders from binary data. Each SkeletalUpdate
 * then moves the particles and turns the skeleton's bones to follow them. An update first
 * integrates positions with damping, accumulated force, gravity and the root's motion. Then, in
 * array order, it pulls each child toward its rest pose, pushes it out of colliders and restores
 * its length to its parent. Finally it rotates parent bones toward their children, with optional
 * angle limits. The inherited skeleton must be set before LoadBinary, Clear or an update.
 */
using System.Text;
using UnityEngine;

namespace Briletro
{
    public class PhysicsBoneController : SkeletalController
    {
        /// <summary>
        /// The leading values the data must carry; any other signature or version makes LoadBinary
        /// return false before anything is changed.
        /// </summary>
        public const int Signature = 0x62796870;
        public const int Version = 0x0100;

        private Vector3 _force;
        private PhysicsBoneParticle[] _particles;
        private PhysicsBoneCollider[] _colliders;
        /// <summary>
        /// Root displacement over the last update, not divided by time.
        /// </summary>
        private Vector3 _rootVelocity;
        private Vector3 _prevRootPosition;

        public PhysicsBoneController()
        {
            _force = Vector3.zero;
            _particles = new PhysicsBoneParticle[0];
            _colliders = new PhysicsBoneCollider[0];
            _rootVelocity = Vector3.zero;
            _prevRootPosition = _rootVelocity;
        }

        /// <summary>
        /// Anything that is not a TextAsset returns false.
        /// </summary>
        public bool Load (Object res)
        {
            TextAsset textAsset = res as TextAsset;
            if (textAsset == null) {
                return false;
            }

            return LoadBinary(textAsset.bytes);
        }

        /// <summary>
        /// Layout: int signature, short version, two skipped bytes, int particle and collider
        /// counts, fixed-size particle records, then collider records. After them comes a table of
        /// NUL-terminated ASCII bone names that the records point to by byte offset into data.
        /// </summary>
        public bool LoadBinary (byte[] data)
        {
            ByteArrayInputStream istream = new ByteArrayInputStream(data);

            int signature = istream.ReadInt();
            if (signature != Signature) {
                return false;
            }

            int version = istream.ReadShort();
            if (version != Version) {
                return false;
            }

            istream.ReadByte(); // OverallItertion
            istream.ReadByte(); // SimulationFrquency

            int particleCount = istream.ReadInt();
            int colliderCount = istream.ReadInt();

            int[] particleBoneNameOffsets = new int[particleCount];
            int[] colliderBoneNameOffsets = new int[colliderCount];
            int[] colliderPairBoneNameOffsets = new int[colliderCount];

            _particles = new PhysicsBoneParticle[particleCount];
            for (int i = 0; i < particleCount; i++) {
                PhysicsBoneParticle particle = new PhysicsBoneParticle();

                // Only the offset is stored here; the name's length is found later from the next
                // offset.
                particleBoneNameOffsets[i] = istream.ReadInt();
                particle.parentIndex = istream.ReadInt();

                particle.damping = istream.ReadFloat();
                particle.stiffness = istream.ReadFloat();
                particle.inertia = istream.ReadFloat();
                particle.radius = istream.ReadFloat();
                istream.ReadVector3(out particle.offset);

                particle.limitRotationMinX = istream.ReadFloat();
                particle.limitRotationMaxX = istream.ReadFloat();
                particle.limitRotationMinY = istream.ReadFloat();
                particle.limitRotationMaxY = istream.ReadFloat();
                particle.limitRotationMinZ = istream.ReadFloat();
                particle.limitRotationMaxZ = istream.ReadFloat();

                particle.flags = (PhysicsBoneParticleFlag)istream.ReadInt();
                particle.ignoreColliderGroup = istream.ReadShort();
                istream.ReadShort(); // Reserved

                _particles[i] = particle;
            }

            _colliders = new PhysicsBoneCollider[colliderCount];
            for (int i = 0; i < colliderCount; i++) {
                PhysicsBoneCollider collider = new PhysicsBoneCollider();

                colliderBoneNameOffsets[i] = istream.ReadInt();
                colliderPairBoneNameOffsets[i] = istream.ReadInt();

                collider.radius = istream.ReadFloat();
                collider.height = istream.ReadFloat();
                collider.position.x = istream.ReadFloat();
                collider.position.y = istream.ReadFloat();
                collider.position.z = istream.ReadFloat();

                Vector3 angle;
                angle.x = istream.ReadFloat();
                angle.y = istream.ReadFloat();
                angle.z = istream.ReadFloat();
                // Angles are stored in degrees and turned into a quaternion once at load.
                collider.rotation = Quaternion.Euler(angle);

                collider.group = istream.ReadShort();
                istream.ReadShort(); // Reserved

                _colliders[i] = collider;
            }

            Encoding encoding = Encoding.ASCII;
            // The particle names end where the first collider name begins, or at the end of data
            // when there are no colliders.
            int endOffset1 = (colliderCount > 0) ? colliderBoneNameOffsets[0] : data.Length;
            for (int i = 0; i < particleCount; i++) {
                int endOffset = (i + 1 == particleCount) ? endOffset1 : particleBoneNameOffsets[i + 1];
                // The length is the next offset minus this one, minus the terminator: offsets 100
                // and 106 give a 5-byte name.
                string name = encoding.GetString(data, particleBoneNameOffsets[i], endOffset - particleBoneNameOffsets[i] - 1); // '\0' is included
                _particles[i].bone = skeleton.GetBone(name);
            }

            for (int i = 0; i < colliderCount; i++) {
                string name = encoding.GetString(data, colliderBoneNameOffsets[i], colliderPairBoneNameOffsets[i] - colliderBoneNameOffsets[i] - 1);
                _colliders[i].bone = skeleton.GetBone(name);

                // A collider's pair name runs to the next collider's name, or to the end of data.
                // An empty pair name gives length 0, so pairBone stays null and Collide uses the
                // capsule or single-sphere shape.
                int endOffset2 = (i + 1 == colliderCount) ? data.Length : colliderBoneNameOffsets[i + 1];
                int length = endOffset2 - colliderPairBoneNameOffsets[i] - 1;
                if (length > 0) {
                    name = encoding.GetString(data, colliderPairBoneNameOffsets[i], length);
                    _colliders[i].pairBone = skeleton.GetBone(name);
                }
            }

            return true;
        }

        public void Clear ()
        {
            _force = Vector3.zero;
            _particles = new PhysicsBoneParticle[0];
            _colliders = new PhysicsBoneCollider[0];

            _rootVelocity = Vector3.zero;
            // Starting from the root's current position means the next update sees no root
            // movement.
            _prevRootPosition = skeleton.GetRootTransform().position;
        }

        public void AddForce (Vector3 force)
        {
            _force += force;
        }

        public PhysicsBoneParticle[] GetParticles ()
        {
            return _particles;
        }

        public override void SkeletalUpdate ()
        {
            Vector3 rootPosition = skeleton.GetRootTransform().position;
            _rootVelocity = rootPosition - _prevRootPosition;
            _prevRootPosition = rootPosition;

            float dt = Time.deltaTime;
            float dt2 = dt * dt;

            foreach (PhysicsBoneParticle particle in _particles) {
                // Root particles are pinned to their bone's animated position rather than
                // simulated.
                if (particle.parentIndex == -1) {
                    particle.prevPosition = particle.position;
                    particle.position = skeleton.GetWorldPosition(particle.bone.GetIndex());
                } else {
                    Vector3 prevPosition = particle.position;

                    Vector3 rootInertia = _rootVelocity * particle.inertia;
                    Vector3 force = _force;
                    force *= particle.forceRate;
                    force.y += particle.gravity;
                    // Verlet step: the last displacement, scaled by 1 - damping, plus force times
                    // dt squared. Gravity is added after forceRate, so forceRate scales only
                    // AddForce. At 60 fps, gravity -9.8 adds about -0.0027 per update.
                    particle.position += (particle.position - particle.prevPosition) * (1 - particle.damping) + force * dt2 + rootInertia;
                    // Adding rootInertia to both positions carries the particle with the root
                    // without adding that shift to the next update's velocity.
                    particle.prevPosition = prevPosition + rootInertia;
                }
            }

            // A parent's results from this pass are used only if the parent comes earlier in the
            // array; index 0 is never processed here.
            for (int i = 1; i < _particles.Length; i++) {
                PhysicsBoneParticle particle = _particles[i];
                if (particle.parentIndex == -1) {
                    continue;
                }

                PhysicsBoneParticle parentParticle = _particles[particle.parentIndex];

                float restLength;
                // The rest length is the animated distance between the two bones. For a particle
                // with no bone, it is the length of offset transformed by the parent's world
                // matrix, scale included.
                if (particle.bone != null) {
                    restLength = (skeleton.GetWorldPosition(parentParticle.bone.GetIndex()) - skeleton.GetWorldPosition(particle.bone.GetIndex())).magnitude;
                } else {
                    Matrix4x4 parentBoneMatrix;
                    skeleton.GetWorldMatrix(parentParticle.bone.GetIndex(), out parentBoneMatrix);
                    restLength = parentBoneMatrix.MultiplyVector(particle.offset).magnitude;
                }

                // A stiffnessWeight of 1 uses the particle's stiffness; 0 uses full stiffness 1.
                float stiffness = Mathf.Lerp(1f, particle.stiffness, particle.stiffnessWeight);
                if (stiffness > 0f) {
                    Matrix4x4 restPoseMatrix;
                    skeleton.GetWorldMatrix(parentParticle.bone.GetIndex(), out restPoseMatrix);
                    // The rest pose keeps the parent bone's animated rotation and scale but moves
                    // its origin to the simulated parent position.
                    restPoseMatrix.m03 = parentParticle.position.x;
                    restPoseMatrix.m13 = parentParticle.position.y;
                    restPoseMatrix.m23 = parentParticle.position.z;

                    Vector3 restPosition;
                    if (particle.bone != null) {
                        restPosition = restPoseMatrix.MultiplyPoint3x4(particle.bone.GetLocalPosition());
                    } else {
                        restPosition = restPoseMatrix.MultiplyPoint3x4(particle.offset);
                    }

                    Vector3 d = restPosition - particle.position;
                    float len = d.magnitude;
                    // This is the allowed distance from the rest position. restLength 0.1 and
                    // stiffness 0.8 give 0.04, so a particle 0.06 away is pulled 0.02 toward it.
                    // Stiffness 1 snaps it onto the rest position.
                    float restLength2 = restLength * (1f - stiffness) * 2f;
                    if (len > restLength2) {
                        particle.position += d * ((len - restLength2) / len);
                    }
                }

                foreach (PhysicsBoneCollider collider in _colliders) {
                    // ignoreColliderGroup is a bit mask; a collider in group 2 is skipped when bit
                    // value 4 is set.
                    if ((particle.ignoreColliderGroup & (1 << collider.group)) == 0) {
                        collider.Collide(ref particle.position, particle.radius, skeleton);
                    }
                }

                // Only the child moves to restore the rest length. This runs after collisions, so
                // length wins where the two disagree.
                Vector3 r = parentParticle.position - particle.position;
                float len2 = r.magnitude;
                if (len2 > 0f) {
                    particle.position += r * ((len2 - restLength) / len2);
                }
            }

            for (int i = 1; i < _particles.Length; i++) {
                PhysicsBoneParticle particle = _particles[i];
                if (particle.parentIndex == -1) {
                    continue;
                }

                PhysicsBoneParticle parentParticle = _particles[particle.parentIndex];
                // A parent bone is turned by this particle only if that bone has fewer than two
                // children, or if this particle is a boneless tip.
                if (parentParticle.bone.GetChildCount() < 2 || particle.bone == null) {
                    Quaternion parentBoneRotation = skeleton.GetWorldRotation(parentParticle.bone.GetIndex());

                    Vector3 d1;
                    if (particle.bone != null) {
                        d1 = parentBoneRotation * particle.bone.GetLocalPosition();
                    } else {
                        d1 = parentBoneRotation * particle.offset;
                    }

                    Vector3 d2 = particle.position - parentParticle.position;

                    // FromToRotation turns the animated child direction onto the simulated one,
                    // applied on the world side of the parent's rotation.
                    Quaternion parentBoneRotation2 = Quaternion.FromToRotation(d1, d2) * parentBoneRotation;
                    skeleton.SetWorldRotation(parentParticle.bone.GetIndex(), parentBoneRotation2);

                    if (particle.IsLimitRotationX() || particle.IsLimitRotationY() || particle.IsLimitRotationZ()) {
                        Quaternion pose = parentParticle.bone.GetPoseRotation();
                        // Limits apply to the local rotation's deviation from the bone's pose
                        // rotation, not to the full local rotation.
                        Quaternion rotation = parentParticle.bone.GetLocalRotation() * pose.Conjugate();
                        Vector3 eulerAngles = rotation.eulerAngles;
                        if (particle.IsLimitRotationX()) {
                            // eulerAngles lie between 0 and 360. Mapping values above 180 to
                            // negatives lets signed limits work, so 350 becomes -10.
                            if (eulerAngles.x > 180f) {
                                eulerAngles.x -= 360f;
                            }
                            eulerAngles.x = Mathf.Clamp(eulerAngles.x, particle.limitRotationMinX, particle.limitRotationMaxX);
                        }

                        if (particle.IsLimitRotationY()) {
                            if (eulerAngles.y > 180f) {
                                eulerAngles.y -= 360f;
                            }
                            eulerAngles.y = Mathf.Clamp(eulerAngles.y, particle.limitRotationMinY, particle.limitRotationMaxY);
                        }

                        if (particle.IsLimitRotationZ()) {
                            if (eulerAngles.z > 180f) {
                                eulerAngles.z -= 360f;
                            }
                            eulerAngles.z = Mathf.Clamp(eulerAngles.z, particle.limitRotationMinZ, particle.limitRotationMaxZ);
                        }
                        rotation = Quaternion.Euler(eulerAngles);

                        // The clamped deviation is recombined with the pose rotation before it is
                        // set.
                        parentParticle.bone.SetLocalRotation(rotation * pose);
                    }
                }
            }

            // Force added after this point applies to the next update.
            _force = Vector3.zero;
        }
    }
}
