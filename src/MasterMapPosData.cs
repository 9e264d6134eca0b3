/*
 * Loads a versioned binary table of map warp positions from a TextAsset and finds records by id.
 * Load hands the asset bytes to LoadBinary, which reads a header int and then a version that picks
 * the reader. A missing asset or an unknown version leaves an empty array and returns false.
 */
using UnityEngine;
using System;

namespace Briletro
{
public class MasterMapPosData
{
	public MapPosData[] records;

	public MasterMapPosData(){}

	public bool Load(UnityEngine.Object res)
	{
		TextAsset textAsset = res as TextAsset;
		if (textAsset == null){ Unload(); return false; }
		return LoadBinary( textAsset.bytes );
	}

	public bool LoadBinary(byte[] data)
	{
		ByteArrayInputStream stream = new ByteArrayInputStream( data );
		// The first int is read and ignored; only the version after it is checked.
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
		records = new MapPosData[0];
	}

	public MapPosData GetById(int id)
	{
		// This is a binary search, so records must already be ordered by id in the file; the
		// reader keeps file order and does not sort.
		return MasterHelper.BinarySearch<MapPosData>( id, records );
	}

	static void LoadForVersion1(ByteArrayInputStream stream, out MapPosData[] records)
	{
		int count = stream.ReadInt();
		var list = new MapPosData[count];
		for( int i=0; i<count; ++i )
		{
			var record = new MapPosData();
			record.id = stream.ReadInt();
			record.warpMapId = stream.ReadInt();
			stream.ReadVector3( out record.warpPosition );
			record.warpRotationY = stream.ReadShort();
			list[i] = record;
		}
		records = list;
	}
}

}
