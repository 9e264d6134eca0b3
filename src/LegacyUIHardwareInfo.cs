/*
 * Shows a status panel with a clock, a battery gauge and a network indicator on one dark plate.
 * Update reads the local time and refreshes the clock and network once unscaled time passes
 * nextSyncTime, then schedules the next refresh 60 seconds later. The battery is updated on every
 * call because it keeps its own timers. All three are children of the plate, so moving or hiding
 * the plate moves or hides them too.
 */
using System;

using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// 端末情報
	/// 時計／電池残量／ネットワーク接続状態を表示する
	/// </summary>
	public class LegacyUIHardwareInfo
	{
		const float syncTime = 60.0f;				// 次回更新時間（単位:秒）

		LegacyUIRawImage _baseImage;
		LegacyUIFieldClock _clock;						// 中に時計
		LegacyUIBatteryInfo _battery;					// 中にバッテリー
		LegacyUINetworkConditionInfo _network;			// 中に電波


		/// <summary>
		/// Local time of the last refresh; it can trail the real clock by up to the 60-second
		/// interval.
		/// </summary>
		public DateTime dateTimeNow;

		/// <summary>
		/// Starts at 0, so the first Update refreshes at once.
		/// </summary>
		float nextSyncTime;

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public LegacyUIHardwareInfo(RectTransform parent, LegacyUICreator uiCreator)
		{

			_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_baseImage.SetParent(parent);
			_baseImage.SetAnchor(RectTransformAnchor.Center);
			_baseImage.SetImage(UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA));
			_baseImage.SetUVPixel(112, 0, 48, 48);
			_baseImage.SetNinePatchBorder(22, 0, 22, 0);
			_baseImage.SetColor(new Color32(23, 22, 16, 191));
			_baseImage.SetSize(168, 48);


			// 中の時計
			_clock = new LegacyUIFieldClock(_baseImage.GetRectTransform(), uiCreator);
			_clock.SetPosition(-14.0f, -3.0f);

			// 中の電池
			_battery = new LegacyUIBatteryInfo(_baseImage.GetRectTransform(), uiCreator);
			// Replaces the position the battery gave itself in its own constructor.
			_battery.SetPosition(16.0f, -3.0f);

			// 中の電波
			_network = new LegacyUINetworkConditionInfo(_baseImage.GetRectTransform(), uiCreator);
			_network.SetPosition(54.0f, -3.0f);
		}

		/// <summary>
		/// 破棄。
		/// </summary>
		public void Destroy()
		{
			// The children are destroyed first, then the plate they hang from.
			if (_clock != null) {
				_clock.Destroy();
				_clock = null;
			}

			if (_battery != null) {
				_battery.Destroy();
				_battery = null;
			}

			if (_network != null) {
				_network.Destroy();
				_network = null;
			}

			if (_baseImage != null) {
				_baseImage.Destroy();
				_baseImage = null;
			}
		}

		/// <summary>
		/// 更新。
		/// </summary>
		public void Update()
		{
			float currentTime = Time.unscaledTime;

			if (currentTime > nextSyncTime) {
				dateTimeNow = System.DateTime.Now;

				// 時計
				_clock.RecreateTimeImage(dateTimeNow.Hour, dateTimeNow.Minute);

				// 電波接続状態
				_network.UpdateNetworkInfo();

				nextSyncTime = currentTime + syncTime;
			}
			// 電池
			_battery.Update();
		}

		/// <summary>
		/// アクティブ状態設定。
		/// </summary>
		public void SetActive(bool b)
		{
			_baseImage.SetActive(b);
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
