/*
 * Collects the widgets of one screen as public fields that start null and are assigned from
 * outside; the class itself only creates and removes their parent GameObject. Most adjustable
 * settings come in pairs: a slider-style widget and a _simple counterpart built from buttons or
 * scroll buttons. Shared page furniture sits beside them, such as the title, page dots, help
 * panels and alert. Nothing here checks which fields have been assigned.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// キャラクター作成画面の部品。CharacterCreateMain.Init が root の下に作り、各ページと
	/// CharacterCreateUtil がここから引く。Destroy で root ごと消す
	/// </summary>
	public class CharacterCreateMenuUI
	{
		/// <summary>
		/// The only object this class creates; it is non-null from construction until Destroy sets
		/// it back to null.
		/// </summary>
		public GameObject root;

		// ページ共通
		public LegacyUICharacterCreateTitle _title;
		public LegacyUICharacterCreateSideButtons _pageControl;
		public LegacyUIPageControl _pageDot;
		public LegacyUICharacterCreateHelp[] _helps;
		public LegacyUIAlertController _alert;
		public LegacyUIButton _exchangeButton;
		public LegacyUIButton _restoreButton;

		// 性別・プリセット・モード
		public LegacyUICharacterCreateButtons _genderWindow;
		public LegacyUICharacterCreateButtons _presetWindow;
		public Sprite _presetReloadImage;
		public LegacyUICharacterCreateButtons _modeSelectWindow;

		// 年齢・体型
		public LegacyUICharacterCreateSlider _ageWindow;
		public LegacyUICharacterCreateButtons _simpleAgeWindow;
		public LegacyUICharacterCreateSquareSlider _shapeWindow;
		public LegacyUICharacterCreateBodyShape _bodyShapeDisplay;
		public LegacyUICharacterCreateSlider _breastSizeWindow;
		public LegacyUICharacterCreateButtons _simpleBreastSizeWindow;
		public LegacyUICharacterCreateSlider _muscleMassWindow;
		public LegacyUICharacterCreateButtons _simpleMuscleMassWindow;
		public LegacyUICharacterCreateSliders _skinColorWindow;
		public LegacyUIScrollButtons _simpleSkinColorWindow;

		// 髪
		public LegacyUICharacterCreateSliders _hairColorWindow;
		public LegacyUIScrollButtons _simpleHairColorWindow;
		public LegacyUICharacterCreateSliders _hairSubColorWindow;
		public LegacyUIScrollButtons _simpleHairSubColorWindow;
		public LegacyUICharacterCreateSliders _hairShadeAddColorWindow;
		public LegacyUIScrollButtons _simpleHairShadeAddColorWindow;
		public LegacyUICharacterCreateSliders _hairAdjustWindow;

		// 顔の詳細
		public LegacyUICharacterCreateButtons _detailWindow;
		public LegacyUICharacterCreateButtons _detail1Window;
		public LegacyUICharacterCreateButtons _detail2Window;
		public LegacyUICharacterCreateSliders _leftEyeColorWindow;
		public LegacyUIScrollButtons _simpleLeftEyeColorWindow;
		public LegacyUICharacterCreateSliders _rightEyeColorWindow;
		public LegacyUIScrollButtons _simpleRightEyeColorWindow;
		public LegacyUIButton _oddEyeOnOffButton;
		public LegacyUIButton _leftSideOddEyeButton;
		public LegacyUIButton _rightSideOddEyeButton;
		public LegacyUICharacterCreateSliders _eyeSizeWindow;
		public LegacyUICharacterCreateSquareSlider _eyePositionWindow;
		public LegacyUICharacterCreateSliders _eyebrowShapeWindow;
		public LegacyUICharacterCreateSliders _eyebrowColorWindow;
		public LegacyUIScrollButtons _simpleEyebrowColorWindow;
		public LegacyUICharacterCreateSliders _noseShapeWindow;
		public LegacyUICharacterCreateSliders _noseAdjustWindow;
		public LegacyUICharacterCreateSliders _mouthAdjustWindow;

		// ボイス・名前・確認
		public LegacyUICharacterCreateButtons _voiceSelectWindow;
		public LegacyUICharacterCreateName _nameWindow;
		public LegacyUIButton _finalConfirmWindow;

		public CharacterCreateMenuUI(Transform parent)
		{
			root = new GameObject("CharacterCreateMenu");
			// With worldPositionStays false the new object keeps identity local position, rotation
			// and scale, so it takes on the parent's pose and layout instead of staying at the
			// world origin.
			root.transform.SetParent(parent, false);
		}

		public void Destroy()
		{
			// Unity defers the removal to the end of the current frame and takes every child with
			// it; the widget fields are not cleared here and go on referencing those objects.
			Object.Destroy(root);
			// Clearing root means nothing in this object keeps pointing at the destroyed menu
			// object.
			root = null;
		}
	}
}
