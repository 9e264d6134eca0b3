/*
 * Draws a small battery gauge made of three images: a gray nine-patch shell, a fill image anchored
 * to the shell's bottom whose height tracks BatteryManager.GetLevel, and a charge icon shown only
 * while BatteryManager reports Charging. The fill and the icon are children of the shell, so
 * SetPosition moves all three together. Update is meant to be called every frame. It checks the
 * charge status once every 101 calls and reads the level at most once per 60 seconds of unscaled
 * time.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	public class LegacyUIBatteryInfo
	{

		float Width = 12;
		float Height = 22;
		const float _syncTime = 60.0f;

		LegacyUIRawImage _baseImage;
		LegacyUIRawImage _remainingImage;
		LegacyUIRawImage _voltImage;

		int _percentage;

		/// <summary>
		/// Counts Update calls; the status check fires once the count passes 100, so once every 101
		/// calls, and then the count resets to 0.
		/// </summary>
		int _voltUpdateCount = 0;

		/// <summary>
		/// Starts at 0, so the first Update after construction reads the battery level at once.
		/// </summary>
		float _nextSyncTime;

		public LegacyUIBatteryInfo(RectTransform parent, LegacyUICreator uiCreator)
		{

			UnityEngine.Object titleIllustRes = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);
			UnityEngine.Object logoResStart = UIResource.getResource(UIResource.NUM.LOGO_RES_START);

			// Battery base
			_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_baseImage.SetParent(parent);
			_baseImage.SetAnchor(RectTransformAnchor.Center);
			_baseImage.SetImage(titleIllustRes);
			_baseImage.SetUVPixel(190, 32, 12, 12);
			_baseImage.SetNinePatchBorder(0, 1, 0, 1);
			_baseImage.SetSize(Width, Height);
			_baseImage.SetColor(UnityEngine.Color.gray);

			// Battery remaining
			_remainingImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_remainingImage.SetParent(_baseImage.GetRectTransform());
			_remainingImage.SetAnchor(RectTransformAnchor.Bottom);
			_remainingImage.SetImage(titleIllustRes);
			_remainingImage.SetUVPixel(190, 32, 12, 12);
			_remainingImage.SetNinePatchBorder(0, 1, 0, 1);
			_remainingImage.SetSize(Width, Height);

			// Volt
			_voltImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			_voltImage.SetParent(_baseImage.GetRectTransform());
			_voltImage.SetImage(logoResStart);
			_voltImage.SetUVPixel(776, 72, 16, 16);
			_voltImage.SetSize(16, 16);
			// Stays hidden until Update sees a Charging status.
			_voltImage.SetActive(false);

			_baseImage.SetPosition(15.0f, -2);
		}

		/// <summary>
		/// 破棄
		/// </summary>
		public void Destroy()
		{
			if (_remainingImage != null) {
				_remainingImage.Destroy();
				_remainingImage = null;
			}

			if (_remainingImage != null) {
				_remainingImage.Destroy();
				_remainingImage = null;
			}

			if (_baseImage != null) {
				_baseImage.Destroy();
				_baseImage = null;
			}
		}

		public void Update()
		{
			_voltUpdateCount++;
			if (_voltUpdateCount > 100) {
				switch (BatteryManager.GetStatus()) {
					case BatteryStatus.Charging: // Charge中
						{
							if (_voltImage.IsActive() == false) {
								_voltImage.SetActive(true);
							}
						}
						break;

					default :
						if (_voltImage.IsActive() == true) {
							_voltImage.SetActive(false);				// Charge中でない場合、かつ、UIが表示状態なら
						}
						break;

				}
				_voltUpdateCount = 0;
			}

			float currentTime = Time.unscaledTime;
			if (currentTime > _nextSyncTime) {
				int percent = BatteryManager.GetLevel();
				if (_percentage != percent) {
					_percentage = percent;
					// The fill height is proportional to the level; at 50 percent, 22 * 50 / 100
					// gives 11.
					float currentHeight = (Height * _percentage / 100);
					_remainingImage.SetSize(Width, currentHeight);
					// Offsets the fill by half its new height from its bottom anchor; an 11-high
					// fill is placed at y 5.5.
					_remainingImage.SetPosition(0, _remainingImage.GetSize().y * 0.5f);
				}

				_nextSyncTime = currentTime + _syncTime;
			}
		}

		/// <summary>
		/// 位置設定。
		/// </summary>
		public void SetPosition(float x, float y)
		{
			_baseImage.SetPosition(x, y);
		}
	}

}
