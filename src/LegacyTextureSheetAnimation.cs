/*
 * Steps one shared material through a grid of _columns by _rows sub-images. The cell is chosen
 * from elapsed time and _frameRate. Texture scale is set once, and the offset is set only when the
 * cell changes.
 */
using UnityEngine;

namespace Briletro
{
    public class LegacyTextureSheetAnimation : MonoBehaviour
    {
        [SerializeField]
        private int _materialIndex;

        [SerializeField]
        private int _columns = 2;

        [SerializeField]
        private int _rows = 2;

        [SerializeField]
        private float _frameRate = 30f;

        private Material _material;
        private int _lastIndex;
        private Vector2 _size;

        private void Awake ()
        {
            // sharedMaterials edits the material asset itself, so every renderer using it animates
            // in step.
            _material = GetComponent<Renderer>().sharedMaterials[_materialIndex];
            _size = new Vector2(1f / _columns, 1f / _rows);
            _material.mainTextureScale = _size;
        }

        private void Update ()
        {
            int index = (int)(Time.time * _frameRate) % (_columns * _rows);
            if (index != _lastIndex) {
                int u = index % _columns;
                int v = index / _columns;
                // Row 0 is at the top of the texture: with 2x2 cells, index 3 gives u 1, v 1 and
                // offset (0.5, 0).
                Vector2 offset = new Vector2(u * _size.x,
                                             1.0f - _size.y - v * _size.y);
                _material.mainTextureOffset = offset;
                _lastIndex = index;
            }
        }
    }
}
