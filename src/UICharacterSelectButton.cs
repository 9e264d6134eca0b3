/*
 * Builds one 72x72 character slot under a given parent: a left-anchored root RectTransform holding
 * an icon button and a small badge image, both cut from the same texture. The menu places it,
 * assigns a character to choose the badge, dims or restores it to show selection, and polls its
 * push flag. Destroy removes the root object, and repeated calls do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
    // キャラクター選択ボタン
    public class UICharacterSelectButton
    {
        /// <summary>
        /// The root size and the icon's collider both use these, so the tappable area matches the
        /// visible square.
        /// </summary>
        public const float Width = 72.0f;
        public const float Height = 72.0f;

        GameObject _gameObject;
        RectTransform _rectTransform;
        LegacyUIRawImageButton _iconButton;
        LegacyUIRawImage _nameImage;


        // コンストラクタ
        public UICharacterSelectButton(RectTransform parent, LegacyUICreator uiCreator)
        {
            _gameObject = new GameObject("CharacterSelectButton");

            _rectTransform = _gameObject.AddComponent<RectTransform>();
            // Passing false keeps local values instead of preserving world position, so later
            // anchoredPosition values are relative to the parent.
            _rectTransform.SetParent(parent, false);
            _rectTransform.SetAnchor(RectTransformAnchor.Left);

            // Runs after the RectTransform exists because both child objects are parented to it.
            CreateObjects(uiCreator);

            SetSize(Width, Height);
        }


        // オブジェクトを作成する
        void CreateObjects(LegacyUICreator uiCreator)
        {
            // One texture serves both the icon and the badge; each selects its own region with
            // pixel UVs.
            var texture = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);

            // アイコンボタン
            _iconButton = new LegacyUIRawImageButton(uiCreator);
            _iconButton.SetParent(_rectTransform);
            _iconButton.baseImage.SetImage(texture);
            // The 72x72 source region matches Width and Height, so texture pixels map one to one
            // onto the button.
            _iconButton.baseImage.SetUVPixel(186, 230, 72, 72);
            _iconButton.SetSize(Width, Height);
            _iconButton.SetColliderSize(Width, Height);

            // 名前画像（ME、PT、、未表示は非表示）
            _nameImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
            _nameImage.SetParent(_rectTransform);
            _nameImage.SetImage(texture);
            // The badge sits at local offset (26, -25) inside the button, at half the icon's width
            // and height.
            _nameImage.SetPosition(26.0f, -25.0f);
            _nameImage.SetSize(32.0f, 32.0f);
        }


        // デストロイ
        public void Destroy()
        {
            if (_gameObject != null)
            {
                // DestroyImmediate removes the object at once rather than at the end of the frame.
                UnityEngine.Object.DestroyImmediate(_gameObject);
                _gameObject = null;
            }
        }


        // Update
        public void Update()
        {
        }


        // アクティブである
        public bool IsActive()
        {
            return _gameObject.activeSelf;
        }


        // サイズを指定する
        public void SetSize(float width, float height)
        {
            _rectTransform.sizeDelta = new Vector2(width, height);
        }


        // 座標を指定する
        public void SetPosition(float x, float y)
        {
            _rectTransform.anchoredPosition = new Vector2(x, y);
        }


        // アクティブを指定する
        public void SetActive(bool b)
        {
            _gameObject.SetActive(b);
        }


        // 全て活性化状態が変更になった
        public void TotalizedEnableStatedChanged(bool enable)
        {
            // Passes the overall enable state straight to the icon, whereas SetEanbleControl below
            // goes through the reserve variant instead.
            _iconButton.SetEnableControl(enable);
        }


        // タップ操作の有効無効を指定する
        public void SetEanbleControl(bool b)
        {
            _iconButton.SetEnableControlReserve(b);
        }


        // キャラクターをセットする
        public void SetCharacter(Character character)
        {
            // A character that is neither mine nor the partner shrinks the badge to zero size so
            // it is not shown.
            if (character.IsMy)
            {
                // Both badge kinds use 32x32 regions 34 pixels apart, and the size is reset
                // because an earlier hidden character may have left it at zero.
                _nameImage.SetUVPixel(322, 270, 32, 32);
                _nameImage.SetSize(32.0f, 32.0f);
            }
            else if (character.IsPartner)
            {
                // Reached only when IsMy is false, so a character with both flags gets the first
                // badge.
                _nameImage.SetUVPixel(356, 270, 32, 32);
                _nameImage.SetSize(32.0f, 32.0f);
            }
            else
            {
                // 未表示
                _nameImage.SetSize(0.0f, 0.0f);
            }
        }


        // 選択状態にする
        public void SetSelect(bool b)
        {
            // Selected shows icon and badge at full alpha; unselected dims both to 0.5.
            if (b)
            {
                _iconButton.SetAlphaColor(1.0f);
                _nameImage.SetAlphaColor(1.0f);
            }
            else
            {
                _iconButton.SetAlphaColor(0.5f);
                _nameImage.SetAlphaColor(0.5f);
            }
        }


        // タップフラグを得る
        public bool GetPushedFlag()
        {
            // The menu polls this in Update and GetPushedIndex.
            return _iconButton.GetPushedFlag();
        }
    }
}
