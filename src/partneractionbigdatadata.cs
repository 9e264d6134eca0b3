/*
 * Loads partner action rows from a versioned binary table and serves them by id or grouped by
 * group id. GetById binary-searches records. GetListByGroupId scans all records once per group id
 * and caches the list; LoadBinary and Unload clear the cache.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Briletro
{
public class PartnerActionBigdataData : IdData
{
	/// <summary>
	/// The fields are narrow: ushort for the group, tally and speak ids, and byte for lt, gt and
	/// my, matching the widths read from the file.
	/// </summary>
	public ushort groupId = 0;
	public ushort tallyId = 0;
	public byte lt = 0;
	public byte gt = 0;
	public byte my = 0;
	public ushort speakId = 0;
}

public class MasterPartnerActionBigdataData
{
	public PartnerActionBigdataData[] records;
	Dictionary< int, List<PartnerActionBigdataData> > recordsByGroupId = new Dictionary< int, List<PartnerActionBigdataData> >();

	public MasterPartnerActionBigdataData(){}

	public bool Load(UnityEngine.Object res)
	{
		TextAsset textAsset = res as TextAsset;
		if (textAsset == null){ Unload(); return false; }
		return LoadBinary( textAsset.bytes );
	}

	public bool LoadBinary(byte[] data)
	{
		recordsByGroupId.Clear();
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
		recordsByGroupId.Clear();
		records = new PartnerActionBigdataData[0];
	}

	static void LoadForVersion1(ByteArrayInputStream stream, out PartnerActionBigdataData[] records)
	{
		int count = stream.ReadInt();
		var list = new PartnerActionBigdataData[count];
		for( int i=0; i<count; ++i )
		{
			var record = new PartnerActionBigdataData();
			record.id = stream.ReadInt();
			// The read widths must match the file; one wrong width shifts every later record.
			record.groupId = stream.ReadUShort();
			record.tallyId = stream.ReadUShort();
			record.lt = stream.ReadByte();
			record.gt = stream.ReadByte();
			record.my = stream.ReadByte();
			record.speakId = stream.ReadUShort();
			list[i] = record;
		}
		records = list;
	}

	/// <summary>
	/// The binary search needs records ordered by id in the file.
	/// </summary>
	public PartnerActionBigdataData GetById(int id)
	{
		return MasterHelper.BinarySearch<PartnerActionBigdataData>( id, records );
	}

	public List<PartnerActionBigdataData> GetListByGroupId(int groupId)
	{
		List<PartnerActionBigdataData> list;
		// A miss builds a list even when it is empty and caches it, so an unknown group id returns
		// an empty list, not null.
		if( !recordsByGroupId.TryGetValue( groupId, out list ) )
		{
			list = new List<PartnerActionBigdataData>();
			for( int i=0; i<records.Length; ++i )
			{
				if( records[i].groupId == groupId ) list.Add( records[ i ] );
			}
			recordsByGroupId.Add( groupId, list );
		}
		return list;
	}
}

}
