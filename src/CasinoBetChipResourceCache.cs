/*
 * Loads sixteen chip models (four chip values by four colours) into flat arrays indexed
 * chipType*4+colour, and once every load is ready it takes each model's mesh and material. Call
 * Load first, then poll IsLoadEnd until it returns true before using GetCasinoChipMeshAndMaterial,
 * because the mesh and material arrays are filled only inside IsLoadEnd. GetCasinoChipResource
 * reads the loaded objects directly, and Destroy unloads all sixteen.
 */
using UnityEngine;

namespace Briletro
{
    public class CasinoBetChipResourceCache
    {
        /// <summary>
        /// Slot i*4+j holds chip value index i and colour j; for example, value index 2 with colour
        /// 3 sits in slot 11.
        /// </summary>
        private IResource[] _resource = new IResource[4 * 4];
        private Mesh[] _mesh = new Mesh[4 * 4];    // 3Dオブジェクト
        private Material[] _material = new Material[4 * 4];

        /// <summary>
        /// ロードする
        /// </summary>
        public void Load()
        {
            // Position in this table is the chip type index, so outer loop passes 0..3 load the 1,
            // 5, 25 and 100 models.
            int[] chipValue = new int[] { 1, 5, 25, 100 };

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    // Colour suffixes in the path run 1..4 while the colour index j runs 0..3.
                    _resource[i * 4 + j] = ResourceManager.Load("models/gimmick/casinomedal" + chipValue[i] + "_" + (j + 1));
                }
            }
        }

        /// <summary>
        /// ロードが終了したかどうか
        /// </summary>
        public bool IsLoadEnd()
        {
            // 全部をチェックする
            for (int i = 0; i < _resource.Length; i++)
            {
                // Returns false as soon as one resource is not ready, so the extraction below runs
                // only after all of them are ready.
                if (!_resource[i].IsReady())
                {
                    return false;
                }
            }

            // Runs on every call that gets this far, writing the same shared assets into the same
            // slots again.
            for (int i = 0; i < _resource.Length; i++)
            {
                UnityEngine.Object resource = _resource[i].GetResource();
                GameObject gameObject = resource as GameObject;
                // Takes the first MeshFilter and MeshRenderer found on the model or its children.
                MeshFilter meshFilter = gameObject.GetComponentInChildren<MeshFilter>();
                MeshRenderer meshRenderer = gameObject.GetComponentInChildren<MeshRenderer>();

                // Shared mesh and material are kept, not per-instance copies, so any edit to them
                // shows on every chip using them.
                _mesh[i] = meshFilter.sharedMesh;
                _material[i] = meshRenderer.sharedMaterial;
            }

            return true;
        }

        /// <summary>
        /// カジノのチップのリソースを取得する
        /// </summary>
        public UnityEngine.Object GetCasinoChipResource(CasinoChipType chipType, CasinoChipColorType colorType)
        {
            return _resource[(int)chipType * 4 + (int)colorType].GetResource();
        }

        public void GetCasinoChipMeshAndMaterial(CasinoChipType chipType, CasinoChipColorType colorType, out Mesh mesh, out Material material)
        {
            var chipIndex = (int)chipType;
            // Both outputs are null until IsLoadEnd has returned true at least once.
            mesh = this._mesh[chipIndex * 4 + (int)colorType];
            material = this._material[chipIndex * 4 + (int)colorType];
        }

        /// <summary>
        /// 破棄する
        /// </summary>
        public void Destroy()
        {
            // 全部をチェックする
            for (int i = 0; i < _resource.Length; i++)
            {
                ResourceManager.UnloadImmidiate(_resource[i]);
            }
        }
    }
}
