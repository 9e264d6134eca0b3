/*
 * Reads a versioned binary table of partner speech records, each with male and female message
 * text, two replace type bytes, a voice name and an emotion id. Load unwraps a TextAsset,
 * LoadBinary skips the key hash and accepts only version 1, and GetById searches by id through
 * MasterHelper.
 */
using UnityEngine;

namespace Briletro
{
	public class PartnerSpeakData : IdData
	{
		public string maleMsg;
		public string femaleMsg;
		public string voiceName;
		public byte msgReplaceType1;
		public byte msgReplaceType2;
		public ushort emotionId;
			
	}

    public class MasterPartnerSpeakData
    {
        public PartnerSpeakData[] records;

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
            this.records = new PartnerSpeakData[0];
        }

        public PartnerSpeakData GetById(int id)
        {
            return MasterHelper.BinarySearch<PartnerSpeakData>(id, this.records);
        }

        static void LoadForVersion1(ByteArrayInputStream stream, out PartnerSpeakData[] records)
        {
            // PartnerSpeakData
            var num = stream.ReadInt();
            var dst = new PartnerSpeakData[num];
            for (var data_idx = 0; data_idx < num; data_idx++)
            {
                var data = new PartnerSpeakData();
                data.id = stream.ReadInt();
                // The messages are compressed UTF-16 and the voice name compressed UTF-8, and on
                // disk the two replace type bytes sit between them, unlike the declared field
                // order; the reads must follow the stored order.
                data.maleMsg = stream.ReadCompressedUTF16();
                data.femaleMsg = stream.ReadCompressedUTF16();
                data.msgReplaceType1 = stream.ReadByte();
				data.msgReplaceType2 = stream.ReadByte();
				data.voiceName = stream.ReadCompressedUTF8();
                data.emotionId = stream.ReadUShort();
                dst[data_idx] = data;
            }

            records = dst;
        }
    }
}
