/*
 * Holds device-level state and screen helpers. Initialize caches the init parameters and screen
 * size, sets Circle as the enter button, and starts the subsystems in a fixed order that Terminate
 * undoes in reverse. The cached size is later combined with the live Screen size: the cache gives
 * the two side lengths and the live screen their order for the current orientation. The resolution
 * and orientation helpers scale that size down to a requested short side, and other members wrap
 * Unity's Screen and Application settings.
 */
using UnityEngine;

namespace Briletro
{
// ハードウェア(デバイス)の機能を扱うクラス
public static class Hardware
{
    /// <summary>
    /// Set only by Initialize and read by GetEntryPoint.
    /// </summary>
    private static HardwareInitParam _param;
    /// <summary>
    /// The screen size is cached here and refreshed only by Initialize and Resize. Resolution
    /// helpers take the side lengths from this cached value and the orientation from the live Screen size.
    /// </summary>
    private static int _screenWidth;
    private static int _screenHeight;
    /// <summary>
    /// SetPadButtonEnter always sets this together with the two button fields below, so enter and
    /// cancel never name the same button.
    /// </summary>
    private static PadButtonMeaning _padButtonMeaning;
    private static PadButton _padButtonEnter;
    private static PadButton _padButtonCancel;

    /// <summary>
    /// One instance shared across the app; its margins stay 0 until its Update is called.
    /// </summary>
    public static ScreenSafeArea screenSafeArea = new ScreenSafeArea();


    //--------------------------------
    // 初期化／終了
    //--------------------------------
    public static void Initialize(HardwareInitParam param)
    {
        _param = param;
        _screenWidth = Screen.width;
        _screenHeight = Screen.height;

        // Set before the subsystems start, so enter and cancel buttons are defined from the start.
        SetPadButtonEnter(PadButtonMeaning.CircleIsEnter);

        // サブシステムを順番に初期化
        InputManager.Initialize();      // 入力管理
        // Terminate stops these in exactly the reverse order, so each subsystem is still running
        // for every one started after it.
        FileManager.Initialize();       // ファイル管理
        AssetManager.Initialize();      // アセット管理
        ResourceManager.Initialize();   // リソース管理
        SoundManager.Initialize();      // サウンド管理
        ShaderManager.Initialize();     // シェーダー管理
        EffectManager.Initialize();     // エフェクト管理
        DynamicsFieldManager.Initialize();  // ダイナミクスフィールド管理
        MaterialPropertyEditor.Initialize();    // マテリアルプロパティエディター初期化
        UrlConnectionManager.Initialize();  // Url 接続管理

        // Gyro センサー状態をデフォルトは OFF に設定する #B5016382
        InputManager.SetGyroEnabled(false);
    }


    // 終了
    public static void Terminate()
    {
        // Reverse of the start order in Initialize: UrlConnectionManager, started last, stops
        // first, and InputManager, started first, stops last.
        UrlConnectionManager.Terminate();
        MaterialPropertyEditor.Terminate();
        DynamicsFieldManager.Terminate();
        EffectManager.Terminate();
        ShaderManager.Terminate();
        SoundManager.Terminate();
        ResourceManager.Terminate();
        AssetManager.Terminate();
        FileManager.Terminate();
        InputManager.Terminate();
    }


    //--------------------------------
    // 更新
    //--------------------------------
    // 画面リサイズの更新
    public static void Resize()
    {
        DisplayMetrics metrics;
        // Unlike Initialize, Resize takes the size from DeviceInfo display metrics rather than
        // from Screen.
        DeviceInfo.GetDisplayMetrics(out metrics);
        _screenWidth = metrics.width;
        _screenHeight = metrics.height;
    }


    //--------------------------------
    // コモンライブラリとの I/F
    //--------------------------------
    // エントリーポイントを取得する
    public static UnityEngine.MonoBehaviour GetEntryPoint()
    {
        return _param.entryPoint;
    }


    //--------------------------------
    // 処理
    //--------------------------------
    // パッドのボタンの意味を設定する
    public static void SetPadButtonEnter(PadButtonMeaning meaning)
    {
        _padButtonMeaning = meaning;
        // Any meaning other than CrossIsEnter falls through to Circle as enter.
        if (_padButtonMeaning == PadButtonMeaning.CrossIsEnter) {
            _padButtonEnter = PadButton.Cross;
            _padButtonCancel = PadButton.Circle;
        }
        else {
            _padButtonEnter = PadButton.Circle;
            _padButtonCancel = PadButton.Cross;
        }
    }


    // パッドの決定ボタンを取得する
    public static PadButton GetPadButtonEnter()
    {
        return _padButtonEnter;
    }


    // パッドのキャンセルボタンを取得する
    public static PadButton GetPadButtonCancel()
    {
        return _padButtonCancel;
    }


    // 端末が横向きかどうかを調べる
    public static bool IsLandscape()
    {
        // A square screen counts as landscape, since only width below height returns false.
        if (Screen.width < Screen.height) {
            return false;
        }
        return true;
    }


    // スクリーンサイズを取得
    public static void GetOriginalScreenSize(out int width, out int height)
    {
        // Example: a cached 1080 by 1920 with a landscape live screen gives width 1920 and height
        // 1080, while a portrait live screen gives 1080 by 1920.
        if (IsLandscape()) {
            if (_screenWidth < _screenHeight) {
                width = _screenHeight;
                height = _screenWidth;
            }
            else {
                width = _screenWidth;
                height = _screenHeight;
            }
        }
        else {
            if (_screenWidth < _screenHeight) {
                width = _screenWidth;
                height = _screenHeight;
            }
            else {
                width = _screenHeight;
                height = _screenWidth;
            }
        }
    }


    // 解像度を横 Height に縮小して設定する
    public static void SetResolution(int height)
    {
        // ratio is the requested height over the cached short side, capped at 1 so the resolution
        // is only ever reduced; e.g. 720 over a short side of 1080 gives about 0.667.
        float ratio = Mathf.Min(height / (float)Mathf.Min(_screenWidth, _screenHeight), 1.0f);

        int width;
        int h;
        // For a 1920 by 1080 landscape size this yields 1280 by 720 after the int truncation.
        GetOriginalScreenSize(out width, out h);

        // unity と iOS の仕様統一のために、解像度変更時に int 型にキャストする #CL16524
        Screen.SetResolution((int)(width * ratio), (int)(h * ratio), Screen.fullScreen, 0);
    }


    // スクリーンのスリープモードを設定する
    public static void SetIdleTimerDisabled(bool b)
    {
        if (b) {
            // NeverSleep keeps the screen on, while false hands control back to the system
            // setting.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
        else {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }
    }


    // モントールの向きを横、または縦方向に固定（ScreenOrientation, int, int）
    public static void SetScreenOrientationWithSize(ScreenOrientation orientation, int w, int h)
    {
        switch (orientation) {
            case ScreenOrientation.LandscapeLeft:
            case ScreenOrientation.LandscapeRight:
                // Landscape needs width at least height, so a taller pair is swapped, e.g. 1080 by
                // 1920 becomes 1920 by 1080.
                if (h > w) {
                    int t = w;
                    w = h;
                    h = t;
                }
                break;
            case ScreenOrientation.Portrait:
            case ScreenOrientation.PortraitUpsideDown:
                // Portrait needs height at least width, so a wider pair is swapped.
                if (w > h) {
                    int t = w;
                    w = h;
                    h = t;
                }
                break;
            default:
                // Any other orientation, such as AutoRotation, leaves both orientation and
                // resolution unchanged.
                return;
        }
        Screen.orientation = orientation;
        Screen.SetResolution(w, h, Screen.fullScreen, 0);
    }


    // モントールの向きを横、または縦方向に固定(ScreenOrientation, int)
    public static void SetScreenOrientationWithResolution(ScreenOrientation orientation, int height)
    {
        // Same capped ratio as SetResolution, applied to the cached size before the orientation
        // swap.
        float ratio = Mathf.Min(height / (float)Mathf.Min(_screenWidth, _screenHeight), 1.0f);

        int w;
        int h;
        GetOriginalScreenSize(out w, out h);

        SetScreenOrientationWithSize(orientation, (int)(w * ratio), (int)(h * ratio));
    }


    // モントールの向きを横、または縦方向に固定(ScreenOrientation)
    public static void SetScreenOrientation(ScreenOrientation orientation)
    {
        // Keeps the current live size and only reorders its sides to suit the new orientation.
        SetScreenOrientationWithSize(orientation, Screen.width, Screen.height);
    }


    //--------------------------------
    // モニターの回転モード変更
    //--------------------------------
    // モニターの回転を許可するかどうかを設定する
    public static void SetScreenAutoRotation(bool landscapeLeft, bool landscapeRight, bool portrait, bool portraitUpsideDown)
    {
        // AutoRotation is set first; the four flags then choose which orientations it may turn to.
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToLandscapeLeft = landscapeLeft;
        Screen.autorotateToLandscapeRight = landscapeRight;
        Screen.autorotateToPortrait = portrait;
        Screen.autorotateToPortraitUpsideDown = portraitUpsideDown;
    }


    // モントールの向きを横、または縦方向に固定する
    public static void SetScreenOrientationLockFlag(bool flag)
    {
        if (flag)
        {
            // A fixed orientation is locked by setting it again; any other value, such as
            // AutoRotation, is replaced by LandscapeLeft or Portrait according to the live screen
            // shape.
            switch (Screen.orientation)
            {
            case ScreenOrientation.Portrait:
                Screen.orientation = ScreenOrientation.Portrait;
                break;
            case ScreenOrientation.PortraitUpsideDown:
                Screen.orientation = ScreenOrientation.PortraitUpsideDown;
                break;
            case ScreenOrientation.LandscapeLeft:
                Screen.orientation = ScreenOrientation.LandscapeLeft;
                break;
            case ScreenOrientation.LandscapeRight:
                Screen.orientation = ScreenOrientation.LandscapeRight;
                break;
            default:
                if (IsLandscape())
                {
                    Screen.orientation = ScreenOrientation.LandscapeLeft;
                }
                else
                {
                    Screen.orientation = ScreenOrientation.Portrait;
                }
                break;
            }
        }
        else
        {
            // Unlocking returns to AutoRotation with whichever orientations were last allowed.
            Screen.orientation = ScreenOrientation.AutoRotation;
        }
    }


    // モニターの向きが横向きかどうかを判定する
    public static bool IsScreenOrientationLandscape()
    {
        ScreenOrientation orientation = Screen.orientation;
        // Only the two landscape values count; any other orientation value returns false.
        if (orientation == ScreenOrientation.LandscapeLeft || orientation == ScreenOrientation.LandscapeRight)
        {
            return true;
        }
        return false;
    }


    // モニターの向きが縦向きかどうかを判定する
    public static bool IsScreenOrientationPortrait()
    {
        ScreenOrientation orientation = Screen.orientation;
        if (orientation == ScreenOrientation.Portrait || orientation == ScreenOrientation.PortraitUpsideDown)
        {
            return true;
        }
        return false;
    }


    // デバイス内ブラウザを用いて指定URLへ遷移する
    public static void OpenUrl(string url)
    {
        Application.OpenURL(url);
    }


    // アプリケーションを終了する
    public static void Quit()
    {
        // Application.Quit has no effect when running in the Unity editor.
        Application.Quit();
    }


    //--------------------------------
    // Private メソッド
    //--------------------------------
    // 端末が横向きかどうかを調べる
    private static bool IsDeviceLandscape()
    {
        if (_screenWidth < _screenHeight) {
            return false;
        }
        return true;
    }

} // class Hardware

} // namespace Briletro
