/*
 * Loads NPC shop entries from a versioned binary table and groups them by shop id on demand.
 * GetListByShopId scans every record the first time a shop id is asked for and caches the result;
 * LoadBinary and Unload clear that cache.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Briletro
{
/// <summary>
/// NpcShopのデータ
/// </summary>
public class NpcShopData : IdData
{
	public int shopId = 0;
	public string name;
	public int required_item_id = 0;
	public int required_item_count = 0;
	public int quest_reward = 0;
}

public class MasterNpcShopData
{

	public NpcShopData[] records;

	Dictionary< int, List<NpcShopData> > recordsDictionary = new Dictionary< int, List<NpcShopData> >();

	public MasterNpcShopData(){}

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

		records = new NpcShopData[0];
	}

	public List<NpcShopData> GetListByShopId(int shopId)
	{
		List<NpcShopData> list;
		// This scan needs no ordering. An unknown shop id caches an empty list, so once records is
		// set this never returns null.
		if( !recordsDictionary.TryGetValue( shopId, out list ) )
		{
			list = new List<NpcShopData>();
			for( int i=0; i<records.Length; ++i )
			{
				if( records[i].shopId == shopId )
				{
					list.Add( records[ i ] );
				}
			}
			recordsDictionary.Add( shopId, list );
		}
		// Returns the cached list itself; a caller that changes it changes later results.
		return list;
	}

	static void LoadForVersion1(ByteArrayInputStream stream, out NpcShopData[] records)
	{
		int count = stream.ReadInt();
		var list = new NpcShopData[count];
		for( int i=0; i<count; ++i )
		{
			var record = new NpcShopData();
			record.id = stream.ReadInt();
			record.shopId = stream.ReadInt();
			// The name sits as compressed UTF-16 between shopId and required_item_id; the read
			// order must match the file.
			record.name = stream.ReadCompressedUTF16();
			record.required_item_id = stream.ReadInt();
			record.required_item_count = stream.ReadInt();
			record.quest_reward = stream.ReadInt();

			list[i] = record;
		}
		records = list;
	}
}

}
