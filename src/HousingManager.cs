// Housing state of the field: the room the player is about to enter or is in, its data, and the unlocked housing flags.
using System.Collections.Generic;

namespace Briletro
{
	/// <summary>
	/// StartHousingVisit or StartHousingEdit marks a room change as pending, and
	/// OnRecvEnterRoomEvent ends it and loads the room. Object page events then add blocks, and
	/// Clear drops everything. Only one change can be pending at a time.
	/// </summary>
	public class HousingManager
	{
		private HousingData _housingData = new HousingData();
		// 解放済みのハウジングフラグ (メニューが解放のたびに足していく)
		private List<int> _unlockedList = new List<int>();
		private bool _isActive;
		// 入室を始めてから入室結果が来るまで true
		private bool _isChangeRoom;
		private int _targetCharacterId;
		// 自分の部屋の編集で入室した: 部屋に着いたら編集モードを始める
		private bool _isEditEntry;

		public bool IsActive()
		{
			return _isActive;
		}

		/// <summary>
		/// True only while inside a room and when the given map is the housing map. Either
		/// condition alone gives false.
		/// </summary>
		public bool IsActiveHousingMap(int mapId)
		{
			return _isActive && mapId == MapConstant.MAP_HOUSING;
		}

		/// <summary>
		/// Clear swaps in a new instance, so callers must fetch it again after Clear rather than
		/// keep the old one.
		/// </summary>
		public HousingData GetHousingData()
		{
			return _housingData;
		}

		public List<int> GetUnlockedList()
		{
			return _unlockedList;
		}

		/// <summary>他人の部屋の見学を始める。入室中の切り替えがあれば断る</summary>
		public bool StartHousingVisit(int characterId)
		{
			return StartChangeRoom(characterId, false);
		}

		/// <summary>自分の部屋の編集で入室を始める</summary>
		public bool StartHousingEdit(int characterId)
		{
			return StartChangeRoom(characterId, true);
		}

		/// <summary>編集で入った部屋に着いたとき一度だけ true: 編集する部屋の外装 (壁・床・天井・景観) をここで建てる (マップの切り替えの後)</summary>
		public bool TakeEditEntry()
		{
			// Reading and clearing the flag together makes this return true once per edit entry,
			// and a second call returns false. The previous controller is destroyed before its
			// replacement is built.
			bool isEdit = _isEditEntry;
			_isEditEntry = false;
			if (isEdit)
			{
				_housingData.roomController?.Destroy();
				_housingData.roomController = new HousingRoomController();
				_housingData.roomController.ChangeRoomSize(_housingData.roomId, _housingData.roomSize, GlobalData.masterDatas);
			}
			return isEdit;
		}

		/// <summary>
		/// True while a change started by StartChangeRoom is still waiting for its enter result.
		/// </summary>
		public bool CanChangeRoom()
		{
			return _isChangeRoom;
		}

		private bool StartChangeRoom(int characterId, bool isEdit)
		{
			// A request made while another is pending is refused, so the first request's target
			// and edit flag stay in force.
			if (_isChangeRoom)
			{
				return false;
			}
			_isChangeRoom = true;
			_isEditEntry = isEdit;
			_targetCharacterId = characterId;
			return true;
		}

		/// <summary>入室結果: 入れたら部屋のデータを受けた値で作り直す</summary>
		public void OnRecvEnterRoomEvent(EnterRoomEvent packet)
		{
			// The pending change ends on any reply, entered or not, so after a refusal a new
			// change can start.
			_isChangeRoom = false;
			_isActive = packet.Entered;
			// On refusal or missing room data, the previous housing data is left as it was.
			if (!packet.Entered || packet.RoomData == null)
			{
				return;
			}
			HousingEditRoomParameter room = packet.RoomData;
			_housingData.currentRoomId = room.RoomId;
			// The owner is the character id recorded by StartChangeRoom, not a value taken from
			// the packet.
			_housingData.ownerCharacterId = _targetCharacterId;
			_housingData.isFavorite = packet.IsFavorited;
			_housingData.roomName = room.RoomName ?? string.Empty;
			_housingData.roomId = new HousingRoomId { wallId = room.WallTypeId, floorId = room.FloorTypeId, ceilingId = room.CeilingTypeId, landscapeId = room.LandscapeTypeId };
			_housingData.roomSize = HousingUtility.HousingRoomGradeToSizeFlag(room.RoomGrade);
			_housingData.unlockRoomSize = room.UnlockRoomSizeFlag;
			// Old blocks are destroyed here, before the new room's object pages arrive, because
			// those pages only append.
			DestroyBlocks();
			for (int i = 0; i < _housingData.isPortalLocated.Length; i++)
			{
				_housingData.isPortalLocated[i] = false;
			}
			// 置物のモデルは部屋にいる間読んでおく (編集モードもこれで置く)
			if (_housingData.blockResources == null)
			{
				_housingData.blockResources = new HousingBlockResources();
				_housingData.blockResources.Load(GlobalData.masterDatas);
			}
		}

		/// <summary>部屋の置物 (入室結果の後に頁ごとに届く): 部屋のブロックとして置く</summary>
		public void OnRecvHousingRoomDividedTransEvent(HousingRoomDividedTransEvent packet)
		{
			if (!_isActive || packet.objectList == null)
			{
				return;
			}
			// The grid size comes from the room size set by the enter result, so that result must
			// arrive before any page.
			HousingGridPosition size = new HousingGridPosition(_housingData.roomSize);
			for (int i = 0; i < packet.objectList.Length; i++)
			{
				HousingEditObjectParameter obj = packet.objectList[i];
				// A block's number is the list count before it is added, so numbering continues
				// across pages: a first page of 3 objects gives 0 to 2, and the next page starts
				// at 3.
				HousingBlock block = new HousingBlock(_housingData.blockResources, obj.ObjectMstId, GlobalData.masterDatas.masterHousingObjectData.GetById(obj.ObjectMstId),
					_housingData.instancedBlockList.Count, HousingUtility.GRID_WORLD_POSITION, size, HousingBlock.GameMode.Visit);
				block.SetGridPosition(HousingUtility.ObjPosNumberToGridPosition(obj.ObjPosNumber, size));
				block.SetRotation(obj.RotY);
				HousingUtility.AdjustValuePacketToBlock(obj.AdjustList, out int x, out int y, out int z);
				block.SetAdjustValue(x, y, z);
				block.SetFallOfFlag(obj.EnableFallOff);
				// This only starts the build. Update finishes blocks whose models were still
				// loading.
				block.StartInstantiate();
				_housingData.instancedBlockList.Add(block);
			}
		}

		/// <summary>部屋に着いたとき (部屋のマップの表の後): ギミックを持つ置物 (NPC など) をそのギミックのキャラクターにして置物の場所に置く
		/// (話しかけるとハウジングのスクリプト)</summary>
		public void CreateRoomCharacters(CharacterManager characterManager, MasterMapGimmickData gimmickData, FieldMessageResource messageResource)
		{
			// Index i plus one is passed, so the first block gets 1. Blocks without master data,
			// or whose gimmick id has no entry, get no character.
			for (int i = 0; i < _housingData.instancedBlockList.Count; i++)
			{
				HousingBlock block = _housingData.instancedBlockList[i];
				MapGimmickData gimmick = block.masterData != null ? gimmickData.GetById(block.masterData.gimmickId) : null;
				if (gimmick != null)
				{
					// rotY counts quarter turns around Y, so rotY 3 gives 270 degrees.
					characterManager.AddHousingGimmick(i + 1, block.CalcActivatedWorldPosition(), new UnityEngine.Vector3(0f, 90f * block.rotY, 0f), gimmick, messageResource);
				}
			}
		}

		/// <summary>部屋にいる間毎フレーム: 読み込み中だった置物のモデルを建てる</summary>
		public void Update()
		{
			if (_housingData.blockResources == null)
			{
				return;
			}
			// Resources advance before the blocks, so a model that finished loading this frame can
			// be built in the same frame.
			_housingData.blockResources.Update();
			for (int i = 0; i < _housingData.instancedBlockList.Count; i++)
			{
				_housingData.instancedBlockList[i].Update();
			}
		}

		private void DestroyBlocks()
		{
			for (int i = 0; i < _housingData.instancedBlockList.Count; i++)
			{
				_housingData.instancedBlockList[i].Destroy();
			}
			_housingData.instancedBlockList.Clear();
		}

		public void OnRecvHousingFlagListEvent(HousingFlagListEvent packet)
		{
			// The list is replaced, not merged. A null list leaves it empty.
			_unlockedList.Clear();
			if (packet.FlagList != null)
			{
				_unlockedList.AddRange(packet.FlagList);
			}
		}

		/// <summary>ハウジングの外へ出たとき</summary>
		public void Clear()
		{
			// The controller, blocks and block resources are released first. Then every flag
			// returns to idle and a fresh HousingData replaces the old one.
			_housingData.roomController?.Destroy();
			DestroyBlocks();
			_housingData.blockResources?.Destroy();
			_isActive = false;
			_isChangeRoom = false;
			_isEditEntry = false;
			_targetCharacterId = 0;
			_housingData = new HousingData();
		}
	}
}
