/*
 * Holds one listener; Initialize reports at once only if a listener is set, so
 * SetFacebookServiceListener must come first, and Terminate drops it.
 */
namespace Briletro
{
/// <summary>
/// facebook 連携。SDK はこの環境に無いので、初期化はその場で終わりリスナーに知らせる
/// </summary>
public class FacebookService
{
    private IFacebookServiceListener _listener;

    public void SetFacebookServiceListener(IFacebookServiceListener listener)
    {
        _listener = listener;
    }

    public void Initialize()
    {
        if (_listener != null) {
            _listener.OnFacebookServiceInitialized();
        }
    }

    public void Terminate()
    {
        _listener = null;
    }
}
}
