/*
 * Holds one NPC's avatar: its id, human avatar data and coordinate data. Every getter returns
 * these stored values.
 */
namespace Briletro
{
	/// <summary>
	/// NPCのアバター
	/// </summary>
	public class CharacterNpcAvatarData : ICharacterAvatarData
	{

		private int _id;

		private HumanAvatarData _humanAvatar;
		
		private CoordinateData _coordinateData;

		/// <summary>
		/// The human avatar data passed in is changed in place by
		/// UpdateAvatarUtil.ModifyHumanAvatar using the master data, not copied.
		/// </summary>
		public CharacterNpcAvatarData( int id, HumanAvatarData humanAvatar, CoordinateData coordinateData, MasterDatas masterDatas )
		{
			_id = id;
			_humanAvatar = humanAvatar;
			_coordinateData = coordinateData;
		
			//改造された装備データを適用する
			UpdateAvatarUtil.ModifyHumanAvatar( _humanAvatar, masterDatas );
		}
		
		public override CharacterAvatarType GetAvatarType()
		{
			return CharacterAvatarType.Npc;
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
			// Whether the NPC counts as human comes from the coordinate data, not from the avatar
			// data.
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
}
