/*
 * Scrolls one shared material's main texture offset linearly with elapsed time, at _speedX and
 * _speedY texture widths per second; every renderer sharing that material scrolls too.
 */
using UnityEngine;

namespace Briletro
{
    public class LegacyUVScroll : MonoBehaviour
    {
        [SerializeField]
        private int _materialIndex;

        [SerializeField]
        private float _speedX = 1f;

        [SerializeField]
        private float _speedY = 1f;

        private Material _material;

        private void Awake ()
        {
            _material = GetComponent<Renderer>().sharedMaterials[_materialIndex];
        }

        private void Update ()
        {
            float t = Time.time;
            Vector2 offset;
            offset.x = t * _speedX;
            offset.y = t * _speedY;
            _material.mainTextureOffset = offset;
        }
    }
}
