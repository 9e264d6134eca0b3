/*
 * Holds the pose (pan offset, Y rotation, scale, centre height) of one displayed character and
 * applies it to that character's transform through an orthographic camera, driven by touch and
 * mouse gestures. Init supplies the draw order and camera, and SetCurrentCharacter picks the
 * character that all the private helpers read. CheckModelReady steps a character through loading:
 * it starts model creation and returns a wait state until the model is ready, initializes it once
 * (tracked by the init flag in characterStoreDatas, matched on NetworkId), then shows weapons and
 * requests any missing ones. The gesture callbacks pass their deltas to RotateModel, PanChara and
 * ZoomChara, which update the stored pose and then move the model.
 */
using UnityEngine;

namespace Briletro
{
	// 表示に使うキャラを1体読み込んでジェスチャで操作する処理
	public class LegacyUICharacterLoadAndGesture
	{
		public  LegacyUIGestureRecognizer	modelAreaGesture = new LegacyUIGestureRecognizer();			// ジェスチャー検出
		public  LegacyUIMouseGestureRecognizer	mouseGesture = new LegacyUIMouseGestureRecognizer();		// ジェスチャー検出
		/// <summary>
		/// Matched against Character.NetworkId; the init flag records whether InitCharacter has run
		/// for that id. It must be assigned before InitCharacter, IsInitCharacter or
		/// ReloadCharacter run, because they loop over it.
		/// </summary>
		public LegacyUICharacterStoreData[]	characterStoreDatas;										// キャラ情報の保存確認用
		public LegacyUIView	modelDragArea;																// モデルドラッグ時のビュー

		public CharacterLoader	characterLoader;		//キャラクターのロード処理
		public LegacyUICanvasAutorotation	canvasOrientation;	//キャンバスの向き変更を通知してもらう

		/// <summary>
		/// Bounds for _characterPosition.y in PanChara. The x offset is never clamped, because
		/// panning never changes it.
		/// </summary>
		private	const float		PanDistanceMin        = -1.0f;	// 移動距離最小
		private const float     PanDistanceMax        = 1.0f;	// 移動距離最大
		private const float     RotateSensitivity     = 0.25f;	// 回転時の感度

		private const float     MouseTranslateSensitivity  = 0.005f;	// 位置移動の感度
		private const float     MouseZoomSensitivity       = 2.0f;		// ズームの感度

		private const float     TouchTranslateSensitivity  = 0.002f;		// 位置移動の感度
		private const float     TouchZoomSensitivity       = 0.005f;		// ズームの感度

		/// <summary>
		/// _zoomDistanceMin and _zoomDistanceMax clamp _characterScale in ZoomChara.
		/// _zoomDistanceCorrect divided by the current scale makes pan and zoom steps smaller as
		/// the scale grows: with 12 and scale 3 the factor is 4, and at scale 12 it is 1.
		/// </summary>
		private	float	    _zoomDistanceMin	  = 2.0f;						// キャラズーム時の距離下限値
		private float       _zoomDistanceMax	  = 20.0f;						// キャラズーム時の距離上限値
		private float	    _zoomDistanceCorrect  = 12.0f;					// キャラズームを補正する値

		private Vector2	_characterPosition;		// キャラクターの位置
		private float	_characterRotationY;	//キャラクターの回転角
		/// <summary>
		/// Multiplies both the pan offset and the centre height in
		/// GetCurrentCharacterPositionAtScale. Pan and zoom also divide by it.
		/// </summary>
		private float	_characterScale;		//キャラクターのスケーリング
		/// <summary>
		/// Set in InitModel to half the head offset. It is added to the pan y before scaling, so
		/// the model is lifted by its scaled half height.
		/// </summary>
		private float	_characterCenterY;		//キャラクターのセンターY


		/// <summary>
		/// Passed to SetOrderInLayer in InitModel.
		/// </summary>
		private int _order;				// キャラ表示順
		private Camera    _camera;		//キャラクターを表示するカメラ
		private Character _currentCharacter;		//表示する際に使うキャラ
		/// <summary>
		/// Only consulted in landscape, by GetDefaultCharacterPosition.
		/// </summary>
		private bool _left;			//画面左に配置するフラグ

		//コンストラクタ
		public LegacyUICharacterLoadAndGesture()
		{
		}

		//初期化
		public void	Init(int order, Camera camera)
		{
			// Must run before anything that reads _camera (ResizeCharacter,
			// SetPositionForUIAvatarPreview) and before InitModel, which uses _order.
			_order  = order;
			_camera = camera;
		}

		//ジェスチャーの状態を初期状態に戻す
		public void	ResetGesture()
		{
			// Only the stored pose changes here; the model picks it up at the next
			// ResizeCharacter, through Resize or ActiveCharacter.
			_characterPosition.x = 0;
			_characterPosition.y = 0;
			_characterRotationY	 = 180;
			_characterScale		 = 3;
		}

		//リサイズ処理
		public	void	Resize()
		{
			// Without a current character only the drag area is resized. modelDragArea and
			// canvasOrientation must be assigned either way.
			Character	target = GetCurrentCharacter();
			if(target!=null){
				ResizeCharacter(target);			// キャラの拡縮処理
			}
			// モデルビューのリサイズ処理
			modelDragArea.SetBoxColliderSize(canvasOrientation.GetCanvasSize());
		}

		//表示対象キャラを設定
		public void	SetCurrentCharacter(Character character){
			_currentCharacter = character;
		}

		//表示対象キャラの初期化
		public void	InitCurrentCharacter()
		{
			Character	target = GetCurrentCharacter();
			// A current character is required, because InitCharacter reads its NetworkId.
			InitCharacter(target);
		}

		//表示対象キャラの表示用モデルの初期化
		public void	InitCurrentModel()
		{
			Character	target = GetCurrentCharacter();
			InitModel(target);			// モデルの初期化処理
		}

		//キャラアクティブ
		public void	ActiveCharacter(Character target)
		{
			target.SetActive(true);						//モデルをアクティブにする
			// Applies the stored position, rotation and scale, so a pose set before activation
			// takes effect here.
			ResizeCharacter(target);					//拡縮を更新
			if(target.IsModelReady()) {					//キャラモデル読み込み完了
				AnimationSystem	anim = target.modelObject.GetAnimation();
				anim.PlayAnimGroup(10101);				//アニメーション再生
			}
			if(target.IsRideAttached()) {				//キャラに騎獣がくっついている
				target.rideController.SetUpdateActive(false);	//騎獣の制御を無効化
			}
		}

		//ジェスチャー状態更新
		public	void	UpdateModelGesture()
		{
			// Only the mouse recognizer is updated by this class; modelAreaGesture gets no Update
			// call here.
			mouseGesture.Update();
		}

		//ジェスチャー有効無効を切り替え
		public void	SetModelGestureEnabled(bool b)
		{
			//ジェスチャー検出の有効無効を設定
			modelAreaGesture.GetView().SetUserInteractionEnabled(b);
			// The view's interaction flag and both recognizers are switched together, so touch and
			// mouse input stop at the same time.
			modelAreaGesture.SetEnabled(b);
			mouseGesture.SetEnabled(b);
		}

		//モデルドラッグのコールバック関数
		public	void	OnDragModel(LegacyUIGestureRecognizer sender, LegacyUIDragEvent e)
		{
			// A single drag both rotates and pans: RotateModel reads only delta.x and PanChara
			// reads only delta.y.
			RotateModel(e.delta);
			PanChara(e.delta, TouchTranslateSensitivity);
		}

		//タッチ操作による移動・ズームのコールバック関数
		public	void	OnTouchManipulatorUpdate(LegacyUIGestureRecognizer sender, LegacyUIManipulatorEvent e)
		{
			// Translation pans (y only) and pinch distance zooms, using the touch sensitivities.
			PanChara(e.delta.translation, TouchTranslateSensitivity);
			ZoomChara(e.delta.distance, TouchZoomSensitivity);
		}

		//マウス操作による移動・ズームのコールバック関数
		public	void	OnMouseManipulatorUpdate(LegacyUIMouseGestureRecognizer sender, LegacyUIManipulatorEvent e)
		{
			PanChara(e.delta.translation, MouseTranslateSensitivity);
			ZoomChara(e.delta.distance, MouseZoomSensitivity);
		}

		//表示対象キャラのチェック
		public LegacyUICharacterState	CheckModelReady( Character target, SaveData saveData, CharacterManager characterManager)
		{
			// Already-initialized characters skip straight to the weapon steps. An uninitialized
			// character whose model is not ready gets creation started and a
			// WaitLoadCharacterRequest result. Once its model is ready, a later call runs
			// InitCharacter first.
			if(!IsInitCharacter(target)) {
				if(!target.IsModelReady()){			// ロードが完了していない
					// 表示モデルの作成
					characterLoader.CreateCharacter(target, target.avatarData, characterManager);

					// 装備アバをオフにしている場合は読み込み中にデフォルト装備で上書き
					if( !saveData.configData.IsWeaponAvatarVisible() ){
						// 装備作成
						characterLoader.CreateWeapon(target, WeaponSlot.MAIN,    false, target.avatarData.GetMainWeapon());
						characterLoader.CreateWeapon(target, WeaponSlot.SUB,     false, target.avatarData.GetSubWeapon() );
					}

					// 表示モデル生成中断
					return LegacyUICharacterState.WaitLoadCharacterRequest;
				}
				// キャラの初期化。
				InitCharacter(target);
			}
			target.SetWeaponVisible(true);					// 武器の表示モノを表示
			target.SetVisibleMotionWeapon(true);			// モーション制御している武器を表示
			target.SetVisibleMotionAccessory(true);			// モーション制御しているアクセサリを表示
			target.SetVisibleMotionHead(true);				// モーション制御している頭を表示
			// Both slots are tried even if the main slot already started a load. isLoadReq becomes
			// true if either CreateWeapon call returns true.
			bool	isLoadReq = false;
			if(!target.modelObject.HasWeapon(WeaponSlot.MAIN)) {
				if(characterLoader.CreateWeapon(target, WeaponSlot.MAIN, false, target.avatarData.GetMainWeapon())) {
					isLoadReq = true;
				}
			}
			if(!target.modelObject.HasWeapon(WeaponSlot.SUB)) {
				if(characterLoader.CreateWeapon(target, WeaponSlot.SUB, false, target.avatarData.GetSubWeapon())) {
					isLoadReq = true;
				}
			}
			// Example: main weapon present and sub missing with CreateWeapon returning true gives
			// WaitLoadModelRequest; with both present, the result is Ready.
			if (isLoadReq) {
				return LegacyUICharacterState.WaitLoadModelRequest;
			}

			return LegacyUICharacterState.Ready;

		}

		//表示対象キャラの装備の更新
		public LegacyUICharacterState	ReloadCharacter(Character target, SaveData saveData, CharacterManager characterManager)
		{
			// LightProbeの適用を有効にする
			target.modelObject.SetLightProbeEnabled(true);			// LightProbeを有効にする
			// Undoes InitModel's light-probe and alpha settings before the model is destroyed.
			target.modelObject.SetAlphaEnabled(false);				//キャラクターのアルファを無効化
			target.DestroyModel();									// モデルを削除

			// Unlike InitCharacter this loop does not stop at the first match, so every entry with
			// this id is cleared. CheckModelReady then treats the character as uninitialized.
			for (int i = 0; i < characterStoreDatas.Length; i++) {
				if (characterStoreDatas[i].characterId == target.NetworkId) {
					characterStoreDatas[i].init = false;			// 再読み込みする必要があり
				}
			}
			
			return	CheckModelReady( target, saveData, characterManager);
		}

		//キャラクター制御用のパラメータを外部からセット
		public	void	SetCharacterPosition(Vector2	pos) { _characterPosition = pos; }
		/// <summary>
		/// These setters only store values; the model changes at the next ResizeCharacter or
		/// UpdatePosition.
		/// </summary>
		public	void	SetCharacteRotationY(float rotationY) { _characterRotationY = rotationY; }
		public	void	SetCharacterScale(float scale) { _characterScale = scale; }
		/// <summary>
		/// The new bounds are used at the next ZoomChara; the current scale is not re-clamped when
		/// they are set.
		/// </summary>
		public	void	SetZoomDistanceMin(float distance) { _zoomDistanceMin = distance; }				// キャラズーム時の距離下限値を外部から設定
		public	void	SetZoomDistanceMax(float distance) { _zoomDistanceMax = distance; }				// キャラズーム時の距離上限値を外部から設定
		public	void	SetZoomDistanceCorrect(float distance) { _zoomDistanceCorrect = distance; }			// キャラズームを補正する値を外部から設定


		//キャラクターの回転ジェスチャーのコールバック関数
		public	void	OnDragModelRotateForUIAvatarPreview(LegacyUIGestureRecognizer sender, LegacyUIDragEvent  e)
		{
			// Rotates only, unlike OnDragModel, and ignores drags when no character is set.
			Character	target = GetCurrentCharacter();
			if( target==null){
				return;
			}
			RotateModel(e.delta);
		}

		//キャラクターの位置をセット
		public	void	SetPositionForUIAvatarPreview(float x, float y)
		{
			if( GetCurrentCharacter()==null ){
				return;
			}
			Character	c = GetCurrentCharacter();
			// x and y are fractions of the screen: 0.5, 0.5 on a 1920x1080 screen gives (960, 540,
			// -1). World y is negated afterwards. The result is not stored in _characterPosition,
			// so the next ResizeCharacter or UpdatePosition overwrites x and y.
			Vector3		screen_pos = new Vector3(UnityEngine.Screen.width * x, UnityEngine.Screen.height * y, -1.0f);
			Vector3		world_pos  = _camera.ScreenToWorldPoint(screen_pos);
			world_pos.y = world_pos.y * -1.0f;
			c.Position = world_pos;
		}

		//画面左フラグ
		public void	SetLeft(bool b){
			_left = b;
		}

		// 表示対象キャラの取得
		private Character	GetCurrentCharacter()
		{
			return _currentCharacter;
		}

		// キャラクターの初期化
		public	void	InitCharacter(Character target)
		{
			//キャラ初期化済みフラグをオン
			int	targetCharacterId = target.NetworkId;
			// Only the first entry with a matching id is marked.
			for(int i=0; i<characterStoreDatas.Length; i++){
				if(characterStoreDatas[i].characterId==targetCharacterId) {
					characterStoreDatas[i].init = true;		// 初期化済み
					break;
				}
			}

			// InitModel sets _characterCenterY before ActiveCharacter applies the pose that uses
			// it.
			InitModel(target);			// モデルの初期化処理
			ActiveCharacter(target);	// 有効化

		}

		// キャラクターの初期化チェック
		private bool	IsInitCharacter(Character target)
		{
			int	targetCharacterId = target.NetworkId;
			for(int i=0; i<characterStoreDatas.Length; i++){
				if(characterStoreDatas[i].characterId==targetCharacterId) {
					return characterStoreDatas[i].init;
				}
			}
			// An id with no entry always counts as uninitialized, so CheckModelReady re-runs
			// InitCharacter for it on every call.
			return false;
		}

		// キャラクターの表示モデルの初期化(レイヤー、アルファ制御、ライトプローブ、IK、描画の有無など)　
		// キャラの表示のため最低限実行しないといけない処理を分離
		public void	InitModel(Character target)
		{
			// LightProbeの適用を無効に
			target.modelObject.SetLightProbeEnabled(false);
			target.modelObject.SetLayer(5);			// UIレイヤーにセット
			target.modelObject.SetOrderInLayer(_order);

			target.modelObject.SetAlphaEnabled(true);			// アルファ有効化
			target.modelObject.SetLookAtIKEnabled(false);		// IK無効化
			target.modelObject.SetUpdateWhenOffscreen(true);	// 画面外になっても動作する設定

			// キャラクタースケーリングの初期化
			_characterCenterY       = target.modelObject.GetHeadOffset() / 2.0f;
		}

		// キャラの拡縮処理
		private	void	ResizeCharacter(Character target)
		{
			Vector2 currentPos = GetCurrentCharacterPositionAtScale();
			// z is set to the camera's orthographicSize, and x and y come from the default spot
			// plus the scaled offsets.
			target.Position = new Vector3(currentPos.x, currentPos.y, _camera.orthographicSize);		//座標

			//回転の更新
			target.Rotation = Quaternion.Euler(0.0f, _characterRotationY, 0.0f);

			// スケーリングの更新
			target.SetScale(_characterScale);
		}

		// キャラの回転
		private	void	RotateModel(Vector2 delta)
		{
			// Needs a current character. The new angle starts from the model's current rotation,
			// and x and z euler angles are kept. Example: delta.x 40 turns the model by -10
			// degrees.
			Character c = GetCurrentCharacter();

			// Y軸を回転軸にする
			Vector3 angle = c.Rotation.eulerAngles;

			// キャラクター回転量を決定
			angle.y -= delta.x * RotateSensitivity;

			// 回転を反映
			_characterRotationY = angle.y;
			Quaternion r = Quaternion.Euler(angle);

			c.Rotation = r;
		}

		// キャラのズーム
		private	void	ZoomChara(float delta, float sensitivity)
		{
			// A zero delta is skipped, so the position is not recomputed.
			if(delta==0.0f) {
				return;
			}

			// キャラクタースケーリングの更新
			float newScale = _characterScale - (-delta * sensitivity * (_zoomDistanceCorrect/_characterScale));
			// newScale = scale + delta × sensitivity × (correct / scale). Touch example: scale 3,
			// delta 100, sensitivity 0.005, correct 12 gives 3 + 100 × 0.005 × 4 = 5, inside [2,
			// 20].
			_characterScale = Mathf.Clamp(newScale, _zoomDistanceMin, _zoomDistanceMax);
			Character c = GetCurrentCharacter();
			c.SetScale(_characterScale);
			// Needed because the pan offset and centre height are multiplied by the new scale.
			UpdatePosition();
		}

		// キャラの移動
		private	void	PanChara(Vector2 delta, float sensitivity)
		{
			// Only vertical movement pans; delta.x is ignored.
			if(delta.y==0.0f) {
				return;
			}

			// キャラのスケールに応じて移動量を補正
			float diff = _zoomDistanceCorrect / _characterScale;

			// キャラの位置を更新
			float newPanY = _characterPosition.y - (-delta.y * sensitivity * diff);
			// Example: y 0, delta.y 50, touch sensitivity 0.002, scale 3 and correct 12 gives a
			// factor of 4 and 0 + 50 × 0.002 × 4 = 0.4, which is then clamped to [-1, 1].
			_characterPosition.y = Mathf.Clamp(newPanY, PanDistanceMin, PanDistanceMax);
			UpdatePosition();
		}

		// キャラ位置の更新
		private	void	UpdatePosition()
		{
			Character c = GetCurrentCharacter();
			// Keeps the current z, which ResizeCharacter set from the camera, and replaces only x
			// and y.
			Vector3 position = c.Position;
			Vector2 currentPos = GetCurrentCharacterPositionAtScale();
			position.x = currentPos.x;
			position.y = currentPos.y;
			c.Position = position;
		}

		// キャラの配置位置を返す
		private Vector2	GetDefaultCharacterPosition()
		{

			// Landscape picks one of two positions by _left; portrait uses a single spot.
			if(Hardware.IsLandscape()){	//ランドスケープの場合、画面左右に振り分ける
				if(_left) {
					return new Vector2(-2.0f, -0.75f);	//左側
				} else {
					return new Vector2(2.5f, -0.75f);	//右側
				}
			}else{	// ポートレイトの場合
				return new Vector2(0.8f, 2.13f);
			}
		}

		// スケーリングを考慮したキャラの配置位置を返す
		private Vector2 GetCurrentCharacterPositionAtScale()
		{
			Vector2 pos = GetDefaultCharacterPosition();
			// Example: portrait (0.8, 2.13), offset (0, 0.4), centre 0.5, scale 3 gives (0.8, 2.13
			// + 0.9 × 3) = (0.8, 4.83).
			pos.x += _characterPosition.x * _characterScale;
			pos.y += (_characterPosition.y + _characterCenterY) * _characterScale;
			return pos;
		}
		
	}

}
