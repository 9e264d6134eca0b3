/*
 * Shows two team point totals in the top corners of the canvas, the player on the left and the
 * enemy on the right. SetPoint only stores the values and sets a dirty flag. Update writes the
 * text once for each change, so it must keep being called for new points to appear. Visibility is
 * the AND of _activeEnabled and _active. Changing either flag applies the result to both texts at
 * once.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// 大規模放出ミッション中の自チームと敵チームの合計ポイント表示(左に自チーム、右に敵チーム)。
	/// </summary>
	public class UIGroupBattlePointGauge
	{
		private UICanvas _uiCanvas;
		private FieldMessageResource _message;
		private CustomText _playerText;
		private CustomText _enemyText;
		private bool _activeEnabled = true;
		private bool _active = true;
		private int _playerPoint;
		private int _enemyPoint;
		/// <summary>
		/// Starts true so the first Update writes both texts even before any SetPoint.
		/// </summary>
		private bool _changed = true;

		public UIGroupBattlePointGauge(UICanvas uiCanvas, LegacyUICreator uiCreator, FieldMessageResource message)
		{
			_uiCanvas = uiCanvas;
			_message = message;
			_playerText = CreateText(uiCreator, RectTransformAnchor.LeftTop, TextAnchor.MiddleLeft);
			_enemyText = CreateText(uiCreator, RectTransformAnchor.RightTop, TextAnchor.MiddleRight);
			LocateObjects();
		}

		private CustomText CreateText(LegacyUICreator uiCreator, RectTransformAnchor anchor, TextAnchor alignment)
		{
			CustomText text = uiCreator.CreateText();
			text.rectTransform.SetAnchor(anchor);
			text.alignment = alignment;
			text.transform.SetParent(_uiCanvas.canvasTransform, false);
			text.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			// Each text is 240 × 32, its alignment facing the edge it is anchored to.
			text.rectTransform.sizeDelta = new Vector2(240f, 32f);
			return text;
		}

		// GroupBattleEvent(GroupBattlePoint) の合計ポイント
		public void SetPoint(int playerTotalPoint, int enemyTotalPoint)
		{
			_playerPoint = playerTotalPoint;
			_enemyPoint = enemyTotalPoint;
			_changed = true;
		}

		public void SetActiveEnabled(bool b)
		{
			_activeEnabled = b;
			ApplyActive();
		}

		public void SetActive(bool b)
		{
			_active = b;
			ApplyActive();
		}

		public bool IsActive()
		{
			return _activeEnabled && _active;
		}

		private void ApplyActive()
		{
			_playerText.gameObject.SetActive(IsActive());
			_enemyText.gameObject.SetActive(IsActive());
		}

		/// <summary>
		/// When nothing changed since the last call this returns at once and leaves the text as it
		/// is.
		/// </summary>
		public void Update()
		{
			if (!_changed)
			{
				return;
			}
			_changed = false;
			_playerText.text = TextUtil.GetNumberTextWithComma(_playerPoint);
			_enemyText.text = TextUtil.GetNumberTextWithComma(_enemyPoint);
		}

		public void LocateObjects()
		{
			// The x offsets are mirrored, so each text sits 136 in from its own top corner and 96
			// below the top.
			_playerText.rectTransform.anchoredPosition = new Vector2(136f, -96f);
			_enemyText.rectTransform.anchoredPosition = new Vector2(-136f, -96f);
		}

		public void Destroy()
		{
			// Only the two text objects are destroyed; calling anything on this object afterwards
			// would touch destroyed objects.
			Object.Destroy(_playerText.gameObject);
			Object.Destroy(_enemyText.gameObject);
		}
	}
}
