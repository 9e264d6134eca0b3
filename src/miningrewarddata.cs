/*
 * Loads mining reward rows, each an item id and a count, from a versioned binary table and groups
 * them by reward id. GetListByFishingRewardId copies the range found by MasterHelper.BinarySearch
 * into a list and caches it; LoadBinary and Unload clear that cache.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Briletro
{
public class MiningRewardData : IdData
{
	public int rewardItemId = 0;
	public int rewardItemNum = 0;
}

public class MasterMiningRewardData
{
	public MiningRewardData[] records;

	Dictionary< int, List<MiningRewardData> > recordsDictionary = new Dictionary< int, List<MiningRewardData> >();

	public MasterMiningRewardData(){}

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

		records = new MiningRewardData[0];
	}

	public List<MiningRewardData> GetListByFishingRewardId(int rewardId)
	{
		List<MiningRewardData> list;
		int offset, limit;
		// A cached list is returned at once; a failed search returns null and is not cached, so
		// each repeated miss searches again.
		if( !recordsDictionary.TryGetValue( rewardId, out list ) && MasterHelper.BinarySearch<MiningRewardData>( rewardId, records, out offset, out limit ) )
		{
			list = new List<MiningRewardData>();
			for( int i=offset; i<limit; ++i )
			{
				list.Add( records[ i ] );
			}
			// Callers get the cached list itself, so changing it changes what later calls return.
			recordsDictionary.Add( rewardId, list );
		}
		return list;
	}

	static void LoadForVersion1(ByteArrayInputStream stream, out MiningRewardData[] records)
	{
		int count = stream.ReadInt();
		var list = new MiningRewardData[count];
		for( int i=0; i<count; ++i )
		{
			var record = new MiningRewardData();
			record.id = stream.ReadInt();
			record.rewardItemId = stream.ReadInt();
			record.rewardItemNum = stream.ReadInt();
			list[i] = record;
		}
		records = list;
	}
}

}
