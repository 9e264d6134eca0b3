// Stand-in for the game engine: namespace holders.
namespace UnityEngine { internal class NamespaceHolder { } }
namespace UnityEngine.UI { internal class NamespaceHolder { } }
namespace UnityEngine.EventSystems { internal class NamespaceHolder { } }
namespace UnityEngine.Events { internal class NamespaceHolder { } }
namespace UnityEngine.SceneManagement { internal class NamespaceHolder { } }
namespace UnityEngine.Sprites { internal class NamespaceHolder { } }
