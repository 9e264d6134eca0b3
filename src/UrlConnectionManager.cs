namespace Briletro
{
// URL 接続管理。終わった接続 (UrlConnection) の結果を毎フレーム呼び出し元へ渡す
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
        UrlConnection.UpdateConnections();
    }
}
} // namespace Briletro
