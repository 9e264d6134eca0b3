/*
 * Turns a safe rectangle in screen pixels into four margins given as fractions of the screen size,
 * and recomputes them only when the rectangle changes. The rectangle comes from UpdateSafeArea,
 * which spans the full screen, so all four margins come out as 0. Until Update has applied a
 * rectangle the getters return 0.
 */
using UnityEngine;

namespace Briletro
{
// スクリーンセーフエリアをスクリーン(0-1 の正規化座標系)に変換して保持するクラス
public class ScreenSafeArea
{
    /// <summary>
    /// A zero rect, so the first Update on a screen of nonzero size sees a change and returns true.
    /// </summary>
    private Rect _lastSafeArea = new Rect(0.0f, 0.0f, 0.0f, 0.0f);

    private Vector2 _min;
    private Vector2 _max;


    //--------------------------------
    // 構築/破棄
    //--------------------------------
    // コンストラクタ
    public ScreenSafeArea()
    {
    }


    //--------------------------------
    // Private メソッド
    //--------------------------------
    // スクリーンセーフエリアの更新
    private Rect UpdateSafeArea()
    {
        float x = 0;
        float y = 0;
        float w = Screen.width;
        float h = Screen.height;
        return new Rect(x, y, w, h);
    }


    // スクリーンセーフエリアの正規化・座標系を内部表現の座標系に変換する
    private void ApplySafeArea(Rect safeArea)
    {
        _lastSafeArea = safeArea;

        _min = safeArea.position;
        _max = safeArea.position + safeArea.size;

        // 正規化する
        _min.x /= Screen.width;
        _min.y /= Screen.height;
        _max.x /= Screen.width;
        _max.y /= Screen.height;

        // 内部表現に変換する
        _max.x = 1.0f - _max.x;
        // From here on _max holds the distance from the right and top edges rather than a
        // position; e.g. y 100 and height 1720 on a 1920-high screen give bottom 100/1920 ≈ 0.052
        // and top 1 − 1820/1920 ≈ 0.052.
        _max.y = 1.0f - _max.y;
    }

    //--------------------------------
    // 更新
    //--------------------------------
    // スクリーンセーフエリアの値を更新する
    public bool Update()
    {
        bool result = false;

        Rect safeArea = UpdateSafeArea();
        // Rect equality compares all four values, so the margins are reapplied only on a real
        // change.
        if (safeArea != _lastSafeArea) {
            ApplySafeArea(safeArea);
            result = true;
        }
        return result;
    }


    //--------------------------------
    // ステータス取得
    //--------------------------------
    // 左のスクリーンセーフエリアを取得
    public float GetLeft()
    {
        return _min.x;
    }

    // 右のスクリーンセーフエリアを取得
    public float GetRight()
    {
        return _max.x;
    }


    // 上のスクリーンセーフエリアを取得
    public float GetTop()
    {
        return _max.y;
    }


    // 下のスクリーンセーフエリアを取得
    public float GetBottom()
    {
        return _min.y;
    }

} // class ScreenSafeArea

} // namespace Briletro
