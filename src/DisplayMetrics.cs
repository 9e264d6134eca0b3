namespace Briletro
{
    /// <summary>
    /// @brief モバイル端末の画面情報を表すクラス
    /// 元々はANDROIDの画面情報を表す構造体だが
    /// 他OSでも必要な処理になってきたため
    /// コード上はANDROIDと名前がついてるが
    /// 全プラットフォームで使える仕様に変更
    /// </summary>
    public struct DisplayMetrics
    {
        /// <summary>
        /// Width and height are in pixels; the dpi fields give density per axis.
        /// </summary>
        public int width;   //!< 画面表示幅
        public int height;  //!< 画面表示高さ
        public float xdpi;  //!< 横画面密度
        public float ydpi;  //!< 縦画面密度
    }
}
