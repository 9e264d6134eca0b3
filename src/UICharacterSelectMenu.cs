/*
 * Shows up to four party members as a horizontal strip of character slots inside a container that
 * slides in from the left. SetPartyMemberCount must run before the strip does anything useful,
 * because Update, GetPushedIndex and SetSelect only visit slots below the stored member count,
 * which starts at zero. It assigns each slot its character, hides unused slots and selects the
 * first one. Each Update then polls the visible slots, reports the first pushed index through
 * pointerUpCallBack and moves the highlight to it. The open and close animations also switch
 * tapping on or off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
    // キャラクター選択メニュー
    public class UICharacterSelectMenu
    {
        const float Width = 348.0f;
        const float Height = 72.0f;

        /// <summary>
        /// The fixed length of four caps how many party members can be shown.
        /// </summary>
        UICharacterSelectButton[] _buttons = new UICharacterSelectButton[4];
        StatusMenuContext _context;
        LegacyUIAnimationObjectNew _animObject;
        /// <summary>
        /// Zero until SetPartyMemberCount runs, so no slot is polled or highlighted before then.
        /// </summary>
        int _partyMemberCount;
        public delegate void OnPointerUpCallBack(int index);
        public OnPointerUpCallBack pointerUpCallBack;


        // コンストラクタ
        public UICharacterSelectMenu(RectTransform parent, StatusMenuContext context, LegacyUICreator uiCreator)
        {
            _context = context;
            _animObject = new LegacyUIAnimationObjectNew(parent, "CharacterSelectMenu");
            _animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
            _animObject.SetAnchor(RectTransformAnchor.UpperLeft);
            _animObject.SetSize(Width, Height);
            // Starts hidden until the caller activates or animates it.
            _animObject.SetActive(false);

            for (int i = 0; i < _buttons.Length; i++)
            {
                // Slots are parented to the animated container so they move with its slide.
                var button = new UICharacterSelectButton(_animObject.GetTransform(), uiCreator);
                // Each step is 87, a 72 slot plus a 15 gap, offset by 36: x = 36, 123, 210, 297.
                button.SetPosition(i * (72.0f + 15.0f) + 36.0f, 0.0f);
                _buttons[i] = button;
            }
        }


        // デストロイする
        public void Destroy()
        {
            for (int i = 0; i < _buttons.Length; i++)
            {
                if (_buttons[i] != null)
                {
                    _buttons[i].Destroy();
                    _buttons[i] = null;
                }
            }

            _buttons = null;

            if (_animObject != null)
            {
                // The slots are destroyed before the container that holds them.
                _animObject.Destroy();
                _animObject = null;
            }
        }


        // Update
        public void Update()
        {
            for (int i = 0; i < _buttons.Length; i++)
            {
                // Slots at or beyond the member count are hidden, so polling stops there.
                if (i >= _partyMemberCount)
                {
                    break;
                }

                // The lowest pushed index wins, and the callback runs before the highlight moves
                // to it.
                if (_buttons[i].GetPushedFlag())
                {
                    if (pointerUpCallBack != null)
                    {
                        pointerUpCallBack(i);
                    }

                    SetSelect(i);
                    // Only one push is handled per Update.
                    break;
                }
            }
        }


        // アクティブを指定する
        public void SetActive(bool b)
        {
            _animObject.SetActive(b);
        }


        // アクティブである
        public bool IsActive()
        {
            return _animObject.IsActive();
        }


        // 座標を指定する
        public void SetPosition(float x, float y)
        {
            _animObject.SetPosition(x, y);
        }


        // 全て活性化状態が変更になった
        public void TotalizedEnableStatedChanged(bool enable)
        {
            // Applies to all four slots, including hidden ones.
            for (int i = 0; i < _buttons.Length; i++)
            {
                _buttons[i].TotalizedEnableStatedChanged(enable);
            }
        }


        // タップ操作を有効にする
        public void SetEnableControl(bool b)
        {
            for (int i = 0; i < _buttons.Length; i++)
            {
                _buttons[i].SetEanbleControl(b);
            }
        }


        // パーティメンバー数をセットする
        public void SetPartyMemberCount(SaveData saveData)
        {
            // A count above four shows only the first four members, since every loop is bounded by
            // the array length.
            _partyMemberCount = saveData.GetPartyMemberCount();
            for (int i = 0; i < _buttons.Length; i++)
            {
                if (_partyMemberCount > i)
                {
                    // Only occupied slots look up their character; unused slots keep their
                    // previous badge but are hidden below.
                    int memberId = saveData.GetPartyMemberId(i);
                    var character = _context.characterManager.GetUserById(memberId);
                    _buttons[i].SetCharacter(character);
                }

                _buttons[i].SetActive(_partyMemberCount > i);
            }

            // Every party change resets the selection to the first member; with a count of zero,
            // nothing is highlighted.
            SetSelect(0);
        }


        // ボタンが押されているインデックスを得る
        public int GetPushedIndex()
        {
            // Returns -1 when no visible slot is pushed; unlike Update, it neither calls back nor
            // changes the selection.
            int index = -1;

            for (int i = 0; i < _buttons.Length; i++)
            {
                if (i >= _partyMemberCount)
                {
                    break;
                }

                if (_buttons[i].GetPushedFlag())
                {
                    index = i;
                    break;
                }
            }

            return index;
        }


        // 選択状態にする
        public void SetSelect(int index)
        {
            for (int i = 0; i < _buttons.Length; i++)
            {
                if (i >= _partyMemberCount)
                {
                    break;
                }

                // An index of -1 or one past the visible slots dims every visible slot.
                _buttons[i].SetSelect(i == index);
            }
        }


        // アニメーション中である
        public bool IsAnimation()
        {
            return _animObject.IsAnimation();
        }


        // 開くアニメーションを開始する
        public void StartOpenAnimation()
        {
            _animObject.StartOpenAnimation();
            // Tapping is enabled at the start of opening and disabled at the start of closing, so
            // pushes during the close slide are ignored.
            SetEnableControl(true);
        }


        // 閉じるアニメーションを開始する
        public void StartCloseAnimation()
        {
            _animObject.StartCloseAnimation();
            SetEnableControl(false);
        }
    }
}
