/*
 * Serializes a riding-character request; the private ParameterCode enum names the wire codes, and
 * Operation picks one of two layouts: four operations send the operation, character ID and look
 * ID, and four others also send the item unique IDs.
 */
namespace Briletro
{
	public class CharacterRideReq : RequestPacketBase
	{
		public CharacterRideOperationCode Operation;		// 操作コード（基本通信）
		public int RideCharacter;
		public long[] ItemUniqueId;
		public int RideCharacterLookId;

		/// <summary>
		/// Each value is cast to byte when written, giving parameter codes 0 to 3.
		/// </summary>
		private enum ParameterCode : int
		{
			Operation = 0,
			RideCharacterId = 1,
			ItemUniqueId = 2,
			RideCharacterLookId = 3,
		}

		/// <summary>
		/// Only Operation is set here; RideCharacter, ItemUniqueId and RideCharacterLookId keep
		/// their defaults until assigned.
		/// </summary>
		public CharacterRideReq(CharacterRideOperationCode inOperation)
		{
			Operation = inOperation;
		}

		public override RequestCode GetRequestCode()
		{
			return RequestCode.CharacterRide;
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(GetRequestCode());
			// An Operation in neither group writes only the request code, with no parameter count.
			switch (Operation)
			{
				case CharacterRideOperationCode.StartRiding:						// 騎獣させる
				case CharacterRideOperationCode.GetCharacterList:					// キャラの編成リストを返す
				case CharacterRideOperationCode.SetLookRideCharacter:				// 飾りとしてキャラを紐づけする
				case CharacterRideOperationCode.SetActive:							// 騎獣キャラのON・OFFを変更する																
					// Three pairs follow; ItemUniqueId's code 2 is skipped, so the array may be
					// null for these operations.
					writer.WriteParameterCount(3);
					writer.WriteParameterCode((byte)ParameterCode.Operation);
					writer.WriteByte((byte)Operation);
					writer.WriteParameterCode((byte)ParameterCode.RideCharacterId);
					writer.WriteInt(RideCharacter);


					writer.WriteParameterCode((byte)ParameterCode.RideCharacterLookId);
					writer.WriteInt(RideCharacterLookId);
					break;
				case CharacterRideOperationCode.OpenRideCharacter:					// 騎獣キャラクター開放
				case CharacterRideOperationCode.LimitBreak:							// 騎獣キャラクターをリミットブレイク
				case CharacterRideOperationCode.OpenLookRideCharacter:				// キャラクター開放を開放する
				case CharacterRideOperationCode.GetHarvestItem:
					writer.WriteParameterCount(4);
					writer.WriteParameterCode((byte)ParameterCode.Operation);
					writer.WriteByte((byte)Operation);
					writer.WriteParameterCode((byte)ParameterCode.RideCharacterId);
					writer.WriteInt(RideCharacter);
					writer.WriteParameterCode((byte)ParameterCode.ItemUniqueId);
					// ItemUniqueId.Length is read, so the array must be non-null for these four
					// operations.
					writer.WriteLongArray(ItemUniqueId, 0, ItemUniqueId.Length);

					writer.WriteParameterCode((byte)ParameterCode.RideCharacterLookId);
					writer.WriteInt(RideCharacterLookId);
					break;
			}
		}
	}
}
