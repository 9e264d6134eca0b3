// Stand-in for the game engine: objects, components, transforms, behaviours and their life cycle.
namespace UnityEngine
{
	public class Object { }
	public class Component : Object { }
	public class Behaviour : Component { }
	public class MonoBehaviour : Behaviour { }
	public sealed class GameObject : Object { }
	public class Transform : Component { }
	public class RectTransform : Transform { }
	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public class AsyncOperation : YieldInstruction { }
	public class ResourceRequest : AsyncOperation { }
	public class TextAsset : Object { }
	public class ScriptableObject : Object { }
	public static class Time { }
	public static class Application { }
	public static class Screen { }
	public static class Debug { }
	public static class Resources { }
	public static class PlayerPrefs { }
	public static class Input { }
	public static class SystemInfo { }
	public struct Touch { }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None }
	public enum LogType { Error, Assert, Warning, Log, Exception }
	public enum ScreenOrientation { Unknown }
	public enum SystemLanguage { Unknown }
	public enum RuntimePlatform { WindowsPlayer }
	public sealed class SerializeField : System.Attribute { }
	public sealed class HideInInspector : System.Attribute { }
	public sealed class ExecuteInEditMode : System.Attribute { }
	public sealed class RequireComponent : System.Attribute { public RequireComponent(System.Type t) { } }
	public sealed class AddComponentMenu : System.Attribute { public AddComponentMenu(string m) { } }
}
namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}
