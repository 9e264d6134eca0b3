/*
 * Holds a player's saved state: a flat flags byte array split into fixed byte regions, the offered
 * quest slots, two character records, a four-slot party list, and UI and config settings. The
 * typed flag accessors turn a bit index into a byte offset by dividing by 8. The region helpers
 * add the region's byte start times 8 to a local bit number. Every write into flags or a quest
 * slot sets _flagChanged, which callers read with HasFlagChanged and reset with ClearFlagChanged.
 * flags and offerQuests are not allocated here, so they must be assigned before any flag or quest
 * method runs.
 */
using UnityEngine;


namespace Briletro
{
	public class SaveData
	{
		public const int QuestDataSize = 36;
		public const int QuestMax = 2048; // 2^11
		public const int QuestOfferMax = 50;

		// グローバルフラグのビット (GlobalFlag.cs にないものは、最後の既知のビット 44 の後に呼び出し側の初出順で番号を振った)
		public static class GlobalFlag
		{
			public const int tutorialBossMatching = 45;
			public const int tutorialDungeonMatching = 46;
		}

		public static class GlobalFlagType
		{
			public const int ENABLE_WEBVIEW = 47;
			/// <summary>
			/// The full Briletro qualification is needed because, inside SaveData, the bare name
			/// GlobalFlag resolves to the nested class above.
			/// </summary>
			public const int ENABLE_CONFIG = Briletro.GlobalFlag.ConfigMenuEnabled;
		}

		/// <summary>
		/// Start and End values are byte offsets into flags, and each End equals the next Start, so
		/// the regions tile the array from 0 to FlagsMax with no gaps.
		/// </summary>
		public const int FlagGlobalStart = 0;
		public const int FlagGlobalEnd = 1728;
		public const int FlagQuestEventDailyStart = 1728; // 256byte
		public const int FlagQuestEventDailyEnd = 1984;
		public const int FlagFaceStart = 1984; // 32byte
		public const int FlagFaceEnd = 2016;
		public const int FlagHairStart = 2016; // 32byte
		public const int FlagHairEnd = 2048;
		/// <summary>
		/// 384 bytes hold 3072 bits, which covers every quest id below QuestMax when the bit is
		/// FlagQuestCompleteStart * 8 + id.
		/// </summary>
		public const int FlagQuestCompleteStart = 2048; // 384byte
		public const int FlagQuestCompleteEnd = 2432;
		/// <summary>
		/// Worked example: SetEmotionUnlockFlag(3) reaches bit 2432 * 8 + 3 = 19459, which lies in
		/// byte 19459 / 8 = 2432, the first byte of this region.
		/// </summary>
		public const int FlagEmotionStart = 2432; // 64byte
		public const int FlagEmotionEnd = 2496;
		public const int FlagMissionStart = 2496; // 128byte
		public const int FlagMissionEnd = 2624;
		public const int FlagStoreReviewStart = 2624; // 2byte
		public const int FlagStoreReviewEnd = 2626;
		public const int FlagDummyStart = 2626; // dummy(381byte)
		public const int FlagDummyEnd = 3007;
		/// <summary>
		/// GetPvPFlags and SetPvPFlags copy these 21 bytes as one block.
		/// </summary>
		public const int FlagPvPStart = 3007; // 21byte
		public const int FlagPvPEnd = 3028;
		public const int FlagQuestEventStart = 3028; // 44byte
		public const int FlagQuestEventEnd = 3072;
		/// <summary>
		/// This is the minimum length flags must have, because the last region ends here.
		/// </summary>
		public const int FlagsMax = 3072;

		public const int CharacterMax = 2;

		/// <summary>
		/// Indexed by (int)Language in GetLanguageName and GetLanguagePath, so the order of these
		/// 12 entries must match the numeric values of Language.
		/// </summary>
		public static readonly string[] LanguagePath = new string[] { "ja", "en", "zh_cn", "ko", "zh_tw", "fr", "es", "de", "pt", "ru", "id", "th" };

		public byte[] flags;
		public OfferQuestData[] offerQuests;
		/// <summary>
		/// GetLeader reads this index and GetFollowingCharacter reads 1 minus it, so it must be 0
		/// or 1.
		/// </summary>
		public int leaderCharacterIndex;

		public int[] partyMemberIds; // パーティーメンバー IDリスト(MasterCharaData.chara_id)、最大4人
		public FieldData fieldData;
		public CharacterData[] characterDatas; // プレイヤーキャラクター、ゲストキャラクターの順
		public ConfigData configData;
		public UserContactListData contactListData;

		public ChatMessageList chatLogMessages;
		public SystemLanguage currentSystemLanguage = SystemLanguage.Japanese;
		public bool configDataLoaded;
		public VRType vrButtonType;
		public int premiumLoginBonusDay;
		public bool isPremiumLoginBonusDayChecked;
		public bool declineAdvertising;
		public bool waitAdvertisingCheck;
		public bool declineComeback;
		public bool waitComebackCheck;

		private Language _language;
		public Language language
		{
			get
			{
				return _language;
			}
			set
			{
				_language = Language.ChineseSimplified;
			}
		}

		/// <summary>
		/// Returns the folder name for the current language. A Language value outside the 12
		/// LanguagePath entries throws.
		/// </summary>
		public string GetLanguageName ()
		{
			return SaveData.LanguagePath [(int)language];
		}

		/// <summary>
		/// Concatenates path, folder, "/" and filename with no separator after path, so path must
		/// supply its own. For example, "Data/" and "a.txt" with a language of value 1 give
		/// "Data/en/a.txt".
		/// </summary>
		public string GetLanguagePath (string path, string filename, Language language)
		{
			return path + SaveData.LanguagePath [(int)language] + "/" + filename;
		}

		public string GetLanguagePath (string path, string filename)
		{
			return GetLanguagePath (path, filename, language);
		}

		/// <summary>
		/// Relative form with no prefix, for example "en/a.txt".
		/// </summary>
		public string GetLanguagePath (string filename)
		{
			return SaveData.LanguagePath [(int)language] + "/" + filename;
		}

		/// <summary>
		/// Japanese, Korean and both Chinese scripts map directly, and the generic Chinese value
		/// maps to simplified. The default label shares the English case, so every other system
		/// language becomes English.
		/// </summary>
		public static Language GetSystemLanguageToLanguage (SystemLanguage systemLanguage)
		{
			var language = Language.English;
			switch (systemLanguage)
			{
			case SystemLanguage.Japanese:
				language = Language.Japanese;
				break;

			default:
			case SystemLanguage.English:
				language = Language.English;
				break;

			case SystemLanguage.Korean:
				language = Language.Korean;
				break;

			case SystemLanguage.ChineseTraditional:
				language = Language.ChineseTraditional;
				break;

			case SystemLanguage.ChineseSimplified:
				language = Language.ChineseSimplified;
				break;

			case SystemLanguage.Chinese:
				language = Language.ChineseSimplified;//簡体字に変える
				break;
			}

			return language;
		}

		public string profile;
		public bool receivedProfile;
		public ItemSortType itemSortType;
		public FriendListSortType friendListSortType;
		public HaveSkillSortType haveSkillSortType;
		public PresentBoxSortType presentBoxSortType;
		public SortFilterTypeData[] itemFilterList;
		public SortFilterTypeData[] presentBoxFilterList;
		public bool autoBattleEnabled;
		public bool skillActionSkipEnabled;
		/// <summary>
		/// Marks unsaved edits to flags or quest slots. It is cleared only through
		/// ClearFlagChanged.
		/// </summary>
		private bool _flagChanged;

		/// <summary>
		/// Allocates four party slots, where 0 means empty, and both character records, so the
		/// index-based character accessors find objects. flags and offerQuests are left unassigned.
		/// </summary>
		public SaveData()
		{
			partyMemberIds = new int[4];
			fieldData = new FieldData ();
			characterDatas = new CharacterData[SaveData.CharacterMax];
			configData = new ConfigData();
			contactListData = new UserContactListData();
			chatLogMessages = new ChatMessageList();
			for (int i = 0; i < characterDatas.Length; ++i)
				characterDatas [i] = new CharacterData ();
		}

		/// <summary>
		/// Resets per-character UI settings to their defaults. The filter lists become empty arrays
		/// rather than null.
		/// </summary>
		public void ClearCharacterSaveData ()
		{
			profile = string.Empty;
			itemSortType = ItemSortType.DefaultAsc;
			friendListSortType = FriendListSortType.InOutDateDesc;
			haveSkillSortType = HaveSkillSortType.IdAsc;
			presentBoxSortType = PresentBoxSortType.ObtainedTimeAsc;
			itemFilterList = new SortFilterTypeData[0];
			presentBoxFilterList = new SortFilterTypeData[0];
			autoBattleEnabled = false;
			skillActionSkipEnabled = false;
		}


		/// <summary>
		/// Overwrites the record at index. The avatar is kept by reference and also copied into
		/// saveHumanAvatar, and the inner wear ids come from its top and bottom. A new inventory
		/// replaces the old one before AddTemporaryDresser receives the status's dresser equipment
		/// and avatar data.
		/// </summary>
		public void SetCharacter (int index, int id, string name, HumanAvatarData humanAvatar, CharacterStatus status)
		{
			var data = characterDatas[index];
			data.id = id;
			data.name = name;
			data.humanAvatar = humanAvatar;
			data.saveHumanAvatar.FromAvatarData (humanAvatar);
			data.voiceType = humanAvatar.Voice;
			data.innerTopId = humanAvatar.topId;
			data.innerBottomId = humanAvatar.bottomId;
			data.status = status;
			data.inventory = new CharacterInventory ();
			data.inventory.AddTemporaryDresser (status.dresserEquipItems, status.avatarData);
		}

		/// <summary>
		/// Linear search over both records. It returns the first matching id or null, so if two
		/// records share an id, the lower index wins.
		/// </summary>
		public CharacterData GetCharacterData (int id)
		{
			for (int i = 0; i < this.characterDatas.Length; i++)
			{
				CharacterData characterData = this.characterDatas[i];
				if (characterData.id == id)
				{
					return characterData;
				}
			}

			return null;
		}

		public CharacterStatus GetCharacterStatus (int id)
		{
			var data = GetCharacterData (id);
			if (data != null)
			{
				return data.status;
			}

			return null;
		}


		/// <summary>
		/// Scans each character's equip slots, then avatar slots, then accessory slots, and returns
		/// the first character holding the item along with the slot type and index. 0 doubles as
		/// the not-found result, with Equip and 0 as placeholder outs.
		/// </summary>
		public int GetEquipCharacterId (long itemUniqueId, out ItemEquipType equipType, out int equipIndex)
		{
			// An id of 0 returns 0 at once, without scanning.
			if (itemUniqueId == 0)
			{
				equipType = ItemEquipType.Equip;
				equipIndex = 0;
				return 0;
			}

			for (int i = 0; i < this.characterDatas.Length; i++)
			{
				int characterId = this.characterDatas[i].id;
				CharacterStatus status = this.GetCharacterStatus(characterId);
				long[] itemUniqueIds = status.equipData.itemUniqueIds;
				// 装備
				for (int j = 0, equipMax = itemUniqueIds.Length; j < equipMax; j++)
				{
					if (itemUniqueIds[j] == itemUniqueId)
					{
						equipType = ItemEquipType.Equip;
						equipIndex = j;
						return characterId;
					}
				}
				// 外見
				itemUniqueIds = status.avatarData.itemUniqueIds;
				for (int j = 0, avatarMax = itemUniqueIds.Length; j < avatarMax; j++)
				{
					if (itemUniqueIds[j] == itemUniqueId)
					{
						equipType = ItemEquipType.Avatar;
						equipIndex = j;
						return characterId;
					}
				}
				// アクセサリー
				itemUniqueIds = status.subEquipData.itemUniqueIds;
				// Only the first parameter.subEquipSlot accessory entries are checked, so later
				// entries are ignored even if they hold the id.
				for (int j = 0, acceMax = status.parameter.subEquipSlot; j < acceMax; j++)
				{
					if (itemUniqueIds[j] == itemUniqueId)
					{
						equipType = ItemEquipType.SubEquip;
						equipIndex = j;
						return characterId;
					}
				}
			}
			equipType = ItemEquipType.Equip;
			equipIndex = 0;
			return 0;
		}

		/// <summary>
		/// Overload that discards the slot type and index.
		/// </summary>
		public int GetEquipCharacterId (long itemUniqueId)
		{
			ItemEquipType useless0;
			int useless1;
			return GetEquipCharacterId (itemUniqueId, out useless0, out useless1);
		}

		public CharacterData GetPlayer ()
		{
			return this.characterDatas [0];
		}

		public CharacterData GetPartner ()
		{
			return this.characterDatas [1];
		}

		public CharacterData GetLeader ()
		{
			return this.characterDatas [this.leaderCharacterIndex];
		}

		/// <summary>
		/// 1 - leaderCharacterIndex picks the other record: a leader of 0 gives follower 1, and a
		/// leader of 1 gives follower 0.
		/// </summary>
		public CharacterData GetFollowingCharacter ()
		{
			return this.characterDatas [1 - this.leaderCharacterIndex];
		}

		public void SetPartyMemberId (int index, int charaId)
		{
			this.partyMemberIds [index] = charaId;
		}

		public int GetPartyMemberId (int index)
		{
			return this.partyMemberIds [index];
		}

		/// <summary>
		/// Counts the non-zero slots wherever they sit, since SetPartyMemberId can fill any slot.
		/// </summary>
		public int GetPartyMemberCount ()
		{
			int count = 0;
			for (int i = 0; i < this.partyMemberIds.Length; ++i)
			{
				if (this.partyMemberIds [i] != 0)
				{
					++count;
				}
			} 

			return count;
		}

		/// <summary>
		/// Returns the first slot holding charaId, or -1. Passing 0 finds the first empty slot.
		/// </summary>
		public int GetPartyMemberIndex (int charaId)
		{
			for (int i = 0; i < this.partyMemberIds.Length; i++)
			{
				if (this.partyMemberIds [i] == charaId)
				{
					return i;
				}
			}

			return -1;
		}

		public bool IsPartyMember (int charaId)
		{
			return !(GetPartyMemberIndex (charaId) == -1);
		}


		/// <summary>
		/// Ignores an id that is already present, then writes into the first zero slot. When all
		/// four slots are filled, the id is dropped and nothing is reported.
		/// </summary>
		public void AddPartyMemberId (int charaId)
		{
			if (IsPartyMember (charaId))
			{
				return;
			}

			for (int i = 0; i < this.partyMemberIds.Length; i++)
			{
				if (this.partyMemberIds [i] == 0)
				{
					this.partyMemberIds [i] = charaId;
					break;
				}
			}
		}

		/// <summary>
		/// Removes one occurrence, shifts the later slots left and zeroes the last one. For
		/// example, removing 7 from [5,7,9,0] gives [5,9,0,0].
		/// </summary>
		public void RemovePartyMemberId (int charaId)
		{
			int idx = GetPartyMemberIndex (charaId);
			if (idx == -1)
			{
				return;
			}

			int length = this.partyMemberIds.Length;
			for (int i = idx; i < (length - 1); ++i)
			{
				this.partyMemberIds [i] = this.partyMemberIds [i + 1];
			} 

			this.partyMemberIds [length - 1] = 0;
		}

		public void RemoveAllPartyMember ()
		{
			for (int i = 0; i < this.partyMemberIds.Length; ++i)
			{
				this.partyMemberIds [i] = 0;
			} 
		}

		/// <summary>
		/// bit is an index over the whole flags array, and no region offset is added.
		/// </summary>
		public void SetGlobalFlag (int bit, bool b)
		{
			this.SetFlagInternal (bit, b);
		}


		public bool IsGlobalFlag (int bit)
		{
			return FlagUtil.IsFlag (this.flags, bit);
		}

		/// <summary>
		/// Overwrites the whole byte at bit / 8, so bit 100 writes byte 12, including the seven
		/// other bits it shares. The byte cast keeps only the low 8 bits of value.
		/// </summary>
		public void SetGlobalFlagS8 (int bit, int value)
		{
			int num = bit / 8;
			this.flags [num] = (byte)value;
			this._flagChanged = true;
		}

		/// <summary>
		/// Reads the same byte as signed: a stored 255 returns -1 here and 255 from
		/// GetGlobalFlagU8.
		/// </summary>
		public int GetGlobalFlagS8 (int bit)
		{
			int num = bit / 8;
			return (int)(sbyte)this.flags [num];
		}

		public int GetGlobalFlagU8 (int bit)
		{
			int num = bit / 8;
			return (int)this.flags [num];
		}


		/// <summary>
		/// Writes two bytes starting at byte bit / 8 through ByteArrayOutputStream, which the S16
		/// and U16 getters read back through ByteArrayInputStream. The short cast wraps values
		/// above 32767.
		/// </summary>
		public void SetGlobalFlagS16 (int bit, int value)
		{
			int num = bit / 8;
			ByteArrayOutputStream.WriteShort (this.flags, num, (short)value);
			this._flagChanged = true;
		}

		public int GetGlobalFlagS16 (int bit)
		{
			int pos = bit / 8;
			return (int)ByteArrayInputStream.ReadShort (this.flags, pos);
		}

		/// <summary>
		/// Unsigned view of the same two bytes, so a stored -1 reads back as 65535.
		/// </summary>
		public int GetGlobalFlagU16 (int bit)
		{
			int pos = bit / 8;
			return (int)ByteArrayInputStream.ReadUShort (this.flags, pos);
		}

		/// <summary>
		/// Writes four bytes starting at byte bit / 8. GetGlobalFlagU32 reads the same bytes as
		/// unsigned.
		/// </summary>
		public void SetGlobalFlagS32 (int bit, int value)
		{
			int num = bit / 8;
			ByteArrayOutputStream.WriteInt (this.flags, num, value);
			this._flagChanged = true;
		}

		public int GetGlobalFlagS32 (int bit)
		{
			int pos = bit / 8;
			return ByteArrayInputStream.ReadInt (this.flags, pos);
		}

		public uint GetGlobalFlagU32 (int bit)
		{
			int pos = bit / 8;
			return ByteArrayInputStream.ReadUInt (this.flags, pos);
		}

		/// <summary>
		/// A saver checks this flag, persists, then calls ClearFlagChanged. Clearing before
		/// persisting would hide edits made in between.
		/// </summary>
		public bool HasFlagChanged ()
		{
			return this._flagChanged;
		}

		public void ClearFlagChanged ()
		{
			this._flagChanged = false;
		}


		/// <summary>
		/// Takes an absolute bit index. Unlike the emotion, face and hair helpers, it adds no
		/// region offset.
		/// </summary>
		public void SetStoreReviewFlag (int bit, bool b)
		{
			this.SetFlagInternal (bit, b);
		}

		public void SetStoreReviewFlagS8 (int bit, int value)
		{
			int num = bit / 8;
			this.flags [num] = (byte)value;
			this._flagChanged = true;
		}


		/// <summary>
		/// bitNum is relative to the 64-byte emotion region, so values 0 to 511 stay inside it.
		/// </summary>
		public void SetEmotionUnlockFlag (int bitNum, bool b)
		{
			int bit = FlagEmotionStart * 8 + bitNum;
			this.SetFlagInternal (bit, b);
		}

		public bool IsEmotionUnlockFlag (int bitNum)
		{
			int bit = FlagEmotionStart * 8 + bitNum;
			return this.IsGlobalFlag (bit);
		}


		/// <summary>
		/// bitNum is relative to the 32-byte face region, so values 0 to 255 stay inside it.
		/// </summary>
		public void SetFaceUnlockFlag (int bitNum, bool b)
		{
			int bit = FlagFaceStart * 8 + bitNum;
			this.SetFlagInternal (bit, b);
		}

		public bool IsFaceUnlockFlag (int bitNum)
		{
			int bit = FlagFaceStart * 8 + bitNum;
			return this.IsGlobalFlag (bit);
		}


		/// <summary>
		/// bitNum is relative to the 32-byte hair region, so values 0 to 255 stay inside it.
		/// </summary>
		public void SetHairUnlockFlag (int bitNum, bool b)
		{
			int bit = FlagHairStart * 8 + bitNum;
			this.SetFlagInternal (bit, b);
		}

		public bool IsHairUnlockFlag (int bitNum)
		{
			int bit = FlagHairStart * 8 + bitNum;
			return this.IsGlobalFlag (bit);
		}


		/// <summary>
		/// Copies the PvP bytes into outFlags from index 0, so outFlags needs at least FlagPvPEnd -
		/// FlagPvPStart = 21 bytes.
		/// </summary>
		public void GetPvPFlags (byte[] outFlags)
		{
			for (int i = FlagPvPStart; i < FlagPvPEnd; ++i)
			{
				outFlags [i - FlagPvPStart] = this.flags [i];
			} 
		}

		/// <summary>
		/// Reads 21 bytes from inFlags starting at index 0 and overwrites the PvP region.
		/// </summary>
		public void SetPvPFlags (byte[] inFlags)
		{
			for (int i = FlagPvPStart; i < FlagPvPEnd; ++i)
			{
				this.flags [i] = inFlags [i - FlagPvPStart];
			} 
			this._flagChanged = true;
		}


		/// <summary>
		/// Uses the same absolute byte addressing as the global S8 setter, with no mission region
		/// offset added.
		/// </summary>
		public void SetMissionFlagS8 (int bit, int value)
		{
			int num = bit / 8;
			this.flags [num] = (byte)value;
			this._flagChanged = true;
		}

		public void SetMissionFlagS16 (int bit, int value)
		{
			int num = bit / 8;
			ByteArrayOutputStream.WriteShort (this.flags, num, (short)value);
			this._flagChanged = true;
		}

		public void SetMissionFlagS32 (int bit, int value)
		{
			int num = bit / 8;
			ByteArrayOutputStream.WriteInt (this.flags, num, value);
			this._flagChanged = true;
		}


		/// <summary>
		/// Wraps the 44 quest-event bytes that start at byte 3028.
		/// </summary>
		public ByteArrayInputStream GetQuestEventFlags ()
		{
			return new ByteArrayInputStream (this.flags, FlagQuestEventStart, FlagQuestEventEnd - FlagQuestEventStart);
		}

		/// <summary>
		/// Copies only the bytes written into buffer so far, meaning its position, capped at 44. A
		/// position of 10 copies 10 bytes and leaves the remaining 34 unchanged. _flagChanged is
		/// set even when nothing is copied.
		/// </summary>
		public void SetQuestEventFlags (ByteBuffer buffer)
		{
			byte[] bufferBytes = buffer.GetBuffer ();
			int length = Mathf.Min (buffer.GetPosition (), FlagQuestEventEnd - FlagQuestEventStart);
			for (int i = 0; i < length; i++)
			{
				this.flags [FlagQuestEventStart + i] = bufferBytes [i];
			}
			this._flagChanged = true;
		}

		/// <summary>
		/// Wraps the 256 daily quest-event bytes that start at byte 1728.
		/// </summary>
		public ByteArrayInputStream GetQuestEventDailyFlags ()
		{
			return new ByteArrayInputStream (this.flags, FlagQuestEventDailyStart, FlagQuestEventDailyEnd - FlagQuestEventDailyStart);
		}

		/// <summary>
		/// Same rule as SetQuestEventFlags, with a 256-byte cap.
		/// </summary>
		public void SetQuestEventDailyFlags (ByteBuffer buffer)
		{
			byte[] bufferBytes = buffer.GetBuffer ();
			int length = Mathf.Min (buffer.GetPosition (), FlagQuestEventDailyEnd - FlagQuestEventDailyStart);
			for (int i = 0; i < length; i++)
			{
				this.flags [FlagQuestEventDailyStart + i] = bufferBytes [i];
			}
			this._flagChanged = true;
		}


		/// <summary>
		/// Copies quest.data into the caller's array, so data must be at least as long.
		/// </summary>
		public void LoadQuestData (OfferQuestData quest, byte[] data)
		{
			for (int i = 0; i < quest.data.Length; i++)
			{
				data [i] = quest.data [i];
			}
		}

		/// <summary>
		/// An id with no offered slot does nothing, and data stays untouched.
		/// </summary>
		public void LoadQuestData (int id, byte[] data)
		{
			OfferQuestData offerQuest = this.GetOfferQuest (id);
			if (offerQuest != null)
			{
				this.LoadQuestData (offerQuest, data);
			}
		}

		/// <summary>
		/// A questId of 0 marks the slot as free for SetQuestOffer. The data bytes stay until that
		/// reuse zeroes them.
		/// </summary>
		public void SetQuestCancel (OfferQuestData quest)
		{
			quest.questId = 0;
			this._flagChanged = true;
		}

		public void SetQuestCancel (int id)
		{
			OfferQuestData offerQuest = this.GetOfferQuest (id);
			if (offerQuest != null)
			{
				this.SetQuestCancel (offerQuest);
			}
		}	

		/// <summary>
		/// Claims the first slot whose questId is 0, zeroes its data and returns true. It returns
		/// false when every slot is taken. An id that is already offered is not checked for, so a
		/// second call fills a second slot.
		/// </summary>
		public bool SetQuestOffer (int id)
		{
			for (int i = 0; i < this.offerQuests.Length; i++)
			{
				OfferQuestData quest = this.offerQuests [i];
				if (quest.questId == 0)
				{
					quest.questId = id;
					for (int j = 0; j < quest.data.Length; j++)
					{
						quest.data[j] = 0;
					}
					this._flagChanged = true;
					return true;
				}
			}

			return false;
		}

		public bool IsQuestOffer (int id)
		{
			return this.GetOfferQuest (id) != null;
		}


		/// <summary>
		/// The bit is 2048 * 8 + id, so id 5 is bit 16389, which lies in byte 2048.
		/// </summary>
		public void SetQuestComplete (int id, bool b)
		{
			int bit = FlagQuestCompleteStart * 8 + id;
			this.SetFlagInternal (bit, b);
		}

		public bool IsQuestComplete (int id)
		{
			int bit = FlagQuestCompleteStart * 8 + id;
			return this.IsGlobalFlag (bit);
		}


		/// <summary>
		/// Copies quest.data.Length bytes from data into the slot, so data must be at least that
		/// long. An unknown id changes nothing and does not set _flagChanged.
		/// </summary>
		public void FlushQuestData (int id, byte[] data)
		{
			OfferQuestData offerQuest = this.GetOfferQuest (id);
			if (offerQuest != null)
			{
				for (int i = 0; i < offerQuest.data.Length; i++)
				{
					offerQuest.data [i] = data [i];
				}
				this._flagChanged = true;
			}
		}

		public void ClearQuestData (int id)
		{
			OfferQuestData offerQuest = this.GetOfferQuest (id);
			if (offerQuest != null)
			{
				for (int i = 0; i < offerQuest.data.Length; i++)
				{
					offerQuest.data [i] = 0;
				}
				this._flagChanged = true;
			}
		}


		/// <summary>
		/// Returns the first slot whose questId equals id, or null. An id of 0 returns the first
		/// free slot, not null.
		/// </summary>
		public OfferQuestData GetOfferQuest (int id)
		{
			OfferQuestData[] array = this.offerQuests;
			for (int i = 0; i < array.Length; i++)
			{
				OfferQuestData offerQuest = array [i];
				if (offerQuest.questId == id)
				{
					return offerQuest;
				}
			}

			return null;
		}


		/// <summary>
		/// Single funnel for bit writes, so that each one also sets _flagChanged.
		/// </summary>
		private void SetFlagInternal (int bit, bool b)
		{
			FlagUtil.SetFlag (this.flags, bit, b);
			this._flagChanged = true;
		}
	}
}
