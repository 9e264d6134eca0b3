/*
 * Base for the block edit commands; all of them change the shared HousingGeneralParameter.
 * CreateBlock builds a HousingBlock, places it, hides it under grid culling, and registers it in
 * the instance dictionary. It then marks its grid cells, raises the counts, updates the counter
 * text and lowers the inventory stack. DeleteBlock reverses each of these steps. The block number
 * is the key in both the dictionary and the edit checker, where -1 marks cells as free.
 */
using System.Collections.Generic;

namespace Briletro
{
	public abstract class HousingEditCommand_Block
	{
		private HousingGeneralParameter _generalParameter;

		public HousingEditCommand_Block( HousingGeneralParameter generalParam )
		{
			_generalParameter = generalParam;
		}

		protected HousingBlock CreateBlock( int objectId, int blockNumber, HousingGridPosition gridPos, int rotY )
		{
			HousingGridPosition roomSize = new HousingGridPosition( _generalParameter.housingData.roomSize );
			HousingObjectData master = _generalParameter.masterDatas.masterHousingObjectData.GetById( objectId );
			
			HousingBlock block = new HousingBlock(
				_generalParameter.housingData.blockResources,
				objectId,
				master,
				blockNumber,
				_generalParameter.gridWorldPosition,
				roomSize,
				HousingBlock.GameMode.Edit
			);
			block.SetGridPosition( gridPos );
			block.SetRotation( rotY );

			// Grid position and rotation are set before StartInstantiate is called.
			block.StartInstantiate();

			// 現在のグリッド位置の下にないオブジェクトは非表示
			if ( _generalParameter.gridCulling )
			{
				// Starts as true, so with a grid type outside the three the block stays shown.
				// Otherwise a block is shown only when its coordinate on the active axis is at or
				// below the base grid position. For example, with Y and a base Y of 2, blocks at Y
				// 0 to 2 are shown and a block at Y 3 is hidden.
				bool visible = true;

				switch ( _generalParameter.gridType )
				{
					case HousingEditGridType.Y:
						visible = gridPos.Y <= _generalParameter.baseGridPos.Y;
						break;
					case HousingEditGridType.Z:
						visible = gridPos.Z <= _generalParameter.baseGridPos.Z;
						break;
					case HousingEditGridType.X:
						visible = gridPos.X <= _generalParameter.baseGridPos.X;
						break;
				}

				block.SetActive( visible );
			}

			// Block numbers must be unique: Dictionary.Add throws if the number is already
			// registered.
			_generalParameter.dicBlockInstance.Add( blockNumber, block );

			OccupyGrid( block, blockNumber );

			IncreaseLocateNum( master );

			return block;
		}

		/// <summary>
		/// Restores a block from exported data, then applies the adjust offsets and fall-off flag,
		/// which the first overload does not set.
		/// </summary>
		protected void CreateBlock( int blockNumber, HousingEditObjectData editObjectData )
		{
			HousingBlock block = CreateBlock( editObjectData.objId, blockNumber, editObjectData.gridPos, editObjectData.rotY );
			block.SetAdjustValue( editObjectData.adjustX, editObjectData.adjustY, editObjectData.adjustZ );
			block.SetFallOfFlag( editObjectData.enableFallOff );
		}

		/// <summary>
		/// Returns null when the number is not registered. Callers treat null as nothing to do.
		/// </summary>
		protected HousingBlock FindBlock( int blockNumber )
		{  
			HousingBlock block;
			if ( _generalParameter.dicBlockInstance.TryGetValue( blockNumber, out block ) == false ) { return null; }

			return block;
		}

		/// <summary>
		/// The counts are lowered while the master data is still reachable. The cells are then
		/// freed with -1, the entry is removed from the dictionary, and the block is destroyed. An
		/// unknown number does nothing.
		/// </summary>
		protected void DeleteBlock( int blockNumber )
		{
			HousingBlock block = FindBlock( blockNumber );
			if ( block != null )
			{
				DecreaseLocateNum( block.masterData );

				OccupyGrid( block, -1 );
				_generalParameter.dicBlockInstance.Remove( blockNumber );

				block.Destroy();
				block = null;
			}
		}

		/// <summary>
		/// Writes the number into every cell of the block's current rotated shape. To free the old
		/// cells, it must therefore be called before the position changes.
		/// </summary>
		protected void OccupyGrid( HousingBlock block, int blockNumber )
		{
			_generalParameter.editChecker.SetEditObject( blockNumber, block.gridPos, block.CalcRotateShape() );
		}

		/// <summary>
		/// For a category other than Block, Furniture or Npc, the totals and the per-type tally are
		/// skipped, but the counter refresh and stack change still run. The per-type dictionary
		/// maps a master id to how many of it are placed, and the first placement adds the key with
		/// a count of 1.
		/// </summary>
		private void IncreaseLocateNum( HousingObjectData master )
		{
			HousingObjectCategory category = master.category;
			Dictionary< int, int > dicLocatedType = null;

			switch ( category )
			{
				case HousingObjectCategory.Block:
					++_generalParameter.currentLocateNumBlock;
					dicLocatedType = _generalParameter.dicLocatedBlockType;
					break;
				case HousingObjectCategory.Furniture:
					++_generalParameter.currentLocateNumFurniture;
					dicLocatedType = _generalParameter.dicLocatedFurnitureType;
					break;
				case HousingObjectCategory.Npc:
					++_generalParameter.currentLocateNumNpc;
					dicLocatedType = _generalParameter.dicLocatedNpcType;
					break;
			}

			if ( dicLocatedType != null )
			{
				int masterId = master.id;

				if ( dicLocatedType.ContainsKey( masterId ) == false )
				{
					dicLocatedType.Add( masterId, 1 );
				}
				else
				{
					dicLocatedType[ masterId ] += 1;
				}
			}

			// カウンター表示更新
			RefleshLocateCounter( category );

			// ストック数減算
			AddBlockStack( master.id, -1 );
		}

		/// <summary>
		/// A key whose count falls to zero is removed, so the dictionary's Count stays the number
		/// of distinct types placed.
		/// </summary>
		private void DecreaseLocateNum( HousingObjectData master )
		{
			HousingObjectCategory category = master.category;
			Dictionary< int, int > dicLocatedType = null;

			switch ( category )
			{
				case HousingObjectCategory.Block:
					--_generalParameter.currentLocateNumBlock;
					dicLocatedType = _generalParameter.dicLocatedBlockType;
					break;
				case HousingObjectCategory.Furniture:
					--_generalParameter.currentLocateNumFurniture;
					dicLocatedType = _generalParameter.dicLocatedFurnitureType;
					break;
				case HousingObjectCategory.Npc:
					--_generalParameter.currentLocateNumNpc;
					dicLocatedType = _generalParameter.dicLocatedNpcType;
					break;
			}

			if ( dicLocatedType != null )
			{
				int masterId = master.id;

				if ( dicLocatedType.ContainsKey( masterId ) )
				{
					int value = --dicLocatedType[ masterId ];
					if ( value <= 0 ) { dicLocatedType.Remove( masterId ); }
				}
			}

			// カウンター表示更新
			RefleshLocateCounter( category );

			// ストック数加算
			AddBlockStack( master.id, 1 );
		}

		/// <summary>
		/// Negative when the id is below the entry's object id, zero on a match. The binary search
		/// relies on the inventory array being ordered by object id.
		/// </summary>
		private static int CompareHousingBlockItemData( int id, HousingBlockItemData data )
		{
			return id - data.objData.id;
		}

		private void AddBlockStack( int objectId, int addStack )
		{
			HousingBlockItemData[] aHousingInventoryItem = _generalParameter.aHousingInventoryItem;

			int index = SortHelper.BinarySearch( aHousingInventoryItem, 0, aHousingInventoryItem.Length, objectId, CompareHousingBlockItemData );
			// An id that is not in the inventory leaves everything unchanged.
			if ( index >= 0 )
			{
				HousingBlockItemData inventoryItemData = aHousingInventoryItem[ index ];
				inventoryItemData.stack += addStack;

				// メニューに表示されてる場合
				if ( _generalParameter.selectedBlockData != null )
				{
					// The menu button is updated only when the selected block is this same object.
					if ( _generalParameter.selectedBlockData.blockItemData.objData.id == objectId )
					{
						_generalParameter.housingMenu.currentBlockButton.SetItemStack( inventoryItemData.stack );
					}
				}
			}
		}

		/// <summary>
		/// Shows the number of distinct types and the total placed for the category. A category
		/// outside the three sends 0 and 0.
		/// </summary>
		private void RefleshLocateCounter( HousingObjectCategory category )
		{
			int currnetLocateNum = 0;
			int locatedTypeNum = 0;

			switch ( category )
			{
				case HousingObjectCategory.Block:
					currnetLocateNum = _generalParameter.currentLocateNumBlock;
					locatedTypeNum = _generalParameter.dicLocatedBlockType.Count;
					break;
				case HousingObjectCategory.Furniture:
					currnetLocateNum = _generalParameter.currentLocateNumFurniture;
					locatedTypeNum = _generalParameter.dicLocatedFurnitureType.Count;
					break;
				case HousingObjectCategory.Npc:
					currnetLocateNum = _generalParameter.currentLocateNumNpc;
					locatedTypeNum = _generalParameter.dicLocatedNpcType.Count;
					break;
			}

			_generalParameter.housingMenu.locateCounterMenu.SetText( category, locatedTypeNum, currnetLocateNum );
		}
	}
}
