/*
 * Draws six graph rows (total power, HP, attack, defense, magic attack and magic defense) under
 * one stretched container. The first row is built from scratch, and the other five are cloned from
 * its GameObject and rebound with Duplicate, so every row shares one layout. The constructor
 * labels each row from the status menu messages. SetStatus fills each row using the matching
 * LegacyUIStatusWindow status type. The StatusType enum indexes the _graph array, and its Max
 * value sizes it.
 */
using UnityEngine;

namespace Briletro
{
    public class UIStatusSimpleGraph
    {
        public enum StatusType
        {
            TotalPower = 0, // 総合力       TP
            HitPoint,       // HP		    HP
            Attack,         // ちから       字面的には直截的な「ちから」だが、RPG的には物理攻撃力と呼ぶべきだろう
            Defense,        // タフネス     字面的には物理防御力が妥当か
            MagicAttack,    // 精神         字面的には魔法攻撃力と呼ぶか。あるいは技量の方がわかりやすいか
            MagicDefense,   // 魔法防御力
            /// <summary>
            /// Not a status; it is the row count (6) used to size _graph.
            /// </summary>
            Max,
        }

        private GameObject _gameObject;
        private RectTransform _rectTransform;

        /// <summary>
        /// Indexed by StatusType, so the order of the enum members decides which row shows which
        /// status.
        /// </summary>
        private UIStatusGraphItem[] _graph = new UIStatusGraphItem[(int)StatusType.Max];

        public UIStatusSimpleGraph(RectTransform parent, StatusMenuContext context, LegacyUICreator uiCreator)
        {
            _gameObject = new GameObject("StatusGraphSimple");
            _rectTransform = _gameObject.AddComponent<RectTransform>();
            _rectTransform.SetParent(parent, false);
            // Stretch anchors with a zero sizeDelta make this container exactly fill its parent.
            _rectTransform.SetAnchor(RectTransformAnchor.StretchAll);
            _rectTransform.sizeDelta = new Vector2(0, 0);

            // 6行作成
            for(int i=0; i< _graph.Length; i++)
            {
                UIStatusGraphItem item;
                // Row 0 must be built first, because every later row is instantiated from its
                // GameObject.
                if( i < 1)
                {   // 1行目
                    item = new UIStatusGraphItem();
                    item.CreateObjects(_rectTransform, uiCreator);
                    item.SetPosition(260, -60);
                }
                else
                {   // 複製する
                    GameObject newGameObject = UnityEngine.Object.Instantiate(_graph[0].GetGameObject());
                    item = new UIStatusGraphItem();
                    item.Duplicate(_rectTransform, newGameObject);
                    // The first clone sits 60 below row 0 and the rest are 65 apart: i = 1 gives y
                    // -120 and i = 5 gives y -380.
                    item.SetPosition(260, -120 - ((i-1) * 65));
                }

                _graph[i] = item;
            }

            _graph[0].SetName(context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_TOTAL_POWER));
            _graph[1].SetName(context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_HP));
            _graph[2].SetName(context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_SIMPLE_ATTACK));
            // Indices 3 and 4 are labelled out of order, but each row still gets its own label.
            _graph[4].SetName(context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_SIMPLE_MAGIC_ATTACK));
            _graph[3].SetName(context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_SIMPLE_DEFENSE));
            _graph[5].SetName(context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_SIMPLE_MAGIC_DEFENSE));
        }

        /// <summary>
        /// Clones a profile item's GameObject under the given parent and wraps the clone in a new
        /// UIProfileItem.
        /// </summary>
        public UIProfileItem DuplicateProfileItem( UIProfileItem item, RectTransform parent )
        {
            GameObject newGameObject = UnityEngine.Object.Instantiate(item.gameObject);
            UIProfileItem result = new UIProfileItem();
            result.Duplicate(parent, newGameObject);

            return result;
        }

        public void Destroy()
        {
            // The container is destroyed first; each row then gets its own Destroy call, and the
            // array is dropped so a repeated call does nothing.
            if(_gameObject != null)
            {
                UnityEngine.Object.DestroyImmediate(_gameObject);
                _gameObject = null;
            }

            if( _graph != null )
            {
                for (int i = 0; i < _graph.Length; i++)
                {
                    if (_graph[i] != null)
                    {
                        _graph[i].Destroy();
                    }
                }

                _graph = null;
            }
        }

        /// <summary>
        /// UIStatusMenu calls this every frame while this view exists; it does nothing.
        /// </summary>
        public void Update()
        {
        }

        public void SetStatus(CharacterStatus characterStatus)
        {
            // Each row takes the LegacyUIStatusWindow value with the same-named type, so adding a
            // status means extending both enums and this mapping.
            _graph[(int)StatusType.TotalPower].SetValue(LegacyUIStatusWindow.GetStatusValue(characterStatus, LegacyUIStatusWindow.StatusType.TotalPower)); // 総合力 TP
            _graph[(int)StatusType.HitPoint].SetValue(LegacyUIStatusWindow.GetStatusValue(characterStatus, LegacyUIStatusWindow.StatusType.HitPoint)); // HP
            _graph[(int)StatusType.Attack].SetValue(LegacyUIStatusWindow.GetStatusValue(characterStatus, LegacyUIStatusWindow.StatusType.Attack)); // ちから
            _graph[(int)StatusType.Defense].SetValue(LegacyUIStatusWindow.GetStatusValue(characterStatus, LegacyUIStatusWindow.StatusType.Defense)); // タフネス
            _graph[(int)StatusType.MagicAttack].SetValue(LegacyUIStatusWindow.GetStatusValue(characterStatus, LegacyUIStatusWindow.StatusType.MagicAttack)); // 精神
            _graph[(int)StatusType.MagicDefense].SetValue(LegacyUIStatusWindow.GetStatusValue(characterStatus, LegacyUIStatusWindow.StatusType.MagicDefense)); // 魔法防御力
        }

        public void SetActive(bool b)
        {
            _gameObject.SetActive(b);
        }
    }
}
