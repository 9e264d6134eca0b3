// A loaded (or loading) resource handed out by ResourceManager.Load.
namespace Briletro
{
	public interface IResource
	{
		bool IsReady();
		UnityEngine.Object GetResource();
		UnityEngine.Object[] GetAllAsset();
	}
}
