/*
 * Defines the map trigger record and a loader that reads a versioned binary table of them from a
 * TextAsset into a records array searched by id. LoadBinary skips a header int, reads a version
 * and hands the stream to that version's reader; any version but 1 empties the array and returns
 * false. Fields are read one by one in a fixed order, so the reader must match the file layout
 * exactly.
 */
using UnityEngine;
using System;

namespace Briletro
{
/// <summary>
/// MapTriggerのデータ
/// </summary>
public class MapTriggerData : IdData
{
	public TriggerVolumeType volumeType = 0;
	public Vector3 position = new Vector3( 0f, 0f, 0f );
	public Vector3 radius;
	public float rotationY = 0f;
	public MapTriggerType triggerType = 0;
	public MapTriggerStartType triggerStartType = 0;
	public MiniMapIconType iconType = 0;
	public MapTriggerEffectType effectType = 0;
	public int warpMapId = 0;
	public Vector3 warpPosition = new Vector3( 0f, 0f, 0f );
	public float warpRotationY = 0f;
	public int questId = 0;
	public int actorId = 0;
	public int leaderActionId = 0;
	public int partnerActionId = 0;
}

public class MasterMapTriggerData
{
	/// <summary>
	/// Null until Load, LoadBinary or Unload runs; Unload sets an empty array, not null.
	/// </summary>
	public MapTriggerData[] records;

	public MasterMapTriggerData(){}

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
		records = new MapTriggerData[0];
	}

	public MapTriggerData GetById(int id)
	{
		return MasterHelper.BinarySearch<MapTriggerData>( id, records );
	}

	static void LoadForVersion1(ByteArrayInputStream stream, out MapTriggerData[] records)
	{
		int count = stream.ReadInt();
		var list = new MapTriggerData[count];
		for( int i=0; i<count; ++i )
		{
			var record = new MapTriggerData();
			record.id = stream.ReadInt();
			// Enum fields come from single bytes, so each stored enum value must fit in 0 to 255.
			record.volumeType = (TriggerVolumeType)stream.ReadByte();
			stream.ReadVector3( out record.position );
			stream.ReadVector3( out record.radius );
			// The rotation is stored as a whole-number short and widened to float, so 90 in the
			// file becomes 90f and fractions cannot be stored.
			record.rotationY = stream.ReadShort();
			record.triggerType = (MapTriggerType)stream.ReadByte();
			record.triggerStartType = (MapTriggerStartType)stream.ReadByte();
			record.iconType = (MiniMapIconType)stream.ReadByte();
			record.effectType = (MapTriggerEffectType)stream.ReadByte();
			record.warpMapId = stream.ReadInt();
			stream.ReadVector3( out record.warpPosition );
			record.warpRotationY = stream.ReadShort();
			record.questId = stream.ReadInt();
			record.actorId = stream.ReadInt();
			record.leaderActionId = stream.ReadInt();
			record.partnerActionId = stream.ReadInt();
			list[i] = record;
		}
		// Assigned only after every record is read, so a read that throws midway leaves the
		// earlier array in place.
		records = list;
	}
}

}
