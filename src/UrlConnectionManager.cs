namespace Briletro
{
// URL 接続管理。接続 (UrlConnection) はそれぞれが自分で進むので、ここで管理するものは無い
public static class UrlConnectionManager
{
    public static void Initialize()
    {
    }

    public static void Terminate()
    {
    }

    public static void Update()
    {
    }
}
} // namespace Briletro
