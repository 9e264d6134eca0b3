/*
 * Shows a single line of black text with a white outline, anchored to the bottom-right corner.
 * SetMessage replaces the text.
 */
using UnityEngine;

namespace Briletro
{
/// <summary>
/// 位置選択時のメニュー
/// </summary>
public class LegacyUIHousingSelectGridPosition : LegacyUIObjectBase
{
	private const int FontSize = 32;
	
	private CustomText _text;
	
	public LegacyUIHousingSelectGridPosition(RectTransform parent, LegacyUICreator uiCreator, FieldMessageResource message) : base(parent, "SelectGridPos")
	{
		// テキスト生成
		_text = uiCreator.CreateText();
		// With right alignment and overflow allowed, longer text extends leftwards from the anchor
		// point instead of wrapping.
		_text.alignment = TextAnchor.MiddleRight;
		_text.horizontalOverflow = HorizontalWrapMode.Overflow;
		_text.transform.SetParent(_rectTransform, false);
		_text.color = UIGlobal.NORMAL_TEXT_COLOR_BLACK;
		_text.SetFontSize(FontSize);
		_text.rectTransform.anchoredPosition = Vector2.zero;
		_text.rectTransform.sizeDelta = new Vector2(0, FontSize);	// 横幅は横方向に伸ばすのでアウトラインの問題から0で開始
		_text.SetOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
		_text.SetOutlineEnabled(true);
		
		SetAnchor(RectTransformAnchor.BottomRight);
	}
	
	/// <summary>
	/// メッセージを設定
	/// </summary>
	/// <param name="message">文字列</param>
	public void SetMessage(string message)
	{
		_text.text = message;
	}
}
} // namespace Briletro
