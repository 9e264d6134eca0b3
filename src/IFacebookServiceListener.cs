namespace Briletro
{
/// <summary>
/// FacebookService からの通知を受け取る
/// </summary>
public interface IFacebookServiceListener
{
    void OnFacebookServiceInitialized();
}
}
