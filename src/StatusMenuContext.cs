/*
 * A holder of shared references and per-view values with no behaviour of its own: service and data
 * handles, the player's status, the character now shown and the equip-edit selection.
 * selectPartsIndex starts at -1 and partsIndexes starts empty, so no slot is picked until a state
 * sets them.
 */
namespace Briletro
{
	/// <summary>
	/// ステータスメニューの共有情報。StatusMenuMain が Start で埋め、各ステートと UI が読む。
	/// 表示中のキャラクターは UpdateCharacter で切り替わる
	/// </summary>
	public class StatusMenuContext
	{
		public FieldMessageResource message;
		public MapManager mapManager;
		public CharacterManager characterManager;
		public UpdateAvatar updateAvatar;
		public MasterDatas masterDatas;
		public SaveData saveData;
		public UserData userData;
		public GameConfigData gameConfigData;
		public FieldContext fieldContext;
		public Authenticate authenticate;
		public AvatarTutorialFieldMain tutorialContext;

		public CharacterStatus playerStatus;			// プレイヤー自身のステータス

		public int currentCharacterIndex;				// パーティ内の位置
		public int currentCharacterId;
		public CharacterStatus currentCharacterStatus;
		public CharacterData currentCharacterData;
		public Character currentCharacter;

		public EquipData prevEquipData;					// 編集前の装備 (復元・送信用)
		public ItemEquipType itemListEquipType = ItemEquipType.Equip;	// 編集中の装備の種類
		public int selectPartsIndex = -1;				// 選択中の装備スロット (EquipsIndex)
		public int[] partsIndexes = new int[0];			// 編集対象の装備スロット
	}
}
