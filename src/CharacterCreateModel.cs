/*
 * Holds one character-creation model's chosen parts, colors and placement, and pushes each change
 * into the HumanCustom and ModelObject it wraps. Init must run first: it creates the HumanCustom,
 * attaches it to the ModelObject, and records the GameObject transform that the position and
 * rotation calls use. Part setters take an entry from the matching CharacterCreatePartsData array,
 * hand its mesh and textures to HumanCustom, then duplicate materials and reapply render settings.
 * Color setters forward to HumanCustom and keep a copy, so the getters return the last value set
 * without reading the model. Destroy resets render state and removes the model's GameObject.
 */
using System;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// One selectable part: the mesh and two textures passed to the HumanCustom change methods,
	/// plus mstId, which only SetFace reads, to look up AvatarFaceData.
	/// </summary>
	public class CharacterCreatePartsData
	{
		public UnityEngine.Object meshObj;
		public UnityEngine.Object texture;
		public UnityEngine.Object utilityTexture;
		public int mstId;
	}

	//캐릭터의 모델 데이터
	public class CharacterCreateModel
    {
		public int prevMotionIndex = -1;
        public ControlState state;

		public HumanCustom custom;

		public CharacterCreatePartsData[]	faces;
		public CharacterCreatePartsData[]	hairs;
		public CharacterCreatePartsData[]	frontHairs;
		public CharacterCreatePartsData[]	backHairs;
		public CharacterCreatePartsData[]	addHairs;
		public CharacterCreatePartsData[]	tops;
		public CharacterCreatePartsData[]	bottoms;

		public string[]						animationNames;
		public int[]						animationGroups;

		public enum ControlState
		{
			Normal,
			Selected,
			Deselected,
		}
		
		public ModelObject modelObject;

		public ICommand command;

		public MasterDatas masterDatas;

		/// <summary>
		/// An index of -1 means no part is chosen. Each Set method stores whatever index it was
		/// given, even one past the array end that cleared the part, so Get returns the requested
		/// index rather than proof that a mesh is shown.
		/// </summary>
		private int		_faceIndex = -1;
		private int		_hairIndex = -1;
        private int		_frontHairIndex = -1;
        private int		_backHairIndex = -1;
        private int		_addHairIndex = -1;

		/// <summary>
		/// Top and bottom start at 0 rather than -1, so GetTop and GetBottom report 0 before their
		/// setters have applied any mesh.
		/// </summary>
		private int		_topIndex;
		private int		_bottomIndex;

        private UnityEngine.Transform _transform;
        /// <summary>
        /// Kept apart from the transform's local position. Only SetRootPosition and NeedScale
        /// change it, and only NeedScale copies it onto the transform.
        /// </summary>
        private Vector3 _rootPosition;
		/// <summary>
		/// Base tint for the whole model. SetColor replaces it; SetAlpha changes only its alpha.
		/// </summary>
		private Color _color;

		private Color _hairColor;
		private Color _frontHairColor;
		private Color _backHairColor;
		private Color _addHairColor;

		private Color _hairSubColor;
		private Color _frontHairSubColor;
		private Color _backHairSubColor;
		private Color _addHairSubColor;

		private Color _hairShadeAddColor;
		private Color _frontHairShadeAddColor;
		private Color _backHairShadeAddColor;
		private Color _addHairShadeAddColor;

		private Color _leftEyeColor;
		private Color _rightEyeColor;
		private Color _eyebrowColor;
		private Color _skinColor;

		/// <summary>
		/// Set by SetFace from the face's master data. SetVisible uses it so showing the model
		/// restores that face's blink setting, while hiding it turns blinking off.
		/// </summary>
		private bool _eyeBlinkEnabled = true;

		/// <summary>
		/// The root position starts at zero, not at the GameObject's position. The HumanCustom is
		/// stored on modelObject.humanModelCustom before custom.Init receives modelObject.
		/// </summary>
		public void Init( GameObject go, ModelObject modelObject )
		{
			this.state		= ControlState.Normal;

			this.custom		= new HumanCustom();

			this._transform		= go.transform;
			this._rootPosition	= Vector3.zero;
			this._color			= Color.white;

			this.modelObject = modelObject;
			modelObject.humanModelCustom = this.custom;
			this.custom.Init( modelObject );
		}

		public void Destroy()
		{
			// Light probes are turned back on and alpha turned off before the materials are
			// destroyed. DestroyImmediate then removes the GameObject at once instead of at the
			// end of the frame.
			modelObject.SetLightProbeEnabled( true );
			modelObject.SetAlphaEnabled( false );
			modelObject.DestroyMaterials();
			UnityEngine.Object.DestroyImmediate( modelObject.gameObject );
		}

		public void SetColor( Color color )
		{
			this._color = color;
			modelObject.SetColor( _color );
		}

		public Color GetColor()
		{
			return this._color;
		}

		/// <summary>
		/// Keeps the RGB of the stored color. For example, a color of (1, 0.5, 0.5, 1) followed by
		/// SetAlpha(0.3) sends (1, 0.5, 0.5, 0.3) to the model.
		/// </summary>
		public void SetAlpha( float a )
		{
			this._color.a = a;
			modelObject.SetColor( _color );
		}

		public Transform GetTransform()
		{
			return this._transform;
		}

		public void SetRootPosition( Vector3 pos )
		{
			this._rootPosition = pos;
		}

		public Vector3 GetRootPosition()
		{
			return this._rootPosition;
		}

		public void SetPosition( Vector3 pos )
		{
			// Moves only the transform; _rootPosition is left unchanged.
			this._transform.localPosition = pos;
		}

		public Vector3 GetPosition()
		{
			return this._transform.localPosition;
		}

		public void SetRotation( Quaternion rot )
		{
			this._transform.localRotation = rot;
		}

		public Quaternion GetRotation()
		{
			return this._transform.localRotation;
		}

		public void SetVisible( bool b )
		{
			modelObject.SetVisible( b );
			// Showing the model uses the face's blink flag; hiding it always sends false. For
			// example, SetVisible(true) with a face whose blink is disabled keeps blinking off.
			if( b )
				b = _eyeBlinkEnabled;
			modelObject.humanFacialAnimation.SetEyeBlinkEnabled( b );
		}

		public bool IsVisible()
		{
			return modelObject.IsVisible();
		}

        /// <summary>
        /// Light probes are turned on and alpha off before the swap. After the swap, materials are
        /// duplicated, alpha is re-enabled, ApplyMeshParameter turns light probes off again, and
        /// facial animation is rebuilt for the new face.
        /// </summary>
        public void SetFace( int index )
		{
			modelObject.SetLightProbeEnabled( true );
			modelObject.SetAlphaEnabled( false );
            // A null array, an index of -1, or an index at or past the end clears the face. With
            // three faces, index 3 clears the mesh and textures, turns blinking off, and still
            // stores 3.
            if( this.faces != null && index < faces.Length && index != -1 )
            {
				CharacterCreatePartsData data = faces[index];
                this.custom.ChangeFaceMesh( data.meshObj );
                this.custom.ChangeFaceTexture( data.texture );
                this.custom.ChangeFaceUtilityTexture( data.utilityTexture );
				AvatarFaceData avatarFaceData = masterDatas.masterAvatarFaceData.GetById( data.mstId );
				// The blink setting comes from the master face record, not from the part data
				// itself.
				_eyeBlinkEnabled = avatarFaceData.IsEyeBlinkEnabled();
            }
            else
            {
                this.custom.ChangeFaceMesh( null );
                this.custom.ChangeFaceTexture( null );
                this.custom.ChangeFaceUtilityTexture( null );
				_eyeBlinkEnabled = false;
            }
			modelObject.DuplicateMaterial();
			modelObject.SetAlphaEnabled( true );
          	this.ApplyMeshParameter();
			// Facial animation is re-initialized after the face mesh changes, and the blink flag
			// is applied only after that.
			this.InitFacialAnimation();
			modelObject.humanFacialAnimation.SetEyeBlinkEnabled( _eyeBlinkEnabled );
            this._faceIndex = index;
        }

        public int GetFace()
        {
            return this._faceIndex;
        }

		/// <summary>
		/// Same sequence as SetFace for the hair slot, with no master-data lookup and no change to
		/// blinking or facial animation.
		/// </summary>
		public void SetHair( int index )
		{
			modelObject.SetLightProbeEnabled( true );
			modelObject.SetAlphaEnabled( false );
			if( this.hairs != null && index < hairs.Length && index != -1 )
			{
				CharacterCreatePartsData data = hairs[index];
				this.custom.ChangeHairMesh( data.meshObj );
				this.custom.ChangeHairTexture( data.texture );
				this.custom.ChangeHairUtilityTexture( data.utilityTexture );		
			}
			else
			{
				this.custom.ChangeHairMesh( null );
				this.custom.ChangeHairTexture( null );
				this.custom.ChangeHairUtilityTexture( null );
			}
			modelObject.DuplicateMaterial();
			modelObject.SetAlphaEnabled( true );
			this.ApplyMeshParameter();
			this._hairIndex = index;
		}

		public int GetHair()
		{
			return this._hairIndex;
		}

		/// <summary>
		/// SetFrontHair, SetBackHair and SetAddHair repeat the SetHair sequence, each on its own
		/// array and HumanCustom methods.
		/// </summary>
		public void SetFrontHair( int index )
		{
			modelObject.SetLightProbeEnabled( true );
			modelObject.SetAlphaEnabled( false );
			if( this.frontHairs != null && index < frontHairs.Length && index != -1 )
			{
				CharacterCreatePartsData data = frontHairs[index];
				this.custom.ChangeFrontHairMesh( data.meshObj );
				this.custom.ChangeFrontHairTexture( data.texture );
				this.custom.ChangeFrontHairUtilityTexture( data.utilityTexture );		
			}
			else
			{
				this.custom.ChangeFrontHairMesh( null );
				this.custom.ChangeFrontHairTexture( null );
				this.custom.ChangeFrontHairUtilityTexture( null );
			}
			modelObject.DuplicateMaterial();
			modelObject.SetAlphaEnabled( true );
			this.ApplyMeshParameter();
			this._frontHairIndex = index;
		}

		public int GetFrontHair()
		{
			return this._frontHairIndex;

		}

		public void SetBackHair( int index )
		{
			modelObject.SetLightProbeEnabled( true );
			modelObject.SetAlphaEnabled( false );
			if( this.backHairs != null && index < backHairs.Length && index != -1 )
			{
				CharacterCreatePartsData data = backHairs[index];
				this.custom.ChangeBackHairMesh( data.meshObj );
				this.custom.ChangeBackHairTexture( data.texture );
				this.custom.ChangeBackHairUtilityTexture( data.utilityTexture );		
			}
			else
			{
				this.custom.ChangeBackHairMesh( null );
				this.custom.ChangeBackHairTexture( null );
				this.custom.ChangeBackHairUtilityTexture( null );
			}
			modelObject.DuplicateMaterial();
			modelObject.SetAlphaEnabled( true );
			this.ApplyMeshParameter();
			this._backHairIndex = index;
		}

		public int GetBackHair()
		{
			return this._backHairIndex;
		}

		public void SetAddHair( int index )
		{
			modelObject.SetLightProbeEnabled( true );
			modelObject.SetAlphaEnabled( false );
			if( this.addHairs != null && index < addHairs.Length && index != -1 )
			{
				CharacterCreatePartsData data = addHairs[index];
				this.custom.ChangeAddHairMesh( data.meshObj );
				this.custom.ChangeAddHairTexture( data.texture );
				this.custom.ChangeAddHairUtilityTexture( data.utilityTexture );		
			}
			else
			{
				this.custom.ChangeAddHairMesh( null );
				this.custom.ChangeAddHairTexture( null );
				this.custom.ChangeAddHairUtilityTexture( null );
			}
			modelObject.DuplicateMaterial();
			modelObject.SetAlphaEnabled( true );
			this.ApplyMeshParameter();
			this._addHairIndex = index;
		}

		public int GetAddHair()
		{
			return this._addHairIndex;
		}

		/// <summary>
		/// Unlike the face and hair setters, SetTop and SetBottom do not call ApplyMeshParameter,
		/// so layer, probe, shadow and shape settings are not reapplied here.
		/// </summary>
		public void SetTop( int index )
		{
			modelObject.SetLightProbeEnabled( true );
			modelObject.SetAlphaEnabled( false );
			if( tops != null && index < tops.Length && index != -1 )
			{
				CharacterCreatePartsData data = tops[index];
				this.custom.ChangeTopMesh( data.meshObj );
				this.custom.ChangeTopTexture( data.texture );
				this.custom.ChangeTopUtilityTexture( data.utilityTexture );
			}
			else
			{
				this.custom.ChangeTopMesh( null );
				this.custom.ChangeTopTexture( null );
				this.custom.ChangeTopUtilityTexture( null );
			}
			modelObject.DuplicateMaterial();
			modelObject.SetAlphaEnabled( true );
			this._topIndex = index;
		}

		public int GetTop()
		{
			return this._topIndex;
		}

		public void SetBottom( int index )
		{
			modelObject.SetLightProbeEnabled( true );
			modelObject.SetAlphaEnabled( false );
			if( this.bottoms != null && index < bottoms.Length && index != -1 )
			{
				CharacterCreatePartsData data = bottoms[index];
				this.custom.ChangeBottomMesh( data.meshObj );
				this.custom.ChangeBottomTexture( data.texture );
				this.custom.ChangeBottomUtilityTexture( data.utilityTexture );
			}
			else
			{
				this.custom.ChangeBottomMesh( null );
				this.custom.ChangeBottomTexture( null );
				this.custom.ChangeBottomUtilityTexture( null );
			}
			modelObject.DuplicateMaterial();
			modelObject.SetAlphaEnabled( true );
			this._bottomIndex = index;
		}

		public int GetBottom()
		{
			return this._bottomIndex;
		}

		/// <summary>
		/// Writes both the hair and the head-hair channels, switching on fixed color for each
		/// before the color is set. The front, back and add hair setters touch only their own
		/// channel.
		/// </summary>
		public void SetHairColor( Color color )
		{
			this.custom.SetHairFixedColor( true );
			this.custom.SetHeadHairFixedColor( true );
			this.custom.SetHairColor( color );
			this.custom.SetHeadHairColor( color );
			this._hairColor = color;
		}

		public Color GetHairColor()
		{
			return this._hairColor;
		}

		public void SetFrontHairColor( Color color )
		{
			this.custom.SetFrontHairFixedColor( true );
			this.custom.SetFrontHairColor( color );
			this._frontHairColor = color;
		}

		public Color GetFrontHairColor()
		{
			return this._frontHairColor;
		}

		public void SetBackHairColor( Color color )
		{
			this.custom.SetBackHairFixedColor( true );
			this.custom.SetBackHairColor( color );
			this._backHairColor = color;
		}

		public Color GetBackHairColor()
		{
			return this._backHairColor;
		}

		public void SetAddHairColor( Color color )
		{
			this.custom.SetAddHairFixedColor( true );
			this.custom.SetAddHairColor( color );
			this._addHairColor = color;
		}

		public Color GetAddHairColor()
		{
			return this._addHairColor;
		}

		public void SetHairSubColor( Color color )
		{
			// Only sub-color slot 0 is written, for both hair and head hair.
			this.custom.SetHairSubColor( 0, color );
			this.custom.SetHeadHairSubColor( 0, color );
			this._hairSubColor = color;
		}

		public Color GetHairSubColor()
		{
			return this._hairSubColor;
		}

		public void SetFrontHairSubColor( Color color )
		{
			this.custom.SetFrontHairSubColor( 0, color );
			this._frontHairSubColor = color;
		}

		public Color GetFrontHairSubColor()
		{
			return this._frontHairSubColor;
		}

		public void SetBackHairSubColor( Color color )
		{
			this.custom.SetBackHairSubColor( 0, color );
			this._backHairSubColor = color;
		}

		public Color GetBackHairSubColor()
		{
			return this._backHairSubColor;
		}

		public void SetAddHairSubColor( Color color )
		{
			this.custom.SetAddHairSubColor( 0, color );
			this._addHairSubColor = color;
		}

		public Color GetAddHairSubColor()
		{
			return this._addHairSubColor;
		}

		public void SetHairShadeAddColor( Color color )
		{
			// The shade-add color is likewise written to both hair and head hair; the front, back
			// and add variants write only their own part.
			this.custom.SetHairShadeAddColor( color );
			this.custom.SetHeadHairShadeAddColor( color );
			this._hairShadeAddColor = color;
		}

		public Color GetHairShadeAddColor()
		{
			return this._hairShadeAddColor;
		}

		public void SetFrontHairShadeAddColor( Color color )
		{
			this.custom.SetFrontHairShadeAddColor( color );
			this._frontHairShadeAddColor = color;
		}

		public Color GetFrontHairShadeAddColor()
		{
			return this._frontHairShadeAddColor;
		}

		public void SetBackHairShadeAddColor( Color color )
		{
			this.custom.SetBackHairShadeAddColor( color );
			this._backHairShadeAddColor = color;
		}

		public Color GetBackHairShadeAddColor()
		{
			return this._backHairShadeAddColor;
		}

		public void SetAddHairShadeAddColor( Color color )
		{
			this.custom.SetAddHairShadeAddColor( color );
			this._addHairShadeAddColor = color;
		}

		public Color GetAddHairShadeAddColor()
		{
			return this._addHairShadeAddColor;
		}

		public void SetLeftEyeColor( Color color )
		{
			// Eye, eyebrow and skin setters forward to HumanCustom with no fixed-color flag and
			// keep a copy for their getters.
			this.custom.SetLeftEyeColor( color );
			this._leftEyeColor = color;
		}

		public Color GetLeftEyeColor()
		{
			return this._leftEyeColor;
		}

		public void SetRightEyeColor( Color color )
		{
			this.custom.SetRightEyeColor( color );
			this._rightEyeColor = color;
		}

		public Color GetRightEyeColor()
		{
			return this._rightEyeColor;
		}

		public void SetEyebrowColor( Color color )
		{
			this.custom.SetEyebrowColor( color );
			this._eyebrowColor = color;
		}

		public Color GetEyebrowColor()
		{
			return this._eyebrowColor;
		}

		public void SetSkinColor( Color color )
		{
			this.custom.SetSkinColor( color );
			this._skinColor = color;
		}

		public Color GetSkinColor()
		{
			return this._skinColor;
		}
	
		public void InitFacialAnimation()
		{
			// The facial animation object is created only if missing, but Init runs on every call,
			// so it is re-bound to modelObject's current state each time.
			if( modelObject.humanFacialAnimation == null )
				modelObject.humanFacialAnimation = new HumanFacialAnimation();
			modelObject.humanFacialAnimation.Init( modelObject );
		}

		public void NeedScale()
		{
			// The old height offset is removed before scaling and the new one added after, so the
			// root keeps its base height. For example, root y 0, an offset of 0.2 before scaling
			// and 0.3 after give y = 0 − 0.2 + 0.3 = 0.1.
			Vector3 pos = GetRootPosition();
			pos.y -= modelObject.GetHeightOffset();
			modelObject.NeedScale();
			pos.y += modelObject.GetHeightOffset();
			SetRootPosition( pos );
			// The transform's local position is overwritten with the root position, replacing any
			// value set earlier through SetPosition.
			SetPosition( pos );
		}

		/// <summary>
		/// Resets render settings on the whole model. In the face and hair setters it runs after
		/// alpha is re-enabled, and it turns off the light probes those setters had just turned on.
		/// </summary>
		public void ApplyMeshParameter()
		{
			modelObject.SetLayer( 14 );
			modelObject.SetOrderInLayer( 1 );
			modelObject.SetUpdateWhenOffscreen( true );
			modelObject.SetLightProbeEnabled( false );
			// The model's own transform is used as the probe anchor.
			modelObject.SetProbeAnchor( modelObject.gameObject.transform );
			modelObject.SetReflectionProbeEnabled( false );
			modelObject.SetShadowEnabled( false );
			// Each shape's visibility is set from the model's current visibility, so shapes on a
			// hidden model stay hidden after a part change.
			for( int i = 0; i < modelObject.GetShapeCount(); i++ )
			{
				Shape s = modelObject.GetShape( i ); 	
				s.SetVisible( modelObject.IsVisible() );
			}
		}
	}
}
