/*
 * Builds a character from a root transform whose first two children are a mesh group and a bone
 * group. Create finds the two groups and makes one Shape per mesh-group child renderer. It then
 * builds the skeleton from the bone group and the animation system from the root object.
 */
using UnityEngine;

namespace Briletro
{
    public class Model
    {
        private const string MeshGroupName = "Base";

        private Transform _meshGroup;
        private Skeleton _skeleton = new Skeleton();
        private Shape[] _shapes = new Shape[0];
        private AnimationSystem _animation = new AnimationSystem();

        public static void GetMeshAndBoneGroup (Transform transform, ref Transform meshGroup, ref Transform boneGroup)
        {
            // Child 0 is the mesh group only if it is named Base; otherwise the two are swapped,
            // so child 1 becomes the mesh group. At least two children are required.
            meshGroup = transform.GetChild(0);
            boneGroup = transform.GetChild(1);
            if (meshGroup.name != MeshGroupName) {
                Transform temp = meshGroup;
                meshGroup = boneGroup;
                boneGroup = temp;
            }
        }

        public void Create (Transform transform, Bone.Flag flag)
        {
            Transform boneGroup = null;
            GetMeshAndBoneGroup(transform, ref _meshGroup, ref boneGroup);

            RegiseterShape();

            _skeleton.Create(boneGroup, flag);
            _animation.Create(transform.gameObject);
        }

        public Skeleton GetSkeleton ()
        {
            return _skeleton;
        }

        public int GetShapeCount ()
        {
            return _shapes.Length;
        }

        public Shape GetShape (int index)
        {
            return _shapes[index];
        }

        public AnimationSystem GetAnimation ()
        {
            return _animation;
        }

        public Transform GetMeshGroup ()
        {
            return _meshGroup;
        }

        public void RegiseterShape ()
        {
            // Replaces any earlier array. Each child's Renderer is passed to Shape.Init in child
            // order, so shape indices match child indices.
            _shapes = new Shape[_meshGroup.childCount];
            for (int i = 0; i < _shapes.Length; i++) {
                Shape shape = new Shape();
                shape.Init(_meshGroup.GetChild(i).GetComponent<Renderer>());
                _shapes[i] = shape;
            }
        }
    }
}
