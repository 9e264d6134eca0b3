/*
 * Loads mining tool rows, each a tool item id, an endurance and an effect id, from a versioned
 * binary table and groups them by the id passed to GetListByFishingRewardId. Found ranges are
 * copied into cached lists, and LoadBinary and Unload clear the cache.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Briletro
{
public class MiningToolData : IdData
{
	public int toolItemId = 0;
	public int endurance = 0;
	public int effectId = 0;
}

public class MasterMiningToolData
{
	public MiningToolData[] records;

	Dictionary< int, List<MiningToolData> > recordsDictionary = new Dictionary< int, List<MiningToolData> >();

	public MasterMiningToolData(){}

	public bool Load(UnityEngine.Object res)
	{
		TextAsset textAsset = res as TextAsset;
		if (textAsset == null){ Unload(); return false; }
		return LoadBinary( textAsset.bytes );
	}

	public bool LoadBinary(byte[] data)
	{
		recordsDictionary.Clear();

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
		recordsDictionary.Clear();

		records = new MiningToolData[0];
	}

	public List<MiningToolData> GetListByFishingRewardId(int toolId)
	{
		List<MiningToolData> list;
		int offset, limit;
		// Only a successful search is cached; a miss returns null every time.
		if( !recordsDictionary.TryGetValue( toolId, out list ) && MasterHelper.BinarySearch<MiningToolData>( toolId, records, out offset, out limit ) )
		{
			list = new List<MiningToolData>();
			for( int i=offset; i<limit; ++i )
			{
				list.Add( records[ i ] );
			}
			// The key was checked just before, so Add never meets a duplicate key here.
			recordsDictionary.Add( toolId, list );
		}
		return list;
	}

	static void LoadForVersion1(ByteArrayInputStream stream, out MiningToolData[] records)
	{
		int count = stream.ReadInt();
		// count comes straight from the file and sizes the array before any record is read.
		var list = new MiningToolData[count];
		for( int i=0; i<count; ++i )
		{
			var record = new MiningToolData();
			record.id = stream.ReadInt();
			record.toolItemId = stream.ReadInt();
			record.endurance = stream.ReadInt();
			record.effectId = stream.ReadInt();
			list[i] = record;
		}
		records = list;
	}
}

}
