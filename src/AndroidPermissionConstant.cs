/*
 * Holds the Android permission string for writing to external storage.
 */
namespace Briletro
{
    public static class AndroidPermissionConstant
    {
        public const string WRITE_EXTERNAL_STORAGE = "android.permission.WRITE_EXTERNAL_STORAGE";
    }
}
