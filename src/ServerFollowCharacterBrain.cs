/*
 * Moves a character after the character named by its parentCharacterId, using a two-state loop
 * driven by Update. In Thinking it waits until the parent is at least 2.5 units away on the
 * horizontal plane. In Move it steps 1.5 units toward the parent on each update, running beyond
 * 3.5 units and walking below that, until it is within 1.5 units; at 100 units or more it jumps
 * straight to the parent. The brain starts in Thinking, and Start supplies the character and
 * manager that every update reads.
 */
using UnityEngine;

namespace Briletro
{
    public class ServerFollowCharacterBrain : ICharacterBrain
    {
        enum Mode
        {
            /// <summary>
            /// 次に歩く場所の思考中
            /// </summary>
            Thinking,

            /// <summary>
            /// 次に歩く場所へ向けて移動中
            /// </summary>
            Move,
        }

        /// <summary>
        /// The first three limits are compared with squared horizontal distance, so they stand for
        /// 2.5, 3.5 and 1.5 units. ArrivalRunSpeed is a plain length: the step taken on each
        /// update.
        /// </summary>
        const float StartMovePositionLength = 6.25f;
        const float StartRunPositionLength = 12.25f;
        const float ArrivalPositionLength = 2.25f;
        const float ArrivalRunSpeed = 1.5f;

        private Mode _mode;
        private Character _character;
        private CharacterManager _characterManager;

        public ServerFollowCharacterBrain()
        {
        }

        /// <summary>
        /// 起動開始.
        /// </summary>
        public void Start(Character character, CharacterManager characterManager)
        {
            _character = character;
            _characterManager = characterManager;
        }

        /// <summary>
        /// 更新.
        /// </summary>
        public void Update(float deltaTime)
        {
            switch (_mode)
            {
                case Mode.Thinking:
                    ModeThinking(deltaTime);
                    break;

                case Mode.Move:
                    ModeMove(deltaTime);
                    break;
            }
        }

        /// <summary>
        /// 次に歩く場所の思考中.
        /// </summary>
        private void ModeThinking(float deltaTime)
        {
            var parent = GetParent();
            if (parent != null)
            {
                // 移動先算出
                var pos = parent.Position;

                // 移動先へ歩かないと行けない長さが十分な長さかチェック
                float arrtivalLength = GetArrivalPositionLength(pos);
                if (arrtivalLength >= StartMovePositionLength)
                {
                    // 距離が十分なので移動開始
                    _mode = Mode.Move;
                }
            }
        }

        /// <summary>
        /// 次に歩く場所へ向けて移動中.
        /// </summary>
        private void ModeMove(float deltaTime)
        {
            var parent = GetParent();
            if (parent != null)
            {
                // 移動先算出
                var pos = parent.Position;

                // 移動先へ歩かないと行けない長さ判定
                float arrtivalLength = GetArrivalPositionLength(pos);

                
              // 10000 is a squared distance, so the snap happens at 100 units or more; the idle
              // motion is set directly.
              if (arrtivalLength >= 10000)
                {
                    //距離がこの値を超えたら強制的に位置座標を更新して思考モード
                    _character.Position = pos;
                    _character.SetNextMotion(CharacterMotionStateType.Idle);
                    
                    _mode = Mode.Thinking;
                }
               else if (arrtivalLength < ArrivalPositionLength)
                {
                    // サーバー位置と座標が近くなったので移動完了 思考モード
                    _character.SetNextPosition(_character.Position);
                    _mode = Mode.Thinking;
                }
                else
                {
                    // 移動方向
                    Vector3 dir = pos - _character.Position;
                    // dir scaled by 1.5 / distance has length 1.5, so each update moves a fixed
                    // step whatever deltaTime is. distance includes height, while the arrival
                    // checks ignore it.
                    float distance = dir.magnitude;

                    //移動位置
                    pos = _character.Position + dir * (ArrivalRunSpeed / distance);
                    
                    // 向きを算出してセットする
                    dir.y = 0;
                    _character.SetNextRotation(Quaternion.LookRotation(dir));

                    // 移動位置をセットする
                    _character.SetNextPosition(pos);

                    // 状態セット
                    if (arrtivalLength >= StartRunPositionLength)
                    {
                        _character.SetNextMotion(CharacterMotionStateType.Run);

                    }
                    else
                    {
                        _character.SetNextMotion(CharacterMotionStateType.Walk);
                    }
                }
            }
        }

        /// <summary>
        /// 目的位置までの距離を取得.
        /// </summary>
        private float GetArrivalPositionLength( Vector3 tgt )
        {
            // Height is zeroed so that only horizontal separation counts, and the square is
            // returned with no square root. Example: offset (3, 5, 4) gives 25, above
            // StartMovePositionLength.
            Vector3 dir = tgt - _character.Position;
            dir.y = 0;
            return dir.sqrMagnitude;
        }

        /// <summary>
        /// 先に移動しているキャラクター取得
        /// </summary>
        private Character GetParent()
        {
            // Null when no user has that id, in which case both modes leave the character
            // untouched.
            return _characterManager.GetUserById(_character.parentCharacterId) ;
        }
    }
}
