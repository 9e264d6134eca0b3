/*
 * Asset bundle file extension, including its leading dot.
 */
namespace Briletro
{
    public static class AssetBundleManager
    {
        public const string AssetBundleExtension = ".unity3d";
    }
}
