/*
 * Defines partner talk records, each with up to four choices, and loads them from a versioned
 * binary table. The file holds ChoiceMax choice slots for every record; the loader keeps the first
 * choicesNum slots and reads past the rest so the stream stays aligned. Records are found by id
 * through a binary search or grouped by action id through a cached linear scan.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Briletro
{
public class PartnerActionTalkData : IdData
{
	public ushort actionId = 0;
	public ushort sequenceId = 0;
	public ushort speakId = 0;
	/// <summary>
	/// The number of choice slots stored for each record in the file, used or not.
	/// </summary>
	public static readonly int ChoiceMax = 4;
	
	public class ChoiceData
	{
		public string choice = string.Empty;
		public byte nextSequenceId = 0;
		public byte action = 0;
		public int value = 0;
		public int speakId = 0;
	}
	public ChoiceData[] choices;
}

public class MasterPartnerActionTalkData
{
	public PartnerActionTalkData[] records;
	Dictionary< int, List<PartnerActionTalkData> > recordsDictionary = new Dictionary< int, List<PartnerActionTalkData> >();

	public MasterPartnerActionTalkData(){}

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
		records = new PartnerActionTalkData[0];
	}

	static void LoadForVersion1(ByteArrayInputStream stream, out PartnerActionTalkData[] records)
	{
		int count = stream.ReadInt();
		var list = new PartnerActionTalkData[count];
		for( int i=0; i<count; ++i )
		{
			var record = new PartnerActionTalkData();
			record.id = stream.ReadInt();
			record.actionId = stream.ReadUShort();
			record.sequenceId = stream.ReadUShort();
			record.speakId = stream.ReadUShort();
			int choicesNum = stream.ReadByte();
			record.choices = new PartnerActionTalkData.ChoiceData[ choicesNum ];
			// With choicesNum 2, choices[0] and choices[1] are filled, and slots 2 and 3 are read
			// and thrown away. If choicesNum is above 4, only four entries are filled and the rest
			// stay null.
			for( int k=0; k<PartnerActionTalkData.ChoiceMax; ++k ) 
			{
				if( record.choices.Length > k )
				{
					var choiceData = new PartnerActionTalkData.ChoiceData();
					choiceData.choice = stream.ReadCompressedUTF16();
					choiceData.nextSequenceId = stream.ReadByte();
					choiceData.action = stream.ReadByte();
					choiceData.value = stream.ReadInt();
					choiceData.speakId = stream.ReadInt();
					record.choices[ k ] = choiceData;
				}
				else
				{
					// Skipped slots must be read with the same field widths as used ones, or the
					// next record starts in the wrong place.
					stream.ReadCompressedUTF16();
					stream.ReadByte();
					stream.ReadByte();
					stream.ReadInt();
					stream.ReadInt();
				}
			}
			list[i] = record;
		}
		records = list;
	}

	public PartnerActionTalkData GetById(int id)
	{
		// The binary search needs records ordered by id in the file.
		return MasterHelper.BinarySearch<PartnerActionTalkData>( id, records );
	}

	public List<PartnerActionTalkData> GetListByActionId(int actionId)
	{
		List<PartnerActionTalkData> list;
		// An unknown action id caches an empty list; LoadBinary and Unload clear this cache.
		if( !recordsDictionary.TryGetValue( actionId, out list ) )
		{
			list = new List<PartnerActionTalkData>();
			for( int i=0; i<records.Length; ++i )
			{
				if( records[i].actionId == actionId ) list.Add( records[ i ] );
			}
			recordsDictionary.Add( actionId, list );
		}
		return list;
	}
}

}
