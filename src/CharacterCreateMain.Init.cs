/*
 * Builds the character creation screen and its models, then drives the parts of it that do not
 * belong to a single page. Init loads the messages, creates every window from prefabs through
 * CreateView and the helpers built on it, and builds the male and female base and preset models
 * from resources taken in load order. Open then picks the first page from the boot type. Tap,
 * mouse and detail-page handlers read and write the shared _menuUI windows, the current face, hair
 * and colour windows and _editModel. Init must run before any of the other methods, because they
 * all use the windows and models it creates.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
	/// <summary>
	/// キャラクター作成: 画面とモデルの組み立て (Init)、開始ページ (Open)、背景タップ、マウス操作、
	/// 顔・髪の変更後の反映、詳細ページの項目切り替え
	/// </summary>
	public partial class CharacterCreateMain : IScene
	{
		// 通常モードで通るページの順 (体型のページを飛ばす)
		private static readonly CharacterCreateMode[] NormalModeTable = {
			CharacterCreateMode.Gender, CharacterCreateMode.Preset, CharacterCreateMode.ModeSelect, CharacterCreateMode.Age, CharacterCreateMode.Face,
			CharacterCreateMode.Hair, CharacterCreateMode.Detail, CharacterCreateMode.Detail1, CharacterCreateMode.Detail2, CharacterCreateMode.Voice, CharacterCreateMode.NameInput, CharacterCreateMode.FinalConfirm };
		// 既にいるキャラクターの見た目の変更 (美容院・パートナーのコーディネート): 性別・プリセット・名前のページは無い
		private static readonly CharacterCreateMode[] PartnerNormalModeTable = {
			CharacterCreateMode.ModeSelect, CharacterCreateMode.Age, CharacterCreateMode.Face,
			CharacterCreateMode.Hair, CharacterCreateMode.Detail, CharacterCreateMode.Detail1, CharacterCreateMode.Detail2, CharacterCreateMode.Voice, CharacterCreateMode.FinalConfirm };
		/// <summary>
		/// Identical to PartnerNormalModeTable except that the Shape page is inserted between Age
		/// and Face.
		/// </summary>
		private static readonly CharacterCreateMode[] PartnerExtensionModeTable = {
			CharacterCreateMode.ModeSelect, CharacterCreateMode.Age, CharacterCreateMode.Shape, CharacterCreateMode.Face,
			CharacterCreateMode.Hair, CharacterCreateMode.Detail, CharacterCreateMode.Detail1, CharacterCreateMode.Detail2, CharacterCreateMode.Voice, CharacterCreateMode.FinalConfirm };

		private int prevVoiceId;
		/// <summary>
		/// Mouse position from the previous UpdateMouse call; the right-button drag rotates the
		/// model by the difference from it.
		/// </summary>
		private Vector3 _prevMousePosition;

		private Object Res(CharacterCreateResourceType type)
		{
			// The enum value is used directly as the index into _resources, so each
			// CharacterCreateResourceType member must match the slot that resource was loaded
			// into.
			return _resources.GetResource((int)type).GetResource();
		}

		// プレハブを root の下に複製し、子にボタンのプレハブを count 個並べてから部品を付ける
		private T CreateView<T>(CharacterCreateResourceType prefab, string name, int count) where T : Component
		{
			// Parenting with worldPositionStays false keeps the prefab's local layout under the
			// canvas root instead of preserving its world placement.
			var go = (GameObject)Object.Instantiate(Res(prefab));
			go.name = name;
			go.transform.SetParent(_menuUI.root.transform, false);
			var buttonPrefab = Res(CharacterCreateResourceType.PrefabButton);
			for (int i = 0; i < count; i++) {
				var child = (GameObject)Object.Instantiate(buttonPrefab);
				child.transform.SetParent(go.transform, false);
			}
			// The component comes from the cloned root, so the prefab must carry a T on its top
			// object, or view is null.
			var view = go.GetComponent<T>();
			// Every view starts hidden, and callers that need it on screen at once activate it
			// themselves, as Init does for the title, page control and page dots.
			go.SetActive(false);
			return view;
		}

		/// <summary>
		/// Needs every child to carry a LegacyUIButton. Each button's view tag is set to its child
		/// index, so one shared click callback can tell the buttons apart; with a null click the
		/// buttons get no handler here.
		/// </summary>
		private LegacyUIButton[] ChildButtons(Component view, LegacyUIControl.PointerUpInsideCallback click)
		{
			var buttons = new LegacyUIButton[view.transform.childCount];
			for (int i = 0; i < buttons.Length; i++) {
				buttons[i] = view.transform.GetChild(i).GetComponent<LegacyUIButton>();
				buttons[i].SetViewTag(i);
				buttons[i].pointerUpInside = click;
			}
			return buttons;
		}

		private LegacyUICharacterCreateButtons CreateButtons(string name, int count, LegacyUIControl.PointerUpInsideCallback click)
		{
			var window = CreateView<LegacyUICharacterCreateButtons>(CharacterCreateResourceType.PrefabLabelButton, name, count);
			window.buttons = ChildButtons(window, click);
			// -1 means no button is selected, which DetailPagePanels and ShowDetailView treat as
			// having no panel to show.
			window.SetSelectIndex(-1);
			return window;
		}

		private LegacyUIScrollButtons CreateScrollButtons(string name, int count, LegacyUIScrollView.PointerUpInsideCallback click)
		{
			// ボタンは Awake が作ったスクロールの中身に並べる (ドラッグ領域がタップをボタンへ渡し、ボタンを押しても同じ)
			var window = CreateView<LegacyUIScrollButtons>(CharacterCreateResourceType.PrefabButtonScroll, name, 0);
			var buttonPrefab = Res(CharacterCreateResourceType.PrefabButton);
			window.buttons = new LegacyUIButton[count];
			for (int i = 0; i < count; i++) {
				window.buttons[i] = ((GameObject)Object.Instantiate(buttonPrefab)).GetComponent<LegacyUIButton>();
				// click.Invoke converts the scroll view's callback into the button's callback
				// type, so every button calls the same handler.
				window.buttons[i].pointerUpInside = click.Invoke;
				window.AddView(window.buttons[i]);
			}
			// 矢印とスクロールバーは作成画面の画像から (InitButtons の InitList が使う)
			window.CreateScrollArrows(Res(CharacterCreateResourceType.TexCreate), _uiCreator);
			window.CreateScrollbar(Res(CharacterCreateResourceType.TexCreate), _uiCreator);
			CharacterCreateUtil.InitButtons(window, count, click, null);
			window.SetSelectIndex(-1);
			return window;
		}

		// 色のスライダーは 0..360 (色相・彩度・明度・光沢、CharacterCreateUtil の乱数と SelectColorSlider が /360 で読む)
		private LegacyUICharacterCreateSliders CreateSliders(string name, int count, LegacyUISlider.ValueChangedCallback changed, LegacyUIControl.PointerUpInsideCallback restore, float min = -100, float max = 100)
		{
			// The outer container comes from the same slider prefab with no buttons. Each row is a
			// separate slider view, reparented under it and switched on, because CreateView always
			// returns views inactive.
			var window = CreateView<LegacyUICharacterCreateSliders>(CharacterCreateResourceType.PrefabSlider, name, 0);
			window.sliders = new LegacyUICharacterCreateSlider[count];
			for (int i = 0; i < count; i++) {
				window.sliders[i] = CreateView<LegacyUICharacterCreateSlider>(CharacterCreateResourceType.PrefabSlider, name + i, 0);
				window.sliders[i].transform.SetParent(window.transform, false);
				window.sliders[i].gameObject.SetActive(true);
			}
			// Ranges default to -100..100 for shape and adjustment sliders. Every slider also gets
			// OnClickExchange and the given restore handler.
			CharacterCreateUtil.InitSliders(window, min, max, changed, OnClickExchange, restore);
			return window;
		}

		private LegacyUICharacterCreateSlider CreateSlider(string name, float min, float max, LegacyUISlider.ValueChangedCallback changed)
		{
			var window = CreateView<LegacyUICharacterCreateSlider>(CharacterCreateResourceType.PrefabSlider, name, 0);
			window.slider.SetRange(min, max);
			// A step of 1 keeps the single slider on whole numbers, for example the age slider
			// moves through -100, -99 … 100.
			window.slider.SetStep(1);
			window.slider.valueChanged = changed;
			return window;
		}

		private LegacyUICharacterCreateSquareSlider CreateSquareSlider(string name, LegacyUISquareSlider.ValueChangedCallback changed)
		{
			var window = CreateView<LegacyUICharacterCreateSquareSlider>(CharacterCreateResourceType.PrefabSquareSlider, name, 0);
			window.slider.valueChanged = changed;
			return window;
		}

		/// <summary>
		/// The order matters. The message table is loaded first because the body shape display and
		/// the colour slider captions read it, and the menu UI is created before any CreateView
		/// call because views are parented to its root.
		/// </summary>
		private void Init()
		{
			_message = new Message();
			_message.Load(Res(CharacterCreateResourceType.BinMessage));

			// All windows below are parented under this menu UI's root on the canvas fetched here.
			_menuUI = new CharacterCreateMenuUI(UICanvasManager.getInstance().getCanvas(28).canvasTransform);
			var ui = _menuUI;
			ui._title = CreateView<LegacyUICharacterCreateTitle>(CharacterCreateResourceType.PrefabLabelButton, "Title", 0);
			ui._title.CreateObjects(_uiCreator);
			ui._title.gameObject.SetActive(true);
			ui._pageControl = CreateView<LegacyUICharacterCreateSideButtons>(CharacterCreateResourceType.PrefabButton, "PageControl", LegacyUICharacterCreateSideButtons.ButtonCount);
			// The side buttons get no click handler here; InitSideButtons attaches the handlers,
			// including OnClickCursor.
			ui._pageControl.buttons = ChildButtons(ui._pageControl, null);
			CharacterCreateUtil.InitSideButtons(ui._pageControl, null, OnClickCursor);
			ui._pageControl.gameObject.SetActive(true);
			ui._pageDot = CreateView<LegacyUIPageControl>(CharacterCreateResourceType.PrefabPageDot, "PageDot", 0);
			ui._pageDot.gameObject.SetActive(true);
			ui._helps = new[] { CreateView<LegacyUICharacterCreateHelp>(CharacterCreateResourceType.PrefabLabelButton, "Help0", 0),
				CreateView<LegacyUICharacterCreateHelp>(CharacterCreateResourceType.PrefabLabelButton, "Help1", 0) };
			ui._alert = CreateView<LegacyUIAlertController>(CharacterCreateResourceType.PrefabAlert, "Alert", 0);
			ui._exchangeButton = CreateView<LegacyUIButton>(CharacterCreateResourceType.PrefabButton, "Exchange", 0);
			ui._exchangeButton.pointerUpInside = OnClickExchange;
			ui._restoreButton = CreateView<LegacyUIButton>(CharacterCreateResourceType.PrefabButton, "Restore", 0);
			ui._restoreButton.pointerUpInside = OnClickRestore;

			ui._genderWindow = CreateButtons("Gender", 2, OnClickGender);
			ui._presetWindow = CreateButtons("Preset", 4, OnClickPreset);
			ui._presetReloadImage = ui._presetWindow.buttons[3].GetComponent<Sprite>();
			ui._modeSelectWindow = CreateButtons("ModeSelect", 2, OnClickModeSelect);
			// Unlike the other button windows, mode select starts with its first button selected
			// instead of none.
			ui._modeSelectWindow.SetSelectIndex(0);

			// This default avatar is used only for its array lengths, which decide how many hair
			// adjust, eyebrow shape and nose shape sliders are built.
			var avatar = new HumanAvatarData();
			ui._ageWindow = CreateSlider("Age", -100, 100, OnValueChangedAge);
			ui._simpleAgeWindow = CreateButtons("SimpleAge", 3, OnClickSimpleAge);
			ui._shapeWindow = CreateSquareSlider("Shape", OnValueChangedShape);
			ui._bodyShapeDisplay = CreateView<LegacyUICharacterCreateBodyShape>(CharacterCreateResourceType.PrefabLabelButton, "BodyShape", 0);
			ui._bodyShapeDisplay.CreateObjects(_uiCreator);
			ui._bodyShapeDisplay.SetMessage(_message);
			ui._breastSizeWindow = CreateSlider("BreastSize", -100, 100, OnValueChangedBreastSize);
			ui._simpleBreastSizeWindow = CreateButtons("SimpleBreastSize", 3, OnClickSimpleBreastSize);
			ui._muscleMassWindow = CreateSlider("MuscleMass", -100, 100, OnValueChangedMuscleMass);
			ui._simpleMuscleMassWindow = CreateButtons("SimpleMuscleMass", 3, OnClickSimpleMuscleMass);
			ui._skinColorWindow = CreateSliders("SkinColor", (int)CharacterCreateColorSliderType.Max, OnValueChangedSkinColor, OnClickSkinColorRestore, 0, 360);
			ui._simpleSkinColorWindow = CreateScrollButtons("SimpleSkinColor", CharacterCreateConstant.SkinColors.Length, OnClickSimpleSkinColor);

			ui._hairColorWindow = CreateSliders("HairColor", (int)CharacterCreateColorSliderType.Max, OnValueChangedHairColor, OnClickHairColorRestore, 0, 360);
			ui._simpleHairColorWindow = CreateScrollButtons("SimpleHairColor", CharacterCreateConstant.HairColors.Length, OnClickSimpleHairColor);
			ui._hairSubColorWindow = CreateSliders("HairSubColor", (int)CharacterCreateColorSliderType.Max, OnValueChangedHairSubColor, OnClickHairSubColorRestore, 0, 360);
			ui._simpleHairSubColorWindow = CreateScrollButtons("SimpleHairSubColor", CharacterCreateConstant.HairSubColors.Length, OnClickSimpleHairSubColor);
			ui._hairShadeAddColorWindow = CreateSliders("HairShadeAddColor", 3, OnValueChangedHairShadeAddColor, OnClickHairShadeAddColorRestore, 0, 360);
			ui._simpleHairShadeAddColorWindow = CreateScrollButtons("SimpleHairShadeAddColor", CharacterCreateConstant.HairShadeAddColors.Length, OnClickSimpleHairShadeAddColor);
			// The adjustment and shape sliders use the default -100..100 range, while the colour
			// windows above pass 0..360.
			ui._hairAdjustWindow = CreateSliders("HairAdjust", avatar.hairAdjusts.Length, OnValueChangedHairAdjust, OnClickHairAdjustRestore);

			ui._detailWindow = CreateButtons("Detail", (int)CharacterCreateDetailMode.Max, OnClickDetail);
			ui._detail1Window = CreateButtons("Detail1", (int)CharacterCreateDetail1Mode.Max, OnClickDetail1);
			ui._detail2Window = CreateButtons("Detail2", (int)CharacterCreateDetail2Mode.Max, OnClickDetail2);
			ui._leftEyeColorWindow = CreateSliders("LeftEyeColor", (int)CharacterCreateColorSliderType.Max, OnValueChangedLeftEyeColor, OnClickEyeColorRestore, 0, 360);
			ui._simpleLeftEyeColorWindow = CreateScrollButtons("SimpleLeftEyeColor", CharacterCreateConstant.EyeColors.Length, OnClickSimpleLeftEyeColor);
			ui._rightEyeColorWindow = CreateSliders("RightEyeColor", (int)CharacterCreateColorSliderType.Max, OnValueChangedRightEyeColor, OnClickEyeColorRestore, 0, 360);
			ui._simpleRightEyeColorWindow = CreateScrollButtons("SimpleRightEyeColor", CharacterCreateConstant.EyeColors.Length, OnClickSimpleRightEyeColor);
			ui._oddEyeOnOffButton = CreateView<LegacyUIButton>(CharacterCreateResourceType.PrefabButton, "OddEye", 0);
			ui._oddEyeOnOffButton.pointerUpInside = OnClickOddEyeEnable;
			ui._leftSideOddEyeButton = CreateView<LegacyUIButton>(CharacterCreateResourceType.PrefabButton, "LeftSideOddEye", 0);
			ui._leftSideOddEyeButton.pointerUpInside = OnClickLeftSideOddEye;
			ui._rightSideOddEyeButton = CreateView<LegacyUIButton>(CharacterCreateResourceType.PrefabButton, "RightSideOddEye", 0);
			ui._rightSideOddEyeButton.pointerUpInside = OnClickRightSideOddEye;
			ui._eyeSizeWindow = CreateSliders("EyeSize", 2, OnValueChangedEyeSize, OnClickEyeSizeRestore);
			ui._eyePositionWindow = CreateSquareSlider("EyePosition", OnValueChangedEyePosition);
			ui._eyebrowShapeWindow = CreateSliders("EyebrowShape", avatar.eyebrowShapes.Length, OnValueChangedEyebrowShape, OnClickEyebrowShapeRestore);
			ui._eyebrowColorWindow = CreateSliders("EyebrowColor", (int)CharacterCreateColorSliderType.Max, OnValueChangedEyebrowColor, OnClickEyebrowColorRestore, 0, 360);
			ui._simpleEyebrowColorWindow = CreateScrollButtons("SimpleEyebrowColor", CharacterCreateConstant.EyebrowColors.Length, OnClickSimpleEyebrowColor);
			ui._noseShapeWindow = CreateSliders("NoseShape", avatar.noseShapes.Length, OnValueChangedNoseShape, OnClickNoseShapeRestore);
			ui._noseAdjustWindow = CreateSliders("NoseAdjust", 2, OnValueChangedNoseAdjust, OnClickNoseAdjustRestore);
			ui._mouthAdjustWindow = CreateSliders("MouthAdjust", 2, OnValueChangedMouthAdjust, OnClickMouthAdjustRestore);

			// The voice button count comes from the male sample voice table and is used for both
			// genders.
			ui._voiceSelectWindow = CreateButtons("Voice", CharacterCreateConstant.SampleVoiceNumMale.Length, OnClickVoice);
			ui._nameWindow = CreateView<LegacyUICharacterCreateName>(CharacterCreateResourceType.PrefabNamePlate, "Name", 0);
			ui._nameWindow.button.pointerUpInside = OnClickNameOK;
			ui._nameWindow.textField.editingChanged = OnEditingChangedTextField;
			ui._nameWindow.textField.editingDidBegin = OnEditingDidBeginTextField;
			// Pressing return in the name field goes through the same SelectNameOK path as the OK
			// button handler.
			ui._nameWindow.textField.shouldReturn = SelectNameOK;
			ui._nameWindow.inputView.SetTextField(ui._nameWindow.textField);
			ui._nameWindow.softwareKeyboard = new SoftwareKeyboard();
			ui._finalConfirmWindow = CreateView<LegacyUIButton>(CharacterCreateResourceType.PrefabButton, "FinalConfirm", 0);
			ui._finalConfirmWindow.pointerUpInside = OnClickFinalConfirmOK;
			// 色のスライダーの見出し: 色相・彩度・明度・光沢 (髪の影は三本)
			foreach (var colorWindow in new[] { ui._skinColorWindow, ui._hairColorWindow, ui._hairSubColorWindow, ui._hairShadeAddColorWindow, ui._leftEyeColorWindow, ui._rightEyeColorWindow, ui._eyebrowColorWindow }) {
				// Captions are taken from consecutive message numbers starting at hue, so slider i
				// gets message HUE + i. The three-slider hair shade window therefore shows only
				// the first three captions.
				for (int i = 0; i < colorWindow.sliders.Length; i++) colorWindow.sliders[i].SetText("", "", _message.GetMessage(CharacterCreateMsgNo.CREATE_MSG_COLOR_HUE + i));
			}
			// 色の項目は初めはスライダーで出る (入れ替えボタンで色の一覧と替わる)
			_currentSkinColorWindow = ui._skinColorWindow;
			// These current-window fields are what DetailViews and the other view lists show; the
			// ?? fallbacks there cover the case where a field is null.
			_currentHairColorWindow = ui._hairColorWindow;
			_currentHairSubColorWindow = ui._hairSubColorWindow;
			_currentHairShadeAddColorWindow = ui._hairShadeAddColorWindow;
			_currentEyeColorWindow = ui._leftEyeColorWindow;
			_currentEyebrowColorWindow = ui._eyebrowColorWindow;

			// 背景とモデルのタップ・ドラッグ
			var mainArea = CreateView<LegacyUIView>(CharacterCreateResourceType.PrefabRawImageScroll, "MainArea", 0);
			mainArea.gameObject.SetActive(true);
			// One full-screen area feeds both gesture recognisers: the main one handles background
			// taps, and the model one handles drags routed to OnDragModel.
			_mainAreaGesture.SetView(mainArea);
			_modelAreaGesture.SetView(mainArea);
			_modelAreaGesture.drag = OnDragModel;
			// Both gestures start disabled, so the background and model cannot be tapped or
			// dragged until they are switched on.
			SetMainAreaGestureEnabled(false);
			SetModelGestureEnabled(false);

			_charaCamera = new CharacterCreateCamera(CameraManager.Camera);

			// 性別ごとの部品を読み込み順 (CharacterCreateResources.loadStart) に引く
			var res = _characterCreateResources;
			// Skips the fixed resource slots plus every face and hair prefab slot to reach the
			// first animation resource. For example, with 2 male and 3 female faces and no hairs,
			// the first animation would be at Max + 5.
			int start = (int)CharacterCreateResourceType.Max + res.maleFaces.Count + res.femaleFaces.Count + res.maleHairs.Count + res.femaleHairs.Count
				+ res.maleFrontHairs.Count + res.femaleFrontHairs.Count + res.maleBackHairs.Count + res.femaleBackHairs.Count + res.maleAddHairs.Count + res.femaleAddHairs.Count;
			var male = new CharaCreateParam { animationGroup = CharacterCreateConstant.AnimationGroups, animationNames = CharacterCreateConstant.MaleAnimationNames };
			var female = new CharaCreateParam { animationGroup = CharacterCreateConstant.AnimationGroups, animationNames = CharacterCreateConstant.FemaleAnimationNames };
			// start is passed by ref through every list builder, so the order of these calls is
			// tied to the order the resources were laid out in; swapping two lines would give a
			// list another list's resources.
			male.animations = CharacterCreateUtil.CreateAnimationList(CharacterCreateConstant.MaleAnimationNames, ref start, _resources);
			female.animations = CharacterCreateUtil.CreateAnimationList(CharacterCreateConstant.FemaleAnimationNames, ref start, _resources);
			male.tops = CharacterCreateUtil.CreateTopPartsList(CharacterCreateConstant.MaleTops, ref start, _resources);
			female.tops = CharacterCreateUtil.CreateTopPartsList(CharacterCreateConstant.FemaleTops, ref start, _resources);
			male.bottoms = CharacterCreateUtil.CreateBottomPartsList(CharacterCreateConstant.MaleBottoms, ref start, _resources);
			female.bottoms = CharacterCreateUtil.CreateBottomPartsList(CharacterCreateConstant.FemaleBottoms, ref start, _resources);
			male.faces = CharacterCreateUtil.CreateFacePartsList(res.maleFaces, ref start, _resources);
			female.faces = CharacterCreateUtil.CreateFacePartsList(res.femaleFaces, ref start, _resources);
			male.hairs = CharacterCreateUtil.CreateHairPartsList(res.maleHairs, ref start, _resources);
			female.hairs = CharacterCreateUtil.CreateHairPartsList(res.femaleHairs, ref start, _resources);
			male.frontHairs = CharacterCreateUtil.CreateHairPartsList(res.maleFrontHairs, ref start, _resources);
			female.frontHairs = CharacterCreateUtil.CreateHairPartsList(res.femaleFrontHairs, ref start, _resources);
			male.backHairs = CharacterCreateUtil.CreateHairPartsList(res.maleBackHairs, ref start, _resources);
			female.backHairs = CharacterCreateUtil.CreateHairPartsList(res.femaleBackHairs, ref start, _resources);
			male.addHairs = CharacterCreateUtil.CreateHairPartsList(res.maleAddHairs, ref start, _resources);
			female.addHairs = CharacterCreateUtil.CreateHairPartsList(res.femaleAddHairs, ref start, _resources);

			// 顔と髪のリストは性別ごとの数だけボタンを持つ。開いている性別の方が current になる
			_maleFaceWindow = CreateScrollButtons("MaleFace", res.maleFaces.Count, OnClickFace);
			_femaleFaceWindow = CreateScrollButtons("FemaleFace", res.femaleFaces.Count, OnClickFace);
			_maleHairWindow = CreateScrollButtons("MaleHair", res.maleHairs.Count, OnClickHair);
			_femaleHairWindow = CreateScrollButtons("FemaleHair", res.femaleHairs.Count, OnClickHair);

			// The base models for the gender page use avatar data slot 1 of each gender, while the
			// preset models below use slots 0 to 2.
			_baseModels = new[] { CreateModel(ref male, _maleAvatarDatas[1], GenderType.Male), CreateModel(ref female, _femaleAvatarDatas[1], GenderType.Female) };
			// プリセットのモデルは性別ごとに 3 体 (選んだ性別の方が current になる)
			_presetModels = new[] { new CharacterCreateModel[3], new CharacterCreateModel[3] };
			CharacterData charaData = GetCreatingCharacterData();
			// A female start is chosen only when a character being created exists and is saved as
			// female; otherwise male (index 0) is used.
			bool femaleFirst = charaData != null && charaData.saveHumanAvatar.gender == GenderType.Female;
			for (int i = 0; i < 3; i++) {
				_presetModels[0][i] = CreateModel(ref male, _maleAvatarDatas[i], GenderType.Male);
				_presetModels[1][i] = CreateModel(ref female, _femaleAvatarDatas[i], GenderType.Female);
			}
			_currentPresetModels = _presetModels[femaleFirst ? 1 : 0];
			// Until a preset is chosen, the first preset model of the starting gender is used as
			// the edit model's preset.
			_editModel.presetModel = _currentPresetModels[0];

			// 既にキャラクターがいる時はその性別で始める
			int gender = femaleFirst ? 1 : 0;
			// With no existing character the gender window keeps no selection and only the male
			// face and hair windows are made current.
			if (charaData != null) {
				_menuUI._genderWindow.SetSelectIndex(gender);
				SetGender((GenderType)gender);
				_menuUI._nameWindow.textField.SetText(charaData.name);
			}
			SetGenderWindows(gender);
			SetPageDotMax();
		}

		private LegacyUIScrollButtons _maleFaceWindow;
		private LegacyUIScrollButtons _femaleFaceWindow;
		private LegacyUIScrollButtons _maleHairWindow;
		private LegacyUIScrollButtons _femaleHairWindow;

		private void SetGenderWindows(int gender)
		{
			_currentFaceWindow = gender == 1 ? _femaleFaceWindow : _maleFaceWindow;
			_currentHairWindow = gender == 1 ? _femaleHairWindow : _maleHairWindow;
		}

		private CharacterCreateModel CreateModel(ref CharaCreateParam param, HumanAvatarData avatarData, GenderType gender)
		{
			// When a slot has no avatar data, a fresh default avatar of the given gender is used.
			// param is passed by ref, so the last avatar set stays in the shared male or female
			// parameter.
			param.avatarData = avatarData ?? new HumanAvatarData { gender = gender };
			return CharacterCreateUtil.CreateChara(ref param, _masterDatas);
		}

		// 起動の種類で最初のページを決めて、フェードを明ける
		private void Open()
		{
			// Fades from whatever colour the fade shows now to clear over 0.3 seconds.
			_fade.FadeOut(0.3f, _fade.GetCurrentColor(), Color.clear);
			switch (_bootType) {
			case CharacterCreateType.Default:
			// New characters, including new partners, start on the gender page. The rename and
			// name types go straight to name input, and every other boot type starts at mode
			// select.
			case CharacterCreateType.DefaultPartner:
				SetMode(CharacterCreateMode.Gender, CharacterCreateMode.None, CharacterCreateMode.Preset);
				break;
			case CharacterCreateType.PlayerRename:
			case CharacterCreateType.PartnerRename:
			case CharacterCreateType.PartnerName:
				SetMode(CharacterCreateMode.NameInput, CharacterCreateMode.None, CharacterCreateMode.None);
				break;
			default:
				SetMode(CharacterCreateMode.ModeSelect, CharacterCreateMode.None, CharacterCreateMode.Age);
				break;
			}
		}

		// 背景のタップ: 当たったモデルの性別を選ぶ
		private void OnTapGender(LegacyUIGestureRecognizer sender, LegacyUITapEvent e)
		{
			// HitModel returns -1 on a miss, so a tap on empty background changes nothing.
			int index = HitModel(_baseModels, e.position);
			if (index != -1) SelectGender(index);
		}

		private void OnTapPreset(LegacyUIGestureRecognizer sender, LegacyUITapEvent e)
		{
			int index = HitModel(_currentPresetModels, e.position);
			if (index != -1) SelectPreset(index);
		}

		/// <summary>
		/// Returns the index of the first model whose collider the ray from the screen point hits,
		/// or -1. Models without a collider are skipped. The ray length is the camera's far minus
		/// near clip distance.
		/// </summary>
		private int HitModel(CharacterCreateModel[] models, Vector2 position)
		{
			var camera = _charaCamera.GetCamera();
			var ray = camera.ScreenPointToRay(position);
			RaycastHit hit;
			for (int i = 0; i < models.Length; i++) {
				var collider = models[i].GetTransform().GetComponent<Collider>();
				if (collider != null && collider.Raycast(ray, out hit, camera.farClipPlane - camera.nearClipPlane)) return i;
			}
			return -1;
		}

		// PC のマウス: 右ボタンのドラッグでモデルを回し、ホイールでカメラを寄せる
		private void UpdateMouse()
		{
			Vector3 position = InputManager.GetMousePosition();
			// The frame where the button goes down is skipped, so a stale position from before the
			// press cannot cause a jump; rotation starts on the next frame.
			if (InputManager.GetMouseButtonHold(1) && !InputManager.GetMouseButtonDown(1)) {
				RotateModel(position - _prevMousePosition);
			}
			// Updated every frame whether or not the button is held, so the next drag delta is
			// always one frame long.
			_prevMousePosition = position;
			float wheel = InputManager.GetMouseDeltaWheel();
			if (wheel != 0.0f) {
				// Each wheel unit moves the camera 0.1 closer, and the distance is kept between
				// 0.3 and 3.0. For example, 1.0 with wheel 1 gives 0.9, and 0.35 with wheel 1
				// gives 0.25, which is clamped to 0.3.
				_charaCamera.SetDistance(Mathf.Clamp(_charaCamera.GetDistance() - wheel * 0.1f, 0.3f, 3.0f));
			}
		}

		// 顔を替えた後: 顔の細部をまだいじっていなければ細部を初期値に戻し、目・眉・肌の色を掛け直す
		private void UpdateFace(CharacterCreateModel model, bool resetDetail)
		{
			if (resetDetail) {
				// With resetDetail set, every nose, mouth and eye size and position value goes
				// back to 0, the centre of their -100..100 sliders.
				var face = model.custom.faceModule;
				face.SetNoseSize(0);
				face.SetNosePosition(0);
				face.SetMouthWidthSize(0);
				face.SetMouthPosition(0);
				face.SetEyeHeightSize(0);
				face.SetEyeWidthSize(0);
				face.SetEyeDistance(0);
				face.SetEyeHeight(0);
			}
			// Each colour is set to its own current value so that it is applied again to the newly
			// loaded face.
			model.SetLeftEyeColor(model.GetLeftEyeColor());
			model.SetRightEyeColor(model.GetRightEyeColor());
			model.SetEyebrowColor(model.GetEyebrowColor());
			model.SetSkinColor(model.GetSkinColor());
			model.NeedScale();
		}

		// 髪を替えた後: 髪の色を新しい髪に掛け直す
		private void UpdateHair(CharacterCreateModel model)
		{
			model.SetHairColor(model.GetHairColor());
			model.SetHairSubColor(model.GetHairSubColor());
			model.SetHairShadeAddColor(model.GetHairShadeAddColor());
			model.NeedScale();
		}

		// プリセットを決めた時: プリセットの見た目を基本モデルへ写し、顔・髪の選択をそれに合わせる
		private void UpdateCustomParam()
		{
			// The selected gender index chooses both the face and hair windows and the
			// _firstFaceCustomize slot that is cleared.
			int gender = _menuUI._genderWindow.GetSelectIndex();
			SetGenderWindows(gender);
			CharacterCreateUtil.PresetReloadForRestore(_editModel.baseModel, _currentAvatarData);
			// The face and hair list selections are moved to the ids from the current avatar data
			// after it has been reloaded onto the base model.
			_currentFaceWindow.SetSelectIndex(_currentAvatarData.faceId);
			_currentHairWindow.SetSelectIndex(_currentAvatarData.hairId);
			_firstFaceCustomize[gender] = false;
			PlayRandomEmotion(_editModel.baseModel);
		}

		// 詳細ページの項目を切り替える: 選んだ項目のパネルだけを右に出す
		private void SetDetailMode(CharacterCreateDetailMode mode, bool animation)
		{
			// Only the hair, eye and skin colour items sync the sliders with the model; for the
			// other items null is passed, which matches no branch in SetColorSliders.
			SetColorSliders(mode == CharacterCreateDetailMode.HairColor ? _menuUI._hairColorWindow : mode == CharacterCreateDetailMode.EyeColor ? _menuUI._leftEyeColorWindow
				: mode == CharacterCreateDetailMode.SkinColor ? _menuUI._skinColorWindow : null);
			_menuUI._detailWindow.SetSelectIndex((int)mode);
			// The mode's integer value indexes DetailViews, so the array order must follow the
			// CharacterCreateDetailMode order.
			ShowDetailView(DetailViews(), (int)mode, animation);
		}

		private LegacyUIView[] DetailViews()
		{
			// Hair colour, eye colour, skin colour, breast size and muscle mass, in that order.
			// The colour items show whichever of slider or colour list is current.
			return new LegacyUIView[] { _currentHairColorWindow ?? _menuUI._hairColorWindow, _currentEyeColorWindow ?? _menuUI._leftEyeColorWindow,
				_currentSkinColorWindow ?? _menuUI._skinColorWindow, _menuUI._breastSizeWindow, _menuUI._muscleMassWindow };
		}

		private void SetDetail1Mode(CharacterCreateDetail1Mode mode, bool animation)
		{
			SetColorSliders(mode == CharacterCreateDetail1Mode.HairSubColor ? _menuUI._hairSubColorWindow
				: mode == CharacterCreateDetail1Mode.HairShadeAddColor ? _menuUI._hairShadeAddColorWindow : null);
			_menuUI._detail1Window.SetSelectIndex((int)mode);
			// As in SetDetailMode, the Detail1 mode value indexes Detail1Views, so both orders
			// must agree.
			ShowDetailView(Detail1Views(), (int)mode, animation);
		}

		private LegacyUIView[] Detail1Views()
		{
			return new LegacyUIView[] { _currentHairSubColorWindow ?? _menuUI._hairSubColorWindow, _currentHairShadeAddColorWindow ?? _menuUI._hairShadeAddColorWindow,
				_menuUI._hairAdjustWindow, _menuUI._noseAdjustWindow, _menuUI._noseShapeWindow };
		}

		private void SetDetail2Mode(CharacterCreateDetail2Mode mode, bool animation)
		{
			SetColorSliders(mode == CharacterCreateDetail2Mode.EyebrowColor ? _menuUI._eyebrowColorWindow : null);
			_menuUI._detail2Window.SetSelectIndex((int)mode);
			ShowDetailView(Detail2Views(), (int)mode, animation);
		}

		private LegacyUIView[] Detail2Views()
		{
			// Eye size, eye position, eyebrow colour, eyebrow shape and mouth adjust; this order
			// must match CharacterCreateDetail2Mode.
			return new LegacyUIView[] { _menuUI._eyeSizeWindow, _menuUI._eyePositionWindow, _currentEyebrowColorWindow ?? _menuUI._eyebrowColorWindow,
				_menuUI._eyebrowShapeWindow, _menuUI._mouthAdjustWindow };
		}

		// 詳細のページのパネル: 項目のボタン・入れ替え・元に戻すと、選んである項目のパネル (ページを出入りする時にそれも出し入れする)
		private LegacyUIView[] DetailPagePanels(LegacyUICharacterCreateButtons window, LegacyUIView[] views)
		{
			// When nothing is selected (-1) or the index is past the end of views, only the item
			// buttons and the exchange and restore buttons are returned.
			int index = window.GetSelectIndex();
			return index >= 0 && index < views.Length ? new LegacyUIView[] { window, _menuUI._exchangeButton, _menuUI._restoreButton, views[index] }
				: new LegacyUIView[] { window, _menuUI._exchangeButton, _menuUI._restoreButton };
		}

		// 色の項目を開く時: スライダー (と色の一覧の選択) を編集中のモデルの今の色の HSV に合わせる。スライダーの効果音は鳴らさない
		private void SetColorSliders(LegacyUICharacterCreateSliders sliders)
		{
			CharacterCreateModel model = _editModel.current;
			// Setting the sliders goes through the same setters as user input, which change
			// _playSEId. Saving and restoring it means opening an item does not queue a sound.
			int se = _playSEId;
			if (sliders == _menuUI._hairColorWindow) SetHairColor(model.GetHairColor());
			else if (sliders == _menuUI._hairSubColorWindow) SetHairSubColor(model.GetHairSubColor());
			else if (sliders == _menuUI._hairShadeAddColorWindow) SetHairShadeAddColor(model.GetHairShadeAddColor());
			else if (sliders == _menuUI._skinColorWindow) SetSkinColor(model.GetSkinColor());
			else if (sliders == _menuUI._eyebrowColorWindow) SetEyebrowColor(model.GetEyebrowColor());
			else if (sliders == _menuUI._leftEyeColorWindow) {
				// The eye item syncs both eyes: left first with the extra flag set, then right.
				SetLeftEyeColor(model.GetLeftEyeColor(), true);
				SetRightEyeColor(model.GetRightEyeColor());
			}
			_playSEId = se;
		}

		private void ShowDetailView(LegacyUIView[] views, int index, bool animation)
		{
			for (int i = 0; i < views.Length; i++) {
				// Every other view that is active slides out to the right, and views that are
				// already inactive are left alone. The animation flag is negated for both out and
				// in calls.
				if (i != index && views[i].gameObject.activeSelf) OutRightPanel(views[i], !animation);
			}
			// An index out of range, such as -1, only hides panels and shows none.
			if (index >= 0 && index < views.Length) InRightPanel(views[index], !animation);
		}
	}
}
