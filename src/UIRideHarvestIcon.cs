/*
 * Keeps a small pushable icon over a character's head on screen. SetCharacter picks the target,
 * and Update converts the head position into UI coordinates and moves the button there. Visibility
 * is gated by activeReserve: SetActive(true) shows the button only if the reserve allows it, and
 * clearing the reserve hides it at once.
 */
namespace Briletro {
	public class UIRideHarvestIcon {

		private LegacyUIRawImageButton	uiHarvestButton;
		private Character				character;
		
		private bool				activeReserve = true;

		public UIRideHarvestIcon( UICanvas uiCanvas, LegacyUICreator uiCreator ) {

			UnityEngine.Object image = UIResource.getResource( UIPreset.GetCommonTexture() );
			// create
			uiHarvestButton = new LegacyUIRawImageButton( uiCreator );
			uiHarvestButton.SetParent( uiCanvas.canvasTransform );
			uiHarvestButton.SetAnchor( RectTransformAnchor.Center );
			uiHarvestButton.baseImage.SetImage( image );
			uiHarvestButton.baseImage.SetUVPixel( 928, 104, 24, 32 );
			uiHarvestButton.SetSize( 24f, 32f );
			// The touch area is 56 by 56, larger than the 24 by 32 graphic.
			uiHarvestButton.SetColliderSize( 56f, 56f );
		}

		public void Destroy() {
			
			if( uiHarvestButton != null ) {
				uiHarvestButton.Destroy();
				uiHarvestButton = null;
			}

			this.character = null;
		}

		public void Update() {
			this.LocateObjects();
		}

		public void SetActiveReserve( bool b ) {
			activeReserve = b;
			if( !b ) {
				this.SetActive( false );
			}
		}

		public void SetActive( bool b ) {

			if( b ) {
				uiHarvestButton.SetActive( this.activeReserve );
			}
			else {
				uiHarvestButton.SetActive( false );
			}
		}

		public bool IsActive() {
			return uiHarvestButton.IsActive();
		}

		/// <summary>
		/// A hidden button never reports a press.
		/// </summary>
		public bool GetPushedFlag() {

			if( !IsActive() ) {
				return false;
			}

			return uiHarvestButton.GetPushedFlag();
		}
	
		public void SetCharacter( Character inCharacter ) {
			this.character = inCharacter;
		}

		public void LocateObjects() {

			// Without a live character the icon keeps its last position.
			if( Character.IsNullOrDestroy( this.character ) ) {
				return;
			}

			UnityEngine.Vector3 playerPosition;
			CameraManager.GetHeadViewPosition( this.character, 0.0f, 0.2f, out playerPosition );
			float uiX = UIGlobal.uiScreen.coords.convertFromViewportX( playerPosition.x );
			float uiY = -UIGlobal.uiScreen.coords.convertFromViewportY( playerPosition.y );

			// The viewport Y was negated before this, and the icon is placed 30 units left of the
			// head point.
			uiHarvestButton.SetPosition( uiX - 30.0f, uiY );
		}
	}
}
