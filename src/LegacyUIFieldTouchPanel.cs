/*
 * A panel sized to the canvas that forwards pointer events. Drags go to the character input while
 * it is enabled. A click that is not part of a drag is offered in turn to the login-bonus stamp
 * card, field target menu, housing target menu, popup messages and fishing, and stops at the first
 * that takes it; otherwise it goes to the field. A click left to the field, or made while
 * dragging, also reaches the character input when enabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;



namespace Briletro
{
	public class LegacyUIFieldTouchPanel : MonoBehaviour, IPointerClickHandler, IDragHandler, IEndDragHandler
	{
		public CharacterInput inputController;
		public UIFieldTargetMenu uiFieldTargetMenu;
		public LegacyUIHousingTargetMenu uiHousingTargetMenu;
		public UIPopupMessageManager uiPopupMessageManager;
		public LoginBonusController loginBonusController;
		public FishingMain fishing;
		public FieldMain field;

		/// <summary>
		/// Replaced in Awake by the component actually added to the GameObject; Resize then sets
		/// its size to the canvas size.
		/// </summary>
		BoxCollider2D _collider = new BoxCollider2D();

		public void Resize( LegacyUICanvasAutorotation sender )
		{
			_collider.size = sender.GetCanvasSize();
		}

		public void OnDrag( PointerEventData e )
		{
			UITest.OnDrag( e, gameObject );
			if( inputController.IsEnabled() ) {
				inputController.OnDrag( e );
			}
		}

		public void OnEndDrag( PointerEventData e )
		{
			UITest.OnEndDrag( e, gameObject );
			if( inputController.IsEnabled() ) {
				inputController.OnEndDrag( e );
			}
		}

		public void OnPointerClick( PointerEventData e )
		{
			UITest.OnPointClick( gameObject );
			if( !e.dragging ) {
				if( loginBonusController != null && loginBonusController.stampCard != null && ! loginBonusController.stampCard.getSuspendFlag() ) {
					loginBonusController.stampCard.OnTap();
					return;
				}
				if( ! uiFieldTargetMenu.getSuspendFlag() && uiFieldTargetMenu.OnPointerClick( e.position, e.pressEventCamera ) ) return;
				if( uiHousingTargetMenu != null && uiHousingTargetMenu.OnPointerClick( e.position, e.pressEventCamera ) ) return;
				if( ! uiPopupMessageManager.getSuspendFlag() && uiPopupMessageManager.OnPointerClick( e.position, e.pressEventCamera ) ) return;
				if( fishing != null && fishing.OnPointerClick( e ) ) return;
				field.OnPointerClick( e.position );
			}
			if( inputController.IsEnabled() ) {
				inputController.OnPointerClick( e );
			}
		}

		private void Awake()
		{
			_collider = gameObject.AddComponent<BoxCollider2D>();
			RectTransform rt = transform as RectTransform;
			Vector3 pos = rt.anchoredPosition3D;
			pos.z = 500;
			rt.anchoredPosition3D = pos;
		}
	}
}
