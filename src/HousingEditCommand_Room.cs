/*
 * Shared base for room commands that holds the general parameter object and applies name, exterior
 * and size changes to the housing data and the scene. A size change runs in a fixed order: resize
 * the edit collider, rebuild the edit checker's occupation from every block, shift and clamp the
 * base grid position and height slider, cap the camera focus, then move the characters back to the
 * grid origin.
 */
using UnityEngine;

namespace Briletro
{
	public abstract class HousingEditCommand_Room
	{
		private HousingGeneralParameter		_generalParameter;

		public HousingEditCommand_Room( HousingGeneralParameter generalParam )
		{
			_generalParameter = generalParam;
		}

		protected void ChangeRoomName(string roomName)
		{
			_generalParameter.housingData.roomName = roomName;
			_generalParameter.uiRoomName.SetRoomName(roomName);
		} 

		/// <summary>
		/// Only parts whose id differs from the stored roomId are rebuilt, and the stored id is
		/// overwritten last because the comparisons read it.
		/// </summary>
		protected void ChangeExterior(HousingRoomId roomId)
		{
			if( roomId.wallId != _generalParameter.housingData.roomId.wallId )
			{
				_generalParameter.housingData.roomController.ChangeWall( roomId.wallId, _generalParameter.masterDatas );
			}
		
			if( roomId.floorId != _generalParameter.housingData.roomId.floorId )
			{
				_generalParameter.housingData.roomController.ChangeFloor( roomId.floorId, _generalParameter.masterDatas );
			}

			if( roomId.ceilingId != _generalParameter.housingData.roomId.ceilingId )
			{
				_generalParameter.housingData.roomController.ChangeCeiling( roomId.ceilingId, _generalParameter.masterDatas );
			}

			if( roomId.landscapeId != _generalParameter.housingData.roomId.landscapeId )
			{
				_generalParameter.housingData.roomController.ChangeLandscape( roomId.landscapeId, _generalParameter.masterDatas );
			}

			_generalParameter.housingData.roomId = roomId;
		}

		protected void ChangeExteriorSize(HousingRoomSizeFlag roomSizeFlag)
		{
			_generalParameter.housingData.roomController.ChangeRoomSize(_generalParameter.housingData.roomId, roomSizeFlag, _generalParameter.masterDatas);
			_generalParameter.housingData.roomSize = roomSizeFlag;
		}

		protected void ChangeRoomSize(HousingRoomSizeFlag newRoomSizeFlag, HousingRoomSizeFlag oldRoomSizeFlag)
		{
			var				newGridMaxPos = new HousingGridPosition(newRoomSizeFlag);
			var				oldGridMaxPos = new HousingGridPosition(oldRoomSizeFlag);

			_generalParameter.editCollider.ChangeGridNum( newGridMaxPos.X, newGridMaxPos.Y, newGridMaxPos.Z );

			ApplyOccupation( newGridMaxPos );
			ApplyGridPosition( newGridMaxPos, oldGridMaxPos );
			ApplyCameraFocus( newGridMaxPos );
			ResetCharacterPosition();
		}

		private void ApplyOccupation( HousingGridPosition gridMaxPos )
		{
			var				editChecker = _generalParameter.editChecker;

			// The checker is resized before blocks are re-registered, so every block is placed in
			// a grid of the new size.
			editChecker.ChangeGridNum( gridMaxPos.X, gridMaxPos.Y, gridMaxPos.Z );
			var				itr = _generalParameter.dicBlockInstance.GetEnumerator();

			while( itr.MoveNext() )
			{
				var				blockNumber = itr.Current.Key;
				var				blockInstance = itr.Current.Value;
				blockInstance.ChangeGridMaxPosition( gridMaxPos );
				editChecker.SetEditObject( blockNumber, blockInstance.gridPos, blockInstance.CalcRotateShape() );
			}
		}

		private void ApplyGridPosition( HousingGridPosition newGridMaxPos, HousingGridPosition oldGridMaxPos )
		{
			// Recenters by half the size change in X and Z, with Y left unshifted. For example,
			// growing X from 10 to 16 shifts base X by 3, and each axis is then clamped to
			// 0..max-1.
			var			adjustPos = new HousingGridPosition( ( newGridMaxPos.X - oldGridMaxPos.X ) / 2, 0, ( newGridMaxPos.Z - oldGridMaxPos.Z ) / 2 );
			var			newGridPos = _generalParameter.baseGridPos + adjustPos;

			_generalParameter.baseGridPos.X = Mathf.Clamp( newGridPos.X, 0, newGridMaxPos.X - 1 );
			_generalParameter.baseGridPos.Y = Mathf.Clamp( newGridPos.Y, 0, newGridMaxPos.Y - 1 );
			_generalParameter.baseGridPos.Z = Mathf.Clamp( newGridPos.Z, 0, newGridMaxPos.Z - 1 );

			var			editFloor = 0;
			var			maxFloor = 0;

			// Picks the axis that the height slider controls, based on the grid type.
			switch( _generalParameter.gridType )
			{
				case	HousingEditGridType.Y :
				{
					maxFloor = newGridMaxPos.Y;
					editFloor = _generalParameter.baseGridPos.Y;
					break;
				}

				case	HousingEditGridType.Z :
				{
					maxFloor = newGridMaxPos.Z;
					editFloor = _generalParameter.baseGridPos.Z;
					break;
				}

				case	HousingEditGridType.X :
				{
					maxFloor = newGridMaxPos.X;
					editFloor = _generalParameter.baseGridPos.X;
					break;
				}
			}

			// Because the base position was clamped to maxFloor - 1 just above, editFloor is
			// normally below maxFloor, so this branch, which sets the max before the value, is the
			// usual one.
			if( maxFloor > editFloor )
			{
				_generalParameter.housingMenu.heightSlider.SetMax( maxFloor - 1 );
				_generalParameter.housingMenu.heightSlider.SetValue( editFloor );
			}
			else
			{
				_generalParameter.housingMenu.heightSlider.SetValue( editFloor );
				_generalParameter.housingMenu.heightSlider.SetMax( maxFloor - 1 );
			}
		}

		private void ApplyCameraFocus( HousingGridPosition gridMaxPos )
		{
			// Caps the camera focus at half the room in X and Z and the full height in Y, scaling
			// each cell count by 0.6. For example, X=10 gives 10*0.6*0.5 = 3.
			var				maxFocus = new Vector3( gridMaxPos.X * 0.6f * 0.5f, gridMaxPos.Y * 0.6f, gridMaxPos.Z * 0.6f * 0.5f );

			_generalParameter.Camera.SetMaxFocusPosition( maxFocus );
		}

		private void ResetCharacterPosition()
		{
			var				leaderCharacter = _generalParameter.characterManager.GetLeaderCharacter();

			leaderCharacter.Position = HousingUtility.GRID_WORLD_POSITION;

			// A partner may be absent, so only the partner is null-checked.
			var				partner = _generalParameter.characterManager.GetPartner();

			if( partner != null )
			{
				partner.Position = HousingUtility.GRID_WORLD_POSITION;
			}
		}
	}
}
