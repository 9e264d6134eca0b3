/*
 * Gives one renderer its own main color in Awake through a property block, without making a
 * material copy.
 */
using UnityEngine;

namespace Briletro
{
    public class MaterialInstance : MonoBehaviour
    {
        [SerializeField]
        private Renderer _renderer;

        [SerializeField]
        private Color _color = Color.white;

        // Use this for initialization
        private void Awake ()
        {
            // Passing true starts from the renderer's current block, so its other overrides are
            // kept.
            MaterialPropertyEditor editor = new MaterialPropertyEditor(_renderer, true);
            editor.SetMainColor(_color);
            editor.Apply();
        }
    }
}
