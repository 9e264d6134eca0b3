/*
 * Shows a translucent flat quad on the editing grid that marks an object's footprint and whether
 * it can be placed there. CursorController owns one mesh and one material, builds them in
 * Initialize and passes them to a CursorObj. On every selection, CursorObj creates a fresh
 * GameObject, puts it on the active grid layer, turns it to lie in that plane and scales it to the
 * shape's extent. Initialize must run before SelectNewObject or SelectSettedObject, because the
 * renderer and ChangeColor both use the material made there. Deselect removes only the GameObject,
 * while Destroy also frees the mesh and material.
 */
namespace Briletro
{
    using UnityEngine;

    /// <summary>
    /// グリッド操作用のカーソルオブジェクトを管理するクラス.
    /// </summary>
    public class CursorController
    {
        /// <summary>
        /// change_cursor_state_color turns each state into a tint with alpha 0x80: Locatable is
        /// green, Unlocatable is red and Select is yellow.
        /// </summary>
        public enum CursorState
        {
            Locatable,
            Unlocatable,
            Select,
        };

        private CursorState _cursorState;

        public CursorState cursorState
        {
            get { return _cursorState; }
        }

        private CursorObj _cursorObject = new CursorObj();

        private Mesh _cursorMesh;
        private Material _cursorMaterial;

        public CursorController()
        {
        }

        /// <summary>
        /// グリッド用のリソースの確保を行う.
        /// </summary>
        public void Initialize()
        {
            string name = "HousingGridCursor";

            _cursorMesh = new Mesh();
            _cursorMesh.name = name;
            ///-----------
            ///         2--3
            ///         |  |
            ///         0--1
            ///   zx
            _cursorMesh.vertices = new Vector3[]
            {
                new Vector3(0.0f, 0.0f, 0.6f),
                new Vector3(0.6f, 0.0f, 0.6f),
                new Vector3(0.0f, 0.0f, 0.0f),
                new Vector3(0.6f, 0.0f, 0.0f),
            };
            // The four vertices form a 0.6 by 0.6 square in the XZ plane at y 0, which is the same
            // 0.6 cell size the edit mode uses when it converts ray hits. Triangles 0-1-2 and
            // 2-1-3 share the 1-2 diagonal and together cover the square.
            _cursorMesh.triangles = new int[]
            {
                0, 1, 2, 2, 1, 3
            };
            _cursorMesh.RecalculateNormals();
            _cursorMesh.RecalculateBounds();
            _cursorMesh.Optimize();

            _cursorMaterial = new Material(ShaderManager.Find("Briletro/Effect/Unlit/Alpha"));

            // 初期化.
            _cursorObject.SetUseResources(_cursorMesh, _cursorMaterial);

        }

        public void ChangeColor(Color32 color)
        {
            // Needs Initialize first, because _cursorMaterial is null until then and again after
            // Destroy.
            _cursorMaterial.color = color;
        }

        /// <summary>
        /// カーソル作成.
        /// </summary>
        public void SelectNewObject(HousingEditChecker checker, HousingGridPosition object_position, HousingObjectShapeData shape, HousingEditGridType gridType, HousingGridPosition baseGridPos)
        {
            // The old cursor object, if any, is removed before the new one is built, so one
            // CursorObj never keeps two objects alive.
            _cursorObject.DestroyGameObject();
            _cursorObject.CreateObject(checker, object_position, shape, gridType, baseGridPos);

            if (checker.CheckLocatable(object_position, shape))
            {
                _cursorState = CursorState.Locatable;
            }
            else
            {
                _cursorState = CursorState.Unlocatable;
            }

            change_cursor_state_color();
        }

        /// <summary>
        /// 配置済みのオブジェクトの選択時.
        /// </summary>
        public void SelectSettedObject(HousingEditChecker checker, HousingGridPosition object_position, HousingObjectShapeData shape, HousingEditGridType gridType, HousingGridPosition baseGridPos)
        {
            _cursorObject.DestroyGameObject();
            _cursorObject.CreateObject(checker, object_position, shape, gridType, baseGridPos);
            // An object that is already placed is always tinted Select, with no locatability
            // check.
            _cursorState = CursorState.Select;

            change_cursor_state_color();
        }

        /// <summary>
        /// カーソル状態に応じた色の変更.
        /// </summary>
        private void change_cursor_state_color()
        {
            switch (_cursorState)
            {
                case CursorState.Locatable:
                    this.ChangeColor(new Color32(0x00, 0xff, 0x00, 0x80));
                    break;
                case CursorState.Unlocatable:
                    this.ChangeColor(new Color32(0xff, 0x00, 0x00, 0x80));
                    break;
                case CursorState.Select:
                    this.ChangeColor(new Color32(0xff, 0xff, 0x00, 0x80));
                    break;
            }
        }

        public void Deselect()
        {
            // The mesh and material are kept, so a later selection can reuse them without calling
            // Initialize again.
            _cursorObject.DestroyGameObject();
        }

        /// <summary>
        /// グリッド用のリソースを破棄する.
        /// </summary>
        public void Destroy()
        {
            // DestroyImmediate frees both assets at once, so selections after this need a new
            // Initialize.
            UnityEngine.Object.DestroyImmediate(_cursorMaterial);
            _cursorMaterial = null;

            UnityEngine.Object.DestroyImmediate(_cursorMesh);
            _cursorMesh = null;

            // CursorObj only drops its references, because the mesh and material are destroyed
            // here.
            _cursorObject.Destroy();
        }
    }

    public class CursorObj
    {
        private GameObject _cursorObject;

        private Mesh _mesh;
        private Material _material;

        public CursorObj()
        {
        }

        /// <summary>
        /// Must run before CreateObject, or the renderer and filter get null resources.
        /// </summary>
        public void SetUseResources(Mesh mesh, Material material)
        {
            _mesh = mesh;
            _material = material;
        }

        public void CreateObject(HousingEditChecker checker, HousingGridPosition object_pos, HousingObjectShapeData shape, HousingEditGridType gridType, HousingGridPosition baseGridPos)
        {
            _cursorObject = create_cursor_object();
            Vector3 placement;
            Quaternion rotation = Quaternion.identity;
            Vector3 scalingSize;

            // The grid type names the axis that stays fixed. That coordinate of object_pos is
            // replaced by baseGridPos so the cursor sits on the current editing layer, and the
            // other two axes give the quad's size. Any value that matches no case is handled as Y.
            switch (gridType)
            {
                case HousingEditGridType.Y:
                default:
                    object_pos.Y = baseGridPos.Y;
                    // -0.3 is half the 0.6 quad side, so the quad moves back half a cell along the
                    // plane's two axes.
                    placement = new Vector3(-0.3f, 0.001f, -0.3f);
                    // The footprint in cells is maxPos + 1 on each axis. For example, maxPosX 1
                    // and maxPosZ 2 scale the quad to 2 by 3, which is 1.2 by 1.8 units.
                    scalingSize = new Vector3(shape.maxPosX + 1, 1, shape.maxPosZ + 1);
                    break;
                case HousingEditGridType.Z:
                    object_pos.Z = baseGridPos.Z;
                    placement = new Vector3(-0.3f, 0.0f, -0.299f);
                    // A turn of -90 degrees about X maps the quad's local Z onto world Y, which is
                    // why the Z scale uses maxPosY.
                    rotation = Quaternion.AngleAxis(-90f, Vector3.right);
                    scalingSize = new Vector3(shape.maxPosX + 1, 1, shape.maxPosY + 1);
                    break;
                case HousingEditGridType.X:
                    object_pos.X = baseGridPos.X;
                    placement = new Vector3(-0.299f, 0.0f, -0.3f);
                    // A turn of 90 degrees about forward maps the quad's local X onto world Y,
                    // which is why the X scale uses maxPosY.
                    rotation = Quaternion.AngleAxis(90f, Vector3.forward);
                    scalingSize = new Vector3(shape.maxPosY + 1, 1, shape.maxPosZ + 1);
                    break;
            }

            placement += HousingUtility.CalcPlace(object_pos, checker.gridLengthX, checker.gridLengthY, checker.gridLengthZ);
            _cursorObject.transform.localPosition = HousingUtility.GRID_WORLD_POSITION + placement;
            _cursorObject.transform.localRotation = rotation;
            _cursorObject.transform.localScale = scalingSize;

        }

        private GameObject create_cursor_object()
        {
            GameObject obj = new GameObject();
            obj.layer = 11;

            // レンダー.
            MeshRenderer renderer = obj.AddComponent<MeshRenderer>();
            renderer.material = _material;
            // フィルタ.
            MeshFilter filter = obj.AddComponent<MeshFilter>();
            filter.mesh = _mesh;

            return obj;
        }

        public void DestroyGameObject()
        {
            if (null != _cursorObject)
            {
                // Object.Destroy removes the object at the end of the frame. The field is cleared
                // now, so a repeat call skips it.
                UnityEngine.Object.Destroy(_cursorObject);
                _cursorObject = null;
            }
        }

        public void Destroy()
        {
            this.DestroyGameObject();
            _mesh = null;
            _material = null;
        }
    }
}
