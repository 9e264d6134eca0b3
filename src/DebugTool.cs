/*
 * Collects debug messages into three public string lists, each capped by count, and declares
 * drawing helpers for debug primitives. Every method carries Conditional("_DEBUG"), so the
 * compiler drops each call, argument evaluation included, from any caller built without that
 * symbol. Log and LogError store every message, and LogWarning stores one only when asked to draw
 * it on the debug UI. Each list works as a small queue: a new message goes to the end and the
 * oldest is removed once the cap is passed, so readers see the latest messages in arrival order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;

namespace Briletro
{
// デバッグツール力を実装するクラス
public static class DebugTool
{
    /// <summary>
    /// Holds at most the five most recent Log messages, oldest first.
    /// </summary>
    public static List<string> log = new List<string>();
    /// <summary>
    /// Holds at most 20 warnings, filled only by the LogWarning overload, and only when its
    /// drawOnDebugUI is true.
    /// </summary>
    public static List<string> warning = new List<string>();
    /// <summary>
    /// Holds only the latest LogError message, since the cap is 1.
    /// </summary>
    public static List<string> error = new List<string>();


    //--------------------------------
    // Debug
    //--------------------------------
    // ログ出力
    [Conditional("_DEBUG")]
    public static void Log(object message)
    {
        // Concatenating with an empty string turns any object into its ToString text and a null
        // message into an empty string.
        log.Add(message + "");
        // The check runs after the add, so the list briefly reaches 6 and is trimmed back to 5;
        // e.g. a sixth message drops the first.
        if (5 < log.Count) {
            log.RemoveAt(0);
        }
    }


    // フォーマット指定ログ
    [Conditional("_DEBUG")]
    public static void LogFormat(string format, params object[] args)
    {
    }


    // 警告ログ
    [Conditional("_DEBUG")]
    public static void LogWarning(object message)
    {
    }


    // 警告ログ
    [Conditional("_DEBUG")]
    public static void LogWarning(object message, bool drawOnDebugUI)
    {
        // With drawOnDebugUI false the message is not stored at all.
        if (drawOnDebugUI) {
            warning.Add(message + "");
            // Same add-then-trim rule as Log, with a cap of 20.
            if (20 < warning.Count) {
                warning.RemoveAt(0);
            }
        }
    }


    // フォーマット指定警告ログ
    [Conditional("_DEBUG")]
    public static void LogWarningFormat(string format, params object[] args)
    {
    }


    // エラーログ
    [Conditional("_DEBUG")]
    public static void LogError(object message)
    {
        error.Add(message + "");
        // With a cap of 1 each new error replaces the previous one: after the add Count is 2, and
        // the old entry at index 0 is removed.
        if (1 < error.Count) {
            error.RemoveAt(0);
        }
    }


    // フォーマット指定エラーログ
    [Conditional("_DEBUG")]
    public static void LogErrorFormat(string format, params object[] args)
    {
    }


    //--------------------------------
    // Draw
    //--------------------------------
    // デバッグプリミティブ描画(点)
    [Conditional("_DEBUG")]
    public static void DrawPoint(Vector3 position, float scale, Color color, float duration, bool depthTest)
    {
    }


    // デバッグプリミティブ描画(点)
    [Conditional("_DEBUG")]
    public static void DrawPoint(Vector3 position, float scale, Color color, float duration)
    {
    }


    // デバッグプリミティブ描画(点)
    [Conditional("_DEBUG")]
    public static void DrawPoint(Vector3 position, float scale, Color color)
    {
    }


    // デバッグプリミティブ描画(点)
    [Conditional("_DEBUG")]
    public static void DrawPoint(Vector3 position, float scale)
    {
    }


    // デバッグプリミティブ描画(Rect)
    [Conditional("_DEBUG")]
    public static void DrawRect(Rect rect, Color color, float duration, bool depthTest)
    {
    }


    // デバッグプリミティブ描画(Rect)
    [Conditional("_DEBUG")]
    public static void DrawRect(Rect rect, Color color, float duration)
    {
    }


    // デバッグプリミティブ描画(Rect)
    [Conditional("_DEBUG")]
    public static void DrawRect(Rect rect, Color color)
    {
    }


    // デバッグプリミティブ描画(Rect)
    [Conditional("_DEBUG")]
    public static void DrawRect(Rect rect)
    {
    }


    // デバッグプリミティブ描画(Line)
    [Conditional("_DEBUG")]
    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest)
    {
    }


    // デバッグプリミティブ描画(Line)
    [Conditional("_DEBUG")]
    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
    {
    }


    // デバッグプリミティブ描画(Line)
    [Conditional("_DEBUG")]
    public static void DrawLine(Vector3 start, Vector3 end, Color color)
    {
    }


    // デバッグプリミティブ描画(Line)
    [Conditional("_DEBUG")]
    public static void DrawLine(Vector3 start, Vector3 end)
    {
    }


    // デバッグプリミティブ描画(Ray)
    [Conditional("_DEBUG")]
    public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest)
    {
    }


    // デバッグプリミティブ描画(Ray)
    [Conditional("_DEBUG")]
    public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
    {
    }


    // デバッグプリミティブ描画(Ray)
    [Conditional("_DEBUG")]
    public static void DrawRay(Vector3 start, Vector3 dir, Color color)
    {
    }


    // デバッグプリミティブ描画(Ray)
    [Conditional("_DEBUG")]
    public static void DrawRay(Vector3 start, Vector3 dir)
    {
    }


    // デバッグプリミティブ描画(Circle)
    [Conditional("_DEBUG")]
    public static void DrawCircle(Vector3 center, Vector3 up, float radius, Color color, float duration, bool depthTest)
    {
    }


    // デバッグプリミティブ描画(Circle)
    [Conditional("_DEBUG")]
    public static void DrawCircle(Vector3 center, Vector3 up, float radius, Color color, float duration)
    {
    }


    // デバッグプリミティブ描画(Circle)
    [Conditional("_DEBUG")]
    public static void DrawCircle(Vector3 center, float radius, Color color, float duration)
    {
    }


    // デバッグプリミティブ描画(Circle)
    [Conditional("_DEBUG")]
    public static void DrawCircle(Vector3 center, Vector3 up, float radius, Color color)
    {
    }


    // デバッグプリミティブ描画(Circle)
    [Conditional("_DEBUG")]
    public static void DrawCircle(Vector3 center, float radius, Color color)
    {
    }


    // デバッグプリミティブ描画(Circle)
    [Conditional("_DEBUG")]
    public static void DrawCircle(Vector3 center, Vector3 up, float radius)
    {
    }


    // デバッグプリミティブ描画(Circle)
    [Conditional("_DEBUG")]
    public static void DrawCircle(Vector3 center, float radius)
    {
    }


    // デバッグプリミティブ描画(Cube)
    [Conditional("_DEBUG")]
    public static void DrawCube(Vector3 center, Vector3 radius, Quaternion rot, Color color, float duration, bool depthTest)
    {
    }


    // デバッグプリミティブ描画(Cube)
    [Conditional("_DEBUG")]
    public static void DrawCube(Vector3 center, Vector3 radius, Quaternion rot, Color color, float duration)
    {
    }


    // デバッグプリミティブ描画(Cube)
    [Conditional("_DEBUG")]
    public static void DrawCube(Vector3 center, Vector3 radius, Color color, float duration)
    {
    }


    // デバッグプリミティブ描画(Cube)
    [Conditional("_DEBUG")]
    public static void DrawCube(Vector3 center, Vector3 radius, Quaternion rot, Color color)
    {
    }


    // デバッグプリミティブ描画(Cube)
    [Conditional("_DEBUG")]
    public static void DrawCube(Vector3 center, Vector3 radius, Color color)
    {
    }


    // デバッグプリミティブ描画(Cube)
    [Conditional("_DEBUG")]
    public static void DrawCube(Vector3 center, Vector3 radius, Quaternion rot)
    {
    }


    // デバッグプリミティブ描画(Cube)
    [Conditional("_DEBUG")]
    public static void DrawCube(Vector3 center, Vector3 radius)
    {
    }


    // デバッグプリミティブ描画(Sphere)
    [Conditional("_DEBUG")]
    public static void DrawSphere(Vector3 center, float radius, Color color, float duration, bool depthTest)
    {
    }


    // デバッグプリミティブ描画(Sphere)
    [Conditional("_DEBUG")]
    public static void DrawSphere(Vector3 center, float radius, Color color, float duration)
    {
    }


    // デバッグプリミティブ描画(Sphere)
    [Conditional("_DEBUG")]
    public static void DrawSphere(Vector3 center, float radius, Color color)
    {
    }


    // デバッグプリミティブ描画(Sphere)
    [Conditional("_DEBUG")]
    public static void DrawSphere(Vector3 center, float radius)
    {
    }


    // デバッグプリミティブ描画(Cylinder)
    [Conditional("_DEBUG")]
    public static void DrawCylinder(Vector3 start, Vector3 end, float radius, Color color, float duration, bool depthTest)
    {
    }


    // デバッグプリミティブ描画(Cylinder)
    [Conditional("_DEBUG")]
    public static void DrawCylinder(Vector3 start, Vector3 end, float radius, Color color, float duration)
    {
    }


    // デバッグプリミティブ描画(Cylinder)
    [Conditional("_DEBUG")]
    public static void DrawCylinder(Vector3 start, Vector3 end, float radius, Color color)
    {
    }


    // デバッグプリミティブ描画(Cylinder)
    [Conditional("_DEBUG")]
    public static void DrawCylinder(Vector3 start, Vector3 end, float radius)
    {
    }


    // デバッグプリミティブ描画(Cone)
    [Conditional("_DEBUG")]
    public static void DrawCone(Vector3 center, Vector3 dir, float angle, Color color, float duration, bool depthTest)
    {
    }


    // デバッグプリミティブ描画(Cone)
    [Conditional("_DEBUG")]
    public static void DrawCone(Vector3 center, Vector3 dir, float angle, Color color, float duration)
    {
    }


    // デバッグプリミティブ描画(Cone)
    [Conditional("_DEBUG")]
    public static void DrawCone(Vector3 center, Vector3 dir, float angle, Color color)
    {
    }


    // デバッグプリミティブ描画(Cone)
    [Conditional("_DEBUG")]
    public static void DrawCone(Vector3 center, Vector3 dir, float angle)
    {
    }


    // デバッグプリミティブ描画(Spot)
    [Conditional("_DEBUG")]
    public static void DrawSpot(Vector3 center, Vector3 dir, float angle, Color color, float duration, bool depthTest)
    {
    }


    // デバッグプリミティブ描画(Spot)
    [Conditional("_DEBUG")]
    public static void DrawSpot(Vector3 center, Vector3 up, float angle, Color color, float duration)
    {
    }


    // デバッグプリミティブ描画(Spot)
    [Conditional("_DEBUG")]
    public static void DrawSpot(Vector3 center, Vector3 up, float angle, Color color)
    {
    }


    // デバッグプリミティブ描画(Spot)
    [Conditional("_DEBUG")]
    public static void DrawSpot(Vector3 center, Vector3 up, float angle)
    {
    }


    // デバッグプリミティブ描画(Capsule)
    [Conditional("_DEBUG")]
    public static void DrawCapsule(Vector3 start, Vector3 end, float radius, Color color, float duration, bool depthTest)
    {
    }


    // デバッグプリミティブ描画(Capsule)
    [Conditional("_DEBUG")]
    public static void DrawCapsule(Vector3 start, Vector3 end, float radius, Color color, float duration)
    {
    }


    // デバッグプリミティブ描画(Capsule)
    [Conditional("_DEBUG")]
    public static void DrawCapsule(Vector3 start, Vector3 end, float radius, Color color)
    {
    }


    // デバッグプリミティブ描画(Capsule)
    [Conditional("_DEBUG")]
    public static void DrawCapsule(Vector3 start, Vector3 end, float radius)
    {
    }


    // デバッグプリミティブ描画(HitTriangle)
    [Conditional("_DEBUG")]
    public static void DrawHitTriangle(RaycastHit hit, Color color)
    {
    }
}

} // namespace Briletro
