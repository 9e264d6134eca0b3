/*
 * Loads weapon effect rows from a binary TextAsset. After a skipped int and a version that must be
 * 1, each record holds an id and a byte-counted list of elements, each with an effect name, bone
 * type, position, rotation and scale. Other versions, or a non-TextAsset, leave an empty array and
 * return false.
 */
using UnityEngine;

namespace Briletro
{
public class MasterAvatarWeaponEffectData
{
	public AvatarWeaponEffectData[] records;

	public MasterAvatarWeaponEffectData()
	{
	}

	public bool Load(UnityEngine.Object res)
	{
		TextAsset binAsset = res as TextAsset;
		if (binAsset == null)
		{
			this.Unload();
			return false;
		}

		return this.LoadBinary(binAsset.bytes);
	}

	public bool LoadBinary(byte[] bin)
	{
		ByteArrayInputStream stream = new ByteArrayInputStream(bin);

		stream.ReadInt();
		int version = stream.ReadInt();

		switch (version)
		{
			case 1:
				MasterAvatarWeaponEffectData.LoadForVersion1(stream, out this.records);
				break;
			default:
				this.Unload();
				return false;
		}

		return true;
	}

	public void Unload()
	{
		this.records = new AvatarWeaponEffectData[0];
	}

	public AvatarWeaponEffectData GetById(int id)
	{
		return MasterHelper.BinarySearch(id, this.records);
	}
	
	private static void LoadForVersion1(ByteArrayInputStream stream, out AvatarWeaponEffectData[] records)
	{
		int numRecords = stream.ReadInt();
		AvatarWeaponEffectData[] _records = new AvatarWeaponEffectData[numRecords];

		// Bounded by _records.Length, which equals numRecords.
		for (int i = 0; i < _records.Length; i++)
		{
			AvatarWeaponEffectData record = new AvatarWeaponEffectData();
			{
				record.id = stream.ReadInt();

				// The element count is a single byte; a count of 0 gives a row with an empty elems
				// array.
				int numElems = stream.ReadByte();
				AvatarWeaponEffectElemData[] _elems = new AvatarWeaponEffectElemData[numElems];

				for (int n = 0; n < _elems.Length; n++)
				{
					AvatarWeaponEffectElemData elem = new AvatarWeaponEffectElemData();
					{
						elem.effectName = stream.ReadCompressedUTF8();
						elem.boneType = (AvatarWeaponEffectAttachBoneType)stream.ReadByte();
						stream.ReadVector3(out elem.position);
						
						// Rotation is stored as three shorts, each widened to a float component.
						// Position and scale use ReadVector3 instead.
						elem.rotation.x = stream.ReadShort();
						elem.rotation.y = stream.ReadShort();
						elem.rotation.z = stream.ReadShort();
						stream.ReadVector3(out elem.scale);
					}
					_elems[n] = elem;
				}

				record.elems = _elems;
			}
			_records[i] = record;
		}

		records = _records;
	}
}
}
