/*
 * Represents one placed housing object. It keeps the object's grid position, rotation, adjust
 * values and room extent, and turns them through HousingUtility into a local position and
 * rotation. Those are written to the instantiated model and to an optional system effect.
 * StartInstantiate must run first; if the model resource is not ready yet, Update keeps retrying
 * until HousingBlockResources can create it. Mode changes can snap the model down onto whatever a
 * downward raycast hits and later restore it. Warp-point objects can spawn a portal effect or a
 * warp trigger, and the model can be handed to a character or a map action point.
 */
using UnityEngine;


namespace Briletro
{
    public class HousingBlock
    {
        /// <summary>
        /// Passed to the constructor and SetMode; whether the new mode is Edit or WalkThrough/Visit
        /// decides if fall-off snapping is undone or applied.
        /// </summary>
        public enum GameMode
        {
            Edit,
            WalkThrough,
            Visit,
        }

        /// <summary>
        /// Lifecycle: Invalid until StartInstantiate, Instantiating while the model resource is not
        /// ready, Main once resolved, Destroyed after Destroy; only Invalid lets StartInstantiate
        /// do anything.
        /// </summary>
        private enum State
        {
            Invalid,
            Instantiating,
            Main,
            Destroyed,
        }

        private State _currentState;


        /// <summary>
        /// Remembered so that a model or effect created after SetActive starts with the same
        /// visibility.
        /// </summary>
        private bool _isActive = true;

        private int _objectId;
        /// <summary>
        /// Stays invalid until SetGridPosition; ChangeGridMaxPosition shifts it when the room
        /// extent changes.
        /// </summary>
        private HousingGridPosition _gridPos = HousingGridPosition.invalidPosition;
        private HousingGridPosition _roomMaxPoint = HousingGridPosition.invalidPosition;
        private Vector3 _worldCenterPosition = Vector3.zero;

        // OBJECT DATA
        private HousingObjectData _masterData;
        /// <summary>
        /// Drives the rotated shape, the collider scale and the effect height; the constructor uses
        /// a 1×1×1 shape when there is no master data.
        /// </summary>
        private HousingObjectShapeData _shapeDataCache;	// マスターデータの物と内容は同じだが、プレイヤーエディットによりデータは増減する


        // 3DMODEL DATA
        private HousingBlockResources _resources;
        /// <summary>
        /// Null until try_instantiate succeeds and again after Destroy, so every transform write
        /// checks it first.
        /// </summary>
        private GameObject _gobjBlock;


        // TRANSFORM DATA
        private int _rotY;
        /// <summary>
        /// Together with _rotY these go into HousingUtility.CalcBlockAdjustPosition, the last term
        /// of CalcWorldPosition.
        /// </summary>
        private int _adjustPosValueX;
        private int _adjustPosValueY;
        private int _adjustPosValueZ;


        // OBJECT SETTING DATA
        private bool _fallOffFlag;
        /// <summary>
        /// Raycast buffer reused by ActivateFallOff, allocated once with length _roomMaxPoint.Y, so
        /// at most that many hits are read.
        /// </summary>
        private RaycastHit[] _aResult;


        // SYSTEM EFFECT
        private IEffect _systemEffect;

        // EDIT STATUS
        private GameMode _currentMode;

        /// <summary>
        /// Only stores data; no model exists until StartInstantiate. With master data present, the
        /// master id overrides inObjectId, so objectId is always the key later used to look up the
        /// model resource.
        /// </summary>
        public HousingBlock(HousingBlockResources resources, int inObjectId, HousingObjectData objectData, int block_number, Vector3 world_center_position, HousingGridPosition room_max_point, GameMode current_mode)
        {
            _currentMode = current_mode;

            _resources = resources;
            _objectId = inObjectId;
            _worldCenterPosition = world_center_position;
            _roomMaxPoint = room_max_point;
            _masterData = objectData;

            if (_masterData == null)
            {
                _shapeDataCache = new HousingObjectShapeData(1, 1, 1);
            }
            else if (inObjectId != _masterData.id)
            {
                _objectId = _masterData.id;
                _shapeDataCache = _masterData.shapeData;
            }
            else
            {
                _shapeDataCache = _masterData.shapeData;
            }
        }

        public bool isLoading
        {
            get { return _currentState == State.Instantiating; }
        }
        public int objectId
        {
            get { return _objectId; }
        }
        public HousingObjectCategory objectCategory
        {
            get
            {
                if (_masterData == null) return HousingObjectCategory.Invalid;
                return _masterData.category;
            }
        }
        public HousingObjectData masterData
        {
            get { return _masterData; }
        }
        public HousingGridPosition gridPos
        {
            get { return _gridPos; }
        }
        public int rotY
        {
            get { return _rotY; }
        }
        public int adjustPosValueX
        {
            get { return _adjustPosValueX; }
        }
        public int adjustPosValueY
        {
            get { return _adjustPosValueY; }
        }
        public int adjustPosValueZ
        {
            get { return _adjustPosValueZ; }
        }
        public bool fallOffFlag
        {
            get { return _fallOffFlag; }
        }


        public void SetActive(bool b)
        {
            _isActive = b;
            if (_gobjBlock != null) _gobjBlock.SetActive(b);
            if (_systemEffect != null) _systemEffect.SetEnabled(b);
        }

        /// <summary>
        /// Recentres the block when the room extent changes by shifting X and Z by half the change,
        /// with integer division: max X 10 to 14 moves X by +2, 10 to 13 by +1. Y is not shifted.
        /// </summary>
        public void ChangeGridMaxPosition(HousingGridPosition maxGridPos)
        {
            _gridPos.X += (maxGridPos.X - _roomMaxPoint.X) / 2;
            _gridPos.Z += (maxGridPos.Z - _roomMaxPoint.Z) / 2;
            _roomMaxPoint = maxGridPos;

            ReferTransformPos(CalcWorldPosition());
        }

        public void SetGridPosition(HousingGridPosition grid_pos)
        {
            _gridPos = grid_pos;
            // Rotation is written before position, and both are recomputed because the position
            // depends on the rotated shape.
            ReferTransformRot(CalcRotation());
            ReferTransformPos(CalcWorldPosition());
        }

        public void SetAdjustValue(int x, int y, int z)
        {
            _adjustPosValueX = x;
            _adjustPosValueY = y;
            _adjustPosValueZ = z;
            ReferTransformPos(CalcWorldPosition());
        }

        /// <summary>
        /// Position is recomputed as well because both the rotated shape offset and the adjust
        /// vector depend on _rotY.
        /// </summary>
        public void SetRotation(int rot_y)
        {
            _rotY = rot_y;
            ReferTransformRot(CalcRotation());
            ReferTransformPos(CalcWorldPosition());
        }


        private void ReferTransformPos(Vector3 pos)
        {
            if (null != _gobjBlock) _gobjBlock.transform.localPosition = pos;

            if (null != _systemEffect)
            {
                // The effect does not sit at the block position but at the offset from
                // CorrectEffectPosition.
                _systemEffect.selfTransform.localPosition = CorrectEffectPosition(pos);
            }
        }

        private void ReferTransformRot(Quaternion rot)
        {
            if (null != _gobjBlock) _gobjBlock.transform.localRotation = rot;

            if (null != _systemEffect)
            {
                _systemEffect.selfTransform.localRotation = rot;
            }
        }

        /// <summary>
        /// Adds a local offset turned by the block rotation: up by (maxPosY + 1) × 0.5 × 0.6 and
        /// forward by 0.6. For example, maxPosY 1 gives (0, 0.6, 0.6) before rotation.
        /// </summary>
        private Vector3 CorrectEffectPosition(Vector3 base_pos)
        {
            base_pos += CalcRotation() * new Vector3(0f, (_shapeDataCache.maxPosY + 1) * 0.5f*0.6f, 0.6f);

            return base_pos;
        }

        /// <summary>
        /// Objects without master data or model name go straight to Main with no model. When the
        /// resource cannot be instantiated yet, the state becomes Instantiating and Update retries.
        /// </summary>
        public void StartInstantiate()
        {
            if (_currentState != State.Invalid) return;

            if (_masterData == null)
            {
                _currentState = State.Main;
            }
            else if (string.IsNullOrEmpty(_masterData.modelName))
            {
                _currentState = State.Main;
            }
            else
            {
                _gobjBlock = try_instantiate();
                if (null == _gobjBlock)
                {
                    _currentState = State.Instantiating;
                }
                else
                {
                    _currentState = State.Main;
                }
            }
        }

        /// <summary>
        /// Only the Instantiating state does work; callers keep calling this while isLoading is
        /// true.
        /// </summary>
        public void Update()
        {
            switch (_currentState)
            {
                case State.Invalid:
                    break;

                case State.Instantiating:
                    _gobjBlock = try_instantiate();
                    if (null == _gobjBlock) return;

                    _currentState = State.Main;
                    break;

                case State.Main:
                    break;

                case State.Destroyed:
                    break;
            }
        }

        /// <summary>
        /// Returns null when the resources give no model, for an unknown id or an unready resource.
        /// Otherwise it places the model at the computed transform and attaches a collider scaled
        /// to the shape's extent, maxPos + 1 per axis (maxPosX 1 gives width 2).
        /// </summary>
        private GameObject try_instantiate()
        {
            GameObject gobj = _resources.InstanciateBlock(objectId);
            if (null == gobj)
            {
                return null;
            }

            gobj.transform.localScale = Vector3.one;
            gobj.transform.localRotation = CalcRotation();
            gobj.transform.localPosition = CalcWorldPosition();

            ///// コリジョンの生成
            GameObject gobjCollider = _resources.InstanciateCollider(_masterData.colliderType);
            if (null != gobjCollider)
            {
                gobjCollider.transform.SetParent(gobj.transform);
                gobjCollider.transform.localPosition = Vector3.zero;
                gobjCollider.transform.localRotation = Quaternion.identity;
                gobjCollider.transform.localScale = new Vector3(_shapeDataCache.maxPosX + 1, _shapeDataCache.maxPosY + 1, _shapeDataCache.maxPosZ + 1);
            }

            // Applies the last SetActive value to a model created after that call.
            gobj.SetActive(_isActive);

            return gobj;
        }

        public void Destroy()
        {
            if (null != _gobjBlock)
            {
                Object.Destroy(_gobjBlock);
                _gobjBlock = null;
            }

            if (null != _systemEffect)
            {
                EffectManager.DestroyEffect(_systemEffect);
                _systemEffect = null;
            }
            // Setting Destroyed makes later StartInstantiate and Update calls do nothing.
            _currentState = State.Destroyed;
        }

        /// <summary>
        /// Sum of four terms: room centre, grid placement relative to the room max point, an offset
        /// from the rotated shape extents, and the rotated adjust values.
        /// </summary>
        private Vector3 CalcWorldPosition()
        {
            HousingObjectShapeData rotShape = CalcRotateShape();
            Vector3 pos = _worldCenterPosition + HousingUtility.CalcPlace(_gridPos.X, _gridPos.Y, _gridPos.Z, _roomMaxPoint.X, _roomMaxPoint.Y, _roomMaxPoint.Z) + HousingUtility.CalcShapeOffsetPosition(rotShape.maxPosX, rotShape.maxPosY, rotShape.maxPosZ) + HousingUtility.CalcBlockAdjustPosition(adjustPosValueX, adjustPosValueY, adjustPosValueZ, rotY);
            return pos;
        }
        /// <summary>
        /// Once the model exists this is its real world position, which can differ from the
        /// computed one after fall-off snapping or while parented to a character.
        /// </summary>
        public Vector3 CalcActivatedWorldPosition()
        {
            // まだゲームオブジェクトが活性化されてないときは、計算値
            if (_gobjBlock == null) return CalcWorldPosition();

            Vector3 pos = _gobjBlock.transform.position;
            return pos;
        }

        private Quaternion CalcRotation()
        {
            return HousingUtility.CalcRotation(_rotY);
        }

        public HousingObjectShapeData CalcRotateShape()
        {
            return HousingUtility.RotationShape(_shapeDataCache, _rotY);
        }

        /// <summary>
        /// Same placement as CalcWorldPosition without the adjust term, raised by 0.3 × (rotated
        /// maxPosY + 1); for maxPosY 2 that is 0.9 up.
        /// </summary>
        public Vector3 CalcUiTargetPoint()
        {
            HousingObjectShapeData rotShape = CalcRotateShape();
            Vector3 uiPos = _worldCenterPosition + HousingUtility.CalcPlace(_gridPos.X, _gridPos.Y, _gridPos.Z, _roomMaxPoint.X, _roomMaxPoint.Y, _roomMaxPoint.Z) + HousingUtility.CalcShapeOffsetPosition(rotShape.maxPosX, rotShape.maxPosY, rotShape.maxPosZ);
            Vector3 offsetPos = new Vector3(0f, rotShape.maxPosY + 1, 0f) * 0.3f;

            return uiPos + offsetPos;
        }

        public void SetFallOfFlag(bool b)
        {
            _fallOffFlag = b;
        }

        public void SetMode(GameMode mode)
        {
            // Edit and WalkThrough only react to a change of mode, while Visit reruns the fall-off
            // on every call; _currentMode is stored after the switch, so comparisons use the
            // previous mode.
            switch (mode)
            {
                case GameMode.Edit:
                    if (_currentMode != mode) DeactivateFallOff();
                    break;
                case GameMode.WalkThrough:
                    if (_currentMode != mode) ActivateFallOff();
                    break;
                case GameMode.Visit:
                    ActivateFallOff();
                    break;
                default:break;
            }

            _currentMode = mode;
        }

        /// <summary>
        /// Only for blocks with fallOffFlag. Casts a ray down from 0.3 above the computed position
        /// over 0.6 × (room max Y + 1), and moves the model and effect to the nearest hit that is
        /// not a child of this block's model.
        /// </summary>
        private void ActivateFallOff()
        {
            if (!fallOffFlag) return;

            if (_aResult == null)
            {
                int arraySize = _roomMaxPoint.Y;
                _aResult = new RaycastHit[arraySize];
            }
            int layerMask = (1 << 8) | (1 << 9) | (1 << 10) | (1 << 13);

            Vector3 pos = CalcWorldPosition();
            pos.y += 0.3f;
            Vector3 dir = Vector3.down;


            float dist = 0.6f * (_roomMaxPoint.Y + 1);
            int num = Physics.RaycastNonAlloc(pos, dir, _aResult, dist, layerMask);
            if (num <= 0) return;
            // A single hit on this block's own model leaves it where it is.
            if (num == 1 && _aResult[0].transform.gameObject == _gobjBlock) return;

            // If every hit is a child of this model, the first hit is still used.
            RaycastHit result = _aResult[0];
            float nearestDist = 1000f;
            for (int i = 0; i < num; ++i)
            {
                RaycastHit temp = _aResult[i];
                if ((_gobjBlock == null || temp.transform.parent != _gobjBlock.transform) && temp.distance < nearestDist)
                {
                    result = temp;
                    nearestDist = temp.distance;
                }
            }

            // Only the position changes; the rotation from the last ReferTransformRot stays.
            ReferTransformPos(result.point);
        }

        /// <summary>
        /// Undoes ActivateFallOff by writing the computed transform back.
        /// </summary>
        private void DeactivateFallOff()
        {
            if (!fallOffFlag) return;

            ReferTransformPos(CalcWorldPosition());
            ReferTransformRot(CalcRotation());
        }



        /// <summary>
        /// Does nothing unless the object id is a warp point. In Visit mode it registers a warp
        /// trigger with the field's trigger manager and keeps nothing here. In other modes it
        /// creates the block's own effect once; that effect survives scene loads and is released
        /// only by Destroy.
        /// </summary>
        public void CreateWarpPortal(FieldMain fieldMain, IResource effectResource, int characterId, int nextRoomId, int nextPortalId)
        {
            if (!HousingUtility.IsWarpPointObject(objectId)) return;

            if (_currentMode == GameMode.Visit)
            {
                // 友達家であれば、ワープイベントに
                Vector3 pos = CorrectEffectPosition(CalcWorldPosition());
                // rotY counts quarter turns, so rotY 3 gives 270 degrees.
                float degY = 90f * rotY;
                HousingWarpTrigger warpTrigger = new HousingWarpTrigger(fieldMain, pos, degY);
                warpTrigger.SetEffect(effectResource.GetResource(), pos, degY, Vector3.one);
                warpTrigger.SetWarpRoomId(characterId,nextRoomId, nextPortalId);
                fieldMain.fieldContext.triggerManager.Add(warpTrigger);
            }
            else if (null == _systemEffect)
            {
                _systemEffect = EffectManager.CreateEffect(effectResource.GetResource());
                _systemEffect.selfTransform.localPosition = CorrectEffectPosition(CalcWorldPosition());
                _systemEffect.selfTransform.localRotation = CalcRotation();
                _systemEffect.selfTransform.localScale = Vector3.one;
                _systemEffect.SetEnabled(_isActive);
                _systemEffect.Play();
                Object.DontDestroyOnLoad(_systemEffect.gameObject);
            }
        }

        /// <summary>
        /// Needs an existing model. It adds a ModelObject and moves the model under the character
        /// while keeping its world pose; DetachCharacter undoes the steps in reverse.
        /// </summary>
        public void AttachCharacter(Character character)
        {
            ModelObject model = _gobjBlock.AddComponent<ModelObject>();
            model.CreateGimmick();

            _gobjBlock.transform.SetParent(character.selfTransform, true);
            character.InitGimmickModel(model);
            character.motionPath = string.Empty;
        }

        public void DetachCharacter(Character character)
        {
            character.InitGimmickModel(null);
            _gobjBlock.transform.SetParent(null, true);
            ModelObject model = _gobjBlock.GetComponent<ModelObject>();
            // DestroyImmediate removes the component within this call rather than at the end of
            // the frame.
            Object.DestroyImmediate(model);
        }

        public void AttachActionPoint(MapActionPoint actionPoint)
        {
            // The model may still be null if instantiation has not finished.
            actionPoint.SetModel(_gobjBlock);
        }
        public void DetachActionPoint(MapActionPoint actionPoint)
        {
            actionPoint.SetModel(null);
        }
    }
}
