/*
 * Holds mining point records and loads them from a versioned binary table, with per-map lists
 * cached in a dictionary. LoadBinary and Unload both clear the cache, so lists built from an
 * earlier table are not served again. Version 2 adds miningPos and flags; version 1 data leaves
 * both at zero, so neither visibility check is true.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Briletro
{
public class MiningData : IdData
{
	public int miningId = 0;
	public Vector3 position = new Vector3( 0f, 0f, 0f );
	public float rotationY = 0f;
	public Vector3 miningPos = new Vector3( 0f, 0f, 0f );
	public int flags = 0;

	/// <summary>
	/// Bit 0 shows the icon and bit 1 the object: flags 3 makes both true, while flags 2 makes only
	/// IsObjectVisible true.
	/// </summary>
	public bool IsIconVisible()		{ return (flags & (1<<0)) > 0; }
	public bool IsObjectVisible()	{ return (flags & (1<<1)) > 0; }
}

public class MasterMiningData
{
	public MiningData[] records;

	/// <summary>
	/// Maps a map id to the list GetListByMapId built; filled only when the search finds a range.
	/// </summary>
	Dictionary< int, List<MiningData> > recordsDictionary = new Dictionary< int, List<MiningData> >();

	public MasterMiningData(){}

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
		case 2: LoadForVersion2( stream, out records); break;
		default: Unload(); return false;
		}
		return true;
	}

	public void Unload()
	{
		recordsDictionary.Clear();

		records = new MiningData[0];
	}

	public List<MiningData> GetListByMapId(int mapId)
	{
		List<MiningData> list;
		int offset, limit;
		// A cached entry skips the search. When nothing is cached and the search finds no range,
		// the method returns null and caches nothing, so the next call searches again.
		if( !recordsDictionary.TryGetValue( mapId, out list ) && MasterHelper.BinarySearch<MiningData>( mapId, records, out offset, out limit ) )
		{
			list = new List<MiningData>();
			// Copies records from offset up to but not including limit; offset 4 and limit 7 give
			// records 4, 5 and 6.
			for( int i=offset; i<limit; ++i )
			{
				list.Add( records[ i ] );
			}
			recordsDictionary.Add( mapId, list );
		}
		return list;
	}

	static void LoadForVersion1(ByteArrayInputStream stream, out MiningData[] records)
	{
		int count = stream.ReadInt();
		var list = new MiningData[count];
		for( int i=0; i<count; ++i )
		{
			var record = new MiningData();
			record.id = stream.ReadInt();
			record.miningId = stream.ReadInt();
			stream.ReadVector3( out record.position );
			record.rotationY = stream.ReadShort();
			list[i] = record;
		}
		records = list;
	}
	static void LoadForVersion2(ByteArrayInputStream stream, out MiningData[] records)
	{
		int count = stream.ReadInt();
		var list = new MiningData[count];
		for( int i=0; i<count; ++i )
		{
			var record = new MiningData();
			record.id = stream.ReadInt();
			record.miningId = stream.ReadInt();
			stream.ReadVector3( out record.position );
			record.rotationY = stream.ReadShort();
			stream.ReadVector3( out record.miningPos );
			// flags comes from one byte, so only its low eight bits can be set from the file.
			record.flags = stream.ReadByte();
			list[i] = record;
		}
		records = list;
	}
}

}
