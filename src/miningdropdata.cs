/*
 * Holds weighted mining drop records and picks one at random for a mining id. Lottery gets the
 * group for the id from GetListByMiningId, which copies the range MasterHelper.BinarySearch
 * returns and caches it, then draws by weight. LoadBinary and Unload clear that cache.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Briletro
{
public class MiningDropData : IdData
{
	public int weight = 0;
	public MiningDropCategory dropCategory = 0;
	public int rewardId = 0;
}

public class MasterMiningDropData
{
	public MiningDropData[] records;

	Dictionary< int, List<MiningDropData> > recordsDictionary = new Dictionary< int, List<MiningDropData> >();

	public MasterMiningDropData(){}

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

		records = new MiningDropData[0];
	}

	/// <summary>
	/// Private helper for Lottery; returns null when no range is found, and that miss is not
	/// cached.
	/// </summary>
	List<MiningDropData> GetListByMiningId(int miningId)
	{
		List<MiningDropData> list;
		int offset, limit;
		if( !recordsDictionary.TryGetValue( miningId, out list ) && MasterHelper.BinarySearch<MiningDropData>( miningId, records, out offset, out limit ) )
		{
			list = new List<MiningDropData>();
			for( int i=offset; i<limit; ++i )
			{
				list.Add( records[ i ] );
			}
			recordsDictionary.Add( miningId, list );
		}
		return list;
	}

	public MiningDropData Lottery(int miningId)
	{
		List<MiningDropData> list = GetListByMiningId( miningId );
		MiningDropData result = null;
		if( list != null ) result = Lottery( list );
		return result;
	}
	/// <summary>
	/// Sums the weights and draws lot in [0, total), since Random.Range with ints excludes the
	/// maximum. It then subtracts each weight until lot falls below one. Weights 3, 5 and 2 give a
	/// total of 10; lot 6 skips the first (6 becomes 3) and picks the second.
	/// </summary>
	MiningDropData Lottery(List<MiningDropData> list)
	{
		MiningDropData result = null;
		int weight = 0;
		for( int i=0, count=list.Count; i<count; ++i )
		{
			MiningDropData record = list[ i ];
			weight += record.weight;
		}
		// A total of zero, which includes an empty list, returns null without drawing.
		if( weight > 0 )
		{
			int lot = UnityEngine.Random.Range(0, weight);
			for( int i=0, count=list.Count; i<count; ++i )
			{
				MiningDropData record = list[ i ];
				if( lot < record.weight )
				{
					result = record;
					break;
				}
				else
					lot -= record.weight;
			}
		}
		return result;
	}

	static void LoadForVersion1(ByteArrayInputStream stream, out MiningDropData[] records)
	{
		int count = stream.ReadInt();
		var list = new MiningDropData[count];
		for( int i=0; i<count; ++i )
		{
			var record = new MiningDropData();
			record.id = stream.ReadInt();
			record.weight = stream.ReadInt();
			record.dropCategory = (MiningDropCategory)stream.ReadByte();
			record.rewardId = stream.ReadInt();
			list[i] = record;
		}
		records = list;
	}
}

}
