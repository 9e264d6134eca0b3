/*
 * Wraps a game object's Animator so that clips can be swapped per object and states can be played,
 * rewound and inspected. Create must be called first: it fetches the Animator, wraps that
 * Animator's current controller in a new override controller and installs it. Every other method
 * uses the two fields Create sets.
 */
using UnityEngine;

namespace Briletro
{
    public class MecanimAnimation
    {
        private Animator _animator;
        private AnimatorOverrideController _animatorController;

        public MecanimAnimation ()
        {
            _animator = null;
            _animatorController = null;
        }

        public void Create (GameObject go)
        {
            _animator = go.GetComponent<Animator>();
            // A fresh override controller per object means SetClip changes only this object, not
            // the shared controller asset.
            _animatorController = new AnimatorOverrideController();
            _animatorController.runtimeAnimatorController = _animator.runtimeAnimatorController;
            _animator.runtimeAnimatorController = _animatorController;
        }

        public void SetController (RuntimeAnimatorController controller)
        {
            _animatorController.runtimeAnimatorController = controller;
        }

        /// <summary>
        /// The name is that of a clip in the base controller; the given clip replaces it wherever
        /// it is used.
        /// </summary>
        public void SetClip (string name, AnimationClip clip)
        {
            _animatorController[name] = clip;
        }

        public int GetCount ()
        {
            return _animatorController.animationClips.Length;
        }

        public void Play (int hash)
        {
            _animator.Play(hash);
        }

        public void Play (string name)
        {
            _animator.Play(name);
        }

        public void Play (int hash, int layer)
        {
            _animator.Play(hash, layer);
        }

        public void Play (string name, int layer)
        {
            _animator.Play(name, layer);
        }

        /// <summary>
        /// Layer -1 and normalized time 0 restart the state from its beginning.
        /// </summary>
        public void Rewind (int hash)
        {
            _animator.Play(hash, -1, 0f);
        }

        public void Rewind (string name)
        {
            _animator.Play(name, -1, 0f);
        }

        /// <summary>
        /// Only layer 0 is checked. The hash is compared with the full path hash, so it must come
        /// from the layer-qualified state name.
        /// </summary>
        public bool IsPlaying (int hash)
        {
            return _animator.GetCurrentAnimatorStateInfo(0).fullPathHash == hash;
        }

        public bool IsPlaying (string name)
        {
            return _animator.GetCurrentAnimatorStateInfo(0).IsName(name);
        }

        public void SetSpeed (float speed)
        {
            _animator.speed = speed;
        }

        public float GetSpeed ()
        {
            return _animator.speed;
        }

        public int GetLayerCount ()
        {
            return _animator.layerCount;
        }

        public string GetLayerName (int layer)
        {
            return _animator.GetLayerName(layer);
        }

        public void SetLayerWeight (int layer, float weight)
        {
            _animator.SetLayerWeight(layer, weight);
        }

        public float GetLayerWeight (int layer)
        {
            return _animator.GetLayerWeight(layer);
        }

        public void Rebind ()
        {
            _animator.Rebind();
        }

        public void SetCullingMode (AnimatorCullingMode cullingMode)
        {
            _animator.cullingMode = cullingMode;
        }
    }
}
