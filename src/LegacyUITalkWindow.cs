/*
 * Builds a dialog box under the canvas: an empty RectTransform holding one centred raw-image
 * button. The button is skinned from a region of the shared common texture with nine-patch borders
 * and shows dark text left-aligned 50 units in. Size, line spacing and text all go through that
 * button. Destroy removes the whole object at once.
 */
namespace Briletro{
	public class LegacyUITalkWindow {

        public enum WindowType
        {                   
			Event,
			Market,
            LoginBonus,
			WebShop,
		}

        private UnityEngine.GameObject               _gameObject;
        private UnityEngine.RectTransform            _rectTransform;

		private WindowType windowType;

        public LegacyUIRawImageButton TalkWindowImageButton;

		public LegacyUITalkWindow(UICanvas uiCanvas,WindowType windowType,LegacyUICreator uiCreator) {
			this.windowType = windowType;
			this._gameObject = new UnityEngine.GameObject("UITalkWindow");
			this._rectTransform = _gameObject.AddComponent<UnityEngine.RectTransform>();
			this._rectTransform.SetParent(uiCanvas.canvasTransform.transform, false);
            // The texture is loaded before the button exists and is assigned to its base image
            // below.
            UnityEngine.Object resource = UIResource.getResource(UIPreset.GetCommonTexture());
			this.TalkWindowImageButton = new LegacyUIRawImageButton(uiCreator);
			this.TalkWindowImageButton.SetParent(this._rectTransform);
			this.TalkWindowImageButton.SetAnchor (RectTransformAnchor.Center);
			this.TalkWindowImageButton.baseImage.SetImage(resource);
			this.TalkWindowImageButton.baseImage.SetUVPixel(912,760,112,200);
			this.TalkWindowImageButton.baseImage.SetNinePatchBorder(52, 0, 52, 0);
			this.TalkWindowImageButton.SetTextColor(new UnityEngine.Color32(43, 31, 26, 0xff));
			this.TalkWindowImageButton.SetFontSize(29);
			this.TalkWindowImageButton.SetTextLineSpacing (1.85f);
			this.TalkWindowImageButton.SetTextAlignment(UnityEngine.TextAnchor.MiddleLeft);
			this.TalkWindowImageButton.SetTextPosition (new UnityEngine.Vector2(50, 0));
			switch(this.windowType) {
			case WindowType.Event:
				break;
			case WindowType.LoginBonus:
				break;
			case WindowType.Market:
				break;
			case WindowType.WebShop:
				break;
			}
		}

		public UnityEngine.RectTransform GetRectTransform() {
			return (this._rectTransform);
		}

		/// <summary>
		/// Gives the button, its image and its collider the same size so the visible box and the
		/// clickable area match.
		/// </summary>
		public void SetBackgroundImageSize(int width,int height) {
			this.TalkWindowImageButton.SetSize(width, height);
			this.TalkWindowImageButton.baseImage.SetSize(width, height);
			this.TalkWindowImageButton.SetColliderSize (width, height);
		}

		public void SetTextLineSpacing(float value) {
			this.TalkWindowImageButton.SetTextLineSpacing(value);
		}

		public void SetContentText(string contentText) {
			this.TalkWindowImageButton.SetText(contentText);
		}

		/// <summary>
		/// DestroyImmediate removes the root GameObject at once, together with the button parented
		/// under it, so the instance must not be used afterwards.
		/// </summary>
		public void Destroy() {
			UnityEngine.Object.DestroyImmediate(_gameObject);
		}
		public void SetActive(bool b)
		{
			_gameObject.SetActive(b);
		}
	}
}
