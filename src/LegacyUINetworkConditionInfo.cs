/*
 * Shows the device's connection state as a gray base icon with a child overlay, both cut from one
 * texture, using values polled from Reachability and WifiManager. The constructor draws the
 * no-connection look and then refreshes the connection type. Each UpdateNetworkInfo refreshes the
 * connection type and then the Wi-Fi level. A type change swaps the base cell and shows or hides
 * the overlay, and on Wi-Fi the overlay is scaled by signal level.
 */
using UnityEngine;

namespace Briletro
{
	public class LegacyUINetworkConditionInfo
	{
		private enum NETWORK_TYPE
		{
			NONE,
			THIRD_GENERATION,
			FOURTH_GENERATION,
			WIFI
		}

		private const float WifiWidth = 36f;

		private const float WifiHeight = 28f;

		private const float FourthGWidth = 36f;

		private const float FourthGHeight = 28f;

		private const int WifiIntensityMax = 3;

		private LegacyUIRawImage _baseImage;

		private LegacyUIRawImage _conditionImage;

		private NETWORK_TYPE networkType;

		private int wifiIntensity;

		/// <summary>
		/// networkType starts as NONE, so the first refresh redraws only if a connection exists.
		/// The images set up here are therefore the look kept when there is none.
		/// </summary>
		public LegacyUINetworkConditionInfo(RectTransform parent, LegacyUICreator uiCreator)
		{
			Object resource = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);
			_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_baseImage.SetParent(parent);
			_baseImage.SetAnchor(RectTransformAnchor.Center);
			_baseImage.SetImage(resource);
			_baseImage.SetUVPixel(188, 0, 36, 28);
			_baseImage.SetSize(36f, 28f);
			_baseImage.SetColor(Color.gray);
			_conditionImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_conditionImage.SetParent(_baseImage.GetRectTransform());
			_conditionImage.SetAnchor(RectTransformAnchor.Bottom);
			_conditionImage.SetImage(resource);
			_conditionImage.SetUVPixel(188, 0, 36, 28);
			_conditionImage.SetSize(36f, 28f);
			_baseImage.SetPosition(57f, -1f);
			UpdateReachabilityStatus();
		}

		public void Destroy()
		{
			// The null checks let Destroy run more than once. After it, the update methods would
			// find null images.
			if (_conditionImage != null)
			{
				_conditionImage.Destroy();
				_conditionImage = null;
			}
			if (_baseImage != null)
			{
				_baseImage.Destroy();
				_baseImage = null;
			}
		}

		public void UpdateNetworkInfo()
		{
			UpdateReachabilityStatus();
			UpdateWifiLevel();
		}

		private void UpdateReachabilityStatus()
		{
			NETWORK_TYPE prevType = networkType;
			networkType = GetNetworkType();
			if (prevType != networkType)
			{
				Object resource = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);
				_baseImage.SetImage(resource);
				_conditionImage.SetImage(resource);
				// GetNetworkType never returns THIRD_GENERATION, so this branch is taken only for
				// ReachableViaWWAN.
				if (networkType == NETWORK_TYPE.THIRD_GENERATION || networkType == NETWORK_TYPE.FOURTH_GENERATION)
				{
					_conditionImage.SetActive(false);
					_baseImage.SetUVPixel(226, 0, 36, 28);
					_baseImage.SetSize(36f, 28f);
					_baseImage.SetColor(UIGlobal.IMAGE_COLOR_WHITE);
				}
				else
				{
					_conditionImage.SetActive(true);
					_conditionImage.SetAnchor(RectTransformAnchor.Bottom);
					_conditionImage.SetUVPixel(188, 0, 36, 28);
					_baseImage.SetUVPixel(188, 0, 36, 28);
					_baseImage.SetSize(36f, 28f);
					_baseImage.SetColor(Color.gray);
				}
				CreateIconImage();
			}
		}

		private void UpdateWifiLevel()
		{
			int prevIntensity = wifiIntensity;
			wifiIntensity = GetWifiLevel();
			if (prevIntensity != wifiIntensity)
			{
				CreateIconImage();
			}
		}

		private void CreateIconImage()
		{
			// The condition reduces to Wi-Fi only. The overlay grows with the level: at level 2 it
			// is 24 by about 18.7, and at level 0 it has zero size.
			if (networkType != NETWORK_TYPE.THIRD_GENERATION && networkType != NETWORK_TYPE.FOURTH_GENERATION && networkType == NETWORK_TYPE.WIFI)
			{
				float width = 36f * wifiIntensity / 3f;
				float height = 28f * wifiIntensity / 3f;
				_conditionImage.SetSize(width, height);
				// Raises the overlay by half its current height above its bottom anchor.
				_conditionImage.SetPosition(0f, _conditionImage.GetSize().y * 0.5f);
			}
		}

		private NETWORK_TYPE GetNetworkType()
		{
			NETWORK_TYPE result;
			switch (Reachability.GetStatus())
			{
			default:
				result = NETWORK_TYPE.NONE;
				break;
			case ReachabilityStatus.ReachableViaWWAN:
				result = NETWORK_TYPE.FOURTH_GENERATION;
				break;
			case ReachabilityStatus.ReachableViaWiFi:
				result = NETWORK_TYPE.WIFI;
				break;
			}
			return result;
		}

		private int GetWifiLevel()
		{
			// Caps the level at 3, so the overlay never grows past the base icon's 36 by 28.
			return Mathf.Min(WifiManager.GetLevel(), 3);
		}

		public void SetPosition(float x, float y)
		{
			// Moving the base also moves the overlay, because the overlay is its child.
			_baseImage.SetPosition(x, y);
		}
	}
}
