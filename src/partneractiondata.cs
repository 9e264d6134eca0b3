/*
 * Defines partner action records, each with three condition and value pairs and a save flag, and
 * loads them from a versioned binary table searched by id. Only version 1 is accepted; any other
 * version leaves an empty array and returns false.
 */
using UnityEngine;
using System;

namespace Briletro
{
public class PartnerActionData : IdData
{
	public int trigger = 0;
	public int actionType = 0;
	public int actionId = 0;
	[Flags]
	public enum ActionDataFlag : int
	{
		None = 0,
		Save = 1 << 0,
	}
	public ActionDataFlag flags = 0;
	public int talkId = 0;
	public int probability = 0;
	/// <summary>
	/// Fixes the length of conditions and values, and so how many pairs the loader reads for each
	/// record.
	/// </summary>
	public static readonly int ConditionMax = 3;
	public int[] conditions = new int[ ConditionMax ];
	public int[] values = new int[ ConditionMax ];

	/// <summary>
	/// Tests bit 0 of flags, which the loader fills from one byte.
	/// </summary>
	public bool IsSave()			{ return (flags & ActionDataFlag.Save) != 0; }
}

public class MasterPartnerActionData
{
	public PartnerActionData[] records;

	public MasterPartnerActionData(){}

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
		default: Unload(); return false;
		}
		return true;
	}

	public void Unload()
	{
		records = new PartnerActionData[0];
	}

	public PartnerActionData GetById(int id)
	{
		return MasterHelper.BinarySearch<PartnerActionData>( id, records );
	}

	static void LoadForVersion1(ByteArrayInputStream stream, out PartnerActionData[] records)
	{
		int count = stream.ReadInt();
		var list = new PartnerActionData[count];
		for( int i=0; i<count; ++i )
		{
			var record = new PartnerActionData();
			record.id = stream.ReadInt();
			// trigger and probability are read as shorts and actionType as a byte, then widened to
			// int.
			record.trigger = stream.ReadShort();
			record.actionType = stream.ReadByte();
			record.actionId = stream.ReadInt();
			record.flags = (PartnerActionData.ActionDataFlag)stream.ReadByte();
			record.probability = stream.ReadShort();
			// The pairs are interleaved in the file: a condition byte and then its value int,
			// repeated ConditionMax times.
			for( int k=0; k<record.conditions.Length; ++k ) 
			{
				record.conditions[ k ] = stream.ReadByte();
				record.values[ k ] = stream.ReadInt();
			}
			list[i] = record;
		}
		records = list;
	}
}

}
