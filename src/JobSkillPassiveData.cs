/*
 * Loads the job passive skill table from a binary asset and stores each row as a SkillData tagged
 * as a passive job skill. Only version 1 is accepted, and GetById finds records by binary search
 * over ids, so they must be sorted by id.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class JobSkillPassiveData : IdData
	{
		public int				jobId;							// ジョブ
		public string				name;							// 名称
		public string				explanation;					// 説明
		public int				passiveBuffId;					// パッシブスキルの効果
	}

	public class MasterJobSkillPassiveData
	{
		public SkillData[]	records;

		public bool Load(UnityEngine.Object res) {
			TextAsset textAsset = res as TextAsset;
			if (textAsset == null) {
				Unload();
				return false;
			}
			return LoadBinary(textAsset.bytes);
		}
		
		public bool LoadBinary(byte[] data) {
			ByteArrayInputStream stream = new ByteArrayInputStream(data);
			
			int signature = stream.ReadInt();						// シグネチャ
			int version = stream.ReadInt();							// バージョン
			switch (version) {
			case 1: LoadForVersion1(stream, out records); break;
			default: Unload(); return false;
			}
			return true;
		}
		
		public void Unload() {
			// テーブルのクリアは変数レベルで行う
			records = new SkillData[0];
		}
		
		public SkillData GetById(int id) {
			return MasterHelper.BinarySearch<SkillData>(id, records);
		}
		
		static void LoadForVersion1(ByteArrayInputStream stream, out SkillData[] records) {
			int count = stream.ReadInt();							// データ数
			SkillData[] _records = new SkillData[count];			// 必要なレコード数で再定義する
			for (int i = 0; i < count; i++) {
				SkillData record = new SkillData();
				// The type tag is set before any field is read, so every record from this table is
				// marked as a passive job skill.
				record.type = SkillData.SkillDataType.JOB_SKILL_PASSIVE;

				record.id = stream.ReadInt();						// スキルID
				// The job is stored in a single byte in the file, although the field it fills is
				// an int.
				record.jobId = stream.ReadByte();					// 使用者
				record.name = stream.ReadCompressedUTF16();			// 名称
				record.explanation = stream.ReadCompressedUTF16();	// 説明
				record.passiveBuffId = stream.ReadInt();			// パッシブスキルの効果
				_records[i] = record;
			}
			records = _records;
		}
	}
}
