namespace Briletro
{
// ファイル管理。ファイル入出力 (FileIO) はその場で完了するので、フレームごとに進める要求は無い
public static class FileManager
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
