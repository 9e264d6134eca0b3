/*
 * Wraps Unity's Input for keys, mouse, touch and gyro, and keeps one shared PadData built from
 * joystick buttons. Initialize must run before Update or GetPad, since _pad starts null. Update
 * should run once per frame, because down and up describe the change since the previous call. The
 * other getters read Input directly.
 */
using UnityEngine;

namespace Briletro
{
// 入力管理 (キーボード・マウス・タッチ・パッド・ジャイロ)。状態は Update でフレームごとに取り込む
public static class InputManager
{
    // パッドのボタンと対応するジョイスティックのキー
    private static readonly PadButton[] _padButtons = { PadButton.Cross, PadButton.Circle, PadButton.Square, PadButton.Triangle, PadButton.L1, PadButton.R1, PadButton.Select, PadButton.Start };
    /// <summary>
    /// Paired by index with _padButtons (JoystickButton0 sets Cross, and so on), so both arrays
    /// must keep the same length and order.
    /// </summary>
    private static readonly KeyCode[] _padKeys = { KeyCode.JoystickButton0, KeyCode.JoystickButton1, KeyCode.JoystickButton2, KeyCode.JoystickButton3, KeyCode.JoystickButton4, KeyCode.JoystickButton5, KeyCode.JoystickButton6, KeyCode.JoystickButton7 };

    private static PadData _pad;

    public static void Initialize()
    {
        _pad = new PadData();
    }

    public static void Terminate()
    {
    }

    // パッドの押下状態を更新する
    public static void Update()
    {
        // The pressed buttons are combined with |, so each PadButton value must be its own bit for
        // the set to read back.
        PadButton hold = 0;
        for (int i = 0; i < _padKeys.Length; i++) {
            if (Input.GetKey(_padKeys[i])) {
                hold |= _padButtons[i];
            }
        }
        // Example: if the last hold was Cross and now Cross and Circle are held, down becomes
        // Circle and up is empty; releasing Cross on the next call sets up to Cross. Both must be
        // computed before hold is overwritten.
        _pad.down = hold & ~_pad.hold;
        _pad.up = _pad.hold & ~hold;
        _pad.hold = hold;
    }

    public static PadData GetPad(int index)
    {
        // Every caller gets the same PadData object, so its fields change after the next Update.
        return _pad;
    }

    public static bool GetKeyDown(KeyCode key)
    {
        return Input.GetKeyDown(key);
    }

    public static bool GetKeyHold(KeyCode key)
    {
        return Input.GetKey(key);
    }

    public static bool GetKeyUp(KeyCode key)
    {
        return Input.GetKeyUp(key);
    }

    public static bool GetMouseButtonDown(int button)
    {
        return Input.GetMouseButtonDown(button);
    }

    public static bool GetMouseButtonHold(int button)
    {
        return Input.GetMouseButton(button);
    }

    public static Vector3 GetMousePosition()
    {
        return Input.mousePosition;
    }

    public static float GetMouseDeltaWheel()
    {
        return Input.mouseScrollDelta.y;
    }

    public static int GetTouchCount()
    {
        return Input.touchCount;
    }

    public static TouchData GetTouch(int index)
    {
        // Touch is a struct, so the wrapper holds a copy that does not follow later frames.
        return new TouchData(Input.GetTouch(index));
    }

    public static void SetGyroEnabled(bool b)
    {
        Input.gyro.enabled = b;
    }

    public static bool GetGyroEnabled()
    {
        return Input.gyro.enabled;
    }

    public static Quaternion GetGyroAttitude()
    {
        return Input.gyro.attitude;
    }
}

// パッドの状態 (ボタンはビットの組み合わせ)
public class PadData
{
    public PadButton down;
    public PadButton hold;
    public PadButton up;
    public Vector2 analogRight;
}

// タッチ 1 つの状態
public struct TouchData
{
    private Touch _touch;

    public TouchData(Touch touch)
    {
        _touch = touch;
    }

    public TouchPhase GetPhase()
    {
        return _touch.phase;
    }

    public Vector3 GetPosition()
    {
        return _touch.position;
    }
}
} // namespace Briletro
