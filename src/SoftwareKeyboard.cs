/*
 * Wraps one TouchScreenKeyboard in a small state machine. Open shows the keyboard and sets the
 * status to Update, and Update polls it, either copying the text and setting Done when the input
 * is confirmed or setting Cancel when it is cancelled. Both outcomes release the keyboard, so the
 * next Update resets the status to None, and callers must read GetStatus before then.
 */
using UnityEngine;

namespace Briletro
{
// ソフトウェアキーボードを扱うクラス
public class SoftwareKeyboard
{
    private TouchScreenKeyboard _keyboard;
    private SoftwareKeyboardStatus _status;

    private string _keyboardText;


    //--------------------------------
    // 構築/破棄
    //--------------------------------
    // コンストラクタ
    public SoftwareKeyboard()
    {
    }


    //--------------------------------
    // 処理
    //--------------------------------
    // ソフトウェアキーボードを開く
    public void Open()
    {
        if (!IsSupported()) {
            return;
        }
        // Any visible system keyboard, even one opened elsewhere, makes Open do nothing and leaves
        // the status unchanged.
        if (TouchScreenKeyboard.visible) {
            return;
        }

        // ここで引数（一行入力、パスワードありなし、アラートテキスト、デフォルトテキスト）を設定することが可能
        _keyboard = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.Default, true);
        // Earlier text is discarded; the final text arrives only when Update sees the keyboard
        // done.
        _keyboardText = string.Empty;

        // ソフトウェアキーボードを開いたので、ステータスを更新中にする
        _status = SoftwareKeyboardStatus.Update;
    }


    // ソフトウェアキーボードを閉じる
    public void Close()
    {
        // ソフトウェアキーボードを閉じる
        if (_keyboard != null) {
            // Close records no Cancel status and goes straight to None.
            _keyboard.active = false;
            _keyboard = null;
        }
        _keyboardText = string.Empty;

        // ソフトウェアキーボードを閉じたので、ステータスを未処理に戻す
        _status = SoftwareKeyboardStatus.None;
    }


    // 更新
    public void Update()
    {
        // ソフトウェアキーボードが開いていない
        if (_keyboard == null) {
            _status = SoftwareKeyboardStatus.None;
            return;
        }

        // done is checked before wasCanceled, so a keyboard reporting both counts as Done.
        if (_keyboard.done) {
            // 完了
            _keyboardText = _keyboard.text;
            _keyboard.active = false;
            _keyboard = null;

            // ソフトウェアキーボードが決定をして完了したので、ステータス決定にする
            _status = SoftwareKeyboardStatus.Done;
        }
        else if (_keyboard.wasCanceled) {
            // キャンセル
            _keyboard.active = false;
            _keyboard = null;

            // ソフトウェアキーボードがキャンセルになったので、ステータスキャンセルにする
            _status = SoftwareKeyboardStatus.Cancel;
        }
    }


    //--------------------------------
    // ステータス取得
    //--------------------------------
    // ステータスを取得する
    public SoftwareKeyboardStatus GetStatus()
    {
        return _status;
    }

    // テキストを設定する
    public void SetText(string text)
    {
        if (_keyboard != null) {
            // The open keyboard gets the text too, so its field matches what GetText returns.
            _keyboard.text = text;
        }
        _keyboardText = text;
    }


    // テキストを取得する
    public string GetText()
    {
        return _keyboardText;
    }


    // ソフトウェアキーボードが利用可能かどうかを調べる
    public bool IsSupported()
    {
        return TouchScreenKeyboard.isSupported;
    }

} // class SoftwareKeyboard

} // namespace Briletro
