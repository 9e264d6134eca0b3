// The housing edit mode's shared state: built once by HousingEditModeMain and read and written by every edit state and command.
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// Holds only references and values and has no behavior. Fields other than blueprintResource,
	/// selectedGrid and gridType start at their defaults and must be filled before any edit state
	/// reads them.
	/// </summary>
	public class HousingGeneralParameter
	{
		public FieldMain fieldMain;
		public FieldContext fieldContext;
		public CharacterManager characterManager;
		public LegacyUICreator uiCreator;
		public FieldMessageResource fieldMessage;
		public MasterDatas masterDatas;
		public UserData userData;
		public UICanvas uiCanvas;
		public UIControllableObserver uiObserver;

		public HousingData housingData;
		public string roomNameBeforeSave;
		public HousingRoomSizeFlag roomSizeBeforeSave;
		public HousingRoomId roomIdBeforeSave;
		public List<int> listUnlocked;
		public HousingBlockItemData[] aHousingInventoryItem;

		public HousingEditChecker editChecker;
		public HousingEditCollider editCollider;
		public CameraHousingEdit Camera;
		public CursorController cursorController;
		public HousingSelectedGridEffect selectedGridEffect;
		/// <summary>
		/// Created together with the object, so blueprintResource exists before any other field is
		/// filled.
		/// </summary>
		public HousingRoomBlueprintResources blueprintResource = new HousingRoomBlueprintResources();

		public LegacyUIHousingMenu housingMenu;
		public LegacyUIHousingRoomName uiRoomName;
		public LegacyUIHousingGesture gesture;

		public Vector3 gridWorldPosition;
		public HousingGridPosition baseGridPos;
		/// <summary>
		/// selectedGrid starts at HousingGridPosition.invalidPosition, so no cell counts as
		/// selected until one is picked. gridType starts on Y.
		/// </summary>
		public HousingGridPosition selectedGrid = HousingGridPosition.invalidPosition;
		public HousingEditGridType gridType = HousingEditGridType.Y;
		public bool gridCulling;
		public HousingEditModeMain.EditLocateMode locateMode;

		/// <summary>Every placed block by its management number; blockCounter gives the next number.</summary>
		public Dictionary<int, HousingBlock> dicBlockInstance;
		public int blockCounter;
		public Dictionary<int, HousingEditObjectData> exEditObjects;
		public Dictionary<int, int> dicLocatedBlockType;
		public Dictionary<int, int> dicLocatedFurnitureType;
		public Dictionary<int, int> dicLocatedNpcType;
		public int currentLocateNumBlock;
		public int currentLocateNumFurniture;
		public int currentLocateNumNpc;

		public UIHousingBlockData selectedBlockData;
		public HousingBlock tempBlock;
		public int blockRotationY;
	}
}
