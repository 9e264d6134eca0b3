/*
 * Holds a command sequence until a map switch is over. While the field reports one of the three
 * map-change states it keeps running, and it stops itself on the first Update that sees any other
 * state.
 */
using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// マップ切替完了待ちコマンド
    /// </summary>
    public class GroupBattleWaitMapChangeEndCommand : ICommand
    {
        private FieldMain fieldMain;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="inFieldMain">フィールドメインクラス</param>
        public GroupBattleWaitMapChangeEndCommand(FieldMain inFieldMain)
        {
            fieldMain = inFieldMain;
        }
        /// <summary>
        /// マップ切り替え完了待ち
        /// </summary>
        public override void Update()
        {
            switch (fieldMain.GetState())
            {
                case FieldState.MapChange:
                case FieldState.MapChangeRequestForExitField:
                case FieldState.MapChangeRequest:
                    //  マップ切り替え中
                    break;
                // This also covers a field that has not yet entered a map change, which stops the
                // command immediately.
                default:
                    //  切り替え完了
                    Stop();
                    break;
            }
        }
    }
}
