/*
 * Pulses a material's colour between _min and _max times the colour it had at Awake.
 */
using UnityEngine;


namespace Briletro
{
    /// <summary>
    /// ****************************************************
    /// glow の点滅
    /// ****************************************************
    /// </summary>
    public class GlowFlicker : MonoBehaviour
    {
        [SerializeField]
        private Material _material;
        private Color _originalColor;
        [SerializeField]
        private float _min = 0.3f;
        [SerializeField]
        private float _max = 1.0f;
        [SerializeField]
        private float _speed = 0.5f;

        void Awake()
        {
            // The starting colour is kept so that each frame scales from it instead of
            // compounding.
            _originalColor = _material.color;
        }

        void Update()
        {
            float delta = Time.time * _speed;
            delta -= Mathf.Floor(delta);
            // The fractional part of time × speed is mapped to |2d − 1|, which falls from 1 to 0
            // and back up each cycle; with speed 0.5 one pulse takes 2 seconds, at _max at the
            // cycle's ends and at _min in its middle.
            delta = Mathf.Lerp(_min, _max, Briletro.MathHelper.Abs(delta * 2.0f - 1.0f));
            // Multiplying a Color by a float also scales its alpha.
            _material.color = _originalColor * delta;
        }
    }
}
