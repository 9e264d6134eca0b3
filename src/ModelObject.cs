/*
 * Drives one animated, skinned model and the models attached to it: a head accessory, accessory
 * slots and weapon slots, each itself a ModelObject. Create builds the Model and Skeleton and
 * registers with GameMain. GameMain then calls PostUpdate (scale measurement, T-pose reset,
 * animation) and BehaviourLateUpdate (head capture, hip correction, physics forces, skeletal
 * controllers, effects). Attachment calls reparent a child transform under a skinned bone, turning
 * the given offset through that bone's inverse bind-pose rotation. Most rendering setters store
 * state here and recurse into every attached model. Body-part effects and resources live in
 * ten-slot arrays indexed by BodyPartsType.
 */
using System;

namespace Briletro
{
    /// <summary>
    /// GameMain drives it through the two update interfaces. Create and OnEnable register it,
    /// OnDisable unregisters it, and models of type None never register.
    /// </summary>
    public class ModelObject : UnityEngine.MonoBehaviour, IPostUpdateable, IBehaviourLateUpdateable
    {
        public HumanCustom humanModelCustom;
        public HumanFacialList humanFacialList;
        public HumanFacialAnimation humanFacialAnimation;
        
        private Model _model;
        /// <summary>
        /// Cached from _model in Create or CreateGimmick; every bone, locator and pose query below
        /// goes through it.
        /// </summary>
        private Skeleton _skeleton;
        /// <summary>
        /// Vertical shift of the left toe caused by Skeleton.CalcScale, measured in NeedScale.
        /// BehaviourLateUpdate uses it to scale hip motion on Human models, and a value of zero
        /// turns that correction off.
        /// </summary>
        private float _heightOffset;
        /// <summary>
        /// Only stored and read back here; nothing in this class uses it in a calculation.
        /// </summary>
        private float _avatarHeightOffset;
        /// <summary>
        /// Root height minus scaled head height, as measured by NeedScale. It is negative when the
        /// head is above the root, and GetHeadPositionFromRoot subtracts it to rebuild the head
        /// height.
        /// </summary>
        private float _headOffset;
        private ModelType _modelType;
        /// <summary>
        /// When true, the next PostUpdate runs NeedScale, which clears it. Create sets it for Human
        /// models and SetBoneScale sets it after every bone scale change.
        /// </summary>
        private bool _updateScale;
        /// <summary>
        /// Starts empty and grows through AddSkeletalController. Controllers run in array order
        /// each BehaviourLateUpdate, so the look-at controller added by CreateLookAtIK runs before
        /// any controller added later.
        /// </summary>
        private SkeletalController[] _controllers;
        /// <summary>
        /// Always allocated, but only configured and added to _controllers by CreateLookAtIK; for
        /// None and Accessory models it stays unconfigured.
        /// </summary>
        private SkeletalControllerLookAt _lookAtIK = new SkeletalControllerLookAt();
        /// <summary>
        /// Nine controllers indexed by PhysicsBoneType, left null for None models and gimmicks.
        /// SetupPhysicsBone clears the one whose name equals its first prefix.
        /// </summary>
        private PhysicsBoneController[] _physicsBoneControllers;
        private ModelAccessoryData _headAccessory;
        /// <summary>
        /// Create allocates three accessory slots and CreateGimmick none, so any index passed to
        /// the accessory methods must fit the array built for this object.
        /// </summary>
        private ModelAccessoryData[] _accessorys;
        /// <summary>
        /// Ten slots indexed by BodyPartsType, holding each part's mesh, textures, motion and
        /// GameObject. OnDestroy unloads every slot.
        /// </summary>
        private ModelResource[] _bodyParts = new ModelResource[10];
        /// <summary>
        /// Created lazily per body part by CreateBodyPartsEffect and CreateWeaponEffect, and set
        /// back to null by DestroyBodyPartsEffects.
        /// </summary>
        private AvatarEffectController[] _bodyPartsEffects = new AvatarEffectController[10];
        /// <summary>
        /// Effect resources held per body part. A slot is unloaded before
        /// SetBodyPartsEffectResource replaces it, and each DestroyBodyPartsEffects call empties
        /// it.
        /// </summary>
        private IResource[][] _resBodyPartsEffects = new IResource[10][];
        /// <summary>
        /// Each slot keeps separate draw and sheathe attach data plus the currently attached weapon
        /// model.
        /// </summary>
        private ModelWeaponData[] _weapons;
        /// <summary>
        /// HierarchicalScaling marks a shared skeleton. Any other value makes IsUniqueSkeleton true
        /// and makes SetupPhysicsBone move physics transforms up a level.
        /// </summary>
        private Bone.Flag _physicsBoneFlag;
        private bool _lightProbeEnabled;
        private bool _alphaEnabled;
        /// <summary>
        /// Owner-level visibility. Attached models and effects are shown only when this flag and
        /// their own flag are both true.
        /// </summary>
        private bool _visible = true;
        private bool _shadowEnabled = true;
        /// <summary>
        /// Starting layer until SetLayer is called; shapes and attached models only receive a layer
        /// when SetLayer pushes one.
        /// </summary>
        private int _layer = 14;
        private int _orderInLayer;
        /// <summary>
        /// Lazy cache of GetBone(ModelBoneId) results indexed by ModelBoneId, so every id passed
        /// there must be below nine.
        /// </summary>
        private Bone[] _boneCaches = new Bone[9];
        /// <summary>
        /// World rotation of the head captured before skeletal controllers run each frame, so
        /// callers see the head without the look-at turn applied.
        /// </summary>
        private UnityEngine.Quaternion _headBoneOriginalRotation = UnityEngine.Quaternion.identity;
        /// <summary>
        /// Set by SetScaleChanged; the next BehaviourLateUpdate clears it, reads
        /// transform.lossyScale once and rescales the effects.
        /// </summary>
        private bool _isScaleDirty;
        private UnityEngine.Vector3 _cachedLossyScale = UnityEngine.Vector3.one;

        /// <summary>
        /// Sets the model up by type. None creates the model without the visible-bone flag, fills
        /// empty attachment slots and stops, without update registration or physics controllers.
        /// Accessory also registers and builds nine physics controllers. Every other type also
        /// builds the look-at IK, and Human additionally schedules NeedScale for the first
        /// PostUpdate. The attachment slots exist for every type, so accessory and weapon setters
        /// work even on None models.
        /// </summary>
        public void Create(ModelType modelType, Bone.Flag physicsBoneFlag)
        {
            _model = new Model();
            _model.Create(transform, modelType != ModelType.None ? Bone.Flag.VisibleMask : 0);
            _skeleton = _model.GetSkeleton();
            _controllers = new SkeletalController[0];
            _physicsBoneFlag = physicsBoneFlag;
            _modelType = modelType;
            _headAccessory = new ModelAccessoryData();
            _accessorys = new ModelAccessoryData[3];
            for(int i = 0; i < _accessorys.Length; ++i)
            {
                _accessorys[i] = new ModelAccessoryData();
            }
            _weapons = new ModelWeaponData[2];
            for(int i = 0; i < _weapons.Length; ++i)
            {
                _weapons[i] = new ModelWeaponData();
            }
            if(modelType == ModelType.None)
            {
                return;
            }
            // Registration lets GameMain call PostUpdate and BehaviourLateUpdate; OnDisable
            // removes it and OnEnable restores it.
            GameMain.Instance.AddPostUpdatable(this);
            GameMain.Instance.AddBehaviourLateUpdateable(this);
            _physicsBoneControllers = new PhysicsBoneController[9];
            for(int i = 0; i < _physicsBoneControllers.Length; ++i)
            {
                var controller = new PhysicsBoneController();
                controller.SetSkeleton(_skeleton);
                controller.SetEnabled(true);
                _physicsBoneControllers[i] = controller;
            }
            if(modelType == ModelType.Accessory)
            {
                return;
            }
            CreateLookAtIK();
            if(modelType != ModelType.Human)
            {
                return;
            }
            // NeedScale needs the finished skeleton, so it is deferred to PostUpdate rather than
            // run here.
            _updateScale = true;
            return;
        }

        /// <summary>
        /// Passes HierarchicalScaling, so models created this way report IsUniqueSkeleton as false.
        /// </summary>
        public void Create(ModelType modelType)
        {
            Create(modelType, Bone.Flag.HierarchicalScaling);
        }

        /// <summary>
        /// Builds a model whose animation is created on this GameObject without calling
        /// Model.Create. It has zero accessory and weapon slots and no physics controllers. The
        /// model type keeps its default value and this method does not register for updates, so
        /// index-based accessory and weapon calls have no valid slot on a gimmick.
        /// </summary>
        public void CreateGimmick()
        {
            _model = new Model();
            _model.GetAnimation().Create(gameObject);
            _skeleton = _model.GetSkeleton();
            _controllers = new SkeletalController[0];
            _headAccessory = new ModelAccessoryData();
            _accessorys = new ModelAccessoryData[0];
            // With zero-length arrays these loops run zero times; they keep the same shape as
            // Create.
            for (int i = 0; i < _accessorys.Length; ++i)
            {
                _accessorys[i] = new ModelAccessoryData();
            }
            _weapons = new ModelWeaponData[0];
            for (int i = 0; i < _weapons.Length; ++i)
            {
                _weapons[i] = new ModelWeaponData();
            }
        }

        public void SetAvatarHeightOffset(float avatarHeightOffset)
        {
            _avatarHeightOffset = avatarHeightOffset;
        }

        public float GetHeightOffset()
        {
            return _heightOffset;
        }

        public float GetAvatarHeightOffset()
        {
            return _avatarHeightOffset;
        }

        public float GetHeadOffset()
        {
            return _headOffset;
        }

        /// <summary>
        /// Locators are looked up by name on each call and may be null when the rig has no such
        /// locator.
        /// </summary>
        public UnityEngine.Transform GetGlabellaLocator()
        {
            return _skeleton.GetLocator("GlabellaLocator");
        }

        /// <summary>
        /// Falls back to the root position when the rig has no glabella locator.
        /// </summary>
        public UnityEngine.Vector3 GetGlabellaPosition()
        {
            UnityEngine.Transform t = GetGlabellaLocator();
            return t != null ? t.position : transform.position;
        }

        public UnityEngine.Transform GetGripLocator()
        {
            return _skeleton.GetLocator("GripLocator");
        }

        public UnityEngine.Transform GetEffectLocator()
        {
            return _skeleton.GetLocator("EffectLocator");
        }

        /// <summary>
        /// Searches by exact name on every call, without the cache used by the ModelBoneId
        /// overload.
        /// </summary>
        public UnityEngine.Transform GetBone(string boneName)
        {
            var bone = _skeleton.GetBone(boneName);
            return bone != null ? bone.GetTransform() : null;
        }

        /// <summary>
        /// Goes through the cached ModelBoneId lookup, so only the first successful call searches
        /// the skeleton.
        /// </summary>
        public UnityEngine.Transform GetHipsBone()
        {
            var bone = GetBone(ModelBoneId.Hips);
            return bone != null ? bone.GetTransform() : null;
        }

        public UnityEngine.Transform GetHeadBone()
        {
            var bone = GetBone(ModelBoneId.Head);
            return bone != null ? bone.GetTransform() : null;
        }

        public UnityEngine.Transform GetLeftFootBone()
        {
            var bone = GetBone(ModelBoneId.LeftFoot);
            return bone != null ? bone.GetTransform() : null;
        }

        public UnityEngine.Transform GetRightFootBone()
        {
            var bone = GetBone(ModelBoneId.RightFoot);
            return bone != null ? bone.GetTransform() : null;
        }

        /// <summary>
        /// index is added to Sword0, so 0 gives the main weapon bone and 1 the sub weapon bone, as
        /// the two helpers below use.
        /// </summary>
        public UnityEngine.Transform GetWeaponBone(int index)
        {
            var bone = GetBone(ModelBoneId.Sword0 + index);
            return bone != null ? bone.GetTransform() : null;
        }
        
        public UnityEngine.Transform GetMainWeaponBone()
        {
            return GetWeaponBone(0);
        }

        public UnityEngine.Transform GetSubWeaponBone()
        {
            return GetWeaponBone(1);
        }

        public UnityEngine.Transform GetSpine1Bone()
        {
            var bone = GetBone(ModelBoneId.Spine1);
            return bone != null ? bone.GetTransform() : null;
        }

        /// <summary>
        /// The position getters return the root position instead of null when the bone is absent.
        /// </summary>
        public UnityEngine.Vector3 GetHipsPosition()
        {
            var hips = GetBone(ModelBoneId.Hips);
            return hips != null ? hips.GetTransform().position : transform.position;
        }

        public UnityEngine.Vector3 GetHeadPosition()
        {
            var head = GetBone(ModelBoneId.Head);
            return head != null ? head.GetTransform().position : transform.position;
        }

        /// <summary>
        /// For humans the height comes from the root and the _headOffset measured in NeedScale, so
        /// animated head motion is ignored. For example, a root at y 0 with the head at 1.6 stores
        /// -1.6, and a later root at y 2 returns 3.6. Other types read the live head bone, falling
        /// back to the root.
        /// </summary>
        public UnityEngine.Vector3 GetHeadPositionFromRoot()
        {
            UnityEngine.Vector3 p;
            if(_modelType != ModelType.Human)
            {
                var head = GetBone(ModelBoneId.Head);
                p = head != null ? head.GetTransform().position : transform.position;
            }
            else
            {
                p = transform.position;
                p.y -= _headOffset;
            }
            return p;
        }

        /// <summary>
        /// Returns the value captured in CreateLookAtIK and refreshed each BehaviourLateUpdate
        /// before the controllers run.
        /// </summary>
        public UnityEngine.Quaternion GetHeadOriginalRotation()
        {
            return _headBoneOriginalRotation;
        }

        public UnityEngine.Vector3 GetLeftFootPosition()
        {
            var bone = GetLeftFootBone();
            return bone != null ? bone.position : transform.position;
        }

        public UnityEngine.Vector3 GetRightFootPosition()
        {
            var bone = GetRightFootBone();
            return bone != null ? bone.position : transform.position;
        }

        /// <summary>
        /// Scales one bone by name and sets _updateScale, so the next PostUpdate measures the
        /// height and head offsets again for the new proportions.
        /// </summary>
        public void SetBoneScale(string boneName, UnityEngine.Vector3 scale)
        {
            _skeleton.SetLocalScale(_skeleton.GetBoneIndex(boneName), scale);
            _updateScale = true;
        }

        public Skeleton GetSkeleton()
        {
            return _skeleton;
        }

        public UnityEngine.Transform GetMeshGroup()
        {
            return _model.GetMeshGroup();
        }

        public int GetShapeCount()
        {
            return _model.GetShapeCount();
        }

        public Shape GetShape(int index)
        {
            return _model.GetShape(index);
        }

        /// <summary>
        /// Finds the shape whose renderer sits on the part's GameObject by linear search. Returns
        /// null when no renderer matches, including when the part has no GameObject set.
        /// </summary>
        public Shape GetShapeByBodyParts(BodyPartsType partsType)
        {
            var go = _bodyParts[(int)partsType].go;
            for(int i = 0; i < GetShapeCount(); ++i)
            {
                var shape = GetShape(i);
                var renderer = shape.GetRenderer();
                if(renderer.gameObject == go)
                {
                    return shape;
                }
            }
            return null;
        }

        public AnimationSystem GetAnimation()
        {
            return _model.GetAnimation();
        }

        public ModelType GetModelType()
        {
            return _modelType;
        }

        /// <summary>
        /// Unloads the slot's previous mesh, textures and motion, then stores the new ones. The
        /// part's GameObject is left untouched, and the motion goes through Unload rather than
        /// UnloadImmidiate.
        /// </summary>
        public void SetBodyPartsResource(BodyPartsType partsType, ModelResource resource)
        {
            var old = _bodyParts[(int)partsType];
            ResourceManager.UnloadImmidiate(old.mesh);
            ResourceManager.UnloadImmidiate(old.texture);
            ResourceManager.UnloadImmidiate(old.utilityTexture);
            ResourceManager.Unload(old.motion);

            _bodyParts[(int)partsType].mesh = resource.mesh;
            _bodyParts[(int)partsType].texture = resource.texture;
            _bodyParts[(int)partsType].utilityTexture = resource.utilityTexture;
            _bodyParts[(int)partsType].motion = resource.motion;
        }

        /// <summary>
        /// Destroys the part's effects and releases their resources before the new GameObject is
        /// stored, so effects built for the old part do not outlive it.
        /// </summary>
        public void SetBodyParts(BodyPartsType partsType, UnityEngine.GameObject go)
        {
            DestroyBodyPartsEffects(partsType);
            _bodyParts[(int)partsType].go = go;
        }

        public UnityEngine.GameObject GetBodyParts(BodyPartsType partsType)
        {
            return _bodyParts[(int)partsType].go;
        }

        public UnityEngine.Texture GetTextureByBodyParts(BodyPartsType partsType)
        {
            // The as cast yields null when the stored texture is not a UnityEngine.Texture.
            return _bodyParts[(int)partsType].GetTexture() as UnityEngine.Texture;
        }

        /// <summary>
        /// Places the new accessory first. It then destroys the previous one only when it is a
        /// different object, and only then stores the new one. Null destroys the current accessory
        /// and empties the slot. Passing the same object again just places it again.
        /// </summary>
        public void SetHeadAccessory(UnityEngine.Vector3 pos, UnityEngine.Quaternion rot, UnityEngine.Vector3 scale, EquipmentBoneType boneType, ModelObject acce)
        {
            if(acce != null)
            {
                SetAccessoryInternal(_headAccessory, pos, rot, scale, boneType, acce);
            }
            var old = _headAccessory.model;
            if(old != null && old != acce)
            {
                UnityEngine.Object.DestroyImmediate(old.gameObject);
            }
            _headAccessory.model = acce;
        }

        public ModelAccessoryData GetHeadAccessory()
        {
            return _headAccessory;
        }
        
        /// <summary>
        /// Same order as SetHeadAccessory, applied to one accessory slot chosen by index.
        /// </summary>
        public void SetAccessory(int index, UnityEngine.Vector3 pos, UnityEngine.Quaternion rot, UnityEngine.Vector3 scale, EquipmentBoneType boneType, ModelObject acce)
        {
            if(acce != null)
            {
                SetAccessoryInternal(_accessorys[index], pos, rot, scale, boneType, acce);
            }
            var old = _accessorys[index].model;
            if(old != null && old != acce)
            {
                UnityEngine.Object.DestroyImmediate(old.gameObject);
            }
            _accessorys[index].model = acce;
        }

        public ModelAccessoryData GetAccessory(int index)
        {
            return _accessorys[index];
        }

        public ModelAccessoryData[] GetAccessorys()
        {
            return _accessorys;
        }
        
        /// <summary>
        /// Scans each shape's skinned bones for the first bone with this name and extracts the
        /// rotation of the matching bind-pose matrix. In Unity a bind pose is the inverse of the
        /// bone's bind-time transform, so this rotation carries mesh-space offsets into the bone's
        /// local space. Returns null and identity when no mesh skins that bone, even if the
        /// skeleton contains it.
        /// </summary>
        public UnityEngine.Transform GetBoneInverseQuaternion(string boneName, out UnityEngine.Quaternion result)
        {
            for(int i = 0; i < GetShapeCount(); ++i)
            {
                var shape = GetShape(i);
                var bones = shape.GetBones();
                for(int j = 0; j < bones.Length; ++j)
                {
                    var bone = bones[j];
                    if(bone.name == boneName)
                    {
                        var m = shape.GetMesh().bindposes[j];
                        QuaternionExtension.CreateFromMatrix(ref m, out result);
                        return bone;
                    }
                }
            }
            result = UnityEngine.Quaternion.identity;
            return null;
        }

        /// <summary>
        /// Combines the parent bone's inverse bind rotation with the weapon bone's pose rotation
        /// and returns the pose position unchanged. When no mesh skins the parent, the lookup
        /// leaves identity, so the output is just the pose rotation. Returns null, identity and
        /// zero when the weapon bone is missing.
        /// </summary>
        public UnityEngine.Transform GetWeaponBoneInverseQuaternion(int index, out UnityEngine.Quaternion rot, out UnityEngine.Vector3 pos)
        {
            var bone = GetBone(ModelBoneId.Sword0 + index);
            if(bone != null)
            {
                GetBoneInverseQuaternion(bone.GetParent().GetName(), out rot);
                rot = bone.GetPoseRotation() * rot;
                pos = bone.GetPosePosition();
                return bone.GetTransform();
            }
            rot = UnityEngine.Quaternion.identity;
            pos = UnityEngine.Vector3.zero;
            return null;
        }
        
        /// <summary>
        /// Stores offsets in the draw or sheathe attach data without moving the attached model;
        /// they take effect on the next SetWeapon or AttachWeapon. A non-empty boneName takes
        /// precedence over boneType in SetWeaponInternal.
        /// </summary>
        public void SetWeaponData(int index, bool attach, UnityEngine.Vector3 pos, UnityEngine.Quaternion rot, UnityEngine.Vector3 scale, EquipmentBoneType boneType, string boneName)
        {
            var data = _weapons[index];
            var attachData = attach ? data.drawWeapon : data.sheatheWeapon;
            attachData.basePos = pos;
            attachData.baseRot = rot;
            attachData.baseScale = scale;
            attachData.boneType = boneType;
            attachData.boneName = boneName;
        }

        /// <summary>
        /// Places the weapon with the draw data when attach is true and the sheathe data otherwise.
        /// It then destroys the previous model if it differs and stores the new one. Null clears
        /// the slot, which DestroyWeaponAll relies on.
        /// </summary>
        public void SetWeapon(int index, bool attach, ModelObject weapon)
        {
            var data = _weapons[index];
            if(weapon != null)
            {
                var attachData = attach ? data.drawWeapon : data.sheatheWeapon;
                SetWeaponInternal(attachData, index, weapon);
            }
            var old = data.model;
            if(old != null && old != weapon)
            {
                UnityEngine.Object.DestroyImmediate(old.gameObject);
            }
            data.model = weapon;
        }

        public ModelWeaponData GetWeapon(int index)
        {
            return _weapons[index];
        }

        public bool HasWeapon(int index)
        {
            return _weapons[index].model != null;
        }

        public ModelWeaponData[] GetWeapons()
        {
            return _weapons;
        }

        /// <summary>
        /// Moves an attached weapon between its draw and sheathe placement, and does nothing when
        /// the slot is empty. Sheathing also copies the sheathe attach data's position, rotation
        /// and scale into the slot's sheathe values.
        /// </summary>
        public void AttachWeapon(int index, bool b)
        {
            var data = _weapons[index];
            var model = data.model;
            if(model == null)
            {
                return;
            }
            var attachData = b ? data.drawWeapon : data.sheatheWeapon;
            if(b)
            {
                SetWeaponInternal(attachData, index, model);
            }
            else
            {
                SetWeaponInternal(attachData, index, model);
                data.SetSheathePosition(attachData.position);
                data.SetSheatheRotation(attachData.rotation);
                data.SetSheatheScale(attachData.scale);
            }
        }

        /// <summary>
        /// Destroys each weapon model and leaves every slot empty, keeping the slots' attach data.
        /// </summary>
        public void DestroyWeaponAll()
        {
            for(int i = 0; i < _weapons.Length; ++i)
            {
                SetWeapon(i, false, null);
            }
        }

        /// <summary>
        /// Destroys the materials on this model's own shapes, then asks each attached model to do
        /// the same for its shapes.
        /// </summary>
        public void DestroyMaterials()
        {
            for(int i = 0; i < GetShapeCount(); ++i)
            {
                var shape = GetShape(i);
                shape.DestroyMaterials();
            }
            if(_headAccessory.model != null)
            {
                _headAccessory.model.DestroyMaterials();
            }
            foreach(var data in _accessorys)
            {
                if(data != null && data.model != null)
                {
                    data.model.DestroyMaterials();
                }
            }
            foreach(var data in _weapons)
            {
                if(data != null && data.model != null)
                {
                    data.model.DestroyMaterials();
                }
            }
        }

        /// <summary>
        /// Walks all ten body-part slots; each call also unloads that slot's stored effect
        /// resources.
        /// </summary>
        private void DestroyEffects()
        {
            for(int i = 0; i < _bodyPartsEffects.Length; ++i)
            {
                DestroyBodyPartsEffects((BodyPartsType)i);
            }
        }

        /// <summary>
        /// A count of zero makes SetBodyPartsEffectResource only unload the slot, so the null array
        /// is never read.
        /// </summary>
        private void DestroyBodyPartsEffects(BodyPartsType partsType)
        {
            var effect = _bodyPartsEffects[(int)partsType];
            if(effect != null)
            {
                effect.Destroy();
                _bodyPartsEffects[(int)partsType] = null;
            }
            SetBodyPartsEffectResource(null, 0, 0, partsType);
        }

        public void SetLookAtIKEnabled(bool b)
        {
            _lookAtIK.SetEnabled(b);
        }

        public bool IsLookAtIKEnabled()
        {
            return _lookAtIK.IsEnabled();
        }

        public void SetLookAtIKPosition(UnityEngine.Vector3 position)
        {
            _lookAtIK.SetTargetPosition(ref position);
        }

        /// <summary>
        /// Returns the up direction of the second chain entry, the head, once the IK is ready, and
        /// Vector3.forward otherwise.
        /// </summary>
        public UnityEngine.Vector3 GetLookAtIKUpDir()
        {
            if(_lookAtIK.IsReady())
            {
                return _lookAtIK.GetUpDir(1);
            }
            else
            {
                return UnityEngine.Vector3.forward;
            }
        }

        /// <summary>
        /// Keeps the first chain bone at 5 degrees but widens the head from the 45 set in
        /// CreateLookAtIK to 90. Nothing changes until the IK is ready.
        /// </summary>
        public void SetLookAtIKMaxAngleForCutscene()
        {
            if(_lookAtIK.IsReady())
            {
                _lookAtIK.SetMaxAngle(0, 5.0f);
                _lookAtIK.SetMaxAngle(1, 90.0f);
            }
        }

        /// <summary>
        /// Rebuilds the physics bones for one group of name prefixes. A shared skeleton first
        /// detaches every non-root bone whose name starts with any prefix. Next, the controller
        /// whose PhysicsBoneNames entry equals the first prefix is removed from the update list and
        /// cleared. Finally the matching transforms are attached again as new Bones, and the
        /// skeleton registers its bones again from the root. An empty prefix list or an empty
        /// skeleton returns at once.
        /// </summary>
        public void SetupPhysicsBone(string[] physicsBoneNames)
        {
            if(physicsBoneNames.Length < 1)
            {
                return;
            }
            if(_skeleton.GetBoneCount() < 1)
            {
                return;
            }
            if(!IsUniqueSkeleton())
            {
                // Index 0 is the root, which is never detached.
                for(int i = 1; i < _skeleton.GetBoneCount(); ++i)
                {
                    var bone = _skeleton.GetBone(i);
                    for(int j = 0; j < physicsBoneNames.Length; ++j)
                    {
                        if(CharCode.StartsWith(bone.GetName(), physicsBoneNames[j]))
                        {
                            bone.Detach();
                            break;
                        }
                    }
                }
            }
            // Only the first prefix picks a controller; when it matches no PhysicsBoneNames entry,
            // no controller is touched.
            for(int i = 0; i < ModelConstant.PhysicsBoneNames.Length; ++i)
            {
                if(ModelConstant.PhysicsBoneNames[i] == physicsBoneNames[0])
                {
                    RemoveSkeletalController(_physicsBoneControllers[i]);
                    _physicsBoneControllers[i].Clear();
                    break;
                }
            }
            // The walk starts at the root bone, so only transforms below registered bones are
            // found.
            SetupPhysicsBone(_skeleton.GetBone(0), physicsBoneNames);
            _skeleton.RegisterBones(_skeleton.GetBone(0));
        }

        public void SetupShape()
        {
            _model.RegiseterShape();
        }

        /// <summary>
        /// Pairs this skeleton's bones with a source skeleton for retargeting. The roots are always
        /// paired and use the animation-scale translation mode. The rest is a two-index walk that
        /// moves the source index only on a name match, so source bones must appear in target
        /// order. For target Root, Hips, Tail, Spine and source Root, Hips, Spine, Hips pairs, Tail
        /// is skipped and Spine pairs. A source bone with no later match stops all further pairing.
        /// </summary>
        public void SetRetargetSourceSkeleton(Skeleton skeleton)
        {
            var targetBone = _skeleton.GetBone(0);
            var sourceBone = skeleton.GetBone(0);
            targetBone.SetRetargetSourceBone(sourceBone);
            targetBone.SetEnableFlag(Bone.Flag.TranslationRetargetMask, Bone.Flag.TranslationRetargetAnimationScale);
            int j = 1;
            int k = 1;
            for(; j < _skeleton.GetBoneCount() && k < skeleton.GetBoneCount(); ++j)
            {
                targetBone = _skeleton.GetBone(j);
                sourceBone = skeleton.GetBone(k);
                if(targetBone.GetName() == sourceBone.GetName())
                {
                    targetBone.SetRetargetSourceBone(sourceBone);
                    targetBone.SetEnableFlag(Bone.Flag.TranslationRetargetMask, Bone.Flag.TranslationRetargetSkeleton);
                    ++k;
                }
            }
        }

        /// <summary>
        /// Appends, so controllers run in the order they were added.
        /// </summary>
        public void AddSkeletalController(SkeletalController controller)
        {
            ArrayExtension.Add<SkeletalController>(ref _controllers, controller);
        }

        /// <summary>
        /// Removes only the first occurrence; a controller that is not in the list is ignored.
        /// </summary>
        public void RemoveSkeletalController(SkeletalController controller)
        {
            for(int i = 0; i < _controllers.Length; ++i)
            {
                if(_controllers[i] == controller)
                {
                    ArrayExtension.RemoveAt<SkeletalController>(ref _controllers, i);
                    break;
                }
            }
        }

        /// <summary>
        /// Stores the flag and applies it to each own shape and to each of its shared materials,
        /// then recurses into the attached models.
        /// </summary>
        public void SetLightProbeEnabled(bool b)
        {
            _lightProbeEnabled = b;
            for(int i = 0; i < GetShapeCount(); ++i)
            {
                var shape = GetShape(i);
                shape.SetLightProbeEnabled(b);
                foreach(var material in shape.GetSharedMaterials())
                {
                    ModelShapeUtil.SetLightProbeEnabled(material, b);
                }
            }
            if(_headAccessory.model != null)
            {
                _headAccessory.model.SetLightProbeEnabled(b);
            }
            foreach(var data in _accessorys)
            {
                if(data.model != null)
                {
                    data.model.SetLightProbeEnabled(b);
                }
            }
            foreach(var data in _weapons)
            {
                if(data.model != null)
                {
                    data.model.SetLightProbeEnabled(b);
                }
            }
        }

        public void DuplicateMaterial()
        {
            for(int i = 0; i < GetShapeCount(); ++i)
            {
                var shape = GetShape(i);
                var materials = shape.GetMaterials();
                //result value for calling.throw away
            }
            if(_headAccessory.model != null)
            {
                _headAccessory.model.DuplicateMaterial();
            }
            foreach(var data in _accessorys)
            {
                if(data.model != null)
                {
                    data.model.DuplicateMaterial();
                }
            }
            foreach(var data in _weapons)
            {
                if(data.model != null)
                {
                    data.model.DuplicateMaterial();
                }
            }
        }
        
        public bool IsLightProbeEnabled()
        {
            return _lightProbeEnabled;
        }

        /// <summary>
        /// Gives every own shape and every attached model the same anchor transform.
        /// </summary>
        public void SetProbeAnchor(UnityEngine.Transform anchor)
        {
            for(int i = 0; i < GetShapeCount(); ++i)
            {
                var shape = GetShape(i);
                shape.SetProbeAnchor(anchor);
            }
            if(_headAccessory.model != null)
            {
                _headAccessory.model.SetProbeAnchor(anchor);
            }
            foreach(var data in _accessorys)
            {
                if(data.model != null)
                {
                    data.model.SetProbeAnchor(anchor);
                }
            }
            foreach(var data in _weapons)
            {
                if(data.model != null)
                {
                    data.model.SetProbeAnchor(anchor);
                }
            }
        }

        /// <summary>
        /// Reaches own shapes and attached models, but not body-part effects.
        /// </summary>
        public void SetReflectionProbeEnabled(bool b)
        {
            for(int i = 0; i < GetShapeCount(); ++i)
            {
                var shape = GetShape(i);
                shape.SetReflectionProbeEnabled(b);
            }
            if(_headAccessory.model != null)
            {
                _headAccessory.model.SetReflectionProbeEnabled(b);
            }
            foreach(var data in _accessorys)
            {
                if(data.model != null)
                {
                    data.model.SetReflectionProbeEnabled(b);
                }
            }
            foreach(var data in _weapons)
            {
                if(data.model != null)
                {
                    data.model.SetReflectionProbeEnabled(b);
                }
            }
        }

        /// <summary>
        /// Changes the owner's flag, shapes and effects. Attached models follow, but one whose own
        /// flag is false stays hidden, because SetVisibleInternal leaves their flags alone. Calling
        /// with the current value returns at once, so this cannot be used to apply visibility
        /// again.
        /// </summary>
        public void SetVisible(bool b)
        {
            if(_visible == b)
            {
                return;
            }
            _visible = b;
            SetVisibleInternal(b);
            if(_headAccessory.model != null)
            {
                var acceb = b;
                if(acceb && !_headAccessory.model.IsVisible())
                {
                    acceb = false;
                }
                _headAccessory.model.SetVisibleInternal(acceb);
            }
            foreach(var data in _accessorys)
            {
                if(data.model != null)
                {
                    var acceb = b;
                    if(acceb && !data.model.IsVisible())
                    {
                        acceb = false;
                    }
                    data.model.SetVisibleInternal(acceb);
                }
            }
            foreach(var data in _weapons)
            {
                if(data.model != null)
                {
                    var acceb = b;
                    if(acceb && !data.model.IsVisible())
                    {
                        acceb = false;
                    }
                    data.model.SetVisibleInternal(acceb);
                }
            }
        }

        public bool IsVisible()
        {
            return _visible;
        }

        /// <summary>
        /// Unlike SetVisible, this changes each weapon's own flag, so a weapon hidden here stays
        /// hidden when the owner is shown again.
        /// </summary>
        public void SetWeaponVisible(bool b)
        {
            foreach(var data in _weapons)
            {
                if(data.model != null)
                {
                    data.model.SetVisible(b);
                }
            }
        }

        /// <summary>
        /// Sets this GameObject's active state and recurses into the attached models. Effects
        /// follow b but stay hidden while the model's visible flag is false.
        /// </summary>
        public void SetActive(bool b)
        {
            gameObject.SetActive(b);
            SetAvatarEffectVisibleInternal(b);
            if(_headAccessory.model != null)
            {
                _headAccessory.model.SetActive(b);
            }
            foreach(var data in _accessorys)
            {
                if(data.model != null)
                {
                    data.model.SetActive(b);
                }
            }
            foreach(var data in _weapons)
            {
                if(data.model != null)
                {
                    data.model.SetActive(b);
                }
            }
        }

        /// <summary>
        /// Hides or shows one part's shape and effects without touching _visible, so a later
        /// SetVisible that changes the value shows every shape again.
        /// </summary>
        public void SetBodyPartsVisible(BodyPartsType partsType, bool b)
        {
            var shape = GetShapeByBodyParts(partsType);
            if(shape != null)
            {
                shape.SetVisible(b);
            }
            var effect = _bodyPartsEffects[(int)partsType];
            if(effect != null)
            {
                effect.SetVisible(b);
            }
        }

        /// <summary>
        /// Reaches own shapes and attached models, but not body-part effects.
        /// </summary>
        public void SetUpdateWhenOffscreen(bool b)
        {
            for(int i = 0; i < GetShapeCount(); ++i)
            {
                var shape = GetShape(i);
                shape.SetUpdateWhenOffscreen(b);
            }
            if(_headAccessory.model != null)
            {
                _headAccessory.model.SetUpdateWhenOffscreen(b);
            }
            foreach(var data in _accessorys)
            {
                if(data.model != null)
                {
                    data.model.SetUpdateWhenOffscreen(b);
                }
            }
            foreach(var data in _weapons)
            {
                if(data.model != null)
                {
                    data.model.SetUpdateWhenOffscreen(b);
                }
            }
        }

        /// <summary>
        /// Stores the layer and pushes it to shapes, attached models and existing effects. Effects
        /// created later take the layer of the target Character's model instead.
        /// </summary>
        public void SetLayer(int layer)
        {
            _layer = layer;
            for(int i = 0; i < GetShapeCount(); ++i)
            {
                var shape = GetShape(i);
                shape.SetLayer(layer);
            }
            if(_headAccessory.model != null)
            {
                _headAccessory.model.SetLayer(layer);
            }
            foreach(var data in _accessorys)
            {
                if(data.model != null)
                {
                    data.model.SetLayer(layer);
                }
            }
            foreach(var data in _weapons)
            {
                if(data.model != null)
                {
                    data.model.SetLayer(layer);
                }
            }
            for(int i = 0; i < _bodyPartsEffects.Length; ++i)
            {
                var effect = _bodyPartsEffects[i];
                if(effect != null)
                {
                    effect.SetLayer(layer);
                }
            }
        }

        public int GetLayer()
        {
            return _layer;
        }

        /// <summary>
        /// Same propagation as SetLayer, including existing effects, for the sorting order.
        /// </summary>
        public void SetOrderInLayer(int order)
        {
            _orderInLayer = order;
            for(int i = 0; i < GetShapeCount(); ++i)
            {
                var shape = GetShape(i);
                shape.SetOrderInLayer(order);
            }
            if(_headAccessory.model != null)
            {
                _headAccessory.model.SetOrderInLayer(order);
            }
            foreach(var data in _accessorys)
            {
                if(data.model != null)
                {
                    data.model.SetOrderInLayer(order);
                }
            }
            foreach(var data in _weapons)
            {
                if(data.model != null)
                {
                    data.model.SetOrderInLayer(order);
                }
            }
            for(int i = 0; i < _bodyPartsEffects.Length; ++i)
            {
                var effect = _bodyPartsEffects[i];
                if(effect != null)
                {
                    effect.SetOrderInLayer(order);
                }
            }
        }

        public int GetOrderInLayer()
        {
            return _orderInLayer;
        }

        /// <summary>
        /// Applies the main color per shape renderer and recurses into the attached models. The
        /// color is not stored in this class, so shapes are only changed when this method runs.
        /// </summary>
        public void SetColor(UnityEngine.Color value)
        {
            for(int i = 0; i < GetShapeCount(); ++i)
            {
                var shape = GetShape(i);
                var mpb = new MaterialPropertyEditor(shape.GetRenderer(), true);
                mpb.SetMainColor(value);
                mpb.Apply();
            }
            if(_headAccessory.model != null)
            {
                _headAccessory.model.SetColor(value);
            }
            foreach(var data in _accessorys)
            {
                if(data.model != null)
                {
                    data.model.SetColor(value);
                }
            }
            foreach(var data in _weapons)
            {
                if(data.model != null)
                {
                    data.model.SetColor(value);
                }
            }
        }

        /// <summary>
        /// Sets each own physics controller and recurses into the attached models; models without
        /// controllers only recurse.
        /// </summary>
        public void SetPhysicsBoneEnabled(bool b)
        {
            if(_physicsBoneControllers != null)
            {
                foreach(var controller in _physicsBoneControllers)
                {
                    if(controller != null)
                    {
                        controller.SetEnabled(b);
                    }
                }
            }
            if(_headAccessory.model != null)
            {
                _headAccessory.model.SetPhysicsBoneEnabled(b);
            }
            foreach(var data in _accessorys)
            {
                if(data.model != null)
                {
                    data.model.SetPhysicsBoneEnabled(b);
                }
            }
            foreach(var data in _weapons)
            {
                if(data.model != null)
                {
                    data.model.SetPhysicsBoneEnabled(b);
                }
            }
        }

        /// <summary>
        /// Reports the state of the first non-null controller, which SetPhysicsBoneEnabled sets
        /// together with the rest. Returns false when there are no controllers.
        /// </summary>
        public bool IsPhysicsBoneEnabled()
        {
            if(_physicsBoneControllers != null)
            {
                foreach(var controller in _physicsBoneControllers)
                {
                    if(controller != null)
                    {
                        return controller.IsEnabled();
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Null for models built without controllers; otherwise the slot for that PhysicsBoneType
        /// out of nine.
        /// </summary>
        public PhysicsBoneController GetPhysicsBoneController(PhysicsBoneType type)
        {
            return _physicsBoneControllers != null ? _physicsBoneControllers[(int)type] : null;
        }

        /// <summary>
        /// Switches shaders by name. Enabling swaps a shader S for one named S plus "Alpha" when
        /// ShaderManager finds it, and disabling strips that suffix so "SAlpha" becomes "S". A
        /// shader without a counterpart keeps its current shader. Effects and attached models
        /// receive the same flag.
        /// </summary>
        public void SetAlphaEnabled(bool b)
        {
            _alphaEnabled = b;
            if (b)
            {
                for (int i = 0; i < GetShapeCount(); ++i)
                {
                    Shape shape = GetShape(i);
                    foreach (UnityEngine.Material material in shape.GetSharedMaterials())
                    {
                        string name = material.shader.name;
                        if (CharCode.EndsWith(name, "Alpha"))
                        {
                            // Materials already on an Alpha shader are skipped, so the suffix is
                            // never appended twice.
                            continue;
                        }
                        UnityEngine.Shader shader = ShaderManager.Find(name + "Alpha");
                        if (shader != null)
                        {
                            material.shader = shader;
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < GetShapeCount(); ++i)
                {
                    Shape shape = GetShape(i);
                    foreach (UnityEngine.Material material in shape.GetSharedMaterials())
                    {
                        string name = material.shader.name;
                        if (!CharCode.EndsWith(name, "Alpha"))
                        {
                            continue;
                        }
                        // Removes the last five characters, which is the length of "Alpha".
                        name = name.Remove(name.Length - 5, 5);
                        UnityEngine.Shader shader = ShaderManager.Find(name);
                        if (shader != null)
                        {
                            material.shader = shader;
                        }
                    }
                }
            }
            for (int j = 0; j < _bodyPartsEffects.Length; j++)
            {
                AvatarEffectController effect = _bodyPartsEffects[j];
                if (effect != null)
                {
                    effect.SetAlphaEnabled(b);
                }
            }
            if (_headAccessory.model != null)
            {
                _headAccessory.model.SetAlphaEnabled(b);
            }
            foreach (ModelAccessoryData data2 in _accessorys)
            {
                if (data2.model != null)
                {
                    data2.model.SetAlphaEnabled(b);
                }
            }
            foreach (ModelWeaponData data3 in _weapons)
            {
                if (data3.model != null)
                {
                    data3.model.SetAlphaEnabled(b);
                }
            }
        }

        public bool IsAlphaEnabled()
        {
            return _alphaEnabled;
        }

        /// <summary>
        /// Cast shadows follow b, but self shadowing is turned off on each own shape either way.
        /// </summary>
        public void SetShadowEnabled(bool b)
        {
            _shadowEnabled = b;
            for(int i = 0; i < GetShapeCount(); ++i)
            {
                var shape = GetShape(i);
                shape.SetCastShadow(b);
                shape.SetSelfShadow(false);
            }
            if(_headAccessory.model != null)
            {
                _headAccessory.model.SetShadowEnabled(b);
            }
            foreach(var data in _accessorys)
            {
                if(data.model != null)
                {
                    data.model.SetShadowEnabled(b);
                }
            }
            foreach(var data in _weapons)
            {
                if(data.model != null)
                {
                    data.model.SetShadowEnabled(b);
                }
            }
        }

        public bool IsShadowEnabled()
        {
            return _shadowEnabled;
        }

        /// <summary>
        /// Decided only by the flag given to Create; the one-argument Create always yields false.
        /// </summary>
        public bool IsUniqueSkeleton()
        {
            return _physicsBoneFlag != Bone.Flag.HierarchicalScaling;
        }

        /// <summary>
        /// Measures how scaling moves the skeleton. In T-pose it records the left toe's world
        /// height, runs CalcScale and reads the height again. The difference becomes _heightOffset,
        /// for example 0.00 before and -0.05 after gives 0.05. It then stores the root height minus
        /// the scaled head height in _headOffset. Needs a LeftToeBase bone and the head bone to
        /// exist.
        /// </summary>
        public void NeedScale()
        {
            _skeleton.SetTPose();
            var bone1 = _skeleton.GetBone("LeftToeBase");
            var posLeft1 = _skeleton.GetWorldPosition(bone1.GetIndex());
            _skeleton.CalcScale();
            var posLeft2 = _skeleton.GetWorldPosition(bone1.GetIndex());
            _heightOffset = posLeft1.y - posLeft2.y;
            var headBone1 = GetBone(ModelBoneId.Head);
            var headPos1 = _skeleton.GetWorldPosition(headBone1.GetIndex());
            _headOffset = transform.position.y - headPos1.y;
            _updateScale = false;
        }

        /// <summary>
        /// Destroys all effects and unloads every body-part resource slot, then destroys the
        /// GameObject of each attached model immediately.
        /// </summary>
        void OnDestroy()
        {
            DestroyEffects();
            foreach(var mr in _bodyParts)
            {
                ResourceManager.UnloadImmidiate(mr.mesh);
                ResourceManager.UnloadImmidiate(mr.texture);
                ResourceManager.UnloadImmidiate(mr.utilityTexture);
                ResourceManager.Unload(mr.motion);
            }
            if(_headAccessory.model != null)
            {
                UnityEngine.Object.DestroyImmediate(_headAccessory.model.gameObject);
            }
            foreach(var data in _accessorys)
            {
                if(data.model != null)
                {
                    UnityEngine.Object.DestroyImmediate(data.model.gameObject);
                }
            }
            foreach(var data in _weapons)
            {
                if(data.model != null)
                {
                    UnityEngine.Object.DestroyImmediate(data.model.gameObject);
                }
            }
        }

        /// <summary>
        /// Re-registers for updates and re-enables effects, undoing OnDisable; None models skip
        /// this as they do in Create.
        /// </summary>
        void OnEnable()
        {
            if(_modelType == ModelType.None)
            {
                return;
            }
            GameMain.Instance.AddPostUpdatable(this);
            GameMain.Instance.AddBehaviourLateUpdateable(this);
            for(int i = 0; i < _bodyPartsEffects.Length; ++i)
            {
                var effect = _bodyPartsEffects[i];
                if(effect != null)
                {
                    effect.SetEnabled(true);
                }
            }
        }

        /// <summary>
        /// Works in the reverse order of OnEnable: effects are disabled first, then both
        /// registrations are removed.
        /// </summary>
        void OnDisable()
        {
            if(_modelType == ModelType.None)
            {
                return;
            }
            for(int i = 0; i < _bodyPartsEffects.Length; ++i)
            {
                var effect = _bodyPartsEffects[i];
                if(effect != null)
                {
                    effect.SetEnabled(false);
                }
            }
            GameMain.Instance.RemoveBehaviourLateUpdateable(this);
            GameMain.Instance.RemovePostUpdatable(this);
        }
        
        /// <summary>
        /// Per-frame skeleton pass, skipped while hidden or for None models. TransformToBone runs
        /// first, and the head rotation is captured before any controller turns it. The hips are
        /// adjusted next and physics forces are added, then the controllers run in list order.
        /// CalcWorld runs after all of them, so the effects update against the final pose.
        /// </summary>
        public void BehaviourLateUpdate()
        {
            if(!_visible)
            {
                return;
            }
            if(_modelType == ModelType.None)
            {
                return;
            }
            _skeleton.TransformToBone();
            if(_modelType != ModelType.Accessory)
            {
                var boneHead = GetBone(ModelBoneId.Head);
                if(boneHead != null)
                {
                    _headBoneOriginalRotation = _skeleton.GetWorldRotation(boneHead.GetIndex());
                }
            }
            // Scales how far the hips move vertically from their pose height. With a pose height
            // of 1.0, a current height of 0.8 and an offset of 0.05, the hips end at 0.8 + (-0.2 ×
            // 0.05) = 0.79.
            if(_modelType == ModelType.Human && _heightOffset != 0.0f)
            {
                var hips = GetBone(ModelBoneId.Hips);
                var posHipsInit = hips.GetPosePosition();
                var posHips = hips.GetLocalPosition();
                posHips.y += (posHips.y - posHipsInit.y) * _heightOffset;
                hips.SetLocalPosition(posHips);
            }
            if(_physicsBoneControllers != null)
            {
                // The force is sampled once, at the mesh group's position, and given to every
                // enabled physics controller.
                var groupPos = _model.GetMeshGroup().position;
                foreach(var controller in _physicsBoneControllers)
                {
                    if(controller != null && controller.IsEnabled())
                    {
                        controller.AddForce(DynamicsFieldManager.GetForce(ref groupPos));
                    }
                }
            }
            // Disabled controllers keep their place in the list and are simply skipped this frame.
            foreach(var controller in _controllers)
            {
                if(controller.IsEnabled())
                {
                    controller.SkeletalUpdate(); 
                }
            }
            _skeleton.CalcWorld();
            // lossyScale is read only when flagged, and only its x component reaches the effects,
            // so they ignore non-uniform scale.
            if(_isScaleDirty)
            {
                _isScaleDirty = false;
                _cachedLossyScale = transform.lossyScale;
                SetAvatarEffectScale(_cachedLossyScale.x);
            }
            for(int i = 0; i < _bodyPartsEffects.Length; ++i)
            {
                var effect = _bodyPartsEffects[i];
                if(effect != null && effect.IsEnabled())
                {
                    effect.Update();
                }
            }
        }

        /// <summary>
        /// Runs NeedScale when requested, then SetTransformTPose and the animation update. Unlike
        /// BehaviourLateUpdate, it is not skipped while hidden.
        /// </summary>
        public void PostUpdate()
        {
            if(_updateScale)
            {
                NeedScale();
            }
            _skeleton.SetTransformTPose();
            GetAnimation().Update();
        }

        /// <summary>
        /// Maps an id through ModelConstant.BoneNames to an equipment bone type, then to a name in
        /// GameConstant.EquipmentAreaBoneNames. A failed lookup stores null, which reads as not
        /// cached, so the skeleton is searched again on each call until the bone exists.
        /// </summary>
        private Bone GetBone(ModelBoneId boneId)
        {
            if(_boneCaches[(int)boneId] == null)
            {
                _boneCaches[(int)boneId] = _skeleton.GetBone(GameConstant.EquipmentAreaBoneNames[(int)ModelConstant.BoneNames[(int)boneId]]);
            }
            return _boneCaches[(int)boneId];
        }

        /// <summary>
        /// Recursive helper. Each child transform of the bone whose name starts with a prefix
        /// becomes a new Bone carrying the physics flag and is attached. The helper then recurses
        /// into all bone children, including those just attached.
        /// </summary>
        private void SetupPhysicsBone(Bone parentBone, string[] physicsBoneNames)
        {
            var parentTransform = parentBone.GetTransform();
            for(int i = 0; i < parentTransform.childCount; ++i)
            {
                var child = parentTransform.GetChild(i);
                var childName = child.name;
                for(int j = 0; j < physicsBoneNames.Length; ++j)
                {
                    if(CharCode.StartsWith(childName, physicsBoneNames[j]))
                    {
                        var childBone = new Bone(child, childName);
                        childBone.SetEnableFlag(Bone.Flag.All, _physicsBoneFlag);
                        parentBone.Attach(childBone);
                        // Only a unique skeleton moves the physics bone up to the grandparent
                        // transform, so it no longer inherits the parent's scale. With
                        // HierarchicalScaling the transform hierarchy stays as it is.
                        // When the matched child has been moved, the index steps back and the
                        // next pass reads index i again. This relies on the moved child no longer
                        // sitting at index i of parentTransform.
                        if(_physicsBoneFlag != Bone.Flag.HierarchicalScaling)
                        {
                            child.SetParent(parentTransform.parent, false);
                            i--;
                        }
                        break;
                    }
                }
            }
            for(int i = 0; i < parentBone.GetChildCount(); ++i)
            {
                SetupPhysicsBone(parentBone.GetChild(i), physicsBoneNames);
            }
        }

        /// <summary>
        /// Stores the base offsets and places the accessory. For a body bone that a mesh skins, the
        /// offsets are rotated by the bone's inverse bind rotation and that bone becomes the
        /// parent. Weapon types use the matching weapon bone, and everything else uses this root.
        /// Local values are set before SetParent with worldPositionStays false, so they remain the
        /// local values under the new parent.
        /// </summary>
        private void SetAccessoryInternal(ModelAccessoryData modelAcceData, UnityEngine.Vector3 pos, UnityEngine.Quaternion rot, UnityEngine.Vector3 scale, EquipmentBoneType boneType, ModelObject acce)
        {
            var acceT = acce.transform;
            var parent = transform;
            modelAcceData.basePos = pos;
            modelAcceData.baseRot = rot;
            modelAcceData.baseScale = scale;
            modelAcceData.invPoseRot = UnityEngine.Quaternion.identity;
            if(boneType == EquipmentBoneType.Hips
                || boneType == EquipmentBoneType.LeftUpLeg
                || boneType == EquipmentBoneType.RightUpLeg
                || boneType == EquipmentBoneType.LeftLeg
                || boneType == EquipmentBoneType.RightLeg
                || boneType == EquipmentBoneType.LeftFoot
                || boneType == EquipmentBoneType.RightFoot
                || boneType == EquipmentBoneType.Spine
                || boneType == EquipmentBoneType.Spine1
                || boneType == EquipmentBoneType.LeftShoulder
                || boneType == EquipmentBoneType.RightShoulder
                || boneType == EquipmentBoneType.LeftArm
                || boneType == EquipmentBoneType.RightArm
                || boneType == EquipmentBoneType.LeftForeArm
                || boneType == EquipmentBoneType.RightForeArm
                || boneType == EquipmentBoneType.LeftHand
                || boneType == EquipmentBoneType.RightHand
                || boneType == EquipmentBoneType.Head
                || boneType == EquipmentBoneType.Neck
                || boneType == EquipmentBoneType.LeftToeBase
                || boneType == EquipmentBoneType.RightToeBase
                || boneType == EquipmentBoneType.LeftFingerBase
                || boneType == EquipmentBoneType.RightFingerBase
                || boneType == EquipmentBoneType.LeftHandMiddle1
                || boneType == EquipmentBoneType.RightHandMiddle1
                || boneType == EquipmentBoneType.LeftHandThumb1
                || boneType == EquipmentBoneType.RightHandThumb1)
            {
                UnityEngine.Quaternion invQ;
                var t = GetBoneInverseQuaternion(GameConstant.EquipmentAreaBoneNames[(int)boneType], out invQ);
                if(t != null)
                {
                    modelAcceData.invPoseRot = invQ;
                    pos = invQ * pos;
                    rot = invQ * rot;
                    parent = t;
                }
            }
            else if(boneType == EquipmentBoneType.MainWeapon || boneType == EquipmentBoneType.SubWeapon)
            {
                // MainWeapon maps to weapon index 0, and SubWeapon to its distance from MainWeapon
                // in the enum.
                ModelBoneId index = ModelBoneId.Sword0 + (boneType - EquipmentBoneType.MainWeapon);
                parent = GetWeaponBone(index - ModelBoneId.Sword0);
            }
            acceT.localPosition = pos;
            acceT.localRotation = rot;
            acceT.localScale = scale;
            acceT.SetParent(parent, false);
            // The accessory takes the owner's visibility without changing its own flag.
            acce.SetVisibleInternal(IsVisible());
        }
        
        /// <summary>
        /// Places a weapon from one attach data entry, and a non-empty boneName takes precedence
        /// over boneType. Body bone types use the skinned bone and its inverse bind rotation, as
        /// accessories do. MainWeapon and SubWeapon use the weapon bones, and ForeArm picks the
        /// left forearm for slot 1 and the right forearm otherwise. Weapon uses the weapon bone of
        /// the slot's own index. When a bind lookup fails or the type matches no case, the weapon
        /// goes under this root with unrotated offsets.
        /// </summary>
        private void SetWeaponInternal(ModelWeaponAttachData modelWeaponAttachData, int index, ModelObject weapon)
        {
            var parent = transform;
            var pos = modelWeaponAttachData.basePos;
            var rot = modelWeaponAttachData.baseRot;
            modelWeaponAttachData.invPoseRot = UnityEngine.Quaternion.identity;
            // boneName must be non-null; an empty name falls through to the boneType cases.
            if(modelWeaponAttachData.boneName.Length > 0)
            {
                UnityEngine.Quaternion invQ;
                var t = GetBoneInverseQuaternion(modelWeaponAttachData.boneName, out invQ);
                if(t != null)
                {
                    modelWeaponAttachData.invPoseRot = invQ;
                    pos = modelWeaponAttachData.invPoseRot * pos;
                    rot = modelWeaponAttachData.invPoseRot * rot;
                    parent = t;
                }
            }
            else
            {
                var bt = modelWeaponAttachData.boneType;
                if(bt == EquipmentBoneType.Hips
                || bt == EquipmentBoneType.LeftUpLeg
                || bt == EquipmentBoneType.RightUpLeg
                || bt == EquipmentBoneType.LeftLeg
                || bt == EquipmentBoneType.RightLeg
                || bt == EquipmentBoneType.LeftFoot
                || bt == EquipmentBoneType.RightFoot
                || bt == EquipmentBoneType.Spine
                || bt == EquipmentBoneType.Spine1
                || bt == EquipmentBoneType.LeftShoulder
                || bt == EquipmentBoneType.RightShoulder
                || bt == EquipmentBoneType.LeftArm
                || bt == EquipmentBoneType.RightArm
                || bt == EquipmentBoneType.LeftForeArm
                || bt == EquipmentBoneType.RightForeArm
                || bt == EquipmentBoneType.LeftHand
                || bt == EquipmentBoneType.RightHand
                || bt == EquipmentBoneType.Head
                || bt == EquipmentBoneType.Neck
                || bt == EquipmentBoneType.LeftToeBase
                || bt == EquipmentBoneType.RightToeBase
                || bt == EquipmentBoneType.LeftFingerBase
                || bt == EquipmentBoneType.RightFingerBase
                || bt == EquipmentBoneType.LeftHandMiddle1
                || bt == EquipmentBoneType.RightHandMiddle1
                || bt == EquipmentBoneType.LeftHandThumb1
                || bt == EquipmentBoneType.RightHandThumb1)
                {
                    UnityEngine.Quaternion invQ;
                    var t = GetBoneInverseQuaternion(GameConstant.EquipmentAreaBoneNames[(int)bt], out invQ);
                    if(t != null)
                    {
                        modelWeaponAttachData.invPoseRot = invQ;
                        pos = modelWeaponAttachData.invPoseRot * pos;
                        rot = modelWeaponAttachData.invPoseRot * rot;
                        parent = t;
                    }
                }
                else if(bt == EquipmentBoneType.MainWeapon || bt == EquipmentBoneType.SubWeapon)
                {
                    ModelBoneId id = ModelBoneId.Sword0 + (bt - EquipmentBoneType.MainWeapon);
                    parent = GetWeaponBone(id - ModelBoneId.Sword0);
                }
                else if(bt == EquipmentBoneType.ForeArm)
                {
                    // Slot 1 maps to the left forearm; every other slot index maps to the right.
                    var id = (index == 1 ? ModelBoneId.LeftForeArm : ModelBoneId.RightForeArm);
                    UnityEngine.Quaternion invQ;
                    var t = GetBoneInverseQuaternion(GameConstant.EquipmentAreaBoneNames[(int)ModelConstant.BoneNames[(int)id]], out invQ);
                    if(t != null)
                    {
                        modelWeaponAttachData.invPoseRot = invQ;
                        pos = modelWeaponAttachData.invPoseRot * pos;
                        rot = modelWeaponAttachData.invPoseRot * rot;
                        parent = t;
                    }
                }
                else if(bt == EquipmentBoneType.Weapon)
                {
                    parent = GetWeaponBone(index);
                }
            }
            // Scale is applied as given; only position and rotation pass through the inverse bind
            // rotation.
            var scale = modelWeaponAttachData.baseScale;
            weapon.transform.localPosition = pos;
            weapon.transform.localRotation = rot;
            weapon.transform.localScale = scale;
            weapon.transform.SetParent(parent, false);
            weapon.SetVisibleInternal(IsVisible());
        }

        /// <summary>
        /// Stores weapon effect resources in the Top body-part slot, replacing whatever that slot
        /// held.
        /// </summary>
        public void SetWeaponEffectResource(IResource[] effectRess, int index, int count)
        {
            SetBodyPartsEffectResource(effectRess, index, count, BodyPartsType.Top);
        }

        /// <summary>
        /// Unloads the slot's previous resources, then copies count entries starting at index. For
        /// example, index 2 and count 3 take effectRess[2], [3] and [4]. A count of zero or less
        /// leaves the slot empty.
        /// </summary>
        public void SetBodyPartsEffectResource(IResource[] effectRess, int index, int count, BodyPartsType partsType)
        {
            var array = _resBodyPartsEffects[(int)partsType];
            if(array != null)
            {
                for(int i = 0; i < array.Length; ++i)
                {
                    ResourceManager.UnloadImmidiate(array[i]);
                }
                _resBodyPartsEffects[(int)partsType] = null;
            }
            if(count > 0)
            {
                var newArray = new IResource[count];
                for(int i = 0; i < newArray.Length; ++i)
                {
                    newArray[i] = effectRess[i + index];
                }
                _resBodyPartsEffects[(int)partsType] = newArray;
            }
        }

        /// <summary>
        /// Attaches an effect to the root, the grip locator or the effect locator, falling back to
        /// the root when the locator is missing. Effects accumulate in the controller at slot 2,
        /// which is created on first use. Scale comes from target, and layer and sorting order come
        /// from target's model rather than from this object.
        /// </summary>
        public void CreateWeaponEffect(IResource effectRes, AvatarWeaponEffectAttachBoneType boneType, UnityEngine.Vector3 position, UnityEngine.Quaternion rotation, UnityEngine.Vector3 scale, Character target)
        {
            var parent = transform;
            if(boneType != AvatarWeaponEffectAttachBoneType.WeaponRoot)
            {
                UnityEngine.Transform t = null;
                switch(boneType)
                {
                case AvatarWeaponEffectAttachBoneType.GripLocator:
                    t = GetGripLocator();
                    break;
                case AvatarWeaponEffectAttachBoneType.EffectLocator:
                    t = GetEffectLocator();
                    break;
                }
                if(t != null)
                {
                    parent = t;
                }
            }
            if(_bodyPartsEffects[2] == null)
            {
                _bodyPartsEffects[2] = new AvatarEffectController();
            }
            var model = target.modelObject;
            var controller = _bodyPartsEffects[2];
            controller.AddAvatarEffect(effectRes, parent, position, rotation, scale);
            controller.SetScale(target.GetScale());
            controller.SetLayer(model.GetLayer());
            controller.SetOrderInLayer(model.GetOrderInLayer());
        }

        /// <summary>
        /// Adds an effect to a body part's controller at a named equipment bone. For weapon bones
        /// the bone comes from the skeleton, and the position is rotated by the inverse of the
        /// given rotation. For other bones the inverse bind rotation is applied to both values
        /// first, and the position is then rotated by the inverse of the combined rotation. Without
        /// a bone, the raw values are used under this root.
        /// </summary>
        public void CreateBodyPartsEffect(IResource effectRes, BodyPartsType partsType, EquipmentBoneType boneType, UnityEngine.Vector3 position, UnityEngine.Quaternion rotation, UnityEngine.Vector3 scale, Character target)
        {
            var parent = transform;
            var pos = position;
            var rot = rotation;
            var name = GameConstant.EquipmentAreaBoneNames[(int)boneType];
            if(boneType == EquipmentBoneType.MainWeapon || boneType == EquipmentBoneType.SubWeapon)
            {
                var bone = _skeleton.GetBone(name);
                if(bone != null)
                {
                    pos = QuaternionExtension.Conjugate(rot) * position;
                    parent = bone.GetTransform();
                }
            }
            else
            {
                UnityEngine.Quaternion invRot;
                var t = GetBoneInverseQuaternion(name, out invRot);
                if(t != null)
                {
                    rot = invRot * rotation;
                    pos = QuaternionExtension.Conjugate(rot) * (invRot * position);
                    parent = t;
                }
            }
            if(_bodyPartsEffects[(int)partsType] == null)
            {
                _bodyPartsEffects[(int)partsType] = new AvatarEffectController();
            }
            var model = target.modelObject;
            var controller = _bodyPartsEffects[(int)partsType];
            controller.AddAvatarEffect(effectRes, parent, pos, rot, scale);
            controller.SetScale(target.GetScale());
            controller.SetLayer(model.GetLayer());
            controller.SetOrderInLayer(model.GetOrderInLayer());
        }

        /// <summary>
        /// Flags this model and each attached model; every one rescales its effects on its own next
        /// BehaviourLateUpdate.
        /// </summary>
        public void SetScaleChanged()
        {
            _isScaleDirty = true;
            if(_headAccessory.model != null)
            {
                _headAccessory.model.SetScaleChanged();
            }
            foreach(var data in _accessorys)
            {
                if(data.model != null)
                {
                    data.model.SetScaleChanged();
                }
            }
            foreach(var data in _weapons)
            {
                if(data.model != null)
                {
                    data.model.SetScaleChanged();
                }
            }
        }

        private void SetAvatarEffectScale(float s)
        {
            for(int i = 0; i < _bodyPartsEffects.Length; ++i)
            {
                var effect = _bodyPartsEffects[i];
                if(effect != null)
                {
                    effect.SetScale(s);
                }
            }
        }

        /// <summary>
        /// Sets shapes and effects without touching _visible; attached models are driven through
        /// this so their own flag is kept.
        /// </summary>
        private void SetVisibleInternal(bool b)
        {
            for(int i = 0; i < GetShapeCount(); ++i)
            {
                var shape = GetShape(i);
                shape.SetVisible(b);
            }
            SetAvatarEffectVisibleInternal(b);
        }

        /// <summary>
        /// Showing is narrowed by the model's own flag, while hiding always applies.
        /// </summary>
        private void SetAvatarEffectVisibleInternal(bool b)
        {
            if(b)
            {
                b = IsVisible();
            }
            for(int i = 0; i < _bodyPartsEffects.Length; ++i)
            {
                var effect = _bodyPartsEffects[i];
                if(effect != null)
                {
                    effect.SetVisible(b);
                }
            }
        }

        /// <summary>
        /// Builds a two-bone look-at chain. The first bone is the head's parent, or for humans its
        /// grandparent when there is one, limited to 5 degrees; the second is the head, limited to
        /// 45. Each up direction is world forward carried into that bone's local frame by the
        /// conjugate of its current world rotation. Does nothing when the head bone is missing;
        /// otherwise it adds the controller and records the head rotation.
        /// </summary>
        private void CreateLookAtIK()
        {
            var boneHead = GetBone(ModelBoneId.Head);
            if(boneHead == null)
            {
                return;
            }
            var bone = boneHead.GetParent();
            if(_modelType == ModelType.Human)
            {
                var pb = bone.GetParent();
                if(pb != null)
                {
                    bone = pb;
                }
            }
            _lookAtIK.SetSkeleton(_skeleton);
            _lookAtIK.SetBoneNum(2);
            _lookAtIK.SetBone(0, bone);

            var rotIK = _skeleton.GetWorldRotation(bone.GetIndex());
            var dir = QuaternionExtension.Conjugate(rotIK) * UnityEngine.Vector3.forward;
            _lookAtIK.SetMaxAngle(0, 5.0f);

            _lookAtIK.SetUpDir(0, ref dir);
            _lookAtIK.SetBone(1, boneHead);
            _lookAtIK.SetMaxAngle(1, 45.0f);

            rotIK = _skeleton.GetWorldRotation(boneHead.GetIndex());
            dir = QuaternionExtension.Conjugate(rotIK) * UnityEngine.Vector3.forward;
            _lookAtIK.SetUpDir(1, ref dir);
            AddSkeletalController(_lookAtIK);
            _headBoneOriginalRotation = rotIK;
        }
    }
}
