/*
 * Fits the root canvas to a reference resolution that is treated as landscape and swapped in
 * portrait. In world-space mode it resizes the canvas's sizeDelta when the screen size changes; in
 * other modes it sets the canvas scaleFactor. didChangeNotification fires when the recorded size
 * changes. SetCanvas must be called before Update, which is called repeatedly.
 */
using UnityEngine;

namespace Briletro
{
public class LegacyUICanvasAutorotation
{
	Canvas _canvas;
	RectTransform _canvasTransform;

	Vector2 _resolution = new Vector2 (800, 600);
	/// <summary>
	/// The last screen size in world-space mode or canvas size in other modes; resetting it to zero
	/// forces the next Update to recompute and notify.
	/// </summary>
	Vector2 _prevScreenSize = Vector2.zero;
	float _prevScaleFactor = 1.0f;

	public delegate void DidChangeNotificationCallback(LegacyUICanvasAutorotation sender);
	public DidChangeNotificationCallback didChangeNotification = null;

	public LegacyUICanvasAutorotation()
	{
	}

	public void SetResolution(Vector2 resolution)
	{
		_resolution = resolution;
		_prevScreenSize = Vector2.zero;
	}

	public Vector2 GetResolution()
	{
		return _resolution;
	}

	public bool IsLandscape(Vector2 size)
	{
        // A square size counts as landscape.
        return (size.x >= size.y);
    }
	
    public bool IsLandscape()
    {
        return IsLandscape(_prevScreenSize);
    }

	public void SetCanvas(Canvas canvas)
	{
		_canvas = canvas;
		_canvasTransform = _canvas.transform as RectTransform;
	}

	public Canvas GetCanvas()
	{
		return _canvas;
	}

	public Vector2 GetCanvasSize()
	{
		Vector2 size = _canvasTransform.sizeDelta;
		size.x += 1;
		size.y += 1;
		return size;
	}

	public void Update()
	{
		if (!_canvas.isRootCanvas) {
			return;
		}

		Vector2 screenSize = new Vector2(Screen.width, Screen.height);

		if (_canvas.renderMode == RenderMode.WorldSpace) {

			if (_prevScreenSize == screenSize) {
				return;
			}

			Vector2 size;

			// Example: an 800×600 resolution on a 1080×1920 screen gives a width of 600 and a
			// height of 1920 / 1080 × 600 ≈ 1066.7.
			if (screenSize.x < screenSize.y) {
				// 縦
				size.x = _resolution.y;
				size.y = ((screenSize.y / screenSize.x) * _resolution.y);
			} else {
				// 横
				size.x = _resolution.x;
				size.y = ((screenSize.y / screenSize.x) * _resolution.x);
			}

			_prevScreenSize = screenSize;

			SetScaleFactor(1.0f);

			_canvasTransform.sizeDelta = size;

			if (didChangeNotification != null) {
				didChangeNotification(this);
			}
		} else {

			float scaleFactor = 1.0f;
			
			if (screenSize.x < screenSize.y) {
				// Example: an 800×600 resolution on a 1080×1920 screen gives min(1080 / 600, 1920
				// / 800) = min(1.8, 2.4) = 1.8.
				scaleFactor = Mathf.Min((screenSize.x / _resolution.y), screenSize.y / _resolution.x);
			} else {
				scaleFactor = Mathf.Min((screenSize.x / _resolution.x), screenSize.y / _resolution.y);
			}

			Vector2 canvasSize = GetCanvasSize();

			SetScaleFactor(scaleFactor);

			// The canvas size is sampled before the new scale is set, and listeners are notified
			// only when it differs from the last recorded value.
			if (_prevScreenSize == canvasSize) {
				return;
			}

			_prevScreenSize = canvasSize;

			if (didChangeNotification != null) {
				didChangeNotification(this);
			}
		}
	}

	void SetScaleFactor(float scaleFactor)
	{
		// Skips writing an unchanged scale factor to the canvas.
		if (_prevScaleFactor == scaleFactor) {
			return;
		}

		_canvas.scaleFactor = scaleFactor;
		_prevScaleFactor = scaleFactor;
	}
}

}
