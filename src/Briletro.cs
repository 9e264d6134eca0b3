/*
 * Turns binary master-data blobs into arrays of plain record objects and finds records by id.
 * Every Master class follows the same path. Load takes a Unity asset, accepts it only if it is a
 * TextAsset, and passes its bytes to LoadBinary. LoadBinary reads two header ints and uses the
 * second, the data version, to pick a static LoadForVersion reader, which writes straight into the
 * public records array. Each reader takes a count and then reads the records field by field in a
 * fixed order, with nested child arrays carrying their own byte-sized count. Unload, which also
 * runs on any load failure, swaps in an empty array, and lookups go through
 * MasterHelper.BinarySearch unless a class adds its own scan or cache.
 */
namespace Briletro {
	/// <summary>
	/// Keeps one flat record per id; in the version 1 layout each record is two ints, id then
	/// needPoint.
	/// </summary>
	public class MasterBondPointData {
		public BondPointData[] records;
		
		public MasterBondPointData() { }

		/// <summary>
		/// The as-cast yields null both when res is null and when it is some other asset type, so
		/// either case empties records and returns false. Otherwise the result is whatever
		/// LoadBinary reports.
		/// </summary>
		public bool Load( UnityEngine.Object res ) {
			UnityEngine.TextAsset bin = res as UnityEngine.TextAsset;
			if( bin == null ) {
				// Unload runs before returning, so after a failed Load the records field is an
				// empty array rather than null or the data from an earlier load.
				Unload();
				return false;
			}
			return LoadBinary( bin.bytes );
		}

		/// <summary>
		/// The stream is read strictly in order: two header ints, then the body. Only version 1 is
		/// understood here; any other value empties records and returns false.
		/// </summary>
		public bool LoadBinary( byte[] data ) {
			ByteArrayInputStream stream = new ByteArrayInputStream( data );
			int magic = stream.ReadInt();
			int dataVersion = stream.ReadInt();
			switch( dataVersion ) {
			case 1:
				LoadForVersion1( stream, out records );
				break;
			default:
				Unload();
				return false;
			}
			return true;
		}

		public void Unload() {
			records = new BondPointData[0];
		}

		/// <summary>
		/// Lookup is left entirely to MasterHelper.BinarySearch over records in the order they were
		/// read; this class never re-sorts them, so any ordering the search relies on has to come
		/// from the file itself.
		/// </summary>
		public BondPointData GetById( int id ) {
			return MasterHelper.BinarySearch( id, records );
		}

		/// <summary>
		/// Because records is an out parameter bound to the field, the field points at the new
		/// array as soon as it is allocated and is filled in place as reading goes on. A count of 0
		/// gives an empty array, and a negative count makes the array allocation throw
		/// OverflowException.
		/// </summary>
		private static void LoadForVersion1( ByteArrayInputStream stream, out BondPointData[] records ) {
			int record_number;
			record_number = stream.ReadInt();
			records = new BondPointData[record_number];
			for( int record_position = 0; record_position < record_number; record_position++ ) {
				BondPointData record = new BondPointData();
				// The read order here is the file layout: swapping these two calls would silently
				// swap id and needPoint for every record.
				record.id = stream.ReadInt();
				record.needPoint = stream.ReadInt();
				records[record_position] = record;
			}
		}
	}

	/// <summary>
	/// One box within a group. The two interval strings are parsed into DateTime only when asked
	/// for, and their Ticks values are cached in the two private fields.
	/// </summary>
	public class BoxGachaData {
		public int boxGachaId;
		public int bannerId;
		public string name;
		public string startTimeIntervalString;
		public string endTimeIntervalString;
		public int completeGetZell;
		public int completeGetGem;
		public int completeGetKariGold;
		public int completeGetItemId;
		public int completeGetItemLevel;
		public int completeGetItemNum;
		public int costZell;
		public int costKariGold;
		public int costItemId;
		public int costItemNum;
		public BoxGachaFlag flags;
		/// <summary>
		/// A value of 0 means not yet computed, so a string that parses to DateTime.MinValue, which
		/// has 0 ticks, is parsed again on every call.
		/// </summary>
		private long _startTime = 0;
		private long _endTime = 0;
		
		public BoxGachaData() { }
		
		/// <summary>
		/// Tests a single bit of the flags value; other bits set alongside ResetGachaBox do not
		/// change the result.
		/// </summary>
		public bool IsResetGachaBox() {
			return ( flags & BoxGachaFlag.ResetGachaBox ) != 0;
		}

		/// <summary>
		/// DateTime.Parse throws on a null or unparseable string and uses the current culture, so
		/// the stored strings must be in a format that culture accepts.
		/// </summary>
		public System.DateTime GetStartDateTime() {
			return System.DateTime.Parse(startTimeIntervalString);
		}

		public System.DateTime GetEndDateTime() {
			return System.DateTime.Parse(endTimeIntervalString);
		}

		/// <summary>
		/// Parses on the first call and keeps the tick count, so a later change to
		/// startTimeIntervalString is not seen once a non-zero value is stored.
		/// </summary>
		public long GetStartTime() {
			if(_startTime == 0) {
				_startTime = GetStartDateTime().Ticks;
			}
			return _startTime;
		}
		
		public long GetEndTime() {
			if(_endTime == 0) {
				_endTime = GetEndDateTime().Ticks;
			}
			return _endTime;
		}
		
		/// <summary>
		/// Both ends are inclusive, and targetTime must be in DateTime Ticks. Example: with start
		/// 100 and end 200, targets 100 and 200 return true, while 99 and 201 return false. The
		/// first call parses both strings, so it can throw just as GetStartDateTime does.
		/// </summary>
		public bool IsInnerInterval( long targetTime ) {
			if( ( GetStartTime() <= targetTime ) && ( targetTime <= GetEndTime() ) ) {
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Collects the boxes that share one group id; datas is filled from a nested child list in the
	/// file.
	/// </summary>
	public class BoxGachaGroupData : IdData {
		public BoxGachaData[] datas;
		public BoxGachaGroupData() { }
	}

	public class MasterBoxGachaData {
		public BoxGachaGroupData[] records;
		
		public MasterBoxGachaData() { }

		public bool Load( UnityEngine.Object res ) {
			UnityEngine.TextAsset bin = res as UnityEngine.TextAsset;
			if( bin == null ) {
				Unload();
				return false;
			}
			return LoadBinary( bin.bytes );
		}

		public bool LoadBinary( byte[] data ) {
			ByteArrayInputStream stream = new ByteArrayInputStream( data );
			int magic = stream.ReadInt();
			int dataVersion = stream.ReadInt();
			switch( dataVersion ) {
			case 1:
				LoadForVersion1( stream, out records );
				break;
			default:
				Unload();
				return false;
			}
			return true;
		}

		public void Unload() {
			records = new BoxGachaGroupData[0];
		}

		public BoxGachaGroupData GetById( int id ) {
			return MasterHelper.BinarySearch( id, records );
		}

		/// <summary>
		/// Each group is an int id followed by a single byte giving the child count, so one group
		/// holds at most 255 boxes.
		/// </summary>
		private static void LoadForVersion1( ByteArrayInputStream stream, out BoxGachaGroupData[] records ) {
			int record_number;
			record_number = stream.ReadInt();
			records = new BoxGachaGroupData[record_number];
			for( int record_position = 0; record_position < record_number; record_position++ ) {
				BoxGachaGroupData record = new BoxGachaGroupData();
				record.id = stream.ReadInt();
				{
					int child_number;
					child_number = stream.ReadByte();
					record.datas = new BoxGachaData[child_number];
					for( int child_position = 0; child_position < child_number; child_position++ ) {
						BoxGachaData child = new BoxGachaData();
						child.boxGachaId = stream.ReadInt();
						child.name = stream.ReadCompressedUTF16();
						// The name above is read as compressed UTF-16, while both interval strings
						// use compressed UTF-8. Using the wrong reader here would misalign every
						// field after it.
						child.startTimeIntervalString = stream.ReadCompressedUTF8();
						child.endTimeIntervalString = stream.ReadCompressedUTF8();
						child.completeGetZell = stream.ReadInt();
						child.completeGetGem = stream.ReadInt();
						child.completeGetKariGold = stream.ReadInt();
						child.completeGetItemId = stream.ReadInt();
						child.completeGetItemLevel = stream.ReadInt();
						child.completeGetItemNum = stream.ReadInt();
						child.costZell = stream.ReadInt();
						child.costKariGold = stream.ReadInt();
						child.costItemId = stream.ReadInt();
						child.costItemNum = stream.ReadInt();
						// flags is taken from a single byte and cast to BoxGachaFlag, so only the
						// low eight bits of the enum can ever be set from file data.
						child.flags = (BoxGachaFlag)stream.ReadByte();
						record.datas[child_position] = child;
					}
				}
				records[record_position] = record;
			}
		}
	}

	/// <summary>
	/// One entry of a lineup; weight and maxBuyNum are stored exactly as read and are not
	/// interpreted in this class.
	/// </summary>
	public class BoxGachaItemData {
		public int uniqueId;
		public int zell;
		public int itemId;
		public int itemLevel;
		public int itemNum;
		public int maxBuyNum;
		public int weight;
		public BoxGachaItemFlag flags;
		
		public BoxGachaItemData() { }
		
		/// <summary>
		/// True when the ResetReward bit is set in flags, whatever the other bits hold.
		/// </summary>
		public bool IsResetReward() {
			return ( flags & BoxGachaItemFlag.ResetReward ) != 0;
		}
	}

	/// <summary>
	/// The items offered under one lineup id, filled from a byte-counted child list.
	/// </summary>
	public class BoxGachaItemLineupData : IdData {
		public BoxGachaItemData[] items;
		public BoxGachaItemLineupData() { }
	}

	public class MasterBoxGachaItemData {
		public BoxGachaItemLineupData[] records;
		
		public MasterBoxGachaItemData() { }

		public bool Load( UnityEngine.Object res ) {
			UnityEngine.TextAsset bin = res as UnityEngine.TextAsset;
			if( bin == null ) {
				Unload();
				return false;
			}
			return LoadBinary( bin.bytes );
		}

		public bool LoadBinary( byte[] data ) {
			ByteArrayInputStream stream = new ByteArrayInputStream( data );
			int magic = stream.ReadInt();
			int dataVersion = stream.ReadInt();
			switch( dataVersion ) {
			case 1:
				LoadForVersion1( stream, out records );
				break;
			default:
				Unload();
				return false;
			}
			return true;
		}

		public void Unload() {
			records = new BoxGachaItemLineupData[0];
		}

		public BoxGachaItemLineupData GetById( int id ) {
			return MasterHelper.BinarySearch( id, records );
		}

		/// <summary>
		/// Same shape as the box gacha reader: an int id, then a byte count of 0 to 255 children.
		/// Each child is seven ints followed by one flag byte, in the order assigned below.
		/// </summary>
		private static void LoadForVersion1( ByteArrayInputStream stream, out BoxGachaItemLineupData[] records ) {
			int record_number;
			record_number = stream.ReadInt();
			records = new BoxGachaItemLineupData[record_number];
			for( int record_position = 0; record_position < record_number; record_position++ ) {
				BoxGachaItemLineupData record = new BoxGachaItemLineupData();
				record.id = stream.ReadInt();
				{
					int child_number;
					child_number = stream.ReadByte();
					record.items = new BoxGachaItemData[child_number];
					for( int child_position = 0; child_position < child_number; child_position++ ) {
						BoxGachaItemData child = new BoxGachaItemData();
						child.uniqueId = stream.ReadInt();
						child.zell = stream.ReadInt();
						child.itemId = stream.ReadInt();
						child.itemLevel = stream.ReadInt();
						child.itemNum = stream.ReadInt();
						child.maxBuyNum = stream.ReadInt();
						child.weight = stream.ReadInt();
						child.flags = (BoxGachaItemFlag)stream.ReadByte();
						record.items[child_position] = child;
					}
				}
				records[record_position] = record;
			}
		}
	}

	public class CardData : IdData {
		public string name;
		public string explanation;
		
		public CardData() { }
	}

	/// <summary>
	/// Card entries are built as SkillData objects, so a card lookup returns the same type the
	/// skill data uses, with each record tagged as a card.
	/// </summary>
	public class MasterCardData {
		public SkillData[] records;
		
		public MasterCardData() { }

		public bool Load( UnityEngine.Object res ) {
			UnityEngine.TextAsset bin = res as UnityEngine.TextAsset;
			if( bin == null ) {
				Unload();
				return false;
			}
			return LoadBinary( bin.bytes );
		}

		public bool LoadBinary( byte[] data ) {
			ByteArrayInputStream stream = new ByteArrayInputStream( data );
			int magic = stream.ReadInt();
			int dataVersion = stream.ReadInt();
			switch( dataVersion ) {
			case 1:
				LoadForVersion1( stream, out records );
				break;
			default:
				Unload();
				return false;
			}
			return true;
		}

		public void Unload() {
			records = new SkillData[0];
		}

		public SkillData GetById( int id ) {
			return MasterHelper.BinarySearch( id, records );
		}

		/// <summary>
		/// Each card is a long fixed layout mixing ints, single bytes and compressed strings, and a
		/// read of the wrong width shifts every later field and record.
		/// </summary>
		private static void LoadForVersion1( ByteArrayInputStream stream, out SkillData[] records ) {
			int record_number;
			record_number = stream.ReadInt();
			records = new SkillData[record_number];
			for( int record_position = 0; record_position < record_number; record_position++ ) {
				SkillData record = new SkillData();
				// type is set by the loader rather than read, because every record in this table
				// is a card.
				record.type = SkillData.SkillDataType.CARD;
				record.id = stream.ReadInt();
				record.name = stream.ReadCompressedUTF16();
				record.explanation = stream.ReadCompressedUTF16();
				record.rareRank = stream.ReadByte();
				record.showSkillCategory = (ShowSkillCategory)stream.ReadByte();
				record.attackValue = stream.ReadInt();
				record.selectType = (SelectType)stream.ReadByte();
				record.flags = (SkillFlag)stream.ReadByte();
				record.effectScriptName = stream.ReadCompressedUTF8();
				record.elementalType = (ElementalType)stream.ReadByte();
				// This byte is read but not stored; it still advances the stream, and removing the
				// call would make jobLimit and every later field read one byte early.
				stream.ReadByte();
				record.jobLimit = stream.ReadByte();
				record.weaponLimit = stream.ReadByte();
				record.condionalType = (SkillConditionalType)stream.ReadByte();
				record.condArg1 = stream.ReadInt();
				record.condArg2 = stream.ReadInt();
				// condionalType2 is kept as a raw byte, whereas condionalType above is cast to
				// SkillConditionalType.
				record.condionalType2 = stream.ReadByte();
				record.cond2Arg1 = stream.ReadInt();
				record.cond2Arg2 = stream.ReadInt();
				record.failureSkillId = stream.ReadInt();
				record.readyMsTime = stream.ReadInt();
				record.castMsTime = stream.ReadInt();
				record.effectMsTime = stream.ReadInt();
				record.cooldownMsTime = stream.ReadInt();
				record.allStopMsTime = stream.ReadInt();
				record.activeEffect = stream.ReadInt();
				record.abilityID = stream.ReadInt();
				record.matchComboDerive = stream.ReadInt();
				// matchComboTrigger always holds exactly four entries, read as four consecutive
				// ints with no count in front. Changing the array size changes how many ints are
				// consumed and so changes the layout.
				record.matchComboTrigger = new int[4];{
					for( int child_position = 0; child_position < record.matchComboTrigger.Length; child_position++ ) {
						record.matchComboTrigger[child_position] = stream.ReadInt();
					}
				}
				record.levelupId = stream.ReadInt();
				records[record_position] = record;
			}
		}
	}

	/// <summary>
	/// Bonus row whose numbersId points at another record; effectType comes from a single byte.
	/// </summary>
	public class CasinoNumbersBonusData : IdData {
		public int numbersId;
		public int amountCondition;
		public NumbersBonusEffectType effectType;
		public int value;
		
		public CasinoNumbersBonusData() { }
	}

	public class MasterCasinoNumbersBonusData {
		public CasinoNumbersBonusData[] records;
		
		public MasterCasinoNumbersBonusData() { }

		public bool Load( UnityEngine.Object res ) {
			UnityEngine.TextAsset bin = res as UnityEngine.TextAsset;
			if( bin == null ) {
				Unload();
				return false;
			}
			return LoadBinary( bin.bytes );
		}

		public bool LoadBinary( byte[] data ) {
			ByteArrayInputStream stream = new ByteArrayInputStream( data );
			int magic = stream.ReadInt();
			int dataVersion = stream.ReadInt();
			switch( dataVersion ) {
			case 1:
				LoadForVersion1( stream, out records );
				break;
			default:
				Unload();
				return false;
			}
			return true;
		}

		public void Unload() {
			records = new CasinoNumbersBonusData[0];
		}

		public CasinoNumbersBonusData GetById( int id ) {
			return MasterHelper.BinarySearch( id, records );
		}

		/// <summary>
		/// Each record is five fields in this order: int id, int numbersId, int amountCondition,
		/// one byte for effectType, then int value.
		/// </summary>
		private static void LoadForVersion1( ByteArrayInputStream stream, out CasinoNumbersBonusData[] records ) {
			int record_number;
			record_number = stream.ReadInt();
			records = new CasinoNumbersBonusData[record_number];
			for( int record_position = 0; record_position < record_number; record_position++ ) {
				CasinoNumbersBonusData record = new CasinoNumbersBonusData();
				record.id = stream.ReadInt();
				record.numbersId = stream.ReadInt();
				record.amountCondition = stream.ReadInt();
				record.effectType = (NumbersBonusEffectType)stream.ReadByte();
				record.value = stream.ReadInt();
				records[record_position] = record;
			}
		}
	}

	public class CasinoNumbersRewardData : IdData {
		public int numbersId;
		public NumbersMatchDigitType digitType;
		public int rewardGem;
		public int rewardZell;
		public int rewardKariGold;
		public int rewardCasinoMedal;
		public int rewardItemId;
		public int buildUp;
		public int itemNum;
		
		public CasinoNumbersRewardData() { }
	}

	public class MasterCasinoNumbersRewardData {
		public CasinoNumbersRewardData[] records;
		
		public MasterCasinoNumbersRewardData() { }

		public bool Load( UnityEngine.Object res ) {
			UnityEngine.TextAsset bin = res as UnityEngine.TextAsset;
			if( bin == null ) {
				Unload();
				return false;
			}
			return LoadBinary( bin.bytes );
		}

		public bool LoadBinary( byte[] data ) {
			ByteArrayInputStream stream = new ByteArrayInputStream( data );
			int magic = stream.ReadInt();
			int dataVersion = stream.ReadInt();
			switch( dataVersion ) {
			case 1:
				LoadForVersion1( stream, out records );
				break;
			default:
				Unload();
				return false;
			}
			return true;
		}

		public void Unload() {
			records = new CasinoNumbersRewardData[0];
		}

		public CasinoNumbersRewardData GetById( int id ) {
			return MasterHelper.BinarySearch( id, records );
		}

		/// <summary>
		/// The file stores rewardGem, then rewardKariGold, then rewardZell, which is not the order
		/// the fields are declared in the class. The reads must follow the file, not the
		/// declaration.
		/// </summary>
		private static void LoadForVersion1( ByteArrayInputStream stream, out CasinoNumbersRewardData[] records ) {
			int record_number;
			record_number = stream.ReadInt();
			records = new CasinoNumbersRewardData[record_number];
			for( int record_position = 0; record_position < record_number; record_position++ ) {
				CasinoNumbersRewardData record = new CasinoNumbersRewardData();
				record.id = stream.ReadInt();
				record.numbersId = stream.ReadInt();
				record.digitType = (NumbersMatchDigitType)stream.ReadByte();
				record.rewardGem = stream.ReadInt();
				record.rewardKariGold = stream.ReadInt();
				record.rewardZell = stream.ReadInt();
				record.rewardCasinoMedal = stream.ReadInt();
				record.rewardItemId = stream.ReadInt();
				record.buildUp = stream.ReadInt();
				record.itemNum = stream.ReadInt();
				records[record_position] = record;
			}
		}
	}

	/// <summary>
	/// residualNumber holds the raw byte from the file, so its range is 0 to 255.
	/// </summary>
	public class CasinoNumbersShopData : IdData {
		public string name;
		public NumbersShopDigitPattern digitPattern;
		public byte residualNumber;
		public int bannerId;
		public int baseCostCasinoMedal;
		public int increaseCostCasinoMedal;
		
		public CasinoNumbersShopData() { }
	}

	public class MasterCasinoNumbersShopData {
		public CasinoNumbersShopData[] records;
		
		public MasterCasinoNumbersShopData() { }

		public bool Load( UnityEngine.Object res ) {
			UnityEngine.TextAsset bin = res as UnityEngine.TextAsset;
			if( bin == null ) {
				Unload();
				return false;
			}
			return LoadBinary( bin.bytes );
		}

		public bool LoadBinary( byte[] data ) {
			ByteArrayInputStream stream = new ByteArrayInputStream( data );
			int magic = stream.ReadInt();
			int dataVersion = stream.ReadInt();
			switch( dataVersion ) {
			case 1:
				LoadForVersion1( stream, out records );
				break;
			default:
				Unload();
				return false;
			}
			return true;
		}

		public void Unload() {
			records = new CasinoNumbersShopData[0];
		}

		public CasinoNumbersShopData GetById( int id ) {
			return MasterHelper.BinarySearch( id, records );
		}

		/// <summary>
		/// Layout per record: int id, UTF-16 name, byte digitPattern, byte residualNumber, then
		/// three ints.
		/// </summary>
		private static void LoadForVersion1( ByteArrayInputStream stream, out CasinoNumbersShopData[] records ) {
			int record_number;
			record_number = stream.ReadInt();
			records = new CasinoNumbersShopData[record_number];
			for( int record_position = 0; record_position < record_number; record_position++ ) {
				CasinoNumbersShopData record = new CasinoNumbersShopData();
				record.id = stream.ReadInt();
				record.name = stream.ReadCompressedUTF16();
				record.digitPattern = (NumbersShopDigitPattern)stream.ReadByte();
				record.residualNumber = stream.ReadByte();
				record.bannerId = stream.ReadInt();
				record.baseCostCasinoMedal = stream.ReadInt();
				record.increaseCostCasinoMedal = stream.ReadInt();
				records[record_position] = record;
			}
		}
	}

	/// <summary>
	/// One step of a chain, filled by both MasterChainData readers. Only the version 2 layout
	/// supplies cardId, so in version 1 data it keeps its default of 0.
	/// </summary>
	public class ChainCountData {
		public int chainId;
		public int chainCount;
		public ChainResponseSkill increaseByUseSkillType;
		public int increaseByUseSkillActiveActionAttribute;
		public int increaseByUseSkillRequirementWeaponFamily;
		public int increaseBySkillFamily;
		public int increaseByTimeCoursePeriodMs;
		public ChainTimerResetCondition increaseByTimeCourseResetCondition;
		public bool stopByTargetChange;
		public int stopByTimeCoursePeriodMs;
		public bool stopByUseSkill;
		public ChainEffectInvokeTriggerMethod invokeTrigger;
		public int chainEffectId;
		public int cardId;
		public string explanation;
		
		public ChainCountData() { }
	}

	public class ChainData : IdData {
		public ChainCountData[] chainCounts;
		public ChainData() { }
	}

	/// <summary>
	/// Handles two file layouts. Version 1 stores flat child rows, each tagged with a parent id.
	/// Version 2 stores parents with their children nested inside them.
	/// </summary>
	public class MasterChainData {
		public ChainData[] records;
		
		public MasterChainData() { }

		public bool Load( UnityEngine.Object res ) {
			UnityEngine.TextAsset bin = res as UnityEngine.TextAsset;
			if( bin == null ) {
				Unload();
				return false;
			}
			return LoadBinary( bin.bytes );
		}

		/// <summary>
		/// Unlike the other loaders, this one accepts two versions; any other value empties records
		/// and returns false.
		/// </summary>
		public bool LoadBinary( byte[] data ) {
			ByteArrayInputStream stream = new ByteArrayInputStream( data );
			int magic = stream.ReadInt();
			int dataVersion = stream.ReadInt();
			switch( dataVersion ) {
			case 1:
				LoadForVersion1( stream, out records );
				break;
			case 2:
				LoadForVersion2( stream, out records );
				break;
			default:
				Unload();
				return false;
			}
			return true;
		}

		public void Unload() {
			records = new ChainData[0];
		}

		public ChainData GetById( int id ) {
			return MasterHelper.BinarySearch( id, records );
		}

		/// <summary>
		/// Rebuilds the parent-child tree from flat rows. Each row names its parent, rows are
		/// appended to that parent's list in file order, and one ChainData is made per distinct
		/// parent once all rows are read. Example: rows with parents 4, 9, 4 give two ChainData
		/// objects, with id 4 holding the first and third rows and id 9 holding the second.
		/// </summary>
		private static void LoadForVersion1( ByteArrayInputStream stream, out ChainData[] records ) {
			int record_number;
			record_number = stream.ReadInt();
			System.Collections.Generic.Dictionary<int,System.Collections.Generic.List<ChainCountData>> parentDictionary = new System.Collections.Generic.Dictionary<int,System.Collections.Generic.List<ChainCountData>>();
			for( int record_position = 0; record_position < record_number; record_position++ ) {
				ChainCountData record = new ChainCountData();
				record.chainId = stream.ReadInt();
				record.chainCount = stream.ReadInt();
				// parentId sits between chainCount and the skill fields in the row. It is not kept
				// on the child and only decides which group the row joins.
				int parentId = stream.ReadShort();
				record.increaseByUseSkillType = (ChainResponseSkill)stream.ReadByte();
				record.increaseByUseSkillActiveActionAttribute = stream.ReadByte();
				record.increaseByUseSkillRequirementWeaponFamily = stream.ReadByte();
				record.increaseBySkillFamily = stream.ReadByte();
				record.increaseByTimeCoursePeriodMs = stream.ReadInt();
				record.increaseByTimeCourseResetCondition = (ChainTimerResetCondition)stream.ReadByte();
				record.stopByTargetChange = stream.ReadBool();
				record.stopByTimeCoursePeriodMs = stream.ReadInt();
				record.stopByUseSkill = stream.ReadBool();
				record.invokeTrigger = (ChainEffectInvokeTriggerMethod)stream.ReadByte();
				record.chainEffectId = stream.ReadInt();
				record.explanation = stream.ReadCompressedUTF16();
				System.Collections.Generic.List<ChainCountData> childRecords;
				if( ! parentDictionary.TryGetValue( parentId, out childRecords ) ) {
					childRecords = new System.Collections.Generic.List<ChainCountData>();
					parentDictionary.Add( parentId, childRecords );
				}
				childRecords.Add( record );
			}
			// The array length is the number of distinct parents, not record_number. The array is
			// filled in the dictionary's enumeration order, and nothing here sorts it by id before
			// GetById searches it.
			records = new ChainData[parentDictionary.Count];
			int recordCounter = 0;
			foreach( System.Collections.Generic.KeyValuePair<int,System.Collections.Generic.List<ChainCountData>> pair in parentDictionary ) {
				ChainData record = new ChainData();
				record.id = pair.Key;
				record.chainCounts = pair.Value.ToArray();
				records[recordCounter++] = record;
			}
		}

		/// <summary>
		/// Reads parents directly: an int id, a byte child count, then children laid out as in
		/// version 1 but without parentId and with cardId added after chainEffectId.
		/// </summary>
		private static void LoadForVersion2( ByteArrayInputStream stream, out ChainData[] records ) {
			int record_number;
			record_number = stream.ReadInt();
			records = new ChainData[record_number];
			for( int record_position = 0; record_position < record_number; record_position++ ) {
				ChainData record = new ChainData();
				record.id = stream.ReadInt();
				{
					int child_number;
					child_number = stream.ReadByte();
					record.chainCounts = new ChainCountData[child_number];
					for( int child_position = 0; child_position < child_number; child_position++ ) {
						ChainCountData child = new ChainCountData();
						child.chainId = stream.ReadInt();
						child.chainCount = stream.ReadInt();
						child.increaseByUseSkillType = (ChainResponseSkill)stream.ReadByte();
						child.increaseByUseSkillActiveActionAttribute = stream.ReadByte();
						child.increaseByUseSkillRequirementWeaponFamily = stream.ReadByte();
						child.increaseBySkillFamily = stream.ReadByte();
						child.increaseByTimeCoursePeriodMs = stream.ReadInt();
						child.increaseByTimeCourseResetCondition = (ChainTimerResetCondition)stream.ReadByte();
						child.stopByTargetChange = stream.ReadBool();
						child.stopByTimeCoursePeriodMs = stream.ReadInt();
						child.stopByUseSkill = stream.ReadBool();
						child.invokeTrigger = (ChainEffectInvokeTriggerMethod)stream.ReadByte();
						child.chainEffectId = stream.ReadInt();
						child.cardId = stream.ReadInt();
						child.explanation = stream.ReadCompressedUTF16();
						record.chainCounts[child_position] = child;
					}
				}
				records[record_position] = record;
			}
		}
	}

	public class ChoiceData : IdData {
		public string name;
		public string description;
		public string buttonName;
		public int tag;
		public int requireProgress;
		
		public ChoiceData() { }
	}

	/// <summary>
	/// Allows several records to share an id and returns them as lists, keeping each list it builds
	/// in recordsDictionary.
	/// </summary>
	public class MasterChoiceData {
		/// <summary>
		/// Maps an id to the list GetListById built for it. Both load and unload clear it, because
		/// its lists hold records from the array being replaced.
		/// </summary>
		private System.Collections.Generic.Dictionary<int,System.Collections.Generic.List<ChoiceData>> recordsDictionary = new System.Collections.Generic.Dictionary<int,System.Collections.Generic.List<ChoiceData>>();
		public ChoiceData[] records;
		
		public MasterChoiceData() { }

		public bool Load( UnityEngine.Object res ) {
			UnityEngine.TextAsset bin = res as UnityEngine.TextAsset;
			if( bin == null ) {
				Unload();
				return false;
			}
			return LoadBinary( bin.bytes );
		}

		public bool LoadBinary( byte[] data ) {
			recordsDictionary.Clear();
			ByteArrayInputStream stream = new ByteArrayInputStream( data );
			int magic = stream.ReadInt();
			int dataVersion = stream.ReadInt();
			switch( dataVersion ) {
			case 1:
				LoadForVersion1( stream, out records );
				break;
			default:
				Unload();
				return false;
			}
			return true;
		}

		public void Unload() {
			recordsDictionary.Clear();
			records = new ChoiceData[0];
		}

		/// <summary>
		/// Checks the cache first. On a miss it asks MasterHelper.BinarySearch for the range of
		/// records with this id and copies records[begin] up to but not including records[end]; if
		/// the search yields begin 1 and end 3, the list holds records 1 and 2. When the id is
		/// neither cached nor found, TryGetValue leaves result null and nothing is cached, so the
		/// search runs again on the next call. Callers receive the cached list itself, so changing
		/// it changes what later calls return.
		/// </summary>
		public System.Collections.Generic.List<ChoiceData> GetListById( int id ) {
			System.Collections.Generic.List<ChoiceData> result;
			int begin;
			int end;
			if( ! recordsDictionary.TryGetValue( id, out result ) && MasterHelper.BinarySearch( id, records, out begin, out end ) ) {
				result = new System.Collections.Generic.List<ChoiceData>();
				for( int i = begin; i < end; i++ ) {
					result.Add( records[i] );
				}
				recordsDictionary.Add( id, result );
			}
			return result;
		}

		private static void LoadForVersion1( ByteArrayInputStream stream, out ChoiceData[] records ) {
			int record_number;
			record_number = stream.ReadInt();
			records = new ChoiceData[record_number];
			for( int record_position = 0; record_position < record_number; record_position++ ) {
				ChoiceData record = new ChoiceData();
				record.id = stream.ReadInt();
				record.name = stream.ReadCompressedUTF16();
				record.description = stream.ReadCompressedUTF16();
				record.buttonName = stream.ReadCompressedUTF16();
				record.tag = stream.ReadInt();
				record.requireProgress = stream.ReadInt();
				records[record_position] = record;
			}
		}
	}

	/// <summary>
	/// Holds one colour per id, read as a Color32.
	/// </summary>
	public class ColorPaletteData : IdData {
		public UnityEngine.Color32 color;
		
		public ColorPaletteData() { }
	}

	public class MasterColorPaletteData {
		public ColorPaletteData[] records;
		
		public MasterColorPaletteData() { }

		public bool Load( UnityEngine.Object res ) {
			UnityEngine.TextAsset bin = res as UnityEngine.TextAsset;
			if( bin == null ) {
				Unload();
				return false;
			}
			return LoadBinary( bin.bytes );
		}

		public bool LoadBinary( byte[] data ) {
			ByteArrayInputStream stream = new ByteArrayInputStream( data );
			int magic = stream.ReadInt();
			int dataVersion = stream.ReadInt();
			switch( dataVersion ) {
			case 1:
				LoadForVersion1( stream, out records );
				break;
			default:
				Unload();
				return false;
			}
			return true;
		}

		public void Unload() {
			records = new ColorPaletteData[0];
		}

		public ColorPaletteData GetById( int id ) {
			return MasterHelper.BinarySearch( id, records );
		}

		private static void LoadForVersion1( ByteArrayInputStream stream, out ColorPaletteData[] records ) {
			int record_number;
			record_number = stream.ReadInt();
			records = new ColorPaletteData[record_number];
			for( int record_position = 0; record_position < record_number; record_position++ ) {
				ColorPaletteData record = new ColorPaletteData();
				record.id = stream.ReadInt();
				// ReadColor32 writes through an out parameter into the Color32 field of the
				// record, so the colour is set in place without a temporary.
				stream.ReadColor32( out record.color );
				records[record_position] = record;
			}
		}
	}

	/// <summary>
	/// Lists the pairs of item categories accepted for one weapon family id.
	/// </summary>
	public class ComplexWeaponFamilyData : IdData {
		public ComplexWeaponFamilyElemData[] elems;
		public ComplexWeaponFamilyData() { }

		/// <summary>
		/// Accepts a pair in either order: an elem holding (A, B) makes both (A, B) and (B, A)
		/// return true. An empty elems array returns false.
		/// </summary>
		public bool IsValid( ItemCategory mainWeaponItemCategory, ItemCategory subWeaponItemCategory ) {
			for( int i = 0; i < elems.Length; i++ ) {
				ComplexWeaponFamilyElemData elem = elems[i];
				if( ( elem.weaponFamilyId1 == mainWeaponItemCategory ) && ( elem.weaponFamilyId2 == subWeaponItemCategory ) ) {
					return true;
				} else if( ( elem.weaponFamilyId1 == subWeaponItemCategory ) && ( elem.weaponFamilyId2 == mainWeaponItemCategory ) ) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True if the category appears on either side of any pair, whatever it is paired with.
		/// </summary>
		public bool CanComplex( ItemCategory weaponItemCategory ) {
			for( int i = 0; i < elems.Length; i++ ) {
				ComplexWeaponFamilyElemData elem = elems[i];
				if( ( elem.weaponFamilyId1 == weaponItemCategory ) || ( elem.weaponFamilyId2 == weaponItemCategory ) ) {
					return true;
				}
			}
			return false;
		}
	}

	public class ComplexWeaponFamilyElemData {
		public ItemCategory weaponFamilyId1;
		public ItemCategory weaponFamilyId2;
		public ComplexWeaponFamilyElemData() { }
	}

	public class MasterComplexWeaponFamilyData {
		public ComplexWeaponFamilyData[] records;
		
		public MasterComplexWeaponFamilyData() { }

		public bool Load( UnityEngine.Object res ) {
			UnityEngine.TextAsset bin = res as UnityEngine.TextAsset;
			if( bin == null ) {
				Unload();
				return false;
			}
			return LoadBinary( bin.bytes );
		}

		public bool LoadBinary( byte[] data ) {
			ByteArrayInputStream stream = new ByteArrayInputStream( data );
			int magic = stream.ReadInt();
			int dataVersion = stream.ReadInt();
			switch( dataVersion ) {
			case 1:
				LoadForVersion1( stream, out records );
				break;
			default:
				Unload();
				return false;
			}
			return true;
		}

		public void Unload() {
			records = new ComplexWeaponFamilyData[0];
		}

		/// <summary>
		/// Finds the family by id first; a null result from the search counts as not usable, and
		/// otherwise the pair check on that family decides.
		/// </summary>
		public bool CheckUsableWeapon( int weaponFamilyId, ItemCategory mainWeaponItemCategory, ItemCategory subWeaponItemCategory ) {
			ComplexWeaponFamilyData complexWeaponFamilyData = MasterHelper.BinarySearch( weaponFamilyId, records );
			if( complexWeaponFamilyData == null ) {
				return false;
			} else {
				return complexWeaponFamilyData.IsValid( mainWeaponItemCategory, subWeaponItemCategory );
			}
		}

		/// <summary>
		/// Unlike CheckUsableWeapon, this ignores ids and scans every family in order, stopping at
		/// the first one that accepts the pair. Its cost grows with the total number of pairs.
		/// </summary>
		public bool IsValid( ItemCategory mainWeaponItemCategory, ItemCategory subWeaponItemCategory ) {
			for( int i = 0; i < records.Length; i++ ) {
				ComplexWeaponFamilyData elem = records[i];
				if( elem.IsValid( mainWeaponItemCategory, subWeaponItemCategory ) ) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Scans every family and returns true at the first one whose pairs mention the category on
		/// either side; an empty records array gives false.
		/// </summary>
		public bool CanComplex( ItemCategory weaponItemCategory ) {
			for( int i = 0; i < records.Length; i++ ) {
				ComplexWeaponFamilyData elem = records[i];
				if( elem.CanComplex( weaponItemCategory ) ) {
					return true;
				}
			}
			return false;
		}

		private static void LoadForVersion1( ByteArrayInputStream stream, out ComplexWeaponFamilyData[] records ) {
			int record_number;
			record_number = stream.ReadInt();
			records = new ComplexWeaponFamilyData[record_number];
			// The loop bounds use the array lengths, which equal the counts just read, so the
			// behaviour matches looping on record_number and celemNum directly.
			for( int record_position = 0; record_position < records.Length; record_position++ ) {
				ComplexWeaponFamilyData record = new ComplexWeaponFamilyData();
				record.id = stream.ReadInt();
				int celemNum;
				// The pair count is a single byte, so one family holds at most 255 pairs.
				celemNum = stream.ReadByte();
				record.elems = new ComplexWeaponFamilyElemData[celemNum];
				for( int celempos = 0; celempos < record.elems.Length; celempos++ ) {
					ComplexWeaponFamilyElemData elem = new ComplexWeaponFamilyElemData();
					// Each category is read as an int and cast to ItemCategory; C# enum casts do
					// not check that the value is a defined member, so unknown values pass through
					// unchanged.
					elem.weaponFamilyId1 = (ItemCategory)stream.ReadInt();
					elem.weaponFamilyId2 = (ItemCategory)stream.ReadInt();
					record.elems[celempos] = elem;
				}
				records[record_position] = record;
			}
		}
	}

	/// <summary>
	/// Holds a single enemy party reference.
	/// </summary>
	public class ConsecutiveBattleEnemyPartyData {
		public int enemyPartyId;
		public ConsecutiveBattleEnemyPartyData() { }
	}

	/// <summary>
	/// Holds the enemy party entries listed under one id.
	/// </summary>
	public class ConsecutiveBattleData : IdData {
		public ConsecutiveBattleEnemyPartyData[] enemyPartys;
		public ConsecutiveBattleData() { }
	}
}
