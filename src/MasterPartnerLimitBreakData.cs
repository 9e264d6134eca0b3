/*
 * Reads a versioned binary table of limit break records, each a rate and three cost item id and
 * count pairs, all read as ints. Load passes a TextAsset's bytes to LoadBinary, which skips the
 * key hash and accepts only layout 1; any other version, or a resource that is not a TextAsset,
 * leaves an empty array and returns false. GetById looks records up by id through
 * MasterHelper.BinarySearch.
 */
using UnityEngine;

namespace Briletro
{
	public class PartnerLimitBreakData : IdData
	{
		public int Rate;
		public int CostItem1Id;
		public int CostItem1Num;
		public int CostItem2Id;
		public int CostItem2Num;
		public int CostItem3Id;
		public int CostItem3Num;
			
	}

    public class MasterPartnerLimitBreakData
    {
        public PartnerLimitBreakData[] records;

        public bool Load(UnityEngine.Object res)
        {
            var textAsset = res as TextAsset;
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
                default: Unload(); return false;
            }
            
            return true;
        }
        
        public void Unload()
        {
            this.records = new PartnerLimitBreakData[0];
        }

        public PartnerLimitBreakData GetById(int id)
        {
            return MasterHelper.BinarySearch<PartnerLimitBreakData>(id, this.records);
        }

        static void LoadForVersion1(ByteArrayInputStream stream, out PartnerLimitBreakData[] records)
        {
            // PartnerLimitBreakData
            var num = stream.ReadInt();
            // The count read just before sizes the array; a count of 0 yields an empty table and
            // still a successful load.
            var dst = new PartnerLimitBreakData[num];
            for (var data_idx = 0; data_idx < num; data_idx++)
            {
                var data = new PartnerLimitBreakData();
                // Fields must be read in exactly this order; one changed read shifts every
                // following field and record.
                data.id = stream.ReadInt();
				data.Rate = stream.ReadInt();
				data.CostItem1Id = stream.ReadInt();
				data.CostItem1Num = stream.ReadInt();
				data.CostItem2Id = stream.ReadInt();
				data.CostItem2Num = stream.ReadInt();
				data.CostItem3Id = stream.ReadInt();
				data.CostItem3Num = stream.ReadInt();
				
                dst[data_idx] = data;
            }

            records = dst;
        }
    }
}
