namespace Briletro
{
    /// <summary>
    /// 移動補間処理、本体
    /// </summary>
    public interface MoveDecisionBase
    {
        /// <summary>
        /// 初期化
        /// </summary>
        void Initialization();

        /// <summary>
        /// 終了処理
        /// </summary>
        void Finalization();

        /// <summary>
        /// 更新、イベントブリッジ用
        /// </summary>
        /// <returns></returns>
        bool Update();
    }
}
