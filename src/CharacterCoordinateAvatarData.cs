/*
 * Avatar data for a character that is built from coordinate data. One constructor takes the parts
 * directly. The other looks the coordinate up by id in master data, takes its human avatar and
 * passes it through UpdateAvatarUtil.ModifyHumanAvatar. Weapon and gender queries read the human
 * avatar, while IsHuman asks the coordinate data.
 */
using UnityEngine;


namespace Briletro
{

public class CharacterCoordinateAvatarData : ICharacterAvatarData
{
	private int _id;
	private HumanAvatarData _humanAvatar;
	private CoordinateData _coordinateData;

	
	public CharacterCoordinateAvatarData(int id, HumanAvatarData humanAvatar, CoordinateData coordinateData)
	{
		_id = id;
		_humanAvatar = humanAvatar;
		_coordinateData = coordinateData;
	}
	
	public CharacterCoordinateAvatarData(int id, MasterDatas masterDatas)
	{
		_id = id;
		// The same id is both stored as the character id and used as the lookup key.
		CoordinateData coordinateData = masterDatas.masterCoordinateData.GetById(id);
		_humanAvatar = coordinateData.humanAvatar;
		_coordinateData = coordinateData;


		UpdateAvatarUtil.ModifyHumanAvatar(_humanAvatar, masterDatas);
	}

	public override CharacterAvatarType GetAvatarType()
	{
		return CharacterAvatarType.Coordinate;
	}

	public override AvatarWeaponInfo GetMainWeapon()
	{
		return _humanAvatar.mainWeapon;
	}
	
	public override AvatarWeaponInfo GetSubWeapon()
	{
		return _humanAvatar.subWeapon;
	}
	
	public override GenderType GetGender()
	{
		return _humanAvatar.gender;
	}

	public override int GetId()
	{
		return _id;
	}

	public override bool IsHuman()
	{
		return _coordinateData.IsHuman();
	}
	
	public override CoordinateData GetCoordinate()
	{
		return _coordinateData;
	}

	public override HumanAvatarData GetHumanAvatar()
	{
		return _humanAvatar;
	}
}

} // namespace
