/*
 * Loads the enemy master table from a binary asset and looks up enemies by id. Each record is read
 * field by field in a fixed order, with enum fields cast from byte or short reads, two weapon ids
 * and four interleaved pairs of individual minimum and maximum values. Version 2 adds
 * battleNameplateViewPosY after battleDamageMoveSpeed and is otherwise identical to version 1, so
 * any new field must be read at the same position the file writes it.
 */
using Briletro;


namespace Briletro
{
	////////////////////////////////////////////////////////////////////////////////
	/// class master enemy data
	/// <summary>
	/// enemy data
	/// </summary>
	public class EnemyData : IdData
	{
		public int				nameId;				// 名前ID

		public int				avatarId;			// アバターID

		public ElementalType	elementalType;		// 属性

		public EnemyCategory	category;			// カテゴリ

		public EnemyFamily		family;				// 種族

		public EnemyFlag		flags;				// フラグ

		public float			encountDistance;	// 会敵距離

		public float			battleHitArea;		// 攻撃を与える時に参照する体の被攻撃範囲

		public float			walkSpeed;			// 歩きの移動速度

		public float			runSpeed;			// 走りの移動速度

		public float			dashSpeed;			// 逃げ足の移動速度

		public float			battleRunSpeed;		// バトル時の走りの移動速度

		public float			battleStepLeftRightSpeed;		// ステップ時の足運び左右

		public float			battleDamageMoveSpeed;		// ダメージ後の後方ステップの量

		/// <summary>
		/// Only version 2 files supply this value; records read from version 1 keep 0.
		/// </summary>
		public float			battleNameplateViewPosY;	// バトル中頭上に表示されるnameplateの補正値Y軸

		/// <summary>
		/// Always exactly two entries after loading, because the reader allocates a fixed-size
		/// array instead of reading a count.
		/// </summary>
		public int[]			weaponIds;			// 武器ID

		/// <summary>
		/// scaleMin and scaleMax are both read with ReadUShort in either version.
		/// </summary>
		public int				scaleMin;			// 個体差の最小倍率

		public int				scaleMax;			// 個体差の最大倍率

		/// <summary>
		/// individualMins and individualMaxs always hold four entries each, filled from ReadSByte
		/// values that alternate in the file.
		/// </summary>
		public int[]			individualMins;		// 個体差の最小値の算出式

		public int[]			individualMaxs;		// 個体差の最大値の算出式
	}

	////////////////////////////////////////////////////////////////////////////////
	/// class master enemy data
	/// <summary>
	/// enemy data
	/// </summary>
	public class MasterEnemyData
	{
		public EnemyData[] records = null;

		public bool Load( UnityEngine.Object res )
		{
			// Any object that is not a TextAsset, null included, clears the table and returns
			// false.
			var textAsset = res as UnityEngine.TextAsset;
			if(textAsset == null)
			{
				Unload();
				return false;
			}
			
			return LoadBinary(textAsset.bytes);
		}

		public bool LoadBinary( byte[] data )
		{
			var stream = new ByteArrayInputStream(data);

			// ファイル識別子
			stream.ReadInt();

			// ファイルバージョン
			int fileVer = stream.ReadInt();
			// Only the version number selects a reader; the identifier before it is skipped
			// unchecked, and an unknown version leaves records empty and returns false.
			switch(fileVer)
			{
			case 1:
				// Because records is an out argument, the field keeps its old array until the
				// reader's last line assigns the new one.
				LoadForVersion1(stream, out records);
				break;
            case 2:
                LoadForVersion2(stream, out records);
                break;
			default:
				Unload();
				return false;
			}

			return true;
		}

		public void Unload()
		{
			records = new EnemyData[]{};
		}

		public EnemyData GetById(int id)
		{
			return MasterHelper.BinarySearch<EnemyData>(id, records);
		}

		/// <summary>
		/// Reads the version 1 layout, in which the nameplate offset is absent.
		/// </summary>
		private static void LoadForVersion1( ByteArrayInputStream stream, out EnemyData[] records )
		{
			// 項目数
			int count = stream.ReadInt();

			var array = new EnemyData[count];

			for (int i = 0; i < count; i++) {
				var data = new EnemyData();

				// id
				data.id = stream.ReadInt();

				// nameId
				data.nameId = stream.ReadInt();

				// avatarId
				data.avatarId = stream.ReadInt();

				// elementalType
				data.elementalType = (ElementalType)stream.ReadByte();

				// category
				data.category = (EnemyCategory)stream.ReadByte();

				// family
				data.family = (EnemyFamily)stream.ReadUShort();

				// flags
				data.flags = (EnemyFlag)stream.ReadShort();

				// encountDistance
				data.encountDistance = stream.ReadFloat();

				// battleHitArea
				data.battleHitArea = stream.ReadFloat();

				// walkSpeed
				data.walkSpeed = stream.ReadFloat();

				// runSpeed
				data.runSpeed = stream.ReadFloat();

				// dashSpeed
				data.dashSpeed = stream.ReadFloat();

				// battleRunSpeed
				data.battleRunSpeed = stream.ReadFloat();

				// battleStepLeftRightSpeed
				data.battleStepLeftRightSpeed = stream.ReadFloat();

				// battleDamageMoveSpeed
				data.battleDamageMoveSpeed = stream.ReadFloat();

				// weaponIds
				data.weaponIds = new int[2];
				// No count precedes the weapon ids; the file holds exactly two consecutive ints
				// here.
				for (int j = 0; j < data.weaponIds.Length; j++)
				{
					data.weaponIds[j] = stream.ReadInt();
				}

                // scaleMin
                data.scaleMin = stream.ReadUShort();

                // scaleMax
                data.scaleMax = stream.ReadUShort();

				// individualMins
				data.individualMins = new int[4];
				// individualMaxs
				data.individualMaxs = new int[4];
				// Minimums and maximums alternate in the file: the bytes for min0, max0, min1,
				// max1 fill individualMins[0], individualMaxs[0], individualMins[1],
				// individualMaxs[1], and so on for four pairs, eight reads in all.
				for(int j = 0; j < data.individualMins.Length; ++ j )
				{
					data.individualMins[j] = stream.ReadSByte();
					data.individualMaxs[j] = stream.ReadSByte();
				}

				array[i] = data;
			}

			records = array;
		}

		/// <summary>
		/// Identical to version 1 apart from the extra ReadFloat for battleNameplateViewPosY right
		/// after battleDamageMoveSpeed.
		/// </summary>
		private static void LoadForVersion2( ByteArrayInputStream stream, out EnemyData[] records )
		{
			// 項目数
			int count = stream.ReadInt();

			var array = new EnemyData[count];

			for (int i = 0; i < count; i++) {
				var data = new EnemyData();

				// id
				data.id = stream.ReadInt();

				// nameId
				data.nameId = stream.ReadInt();

				// avatarId
				data.avatarId = stream.ReadInt();

				// elementalType
				data.elementalType = (ElementalType)stream.ReadByte();

				// category
				data.category = (EnemyCategory)stream.ReadByte();

				// family
				data.family = (EnemyFamily)stream.ReadUShort();

				// flags
				data.flags = (EnemyFlag)stream.ReadShort();

				// encountDistance
				data.encountDistance = stream.ReadFloat();

				// battleHitArea
				data.battleHitArea = stream.ReadFloat();

				// walkSpeed
				data.walkSpeed = stream.ReadFloat();

				// runSpeed
				data.runSpeed = stream.ReadFloat();

				// dashSpeed
				data.dashSpeed = stream.ReadFloat();

				// battleRunSpeed
				data.battleRunSpeed = stream.ReadFloat();

				// battleStepLeftRightSpeed
				data.battleStepLeftRightSpeed = stream.ReadFloat();

				// battleDamageMoveSpeed
				data.battleDamageMoveSpeed = stream.ReadFloat();

				// battleNameplateViewPosY
				data.battleNameplateViewPosY = stream.ReadFloat();

				// weaponIds
				data.weaponIds = new int[2];
				// As in version 1, exactly two weapon ids with no length prefix.
				for (int j = 0; j < data.weaponIds.Length; j++)
				{
					data.weaponIds[j] = stream.ReadInt();
				}

                // scaleMin
                data.scaleMin = stream.ReadUShort();

                // scaleMax
                data.scaleMax = stream.ReadUShort();

				// individualMins
				data.individualMins = new int[4];
				// individualMaxs
				data.individualMaxs = new int[4];
				// Same interleaving of four minimum and maximum pairs as in version 1.
				for(int j = 0; j < data.individualMins.Length; ++ j )
				{
					data.individualMins[j] = stream.ReadSByte();
					data.individualMaxs[j] = stream.ReadSByte();
				}

				array[i] = data;
			}

			records = array;
		}
	}
}
