/*
 * Defines notice board records and loads them from a versioned binary table. Records can be found
 * by id through a binary search or by NPC id through a linear scan. LoadBinary skips a header int,
 * reads the version and accepts only version 1.
 */
using UnityEngine;
using System;

namespace Briletro
{
public class NoticeBoardData : IdData
{
	/// <summary>
	/// Stored as one byte in the file; the values run 0, 1, 2 in declaration order.
	/// </summary>
	public enum NameDispSetting : byte
	{
		NoDisp  = 0,
		ForceDisp,
		Select,
	}

	public string Title;
	public int	LogMax;
	public NameDispSetting  NameDisp;
	public bool IsWrite;
	public int  NpcID;

	public NoticeBoardData()
	{
	}

	/// <summary>
	/// Builds a record in code with every field set, the same fields the loader fills one by one.
	/// </summary>
	public NoticeBoardData(
		int _id,
		string _title,
		int	_logMax,
		NameDispSetting _nameDisp,
		bool _isWrite,
		int _npcID
	)
	{
		id			  = _id;
		Title		  = _title;
		LogMax		  = _logMax;
		NameDisp	  = _nameDisp;
		IsWrite		  = _isWrite;
		NpcID		  = _npcID;
	}
}

public class MasterNoticeBoardData
{
	public NoticeBoardData[] records;

	public MasterNoticeBoardData(){}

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
		records = new NoticeBoardData[0];
	}

	public NoticeBoardData GetById(int id)
	{
		return MasterHelper.BinarySearch<NoticeBoardData>( id, records );
	}

	public NoticeBoardData FindByNpcID( int _npcID)
	{
		// Scans in file order and returns the first record whose NpcID matches, or null. records
		// must already be loaded or emptied, since iterating a null array throws.
		foreach(NoticeBoardData record in records)
		{
			if(_npcID == record.NpcID) { return record; }
		}

		return null;
	}

	static void LoadForVersion1(ByteArrayInputStream stream, out NoticeBoardData[] records)
	{
		int count = stream.ReadInt();
		var list = new NoticeBoardData[count];
		for( int i=0; i<count; ++i )
		{
			var record = new NoticeBoardData();
			record.id = stream.ReadInt();
			record.Title = stream.ReadCompressedUTF16();
			record.LogMax = stream.ReadInt();
			// The raw byte is cast without a range check, so a value above 2 gives an unnamed enum
			// value.
			record.NameDisp = (NoticeBoardData.NameDispSetting) stream.ReadByte();
			record.IsWrite = stream.ReadByte() == 0;
			record.NpcID = stream.ReadInt();
			list[i] = record;
		}
		records = list;
	}
}

}
