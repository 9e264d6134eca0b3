/*
 * Drives a tutorial character from player input each frame and exposes two flags for the tutorial
 * to poll. validMoveInput records whether movement was requested, and validCameraReset records
 * whether a camera reset was requested. Setting stop freezes both the movement and the flags.
 */
using UnityEngine;

namespace Briletro
{
	// 移動チュートリアル用キャラクターコントローラのキー入力
	public class MovementTutorialInput : MoveDecisionBase
	{
		public bool validMoveInput;								// 移動入力が有効か
		public bool validCameraReset;							// 視点リセットが有効か
		public bool stop;										// 処理を停止するか

		private Character _character;							// キャラクター
		private CharacterInput _characterInput;					// キャラクター入力
		private FieldMain _field;								// フィールドメイン
		private SaveData _saveData;								// セーブデータ

		// コンストラクタ
		public MovementTutorialInput(Character c, CharacterInput characterInput, FieldMain field, SaveData saveData)
		{
			_character = c;
			_characterInput = characterInput;
			_field = field;
			_saveData = saveData;
			Initialization();
		}

		// 初期化
		public void Initialization()
		{}

		// 終了します
		public void Finalization()
		{}

		// 更新処理
		public bool Update()
		{
			// Returns before reading input, so the flags keep whatever values the last processed
			// frame set.
			if(stop) {
				return(true);
			}

			_characterInput.Execute(_character);

			// 移動入力
			Vector2 move = _characterInput.moveVector;
			Vector3 vec = new Vector3(move.x, 0.0f, move.y);
			Vector3 position;
			Quaternion rotation;
			CharacterMotionStateType motionState = _character.GetMotionState();
			// The motion state is passed by ref and may be replaced. When the result is true, the
			// new position and rotation are applied and the field's neglect time is reset.
			bool changeStatus = CharacterMoveCalculator.CalcInputMove(out position, out rotation, ref motionState, vec, _character.isAutoRun, _character, CameraManager.Camera, _saveData.configData);
			if(motionState != CharacterMotionStateType.None) {
				_character.SetNextMotion(motionState);
			}
			if(changeStatus) {
				_character.InputNextStatus(position, rotation);
				_field.ResetNeglectTime();
			}

			// Auto-run counts as movement even when the stick is at rest.
			validMoveInput = (move.x != 0.0f || move.y != 0.0f || _character.isAutoRun);

			// 視点操作
			validCameraReset = (_characterInput.isCameraReset && !_characterInput.isCameraXAngleReset);
			_characterInput.ResetCameraStick();

			return(true);
		}
	}
}
