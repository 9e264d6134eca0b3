/*
 * Keeps per-gender lists of avatar presets for character creation and hands them out by index or
 * at random, avoiding the previous two random picks. The lists are filled either from master
 * records or from three hard-coded presets per gender. When filled from master records, face and
 * hair ids are turned into positions in the creation resource lists. CharacterCreatePresetLog
 * holds three avatar slots and a selection, and CharacterCreatePresetReloadData keeps ten such
 * logs in a ring buffer walked by Push and Pop, plus reload and random counters. A load method
 * must run before any getter, because the lists start null.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Briletro
{

	// character create preset.
	public class CharacterCreatePresetData
	{
		/// <summary>
		/// Per-gender preset lists; both stay null until LoadPreset or LoadPresetFromMaster runs,
		/// so every getter depends on one of those having been called first.
		/// </summary>
		List<HumanAvatarData> presetMaster_male;
		List<HumanAvatarData> presetMaster_female;

		/// <summary>
		/// Indices of the last two random picks, shared by the male and female random getters, so a
		/// pick in one gender list also blocks that index in the other; -1 means no pick yet.
		/// </summary>
		int lastRandomID = -1;
		int secondToLastRandomID = -1;

		public CharacterCreatePresetData()
		{
		}

		public void LoadPresetFromMaster(MasterPresetCharacterData _masterPresetCharacter, CharacterCreateResources _characterCreateResources)
		{
			// Both lists are created together, so checking the female list alone tells whether
			// this is the first load.
			if (presetMaster_female == null)
			{
				presetMaster_male = new List<HumanAvatarData>();
				presetMaster_female = new List<HumanAvatarData>();
			}
			// A gender's list is cleared only if the master holds at least one record of that
			// gender, so a master with only female records leaves the existing male presets in
			// place.
			foreach (PresetCharacterData record in _masterPresetCharacter.records)
			{
				if (record.humanAvatar.gender == GenderType.Male)
				{
					presetMaster_male.Clear();
					break;
				}
			}
			foreach (PresetCharacterData record in _masterPresetCharacter.records)
			{
				if (record.humanAvatar.gender == GenderType.Female)
				{
					presetMaster_female.Clear();
					break;
				}
			}
			foreach (PresetCharacterData record in _masterPresetCharacter.records)
			{
				// Works on a copy so the master record keeps its own ids; anything not Female,
				// including any other GenderType value, goes to the male branch.
				HumanAvatarData humanAvatar = new HumanAvatarData(record.humanAvatar);
				if (humanAvatar.gender == GenderType.Female)
				{
					// faceId and hairId are rewritten from master ids to positions in the resource
					// lists: if femaleFaces held ids 10, 20, 30 and the record's faceId were 20,
					// the stored faceId becomes 1; an id with no match stays -1.
					int targetFaceIndex = -1;
					int targetHairIndex = -1;
					{
						for (int i = 0; i < _characterCreateResources.femaleFaces.Count; i++)
						{
							if (humanAvatar.faceId == _characterCreateResources.femaleFaces[i].faceId)
							{
								targetFaceIndex = i;
								break;
							}
						}
						for (int i = 0; i < _characterCreateResources.femaleHairs.Count; i++)
						{
							if (humanAvatar.hairId == _characterCreateResources.femaleHairs[i].hairId)
							{
								targetHairIndex = i;
								break;
							}
						}
					}
					humanAvatar.faceId = targetFaceIndex;
					humanAvatar.hairId = targetHairIndex;
					// The front, back and additional hair ids are not mapped but reset to -1 for
					// every record.
					humanAvatar.frontHairId = -1;
					humanAvatar.backHairId = -1;
					humanAvatar.addHairId = -1;
					presetMaster_female.Add(humanAvatar);
				}
				else
				{
					// Same mapping as the female branch, against the male face and hair lists.
					int targetFaceIndex = -1;
					int targetHairIndex = -1;
					{
						for (int i = 0; i < _characterCreateResources.maleFaces.Count; i++)
						{
							if (humanAvatar.faceId == _characterCreateResources.maleFaces[i].faceId)
							{
								targetFaceIndex = i;
								break;
							}
						}
						for (int i = 0; i < _characterCreateResources.maleHairs.Count; i++)
						{
							if (humanAvatar.hairId == _characterCreateResources.maleHairs[i].hairId)
							{
								targetHairIndex = i;
								break;
							}
						}
					}
					humanAvatar.faceId = targetFaceIndex;
					humanAvatar.hairId = targetHairIndex;
					humanAvatar.frontHairId = -1;
					humanAvatar.backHairId = -1;
					humanAvatar.addHairId = -1;
					presetMaster_male.Add(humanAvatar);
				}
			}
		}

		public void LoadPreset()
		{
			// Replaces both lists outright, discarding anything loaded from a master, then adds
			// three fixed presets per gender in order, so male and female ids 0 to 2 are valid
			// afterwards; faceId and hairId here are written directly, not looked up in the
			// resource lists.
			presetMaster_male = new List<HumanAvatarData>();
			presetMaster_female = new List<HumanAvatarData>();

			// male presets

			{
				// Fields not assigned here keep whatever the HumanAvatarData constructor gives
				// them, such as hairShadeAddColor in this preset; the array writes below expect
				// the constructor to have allocated hairAdjusts and the sub-color arrays.
				HumanAvatarData avatarData = new HumanAvatarData();

				avatarData.gender = GenderType.Male;
				avatarData.faceId = 4;
				avatarData.hairId = 0;
				avatarData.frontHairId = -1;
				avatarData.backHairId = -1;
				avatarData.addHairId = -1;

				avatarData.age = -100;
				avatarData.weight = -3;
				avatarData.height = -2;

				avatarData.hairAdjusts[0] = -100;
				avatarData.hairAdjusts[1] = 20;

				avatarData.hairColor = new Color32(222, 124, 124, 131);
				avatarData.hairSubColors[0] = new Color32(57, 113, 229, 0);
				// The same colors are copied into the front, back and additional hair slots as
				// well as the whole-hair slot, even though those hair ids are -1.
				avatarData.frontHairColor = new Color32(222, 124, 124, 131);
				avatarData.frontHairSubColors[0] = new Color32(57, 113, 229, 0);
				avatarData.backHairColor = new Color32(222, 124, 124, 131);
				avatarData.backHairSubColors[0] = new Color32(57, 113, 229, 0);
				avatarData.addHairColor = new Color32(222, 124, 124, 131);
				avatarData.addHairSubColors[0] = new Color32(57, 113, 229, 0);
				avatarData.leftEyeColor = new Color32(0, 255, 157, 0);
				avatarData.rightEyeColor = new Color32(0, 255, 157, 0);
				avatarData.eyebrowColor = new Color32(255, 0, 0, 0);
				avatarData.skinColor = new Color32(254, 254, 254, 7);

				presetMaster_male.Add(avatarData);
			}
			{
				HumanAvatarData avatarData = new HumanAvatarData();

				avatarData.gender = GenderType.Male;
				avatarData.faceId = 1;
				avatarData.hairId = 2;
				avatarData.frontHairId = -1;
				avatarData.backHairId = -1;
				avatarData.addHairId = -1;

				avatarData.hairAdjusts[0] = -100;
				avatarData.hairAdjusts[1] = -100;
				avatarData.hairAdjusts[2] = -11;
				avatarData.hairAdjusts[3] = 59;

				avatarData.hairColor = new Color32(219, 208, 144, 130);
				avatarData.hairSubColors[0] = new Color32(72, 72, 72, 0);
				avatarData.hairShadeAddColor = new Color32(174, 0, 0, 0);
				avatarData.frontHairColor = new Color32(219, 208, 144, 130);
				avatarData.frontHairSubColors[0] = new Color32(72, 72, 72, 0);
				avatarData.frontHairShadeAddColor = new Color32(174, 0, 0, 0);
				avatarData.backHairColor = new Color32(219, 208, 144, 130);
				avatarData.backHairSubColors[0] = new Color32(72, 72, 72, 0);
				avatarData.backHairShadeAddColor = new Color32(174, 0, 0, 0);
				avatarData.addHairColor = new Color32(219, 208, 144, 130);
				avatarData.addHairSubColors[0] = new Color32(72, 72, 72, 0);
				avatarData.addHairShadeAddColor = new Color32(174, 0, 0, 0);
				avatarData.leftEyeColor = new Color32(0, 247, 255, 0);
				avatarData.rightEyeColor = new Color32(0, 247, 255, 0);
				avatarData.eyebrowColor = new Color32(72, 72, 72, 0);
				avatarData.skinColor = new Color32(254, 254, 254, 7);

				presetMaster_male.Add(avatarData);
			}
			{
				HumanAvatarData avatarData = new HumanAvatarData();

				avatarData.gender = GenderType.Male;
				avatarData.faceId = 0;
				avatarData.hairId = 1;
				avatarData.frontHairId = -1;
				avatarData.backHairId = -1;
				avatarData.addHairId = -1;

				avatarData.age = 100;
				avatarData.weight = -2;
				avatarData.height = 3;

				avatarData.hairAdjusts[0] = -100;
				avatarData.hairAdjusts[1] = 70;

				avatarData.hairColor = new Color32(54, 48, 122, 136);
				avatarData.hairSubColors[0] = new Color32(51, 45, 95, 101);
				avatarData.hairShadeAddColor = new Color32(210, 18, 200, 0);
				avatarData.frontHairColor = new Color32(54, 48, 122, 136);
				avatarData.frontHairSubColors[0] = new Color32(51, 45, 95, 101);
				avatarData.frontHairShadeAddColor = new Color32(210, 18, 200, 0);
				avatarData.backHairColor = new Color32(54, 48, 122, 136);
				avatarData.backHairSubColors[0] = new Color32(51, 45, 95, 101);
				avatarData.backHairShadeAddColor = new Color32(210, 18, 200, 0);
				avatarData.addHairColor = new Color32(54, 48, 122, 136);
				avatarData.addHairSubColors[0] = new Color32(51, 45, 95, 101);
				avatarData.addHairShadeAddColor = new Color32(210, 18, 200, 0);
				avatarData.leftEyeColor = new Color32(255, 0, 0, 0);
				avatarData.rightEyeColor = new Color32(255, 0, 0, 0);
				avatarData.eyebrowColor = new Color32(248, 185, 68, 0);
				avatarData.skinColor = new Color32(254, 254, 254, 7);

				presetMaster_male.Add(avatarData);
			}

			// female presets

			{
				HumanAvatarData avatarData = new HumanAvatarData();

				avatarData.gender = GenderType.Female;
				avatarData.faceId = 5;
				avatarData.hairId = 3;
				avatarData.frontHairId = -1;
				avatarData.backHairId = -1;
				avatarData.addHairId = -1;

				avatarData.age = -100;

				avatarData.hairAdjusts[0] = -100;
				avatarData.hairAdjusts[1] = -100;
				avatarData.hairAdjusts[2] = -51;
				avatarData.breastSize = -100;

				avatarData.hairColor = new Color32(222, 124, 124, 131);
				avatarData.hairSubColors[0] = new Color32(57, 113, 229, 0);
				avatarData.hairShadeAddColor = new Color32(31, 0, 0, 0);
				avatarData.frontHairColor = new Color32(222, 124, 124, 131);
				avatarData.frontHairSubColors[0] = new Color32(57, 113, 229, 0);
				avatarData.frontHairShadeAddColor = new Color32(31, 0, 0, 0);
				avatarData.backHairColor = new Color32(222, 124, 124, 131);
				avatarData.backHairSubColors[0] = new Color32(57, 113, 229, 0);
				avatarData.backHairShadeAddColor = new Color32(31, 0, 0, 0);
				avatarData.addHairColor = new Color32(222, 124, 124, 131);
				avatarData.addHairSubColors[0] = new Color32(57, 113, 229, 0);
				avatarData.addHairShadeAddColor = new Color32(31, 0, 0, 0);
				avatarData.leftEyeColor = new Color32(255, 232, 8, 0);
				avatarData.rightEyeColor = new Color32(255, 232, 8, 0);
				avatarData.eyebrowColor = new Color32(187, 77, 77, 0);
				avatarData.skinColor = new Color32(254, 254, 254, 7);

				presetMaster_female.Add(avatarData);
			}

			{
				HumanAvatarData avatarData = new HumanAvatarData();

				avatarData.gender = GenderType.Female;
				avatarData.faceId = 4;
				avatarData.hairId = 5;
				avatarData.frontHairId = -1;
				avatarData.backHairId = -1;
				avatarData.addHairId = -1;

				avatarData.hairAdjusts[0] = -100;
				avatarData.hairAdjusts[1] = -100;
				avatarData.hairAdjusts[2] = -100;

				avatarData.hairColor = new Color32(219, 208, 144, 130);
				avatarData.hairSubColors[0] = new Color32(103, 50, 0, 0);
				avatarData.hairShadeAddColor = new Color32(193, 27, 5, 0);
				avatarData.frontHairColor = new Color32(219, 208, 144, 130);
				avatarData.frontHairSubColors[0] = new Color32(103, 50, 0, 0);
				avatarData.frontHairShadeAddColor = new Color32(193, 27, 5, 0);
				avatarData.backHairColor = new Color32(219, 208, 144, 130);
				avatarData.backHairSubColors[0] = new Color32(103, 50, 0, 0);
				avatarData.backHairShadeAddColor = new Color32(193, 27, 5, 0);
				avatarData.addHairColor = new Color32(219, 208, 144, 130);
				avatarData.addHairSubColors[0] = new Color32(103, 50, 0, 0);
				avatarData.addHairShadeAddColor = new Color32(193, 27, 5, 0);
				avatarData.leftEyeColor = new Color32(0, 255, 254, 0);
				avatarData.rightEyeColor = new Color32(0, 255, 254, 0);
				avatarData.eyebrowColor = new Color32(237, 203, 137, 0);
				avatarData.skinColor = new Color32(254, 254, 254, 7);

				presetMaster_female.Add(avatarData);
			}
			// 6 old woman
			{
				HumanAvatarData avatarData = new HumanAvatarData();

				avatarData.gender = GenderType.Female;
				avatarData.faceId = 6;
				avatarData.hairId = 4;
				avatarData.frontHairId = -1;
				avatarData.backHairId = -1;
				avatarData.addHairId = -1;

				avatarData.age = 100;
				avatarData.weight = -1;

				avatarData.hairAdjusts[0] = -100;
				avatarData.hairAdjusts[1] = -49;
				avatarData.hairAdjusts[2] = -23;
				avatarData.hairAdjusts[3] = 2;
				avatarData.breastSize = 57;

				avatarData.hairColor = new Color32(54, 48, 122, 136);
				avatarData.hairSubColors[0] = new Color32(249, 106, 158, 0);
				avatarData.hairShadeAddColor = new Color32(255, 0, 153, 0);
				avatarData.frontHairColor = new Color32(54, 48, 122, 136);
				avatarData.frontHairSubColors[0] = new Color32(249, 106, 158, 0);
				avatarData.frontHairShadeAddColor = new Color32(255, 0, 153, 0);
				avatarData.backHairColor = new Color32(54, 48, 122, 136);
				avatarData.backHairSubColors[0] = new Color32(249, 106, 158, 0);
				avatarData.backHairShadeAddColor = new Color32(255, 0, 153, 0);
				avatarData.addHairColor = new Color32(54, 48, 122, 136);
				avatarData.addHairSubColors[0] = new Color32(249, 106, 158, 0);
				avatarData.addHairShadeAddColor = new Color32(255, 0, 153, 0);
				avatarData.leftEyeColor = new Color32(255, 0, 0, 0);
				avatarData.rightEyeColor = new Color32(255, 0, 0, 0);
				avatarData.eyebrowColor = new Color32(249, 106, 158, 0);
				avatarData.skinColor = new Color32(254, 254, 254, 7);

				presetMaster_female.Add(avatarData);
			}
		}

		HumanAvatarData GetPreset(int id, GenderType gender)
		{
			// Any gender other than Female is served from the male list, matching how
			// LoadPresetFromMaster sorts records.
			if (gender == GenderType.Female)
			{
				return GetPresetFemale(id);
			}
			else
			{
				return GetPresetMale(id);
			}
		}

		public HumanAvatarData GetRandomPresetFemale()
		{
			int rand = 0;

			// Draws up to 100 times for an index other than the last two picks; if none qualifies,
			// the final draw is used anyway. With three presets, last pick 0 and the one before 1,
			// only 2 can end the loop early; with two presets and two distinct recent picks, no
			// draw qualifies and the last one stands.
			for (int randomCount = 0; randomCount < 100; randomCount++)
			{
				// The int overload of Random.Range excludes its upper bound, so rand lies in
				// 0..Count-1; with an empty list Random.Range(0, 0) yields 0 and GetPresetFemale
				// then returns null.
				rand = Random.Range(0, presetMaster_female.Count);
				if (rand != lastRandomID && rand != secondToLastRandomID)
				{
					break;
				}
			}

			// History shifts even when the pick repeats an earlier one, so the next call avoids
			// this pick and the previous one.
			secondToLastRandomID = lastRandomID;
			lastRandomID = rand;

			return GetPresetFemale(rand);
		}
		public HumanAvatarData GetRandomPresetMale()
		{
			int rand = 0;

			// Same selection as the female version, drawing from the male list but updating the
			// same two history fields.
			for (int randomCount = 0; randomCount < 100; randomCount++)
			{
				rand = Random.Range(0, presetMaster_male.Count);
				if (rand != lastRandomID && rand != secondToLastRandomID)
				{
					break;
				}
			}

			secondToLastRandomID = lastRandomID;
			lastRandomID = rand;

			return GetPresetMale(rand);
		}

		HumanAvatarData GetPresetFemale(int id)
		{
			// Only the upper bound is checked: ids at or past Count give null, and callers must
			// pass a non-negative id. The stored instance itself is returned, so changing it
			// changes the preset.
			if (presetMaster_female.Count > id)
			{
				return presetMaster_female[id];
			}
			return null;
		}
		HumanAvatarData GetPresetMale(int id)
		{
			// Same bounds rule as GetPresetFemale, applied to the male list.
			if (presetMaster_male.Count > id)
			{
				return presetMaster_male[id];
			}
			return null;
		}

	}


	// preset log
	public class CharacterCreatePresetLog
	{
		/// <summary>
		/// Three avatar slots, all allocated in the constructor so callers can fill them directly;
		/// selectedIndex is -1 until a caller sets it.
		/// </summary>
		public HumanAvatarData[] avatarDatas;
		public int selectedIndex;

		public CharacterCreatePresetLog()
		{
			this.avatarDatas = new HumanAvatarData[3];
			for (int loop = 0; loop < this.avatarDatas.Length; loop++) this.avatarDatas[loop] = new HumanAvatarData();
			this.selectedIndex = -1;
		}
	}

	public class CharacterCreatePresetReloadData
	{
		/// <summary>
		/// PresetLogMax is the ring buffer size. IncReload raises _reloadCount only while it is
		/// below ReloadMax, so the counter stays within 0..ReloadMax.
		/// </summary>
		const int ReloadMax = 0;
		const int PresetLogMax = 10;
		/// <summary>
		/// _logs is a ring of PresetLogMax entries allocated once and reused; _logIndex is the slot
		/// the next Push moves past, and _count is the number of pushed entries, capped at
		/// PresetLogMax.
		/// </summary>
		CharacterCreatePresetLog[] _logs;
		int _logIndex;
		int _count;

		/// <summary>
		/// _reloadCount follows Push and Pop within its cap, while _randomCount only grows until
		/// Clear.
		/// </summary>
		int _reloadCount;
		int _randomCount;

		public CharacterCreatePresetReloadData()
		{
			this._logs = new CharacterCreatePresetLog[PresetLogMax];
			for (int i = 0; i < this._logs.Length; i++) { this._logs[i] = new CharacterCreatePresetLog(); }
		}

		// データ追加
		public void Push()
		{
			// Push writes no data, so the caller fills a log obtained from GetFirstLog or
			// GetLastLog. Once ten entries exist, _count stays at 10 and each further Push
			// advances over the oldest slot; after 12 Pushes from Clear, _count is 10 and
			// _logIndex is 2.
			if (this._count < PresetLogMax) this._count++;

			this._logIndex = (this._logIndex + 1) % PresetLogMax;

			this.IncReload();
		}

		// データ削除
		public void Pop()
		{
			// Pop on an empty log does nothing, including leaving the reload count alone.
			if (this._count > 0)
			{
				this.DecReload();
				// Adding PresetLogMax before subtracting keeps the modulo operand non-negative, so
				// index 0 steps back to 9 rather than -1.
				this._logIndex = (this._logIndex + PresetLogMax - 1) % PresetLogMax;
				this._count--;
			}
		}

		// 全データ削除
		public void Clear()
		{
			// Resets positions and counters only; the log objects and their avatar data remain and
			// are reused by later Pushes.
			this._logIndex = 0;
			this._count = 0;

			this._reloadCount = 0;
			this._randomCount = 0;

		}

		// データ空判定
		public bool IsEmpty() { return (this._count < 1); }

		// 件数取得
		public int GetCount() { return this._count; }

		// ログ取得
		public CharacterCreatePresetLog GetFirstLog(int index) { return this._logs[(this._logIndex + index) % PresetLogMax]; }
		/// <summary>
		/// GetLastLog(0) is the slot just before _logIndex, the one most recently passed by Push,
		/// and larger indexes go further back. GetFirstLog(0) is the slot at _logIndex, which holds
		/// the oldest entry once the buffer is full. Neither checks index against _count, so
		/// indexes past it wrap onto older or unused slots. With _logIndex 2, GetLastLog(0) reads
		/// slot 1 and GetFirstLog(0) reads slot 2.
		/// </summary>
		public CharacterCreatePresetLog GetLastLog(int index) { return this._logs[(this._logIndex + PresetLogMax - 1 - index) % PresetLogMax]; }

		// リロードカウント取得
		public int GetReloadCount() { return this._reloadCount; }

		// リロードカウント増加
		public void IncReload() { if (this._reloadCount < ReloadMax) this._reloadCount++; }

		// リロードカウント減少
		public void DecReload() { if (this._reloadCount > 0) this._reloadCount--; }

		// ランダムカウント増加
		public void IncRandom() { this._randomCount++; }
		// ランダムカウント取得
		public int GetRandomCount() { return this._randomCount; }
	}
}
