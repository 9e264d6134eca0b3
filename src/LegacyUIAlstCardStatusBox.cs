/*
 * Builds a right-anchored nine-patch panel holding four hidden element columns (fire, water,
 * earth, wind) and reveals them one at a time. SetStatus fills the text of every column. The
 * SetActiveByOpenRange overloads show the first N columns and widen the panel by 48 per shown
 * column; the second overload also colors the newest column by battle result. OpenRange values
 * double as counts: None is 0 and Wind is 4, so range - 1 is the index of the last revealed
 * column.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
    public class LegacyUIAlstCardStatusBox
    {
        public enum OpenRange
        {
            None,
            Fire,
            Water,
            Earth,
            Wind
        }

        private const float BaseWidth = 48;
        private const float BaseHeight = 64;
        private FieldContext _fieldContext;
        private LegacyUICreator _uiCreator;
        private Transform _parentTransform;
        private LegacyUIRawImage _backImage;
        /// <summary>
        /// One text per element, indexed by OpenRange value minus one.
        /// </summary>
        private CustomText[] _statusText = new CustomText[4];

        public LegacyUIAlstCardStatusBox(Transform parent, LegacyUICreator uiCreator, FieldContext fieldContext)
        {
            _fieldContext = fieldContext;
            _uiCreator = uiCreator;
            _parentTransform = parent;
            CreateObject();
            LocateObject();
        }

        private void CreateObject()
        {
            UnityEngine.Object res_start = UIResource.getResource(UIResource.NUM.LOGO_RES_START);
            _backImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, _uiCreator);
            _backImage.SetParent(_parentTransform);
            _backImage.SetAnchor(RectTransformAnchor.Right);
            _backImage.SetImage(res_start);
            _backImage.SetUVPixel(424, 120, 48, 48);
            _backImage.SetNinePatchBorder(24, 14, 16, 14);
            _backImage.SetSize(BaseWidth, BaseHeight);

            RectTransform parentTransform = _backImage.GetRectTransform();
            // ステータステキストはステータスの量に合わせてチマチマ出す
            for (int i = 0; i < 4; i++)
            {
                _statusText[i] = _uiCreator.CreateText(); //パラメータ表示

                _statusText[i].rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
                _statusText[i].alignment = TextAnchor.UpperCenter;
                _statusText[i].lineSpacing = 1.2f; // 大きなテキストが詰まって見えるのでとりあえず
                _statusText[i].rectTransform.SetParent(parentTransform,false);
                _statusText[i].SetFontSize(22);///大きさ
                _statusText[i].color = UIGlobal.NORMAL_TEXT_COLOR_BLACK;
                // Columns sit 48 apart, from x = 50 (i = 0) to 194 (i = 3), and 8 below the panel
                // top, matching the panel's 48-per-column growth.
                _statusText[i].rectTransform.anchoredPosition = new Vector2((48 * (i + 1)) + 2, -(BaseHeight / 8));
                // Every column starts hidden; only SetActiveByOpenRange shows them, and no shown
                // code hides them again.
                _statusText[i].SetActive(false);
            }
        }

        public void LocateObject()
        {
        }

        public void Destroy()
        {
            if (_backImage != null)
            {
                _backImage.Destroy();
                _backImage = null;
            }
        }

        public void SetStatus(AlstCardStatusData status)
        {
            // Each text is the element character, a line break, then the value; visibility is left
            // unchanged.
            _statusText[(int)OpenRange.Fire -1].text = "火\n" + status.fire.ToString();
            _statusText[(int)OpenRange.Water-1].text = "水\n" + status.water.ToString();
            _statusText[(int)OpenRange.Earth-1].text = "土\n" + status.earth.ToString();
            _statusText[(int)OpenRange.Wind-1].text = "風\n" + status.wind.ToString();
        }

		/// <summary>
		/// ステータスの開示度合い
		/// 最初にNullからスタート それを呼び出すたび、段階的に見えるステータスが増えて行く
		/// </summary>
		/// <param name="range">Range.</param>
        public void SetActiveByOpenRange(OpenRange range)
        {
			// ベースのステータスは小さい状態で、ひとつステータスが増えるごとに大きさが４８ずつ増えて行く
            for (int i = 0; i < (int)range; i++)
            {
                if (!_statusText[i].IsActive())
                {
                    _statusText[i].SetActive(true);
                }
            }

			// 開示が進んだら大きくならないといけないのでサイズをここで起動
            _backImage.SetSize(BaseWidth + (48 * (int)range), BaseHeight);
            // Example: Water (2) gives width 48 + 96 = 144 and x = 12 + 48 = 60, while None leaves
            // the 48-wide base at x = 12. The shift is half the added width.
            _backImage.SetPosition(12 + (48 * ((int)range)) / 2, 0);
        }

        /// <summary>
        /// range must be Fire or later, because range - 1 indexes the newly revealed column and
        /// None would give -1.
        /// </summary>
        public void SetActiveByOpenRange(OpenRange range, AlstCardBattleUtility.BattleResult result)
        {
			// 全部通常の開示処理でお願いする
            for (int i = 0; i < (int)range; i++)
            {
                if (!_statusText[i].IsActive())
                {
                    _statusText[i].SetActive(true);
                }
            }

            // 新しく開示されるステータスの色を結果に沿うように指定する
            switch (result)
            {
                // Only the newest column is recolored; earlier ones keep their color, black unless
                // an earlier call changed it.
                case AlstCardBattleUtility.BattleResult.Win:
                    _statusText[(int)range -1].color = UIGlobal.IMAGE_COLOR_RED;
                    break;
                case AlstCardBattleUtility.BattleResult.Lose:
                    _statusText[(int)range - 1].color = UIGlobal.IMAGE_COLOR_BLUE;
                    break;
                case AlstCardBattleUtility.BattleResult.Draw:
                    _statusText[(int)range - 1].color = UIGlobal.IMAGE_COLOR_GLAY;
                    break;
            }
            _backImage.SetSize(BaseWidth + (48 * (int)range), BaseHeight);
            _backImage.SetPosition(12 + (48 * ((int)range)) / 2, 0);                 
        }

        public void SetActive(bool b)
        {
            if (_backImage.IsActive() != b)
            {
                _backImage.SetActive(b);
            }
        }
    } 
}
