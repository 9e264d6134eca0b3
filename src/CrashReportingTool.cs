/*
 * Hooks the Unity log callback between Initialize and Terminate and writes each exception log,
 * with its stack trace, to standard error unless the app is paused. The _isInitialized guard makes
 * repeated Initialize or Terminate calls do nothing, so the handler is never added or removed
 * twice.
 */
using UnityEngine;

namespace Briletro
{
/// <summary>
/// 例外結果報告ツール。報告先のサービスは無いので、未処理の例外はログに残す
/// </summary>
public class CrashReportingTool
{
    private bool _isInitialized;
    private bool _isPaused;

    public void Initialize()
    {
        if (_isInitialized) {
            return;
        }
        _isInitialized = true;
        Application.logMessageReceived += OnLogMessageReceived;
    }

    public void Terminate()
    {
        if (!_isInitialized) {
            return;
        }
        _isInitialized = false;
        Application.logMessageReceived -= OnLogMessageReceived;
    }

    // バックグラウンド中は報告しない
    public void OnApplicationPause(bool pauseStatus)
    {
        _isPaused = pauseStatus;
    }

    private void OnLogMessageReceived(string condition, string stackTrace, LogType type)
    {
        // Errors, warnings and plain logs are ignored; only LogType.Exception goes through.
        if (_isPaused || type != LogType.Exception) {
            return;
        }
        System.Console.Error.WriteLine("[CrashReport] " + condition + "\n" + stackTrace);
    }
}
}
