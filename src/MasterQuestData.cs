/*
 * Reads quest records from a binary table in five layouts and offers flag tests on QuestData.
 * LoadBinary skips the key hash and dispatches on version. Each LoadForVersionN reads the same
 * leading fields, then differs in how it handles scenario data, prerequisite quests and the global
 * flag bit. Fields a layout does not hold keep their defaults, so needGlobalFlagBitNum is 0 after
 * a version 1 load and scenarioId is 0 for versions 1 to 3.
 */
using UnityEngine;

namespace Briletro
{
	public class QuestData : IdData
	{
		public string messageName;
		public QuestCategory questCategory;
		public string questTitleName;
		public string questDescription;
		public int clearBitNum;
		public int scenarioId;
		public QuestFlag flags;
		public int intervalId;
		public int[] needClearQuestIds;
		public QuestLogicalOperator[] needClearQuestLogicalOperators;
		public int needGlobalFlagBitNum;


		/// <summary>
		/// Each flag test masks flags with one QuestFlag bit and is true when that bit is set,
		/// whatever the other bits are.
		/// </summary>
		public bool IsCancel()
		{
			return ( flags & QuestFlag.Cancel ) != 0;
		}

		public bool IsRepeat()
		{
			return ( flags & QuestFlag.Repeat ) != 0;
		}

		public bool IsKeyQuest()
		{
			return ( flags & QuestFlag.KeyQuest ) != 0;
		}
	}

    public class MasterQuestData
    {
        public QuestData[] records;

        public bool Load(UnityEngine.Object res)
        {
            var textAsset = res as TextAsset;
            // A resource that is not a TextAsset empties the table and returns false.
            if (textAsset == null) { Unload(); return false; } 
             return LoadBinary(textAsset.bytes);
        }

        public bool LoadBinary(byte[] data)
        {
            var stream = new ByteArrayInputStream(data);
                
            // header
            stream.ReadInt(); // key hash
            var version = stream.ReadInt();

            switch (version)
            {
                case 1: LoadForVersion1(stream, out this.records); break;
                case 2: LoadForVersion2(stream, out this.records); break;
                case 3: LoadForVersion3(stream, out this.records); break;
                case 4: LoadForVersion4(stream, out this.records); break;
                case 5: LoadForVersion5(stream, out this.records); break;
                default: Unload(); return false;
            }
            
            return true;
        }
        
        public void Unload()
        {
            // Leaves records as an empty array, not null, for later lookups.
            this.records = new QuestData[0];
        }

        public QuestData GetById(int id)
        {
            return MasterHelper.BinarySearch<QuestData>(id, this.records);
        }

        static void LoadForVersion1(ByteArrayInputStream stream, out QuestData[] records)
        {
            // QuestData
            var num = stream.ReadInt();
            var dst = new QuestData[num];
            for (var data_idx = 0; data_idx < num; data_idx++)
            {
                var data = new QuestData();
                data.id = stream.ReadInt();
				data.messageName = stream.ReadCompressedUTF8();
				// Category and flags are single bytes cast to their enums.
				data.questCategory = (QuestCategory)stream.ReadByte();
				data.questTitleName = stream.ReadCompressedUTF16();
				data.questDescription = stream.ReadCompressedUTF16();
				// Stored as a 16-bit short and widened to int, so values beyond the short range
				// cannot come from the data.
				data.clearBitNum = stream.ReadShort();
				data.flags = (QuestFlag)stream.ReadByte();
				data.intervalId = stream.ReadInt();
				// scenarioData is ignored.
				stream.ReadInt(); // scenario type
				// In versions 1 and 2 the scenario type and id follow intervalId and are read only
				// to move past them.
				stream.ReadInt(); // scenario id
				// Version 1 holds one prerequisite quest id and no operator, so the single
				// operator is set to None.
				data.needClearQuestIds = new int[1];
				data.needClearQuestLogicalOperators = new QuestLogicalOperator[1];
				for (var i = 0; i < data.needClearQuestIds.Length; i++)
				{ 
					data.needClearQuestIds[i] = stream.ReadInt();
					data.needClearQuestLogicalOperators[i] = QuestLogicalOperator.None;
				}
				
                dst[data_idx] = data;
            }

            records = dst;
        }

        static void LoadForVersion2(ByteArrayInputStream stream, out QuestData[] records)
        {
            // QuestData
            var num = stream.ReadInt();
            var dst = new QuestData[num];
            for (var data_idx = 0; data_idx < num; data_idx++)
            {
                var data = new QuestData();
                data.id = stream.ReadInt();
				data.messageName = stream.ReadCompressedUTF8();
				data.questCategory = (QuestCategory)stream.ReadByte();
				data.questTitleName = stream.ReadCompressedUTF16();
				data.questDescription = stream.ReadCompressedUTF16();
				data.clearBitNum = stream.ReadShort();
				data.flags = (QuestFlag)stream.ReadByte();
				data.intervalId = stream.ReadInt();
				// scenarioData is ignored.
				stream.ReadInt(); // scenario type
				stream.ReadInt(); // scenario id
				data.needClearQuestIds = new int[1];
				data.needClearQuestLogicalOperators = new QuestLogicalOperator[1];
				for (var i = 0; i < data.needClearQuestIds.Length; i++)
				{
					data.needClearQuestIds[i] = stream.ReadInt();
					data.needClearQuestLogicalOperators[i] = QuestLogicalOperator.None;
				}
				// The only layout change from version 1: a trailing int for needGlobalFlagBitNum.
				data.needGlobalFlagBitNum = stream.ReadInt();
				
                dst[data_idx] = data;
            }

            records = dst;
        }

        static void LoadForVersion3(ByteArrayInputStream stream, out QuestData[] records)
        {
            // QuestData
            var num = stream.ReadInt();
            var dst = new QuestData[num];
            for (var data_idx = 0; data_idx < num; data_idx++)
            {
                var data = new QuestData();
                data.id = stream.ReadInt();
				data.messageName = stream.ReadCompressedUTF8();
				data.questCategory = (QuestCategory)stream.ReadByte();
				data.questTitleName = stream.ReadCompressedUTF16();
				data.questDescription = stream.ReadCompressedUTF16();
				data.clearBitNum = stream.ReadShort();
				data.flags = (QuestFlag)stream.ReadByte();
				data.intervalId = stream.ReadInt();
				// scenarioData is ignored.
				data.needClearQuestIds = new int[5];
				data.needClearQuestLogicalOperators = new QuestLogicalOperator[5];
				for (var i = 0; i < data.needClearQuestIds.Length; i++)
				{
					data.needClearQuestIds[i] = stream.ReadInt();
					if (i == 0) {
						data.needClearQuestLogicalOperators[i] = QuestLogicalOperator.None;
					}
					else {
						// Operators are not stored, so they are derived from the ids: entry 0 is
						// None, and each later entry becomes value 1 if its id is nonzero and
						// value 0 if it is zero. Ids 10, 20, 0, 0, 0 give None, 1, 0, 0, 0.
						data.needClearQuestLogicalOperators[i] = (QuestLogicalOperator)(data.needClearQuestIds[i] == 0 ? 0 : 1);
					}
				}
				data.needGlobalFlagBitNum = stream.ReadInt();
				
                dst[data_idx] = data;
            }

            records = dst;
        }

        static void LoadForVersion4(ByteArrayInputStream stream, out QuestData[] records)
        {
            // QuestData
            var num = stream.ReadInt();
            var dst = new QuestData[num];
            for (var data_idx = 0; data_idx < num; data_idx++)
            {
                var data = new QuestData();
                data.id = stream.ReadInt();
				data.messageName = stream.ReadCompressedUTF8();
				data.questCategory = (QuestCategory)stream.ReadByte();
				data.questTitleName = stream.ReadCompressedUTF16();
				data.questDescription = stream.ReadCompressedUTF16();
				data.clearBitNum = stream.ReadShort();
				// New in version 4: scenarioId, read as a short between clearBitNum and flags;
				// otherwise the layout matches version 3.
				data.scenarioId = stream.ReadShort();
				data.flags = (QuestFlag)stream.ReadByte();
				data.intervalId = stream.ReadInt();
				data.needClearQuestIds = new int[5];
				data.needClearQuestLogicalOperators = new QuestLogicalOperator[5];
				for (var i = 0; i < data.needClearQuestIds.Length; i++)
				{
					data.needClearQuestIds[i] = stream.ReadInt();
					if (i == 0) {
						data.needClearQuestLogicalOperators[i] = QuestLogicalOperator.None;
					}
					else {
						// Derived the same way as in version 3, so a nonzero id at index 2 gives
						// operator value 1.
						data.needClearQuestLogicalOperators[i] = (QuestLogicalOperator)(data.needClearQuestIds[i] == 0 ? 0 : 1);
					}
				}
				data.needGlobalFlagBitNum = stream.ReadInt();
				
                dst[data_idx] = data;
            }

            records = dst;
        }

        static void LoadForVersion5(ByteArrayInputStream stream, out QuestData[] records)
        {
            // QuestData
            var num = stream.ReadInt();
            var dst = new QuestData[num];
            for (var data_idx = 0; data_idx < num; data_idx++)
            {
                var data = new QuestData();
                data.id = stream.ReadInt();
				data.messageName = stream.ReadCompressedUTF8();
				data.questCategory = (QuestCategory)stream.ReadByte();
				data.questTitleName = stream.ReadCompressedUTF16();
				data.questDescription = stream.ReadCompressedUTF16();
				data.clearBitNum = stream.ReadShort();
				// Version 5 keeps version 4's fixed fields up to intervalId.
				data.scenarioId = stream.ReadShort();
				data.flags = (QuestFlag)stream.ReadByte();
				data.intervalId = stream.ReadInt();
				{
					// The prerequisite count is a byte, so a record lists 0 to 255 prerequisites;
					// 0 leaves both arrays empty and skips the loop below.
					var length = stream.ReadByte();
					data.needClearQuestIds = new int[length];
					data.needClearQuestLogicalOperators = new QuestLogicalOperator[length];
				}
				for (var i = 0; i < data.needClearQuestIds.Length; i++)
				{
					data.needClearQuestIds[i] = stream.ReadInt();
					// Here each operator is read from the data instead of derived, one byte after
					// each id.
					data.needClearQuestLogicalOperators[i] = (QuestLogicalOperator)stream.ReadByte();
				}
				// needGlobalFlagBitNum comes after the variable-length prerequisite list, so its
				// position depends on the count read above.
				data.needGlobalFlagBitNum = stream.ReadInt();
				
                dst[data_idx] = data;
            }

            records = dst;
        }
    }
}
