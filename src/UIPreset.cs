/*
 * Holds the look chosen for the UI: Initialize sets the preset type and, from it, the common and
 * localized texture slots and the normal text colour, which the getters then return. The other
 * getters and SetPopupButtonUV branch on the same stored type, so Initialize must run before them
 * for the text colour to be set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	public static class UIPreset
	{
		public enum PresetType : int
		{
			Type1 = 0,
			Type2,
		}

		public const float Alpha100 = 1.0f;
		public const float Alpha75 = 0.75f;
		public const float Alpha50 = 0.5f;
		public const float Alpha25 = 0.25f;

		private static readonly Color NormalTextColorWhite = new Color32(255, 255, 255, 255);
		private static readonly Color NormalTextColorBlack = new Color32(49, 49, 49, 255);
		private static readonly Color InvalidTextColor = new Color(0.5f, 0.5f, 0.5f);

		public static readonly Color ButtonYesColor = new Color32(255, 180, 150, 255);
		public static readonly Color ButtonNoColor = new Color32(150, 190, 255, 255);

		public static readonly Color ImageColorWhite = new Color32(255, 253, 236, 255);
		public static readonly Color ImageColorBlack = new Color32(23, 22, 16, 255);
		public static readonly Color ImageColorOrange = new Color32(255, 153, 0, 255);

		/// <summary>
		/// Initialize resets this to Type1 on every call.
		/// </summary>
		private static PresetType _presetType = PresetType.Type1;
		/// <summary>
		/// Default Color, all components zero, until Initialize assigns it.
		/// </summary>
		private static Color _normalTextColor;

		private static UIResource.NUM _commonTexture = UIResource.NUM.LOGO_RES_START;
		private static UIResource.NUM _localizeTexture = UIResource.NUM.LOGO_BISHAMON;

		public static void Initialize()
		{
			_presetType = PresetType.Type1;

			if(_presetType == PresetType.Type2) {
				_commonTexture = UIResource.NUM.TITLE_COMMON_3;
				_localizeTexture = UIResource.NUM.TITLE_COMMON_LOCALIZE_3;
				_normalTextColor = NormalTextColorWhite;
			} else {
				_commonTexture = UIResource.NUM.LOGO_RES_START;
				_localizeTexture = UIResource.NUM.LOGO_BISHAMON;
				_normalTextColor = NormalTextColorBlack;
			}
		}

		public static PresetType GetPresetType()
		{
			return _presetType;
		}

		public static UIResource.NUM GetCommonTexture()
		{
			return _commonTexture;
		}

		public static UIResource.NUM GetLocalizeTexture()
		{
			return _localizeTexture;
		}

		/// <summary>
		/// Type2 draws popup buttons from the alpha title illustration instead of the common
		/// texture.
		/// </summary>
		public static UIResource.NUM GetPopupButtonTexture()
		{
			if(_presetType == PresetType.Type2) {
				return UIResource.NUM.TITLE_ILLUST_ALPHA;
			}
			return _commonTexture;
		}

		public static Color GetNormalTextColor()
		{
			return _normalTextColor;
		}

		public static Color GetInvalidTextColor()
		{
			if(_presetType == PresetType.Type2) {
				// Type1 returns the normal colour, so invalid text only looks different in Type2.
				return InvalidTextColor;
			}
			return _normalTextColor;
		}

		/// <summary>
		/// Sets the UV rectangle and nine-patch border of the given image to the values for the
		/// current preset.
		/// </summary>
		public static void SetPopupButtonUV(ref LegacyUIRawImage image)
		{
			if(_presetType == PresetType.Type2)
			{
				image.SetUVPixel(112, 0, 48, 48);
				image.SetNinePatchBorder(22, 0, 22, 0);
			}
			else {
				image.SetUVPixel(512, 352, 56, 48);
				image.SetNinePatchBorder(24, 0, 24, 0);
			}
		}

		public static UIResource.NUM GetTargetButtonTexture()
		{
			if(_presetType == PresetType.Type2) {
				return UIResource.NUM.TITLE_ILLUST_ALPHA;
			}
			return _commonTexture;
		}

		/// <summary>
		/// Tint for button images: near-black in Type2, untinted white otherwise.
		/// </summary>
		public static Color GetButtonNormalColor()
		{
			if(_presetType == PresetType.Type2) {
				return ImageColorBlack;
			}
			return Color.white;
		}

		public static Color32 GetYesColor()
		{
			Color32 color = ButtonYesColor;
			if(_presetType == PresetType.Type2) {
				// 191 of 255 is about 0.75 opacity, matching Alpha75; otherwise the Color to
				// Color32 conversion keeps alpha 255.
				color.a = 191;
			}
			return color;
		}

		public static Color32 GetNoColor()
		{
			Color32 color = ButtonNoColor;
			if(_presetType == PresetType.Type2) {
				color.a = 191;
			}
			return color;
		}
	}
}
