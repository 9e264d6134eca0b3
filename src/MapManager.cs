/*
 * Owns the current map. It loads the level scene for a map id, picks a time-of-day variant, adds a
 * ground collider, and holds the camera post effects and the ambient foot effects. One static
 * instance is created and destroyed explicitly. MapRenderSetting objects in a loaded scene
 * register into settings, and ApplyRenderSetting reads them. ChangeMap and Load tear down the
 * previous map through Reset first.
 */
namespace Briletro
{
	using UnityEngine;
	
	//
	// マップを管理するクラス
	//
	
	public class MapManager
	{
		public int mapId;								// マップID
		public MapRenderSetting settings;				// 描画設定
		public ColorCorrectionCurve colorCorrectionCurve;	// ポストエフェクト：カラーコレクションカーブ
		public ColorCorrectionMatrix colorCorrectionMatrix;	// ポストエフェクト：カラーマトリクス
		public Monochrome monochrome;					// ポストエフェクト：モノクロ
		public Sepia sepia;								// ポストエフェクト：セピア
		public DepthOfField dof;						// ポストエフェクト：被写界深度
		public Bloom bloom;								// ポストエフェクト：ブルーム
		public CameraMotionBlur cameraMotionBlur;		// ポストエフェクト：残像
		public MapData mapData;							// マップデータ
		public int footAmbientId;						// 足元エフェクトID

		/// <summary>
		/// Null until CreateInstance and again after DestroyInstance; GetInstance returns it as is.
		/// </summary>
		private static MapManager instance;				// インスタンス
		
		private IResource mapResource;					// マップリソース
		private IResource footEffectResource;			// 足元エフェクトリソース
		private IResource footPrintEffectResource;		// 足跡エフェクトリソース
		/// <summary>
		/// Eight scratch ints, reached through SetTmpWork and GetTmpWork and zeroed on ChangeMap
		/// and Destroy; an index outside 0 to 7 throws.
		/// </summary>
		private int[] tmpWork = new int[8];				// 動的生成
		
		//
		// 構築メソッド
		//
		
		public MapManager()
		{
		}
		
		//
		// インスタンス生成
		//
		
		public static void CreateInstance()
		{
			if (instance == null)
			{
				instance = new MapManager();
			}
		}
		
		//
		// インスタンスの破棄
		//
		
		public static void DestroyInstance()
		{
			if (instance != null)
			{
				instance.Destroy();
				instance = null;
			}
		}
		
		//
		// インスタンスの取得
		//
		
		public static MapManager GetInstance()
		{
			return instance;
		}
		
		//
		// マップの変更
		//
		
		public void ChangeMap(int mapId, float currentTime, MasterDatas masterDatas)
		{
			// Reset runs while this.mapId still holds the previous map, so the blank scene loads
			// only when a map was already set. The very first call, with mapId 0, skips it.
			InitPostEffect();
			Reset();
			// Keeps the low 16 bits, so 0x12345 becomes 0x2345.
			mapId &= 0xffff;
			mapData = masterDatas.masterMapData.GetById(mapId);
			for (int i = 0; i < tmpWork.Length; i++)
			{
				tmpWork[i] = 0;
			}

			this.mapId = mapId;
			
			var filename = mapData.filename;
			
			// Hours 6 to under 16 use the base file. Hours 16 to under 18 add "_eve", and 18 or
			// later or under 6 add "_night", each only if the map has that flag. For 17.5 with
			// Evening set, the name becomes filename + "_eve". NaN matches no band and keeps the
			// base file.
			if (6 <= currentTime && currentTime < 16) {
				
			} else if (16 <= currentTime && currentTime < 18) {
				if ((mapData.dayNightCycleFlags & MapDayNightCycleFlag.Evening) != 0) {
					filename += "_eve";
				}
			} else if (18 <= currentTime || currentTime < 6)  {
				if ((mapData.dayNightCycleFlags & MapDayNightCycleFlag.Night) != 0) {
					filename += "_night";
				}
			}
			
			// A local copy, so the callback uses this map's data even if the field changes or is
			// cleared before loading finishes.
			MapData data = mapData;
			mapResource = ResourceManager.LoadLevel("models/map/" + filename, filename, false, (param, res, result) => CreateGround(data));

			LoadAmbientEffect();
		}

		/// <summary>
		/// Unlike ChangeMap, this loads only the base file. It leaves post effects, tmpWork, the
		/// mapId and mapData fields and the ambient effects untouched, so Reset's blank-scene check
		/// still sees the old mapId.
		/// </summary>
		public void Load(int mapId, MasterDatas masterDatas)
		{
			Reset();
			mapId &= 0xffff;
			MapData mapData = masterDatas.masterMapData.GetById(mapId);
			var filename = mapData.filename;
			mapResource = ResourceManager.LoadLevel("models/map/" + filename, filename, false, (param, res, result) => CreateGround(mapData));
		}

		//
		// 地面を置く
		//
		// マップのシーンの地面の代わり: 歩行とカメラが調べる地面のレイヤー (8) に、表の当たり範囲 (collisionMin/Max) の
		// 広さで上面が高さ 0 の平らな箱を置く。シーンの物なので次のシーンの読み込みで消える
		
		private void CreateGround(MapData data)
		{
			var ground = new GameObject("ground");
			ground.layer = 8;
			var box = ground.AddComponent<BoxCollider>();
			// Example: collisionMin (-10,-2,-20) and collisionMax (10,5,20) give center (0,-1,0)
			// and size (20,2,40), so the box spans y from -2 to 0; collisionMax.y is not used.
			box.center = new Vector3((data.collisionMin.x + data.collisionMax.x) * 0.5f, data.collisionMin.y * 0.5f, (data.collisionMin.z + data.collisionMax.z) * 0.5f);
			box.size = new Vector3(data.collisionMax.x - data.collisionMin.x, -data.collisionMin.y, data.collisionMax.z - data.collisionMin.z);
		}

		//
		// ワーク変数
		//
		
		public void SetTmpWork(int index, int value)
		{
			tmpWork[index] = value;
		}
		
		public int GetTmpWork(int index)
		{
			return tmpWork[index];
		}
		
		//
		// 描画設定を適用する
		//
		
		public void ApplyRenderSetting()
		{
			InitPostEffect();
			
			if (settings != null)
			{
				MapRenderSetting.BloomParam bloomParam = settings.bloomParam;
				bloom.SetBlendMode(bloomParam.blendMode);
				bloom.SetIntensity(bloomParam.intensity);
				bloom.SetThreshold(bloomParam.threshold);
				bloom.SetBlurSpread(bloomParam.blurSpread);

				ApplyLighting();
			}

			
			// With settings null, this disables bloom, because SetBloomEnabled turns it on only
			// when a map setting allows it.
			SetBloomEnabled(true);
		}
		
		//
		// ブルームの有効を設定する
		//
		
		public void SetBloomEnabled(bool b)
		{
			// Enabling needs all three: a settings object, its bloomParam.enabled, and the
			// player's config; disabling always applies. bloom must be non-null, so InitPostEffect
			// must have run since the last DestroyPostEffect.
			if (b) {
				if (settings != null) {
					MapRenderSetting.BloomParam bloomParam = settings.bloomParam;
					b = bloomParam.enabled;
					if (b) {
						b = GlobalData.saveData.configData.IsBloomEnabled();
					}
				} else {
					b = false;
				}
			}
			bloom.enabled = b;
		}
		
		//
		// ブルームの有効状態を取得する
		//
		
		public bool IsBloomEnabled()
		{
			return bloom.enabled;
		}
		
		//
		// 被写界深度の有効を設定する
		//
		
		public void SetDoFEnabled(bool b)
		{
			if (b) {
				// A request to enable is overridden by the cutscene depth-of-field config;
				// disabling always applies.
				b = GlobalData.saveData.configData.IsCutsceneDoFEnabled();
			}
			dof.enabled = b;
		}
		
		//
		// 被写界深度の有効状態を取得する
		//
		
		public bool IsDoFEnabled()
		{
			return dof.enabled;
		}
		
		//
		// ポストエフェクトの破棄
		//
		
		public void DestroyPostEffect()
		{
			if (colorCorrectionCurve != null)
			{
				// DestroyImmediate removes the component from the camera at once; the next
				// InitPostEffect adds a fresh, disabled one.
				GameObject.DestroyImmediate(colorCorrectionCurve);
				colorCorrectionCurve = null;
			}

			if (colorCorrectionMatrix != null)
			{
				GameObject.DestroyImmediate(colorCorrectionMatrix);
				colorCorrectionMatrix = null;
			}
			
			if (monochrome != null)
			{
				GameObject.DestroyImmediate(monochrome);
				monochrome = null;
			}

			if (sepia != null)
			{
				GameObject.DestroyImmediate(sepia);
				sepia = null;
			}
			
			if (dof != null)
			{
				GameObject.DestroyImmediate(dof);
				dof = null;
			}

			if (bloom != null)
			{
				GameObject.DestroyImmediate(bloom);
				bloom = null;
			}

			if (cameraMotionBlur != null)
			{
				GameObject.DestroyImmediate(cameraMotionBlur);
				cameraMotionBlur = null;
			}
		}

		//
		// 準備完了状態か調べる
		//
		
		public bool IsReady()
		{
			// mapResource is set only by ChangeMap or Load and is nulled by DestroyMap, so this
			// needs a load before it and no reset in between.
			return mapResource.IsReady();
		}
		
		//
		// マップを破棄する
		//
		
		public void DestroyMap()
		{
			ResourceManager.Unload(mapResource);
			mapResource = null;
		}

		//
		// ライトの有効無効を切り替える
		//
		
		public void SetLightEnabled(bool b)
		{
			if (settings == null) {
				return;
			}
			if (settings.lightObject == null) {
				return;
			}
			settings.lightObject.enabled = b;
		}

		//
		// 環境エフェクトを生成する
		//
		
		public void LoadAmbientEffect()
		{
			//
			// 足元エフェクトは掘削.soil.01にする
			//
			
			footAmbientId = 8002;
			// Each resource is loaded at most once. Reset leaves these alone, so they persist
			// across map changes until Destroy unloads them.
			if (footEffectResource == null)
			{
				footEffectResource = ResourceManager.Load("effects/foot_soil_1");
			}
			if (footPrintEffectResource == null)
			{
				footPrintEffectResource = ResourceManager.Load("effects/foot_footprint_1");
			}
		}
		
		public IEffect CreateFootEffect()
		{
			// Returns null while the resource is still loading, so callers must handle null;
			// LoadAmbientEffect must have run first.
			if (footEffectResource.IsReady()) {
				return EffectManager.CreateEffect(footEffectResource.GetResource());
			}
			
			return null;
		}

		public IEffect CreateFootPrintEffect()
		{
			if (footPrintEffectResource.IsReady()) {
				return EffectManager.CreateEffect(footPrintEffectResource.GetResource());
			}

			return null;
		}

		//
		// 破棄
		//
		
		public void Destroy()
		{
			// Reset runs before mapId is zeroed, so the blank-scene check sees the loaded map.
			// Afterwards mapId is 0, and the next ChangeMap skips that scene load.
			Reset();
			DestroyPostEffect();
			DestroyAmbientEffect();
			mapId = 0;
			mapData = null;
			for (int i = 0; i < tmpWork.Length; i++)
			{
				tmpWork[i] = 0;
			}
		}

		//
		// 設定を破棄
		//
		
		public void DestroySettings()
		{
			if (settings == null) {
				return;
			}
			
			if (settings.meshObject != null) {
				GameObject.Destroy(settings.meshObject);
				settings.meshObject = null;
			}

			if (settings.commonObject != null) {
				GameObject.Destroy(settings.commonObject);
				settings.commonObject = null;
			}

			if (settings.colliderObject != null) {
				GameObject.Destroy(settings.colliderObject);
				settings.colliderObject = null;
			}
			if (settings.lightObject != null) {
				// Light and LensFlare are components, so their GameObjects are destroyed;
				// Object.Destroy takes effect at the end of the frame.
				GameObject.Destroy(settings.lightObject.gameObject);
				settings.lightObject = null;
			}
			if (settings.lensFlareObject != null) {
				GameObject.Destroy(settings.lensFlareObject.gameObject);
				settings.lensFlareObject = null;
			}
			GameObject.Destroy(settings.gameObject);
			settings = null;
		}
		
		//
		// リセット
		//
		
		private void Reset()
		{
			DestroyMap();
			DestroySettings();
			
			// WWWロードしたテクスチャはシーン切り替えによって破棄されるので、
			// blankシーンをロードする
			if (mapId != 0) {
				UnityEngine.SceneManagement.SceneManager.LoadScene("blank");
			}
		}
		
		//
		// ポストエフェクトの初期化
		//
		
		private void InitPostEffect()
		{
			// Each effect is reused if the camera already has it. Only a newly added one is
			// disabled and, for depth of field and motion blur, given starting values, so existing
			// settings survive repeated calls.
			var go = CameraManager.Camera.gameObject;

			// カラーコレクションカーブ
			colorCorrectionCurve = go.GetComponent<ColorCorrectionCurve>();
			if (colorCorrectionCurve == null)
			{
				colorCorrectionCurve = go.AddComponent<ColorCorrectionCurve>();
				colorCorrectionCurve.enabled = false;
			}
			
			// カラーマトリクス
			colorCorrectionMatrix = go.GetComponent<ColorCorrectionMatrix>();
			if (colorCorrectionMatrix == null)
			{
				colorCorrectionMatrix = go.AddComponent<ColorCorrectionMatrix>();
				colorCorrectionMatrix.enabled = false;
			}
			
			// モノクロ
			monochrome = go.GetComponent<Monochrome>();
			if (monochrome == null)
			{
				monochrome = go.AddComponent<Monochrome>();
				monochrome.enabled = false;
			}

			// セピア
			sepia = go.GetComponent<Sepia>();
			if (sepia == null)
			{
				sepia = go.AddComponent<Sepia>();
				sepia.enabled = false;
			}
			
			// 被写界深度
			dof = go.GetComponent<DepthOfField>();
			if (dof == null) {
				dof = go.AddComponent<DepthOfField>();
				dof.focalSize = 0.8f;
				dof.aperture = 13.0f;
				dof.enabled = false;
			}

			// ブルーム
			bloom = go.GetComponent<Bloom>();
			if (bloom == null) {
				bloom = go.AddComponent<Bloom>();
				bloom.enabled = false;
			}

			// 残像
			cameraMotionBlur = go.GetComponent<CameraMotionBlur>();
			if (cameraMotionBlur == null) {
				cameraMotionBlur = go.AddComponent<CameraMotionBlur>();
				cameraMotionBlur.SetAccumAmount(0.1f);
				cameraMotionBlur.enabled = false;
			}
		}

		//
		// ライティングを適用
		//
		
		private void ApplyLighting()
		{
			if (settings.lightProbes) {
				LightmapSettings.lightProbes = settings.lightProbes;
			}
			
			if (settings.lightObject != null) {
				// The map light is on only for soft shadows; every other shadow type turns it off.
				if (GlobalData.saveData.configData.GetShadowType() == ShadowType.Soft) {
					settings.lightObject.enabled = true;
				} else {
					settings.lightObject.enabled = false;
				}
			}
		}
		
		//
		// 環境エフェクトリソースを破棄する
		//
		
		private void DestroyAmbientEffect()
		{
			ResourceManager.Unload(footEffectResource);
			footEffectResource = null;
			ResourceManager.Unload(footPrintEffectResource);
			footPrintEffectResource = null;
		}
	}
}
