/*
 * Loads the 52 numbered card models plus one joker into a flat array, polls them for readiness and
 * hands out the loaded objects. Load must run before IsLoadEnd, the getters or Destroy, because
 * every slot is read without a null check.
 */
using UnityEngine;

namespace Briletro
{
    public class CasinoCardResourceCache
    {
        // カードの数 + ジョーカー
        private IResource[] _resource = new IResource[4 * 13 + 1];

        /// <summary>
        /// ロードする
        /// </summary>
        public void Load()
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 1; j <= 13; j++)
                {
                    // Suit i (0..3) and number j (1..13) land in slot i*13+j-1, so suit 2, number
                    // 13 is slot 38.
                    _resource[i * 13 + (j - 1)] = ResourceManager.Load("models/gimmick/casinocard" + i + "_" + j);
                }
            }

            // The joker takes the final slot, right after the 52 numbered cards.
            _resource[52] = ResourceManager.Load("models/gimmick/casinocardjoker_1");
        }

        /// <summary>
        /// ロードが終了したかどうか
        /// </summary>
        public bool IsLoadEnd()
        {
            // 全部をチェックする
            for (int i = 0; i < _resource.Length; i++)
            {
                if (!_resource[i].IsReady())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// カジノのカードのリソースを取得する
        /// </summary>
        public UnityEngine.Object GetCasinoCardResource(int suitIndex, int numberIndex)
        {
            // Both arguments are taken as 1-based here: suitIndex 2 with numberIndex 13 gives
            // 1*13+12, slot 25.
            return _resource[(suitIndex - 1) * 13 + numberIndex - 1].GetResource();
        }

        /// <summary>
        /// ジョーカーのカードのリソースを取得する
        /// </summary>
        public UnityEngine.Object GetCasinoCardJokerResource()
        {
            return _resource[52].GetResource();
        }

        /// <summary>
        /// 破棄する
        /// </summary>
        public void Destroy()
        {
            // 全部をチェックする
            for (int i = 0; i < _resource.Length; i++)
            {
                ResourceManager.UnloadImmidiate(_resource[i]);
            }
        }
    }
}
