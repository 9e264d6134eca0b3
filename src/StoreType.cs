/*
 * Nine store kinds, valued 0 to 8 in order; None is 0 and the default.
 */
namespace Briletro
{
    public enum StoreType
    {
        None,

        AppleAppStore,

        GooglePlay,

        WindowsStore,

        AmazonAppStore,

        AmazonUndergroundAppStore,

        CloudMoolah,

        SamsungApps,

        MacAppStore,
    }
}
