/*
 * Builds one 512 by 136 table-view row for a housing setting: a title, an explanation and, only
 * for Fall settings, an on/off badge. The row's children come either from CreateObjects, which
 * builds them, or from Duplicate, which binds to an already built copy by child index. For that
 * reason both methods depend on the same child order. SetData fills the texts and badge and keeps
 * the data. GetPushedButtonType later uses it to report which setting a tap inside the row belongs
 * to.
 */
namespace Briletro
{
	public class LegacyUIHousingSettingItem : LegacyUITableViewItemBase
	{
		/// <summary>
		/// Width and Height match the size that CreateObjects finally applies through SetSize.
		/// </summary>
		public const int Width = 512;

		public const int Height = 136;

		/// <summary>
		/// These match the literal badge position (170, -23) used in CreateObjects.
		/// </summary>
		private const int FALL_OFF_POS_X = 170;

		private const int FALL_OFF_POS_Y = -23;

		private LegacyUIRawImage _baseImage;

		private LegacyUIRawImage _lineImage;

		private CustomText _title;

		private CustomText _explanation;

		private LegacyUIRawImage _fallOffbase;

		private CustomText _fallOffText;

		private FieldMessageResource _message;

		private UIHousingBlockSettingData _data;

		/// <summary>
		/// This constructor sets no parent. Duplicate assigns the game object and rect transform
		/// itself.
		/// </summary>
		public LegacyUIHousingSettingItem(FieldMessageResource message)
		{
			_message = message;
		}

		public LegacyUIHousingSettingItem(UnityEngine.RectTransform parent, FieldMessageResource message)
			: base(parent)
		{
			_message = message;
			base.rectTransform.SetAnchor(RectTransformAnchor.UpperLeft);
		}

		/// <summary>
		/// Children are created in the order base, line, title, explanation, fall base, fall text.
		/// Duplicate reads them back by that index, so a reorder here must be mirrored there.
		/// </summary>
		public void CreateObjects(LegacyUICreator uiCreator)
		{
			UnityEngine.Object resource = Briletro.UIResource.getResource(Briletro.UIPreset.GetCommonTexture());
			UnityEngine.Color textColor = Briletro.UIPreset.GetNormalTextColor();
			_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
			_baseImage.SetParent(base.rectTransform);
			_baseImage.SetAnchor(RectTransformAnchor.Center);
			_baseImage.SetImage(resource);
			_baseImage.SetUVPixel(512, 88, 56, 56);
			_baseImage.SetNinePatchBorder(24f, 24f, 24f, 24f);
			// This 140 height does not last: the SetSize call at the end resizes the base image to
			// 136.
			_baseImage.SetSize(512f, 140f);
			_lineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
			_lineImage.SetParent(base.rectTransform);
			_lineImage.SetAnchor(RectTransformAnchor.Center);
			_lineImage.SetImage(resource);
			_lineImage.SetUVPixel(536, 496, 24, 8);
			_lineImage.SetNinePatchBorder(8f, 0f, 8f, 0f);
			_lineImage.SetSize(392f, 8f);
			_lineImage.SetPosition(48f, 17f);
			_title = uiCreator.CreateClipRectText();
			_title.rectTransform.SetAnchor(RectTransformAnchor.UpperLeft);
			_title.alignment = UnityEngine.TextAnchor.UpperLeft;
			_title.transform.SetParent(base.rectTransform, false);
			_title.color = textColor;
			_title.SetFontSize(22);
			// Each text box is anchored at the upper left and positioned by its centre. For the
			// 264 by 22 title, the centre is (108+132, -(25+11)) = (240, -36), which puts its
			// top-left corner at (108, -25).
			UnityEngine.Vector2 vector = (_title.rectTransform.sizeDelta = new UnityEngine.Vector2(264f, 22f));
			_title.rectTransform.anchoredPosition = new UnityEngine.Vector2(108f + vector.x * 0.5f, 0f - (25f + vector.y * 0.5f));
			_explanation = uiCreator.CreateClipRectText();
			_explanation.rectTransform.SetAnchor(RectTransformAnchor.UpperLeft);
			_explanation.alignment = UnityEngine.TextAnchor.UpperLeft;
			_explanation.transform.SetParent(base.rectTransform, false);
			_explanation.color = textColor;
			_explanation.SetFontSize(22);
			UnityEngine.Vector2 vector2 = (_explanation.rectTransform.sizeDelta = new UnityEngine.Vector2(286f, 66f));
			// For the 286 by 66 explanation, the centre is (19+143, -(55+33)) = (162, -88), with
			// its top-left corner at (19, -55).
			_explanation.rectTransform.anchoredPosition = new UnityEngine.Vector2(19f + vector2.x * 0.5f, 0f - (55f + vector2.y * 0.5f));
			_fallOffbase = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
			_fallOffbase.SetParent(base.rectTransform);
			_fallOffbase.SetAnchor(RectTransformAnchor.Center);
			_fallOffbase.SetImage(resource);
			_fallOffbase.SetUVPixel(512, 88, 56, 56);
			_fallOffbase.SetNinePatchBorder(24f, 24f, 24f, 24f);
			_fallOffbase.SetSize(120f, 54f);
			_fallOffbase.SetPosition(170f, -23f);
			_fallOffText = uiCreator.CreateClipRectText();
			_fallOffText.rectTransform.SetAnchor(RectTransformAnchor.Center);
			_fallOffText.alignment = UnityEngine.TextAnchor.MiddleCenter;
			_fallOffText.transform.SetParent(base.rectTransform, false);
			_fallOffText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_fallOffText.SetFontSize(22);
			_fallOffText.rectTransform.anchoredPosition = new UnityEngine.Vector2(170f, -23f);
			// The override below resizes the background together with the row.
			SetSize(512f, 136f);
		}

		/// <summary>
		/// Expects res to hold its children in the order CreateObjects makes them. _data stays
		/// unset until SetData runs.
		/// </summary>
		public void Duplicate(UnityEngine.RectTransform parent, UnityEngine.GameObject res)
		{
			_parent = parent;
			gameObject = res;
			rectTransform = res.GetComponent<UnityEngine.RectTransform>();
			base.rectTransform.SetParent(parent, false);
			int num = 0;
			UnityEngine.Transform transform = res.transform;
			_baseImage = new LegacyUIRawImage(transform.GetChild(num++).GetComponent<UnityEngine.UI.RawImage>());
			_lineImage = new LegacyUIRawImage(transform.GetChild(num++).GetComponent<UnityEngine.UI.RawImage>());
			_title = transform.GetChild(num++).GetComponent<CustomText>();
			_explanation = transform.GetChild(num++).GetComponent<CustomText>();
			_fallOffbase = new LegacyUIRawImage(transform.GetChild(num++).GetComponent<UnityEngine.UI.RawImage>());
			_fallOffText = transform.GetChild(num++).GetComponent<CustomText>();
		}

		public UnityEngine.RectTransform GetTransform()
		{
			return base.rectTransform;
		}

		public override void SetSize(float _width, float _height)
		{
			base.SetSize(_width, _height);
			_baseImage.SetSize(_width, _height);
		}

		public void SetNinePatchBorder(float l, float t, float r, float b)
		{
			_baseImage.SetNinePatchBorder(l, t, r, b);
		}

		/// <summary>
		/// For Fall settings the badge shows message 10056 on one texture cell when fallOffFlag is
		/// true, and 10057 on another cell when it is false. All other types hide the badge.
		/// </summary>
		public void SetData(UIHousingBlockSettingData data)
		{
			_title.text = data.title;
			_explanation.text = data.explanation;
			if (data.settingType == UIHousingBlockSettingData.SettingType.Fall)
			{
				_fallOffbase.SetActive(true);
				_fallOffText.SetActive(true);
				if (data.fallOffFlag)
				{
					_fallOffText.text = _message.housingNpcuiMessage.GetMessage(10056);
					_fallOffbase.SetUVPixel(586, 401, 52, 46);
				}
				else
				{
					_fallOffText.text = _message.housingNpcuiMessage.GetMessage(10057);
					_fallOffbase.SetUVPixel(642, 401, 52, 46);
				}
			}
			else
			{
				_fallOffbase.SetActive(false);
				_fallOffText.SetActive(false);
			}
			_data = data;
		}

		/// <summary>
		/// Hit-tests the screen point against the background, using the camera of the press. A hit
		/// returns the stored setting type, so SetData must have run first; a miss returns None.
		/// </summary>
		public UIHousingBlockSettingData.SettingType GetPushedButtonType(UnityEngine.EventSystems.PointerEventData e)
		{
			if (_baseImage.GetRectTransform().RectangleContainsScreenPoint(e.position, e.pressEventCamera))
			{
				return _data.settingType;
			}
			return UIHousingBlockSettingData.SettingType.None;
		}
	}
}
