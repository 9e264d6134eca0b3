/*
 * Loads UI images and effects into one static slot array, one screen set at a time, and manages
 * alpha-split materials for their textures. Each Init method builds a name list, allocates or
 * reuses iResource and loads every name through ResourceManager at the slot given by its NUM
 * constant, and the matching CheckLoadingFinished method polls IsReady over that range.
 * getResource reads a slot by NUM, and release unloads every slot after dropping all alpha-split
 * materials. addAlphaSplitMaterial caches one normal and one clip-rect material per base texture,
 * which the set methods later apply to graphics or renderers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Briletro;

/**
 * UIécÇ© èäÇ»Ç«ÇÃÉäÉ\Å[ÉXìYïtÇÃéñéÜê›íuÅB
 * ÇÇ–ÇÁÇ¢ÇΩÇÌÇØÇ≈Ç‡Ç»ÇÃÇ≈ÅAèëÇ¢ÇΩêlÇÃìÆÇ´Ç‚ÇÊÇ≠ÇµÇÁÇ»Ç¢ÅB
 * ÇΩÇ‹ÇÃUIÇÃÉäÉ\Å[ÉXÇæÇØÇ≈Ç»Ç≠rの面やメニューボタンの丸い奴なども
 * ここに定義しちゃってるので、そのうち文字が出たりすると
 * この書き方がおかしくなると思われる。
 * ヘルプのQ&Aも言語で明憂議郎td
 */
namespace Briletro {
	public static class UIResource{
		/// <summary>
		/// Shared by all screen sets: every Init except fieldInit and worldMapInit replaces the
		/// array, so only the set loaded last is addressable.
		/// </summary>
		private static IResource[]	iResource;
		/// <summary>
		/// Each group declares START, END and MAX members bracketing its slots; START and END are
		/// array indices and MAX is the count, e.g. LOGO_IMAGE_START 0, LOGO_IMAGE_END 2,
		/// LOGO_RES_MAX 2.
		/// </summary>
		public enum NUM{
			// ロゴ（ここから）
			LOGO_RES_START = 0,
			LOGO_IMAGE_START = LOGO_RES_START,
			LOGO_COMPANY = LOGO_IMAGE_START,
			LOGO_BISHAMON,
			LOGO_IMAGE_END,
			LOGO_RES_END = LOGO_IMAGE_END,
			LOGO_IMAGE_MAX = LOGO_IMAGE_END - LOGO_IMAGE_START,
			LOGO_RES_MAX = LOGO_RES_END - LOGO_RES_START,
			// ロゴ（ここまで）

			// タイトル（ここから）
			TITLE_RES_START = 0,
			TITLE_IMAGE_START = TITLE_RES_START,
			TITLE_COMMON_2 = TITLE_IMAGE_START,
			TITLE_COMMON_LOCALIZE_2,
			
			TITLE_COMMON_2_ALPHA,
			TITLE_COMMON_LOCALIZE_2_ALPHA,

			TITLE_COMMON_3,
			TITLE_COMMON_LOCALIZE_3,
			
			TITLE_COMMON_3_ALPHA,
			TITLE_COMMON_LOCALIZE_3_ALPHA,

			TITLE_BG,
			TITLE_ILLUST,
			TITLE_LOCALIZE,

			TITLE_ILLUST_ALPHA,
			TITLE_LOCALIZE_ALPHA,
			TITLE_OPBG,
			TITLE_OPMOJI1,
			TITLE_OPMOJI2,
			TITLE_IMAGE_END,
			TITLE_EFFECT_START = TITLE_IMAGE_END,
			TITLE_DECO = TITLE_EFFECT_START,
			TITLE_EFFECT_END,
			TITLE_RES_END = TITLE_EFFECT_END,
			TITLE_IMAGE_MAX = TITLE_IMAGE_END - TITLE_IMAGE_START,
			TITLE_EFFECT_MAX = TITLE_EFFECT_END - TITLE_EFFECT_START,
			TITLE_RES_MAX = TITLE_RES_END - TITLE_RES_START,
			// タイトル（ここまで）

			// 共通（ここから）
			COMMON_RES_START = TITLE_RES_START,
			COMMON_IMAGE_START = COMMON_RES_START,
			COMMON_2 = COMMON_IMAGE_START,
			COMMON_LOCALIZE_2,
			
			COMMON_2_ALPHA,
			COMMON_LOCALIZE_2_ALPHA,

			COMMON_3,
			COMMON_LOCALIZE_3,
			
			COMMON_3_ALPHA,
			COMMON_LOCALIZE_3_ALPHA,

			LOADING_ICON,
			COMMON_NUMBER,
			COMMON_NUMBER_ALPHA,
			IMPROVE_COMMON,
			IMPROVE_COMMON_ALPHA,
			COMMON_IMAGE_END,
			COMMON_EFFECT_START = COMMON_IMAGE_END,
			COMMON_RANK1 = COMMON_EFFECT_START,
			COMMON_RANK2,
			COMMON_RANK3,
			COMMON_BG_GACHA,
			COMMON_EFFECT_END,
			COMMON_RES_END = COMMON_EFFECT_END,
			COMMON_IMAGE_MAX = COMMON_IMAGE_END - COMMON_IMAGE_START,
			COMMON_EFFECT_MAX = COMMON_EFFECT_END - COMMON_EFFECT_START,
			COMMON_RES_MAX = COMMON_RES_END - COMMON_RES_START,
			// 共通（ここまで）

			// フィールド（ここから）
			FIELD_RES_START = COMMON_RES_END,
			FIELD_IMAGE_START = FIELD_RES_START,
			IMG_009_LOCALIZE = FIELD_IMAGE_START,
			IMG_006_HOUSING,
			IMG_011_LOCALIZE,
			IMG_011_LOCALIZE_2,

			IMG_012_LOCALIZE,
			IMG_000_SYUDAN,
			IMG_000_MIRRATIV,
			WORLDMAP_ICON,
			IMG_009_LOCALIZE_ALPHA,
			IMG_006_HOUSING_ALPHA,

			IMG_011_LOCALIZE_ALPHA,
			IMG_011_LOCALIZE_2_ALPHA,
			
			IMG_012_LOCALIZE_ALPHA,
			IMG_000_SYUDAN_ALPHA,
			IMG_000_MIRRATIV_ALPHA,
			WORLDMAP_ICON_ALPHA,
			MENU_005_BG,

			SHOP_BUTTON_1,
			SHOP_BUTTON_2,

			LETTER_BOX,

			FIELD_IMAGE_END,
			FIELD_PREFAB_START = FIELD_IMAGE_END,
			KEYBOARD = FIELD_PREFAB_START,
			TEXT_FIELD,
			FIELD_PREFAB_END,
			FIELD_RES_END = FIELD_PREFAB_END,
			FIELD_IMAGE_MAX = FIELD_IMAGE_END - FIELD_IMAGE_START,
			FIELD_PREFAB_MAX = FIELD_PREFAB_END - FIELD_PREFAB_START,
			FIELD_RES_MAX = FIELD_RES_END - FIELD_RES_START,
			// フィールド（ここまで）

			// ワールドマップ（ここから）
			WORLD_MAP_RES_START = FIELD_RES_END,
			WORLD_MAP_IMAGE_START = WORLD_MAP_RES_START,
			WORLD_MAP1 = WORLD_MAP_IMAGE_START,
			WORLD_MAP_IMAGE_END,
			WORLD_MAP_RES_END = WORLD_MAP_IMAGE_END,
			WORLD_MAP_IMAGE_MAX= WORLD_MAP_IMAGE_END - WORLD_MAP_IMAGE_START,
			WORLD_MAP_RES_MAX = WORLD_MAP_RES_END - WORLD_MAP_RES_START,
			// ワールドマップ（ここまで）

			// 改造
			UI_IMPROVE_RES_START = WORLD_MAP_RES_END,
			UI_IMPROVE_RES_END = UI_IMPROVE_RES_START + 1,
			UI_IMPROVE_MAX = UI_IMPROVE_RES_END - UI_IMPROVE_RES_START,
			// 改造

			// フィールドバトル（ここから）
			FIELD_BATTLE_RES_MAX = UI_IMPROVE_RES_END,
			// フィールドバトル（ここまで）
		}

		public static void logoInit(SaveData saveData){
			string [] images;

			// 1. ここから画像ロード設定（テスト用なので適当に）
			images = new string[]{
				saveData.GetLanguagePath("001_norvelinlogo"),
				"bishamon",
			};

			// Indexing images by i - LOGO_IMAGE_START keeps the list order equal to the enum
			// order; adding a name means adding a NUM member at the same position.
			iResource = new IResource[(int)NUM.LOGO_RES_MAX];
			for(int i=(int)NUM.LOGO_IMAGE_START;i<(int)NUM.LOGO_IMAGE_END;i++){
				iResource[i] = ResourceManager.Load("ui/"+images[i-(int)NUM.LOGO_IMAGE_START]);
			}
		}

		public static bool logoCheckLoadingFinished(){
			// True only once every slot of the set reports IsReady.
			for(int i=0;i<(int)NUM.LOGO_RES_MAX;i++){
				if(!iResource[i].IsReady())return false;
			}
			return true;
		}

		public static void titleInit(SaveData saveData){
			string [] images;

			// 1. ここから画像ロード設定（テスト用なので適当に）
			images = new string[]{
				"000_common_2",
				saveData.GetLanguagePath("000_localize_2"),
				"000_common_2_a",
				saveData.GetLanguagePath("000_localize_2_a"),
				"000_common_3",
				saveData.GetLanguagePath("000_localize_3"),
				"000_common_3_a",
				saveData.GetLanguagePath("000_localize_3_a"),

				"001_bg",
				"001_illust",
				saveData.GetLanguagePath("001_localize"),
				"001_illust_a",
				saveData.GetLanguagePath("001_localize_a"),
				"001_opbg",
				saveData.GetLanguagePath("001_opmoji1"),
				saveData.GetLanguagePath("001_opmoji2"),
				"title_deco_1",
			};

			iResource = new IResource[(int)NUM.TITLE_RES_MAX];
			// Title images load from the ui folder and its effect from the effects folder.
			for(int i=(int)NUM.TITLE_IMAGE_START;i<(int)NUM.TITLE_IMAGE_END;i++){
				iResource[i] = ResourceManager.Load("ui/"+images[i-(int)NUM.TITLE_IMAGE_START]);
			}
			for(int i=(int)NUM.TITLE_EFFECT_START;i<(int)NUM.TITLE_EFFECT_END;i++){
				// Effects continue at the next positions of the same name list, so TITLE_DECO,
				// slot 16, loads 'effects/title_deco_1'.
				iResource[i] = ResourceManager.Load("effects/"+images[i-(int)NUM.TITLE_IMAGE_START]);
			}
		}

		public static bool titleCheckLoadingFinished(){
			for(int i=0;i<(int)NUM.TITLE_RES_MAX;i++){
				if(!iResource[i].IsReady())return false;
			}
			return true;
		}
		public static void alertInit(SaveData saveData){
			string[] images = new string[]{
				"000_common_2",
				saveData.GetLanguagePath("000_localize_2"),
				"000_common_2_a",
				saveData.GetLanguagePath("000_localize_2_a"),
				"000_common_3",
				saveData.GetLanguagePath("000_localize_3"),
				"000_common_3_a",
				saveData.GetLanguagePath("000_localize_3_a"),
			};

			// Sized by the list: eight slots in the same order as COMMON_2 to
			// COMMON_LOCALIZE_3_ALPHA, so those NUM values address the alert set too.
			iResource = new IResource[images.Length];
			for(int i=0;i<iResource.Length;i++){
				iResource[i] = ResourceManager.Load("ui/"+images[i]);
			}
		}

		public static bool alertCheckLoadingFinished(){
			for(int i=0;i<iResource.Length;i++){
				if(!iResource[i].IsReady())return false;
			}
			return true;
		}
		
		public static void commonInit(SaveData saveData){
			string [] image;

			image = new string[]{
				"000_common_2",
				saveData.GetLanguagePath("000_localize_2"),
				"000_common_2_a",
				saveData.GetLanguagePath("000_localize_2_a"),
				
				"000_common_3",
				saveData.GetLanguagePath("000_localize_3"),
				"000_common_3_a",
				saveData.GetLanguagePath("000_localize_3_a"),

				"000_loadingicon01",
				"000_number",
				"000_number_a",
				"000_improve_common",
				"000_improve_common_a",

				"system_rank_1",
				"system_rank_2",
				"system_rank_3",
				"bg_gacha_1",
			};

			// Allocated to FIELD_BATTLE_RES_MAX rather than COMMON_RES_MAX so that fieldInit,
			// worldMapInit and the improve slot can fill the tail later; commonInit must therefore
			// run before them.
			iResource = new IResource[(int)NUM.FIELD_BATTLE_RES_MAX];
			for(int i=(int)NUM.COMMON_IMAGE_START;i<(int)NUM.COMMON_IMAGE_END;i++){
				iResource[i] = ResourceManager.Load("ui/"+image[i-(int)NUM.COMMON_IMAGE_START]);
			}
			for(int i=(int)NUM.COMMON_EFFECT_START;i<(int)NUM.COMMON_EFFECT_END;i++){
				// Effect slots 13 to 16 take list entries 13 to 16 from the effects folder.
				iResource[i] = ResourceManager.Load("effects/"+image[i-(int)NUM.COMMON_IMAGE_START]);
			}

		}

		public static bool commonCheckLoadingFinished(){
			// Checks only slots 0 to 16; the field and world map ranges have their own checks.
			for(int i=0;i<(int)NUM.COMMON_RES_MAX;i++){
				if(!iResource[i].IsReady())return false;
			}
			return true;
		}
		/// <summary>
		/// Polls just six common slots, so it can report true before the rest of the common set has
		/// loaded.
		/// </summary>
		public static bool commonNowLoadingCheckLoadingFinished(){
			if(!iResource[(int)NUM.COMMON_2].IsReady())return false;
			if(!iResource[(int)NUM.COMMON_LOCALIZE_2].IsReady())return false;
			if(!iResource[(int)NUM.LOADING_ICON].IsReady())return false;
			if(!iResource[(int)NUM.COMMON_2_ALPHA].IsReady())return false;
			if(!iResource[(int)NUM.COMMON_LOCALIZE_2_ALPHA].IsReady())return false;
			if(!iResource[(int)NUM.IMPROVE_COMMON_ALPHA].IsReady())return false;
			return true;
		}

		public static void fieldInit(SaveData saveData){
			string [] image;

			image = new string[]{
				saveData.GetLanguagePath("009_localize"),
				"006_housing",
				saveData.GetLanguagePath("011_localize"),
				saveData.GetLanguagePath("011_localize_2"),

				saveData.GetLanguagePath("012_localize"),
				"000_syudan",
				"000_mirrativ",
				"008_worldmapicon001",
				saveData.GetLanguagePath("009_localize_a"),
				"006_housing_a",
				
				saveData.GetLanguagePath("011_localize_a"),
				saveData.GetLanguagePath("011_localize_2_a"),
				
				saveData.GetLanguagePath("012_localize_a"),
				"000_syudan_a",
				"000_mirrativ_a",
				"008_worldmapicon001_a",

				"005_bg_2",
				saveData.GetLanguagePath("004_shop_1"),
				saveData.GetLanguagePath("004_shop_2"),

				"009_letterbox",

				"000keyboard",
				"000text_field",
			};
			// Writes into the array commonInit allocated, without reallocating, so the common
			// slots stay loaded.
			for(int i=(int)NUM.FIELD_IMAGE_START;i<(int)NUM.FIELD_IMAGE_END;i++){
				iResource[i] = ResourceManager.Load("ui/"+image[i-(int)NUM.FIELD_IMAGE_START]);
			}
			for(int i=(int)NUM.FIELD_PREFAB_START;i<(int)NUM.FIELD_PREFAB_END;i++){
				// Prefabs keep indexing from FIELD_IMAGE_START, so KEYBOARD at 37 takes list entry
				// 20, '000keyboard', and TEXT_FIELD takes entry 21.
				iResource[i] = ResourceManager.Load("ui/"+image[i-(int)NUM.FIELD_IMAGE_START]);
			}
		}

		public static bool fieldCheckLoadingFinished(){
			// Covers images and prefabs in one pass, slots 17 to 38.
			for(int i=(int)NUM.FIELD_IMAGE_START;i<(int)NUM.FIELD_PREFAB_END;i++){
				if(!iResource[i].IsReady())return false;
			}
			return true;
		}

		public static void worldMapInit(){
			// Loads only once: a filled first slot returns early, and release nulls it again so
			// the map reloads after that.
			if(iResource[(int)NUM.WORLD_MAP_IMAGE_START] != null)return;

			string [] image;

			image = new string[]{
				"wmap_1",
			};
			for(int i=(int)NUM.WORLD_MAP_IMAGE_START;i<(int)NUM.WORLD_MAP_IMAGE_END;i++){
				iResource[i] = ResourceManager.Load("ui/"+image[i-(int)NUM.WORLD_MAP_IMAGE_START]);
			}
		}

		public static bool worldMapCheckLoadingFinished(){
			for(int i=(int)NUM.WORLD_MAP_IMAGE_START;i<(int)NUM.WORLD_MAP_IMAGE_END;i++){
				if(!iResource[i].IsReady())return false;
			}
			return true;
		}

		public static UnityEngine.Object getResource( NUM _num ){
			// Reads the slot of whichever set was loaded last; because values overlap across sets,
			// the same index means different assets under different Inits.
			return iResource[(int)_num].GetResource();
		}

		public static void release()
		{
			// Materials go first, then each slot is unloaded immediately and nulled, which also
			// lets worldMapInit load again.
			releaseAlphaSplitMaterial();

			for(int i = 0; i < iResource.Length; i++) {
				ResourceManager.UnloadImmidiate(iResource[i]);
				iResource[i] = null;
			}
		}

		public static UnityEngine.Object getRareRankResource( RareClass rareRank ){
			NUM uiResNum;
			// Ranks R_4 and up take slot 14, R_3 slot 13 and lower ranks slot 15; with the common
			// set loaded these slots hold COMMON_RANK2, COMMON_RANK1 and COMMON_RANK3.
			if( (int)rareRank >= (int)RareClass.R_4 ){
				uiResNum = NUM.TITLE_OPMOJI1;
			}else if( (int)rareRank >= (int)RareClass.R_3 ){
				uiResNum = NUM.TITLE_OPBG;
			}else{
				uiResNum = NUM.TITLE_OPMOJI2;
			}

			return getResource( uiResNum );
		}

		/// <summary>
		/// UI用の A8テクスチャにマテリアルをセットしてもらうようにする
		/// </summary>
		public static void addAlphaSplitMaterial(NUM baseTexNum, NUM alphaTexNum, LegacyUICreator uiCreator)
		{
			// A resource that is not a Texture becomes null through as, and the overload below
			// then does nothing.
			Texture baseTexture = getResource(baseTexNum) as Texture;
			Texture alphaTexture = getResource(alphaTexNum) as Texture;

			addAlphaSplitMaterial(baseTexture, alphaTexture, uiCreator);
		}

		public static void addAlphaSplitMaterial(Texture baseTexture, Texture alphaTexture, LegacyUICreator uiCreator)
		{
			if(baseTexture == null || alphaTexture == null) {
				return;
			}

			// Each list holds at most one entry per base texture, so a repeat call for the same
			// texture reuses the existing materials and ignores a different alpha texture.
			if(!isAlphaSplitMaterialContained(asMaterialMap, baseTexture)) {
				var baseMaterial = uiCreator.GetRawImageMaterial();
				// The last argument is false here and true in the clip-rect branch below.
				var material = AlphaSplitMaterial.Add(baseMaterial, alphaTexture, false);
				var newEntry = new AlphaSplitEntry(baseTexture, baseMaterial, material);
				asMaterialMap.Add(newEntry);
			}

			if(!isAlphaSplitMaterialContained(asClipRectMaterialMap, baseTexture)) {
				var baseMaterial = uiCreator.GetClipRectRawImageMaterial();
				var material = AlphaSplitMaterial.Add(baseMaterial, alphaTexture, true);
				var newEntry = new AlphaSplitEntry(baseTexture, baseMaterial, material);
				asClipRectMaterialMap.Add(newEntry);
			}
		}

		/// <summary>
		/// Keeps the base material next to the alpha-split one so getDefaultMaterial can hand back
		/// the original.
		/// </summary>
		private class AlphaSplitEntry
		{
			public Texture texture;
			public Material baseMaterial;
			public Material material;

			public AlphaSplitEntry(Texture texture, Material baseMaterial, Material material)
			{
				this.texture = texture;
				this.baseMaterial = baseMaterial;
				this.material = material;
			}
		}

		private static List<AlphaSplitEntry> asMaterialMap = new List<AlphaSplitEntry>();			// masterialの処理用
		private static List<AlphaSplitEntry> asClipRectMaterialMap = new List<AlphaSplitEntry>();	// createClipRectMasterialの処理用

		/// <summary>
		/// Linear scan comparing texture references; lists stay small, holding one entry per
		/// texture added.
		/// </summary>
		private static bool isAlphaSplitMaterialContained(List<AlphaSplitEntry> asMaterials, Texture baseTexture)
		{
			for(int num = 0, size = asMaterials.Count; num < size; ++num) {
				if(asMaterials[num].texture == baseTexture) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Leaves the graphic's material unchanged when the texture is null or has no entry in the
		/// chosen list.
		/// </summary>
		public static void setGraphicAlphaSplitMaterial(Texture baseTexture, bool isClipRect, UnityEngine.UI.Graphic refGraphic)
		{
			if(baseTexture != null) {
				Material mat = getAlphaSplitMaterial(baseTexture, isClipRect);
				if(mat != null) {
					refGraphic.material = mat;
				}
			}
		}

		/// <summary>
		/// Same lookup, but puts back the material the entry was created from.
		/// </summary>
		public static void setGraphicDefaultMaterial(Texture baseTexture, bool isClipRect, UnityEngine.UI.Graphic refGraphic)
		{
			if(baseTexture != null) {
				Material mat = getDefaultMaterial(baseTexture, isClipRect);
				if(mat != null) {
					refGraphic.material = mat;
				}
			}
		}
		public static void setRendererAlphaSplitMaterial(Texture baseTexture, bool isClipRect, MeshRenderer refMeshRenderer)
		{
			if(baseTexture != null) {
				Material mat = getAlphaSplitMaterial(baseTexture, isClipRect);
				if(mat != null) {
					refMeshRenderer.material = mat;
				}
			}
		}

		/// <summary>
		/// Returns null when no entry matches; the callers then keep the current material.
		/// </summary>
		private static Material getAlphaSplitMaterial(Texture baseTexture, bool isClipRect)
		{
			if(isClipRect) {
				for(int num = 0, size = asClipRectMaterialMap.Count; num < size; ++num) {
					if(asClipRectMaterialMap[num].texture == baseTexture) {
						return asClipRectMaterialMap[num].material;
					}
				}
			} else {
				for(int num = 0, size = asMaterialMap.Count; num < size; ++num) {
					if(asMaterialMap[num].texture == baseTexture) {
						return asMaterialMap[num].material;
					}
				}
			}

			return null;
		}

		private static Material getDefaultMaterial(Texture baseTexture, bool isClipRect)
		{
			if(isClipRect) {
				for(int num = 0, size = asClipRectMaterialMap.Count; num < size; ++num) {
					if(asClipRectMaterialMap[num].texture == baseTexture) {
						return asClipRectMaterialMap[num].baseMaterial;
					}
				}
			} else {
				for(int num = 0, size = asMaterialMap.Count; num < size; ++num) {
					if(asMaterialMap[num].texture == baseTexture) {
						return asMaterialMap[num].baseMaterial;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// 指定テクスチャのAlphaSplitマテリアル破棄
		/// </summary>
		/// <param name="baseTexture"></param>
		public static void releaseAlphaSplitMaterial(Texture baseTexture)
		{
			for(int num = asMaterialMap.Count - 1; num >= 0; --num) {
				if(asMaterialMap[num].texture == baseTexture) {
					AlphaSplitMaterial.Remove(asMaterialMap[num].material);
					asMaterialMap.RemoveAt(num);
					break;
				}
			}

			for(int num = asClipRectMaterialMap.Count - 1; num >= 0; --num) {
				if(asClipRectMaterialMap[num].texture == baseTexture) {
					AlphaSplitMaterial.Remove(asClipRectMaterialMap[num].material);
					asClipRectMaterialMap.RemoveAt(num);
					break;
				}
			}
		}

		public static void releaseAlphaSplitMaterial()
		{
			// Walks backward so RemoveAt never shifts an entry not yet visited.
			for(int num = asMaterialMap.Count - 1; num >= 0; --num) {
				AlphaSplitMaterial.Remove(asMaterialMap[num].material);
				asMaterialMap.RemoveAt(num);
			}

			for(int num = asClipRectMaterialMap.Count - 1; num >= 0; --num) {
				AlphaSplitMaterial.Remove(asClipRectMaterialMap[num].material);
				asClipRectMaterialMap.RemoveAt(num);
			}
		}
	}
}
