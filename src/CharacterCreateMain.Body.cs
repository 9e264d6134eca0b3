/*
 * Core of the character creation scene. Start stores its dependencies, builds a state table
 * indexed by CharacterCreate.State and enters Load. Update then runs the commands, the UI
 * animations and the current state each frame, and plays at most one sound effect requested during
 * that frame. SetMode reaches a page state by offsetting from Gender, which ties the
 * CharacterCreateMode order to the State order. Edits go through EditModel, and SaveCharacterData
 * writes the result into the save data, converting list indices to master ids.
 */
using UnityEngine;

namespace Briletro
{
	// キャラクター作成の状態 (CharacterCreateMain の状態マシンの番号)
	public static class CharacterCreate
	{
		/// <summary>
		/// Values index the state table built in Start. Null has no entry, so moving there stops
		/// all state execution.
		/// </summary>
		public enum State
		{
			Null,
			Load,
			Init,
			Gender,		// ここから CharacterCreateMode の順に各ページ
			Preset,
			ModeSelect,
			Age,
			Shape,
			Face,
			Hair,
			Voice,
			Detail,
			Detail1,
			Detail2,
			NameInput,
			FinalConfirm,
			Change,		// 作成決定: 保存後にフェードして終了
		}
	}

	/// <summary>
	/// キャラクター作成シーン本体: 開始引数、状態マシン、ページ送り、作成結果の保存。
	/// 画面の操作は CharacterCreateMain(.2/.3/.4) にある
	/// </summary>
	public partial class CharacterCreateMain : IScene
	{
		// 状態番号から状態を引き、毎フレーム現在の状態を実行する
		private class StateMachine
		{
			/// <summary>
			/// Indexed by state number; a slot may be null, as Null's is.
			/// </summary>
			private StateBase[] _states;
			private StateBase _current;
			private CharacterCreateMain _owner;

			public StateMachine(CharacterCreateMain owner, StateBase[] states)
			{
				_owner = owner;
				_states = states;
			}

			public void Transition(int state)
			{
				// The old state's Exit runs before the new state's Enter, even when re-entering
				// the same state.
				if (_current != null) _current.Exit(_owner);
				// A number outside the table throws IndexOutOfRangeException.
				_current = _states[state];
				if (_current != null) _current.Enter(_owner);
			}

			public StateBase GetCurrentState() { return _current; }

			/// <summary>
			/// True before the first transition and after TransitionNull.
			/// </summary>
			public bool IsNull() { return _current == null; }

			public void Execute()
			{
				if (_current != null) _current.Execute(_owner);
			}
		}

		// 編集中のモデル: 基本モデルとプリセットモデルのどちらかが current
		private class EditModel
		{
			/// <summary>
			/// SetGender and SetPreset keep current pointing at baseModel or presetModel, and the
			/// setters below write to whichever that is.
			/// </summary>
			public CharacterCreateModel current;
			public CharacterCreateModel baseModel;
			public CharacterCreateModel presetModel;

			public void SetRootPosition(Vector3 pos)
			{
				// Both models are moved together, so switching current does not make the shown
				// model jump.
				if (baseModel != null) baseModel.SetRootPosition(pos);
				if (presetModel != null) presetModel.SetRootPosition(pos);
			}

			// 以下は編集中 (current) のモデルに掛ける。スライダーの値は整数に切り捨てて持つ
			public void SetFace(int index) { current.SetFace(index); }
			public void SetHair(int index) { current.SetHair(index); }
			public void SetHairColor(Color color) { current.SetHairColor(color); }
			public void SetHairSubColor(Color color) { current.SetHairSubColor(color); }
			public void SetHairShadeAddColor(Color color) { current.SetHairShadeAddColor(color); }
			public void SetLeftEyeColor(Color color) { current.SetLeftEyeColor(color); }
			public void SetRightEyeColor(Color color) { current.SetRightEyeColor(color); }
			public void SetEyebrowColor(Color color) { current.SetEyebrowColor(color); }
			public void SetSkinColor(Color color) { current.SetSkinColor(color); }
			/// <summary>
			/// SetAge(20.7f) calls SetShape(20, weight, height), keeping the current weight and
			/// height.
			/// </summary>
			public void SetAge(float age) { current.custom.SetShape((int)age, current.custom.GetWeight(), current.custom.GetHeight()); }
			// x が体重、y が身長
			public void SetShape(Vector2 shape) { current.custom.SetShape(current.custom.GetAge(), (int)shape.x, (int)shape.y); }
			public void SetBreastSize(float value) { current.custom.topModule.SetBreastSize((int)value); }
			public void SetMuscleMass(float value) { current.custom.SetMuscleMass((int)value); }
			public void SetHairAdjust(int index, float value) { current.custom.hairModule.SetHairAdjust(index, (int)value); }
			public void SetNoseSize(float value) { current.custom.faceModule.SetNoseSize((int)value); }
			public void SetNosePosition(float value) { current.custom.faceModule.SetNosePosition((int)value); }
			public void SetNoseShape(int index, float value) { current.custom.faceModule.SetNoseShape(index, (int)value); }
			public void SetMouthWidthSize(float value) { current.custom.faceModule.SetMouthWidthSize((int)value); }
			public void SetMouthPosition(float value) { current.custom.faceModule.SetMouthPosition((int)value); }
			public void SetEyeHeightSize(float value) { current.custom.faceModule.SetEyeHeightSize((int)value); }
			public void SetEyeWidthSize(float value) { current.custom.faceModule.SetEyeWidthSize((int)value); }
			public void SetEyeDistance(float value) { current.custom.faceModule.SetEyeDistance((int)value); }
			public void SetEyeHeight(float value) { current.custom.faceModule.SetEyeHeight((int)value); }
			public void SetEyebrowShape(int index, float value) { current.custom.faceModule.SetEyebrowShape(index, (int)value); }
		}

		private CharacterCreateType _bootType;
		private bool _oddEyeMode;
		private bool _oddEyeOn;
		private LegacyUICanvasAutorotation _canvasOrientation;
		private MapManager _mapManager;
		private CharacterCreateResources _characterCreateResources;
		private CharacterCreateResourceLoader _resources;
		private UILoadingScreen _uiLoadingScreen;
		private bool _inheritResource;
		private MasterDatas _masterDatas;
		private SaveData _saveData;
		private UserData _userData;
		private Message _commonMessage;
		private Message _message;
		private LegacyUICreator _uiCreator;

		private StateMachine _stateMachine;
		private CommandContainer _commandContainer = new CommandContainer();
		private CharacterCreateMenuUI _menuUI;
		private LegacyUIFade _fade;
		private LegacyUIAnimationGroup _uiAnimationGroup = new LegacyUIAnimationGroup();
		private CharacterCreateUIAnimationList _uiAnimationList = new CharacterCreateUIAnimationList(3);	// 0 はモデル移動、1/2 はモデルの出入り
		private LegacyUIGestureRecognizer _mainAreaGesture = new LegacyUIGestureRecognizer();
		private LegacyUIGestureRecognizer _modelAreaGesture = new LegacyUIGestureRecognizer();
		private CharacterCreateCamera _charaCamera;
		private Vector3 _charaCameraPosition;
		private Vector3 _charaCameraLookAtPosition;

		private CharacterCreatePresetData _presetData = new CharacterCreatePresetData();
		private CharacterCreatePresetReloadData[] _presetReloadDatas = { new CharacterCreatePresetReloadData(), new CharacterCreatePresetReloadData() };
		/// <summary>
		/// SetGender takes index 1 of the gender's array as the avatar being edited.
		/// </summary>
		private HumanAvatarData[] _maleAvatarDatas = { new HumanAvatarData(), new HumanAvatarData(), new HumanAvatarData(), new HumanAvatarData() };
		private HumanAvatarData[] _femaleAvatarDatas = { new HumanAvatarData(), new HumanAvatarData(), new HumanAvatarData(), new HumanAvatarData() };
		private HumanAvatarData _currentAvatarData;
		private EditModel _editModel = new EditModel();
		private CharacterCreateModel[] _baseModels;
		private CharacterCreateModel[] _currentPresetModels;
		private CharacterCreateModel[][] _presetModels;
		private int _prevPresetIndex = -1;
		private bool[] _firstFaceCustomize = new bool[2];
		/// <summary>
		/// Voice types count from 1, matching the sample voice tables.
		/// </summary>
		private int _voiceType = 1;

		private CharacterCreateMode _mode = CharacterCreateMode.None;
		private CharacterCreateMode _prevMode = CharacterCreateMode.None;
		private CharacterCreateMode _nextMode = CharacterCreateMode.None;
		private bool _nextPage = true;
		private int _helpIndex;
		/// <summary>
		/// Cleared at the start of each Update. States set it, and if several do, the last id set
		/// is the one played.
		/// </summary>
		private int _playSEId;

		private LegacyUIScrollButtons _currentFaceWindow;
		private LegacyUIScrollButtons _currentHairWindow;
		private LegacyUIView _currentAgeWindow;
		private LegacyUIView _currentSkinColorWindow;
		private LegacyUIView _currentEyebrowColorWindow;
		private LegacyUIView _currentHairColorWindow;
		private LegacyUIView _currentHairSubColorWindow;
		private LegacyUIView _currentHairShadeAddColorWindow;
		private LegacyUIView _currentEyeColorWindow;

		private bool _finished;

		public void Start(CharacterCreateType bootType, bool oddEyeMode, LegacyUICanvasAutorotation canvasOrientation, MapManager mapManager, CharacterCreateResources characterCreateResources,
			UILoadingScreen uiLoadingScreen, bool inheritResource, MasterDatas masterDatas, SaveData saveData, UserData userData, Message commonMessage, LegacyUICreator uiCreator)
		{
			_bootType = bootType;
			_oddEyeMode = oddEyeMode;
			_canvasOrientation = canvasOrientation;
			_mapManager = mapManager;
			// 引き継ぎが無ければここで読み込む
			_characterCreateResources = characterCreateResources ?? new CharacterCreateResources();
			_uiLoadingScreen = uiLoadingScreen;
			_inheritResource = inheritResource;
			_masterDatas = masterDatas;
			_saveData = saveData;
			_userData = userData;
			_commonMessage = commonMessage;
			_uiCreator = uiCreator;
			_finished = false;

			// Sized Change + 1 so every State value is a valid index; slots not assigned below,
			// such as Null, stay null.
			var states = new StateBase[(int)CharacterCreate.State.Change + 1];
			states[(int)CharacterCreate.State.Load] = new StateLoad();
			states[(int)CharacterCreate.State.Init] = new StateInit();
			states[(int)CharacterCreate.State.Gender] = new StateGender();
			states[(int)CharacterCreate.State.Preset] = new StatePreset();
			states[(int)CharacterCreate.State.ModeSelect] = new StateModeSelect();
			states[(int)CharacterCreate.State.Age] = new StateAge();
			states[(int)CharacterCreate.State.Face] = new StateFace();
			states[(int)CharacterCreate.State.Voice] = new StateVoice();
			// 専用の状態を持たないページ: 出すパネルだけが違う (詳細のページは項目のボタンと選んだ項目のパネル)
			states[(int)CharacterCreate.State.Shape] = new StatePage(c => new LegacyUIView[] { c._menuUI._shapeWindow, c._menuUI._bodyShapeDisplay });
			// The lambdas read the scene's fields when StatePage calls them, not when the table is
			// built, so the current window fields are used.
			states[(int)CharacterCreate.State.Hair] = new StatePage(c => new LegacyUIView[] { c._currentHairWindow, c._menuUI._restoreButton });
			states[(int)CharacterCreate.State.Detail] = new StatePage(c => c.DetailPagePanels(c._menuUI._detailWindow, c.DetailViews()));
			states[(int)CharacterCreate.State.Detail1] = new StatePage(c => c.DetailPagePanels(c._menuUI._detail1Window, c.Detail1Views()));
			states[(int)CharacterCreate.State.Detail2] = new StatePage(c => c.DetailPagePanels(c._menuUI._detail2Window, c.Detail2Views()));
			states[(int)CharacterCreate.State.NameInput] = new StateNameInput();
			states[(int)CharacterCreate.State.FinalConfirm] = new StateFinalConfirm();
			states[(int)CharacterCreate.State.Change] = new StateRelease();
			_stateMachine = new StateMachine(this, states);
			_stateMachine.Transition((int)CharacterCreate.State.Load);
		}

		public void Update()
		{
			// Cleared here so a sound plays only if a state asks for one in this frame.
			_playSEId = 0;
			_commandContainer.Update();
			_uiAnimationGroup.Update();
			_stateMachine.Execute();
			if (_playSEId != 0) SoundManager.PlaySE(_playSEId);
		}

		public void Destroy()
		{
			// After TransitionNull the machine reports null, so Release runs here only when the
			// scene is destroyed while a state is active.
			if (!_stateMachine.IsNull()) Release();
		}

		public bool IsFinished()
		{
			return _finished;
		}

		public CharacterCreateType GetBootType()
		{
			return _bootType;
		}

		private void TransitionInit()
		{
			_stateMachine.Transition((int)CharacterCreate.State.Init);
		}

		private void TransitionNull()
		{
			_stateMachine.Transition((int)CharacterCreate.State.Null);
			// This is the only place _finished becomes true, so IsFinished turns true only through
			// this transition.
			_finished = true;
		}

		private void Resize(LegacyUICanvasAutorotation sender)
		{
			var state = _stateMachine.GetCurrentState();
			// Called by the canvas when its orientation changes; forwards the change to the
			// current state. Release unsubscribes it.
			if (state != null) state.Resize(this);
		}

		// 前後のページを覚えて、そのページの状態へ移る
		private void SetMode(CharacterCreateMode mode, CharacterCreateMode prevMode, CharacterCreateMode nextMode)
		{
			_mode = mode;
			_prevMode = prevMode;
			_nextMode = nextMode;
			// Works only if each mode's value equals its state's offset from Gender. With Gender
			// mode 0, Age mode 3 maps to Gender + 3, which is State.Age.
			_stateMachine.Transition((int)CharacterCreate.State.Gender + (int)mode);
		}

		private void LoadRequest()
		{
			// Builds the lists and starts loading unless inherited resources already hold a face
			// list; either way the loader is taken below.
			if (!_inheritResource || _characterCreateResources.maleFaces == null) {
				// loadStart reads every choice list, so they are built first.
				_characterCreateResources.createFaceList(_masterDatas.masterFaceData, _saveData, _userData);
				_characterCreateResources.createHairList(_masterDatas.masterHairData, _saveData, _userData);
				_characterCreateResources.createFrontHairList(_masterDatas.masterHairData, _userData);
				_characterCreateResources.createBackHairList(_masterDatas.masterHairData, _userData);
				_characterCreateResources.createAddHairList(_masterDatas.masterHairData, _userData);
				_characterCreateResources.loadStart(_saveData, _masterDatas);
			}
			_resources = _characterCreateResources.getResourceLoader();
		}

		private void Load()
		{
			// Lists are rebuilt here, then the preset binary is loaded into the master before
			// LoadPresetFromMaster reads it; the order matters.
			_characterCreateResources.createFaceList(_masterDatas.masterFaceData, _saveData, _userData);
			_characterCreateResources.createHairList(_masterDatas.masterHairData, _saveData, _userData);
			_masterDatas.masterPresetCharacterData.Load(_resources.GetResource((int)CharacterCreateResourceType.BinPreset).GetResource());
			_presetData.LoadPresetFromMaster(_masterDatas.masterPresetCharacterData, _characterCreateResources);
			SetDefaultAvatars();
		}

		private void Release()
		{
			// Unsubscribes first, so an orientation change can no longer call Resize on a released
			// scene.
			_canvasOrientation.didChangeNotification -= Resize;
			_commandContainer.RemoveAll();
			if (_baseModels != null) foreach (var model in _baseModels) model.Destroy();
			// Destroys every gender's preset models, not only the current gender's.
			if (_presetModels != null) foreach (var models in _presetModels) foreach (var model in models) model.Destroy();
			_baseModels = null;
			_currentPresetModels = null;
			_presetModels = null;
			if (_menuUI != null) {
				_menuUI.Destroy();
				_menuUI = null;
			}
			if (_fade != null) {
				// Destroys the fade's whole GameObject, not only its component.
				Object.Destroy(_fade.gameObject);
				_fade = null;
			}
		}

		private void SetGender(GenderType gender)
		{
			// GenderType values index _baseModels and _presetModels, so both arrays must be
			// ordered by gender.
			_currentAvatarData = (gender == GenderType.Male) ? _maleAvatarDatas[1] : _femaleAvatarDatas[1];
			_editModel.baseModel = _baseModels[(int)gender];
			// Choosing a gender puts editing back on the base model, dropping any preset.
			_editModel.current = _editModel.baseModel;
			_currentPresetModels = _presetModels[(int)gender];
		}

		// プリセットを選ぶ (-1 は選択なし)。選んだプリセットの見た目が編集中のアバターになる
		private void SetPreset(int index)
		{
			// The window shows the selection even for -1 or an out-of-range index; the model and
			// the avatar change only for a valid index.
			_menuUI._presetWindow.SetSelectIndex(index);
			if (index < 0 || _currentPresetModels == null || index >= _currentPresetModels.Length) return;
			_editModel.presetModel = _currentPresetModels[index];
			_editModel.current = _editModel.presetModel;
			// Copies the preset's look into the avatar being edited, overwriting edits made
			// before.
			CharacterCreateUtil.StoreAvatarData(_editModel.presetModel, _currentAvatarData);
		}

		// ページ送りの表示用: 選んだモードで通るページの順 (拡張は体型のページを含む)
		private static readonly CharacterCreateMode[] ExtensionModeTable = {
			CharacterCreateMode.Gender, CharacterCreateMode.Preset, CharacterCreateMode.ModeSelect, CharacterCreateMode.Age, CharacterCreateMode.Shape, CharacterCreateMode.Face,
			CharacterCreateMode.Hair, CharacterCreateMode.Detail, CharacterCreateMode.Detail1, CharacterCreateMode.Detail2, CharacterCreateMode.Voice, CharacterCreateMode.NameInput, CharacterCreateMode.FinalConfirm };
		/// <summary>
		/// The same page order as the extension table, without Shape.
		/// </summary>
		private static readonly CharacterCreateMode[] PartnerNormalModeTable2 = {
			CharacterCreateMode.Gender, CharacterCreateMode.Preset, CharacterCreateMode.ModeSelect, CharacterCreateMode.Age, CharacterCreateMode.Face,
			CharacterCreateMode.Hair, CharacterCreateMode.Detail, CharacterCreateMode.Detail1, CharacterCreateMode.Detail2, CharacterCreateMode.Voice, CharacterCreateMode.NameInput, CharacterCreateMode.FinalConfirm };

		// 年齢・体型のページの身長体重の表示を基本モデルに合わせる
		private void UpdateBodyShapeDisplay()
		{
			// Reads the base model even when a preset is current; the gender comes from the gender
			// window's selected index.
			HumanCustom custom = _editModel.baseModel.custom;
			_menuUI._bodyShapeDisplay.SetBodyShape((GenderType)_menuUI._genderWindow.GetSelectIndex(), custom.GetAge(), custom.GetWeight(), custom.GetHeight());
		}

		// ページに入った時のアバターデータから見た目が変わっていれば「元に戻す」を押せるようにする
		private void UpdateEnabledRestoreButton()
		{
			if (_editModel.current == null || _currentAvatarData == null) return;
			// Snapshots the current model and compares each field with the avatar data; any
			// difference enables restore. Only the first hair sub colour is compared.
			var now = new HumanAvatarData();
			CharacterCreateUtil.StoreAvatarData(_editModel.current, now);
			var a = _currentAvatarData;
			bool same = now.faceId == a.faceId && now.hairId == a.hairId && now.age == a.age && now.weight == a.weight && now.height == a.height
				&& now.breastSize == a.breastSize && now.muscleMass == a.muscleMass && now.noseSize == a.noseSize && now.nosePosition == a.nosePosition
				&& now.mouthWidthSize == a.mouthWidthSize && now.mouthPosition == a.mouthPosition && now.eyeWidthSize == a.eyeWidthSize
				&& now.eyeHeightSize == a.eyeHeightSize && now.eyeDistance == a.eyeDistance && now.eyeHeight == a.eyeHeight
				&& System.Linq.Enumerable.SequenceEqual(now.hairAdjusts, a.hairAdjusts) && System.Linq.Enumerable.SequenceEqual(now.noseShapes, a.noseShapes)
				&& System.Linq.Enumerable.SequenceEqual(now.eyebrowShapes, a.eyebrowShapes)
				&& (Color)now.hairColor == (Color)a.hairColor && (Color)now.hairSubColors[0] == (Color)a.hairSubColors[0]
				&& (Color)now.hairShadeAddColor == (Color)a.hairShadeAddColor && (Color)now.leftEyeColor == (Color)a.leftEyeColor
				&& (Color)now.rightEyeColor == (Color)a.rightEyeColor && (Color)now.eyebrowColor == (Color)a.eyebrowColor && (Color)now.skinColor == (Color)a.skinColor;
			_menuUI._restoreButton.SetEnabled(!same);
		}

		// 編集中のモデルの見た目をアバターデータへ書き戻す
		private void StoreAvatarData()
		{
			if (_editModel.current != null) CharacterCreateUtil.StoreAvatarData(_editModel.current, _currentAvatarData);
		}

		private bool IsLeftEyeSelected()
		{
			// With odd eye off, the left eye always counts as selected and the right eye never
			// does.
			return !_oddEyeOn || _menuUI._leftSideOddEyeButton.IsSelected();
		}

		private bool IsRightEyeSelected()
		{
			return _oddEyeOn && _menuUI._rightSideOddEyeButton.IsSelected();
		}

		// 作成中(または美容院で変更中)のキャラクター: 新規作成ではまだ無い
		private CharacterData GetCreatingCharacterData()
		{
			// A new creation (Default) has no character yet. Partner boot types use slot 1, and
			// all other types use slot 0.
			switch (_bootType) {
			case CharacterCreateType.Default:
				return null;
			case CharacterCreateType.DefaultPartner:
			case CharacterCreateType.BeautySalonForPartner:
			case CharacterCreateType.PartnerRename:
			case CharacterCreateType.PartnerName:
			case CharacterCreateType.PartnerCoordinate:
				return _saveData.characterDatas[1];
			default:
				return _saveData.characterDatas[0];
			}
		}

		// 決定した名前・見た目・ボイスをセーブデータのキャラクターへ入れる (オンライン作成がこれを送る)
		private void SaveCharacterData()
		{
			StoreAvatarData();
			// A new creation writes into slot 0.
			CharacterData charaData = GetCreatingCharacterData() ?? _saveData.characterDatas[0];
			charaData.name = _menuUI._nameWindow.textField.GetText();
			charaData.voiceType = _voiceType;
			// 作成中は顔と髪をリストの番号で持つので、保存時はマスターの id に直す
			bool male = _currentAvatarData.gender == GenderType.Male;
			// The list index is replaced by that entry's id: faceId 2 becomes maleFaces[2].id.
			// After this the avatar data holds master ids.
			_currentAvatarData.faceId = (male ? _characterCreateResources.maleFaces : _characterCreateResources.femaleFaces)[_currentAvatarData.faceId].id;
			_currentAvatarData.hairId = (male ? _characterCreateResources.maleHairs : _characterCreateResources.femaleHairs)[_currentAvatarData.hairId].id;
			// Assigns the editing object itself, so later changes to _currentAvatarData also show
			// through saveHumanAvatar.
			charaData.saveHumanAvatar = _currentAvatarData;
			// 今の見た目 (美容院の後にフィールドが送る) も同じにする
			charaData.humanAvatar = new HumanAvatarData(_currentAvatarData);
		}
	}
}
