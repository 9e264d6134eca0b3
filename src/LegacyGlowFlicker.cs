/*
 * Pulses one material's color each frame between _min and _max times its starting color, repeating
 * every 1/_speed seconds, on a per-object material copy that OnDestroy destroys.
 */
using UnityEngine;

namespace Briletro
{
    public class LegacyGlowFlicker : MonoBehaviour
    {
        [SerializeField]
        private int _materialIndex;

        [SerializeField]
        private float _min = 0.3f;

        [SerializeField]
        private float _max = 1.0f;

        [SerializeField]
        private float _speed = 0.5f;

        private Material _material;
        private Color _originalColor;

        private void Awake ()
        {
            _material = GetComponent<Renderer>().materials[_materialIndex];
            // Kept so that each frame scales the starting color instead of compounding on the
            // previous frame's result.
            _originalColor = _material.color;
        }

        private void OnDestroy ()
        {
            Object.DestroyImmediate(_material);
        }

        private void Update ()
        {
            float t = Time.time * _speed;
            // Keeps only the fractional part, so t cycles from 0 to 1. With _speed 0.5, Time.time
            // 3 gives 1.5, then 0.5.
            t -= Mathf.Floor(t);
            t = Mathf.Lerp(_min, _max, MathHelper.Abs(t * 2.0f - 1.0f));
            _material.color = _originalColor * t;
        }
    }
}
