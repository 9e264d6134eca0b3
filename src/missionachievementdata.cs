/*
 * Defines mission achievement records and loads them from a versioned binary table into a records
 * array searched by id. LoadBinary accepts versions 1 and 2. Version 2 adds optionValue after
 * targetCount and intervalId after questRewardId; version 1 leaves both at zero. Strings are read
 * with ReadCompressedUTF16 and both flag sets from single bytes.
 */
using UnityEngine;
using System;

namespace Briletro
{
/// <summary>
/// MissionAchievementのデータ
/// </summary>
public class MissionAchievementData : IdData
{
	public MissionAchievementMissionCategory missionCategory = 0;
	public string name;
	public string explanation;
	public int occurrenceRatio = 0;
	public int targetCount = 0;
	public int optionValue = 0;
	public int questRewardId = 0;
	public int intervalId = 0;
	public MissionAchievementFlag flags = 0;
	public MissionAchievementDayOfWeekFlag dayOfWeekFlags = 0;

	/// <summary>
	/// True if any bit of flag is set, so passing several flags combined asks whether at least one
	/// of them is on.
	/// </summary>
	public bool IsFlag(MissionAchievementFlag flag) { return (flags & flag) != 0; }
	/// <summary>
	/// Tests bit dayOfWeek of the mask: dayOfWeek 3 checks 1&lt;&lt;3 = 8, so a mask of 9 (bits 0
	/// and 3) is true for 0 and 3 only.
	/// </summary>
	public bool IsDayOfWeekFlag(int dayOfWeek) { return (((int)dayOfWeekFlags)&(1<<dayOfWeek)) != 0; }
}

public class MasterMissionAchievementData
{
	/// <summary>
	/// Null until a load or Unload; GetById relies on the file keeping ids in ascending order for
	/// its binary search.
	/// </summary>
	public MissionAchievementData[] records;

	public MasterMissionAchievementData(){}

	public bool Load(UnityEngine.Object res)
	{
		TextAsset textAsset = res as TextAsset;
		if (textAsset == null){ Unload(); return false; }
		return LoadBinary( textAsset.bytes );
	}

	public bool LoadBinary(byte[] data)
	{
		ByteArrayInputStream stream = new ByteArrayInputStream( data );
		stream.ReadInt();

		int version = stream.ReadInt();
		switch( version )
		{
		case 1: LoadForVersion1( stream, out records); break;
		case 2: LoadForVersion2( stream, out records); break;
		default: Unload(); return false;
		}
		return true;
	}

	public void Unload()
	{
		records = new MissionAchievementData[0];
	}

	public MissionAchievementData GetById(int id)
	{
		return MasterHelper.BinarySearch<MissionAchievementData>( id, records );
	}

	static void LoadForVersion1(ByteArrayInputStream stream, out MissionAchievementData[] records)
	{
		int count = stream.ReadInt();
		var list = new MissionAchievementData[count];
		for( int i=0; i<count; ++i )
		{
			var record = new MissionAchievementData();
			record.id = stream.ReadInt();
			record.missionCategory = (MissionAchievementMissionCategory)stream.ReadByte();
			record.name = stream.ReadCompressedUTF16();
			record.explanation = stream.ReadCompressedUTF16();
			record.occurrenceRatio = stream.ReadInt();
			record.targetCount = stream.ReadInt();
			record.questRewardId = stream.ReadInt();
			// Version 1 has no interval field, so it is set to zero here; optionValue keeps its
			// default of zero.
			record.intervalId = 0;
			record.flags = (MissionAchievementFlag)stream.ReadByte();
			record.dayOfWeekFlags = (MissionAchievementDayOfWeekFlag)stream.ReadByte();
			list[i] = record;
		}
		records = list;
	}
	static void LoadForVersion2(ByteArrayInputStream stream, out MissionAchievementData[] records)
	{
		int count = stream.ReadInt();
		var list = new MissionAchievementData[count];
		for( int i=0; i<count; ++i )
		{
			var record = new MissionAchievementData();
			record.id = stream.ReadInt();
			record.missionCategory = (MissionAchievementMissionCategory)stream.ReadByte();
			record.name = stream.ReadCompressedUTF16();
			record.explanation = stream.ReadCompressedUTF16();
			record.occurrenceRatio = stream.ReadInt();
			record.targetCount = stream.ReadInt();
			// This read order defines the version 2 layout; moving a line shifts every later
			// field.
			record.optionValue = stream.ReadInt();
			record.questRewardId = stream.ReadInt();
			record.intervalId = stream.ReadInt();
			record.flags = (MissionAchievementFlag)stream.ReadByte();
			record.dayOfWeekFlags = (MissionAchievementDayOfWeekFlag)stream.ReadByte();
			list[i] = record;
		}
		records = list;
	}
}

}
