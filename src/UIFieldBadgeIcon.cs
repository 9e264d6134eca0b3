/*
 * Pairs a tappable icon button with a number badge pinned to its top-right corner, hidden at
 * first. Callers set the icon's texture region and position, switch the badge on with
 * SetActiveBadge and set its text. They also poll GetPushedFlag for taps and call UpdateAnimation
 * each frame so the badge blinks.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	/// <summary>
    /// バッジアイコン: アイコン＋バッジ
    /// </summary>
    public class UIFieldBadgeIcon {
        private LegacyUIRawImageButton _uiIconButton;           // アイコン
        private LegacyUIBadgeNumber _uiBadge;                   // バッジ
        /// <summary>
        /// Mirrors the badge's active state as last set through SetActiveBadge.
        /// </summary>
        private bool _isActiveBadge;
        public UIFieldBadgeIcon(RectTransform parent, LegacyUICreator uiCreator) {
            UnityEngine.Object titleIllustRes = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);
            _uiIconButton = new LegacyUIRawImageButton(uiCreator);      // アイコンボタン
            _uiIconButton.SetParent(parent);    // 配置
            _uiIconButton.baseImage.SetImage(titleIllustRes);           // 画像を設定
            _uiIconButton.SetSize(44,44);
            // The touch area is 50 by 50, slightly larger than the 44-pixel icon.
            _uiIconButton.SetColliderSize(50, 50);
            // The badge is a child of the button, so it follows the button's position, and Destroy
            // removes it first.
            _uiBadge = new LegacyUIBadgeNumber(_uiIconButton.GetTransform(), uiCreator);
            _uiBadge.SetAnchor(RectTransformAnchor.TopRight);
            _uiBadge.SetPosition(8, -8);
            _uiBadge.SetActive(false);
        }

        public void Destroy() {
            if (_uiBadge!=null){
                _uiBadge.Destroy();
                _uiBadge = null;
            }
            if (_uiIconButton!=null){
                _uiIconButton.Destroy();
                _uiIconButton = null;
            }
        }

        public void SetUVPixel(int x, int y, int width, int height) {
            _uiIconButton.baseImage.SetUVPixel(x, y, width, height);
        }

        /// <summary>
        /// ポジションセット
        /// </summary>
        public void SetPosition(float x, float y) {
            _uiIconButton.SetPosition(x, y);
        }

        /// <summary>
        /// バッジのテキストを設定する
        /// </summary>
        public void SetBadgeText(string text) {
            _uiBadge.SetText(text);
        }

        /// <summary>
        /// バッジをアクティブ化
        /// </summary>
        public void SetActiveBadge(bool b) {
            _isActiveBadge = b;
            _uiBadge.SetActive(b);
        }

        /// <summary>
        /// バッジがアクティブ状態か
        /// </summary>
        public bool IsActiveBadge() {
            return _isActiveBadge;
        }

        /// <summary>
        /// ボタンがプッシュされたか
        /// </summary>
        public bool GetPushedFlag() {
            return _uiIconButton.GetPushedFlag();
        }
        
        public void ClearPushedStatus()
        {
        	_uiIconButton.ClearPushedStatus();
        }

        /// <summary>
        /// 点滅アニメーション更新
        /// </summary>
        public void UpdateAnimation() {
            // 点滅のアニメーション更新
            float time = Time.time;
            // t becomes the fractional part of Time.time / 2, a phase from 0 up to 1 that repeats
            // every 2 seconds of scaled time. At 5.0 seconds, for example, t is 0.5.
            float t = time / 2.0f;
            t = t - (int)(t);
            UpdateLoopAnimation(t);
        }

        /// <summary>
        /// 点滅
        /// </summary>
        private void UpdateLoopAnimation(float t) {
            // BlinkAnim turns the phase into the alpha applied to the badge.
            float alpha = LegacyUIUtil.BlinkAnim(t);
            _uiBadge.SetAlphaColor(alpha);
        }
    }
}
