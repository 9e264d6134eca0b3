/*
 * Builds one status row: a name on the left, a comma-grouped value on the right, and a grey gauge
 * drawn over a black nine-patch bar. A row comes either from CreateObjects, which builds it from
 * scratch, or from Duplicate, which wraps a cloned hierarchy. SetValue then updates both the text
 * and the gauge.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


namespace Briletro{
	public class UIStatusGraphItem
	{
		const float BarWidth = 340;
		const float BarHeight = 40;
		/// <summary>
		/// Gauge scale; SetValue gives the bar the value modulo this.
		/// </summary>
		private const int MaxValue = 10000;
	
		private GameObject	_gameObject;
		private RectTransform _rectTransform;
		private LegacyUIRawImage _baseImage;
		private UIGaugeBar _bar;
		private CustomText _nameText;
		private CustomText _valueText;
		private int _maxValue;

		public UIStatusGraphItem()
		{
			_maxValue = MaxValue;
		}
		public void Destroy()
		{
			if( _baseImage != null){
				_baseImage.Destroy();
				_baseImage = null;
			}
			if( _bar != null){
				_bar.Destroy();
				_bar = null;
			}
			if( _nameText != null ){
				GameObject.DestroyImmediate(_nameText.gameObject);
				_nameText = null;
			}
			if( _valueText != null){
				GameObject.DestroyImmediate(_valueText.gameObject);
				_valueText = null;
			}
		}

		public void CreateObjects(RectTransform parent, LegacyUICreator uiCreator)
		{
			_gameObject = new GameObject("ProfileItem");
			_rectTransform = _gameObject.AddComponent<RectTransform>();
			_rectTransform.SetParent(parent, false);
			_rectTransform.SetAnchor(RectTransformAnchor.MiddleLeft);
			_rectTransform.sizeDelta = new Vector2(480, 48);
			
			Object res = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);

			_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
			_baseImage.SetParent(_rectTransform);
			// The 340-wide bar is anchored to the right and moved 180 to the left, leaving the
			// left part of the 480-wide row for the name.
			_baseImage.SetAnchor(RectTransformAnchor.Right);
			_baseImage.SetImage(res);
			_baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
			_baseImage.SetSize(BarWidth, BarHeight);
			_baseImage.SetPosition(-180, 0);
			_baseImage.SetUVPixel(40, 196, 40, 40);
			_baseImage.SetNinePatchBorder(19, 19, 19, 19);

			//2Dゲージ
			_bar = new UIGaugeBar(_baseImage.GetRectTransform(), res, uiCreator);
			_bar.SetColor(new Color32(100, 100, 100, 255));
			_bar.SetUVPixel(40, 196, 40, 40);
			_bar.SetNinePatchBorder(19, 19, 19, 19);
			_bar.SetBarSize(BarWidth, BarHeight);

			//名前
			_nameText = uiCreator.CreateClipRectText();
			_nameText.rectTransform.SetAnchor(RectTransformAnchor.Left);
			_nameText.alignment = TextAnchor.MiddleLeft;
			_nameText.transform.SetParent(_rectTransform, false);
			_nameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_nameText.SetFontSize(22);
			_nameText.rectTransform.anchoredPosition = new Vector2(0, 0);
			
			//Ｖ
			_valueText = uiCreator.CreateClipRectText();
			_valueText.rectTransform.SetAnchor(RectTransformAnchor.Right);
			_valueText.alignment = TextAnchor.MiddleRight;
			_valueText.transform.SetParent(_rectTransform, false);
			_valueText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_valueText.rectTransform.anchoredPosition = new Vector2(-22, 0);
		}

		
		public void Duplicate(RectTransform parent, GameObject res)
		{
			// Expects the children in the order CreateObjects makes them: the bar image (holding
			// the gauge as its first child), then the name text, then the value text.
			_gameObject = res;
			_rectTransform = res.GetComponent<RectTransform>();
			_rectTransform.SetParent(parent, false);
			
			int i = 0;
			Transform trans = res.transform;
			_baseImage = new LegacyUIRawImage(trans.GetChild(i++).GetComponent<RawImage>());
			_bar = new UIGaugeBar(_baseImage.GetRectTransform().GetChild(0));
			// The gauge's atlas rectangle, border and size are applied again on the wrapped
			// object.
			_bar.SetUVPixel(40, 196, 40, 40);
			_bar.SetNinePatchBorder(19, 19, 19, 19);
			_bar.SetBarSize(BarWidth, BarHeight);
			_nameText = trans.GetChild(i++).GetComponent<CustomText>();
			_valueText = trans.GetChild(i++).GetComponent<CustomText>();
		}

		public GameObject GetGameObject()
		{
			return _gameObject;
		}

		public void SetPosition(float x, float y)
		{
			_rectTransform.anchoredPosition = new Vector2(x, y);
		}

		public void SetName(string name)
		{
			_nameText.text = name;
		}

		public void SetValue(int value)
		{
			// Example: 12345 is shown as comma-grouped text, while the gauge gets 12345 % 10000 =
			// 2345 out of 10000.
			_valueText.text = TextUtil.GetNumberTextWithComma(value);
			_bar.SetMaxValue(_maxValue);
			_bar.SetValue(value%_maxValue );
		}
	}
}
