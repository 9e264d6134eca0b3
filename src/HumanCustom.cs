/*
 * Keeps per-part customization state for a human model and pushes it onto whatever meshes the
 * model carries. Colors and textures live in one PartsState per BodyPartsType and are written to
 * the part's renderer by ApplyMaterial; morph values live in Module objects bound to one or more
 * parts and are written through SetMorph. ChangeMesh swaps a part's mesh, rebinds its bones to the
 * model's skeleton, then replays the stored material and every module's morphs, so values set
 * before a mesh exists are kept. Body values also drive per-bone scales from HumanBoneData. Init
 * must be called before any mesh change.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// 人型モデルのカスタマイズ: 部位ごとのメッシュ・テクスチャの差し替え、体型と顔のモーフ、色.
	/// 値は部位ごとに保持し、部位のメッシュが替わるたびに新しいメッシュへ掛け直す.
	/// 色スロット (_Colors0..8): 顔 0 肌 1 左目 2 右目 3 眉 4 頬 5 鼻 6 赤面 7 青ざめ /
	/// 髪 0 髪色 2,3 サブ色 / 服・手・頭 0 肌 2.. サブ色 / 頭の髪 5 髪色 6,7 サブ色. 影色は _ShadeAddColor.
	/// モーフは部位のメッシュの "blendShape1.名前_Min" / "_Max" (値 -100..100).
	/// </summary>
	public class HumanCustom
	{
		/// <summary>
		/// Shader property set to 1 or 0 from PartsState.fixedColor each time ApplyMaterial runs.
		/// </summary>
		public static readonly int FixedColorId = Shader.PropertyToID("_FixedColor");

		/// <summary>
		/// Color slot i maps to shader property _Colors{i}; the nine entries fix the size of every
		/// PartsState.colors array, so valid slots are 0 through 8, and any index added to
		/// SubColorSlot or HeadHairSubColorSlot must keep the sum below nine or an
		/// IndexOutOfRangeException is thrown.
		/// </summary>
		static readonly int[] ColorIds =
		{
			CharacterCustom.Colors0Id, CharacterCustom.Colors1Id, CharacterCustom.Colors2Id,
			CharacterCustom.Colors3Id, CharacterCustom.Colors4Id, CharacterCustom.Colors5Id,
			CharacterCustom.Colors6Id, CharacterCustom.Colors7Id, CharacterCustom.Colors8Id,
		};

		/// <summary>
		/// Parts that receive the skin color in slot 0 from SetSkinColor; the hair parts are left
		/// out, so their slot 0 holds the hair color instead.
		/// </summary>
		static readonly BodyPartsType[] SkinParts =
		{
			BodyPartsType.Face, BodyPartsType.Top, BodyPartsType.Bottom, BodyPartsType.Head, BodyPartsType.RightHand, BodyPartsType.LeftHand,
		};

		/// <summary>
		/// Slot 0 is the skin color on skin parts and the main color on hair parts.
		/// </summary>
		const int SkinSlot = 0;
		const int SubColorSlot = 2;
		/// <summary>
		/// On the Head part, hair seen under head gear takes slot 5 and its sub colors slot 6
		/// onward, above the sub colors that start at slot 2.
		/// </summary>
		const int HeadHairSlot = 5;
		const int HeadHairSubColorSlot = 6;

		/// <summary>
		/// Material state of one body part, kept across mesh swaps so ChangeMesh can push it onto
		/// the new renderer; one instance exists per BodyPartsType value, indexed by its int value.
		/// </summary>
		class PartsState
		{
			public Texture texture;
			public Texture utilityTexture;
			public Color[] colors = new Color[ColorIds.Length];
			public Color shadeAddColor;
			public bool fixedColor;

			public PartsState()
			{
				ResetColors();
			}

			/// <summary>
			/// Restores every color slot and the shade color to the default; textures and the
			/// fixed-color flag are left untouched.
			/// </summary>
			public void ResetColors()
			{
				for (int i = 0; i < colors.Length; ++i) {
					colors[i] = CharacterCustom.ColorsDefaultColor;
				}
				shadeAddColor = CharacterCustom.ColorsDefaultColor;
			}
		}

		/// <summary>
		/// 部位のモーフ値の組. 値を持ち、対象部位のメッシュへモーフとして掛ける.
		/// </summary>
		public class Module
		{
			HumanCustom _owner;
			string[] _morphNames;
			BodyPartsType[] _partsTypes;
			/// <summary>
			/// One stored value per morph name, starting at 0; values are kept even when no mesh is
			/// attached, for replay by Apply.
			/// </summary>
			int[] _values;

			public Module(HumanCustom owner, string[] morphNames, params BodyPartsType[] partsTypes)
			{
				_owner = owner;
				_morphNames = morphNames;
				_partsTypes = partsTypes;
				_values = new int[morphNames.Length];
			}

			/// <summary>
			/// Stores the value first, then writes it to every part the module covers; SetMorph
			/// does nothing for parts without a mesh, and the stored value waits for the next mesh.
			/// </summary>
			protected void SetValue(int index, int value)
			{
				_values[index] = value;
				ApplyValue(index, value);
			}

			protected int GetValue(int index)
			{
				return _values[index];
			}

			// 保持している値は変えずにモーフだけを掛ける
			internal void ApplyValue(int index, int value)
			{
				// A null name marks a slot that stores a value but has no morph, such as face
				// slots 13 to 15 or slot 4 of the bottom and head modules.
				if (_morphNames[index] == null) {
					return;
				}
				foreach (BodyPartsType type in _partsTypes) {
					_owner.SetMorph(type, _morphNames[index], value);
				}
			}

			/// <summary>
			/// Replays all stored values onto one part after its mesh is replaced; modules not
			/// bound to that part return at once, so ChangeMesh can call every module without
			/// filtering.
			/// </summary>
			internal void Apply(BodyPartsType type)
			{
				if (System.Array.IndexOf(_partsTypes, type) < 0) {
					return;
				}
				for (int i = 0; i < _values.Length; ++i) {
					if (_morphNames[i] != null) {
						_owner.SetMorph(type, _morphNames[i], _values[i]);
					}
				}
			}
		}

		/// <summary>
		/// 顔: 添字 0..19 は HumanFacialCustomBit、20..23 は眉の形 3..6.
		/// </summary>
		public class FaceModule : Module
		{
			/// <summary>
			/// Eyebrow shapes from the third on are stored starting at the slot numbered
			/// HumanFacialCustomBit.Max.
			/// </summary>
			const int EyebrowShapeExtra = (int)HumanFacialCustomBit.Max;

			/// <summary>
			/// Setters index this array with HumanFacialCustomBit values, so its order must follow
			/// that enum; the last four entries serve the extra eyebrow shapes.
			/// </summary>
			static readonly string[] MorphNames =
			{
				"EyebrowShape1", "EyebrowShape2", "EyeHeight", "EyeDistance", "EyeWidthSize", "EyeHeightSize",
				"NosePosition", "NoseSize", "NoseShape1", "NoseShape2", "NoseShape3", "MouthPosition", "MouthWidthSize",
				null, null, null,
				"NpcEyebrow", "NpcEye", "NpcNose", "NpcMouth",
				"EyebrowShape3", "EyebrowShape4", "EyebrowShape5", "EyebrowShape6",
			};

			public FaceModule(HumanCustom owner) : base(owner, MorphNames, BodyPartsType.Face) {}

			static int EyebrowIndex(int index)
			{
				// Eyebrow index 0 or 1 goes to EyebrowShape1 plus the index; index 3, for example,
				// goes to slot EyebrowShapeExtra + 1.
				return index < 2 ? (int)HumanFacialCustomBit.EyebrowShape1 + index : EyebrowShapeExtra + index - 2;
			}

			public void SetEyebrowShape(int index, int value) { SetValue(EyebrowIndex(index), value); }
			public int GetEyebrowShape(int index) { return GetValue(EyebrowIndex(index)); }
			public void SetEyeHeight(int value) { SetValue((int)HumanFacialCustomBit.EyeHeight, value); }
			public int GetEyeHeight() { return GetValue((int)HumanFacialCustomBit.EyeHeight); }
			public void SetEyeDistance(int value) { SetValue((int)HumanFacialCustomBit.EyeDistance, value); }
			public int GetEyeDistance() { return GetValue((int)HumanFacialCustomBit.EyeDistance); }
			public void SetEyeWidthSize(int value) { SetValue((int)HumanFacialCustomBit.EyeWidthSize, value); }
			public int GetEyeWidthSize() { return GetValue((int)HumanFacialCustomBit.EyeWidthSize); }
			public void SetEyeHeightSize(int value) { SetValue((int)HumanFacialCustomBit.EyeHeightSize, value); }
			public int GetEyeHeightSize() { return GetValue((int)HumanFacialCustomBit.EyeHeightSize); }
			public void SetNosePosition(int value) { SetValue((int)HumanFacialCustomBit.NosePosition, value); }
			public int GetNosePosition() { return GetValue((int)HumanFacialCustomBit.NosePosition); }
			public void SetNoseSize(int value) { SetValue((int)HumanFacialCustomBit.NoseSize, value); }
			public int GetNoseSize() { return GetValue((int)HumanFacialCustomBit.NoseSize); }
			public void SetNoseShape(int index, int value) { SetValue((int)HumanFacialCustomBit.NoseShape1 + index, value); }
			public int GetNoseShape(int index) { return GetValue((int)HumanFacialCustomBit.NoseShape1 + index); }
			public void SetMouthPosition(int value) { SetValue((int)HumanFacialCustomBit.MouthPosition, value); }
			public int GetMouthPosition() { return GetValue((int)HumanFacialCustomBit.MouthPosition); }
			public void SetMouthWidthSize(int value) { SetValue((int)HumanFacialCustomBit.MouthWidthSize, value); }
			public int GetMouthWidthSize() { return GetValue((int)HumanFacialCustomBit.MouthWidthSize); }
			public void SetNpcEyebrow(int value) { SetValue((int)HumanFacialCustomBit.NpcEyebrow, value); }
			public int GetNpcEyebrow() { return GetValue((int)HumanFacialCustomBit.NpcEyebrow); }
			public void SetNpcEye(int value) { SetValue((int)HumanFacialCustomBit.NpcEye, value); }
			public int GetNpcEye() { return GetValue((int)HumanFacialCustomBit.NpcEye); }
			public void SetNpcNose(int value) { SetValue((int)HumanFacialCustomBit.NpcNose, value); }
			public int GetNpcNose() { return GetValue((int)HumanFacialCustomBit.NpcNose); }
			public void SetNpcMouth(int value) { SetValue((int)HumanFacialCustomBit.NpcMouth, value); }
			public int GetNpcMouth() { return GetValue((int)HumanFacialCustomBit.NpcMouth); }
		}

		// 髪の調整 4 つと、兜に合わせる度合い (HelmFit 0..100)
		static string[] HairMorphNames(string prefix)
		{
			return new string[] { prefix + "Adjust1", prefix + "Adjust2", prefix + "Adjust3", prefix + "Adjust4", prefix + "HelmFit" };
		}

		/// <summary>
		/// Slot of the HelmFit name built by HairMorphNames, shared by all four hair modules.
		/// </summary>
		const int HelmFitIndex = 4;

		public class HairModule : Module
		{
			/// <summary>
			/// Each hair module is bound to exactly one hair part, so its morphs are replayed only
			/// when that part's mesh changes.
			/// </summary>
			public HairModule(HumanCustom owner) : base(owner, HairMorphNames("Hair"), BodyPartsType.Hair) {}
			public void SetHairAdjust(int index, int value) { SetValue(index, value); }
			public int GetHairAdjust(int index) { return GetValue(index); }
			public void SetHairHelmFit(int value) { SetValue(HelmFitIndex, value); }
		}

		public class FrontHairModule : Module
		{
			public FrontHairModule(HumanCustom owner) : base(owner, HairMorphNames("FrontHair"), BodyPartsType.FrontHair) {}
			public void SetFrontHairAdjust(int index, int value) { SetValue(index, value); }
			public int GetFrontHairAdjust(int index) { return GetValue(index); }
			public void SetFrontHairHelmFit(int value) { SetValue(HelmFitIndex, value); }
		}

		public class BackHairModule : Module
		{
			public BackHairModule(HumanCustom owner) : base(owner, HairMorphNames("BackHair"), BodyPartsType.BackHair) {}
			public void SetBackHairAdjust(int index, int value) { SetValue(index, value); }
			public int GetBackHairAdjust(int index) { return GetValue(index); }
			public void SetBackHairHelmFit(int value) { SetValue(HelmFitIndex, value); }
		}

		public class AddHairModule : Module
		{
			public AddHairModule(HumanCustom owner) : base(owner, HairMorphNames("AddHair"), BodyPartsType.AddHair) {}
			public void SetAddHairAdjust(int index, int value) { SetValue(index, value); }
			public int GetAddHairAdjust(int index) { return GetValue(index); }
			public void SetAddHairHelmFit(int value) { SetValue(HelmFitIndex, value); }
		}

		// 服の調整 4 つ (上着は 4 番目に胸の大きさ)
		static string[] PartsMorphNames(string prefix, string extra)
		{
			// The fifth name is extra, which may be null to leave that slot without a morph.
			return new string[] { prefix + "Adjust1", prefix + "Adjust2", prefix + "Adjust3", prefix + "Adjust4", extra };
		}

		/// <summary>
		/// Slot of the extra name from PartsMorphNames; only the top module gives it a morph,
		/// BreastSize.
		/// </summary>
		const int BreastSizeIndex = 4;

		public class TopModule : Module
		{
			public TopModule(HumanCustom owner) : base(owner, PartsMorphNames("Top", "BreastSize"), BodyPartsType.Top) {}
			public void SetTopAdjust(int index, int value) { SetValue(index, value); }
			public void SetBreastSize(int value) { SetValue(BreastSizeIndex, value); }
			public int GetBreastSize() { return GetValue(BreastSizeIndex); }
		}

		public class BottomModule : Module
		{
			/// <summary>
			/// Passing null as extra leaves slot 4 inert, so only the four Adjust morphs have
			/// effect.
			/// </summary>
			public BottomModule(HumanCustom owner) : base(owner, PartsMorphNames("Bottom", null), BodyPartsType.Bottom) {}
			public void SetBottomAdjust(int index, int value) { SetValue(index, value); }
		}

		public class HeadModule : Module
		{
			public HeadModule(HumanCustom owner) : base(owner, PartsMorphNames("Head", null), BodyPartsType.Head) {}
			public void SetHeadAdjust(int index, int value) { SetValue(index, value); }
		}

		// 体型: 年齢・体重・身長・筋肉量 (HumanBoneData の並びと同じ)
		class BodyModule : Module
		{
			/// <summary>
			/// Names are in HumanBoneData.Param order so Set and Get can cast the enum straight to
			/// a slot; the module spans every part, so a body value is written as a morph to each
			/// part and replayed on any mesh change.
			/// </summary>
			public BodyModule(HumanCustom owner) : base(owner, new string[] { "Age", "Weight", "Height", "MuscleMass" },
				BodyPartsType.Face, BodyPartsType.Hair, BodyPartsType.Top, BodyPartsType.Bottom, BodyPartsType.Head,
				BodyPartsType.RightHand, BodyPartsType.LeftHand, BodyPartsType.FrontHair, BodyPartsType.BackHair, BodyPartsType.AddHair) {}
			/// <summary>
			/// Stores and morphs only; the callers below run ApplyBoneScale afterwards so the
			/// skeleton follows.
			/// </summary>
			public void Set(HumanBoneData.Param param, int value) { SetValue((int)param, value); }
			public int Get(HumanBoneData.Param param) { return GetValue((int)param); }
		}

		public FaceModule faceModule;
		public HairModule hairModule;
		public FrontHairModule frontHairModule;
		public BackHairModule backHairModule;
		public AddHairModule addHairModule;
		public TopModule topModule;
		public BottomModule bottomModule;
		public HeadModule headModule;
		/// <summary>
		/// Private so body values only change through SetShape and SetMuscleMass, which also
		/// refresh the bone scales.
		/// </summary>
		BodyModule _bodyModule;
		/// <summary>
		/// Every module, walked by ChangeMesh to replay morphs onto a new mesh; a module left out
		/// of this array would lose its values on mesh swaps.
		/// </summary>
		Module[] _modules;

		ModelObject _modelObject;
		/// <summary>
		/// Per-part material state, indexed by (int)BodyPartsType and filled in the constructor, so
		/// no entry is null.
		/// </summary>
		PartsState[] _parts = new PartsState[(int)BodyPartsType.Max];
		HumanBoneData _boneData;
		/// <summary>
		/// Last skin color set, returned by GetSkinColor without reading any part's slot.
		/// </summary>
		Color _skinColor = CharacterCustom.ColorsDefaultColor;

		public HumanCustom()
		{
			faceModule = new FaceModule(this);
			hairModule = new HairModule(this);
			frontHairModule = new FrontHairModule(this);
			backHairModule = new BackHairModule(this);
			addHairModule = new AddHairModule(this);
			topModule = new TopModule(this);
			bottomModule = new BottomModule(this);
			headModule = new HeadModule(this);
			_bodyModule = new BodyModule(this);
			_modules = new Module[] { faceModule, hairModule, frontHairModule, backHairModule, addHairModule, topModule, bottomModule, headModule, _bodyModule };
			// Every part gets its state up front, so setters can be called before any mesh is
			// attached.
			for (int i = 0; i < _parts.Length; ++i) {
				_parts[i] = new PartsState();
			}
		}

		/// <summary>
		/// Must be called before ChangeMesh, which uses the model without a null check; color and
		/// morph setters called earlier only store their values.
		/// </summary>
		public void Init(ModelObject modelObject)
		{
			_modelObject = modelObject;
		}

		//--------------------------------
		// メッシュ・テクスチャ
		//--------------------------------
		/// <summary>
		/// 部位のメッシュ (プレハブ) を差し替える. 旧い部位は破棄し、新しいメッシュはモデルの骨に付け替え、
		/// 保持している色・テクスチャ・モーフを掛け直す. null なら部位を外す.
		/// </summary>
		public void ChangeMesh(BodyPartsType type, Object mesh)
		{
			// Destroyed immediately rather than at frame end, so it is gone before the new part is
			// registered.
			GameObject old = _modelObject.GetBodyParts(type);
			if (old != null) {
				Object.DestroyImmediate(old);
			}
			GameObject go = null;
			// If mesh is null or does not instantiate to a GameObject, go stays null and the part
			// is cleared.
			GameObject instance = mesh != null ? Object.Instantiate(mesh) as GameObject : null;
			if (instance != null) {
				SkinnedMeshRenderer renderer = instance.GetComponentInChildren<SkinnedMeshRenderer>();
				// Only the GameObject holding the first SkinnedMeshRenderer is kept; without one,
				// the whole instance is used.
				go = renderer != null ? renderer.gameObject : instance;
				go.name = type.ToString();
				// Reparented with worldPositionStays false, keeping its local transform under the
				// mesh group; this must happen before the instance is destroyed, or go would be
				// destroyed with it.
				go.transform.SetParent(_modelObject.GetMeshGroup(), false);
				if (go != instance) {
					Object.DestroyImmediate(instance);
				}
				if (renderer != null) {
					// The bones getter returns a copy, so the remapped array has to be assigned
					// back to take effect.
					Transform[] bones = renderer.bones;
					for (int i = 0; i < bones.Length; ++i) {
						// Each bone is swapped for the model's bone of the same name; entries with
						// no match keep what they had.
						Transform bone = bones[i] != null ? _modelObject.GetBone(bones[i].name) : null;
						if (bone != null) {
							bones[i] = bone;
						}
					}
					renderer.bones = bones;
				}
			}
			// The part is registered before ApplyMaterial and the module replay, because both find
			// the part through the model rather than through go.
			_modelObject.SetBodyParts(type, go);
			_modelObject.SetupShape();
			ApplyMaterial(type);
			// For example, changing Top replays TopModule's values and also the body shape values,
			// since BodyModule covers Top as well.
			foreach (Module module in _modules) {
				module.Apply(type);
			}
		}

		public void ChangeTexture(BodyPartsType type, Object texture)
		{
			// Anything that is not a Texture, including null, is stored as null, and ApplyMaterial
			// then skips setting a main texture.
			_parts[(int)type].texture = texture as Texture;
			ApplyMaterial(type);
		}

		public void ChangeUtilityTexture(BodyPartsType type, Object texture)
		{
			_parts[(int)type].utilityTexture = texture as Texture;
			ApplyMaterial(type);
		}

		public void ChangeFaceMesh(Object mesh) { ChangeMesh(BodyPartsType.Face, mesh); }
		public void ChangeFaceTexture(Object texture) { ChangeTexture(BodyPartsType.Face, texture); }
		public void ChangeFaceUtilityTexture(Object texture) { ChangeUtilityTexture(BodyPartsType.Face, texture); }
		public void ChangeHairMesh(Object mesh) { ChangeMesh(BodyPartsType.Hair, mesh); }
		public void ChangeHairTexture(Object texture) { ChangeTexture(BodyPartsType.Hair, texture); }
		public void ChangeHairUtilityTexture(Object texture) { ChangeUtilityTexture(BodyPartsType.Hair, texture); }
		public void ChangeFrontHairMesh(Object mesh) { ChangeMesh(BodyPartsType.FrontHair, mesh); }
		public void ChangeFrontHairTexture(Object texture) { ChangeTexture(BodyPartsType.FrontHair, texture); }
		public void ChangeFrontHairUtilityTexture(Object texture) { ChangeUtilityTexture(BodyPartsType.FrontHair, texture); }
		public void ChangeBackHairMesh(Object mesh) { ChangeMesh(BodyPartsType.BackHair, mesh); }
		public void ChangeBackHairTexture(Object texture) { ChangeTexture(BodyPartsType.BackHair, texture); }
		public void ChangeBackHairUtilityTexture(Object texture) { ChangeUtilityTexture(BodyPartsType.BackHair, texture); }
		public void ChangeAddHairMesh(Object mesh) { ChangeMesh(BodyPartsType.AddHair, mesh); }
		public void ChangeAddHairTexture(Object texture) { ChangeTexture(BodyPartsType.AddHair, texture); }
		public void ChangeAddHairUtilityTexture(Object texture) { ChangeUtilityTexture(BodyPartsType.AddHair, texture); }
		public void ChangeTopMesh(Object mesh) { ChangeMesh(BodyPartsType.Top, mesh); }
		public void ChangeTopTexture(Object texture) { ChangeTexture(BodyPartsType.Top, texture); }
		public void ChangeTopUtilityTexture(Object texture) { ChangeUtilityTexture(BodyPartsType.Top, texture); }
		public void ChangeBottomMesh(Object mesh) { ChangeMesh(BodyPartsType.Bottom, mesh); }
		public void ChangeBottomTexture(Object texture) { ChangeTexture(BodyPartsType.Bottom, texture); }
		public void ChangeBottomUtilityTexture(Object texture) { ChangeUtilityTexture(BodyPartsType.Bottom, texture); }
		public void ChangeHeadMesh(Object mesh) { ChangeMesh(BodyPartsType.Head, mesh); }
		public void ChangeHeadTexture(Object texture) { ChangeTexture(BodyPartsType.Head, texture); }
		public void ChangeHeadUtilityTexture(Object texture) { ChangeUtilityTexture(BodyPartsType.Head, texture); }
		public void ChangeRightHandMesh(Object mesh) { ChangeMesh(BodyPartsType.RightHand, mesh); }
		public void ChangeRightHandTexture(Object texture) { ChangeTexture(BodyPartsType.RightHand, texture); }
		public void ChangeRightHandUtilityTexture(Object texture) { ChangeUtilityTexture(BodyPartsType.RightHand, texture); }
		public void ChangeLeftHandMesh(Object mesh) { ChangeMesh(BodyPartsType.LeftHand, mesh); }
		public void ChangeLeftHandTexture(Object texture) { ChangeTexture(BodyPartsType.LeftHand, texture); }
		public void ChangeLeftHandUtilityTexture(Object texture) { ChangeUtilityTexture(BodyPartsType.LeftHand, texture); }

		//--------------------------------
		// 体型
		//--------------------------------
		public void SetBoneData(HumanBoneData boneData)
		{
			// Scales are applied at once, from body values that may have been set earlier.
			_boneData = boneData;
			ApplyBoneScale();
		}

		/// <summary>
		/// All three values are stored and morphed before a single bone-scale pass, instead of one
		/// pass per value.
		/// </summary>
		public void SetShape(int age, int weight, int height)
		{
			_bodyModule.Set(HumanBoneData.Param.Age, age);
			_bodyModule.Set(HumanBoneData.Param.Weight, weight);
			_bodyModule.Set(HumanBoneData.Param.Height, height);
			ApplyBoneScale();
		}

		public int GetAge() { return _bodyModule.Get(HumanBoneData.Param.Age); }
		public int GetWeight() { return _bodyModule.Get(HumanBoneData.Param.Weight); }
		public int GetHeight() { return _bodyModule.Get(HumanBoneData.Param.Height); }

		public void SetMuscleMass(int value)
		{
			_bodyModule.Set(HumanBoneData.Param.MuscleMass, value);
			ApplyBoneScale();
		}

		public int GetMuscleMass() { return _bodyModule.Get(HumanBoneData.Param.MuscleMass); }

		/// <summary>
		/// 顔の値を変えずに、その項目のモーフだけを掛ける (表情で顔カスタムを寄せるとき).
		/// </summary>
		public void SetFaceMorphValue(HumanFacialCustomBit bit, int value)
		{
			// Only the morph changes; the next SetValue on that slot or a face mesh change replays
			// the stored value and undoes this.
			faceModule.ApplyValue((int)bit, value);
		}

		// ボーンのスケールは拡縮の反映 (ModelObject.NeedScale) で使われる
		void ApplyBoneScale()
		{
			// Until both the bone table and the model exist nothing is scaled; a later SetBoneData
			// or body setter runs this pass again.
			if (_boneData == null || _modelObject == null) {
				return;
			}
			foreach (HumanBoneData.Record record in _boneData.records) {
				Vector3 scale = Vector3.one;
				for (int i = 0; i < (int)HumanBoneData.Param.Max; ++i) {
					// The four per-parameter scales are multiplied per axis: Height 50 toward (1,
					// 1.2, 1) gives (1, 1.1, 1), Weight -100 toward (0.9, 1, 0.9) gives (0.9, 1,
					// 0.9), and with Age and MuscleMass at 0 the bone gets (0.9, 1.1, 0.9).
					scale = Vector3.Scale(scale, record.GetScale((HumanBoneData.Param)i, _bodyModule.Get((HumanBoneData.Param)i)));
				}
				// Records naming bones absent from this skeleton are skipped, so one table can
				// serve skeletons with fewer bones.
				if (_modelObject.GetSkeleton().GetBoneIndex(record.boneName) >= 0) {
					_modelObject.SetBoneScale(record.boneName, scale);
				}
			}
		}

		internal void SetMorph(BodyPartsType type, string name, int value)
		{
			if (_modelObject == null) {
				return;
			}
			// Parts without a shape or mesh are skipped; the value stays stored in its module and
			// is written when ChangeMesh replays it.
			Shape shape = _modelObject.GetShapeByBodyParts(type);
			if (shape == null || shape.GetMesh() == null) {
				return;
			}
			string morphName = CharacterCustom.MorphPrefixName + name;
			// Each signed value drives a _Min and a _Max morph pair built from the prefixed name;
			// both indices are looked up on every call.
			CharacterCustom.SetMorphValue(new MorphTarget(shape, shape.GetMorphIndex(morphName + "_Min")), new MorphTarget(shape, shape.GetMorphIndex(morphName + "_Max")), value);
		}

		//--------------------------------
		// 色
		//--------------------------------
		void ApplyMaterial(BodyPartsType type)
		{
			// Nothing is written without a model, part or renderer; the stored state waits for the
			// next ChangeMesh of this part.
			GameObject go = _modelObject != null ? _modelObject.GetBodyParts(type) : null;
			Renderer renderer = go != null ? go.GetComponent<Renderer>() : null;
			if (renderer == null) {
				return;
			}
			PartsState state = _parts[(int)type];
			MaterialPropertyEditor editor = new MaterialPropertyEditor(renderer, true);
			if (state.texture != null) {
				editor.SetMainTexture(state.texture);
			}
			if (state.utilityTexture != null) {
				editor.SetTexture(CharacterCustom.UtilityTexId, state.utilityTexture);
			}
			// Every call writes the part's full state, all nine colors, the shade color and the
			// fixed flag, so changing one slot rewrites the rest as well.
			for (int i = 0; i < ColorIds.Length; ++i) {
				editor.SetColor(ColorIds[i], state.colors[i]);
			}
			editor.SetColor(CharacterCustom.ShadeAddColorId, state.shadeAddColor);
			editor.SetFloat(FixedColorId, state.fixedColor ? 1f : 0f);
			editor.Apply();
		}

		void SetColor(BodyPartsType type, int slot, Color color)
		{
			// The color is stored even when no part is attached, and shows up once a mesh is set.
			_parts[(int)type].colors[slot] = color;
			ApplyMaterial(type);
		}

		Color GetColor(BodyPartsType type, int slot)
		{
			return _parts[(int)type].colors[slot];
		}

		void SetShadeAddColor(BodyPartsType type, Color color)
		{
			_parts[(int)type].shadeAddColor = color;
			ApplyMaterial(type);
		}

		void SetFixedColor(BodyPartsType type, bool b)
		{
			_parts[(int)type].fixedColor = b;
			ApplyMaterial(type);
		}

		/// <summary>
		/// Slot 0 is written on each of the six skin parts, one material pass per part.
		/// </summary>
		public void SetSkinColor(Color color)
		{
			_skinColor = color;
			foreach (BodyPartsType type in SkinParts) {
				SetColor(type, SkinSlot, color);
			}
		}

		public Color GetSkinColor() { return _skinColor; }
		public void SetLeftEyeColor(Color color) { SetColor(BodyPartsType.Face, 1, color); }
		public void SetRightEyeColor(Color color) { SetColor(BodyPartsType.Face, 2, color); }
		public void SetEyebrowColor(Color color) { SetColor(BodyPartsType.Face, 3, color); }
		public void SetCheekColor(Color color) { SetColor(BodyPartsType.Face, 4, color); }
		public Color GetCheekColor() { return GetColor(BodyPartsType.Face, 4); }
		public void SetNoseColor(Color color) { SetColor(BodyPartsType.Face, 5, color); }
		public Color GetNoseColor() { return GetColor(BodyPartsType.Face, 5); }
		public void SetShyColor(Color color) { SetColor(BodyPartsType.Face, 6, color); }
		public Color GetShyColor() { return GetColor(BodyPartsType.Face, 6); }
		public void SetPaleColor(Color color) { SetColor(BodyPartsType.Face, 7, color); }
		public Color GetPaleColor() { return GetColor(BodyPartsType.Face, 7); }

		public void SetHairColor(Color color) { SetColor(BodyPartsType.Hair, 0, color); }
		/// <summary>
		/// Sub colors start at slot 2, so index 0 to 6 stays within the nine slots; the same holds
		/// for the other SubColor setters.
		/// </summary>
		public void SetHairSubColor(int index, Color color) { SetColor(BodyPartsType.Hair, SubColorSlot + index, color); }
		public void SetHairShadeAddColor(Color color) { SetShadeAddColor(BodyPartsType.Hair, color); }
		public void SetHairFixedColor(bool b) { SetFixedColor(BodyPartsType.Hair, b); }
		public void SetFrontHairColor(Color color) { SetColor(BodyPartsType.FrontHair, 0, color); }
		public void SetFrontHairSubColor(int index, Color color) { SetColor(BodyPartsType.FrontHair, SubColorSlot + index, color); }
		public void SetFrontHairShadeAddColor(Color color) { SetShadeAddColor(BodyPartsType.FrontHair, color); }
		public void SetFrontHairFixedColor(bool b) { SetFixedColor(BodyPartsType.FrontHair, b); }
		public void SetBackHairColor(Color color) { SetColor(BodyPartsType.BackHair, 0, color); }
		public void SetBackHairSubColor(int index, Color color) { SetColor(BodyPartsType.BackHair, SubColorSlot + index, color); }
		public void SetBackHairShadeAddColor(Color color) { SetShadeAddColor(BodyPartsType.BackHair, color); }
		public void SetBackHairFixedColor(bool b) { SetFixedColor(BodyPartsType.BackHair, b); }
		public void SetAddHairColor(Color color) { SetColor(BodyPartsType.AddHair, 0, color); }
		public void SetAddHairSubColor(int index, Color color) { SetColor(BodyPartsType.AddHair, SubColorSlot + index, color); }
		public void SetAddHairShadeAddColor(Color color) { SetShadeAddColor(BodyPartsType.AddHair, color); }
		public void SetAddHairFixedColor(bool b) { SetFixedColor(BodyPartsType.AddHair, b); }

		// 頭装備から見える髪
		public void SetHeadHairColor(Color color) { SetColor(BodyPartsType.Head, HeadHairSlot, color); }
		/// <summary>
		/// Head hair sub colors start at slot 6, so only index 0 to 2 fits.
		/// </summary>
		public void SetHeadHairSubColor(int index, Color color) { SetColor(BodyPartsType.Head, HeadHairSubColorSlot + index, color); }
		/// <summary>
		/// The Head part has one shade color and one fixed flag, so these head-hair setters also
		/// change them for the rest of the head part.
		/// </summary>
		public void SetHeadHairShadeAddColor(Color color) { SetShadeAddColor(BodyPartsType.Head, color); }
		public void SetHeadHairFixedColor(bool b) { SetFixedColor(BodyPartsType.Head, b); }

		// 染色
		public void InitTopColors()
		{
			// Resets slot 0 too, so the top loses the skin color until SetSkinColor runs again;
			// textures and the fixed flag remain.
			_parts[(int)BodyPartsType.Top].ResetColors();
			ApplyMaterial(BodyPartsType.Top);
		}

		public void SetTopSubColor(int index, Color color) { SetColor(BodyPartsType.Top, SubColorSlot + index, color); }
		public void SetBottomSubColor(int index, Color color) { SetColor(BodyPartsType.Bottom, SubColorSlot + index, color); }
		/// <summary>
		/// On the Head part, sub color index 3 reaches slot 5, the head hair color, and higher
		/// indices reach the head hair sub colors.
		/// </summary>
		public void SetHeadSubColor(int index, Color color) { SetColor(BodyPartsType.Head, SubColorSlot + index, color); }
		public void SetRightHandSubColor(int index, Color color) { SetColor(BodyPartsType.RightHand, SubColorSlot + index, color); }
		public void SetLeftHandSubColor(int index, Color color) { SetColor(BodyPartsType.LeftHand, SubColorSlot + index, color); }
	}
}
