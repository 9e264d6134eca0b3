/*
 * Scene component that carries a map's lighting objects and bloom parameters. On Awake it hands
 * itself to the MapManager singleton, whose ApplyRenderSetting and DestroySettings then use these
 * fields.
 */
namespace Briletro
{
	using System;
	using UnityEngine;
	
	//
	// マップの描画設定
	//
	public class MapRenderSetting : MonoBehaviour
	{
		[Serializable]
		public class LightmapDataStruct
		{
			public Texture2D lightmapFar;
			public Texture2D lightmapNear;
		}
		
		public LightProbes lightProbes;
		public GameObject meshObject;
		public GameObject commonObject;
		public GameObject colliderObject;
		public Light lightObject;
		public LensFlare lensFlareObject;
		public BloomParam bloomParam = new BloomParam();

		[Serializable]
		public class BloomParam
		{
			public Bloom.BlendMode blendMode;
			public float intensity = 0.75f;
			public float threshold = 0.25f;
			public float blurSpread = 2.5f;
			public bool enabled = true;
		}
		
		//
		// 起動イベント関数
		//
		
		void Awake()
		{
			// MapManager.CreateInstance must have run before the scene loads, or manager is null
			// and Awake throws.
			MapManager manager = MapManager.GetInstance();
			manager.settings = this;
		}
	}
}
