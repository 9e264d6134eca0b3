/*
 * Keeps every field character in one list, each backed by its own GameObject that is created with
 * DontDestroyOnLoad and destroyed immediately on removal. The Add methods build a character
 * through CreateCharacter and then attach avatar data and a display name, the Get methods scan the
 * list for a network id plus a type or role, and the Remove methods tear characters down. Update
 * runs each active character and, when asked, lets CharacterLoader start at most one model load
 * per call, only while the loader is idle. With visibleLimitFlag on, loading is limited by
 * distance to outOfRangeTarget and by per-type visible counts, models that stay out of range are
 * dropped after a timeout, and overlapping bodies are pushed apart. priorityCaches is written
 * while a load is chosen and read afterwards to decide which loaded models start expiring.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Briletro
{
	public class CharacterManager
	{
		/// <summary>
		/// Public value; not read anywhere inside this class.
		/// </summary>
		public const float LoadModelDistanceFar = 40.0f;


		/// <summary>
		/// Radii are world units but are always compared squared against squared distances; the
		/// lifetime is in seconds and counts down by Time.deltaTime.
		/// </summary>
		private const float LoadModelDistanceDefault = 15.0f;
		/// <summary>
		/// Also the lower bound that GetLoadModelDistanceMax never goes below.
		/// </summary>
		private const float LoadModelDistanceForEnemy = 40.0f;
		private const float LoadModelLifeTime = 5.0f;

		// モデルの同時描画数を制限するフラグ
		public bool visibleLimitFlag = false;

		// キャラクター
		private List<Character> characters = new List<Character>();


		// モデル生成処理の優先度（高＞低）
		private enum CharacterPriority
		{
			/// <summary>
			/// The enum order is the load priority, so a larger value wins; None is the starting
			/// value any real priority beats, and Max sizes priorityCaches.
			/// </summary>
			None = 0,
			Person,						// 森の人
			Enemy,						// 敵キャラ
			FollowingCharacter,			// 仲間
			Gm,							// GM
			Player,						// プレイヤー本人
			NonPlayer,					// NPC
			Clutter,					// 背景（自動表示：ポップ的な）
			Critter,					// 小動物
			Max,
		};

		// モデル生成処理を判定するときに使われる各キャラクタータイプの最も近い距離
		private float[] priorityCaches = new float[(int)CharacterPriority.Max];

		// 各キャラクタータイプのモデル生成の優先度ごとに表示しておくキャラクタの数
		private int visiblePersonCount = 0;
		/// <summary>
		/// Together with visiblePersonCount, these rise by one when AddCreateCommand arms a
		/// character's modelLifeTime and fall by one when that lifetime runs out or the character
		/// is removed through RemoveCharacter; IsOutOfVisibleLimit compares them with the
		/// configured limits.
		/// </summary>
		private int visibleNonPlayerCount = 0;
		private int visibleEnemyCount = 0;


		// モデル削除、生成の判定に使われるターゲット
		private Character outOfRangeTarget = null;

		// モデルがセットアップされる距離
		private float loadModelDistance = LoadModelDistanceDefault;
		/// <summary>
		/// Enemies use their own radius; the Set methods change these two fields and
		/// ResetLoadModelDistance restores both constants.
		/// </summary>
		private float loadModelDistanceForEnemy = LoadModelDistanceForEnemy;


		// Constructor.
		public CharacterManager()
		{
			DebugGCWatcher.Register(this);
		}

		// インスタンスを破棄
		public void Destroy()
		{
			// すべてリストから出してから削除
			for (int i = characters.Count - 1; i >= 0; --i) {
				// Characters are not taken out of the list one by one here, because the whole list
				// is dropped right after.
				characters[i].Destroy();
				GameObject.DestroyImmediate(characters[i].selfObject);
			}
			// With the list set to null, any later call that reads characters fails, so the
			// manager must not be used after Destroy.
			characters = null;
			visiblePersonCount = 0;
			visibleNonPlayerCount = 0;
			visibleEnemyCount = 0;
		}

		// キャラクターの数取得
		public int GetCharacterCount()
		{
			return characters.Count;
		}

		// キャラクターの取得
		public Character GetCharacterByIndex(int index)
		{
			// No bounds check; an index outside 0..Count-1 throws from List.
			return characters[index];
		}

		// ユーザーのキャラクターの取得
		public Character GetUserById(int id)
		{
			// Linear scan in creation order; the first character with this network id that is a
			// user wins, because other kinds of character can share the same id. Returns null when
			// none matches.
			for (int i = 0, cnt = characters.Count; i < cnt; ++i) {
				Character character = characters[i];
				if (character.NetworkId == id && character.IsUser) {
					return character;
				}
			}

			return null;
		}

		// ユーザーorエネミーのキャラクターの取得
		public Character GetUserOrEnemyById(int id)
		{
			// Same scan as GetUserById, but a match may be either a user or an enemy.
			for (int i = 0, cnt = characters.Count; i < cnt; ++i) {
				Character character = characters[i];
				if (character.NetworkId == id) {
					if (character.IsUser || character.IsEnemy) {
						return character;
					}
				}
			}

			return null;
		}

		// アクターのキャラクターの取得
		public Character GetActorById(int id)
		{
			// Accepts any of the scripted kinds (NPC, gimmick or housing gimmick) with the id; the
			// first in list order wins.
			for (int i = 0, cnt = characters.Count; i < cnt; ++i) {
				Character character = characters[i];
				if (character.NetworkId == id) {
					if (character.IsNonPlayer || character.IsGimmick || character.IsHousingGimmick) {
						return character;
					}
				}
			}

			return null;
		}

		// キャラクターの削除
		public bool RemoveCharacter(Character character)
		{
			// A null argument is reported as false and changes nothing.
			if (character == null) {
				return false;
			}

			// A positive modelLifeTime means AddCreateCommand counted this character as visible,
			// so it is uncounted here to keep the counters balanced.
			if (character.modelLifeTime > 0.0f) {
				AddVisibleCount(character, -1);
			}

			// Destroy前に呼ぶこと
			character.Destroy();

			// The GameObject is destroyed at once, and the character is then removed by reference
			// from the list.
			ReturnObject(character.selfObject);
			characters.Remove(character);

			return true;
		}

		/**************************************************************************/
		// プレイヤー
		/**************************************************************************/
		// プレイヤーのキャラクターの取得
		public Character GetPlayer()
		{
			// The id comes from save data; the result is null when no user character with that id
			// is in the list.
			return GetUserById(GlobalData.saveData.GetPlayer().id);
		}

		// パートナーのキャラクターの取得
		public Character GetPartner()
		{
			return GetUserById(GlobalData.saveData.GetPartner().id);
		}


		/**************************************************************************/
		// リーダー
		/**************************************************************************/
		// リーダーのキャラクターの取得
		public Character GetLeaderCharacter()
		{
			return GetUserById(GlobalData.saveData.GetLeader().id);
		}

		// フォロワーのキャラクターの取得
		public Character GetFollowingCharacter()
		{
			return GetUserById(GlobalData.saveData.GetFollowingCharacter().id);
		}

		// 自分の生成
		public Character AddLeaderCharacter(Vector3 position, float rotationY, int id, ICharacterAvatarData avatarData, string charaName)
		{
			Character character;
			// CreateCharacter has already placed the character in the list before avatar data and
			// name are set; only the Y angle is used for the facing.
			CreateCharacter(out character, CharacterType.Player, position, Quaternion.Euler(0.0f, rotationY, 0.0f), id);
			character.avatarData = avatarData;
			character.CreateDisplayName(charaName);
			return character;
		}

		// リーダーの削除
		public void RemoveLeader()
		{
			// Walks backwards so RemoveAt does not shift unvisited entries; every character
			// flagged as leader is removed, not just the first.
			for (int i = characters.Count - 1; i >= 0; --i) {
				Character character = characters[i];
				if (!character.IsLeader) {
					continue;
				}
				RemoveCharacterByIndex(character, i);
			}
		}

		/**************************************************************************/
		// フォロワー（ついてきてください系）
		/**************************************************************************/
		// フォロワーの生成
		public Character AddFollowingCharacter(Vector3 position, float rotationY, int id, ICharacterAvatarData avatarData, string charaName)
		{
			Character character;
			CreateCharacter(out character, CharacterType.FollowingCharacter, position, Quaternion.Euler(0.0f, rotationY, 0.0f), id);
			character.avatarData = avatarData;
			character.CreateDisplayName(charaName);
			return character;
		}

		// フォロワーの全削除
		public void RemoveAllPartner()
		{
			// Backward walk removes every FollowingCharacter, chosen by its type rather than by a
			// role flag.
			for (int i = characters.Count - 1; i >= 0; --i) {
				Character character = characters[i];
				if (character.characterType != CharacterType.FollowingCharacter) {
					continue;
				}
				RemoveCharacterByIndex(character, i);
			}
		}


		/**************************************************************************/
		// 配置ペット
		/**************************************************************************/
		// 配置ペットの生成
		public Character AddPetCharacter(Vector3 position, float rotationY, int id, ICharacterAvatarData avatarData, string charaName)
		{
			Character character;
			CreateCharacter(out character, CharacterType.Pet, position, Quaternion.Euler(0.0f, rotationY, 0.0f), id);
			character.avatarData = avatarData;
			character.CreateDisplayName(charaName);

			return character;
		}

		// 配置ペットの取得
		public Character GetPetById(int id)
		{
			return GetCharacterByTypeAndId(CharacterType.Pet, id);	
		}

		// ペットキャラクターの全削除
		public void RemoveAllPet()
		{
			DestroyAllByType(CharacterType.Pet);
		}


		/**************************************************************************/
		// 森の人
		/**************************************************************************/
		// 森の人の生成
		public Character AddPerson(Vector3 position, float rotationY, int id, ICharacterAvatarData avatarData, string charaName)
		{
			Character character;
			CreateCharacter(out character, CharacterType.Person, position, Quaternion.Euler(0.0f, rotationY, 0.0f), id);
			character.avatarData = avatarData;
			character.CreateDisplayName(charaName);

			return character;
		}

		// 森の人の取得
		public Character GetPersonById(int id)
		{
			return GetCharacterByTypeAndId(CharacterType.Person, id);
		}

		// 人キャラクター全削除
		public void RemoveAllPerson()
		{
			for (int i = characters.Count - 1; i >= 0; --i) {
				Character character = characters[i];
				if (character.characterType != CharacterType.Person) {
					continue;
				}
				RemoveCharacterByIndex(character, i);
			}
			// RemoveCharacterByIndex leaves the visible counters untouched, so the person count is
			// cleared here after the removals.
			visiblePersonCount = 0;
		}


		/**************************************************************************/
		// 敵キャラ
		/**************************************************************************/
		// フィールド敵の生成
		public Character AddFieldEnemy(Vector3 position, float rotationY, int id, ICharacterAvatarData avatarData, string charaName,
			bool ableToEnterBattle)
		{
			Character character;
			CreateCharacter(out character, CharacterType.Enemy, position, Quaternion.Euler(0.0f, rotationY, 0.0f), id);
			character.avatarData = avatarData;
			character.CreateDisplayName(charaName);

			character.ableToEnterBattle = ableToEnterBattle;

			return character;
		}

		// フィールド敵の生成
		public Character AddFieldEnemy(Vector3 position, float rotationY, int id,
			int enemyId, int[] individuals, bool ableToEnterBattle,
			MasterDatas masterDatas, FieldMessageResource messageResource)
		{
			// The master enemy record supplies the avatar, the display name and all movement
			// settings copied below.
			EnemyData enemyData = masterDatas.masterEnemyData.GetById(enemyId);

			CharacterEnemyAvatarData avatarData = new CharacterEnemyAvatarData(enemyData, individuals, masterDatas);
			string charaName = messageResource.displayNameMessage.GetMessage(enemyData.nameId);

			Character character = AddFieldEnemy(position, rotationY, id, avatarData, charaName, ableToEnterBattle);
			character.encountDistance = enemyData.encountDistance;
			character.characterSetting.walkSpeed = enemyData.walkSpeed;
			character.characterSetting.runSpeed = enemyData.runSpeed;
			character.characterSetting.dashSpeed = enemyData.dashSpeed;
			character.characterSetting.battleRunSpeed = enemyData.battleRunSpeed;
			character.characterSetting.battleStepLeftRightSpeed = enemyData.battleStepLeftRightSpeed;
			character.characterSetting.battleDamageMoveSpeed = enemyData.battleDamageMoveSpeed;
			character.characterSetting.nameplateViewPositionY = enemyData.battleNameplateViewPosY;
			// A non-zero nameplate height switches the nameplate to the fixed position type; zero
			// leaves the type as it was.
			if (character.characterSetting.nameplateViewPositionY != 0.0f) {
				character.characterSetting.nameplateViewPositionType = CharacterBattleNameplateViewPositionType.Fixed;

			}

			return character;
		}

		// バトル敵の生成
		public Character AddBattleEnemy(Vector3 position, float rotationY, int id, ICharacterAvatarData avatarData, string charaName,
			bool ableToEnterBattle)
		{
			Character character;
			CreateCharacter(out character, CharacterType.Enemy, position, Quaternion.Euler(0.0f, rotationY, 0.0f), id);
			character.avatarData = avatarData;
			character.CreateDisplayName(charaName);

			character.ableToEnterBattle = ableToEnterBattle;

			return character;
		}

		// 敵キャラクターの取得
		public Character GetEnemyById(int id)
		{
			return GetCharacterByTypeAndId(CharacterType.Enemy, id);
		}

		// 敵キャラクターの全削除
		public void RemoveAllEnemy()
		{
			// Cleared because DestroyAllByType removes through RemoveCharacterByIndex, which does
			// not adjust the visible counters.
			visibleEnemyCount = 0;
			DestroyAllByType(CharacterType.Enemy);
		}


		/**************************************************************************/
		// NPC
		/**************************************************************************/
		// NPCの生成
		public Character AddFieldNPC(Vector3 position, float rotationY, int id, ICharacterAvatarData avatarData, string charaName)
		{
			Character character;
			CreateCharacter(out character, CharacterType.NonPlayer, position, Quaternion.Euler(0.0f, rotationY, 0.0f), id);
			character.avatarData = avatarData;
			character.CreateDisplayName(charaName);

			return character;
		}

		// NPCの生成
		public Character AddFieldNPC(Vector3 position, float rotationY, MapNpcData npcData, MasterDatas masterDatas,
			HumanAvatarData humanAvatar, CoordinateData coordinateData, string charaName)
		{
			CharacterNpcAvatarData avatarData = new CharacterNpcAvatarData(
				npcData.id, humanAvatar, coordinateData, masterDatas
			);
			Character character = AddFieldNPC(position, rotationY, npcData.id, avatarData, charaName);
			// Each flag is tested as a single bit of npcData.flags.
			character.displayNameVisible = (npcData.flags & MapNpcFlag.DisplayName) != 0;
			character.SetScriptPath(npcData.scriptName);
			character.scriptId = npcData.scriptId;
			character.minimapIcon = npcData.iconType;
			character.isNpcPc = (npcData.flags & MapNpcFlag.NpcPc) != 0;
			// Called last, after the script path and id have been set.
			character.LoadMessage();

			return character;
		}

		// NPCの生成
		public Character AddFieldNPC(Vector3 position, float rotationY, MapNpcData npcData,
			MasterDatas masterDatas, FieldMessageResource messageResource)
		{
			// The NPC's avatarId selects the coordinate record, which also supplies the human
			// avatar passed on.
			CoordinateData coordinateData = masterDatas.masterCoordinateData.GetById(npcData.avatarId);
			string charaName = messageResource.displayNameMessage.GetMessage(npcData.nameId);

			Character character = AddFieldNPC(position, rotationY, npcData, masterDatas, coordinateData.humanAvatar, coordinateData, charaName);

			return character;
		}

		// NPCの取得
		public Character GetNonPlayerById(int id)
		{
			return GetCharacterByTypeAndId(CharacterType.NonPlayer, id);
		}

		// NPCキャラクター全削除
		public void RemoveAllNonPlayer()
		{
			// Cleared for the same reason as in RemoveAllEnemy: the removal path does not touch
			// the counters.
			visibleNonPlayerCount = 0;
			DestroyAllByType(CharacterType.NonPlayer);
		}


		/**************************************************************************/
		// ギミック
		/**************************************************************************/
		// ギミックの生成
		public Character AddFieldGimmick(Vector3 position, Vector3 rotation, int id, ICharacterAvatarData avatarData, string charaName)
		{
			Character character;
			CreateCharacter(out character, CharacterType.Gimmick, position, Quaternion.Euler(rotation), id);
			character.avatarData = avatarData;
			character.CreateDisplayName(charaName);
			return character;
		}

		// ギミックの生成
		public Character AddFieldGimmick(Vector3 position, Vector3 rotation,
			MapGimmickData gimmickData, FieldMessageResource messageResource)
		{
			// Field gimmicks take their id from gimmickData, so two characters built from one
			// record share an id.
			CharacterGimmickAvatarData avatarData = new CharacterGimmickAvatarData(
				gimmickData.id, gimmickData.modelPath, gimmickData.modelCategory
			);
			string charaName = messageResource.displayNameMessage.GetMessage(gimmickData.nameId);

			Character character = AddFieldGimmick(position, rotation, gimmickData.id, avatarData, charaName);
			character.displayNameVisible = (gimmickData.flags & MapGimmickFlag.DisplayName) != 0;
			character.SetScriptPath(gimmickData.scriptName);
			character.scriptId = gimmickData.scriptId;
			character.minimapIcon = gimmickData.iconType;
			character.LoadMessage();

			return character;
		}

		// ギミックの取得
		public Character GetGimmickById(int id)
		{
			return GetCharacterByTypeAndId(CharacterType.Gimmick, id);
		}

		// ギミック全削除
		public void RemoveAllGimmick()
		{
			DestroyAllByType(CharacterType.Gimmick);
		}


		/**************************************************************************/
		// ハウジングギミック
		/**************************************************************************/
		// ハウジングギミックの生成
		public Character AddHousingGimmick(int id, Vector3 position, Vector3 rotation, MapGimmickData gimmickData,
			FieldMessageResource messageResource)
		{
			// Housing gimmicks take the caller's id instead of gimmickData.id, so many placed
			// copies of one record can be told apart by GetHousingGimmickById.
			CharacterGimmickAvatarData avatarData = new CharacterGimmickAvatarData(
				id, gimmickData.modelPath, gimmickData.modelCategory
			);
			string charaName = messageResource.displayNameMessage.GetMessage(gimmickData.nameId);

			Character character;
			// Built directly rather than through AddFieldGimmick so the type is HousingGimmick.
			CreateCharacter(out character, CharacterType.HousingGimmick, position, Quaternion.Euler(rotation), id);
			character.avatarData = avatarData;
			character.CreateDisplayName(charaName);
			character.displayNameVisible = (gimmickData.flags & MapGimmickFlag.DisplayName) != 0;
			character.SetScriptPath(gimmickData.scriptName);
			character.scriptId = gimmickData.scriptId;
			character.minimapIcon = gimmickData.iconType;
			character.LoadMessage();

			return character;
		}

		// ギミックの取得
		public Character GetHousingGimmickById(int id)
		{
			return GetCharacterByTypeAndId(CharacterType.HousingGimmick, id);
		}

		// ギミック全削除
		public void RemoveAllHousingGimmick()
		{
			DestroyAllByType(CharacterType.HousingGimmick);
		}


		/**************************************************************************/
		// 所属、状態が不安定なキャラクター
		/**************************************************************************/
		// 誰でもないキャラの生成
		public Character AddUnknownCharacter(Vector3 position, float rotationY, int id, ICharacterAvatarData avatarData)
		{
			Character character;
			// No display name is created for this kind.
			CreateCharacter(out character, CharacterType.Unknown, position, Quaternion.Euler(0.0f, rotationY, 0.0f), id);
			character.avatarData = avatarData;
			return character;
		}

		// 誰でもないキャラの取得
		public Character GetUnknownById(int id)
		{
			return GetCharacterByTypeAndId(CharacterType.Unknown, id);
		}

		// 誰でもないキャラ削除
		public void RemoveAllUnknown()
		{
			DestroyAllByType(CharacterType.Unknown);
		}


		/**************************************************************************/

		// 更新
		public void Update(CharacterLoader characterLoader, bool loadRequest)
		{
			// Read once so every character and every lifetime uses the same frame step.
			float deltaTime = Time.deltaTime;

			// The loader is advanced before a new load is chosen, so AddCreateCommand sees the
			// loader's state after this frame's update.
			if (loadRequest) {
				characterLoader.Update();
				AddCreateCommand(characterLoader);
			}

			// Only with the limit on do loaded models expire and bodies get pushed apart; with it
			// off, characters are just updated.
			if (visibleLimitFlag) {
				// 各キャラの更新処理
				for (int i = 0, cnt = characters.Count; i < cnt; ++i) {
					Character character = characters[i];
					if (!character.isActive) {
						continue;
					}

					character.Update(deltaTime);

					// Lifetimes only tick for characters whose model has finished loading.
					if (character.IsModelReady()) {
						UpdateCharacterLifeTime(character, deltaTime);
					}
				}

				// Runs after all characters have moved this frame, so overlap is resolved on final
				// positions.
				CheckAnyoneBodyHit();
			}
			else {
				for (int i = 0, cnt = characters.Count; i < cnt; ++i) {
					Character character = characters[i];
					if (!character.isActive) {
						continue;
					}
					character.Update(deltaTime);
				}
			}
		}


		/// <summary>
		/// The reference point for every load-distance test; it must be non-null whenever
		/// visibleLimitFlag is on and a character outside the exempt kinds is checked, since its
		/// Position is read.
		/// </summary>
		public void SetOutOfRangeTarget(Character c)
		{
			outOfRangeTarget = c;
		}

		public void SetLoadModelDistance(float distance)
		{
			loadModelDistance = distance;
		}

		public void SetLoadModelDistanceForEnemy(float distance)
		{
			loadModelDistanceForEnemy = distance;
		}

		public void ResetLoadModelDistance()
		{
			loadModelDistance = LoadModelDistanceDefault;
			loadModelDistanceForEnemy = LoadModelDistanceForEnemy;
		}

		/// <summary>
		/// Returns the larger radius, but never below 40. Example: radii 15 and 30 give 30, so 40
		/// is returned; radii 15 and 60 return 60.
		/// </summary>
		public float GetLoadModelDistanceMax()
		{
			float max = Mathf.Max(loadModelDistance, loadModelDistanceForEnemy);
			return max > LoadModelDistanceForEnemy ? max : LoadModelDistanceForEnemy;
		}

		/// <summary>
		/// Order matters: the GameObject and transform are attached before Create, position and
		/// rotation are applied after SetField, and the character is appended last, so list order
		/// is creation order, which decides ties in every search.
		/// </summary>
		private void CreateCharacter(out Character character, CharacterType type,
			Vector3 position, Quaternion rotation, int id)
		{
			GameObject go = GetObject();
			character = new Character();
			character.characterType = type;
			character.selfObject = go;
			character.selfTransform = go.transform;
			character.Create();
			character.SetField();
			character.Position = position;
			character.Rotation = rotation;
			character.SetNetworkId(id);

			characters.Add(character);
		}

		/// <summary>
		/// First match in creation order wins; null when no character has both the type and the id.
		/// </summary>
		private Character GetCharacterByTypeAndId(CharacterType type, int id)
		{
			for (int i = 0, cnt = characters.Count; i < cnt; ++i) {
				Character character = characters[i];
				if (character.NetworkId == id && character.characterType == type) {
					return character;
				}
			}
			return null;
		}

		// オブジェクト削除
		private void RemoveCharacterByIndex(Character c, int index)
		{
			// The character is destroyed before its GameObject; index must be the position of c in
			// the list.
			c.Destroy();
			ReturnObject(c.selfObject);
			characters.RemoveAt(index);
		}

		// 指定タイプのオブジェクトを全削除
		private void DestroyAllByType(CharacterType type)
		{
			// Backward walk so RemoveAt does not skip the entry after a removed one.
			for (int i = characters.Count - 1; i >= 0; --i) {
				Character character = characters[i];
				if (character.characterType != type) {
					continue;
				}
				RemoveCharacterByIndex(character, i);
			}
		}


		// 全キャラクターの当たり判定処理
		private void CheckAnyoneBodyHit()
		{
			// Visits each unordered pair once (i < j); with zero or one character no pair is
			// checked. Activity is not checked, so inactive characters can still be pushed.
			for (int cnt = characters.Count, i = 0; i < cnt - 1; ++i) {
				Character ch0 = characters[i];
				if (ch0.bodyHitLayer == CharacterLayerMask.None) {
					continue;
				}

				// One bit per character type; a pair is resolved only when ch1's hit layer
				// contains ch0's type bit, and the test is never made the other way round.
				CharacterLayerMask mask0 = (CharacterLayerMask)(1 << (int)ch0.characterType);
				for (int j = i + 1; j < cnt; ++j) {
					Character ch1 = characters[j];
					if ((ch1.bodyHitLayer & mask0) == 0) {
						continue;
					}

					BodyHit(ch0, ch1);
				}
			}
		}

		// 当たり判定処理
		private bool BodyHit(Character src0, Character src1)
		{
			// The y component is dropped, so overlap is measured on the ground plane only.
			Vector3 hitVector = src0.Position - src1.Position;
			hitVector.y = 0f;

			float length = src0.GetBodySizeAtScale() + src1.GetBodySizeAtScale();
			float distance = hitVector.sqrMagnitude;

			// Squared values are compared to avoid a square root for pairs that do not touch.
			if (distance < (length * length)) {
				distance = Mathf.Sqrt(distance);

				// Coincident positions have no direction, so the push goes along world forward
				// with unit distance to avoid dividing by zero.
				if (distance < float.Epsilon) {
					distance = 1f;
					hitVector = Vector3.forward;
				}

				float scale = src0.bodyWeight + src1.bodyWeight;
				float rate;
				Vector3 delta;

				// moveV points from src1 to src0 and has a length equal to the overlap, length
				// minus distance.
				Vector3 moveV = hitVector * ((length - distance) / distance);
				// Each body moves by one minus its own share of the total weight, so the heavier
				// body moves less. Example: weights 3 and 1 with overlap 0.4 move src0 by 0.1 and
				// src1 by 0.3, leaving them just touching; when both weights are 0 each moves
				// half.
				rate = scale == 0f ? 0.5f : src0.bodyWeight / scale;
				delta = moveV * (1f - rate);

				src0.Position += delta;

				rate = scale == 0f ? 0.5f : src1.bodyWeight / scale;
				delta = moveV * (1f - rate);

				src1.Position -= delta;

				return true;
			}
			return false;
		}

		// 優先度判定
		private CharacterPriority GetCharacterPriority(Character character)
		{
			// Checks run in this order, so a character that is both a leader and a GM gets Player,
			// and anything unmatched falls back to Clutter.
			if (character.IsNonPlayer) {
				return CharacterPriority.NonPlayer;
			}
			if (character.IsLeader) {
				return CharacterPriority.Player;
			}
			if (character.isGm) {
				return CharacterPriority.Gm;
			}
			if (character.IsFollowingCharacter) {
				return CharacterPriority.FollowingCharacter;
			}
			if (character.IsPerson) {
				return CharacterPriority.Person;
			}
			if (character.IsEnemy) {
				return CharacterPriority.Enemy;
			}
			return CharacterPriority.Clutter;
		}

		// キャラクターを時間差で表示するタイミングを処理。
		private void AddCreateCommand(CharacterLoader characterLoader)
		{
			// At most one load is started per call and only while the loader has nothing running.
			if (characterLoader.GetRunCount() > 0) {
				return;
			}

			Character createTargetCharacter = null;

			// 距離制限が有効。
			if (visibleLimitFlag) {
				// Every cache starts at float.MaxValue on each pass, so values from the previous
				// pass are not reused.
				CharacterPriority maxPriority = CharacterPriority.None;
				for (int i = 0; i < priorityCaches.Length; ++i) {
					priorityCaches[i] = float.MaxValue;
				}

				// 全キャラクター
				for (int i = 0, cnt = characters.Count; i < cnt; ++i) {
					Character character = characters[i];
					// 有効データかどうか。
					if (!character.isActive || !character.useModelObject || character.IsModelReady()) {
						continue;
					}

					float sqrDistance;
					bool outOfRange = false;

					// 非表示以外は基本ロード
					if (character.characterType == CharacterType.None) {
						// The exempt kinds here are never out of range and carry float.MaxValue as
						// their distance, so among equal priorities the first one in the list
						// wins.
						sqrDistance = float.MaxValue;
						outOfRange = false;
					}
					else if (character.IsLeader) {
						sqrDistance = float.MaxValue;
						outOfRange = false;
					}
					else if (character.IsFollowingCharacter) {
						sqrDistance = float.MaxValue;
						outOfRange = false;
					}
					else if (character.IsGimmick) {
						sqrDistance = float.MaxValue;
						outOfRange = false;
					}
					else if (character.IsHousingGimmick) {
						sqrDistance = float.MaxValue;
						outOfRange = false;
					}
					else {
						// リーダーからの距離がロード開始距離より離れている。
						float loadDistance = character.IsEnemy ? loadModelDistanceForEnemy : loadModelDistance;

						// Squared distance from outOfRangeTarget; example: radius 15 makes
						// anything at 15 units or more out of range (225 or more).
						sqrDistance = Vector3.SqrMagnitude(outOfRangeTarget.Position - character.Position);
						outOfRange = (sqrDistance >= (loadDistance * loadDistance));
					}

					// 距離が遠い場合はロードしない
					if (outOfRange) {
						continue;
					}

					// キャラクターの種別ごとの上限を超えている。
					if (IsOutOfVisibleLimit(character)) {
						// 同じ種別にて、何も処理を行われていない場合は、最も近いキャラクターを表示する。
						// あくまでも表示するフラグを立てるものなので、検索し続ける。
						CharacterPriority priority = GetCharacterPriority(character);
						if (priorityCaches[(int)priority] > sqrDistance) {
							priorityCaches[(int)priority] = sqrDistance;
						}
					}
					else {
						// 一番優先度の高いキャラクターを表示する。
						CharacterPriority priority = GetCharacterPriority(character);
						// A higher priority always replaces the current pick and resets that
						// priority's cache to the pick's distance.
						if (priority > maxPriority) {
							maxPriority = priority;
							createTargetCharacter = character;
							priorityCaches[(int)priority] = sqrDistance;
						}

						// 距離が近い方を優先
						else if (priority == maxPriority && priorityCaches[(int)priority] > sqrDistance) {
							createTargetCharacter = character;
							priorityCaches[(int)priority] = sqrDistance;
						}
					}
				}
			}
			// 距離制限なしの場合は、最も優先度の高いキャラクターを処理。
			else {
				// Without the limit, distance is ignored and the first character with the highest
				// priority is chosen.
				CharacterPriority maxPriority = CharacterPriority.None;
				for (int i = 0, cnt = characters.Count; i < cnt; ++i) {
					Character character = characters[i];
					// 有効データかどうか。
					if (!character.isActive || !character.useModelObject || character.IsModelReady()) {
						continue;
					}

					CharacterPriority priority = GetCharacterPriority(character);
					if (priority > maxPriority) {
						maxPriority = priority;
						createTargetCharacter = character;
					}
				}
			}


			// キャラクターをロードする。
			if (createTargetCharacter != null) {
				// A lifetime of zero or less means the character is not counted yet; arming it
				// here and counting it together keeps a re-requested character from being counted
				// twice.
				if (createTargetCharacter.modelLifeTime <= 0.0f) {
					AddVisibleCount(createTargetCharacter, 1);
					createTargetCharacter.modelLifeTime = LoadModelLifeTime;
				}
				characterLoader.CreateCharacter(createTargetCharacter, createTargetCharacter.avatarData, this);
			}
		}

		// 射程距離外のキャラクターを非表示にする処理。
		private void UpdateCharacterLifeTime(Character character, float deltaTime)
		{
			bool bOutOfRange;

			// The same exempt kinds as in AddCreateCommand never expire.
			if (character.characterType == CharacterType.None) {
				bOutOfRange = false;
			}
			else if (character.IsLeader) {
				bOutOfRange = false;
			}
			else if (character.IsFollowingCharacter) {
				bOutOfRange = false;
			}
			else if (character.IsGimmick) {
				bOutOfRange = false;
			}
			else if (character.IsHousingGimmick) {
				bOutOfRange = false;
			}
			else {
				// リーダーからの距離がロード開始距離より離れている。
				float loadDistance = character.IsEnemy ? loadModelDistanceForEnemy : loadModelDistance;

				// Squared distance, compared against squared radii and against the squared values
				// stored in priorityCaches.
				float distance = Vector3.SqrMagnitude(outOfRangeTarget.Position - character.Position);
				if (distance >= (loadDistance * loadDistance)) {
					bOutOfRange = true;
				}
				else {
					// 距離処理優先度に応じて。
					CharacterPriority priority = GetCharacterPriority(character);
					// Between passes of AddCreateCommand the caches keep the values of the last
					// pass that took the limit branch.
					bOutOfRange = (distance >= priorityCaches[(int)priority]);
				}
			}

			if (bOutOfRange) {
				// Out of range costs lifetime each frame; example: at 60 frames per second the 5
				// seconds run out after about 300 frames.
				character.modelLifeTime -= deltaTime;
				// The lifetime is left at zero or below, so if AddCreateCommand picks this
				// character again it is counted once more.
				if (character.modelLifeTime <= 0.0f) {
					AddVisibleCount(character, -1);
					character.DestroyModel();
				}
			}
			else {
				// Any frame back in range refills the full lifetime instead of adding to it.
				character.modelLifeTime = LoadModelLifeTime;
			}
		}

		// 実際に描画されているキャラが上限を超えているかどうか。
		private bool IsOutOfVisibleLimit(Character character)
		{
			// GMs are never limited; a person who is also a following character is not limited
			// either.
			if (character.isGm) {
			}
			else if (character.IsPerson && !character.IsFollowingCharacter) {
				if (visiblePersonCount >= GlobalData.saveData.configData.GetVisiblePersonNum()) {
					return true;
				}
			}
			else if (character.IsEnemy) {
				if (visibleEnemyCount >= GlobalData.saveData.configData.GetVisibleEnemyNum()) {
					return true;
				}
			}
			else if (character.IsNonPlayer) {
				if (visibleNonPlayerCount >= GlobalData.saveData.configData.GetVisibleNpcNum()) {
					return true;
				}
			}
			return false;
		}

		// 描画されているキャラの数を加算、減算して上限を計る。
		private void AddVisibleCount(Character character, int add)
		{
			// This classification must match IsOutOfVisibleLimit so that every increment and
			// decrement hits the same counter that the limit check reads.
			if (character.isGm) {
			}
			else if (character.IsPerson && !character.IsFollowingCharacter) {
				visiblePersonCount += add;
			}
			else if (character.IsEnemy) {
				visibleEnemyCount += add;
			}
			else if (character.IsNonPlayer) {
				visibleNonPlayerCount += add;
			}
		}

		private GameObject GetObject()
		{
			// Each character gets a new GameObject that is kept across scene loads, so it lives
			// until ReturnObject or Destroy removes it.
			GameObject go = new GameObject();
			GameObject.DontDestroyOnLoad(go);
			return go;
		}

		private void ReturnObject(GameObject go)
		{
			GameObject.DestroyImmediate(go);
		}
	}
}
