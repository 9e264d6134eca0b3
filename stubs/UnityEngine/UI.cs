// Stand-in for the game engine's UI toolkit and event system.
namespace UnityEngine
{
	public sealed class Canvas : Behaviour { }
	public sealed class CanvasGroup : Behaviour { }
	public sealed class CanvasRenderer : Component { }
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
	public class Font : Object { }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public class TouchScreenKeyboard { }
	public struct UIVertex { }
	public struct TextGenerationSettings { }
}
namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public class UnityEvent { }
}
namespace UnityEngine.UI
{
	public abstract class Graphic : UnityEngine.EventSystems.UIBehaviour { }
	public abstract class MaskableGraphic : Graphic { }
	public class Image : MaskableGraphic { }
	public class RawImage : MaskableGraphic { }
	public class Text : MaskableGraphic { }
	public class Selectable : UnityEngine.EventSystems.UIBehaviour { }
	public class Button : Selectable { }
	public class Toggle : Selectable { }
	public class InputField : Selectable { }
	public class Slider : Selectable { }
	public class Scrollbar : Selectable { }
	public class ScrollRect : UnityEngine.EventSystems.UIBehaviour { }
	public class CanvasScaler : UnityEngine.EventSystems.UIBehaviour { }
	public class Mask : UnityEngine.EventSystems.UIBehaviour { }
	public abstract class BaseMeshEffect : UnityEngine.EventSystems.UIBehaviour { }
	public class Shadow : BaseMeshEffect { }
	public class VertexHelper { }
}
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour { }
	public class EventSystem : UIBehaviour { }
	public abstract class BaseInputModule : UIBehaviour { }
	public abstract class PointerInputModule : BaseInputModule { }
	public class StandaloneInputModule : PointerInputModule { }
	public abstract class BaseRaycaster : UIBehaviour { }
	public class PhysicsRaycaster : BaseRaycaster { }
	public class Physics2DRaycaster : PhysicsRaycaster { }
	public class BaseEventData { }
	public class PointerEventData : BaseEventData { }
	public struct RaycastResult { }
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}
namespace UnityEngine.Sprites
{
	public static class DataUtility { }
}
