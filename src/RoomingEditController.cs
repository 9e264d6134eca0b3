/*
 * Coordinates the room-layout editing screen. It holds the editor, palette, auxiliary, setting and
 * selection windows together with the layout and unlock data, and routes requests from them either
 * to the layout model or to the owning menu. Edit operations are tracked on a stack of frames.
 * BeginEditOperation pushes a frame and a title-button hook, and FinishEditOperation removes both,
 * so the two calls must be paired. Room edits are staged in a scratch entry under TmpRoomId in the
 * layout dictionary, then copied into real slots or sent to the owner as server requests.
 * RoomingEditData wraps a RoomParameter and treats a room as empty while its unique id is 0.
 */
using System;
using System.Collections.Generic;

namespace Briletro
{//namespace Briletro
	/// <summary>
	/// Holds no room data of its own: lookups and edits go through Layout, window changes go
	/// through the window objects, and server requests go through Owner.
	/// </summary>
	public		class		RoomingEditController
	{//class RoomingEditController

		/// <summary>
		/// One frame of the operation stack. It records the windows that are visible while the
		/// operation is on top, the hook pushed onto the owner's title button, and the tool
		/// operator that onPointerUpSideMenuTitleButton cancels.
		/// </summary>
		private		class		Flame
		{
			public		RoomingEditTarget				_targets;
			public		RoomingUtility.FookHandler		_fook;
			public		HousingRoomToolOperator			_operator;

			public		Flame(	HousingRoomToolOperator toolOpe, RoomingEditTarget targets, RoomingUtility.FookHandler fook	)
			{
				_targets	= targets;
				_fook		= fook;
				_operator	= toolOpe;
			}
		}

		/// <summary>
		/// Stores every collaborator, then creates the stack with a base frame that has no
		/// operator, no open windows and no hook. Because that frame sits at the bottom, Peek in
		/// manageTargetWindow and BeginEditOperation has a frame to read before any operation has
		/// begun.
		/// </summary>
		public		RoomingEditController(
											HousingMenuMain				owner,
											HousingManager				housing,
											LegacyUIRoomingEditMain		editor,
											LegacyUIRoomingEditPalette	palette,
											LegacyUIRoomingEditAuxiliary	auxiliary,
											LegacyUIRoomingEditSetting	setting,
											LegacyUIRoomingEditSelection	selection,
											RoomingRoomLayout			layout,
											RoomingUnlockHolder			unlock,
											LegacyUIRoomingLockMenu		inLockMenu,
											LegacyUIRoomingPopup			popup,
											MasterDatas					inMasterDatas,
											UserData						inUserData
										)
		{
			Owner		= owner;
			Housing		= housing;
			Editor		= editor;
			Palette		= palette;
			Auxiliary		= auxiliary;
			Setting		= setting;
			Selection		= selection;
			Layout		= layout;
			Unlock		= unlock;
			lockMenu		= inLockMenu;
			Popup			= popup;

			masterDatas		= inMasterDatas;
			userData		= inUserData;

			/*
			 * 起動処理
			 */
			Opes			= new RoomingUtility.Stack<Flame>(4);

			/*
			 * システムスタックを初期化
			 */
			Opes.Push(
						new Flame(
									null,
									RoomingEditTarget.None,
									null
								)
					 );
		}

		/// <summary>
		/// Layout dictionary key of the scratch room. PrepareRoomDetailForTemporary writes it; the
		/// Setting and Selection windows, SetEntrance and the Request methods read it.
		/// </summary>
		public		int				TmpRoomId					{ get { return LegacyUIRoomingEditMain.TmpRoomId; }			}

		public		int				FocusRoomId					{ get { return Editor.FocusRoomId;						}			}
		public		int				ExpandCount					{ get { return Layout.ExpandCount;						}			}

		public		readonly		HousingMenuMain				Owner;
		public		readonly		HousingManager				Housing;
		public		readonly		LegacyUIRoomingEditMain		Editor;
		public		readonly		LegacyUIRoomingEditPalette	Palette;
		public		readonly		LegacyUIRoomingEditAuxiliary	Auxiliary;
		public		readonly		LegacyUIRoomingEditSetting	Setting;
		public		readonly		LegacyUIRoomingEditSelection	Selection;
		

		/// <summary>
		/// Top frame is the active operation; its _targets is the window set manageTargetWindow
		/// compares against.
		/// </summary>
		private		readonly	RoomingUtility.Stack<Flame>	Opes;
		private		readonly	RoomingRoomLayout			Layout;

		public		readonly		RoomingUnlockHolder			Unlock;
		public		readonly		LegacyUIRoomingLockMenu		lockMenu;
		public		readonly		LegacyUIRoomingPopup			Popup;

		private			MasterDatas					masterDatas;
		private			UserData						userData;
		/// <summary>
		/// Unlock sequence taken from master data; roomOpenListIndex marks the last entry already
		/// unlocked and only moves forward through UnlockRoomOpen.
		/// </summary>
		private			List<HousingRoomUnlockElem>	roomOpenList;
		private			int							roomOpenListIndex;

		/// <summary>
		/// Room filters passed to Layout.FindRoomDetail and FindRoomCount. An empty room is one
		/// whose unique id is 0, so this filter selects exactly the unoccupied slots.
		/// </summary>
		static	readonly	RoomingUtility.DetailContitionClbk	isUnremovalRoom		= detail => detail.IsEmpty;
		/// <summary>
		/// Matches slots that are empty, already flagged as entrance, or above floor 1; the same
		/// test is used for isNgEntrance.
		/// </summary>
		static	readonly	RoomingUtility.DetailContitionClbk	isEmptyRoom			= detail => detail.IsEmpty || detail.Entrance || detail.Floor > 1;
		static	readonly	RoomingUtility.DetailContitionClbk	isFullRoom				= detail => !detail.IsEmpty;
		static	readonly	RoomingUtility.DetailContitionClbk	isNgEntrance			= detail => detail.IsEmpty || detail.Entrance || detail.Floor > 1;
		/// <summary>
		/// Only an occupied floor-1 entrance passes here, while isEntranceRoom below accepts an
		/// entrance on any floor.
		/// </summary>
		static	readonly	RoomingUtility.DetailContitionClbk	isEntrance				= detail => !detail.IsEmpty && detail.Entrance && detail.Floor == 1;
		static	readonly	RoomingUtility.DetailContitionClbk	isNotFloor1			= detail => detail.Floor != 1;
		static	readonly	RoomingUtility.DetailContitionClbk	isNormalRoom			= detail => !detail.IsEmpty && !detail.Entrance;
		static	readonly	RoomingUtility.DetailContitionClbk	isEntranceRoom		= detail => !detail.IsEmpty && detail.Entrance;
		/*
		 * ウインドウ管理
		 */

		private				void				manageTargetWindow(							RoomingEditTarget						targets										)
		{
			// Window sets are bit flags. Diffing them against the top frame starts only the
			// animations whose state actually changes, so windows that stay open are not replayed.
			Flame	cur		= Opes.Peek();

			// Closes the windows that are open now but not requested. Example: current
			// Editor|Pallete with targets Editor|Aux gives Pallete.
			RoomingEditTarget	closes			= cur._targets & ~targets;
			if ( (closes & RoomingEditTarget.Editor) != 0 )
			{
				Editor.StartCloseAnimation();
			}
			if ( (closes & RoomingEditTarget.Pallete) != 0 )
			{
				Palette.StartCloseAnimation();
			}
			if ( (closes & RoomingEditTarget.Setting) != 0 )
			{
				Setting.StartCloseAnimation();
			}
			if ( (closes & RoomingEditTarget.Selection) != 0 )
			{
				Selection.StartCloseAnimation();
			}
			if ( (closes & RoomingEditTarget.Aux) != 0 )
			{
				Auxiliary.StartCloseAnimation();
			}

			// & binds tighter than ^, so this is (current & targets) ^ targets, meaning requested
			// windows not already open; in the same example that is Aux.
			RoomingEditTarget	opens			= cur._targets & targets ^ targets;
			if ( (opens & RoomingEditTarget.Editor) != 0 )
			{
				Editor.StartOpenAnimation();
			}
			if ( (opens & RoomingEditTarget.Pallete) != 0 )
			{
				// Each window is filled before its open animation. The palette shows the focused
				// room, while setting and selection show the scratch room; either fill is skipped
				// when no detail is found.
				RoomingEditData	detail	= Layout.FindRoomDetail(Editor.FocusRoomId);
				if ( detail != null )
				{
					Palette.ApplyToUIRoomProperty(detail);
				}
				Palette.StartOpenAnimation();
			}
			if ( (opens & RoomingEditTarget.Setting) != 0 )
			{
				RoomingEditData	detail	= Layout.FindRoomDetail(TmpRoomId);
				if ( detail != null )
				{
					Setting.ApplyToUI(detail, masterDatas);
				}
				Setting.StartOpenAnimation();
			}
			if ( (opens & RoomingEditTarget.Selection) != 0 )
			{
				RoomingEditData	detail	= Layout.FindRoomDetail(TmpRoomId);
				if ( detail != null )
				{
					Selection.ApplyToUI(detail, masterDatas);
				}
				Selection.StartOpenAnimation();
				
				// After the selection list is filled, the auxiliary text shows the description of
				// the focused choice item, but only when that item is a ChoiceItem.
				LegacyUIRoomingViewItemMisc.ChoiceItem	choiceItem	= Selection[Selection.FocusListId].GetItem(Selection.FocusItemNo) as LegacyUIRoomingViewItemMisc.ChoiceItem;
				if ( choiceItem != null )
				{
					SetChoiceItemComment(choiceItem);
				}
			}
			if ( (opens & RoomingEditTarget.Aux) != 0 )
			{
				Auxiliary.StartOpenAnimation();
			}

			// Saved so the next call diffs against the set that is now open.
			cur._targets	= targets;
		}

		/// <summary>
		/// Public form that switches windows for the current top frame without pushing or popping
		/// an operation.
		/// </summary>
		public		void		ManageTargetWindow(															RoomingEditTarget		targets									)
		{
			manageTargetWindow(targets);

			Flame	cur		= Opes.Peek();
			cur._targets	= targets;
		}
		
		public		bool		CanExpandRoomCapacity(																								)			{ return CanExpandRoomCapacity(1); }
		/// <summary>
		/// True while the expand table has an entry at ExpandCount + expandLevel. Example: table
		/// length 4 and count 2 give true for level 1 (3 &lt; 4) and false for level 2.
		/// </summary>
		public		bool		CanExpandRoomCapacity(														int expandLevel						)
		{
			return ExpandCount + expandLevel < Unlock.RoomExpands.Table.Length;
		}
				
		/// <summary>
		/// Zero or negative levels return at once; StartupRoomingEditor relies on this when its
		/// difference is not positive. The target index must be below the table length, which
		/// CanExpandRoomCapacity tests.
		/// </summary>
		public		void		ExpandRoomCapacity(														int expandLevel						)
		{
			if ( expandLevel <= 0 )
			{
				return;
			}

			RoomingUnlockHolder.IExpandSetting	srcDetail	= Unlock.RoomExpands.Table[Layout.ExpandCount];
			RoomingUnlockHolder.IExpandSetting	dstDetail	= Unlock.RoomExpands.Table[Layout.ExpandCount + expandLevel];

			// The layout gets the settings for the current and target levels, plus the editor's
			// room-icon pointer handler for the icons it creates.
			Layout.ExpandRoomCapacity(
										srcDetail,
										dstDetail,
										expandLevel,
										Editor.onPointerUpRoomIcon
									);
		}

		/// <summary>
		/// UnlockRoomExpand reads ExpandCount after the expansion call, so it records against
		/// whatever count the layout reports at that point.
		/// </summary>
		public		void		ExpandAndUnlockRoomCapacity(													int unlockId						)
		{
			ExpandRoomCapacity(1);
			UnlockRoomExpand(unlockId);
		}

		/// <summary>
		/// offset is relative to the current level: 0 gives the active setting, 1 the next.
		/// </summary>
		public		RoomingUnlockHolder.IExpandSetting	GetRoomExpandDetail(										int offset							)
		{
			return Unlock.RoomExpands.Table[ExpandCount + offset];
		}

		/// <summary>
		/// Needs SetupRoomUnlockList to have run, since that fills roomOpenList.
		/// </summary>
		public		HousingRoomUnlockElem	GetCurrentRoomOpenData(																									)
		{
			return roomOpenList[roomOpenListIndex];
		}

		/// <summary>
		/// Null once the current entry is the last one.
		/// </summary>
		public		HousingRoomUnlockElem	GetNextRoomOpenData(																									)
		{
			if ( roomOpenListIndex + 1 < roomOpenList.Count )
			{
				return roomOpenList[roomOpenListIndex + 1];
			}
			return null;
		}
		
		public		int				GetRoomMaxPossesion(																		)
		{
			return GetRoomExpandDetail(0).RetainNum;
		}

		/// <summary>
		/// Advances only when id matches the next entry. Unlocks are taken strictly in list order,
		/// and repeated or out-of-order ids are ignored.
		/// </summary>
		public		void			UnlockRoomOpen(																					int id				)
		{
			HousingRoomUnlockElem	nextUnlockData	= GetNextRoomOpenData();
			if ( nextUnlockData != null && nextUnlockData.unlockData.id == id )
			{
				roomOpenListIndex++;
			}
		}

		private		bool				fookSideMenuTitleButton(							RoomingUtility.FookHandler	fook						)
		{
			Owner.PushFookMenuTitleButton(fook);
			return true;
		}

		/// <summary>
		/// Pops whatever hook is on top of the owner; the argument does not choose which, so pops
		/// must mirror the pushes in BeginEditOperation.
		/// </summary>
		private		bool				unfookSideMenuTitleButton(							RoomingUtility.FookHandler		fook					)
		{
			RoomingUtility.FookHandler	fookDescription	= Owner.PopFookMenuTitleButton();
			return true;
		}

		/// <summary>
		/// Pressing the side-menu title button during an operation cancels the tool operator of the
		/// top frame.
		/// </summary>
		private		bool				onPointerUpSideMenuTitleButton(						object						sender,
																									object						param					)
		{
			Opes.Peek()._operator.Cancel(null);
			return true;
		}

		public		void				LockMenuTitleButton()
		{
			Owner.SetFookMenuTitleButtonBlock(true);
		}

		public		void				UnlockMenuTitleButton()
		{
			Owner.SetFookMenuTitleButtonBlock(false);
		}

		/*
		 * インターフェース
		 */

		private		void					SetupRoomUnlockList()
		{
			// Scans the whole list and keeps the last index whose id is unlocked. With entries A,
			// B, C and A, B unlocked, the index is 1; with none unlocked it stays 0.
			List<int>	unlockedList	= Housing.GetUnlockedList();
			roomOpenList				= masterDatas.masterHousingRoomUnlockData.recordLists[10];
			roomOpenListIndex			= 0;
			for ( int i = 0, I = roomOpenList.Count; i < I; ++i )
			{
				HousingRoomUnlockElem	data	= roomOpenList[i];
				if ( unlockedList.Contains(data.unlockData.id) )
				{
					roomOpenListIndex	= i;
				}
			}
		}

		/// <summary>
		/// Uses the tool currently focused in the palette.
		/// </summary>
		public		void				BeginEditOperation(					HousingRoomToolOperator							toolOpe,
																									RoomingEditTarget								targets				)
		{
			LegacyUIRoomingEditPalette.ToolId	toolId	= Palette.FocusToolId;
			BeginEditOperation(toolOpe, toolId, targets);
		}

		public		void				BeginEditOperation(					HousingRoomToolOperator						toolOpe,
																									LegacyUIRoomingEditPalette.ToolId				toolId,
																									RoomingEditTarget							targets					)
		{
			// Hook built from the tool id and its operator title, with
			// onPointerUpSideMenuTitleButton as the press handler.
			RoomingUtility.FookHandler	fook																= new RoomingUtility.FookHandler(
																																 (int)toolId,
																																 Palette.GetToolOperator(toolId).Title,
			                                                                                                                     onPointerUpSideMenuTitleButton
																											);
			fookSideMenuTitleButton(fook);
			// The new frame starts with the current window set, so manageTargetWindow diffs
			// against what is really on screen and then records the new set on this frame.
			Opes.Push(new Flame(toolOpe, Opes.Peek()._targets, fook));
			manageTargetWindow(targets);
		}
		
		/// <summary>
		/// Windows are switched while the operation's frame is still on top, then the frame is
		/// popped. The frame below keeps the set it had when the operation began, so targets should
		/// be the set that frame is meant to show.
		/// </summary>
		public		void				FinishEditOperation(														RoomingEditTarget					targets								)
		{
			unfookSideMenuTitleButton(Opes.Peek()._fook);
			manageTargetWindow(targets);
			Opes.Pop();
		}

		/// <summary>
		/// Reverse of the selection fill: copies the selection window's values back into the stored
		/// detail.
		/// </summary>
		public		void				WritebackRoomDetailToUISelection(															int									roomId								)
		{
			RoomingEditData	detail	= Layout.FindRoomDetail(roomId);
			Selection.FetchFromUI(detail, masterDatas);
		}

		/// <summary>
		/// Builds the scratch room from roomId. An existing room is cloned, so edits leave the live
		/// entry untouched until CopyRoom; a missing one becomes a blank detail at the same floor
		/// and number.
		/// </summary>
		public		void				PrepareRoomDetailForTemporary(															int									roomId								)
		{
			RoomingEditData	detail	= Layout.FindRoomDetail(roomId);

			if ( detail != null )
			{
				detail	= new RoomingEditData(detail);
			}
			else
			{
				int	floor;
				int	number;
				RoomingUtility.RoomIdToAdr(roomId, out floor, out number);
				detail	= new RoomingEditData(floor, number);
			}
				
			// Empty slots get a small grade, BGM id 1 and a default name filled from a message
			// template with the floor and a letter. number2 - 1 passes the number zero-based, so
			// number 1 maps to ToAlphabet(0).
			if ( detail.IsEmpty )
			{
				detail.Grade		= HousingRoomGrade.Small;
				detail.BgmId		= 1;
				int	floor2;
				int	number2;
				RoomingUtility.RoomIdToAdr(roomId, out floor2, out number2);
				string	name		= TextUtil.Replace(
														   Popup.Message.housingNpcuiMessage.GetMessage(2119),
													   		floor2.ToString(),
													   		RoomingUtility.ToAlphabet(number2 - 1)
													  );
				detail.Name			= name;
			}

			// Overwrites any earlier scratch room.
			Layout.RoomDict[TmpRoomId]	= detail;
		}

		public		void				ClearUIRoomsIconFocus(																									)
		{
			Editor.ClearFocusUIRoom();
		}

		public		void				SetUIRoomIconFocus(																			int								roomId					)
		{
			Editor.SetFocusUIRoom(roomId);
		}
		
		/// <summary>
		/// Veils or clears every icon the layout reports, whatever room it shows.
		/// </summary>
		private		void				setUIRoomsIconVeil(							bool											enabled											)
		{
			List<LegacyUIRoomingViewItem>	uiRoomIcons				= Layout.GetUIRoomIcons();
			for ( int i = 0; i < uiRoomIcons.Count; i++ )
			{
				LegacyUIRoomingViewItemMisc.LayoutIcon	uiRoomIcon		= uiRoomIcons[i] as LegacyUIRoomingViewItemMisc.LayoutIcon;
				uiRoomIcon.SetVeil(enabled);
			}
		}

		/// <summary>
		/// Only rooms matching condi are changed; rooms without an icon are skipped.
		/// </summary>
		private		void				setUIRoomsIconVeil(							RoomingUtility.DetailContitionClbk				condi,
																												bool											enabled											)
		{
			List<RoomingEditData>			detailList				= Layout.FindRoomDetail(condi);
			for ( int i = 0; i < detailList.Count; i++ )
			{
				RoomingEditData					detail					= detailList[i];
				LegacyUIRoomingViewItemMisc.LayoutIcon	uiRoomIcon		= Layout.GetUIRoomIcon(detail.RoomId);
				if ( uiRoomIcon != null )
				{
					uiRoomIcon.SetVeil(enabled);
				}
			}
		}

		public		void				ClearUIRoomsIconVeil(																									)
		{
			setUIRoomsIconVeil(false);
		}

		public		void				VeilUnremovalUIRoomsIcon(																								)
		{
			setUIRoomsIconVeil(	isUnremovalRoom,	true);
		}
		
		public		void				VeilNoEntranceUIRoomsIcon(																								)
		{
			setUIRoomsIconVeil(isNgEntrance,	true);
		}

		/// <summary>
		/// Veils the source and every slot it cannot trade places with. Floor 1: an empty source
		/// veils empty, entrance and upper-floor slots; an entrance veils all off floor 1; a normal
		/// room veils nothing more. Upper floors: empty veils occupied non-entrance rooms, an
		/// entrance veils all, and a normal room veils entrances. srcRoomId must exist in the
		/// layout.
		/// </summary>
		public		void					VeilUnreplacableUIRoomsIcon(																			int						srcRoomId				)
		{
			RoomingEditData					srcRoom				= Layout.FindRoomDetail(srcRoomId);
			bool							srcEmpty			= srcRoom.IsEmpty;
			bool							srcEntrance			= !srcRoom.IsEmpty && srcRoom.Entrance;
			bool							isFloor1			= srcRoom.Floor == 1;

			LegacyUIRoomingViewItemMisc.LayoutIcon	uiRoomIcon		= Layout.GetUIRoomIcon(srcRoomId);
			uiRoomIcon.SetVeil(true);

			if ( isFloor1 )
			{
				if ( srcEmpty )
				{
					setUIRoomsIconVeil(isEmptyRoom,		true);
				}
				else
				if ( srcEntrance )
				{
					setUIRoomsIconVeil(isNotFloor1,		true);
				}
				else
				{
				}
			}
			else
			{
				if ( srcEmpty )
				{
					setUIRoomsIconVeil(isNormalRoom,	true);
				}
				else
				if ( srcEntrance )
				{
					setUIRoomsIconVeil(true);
				}
				else
				{
					setUIRoomsIconVeil(isEntranceRoom,	true);
				}
			}
		}

		public		void					SetAuxiliaryTextReplace(																									)
		{
			Auxiliary.SetText(Popup.Message.housingNpcuiMessage.GetMessage(2200));
		}

		public		void					SetAuxiliaryTextRemove(																										)
		{
			Auxiliary.SetText(Popup.Message.housingNpcuiMessage.GetMessage(2600));
		}

		public		void					SetAuxiliaryTextEntrance(																									)
		{
			Auxiliary.SetText(Popup.Message.housingNpcuiMessage.GetMessage(2500));
		}

		/// <summary>
		/// Splits the item id into list and row, then shows that row's description from the
		/// selection choice table.
		/// </summary>
		public		void					SetChoiceItemComment(									LegacyUIRoomingViewItemMisc.ChoiceItem					item						)
		{
			int												itemId				= item.itemId;
			LegacyUIRoomingEditSelection.ListId				listId				;	//	ココに来ている時点でIDの範囲は大丈夫
			int												itemNo				;	//	ココに来ている時点でIDの範囲は大丈夫
			LegacyUIRoomingEditSelection.ItemId_to_ListItem(	itemId, out listId, out itemNo	);
			HousingNpcuiChoiceData[]						choiceList			= Selection.SelectionChoiceTable[(int)listId];
			string											nameComment			= choiceList[itemNo].description;

			Auxiliary.SetText(nameComment);
		}

		public		RoomingEditData				FindRoomDetail(										int										roomId											)
		{
			return Layout.FindRoomDetail(roomId);
		}

		/// <summary>
		/// Floor-1 entrance only; FindAnyEntranceRoomDetail accepts any floor. Each returns the
		/// first match the layout gives, or null.
		/// </summary>
		public		RoomingEditData				FindEntranceRoomDetail(																													)
		{
			List<RoomingEditData>				detailList					= Layout.FindRoomDetail(isEntrance);
			return detailList.Count > 0 ? detailList[0] : null;
		}

		public		RoomingEditData				FindAnyEntranceRoomDetail(																													)
		{
			List<RoomingEditData>				detailList					= Layout.FindRoomDetail(isEntranceRoom);
			return detailList.Count > 0 ? detailList[0] : null;
		}

		public		void						SetRoomNameOfDetail(										RoomingEditData							detail,
																											string									name									)
		{
			detail.Name					= name;
		}

		public		void						SetRoomUniqueIdOfDetail(									RoomingEditData							detail,
																											int										uniqueRoomId									)
		{
			detail.UniqueRoomId					= uniqueRoomId;
		}

		/// <summary>
		/// False when roomId has no detail, and the layout is then left untouched.
		/// </summary>
		public		bool						RemoveRoom(											int										roomId											)
		{
			RoomingEditData	detail	= Layout.FindRoomDetail(roomId);
			if ( detail == null )
			{
				return false;
			}

			Layout.RemoveRoom(detail);
			return true;
		}

		/// <summary>
		/// Copies field by field into the existing destination object, so other references to it
		/// stay valid, then refreshes its icon and the palette. False if either room is missing.
		/// </summary>
		public		bool						CopyRoom(											int										srcRoomId,
																											int										dstRoomId										)
		{
			RoomingEditData	srcRoom	= Layout.FindRoomDetail(srcRoomId);
			if ( srcRoom == null )
			{
				return false;
			}

			RoomingEditData	dstRoom	= Layout.FindRoomDetail(dstRoomId);
			if ( dstRoom == null )
			{
				return false;
			}

			RoomingEditData.Copy(srcRoom, dstRoom);
			Layout.applyToUIIcon(dstRoom);
			Palette.ApplyToUIRoomProperty(dstRoom);

			return true;
		}

		/// <summary>
		/// Clears the flag on whichever room is currently the entrance and copies the scratch room
		/// into roomId. It then refreshes the floor-1 entrance icon if one now exists.
		/// </summary>
		public		void						SetEntrance(											int										roomId											)
		{
			RoomingEditData	entranceRoom	= FindAnyEntranceRoomDetail();
			if ( entranceRoom != null )
			{
				entranceRoom.Entrance		= false;
				Layout.applyToUIIcon(entranceRoom);
			}

			CopyRoom(TmpRoomId, roomId);

			RoomingEditData	refEntranceRoom		= FindEntranceRoomDetail();
			if ( refEntranceRoom != null )
			{
				Layout.applyToUIIcon(refEntranceRoom);
			}
		}

		public		bool						SwapRoom(									int										roomIdA,
																							int										roomIdB											)
		{
			RoomingEditData	srcRoom		= Layout.FindRoomDetail(roomIdA);
			if ( srcRoom == null )
			{
				return false;
			}

			RoomingEditData	dstRoom		= Layout.FindRoomDetail(roomIdB);
			if ( dstRoom == null )
			{
				return false;
			}

			Layout.SwapRoom(srcRoom, dstRoom);
			return true;
		}

		/// <summary>
		/// Clears the tool focus first, then shows the palette for empty or occupied rooms
		/// depending on the room's unique id.
		/// </summary>
		public		void				SwitchShowToolPalette(										int							roomId								)
		{
			Palette.SetFocusTool(LegacyUIRoomingEditPalette.ToolId.None);

			RoomingEditData	detail			= Layout.RoomDict[roomId];
			Palette.SwitchToolPalette(detail.IsEmpty ? LegacyUIRoomingEditPalette.PaletteId.Empty : LegacyUIRoomingEditPalette.PaletteId.Exist);
		}

		/// <summary>
		/// Rebuilds the editor from server data. For example, a layout at level 1 with expandCount
		/// 3 expands by 2, and a lower expandCount is ignored. The rooms must be reloaded before
		/// the entrance lookup.
		/// </summary>
		public		void					StartupRoomingEditor(
																int							expandCount,
																HousingEditRoomParameter[]	roomParams
															)
		{
			int	diffExpandCount		= expandCount - Layout.ExpandCount;
			ExpandRoomCapacity(diffExpandCount);

			Layout.RemoveRooms();
			Layout.SetRoomsParam(roomParams);

			SetupRoomUnlockList();

			RoomingEditData	entranceDetail	= FindEntranceRoomDetail();
			// Focus falls back to the room at floor 1, number 1 when no floor-1 entrance exists.
			int				focusRoomId		= (entranceDetail != null) ? entranceDetail.RoomId : RoomingUtility.RoomAdrToId(1, 1);
			SetUIRoomIconFocus(focusRoomId);	//	onPointerUpRoomIconが呼ばれる
			SwitchShowToolPalette(focusRoomId);	//	switchShowToolPaletteが呼ばれる

			// Without an entrance, the palette and the lock-button mode both come from that
			// fallback room.
			if ( entranceDetail == null )
			{
				entranceDetail	= FindRoomDetail(focusRoomId);
			}
			Palette.ApplyToUIRoomProperty(entranceDetail);

			/*!
				入口の部屋のロック状態
			*/
			HousingEnterFlag roomEnterFlag = entranceDetail.EnterFlag;
			Editor.SetRoomLockButtonMode(roomEnterFlag);
	
			/*
				画面の開始
			*/
			Editor.StartOpenAnimationWithPalette();
		}
			
		/// <summary>
		/// Read from the bag by master id on every call.
		/// </summary>
		public	int GetHousingCoin()
		{//ユーザが保有している課金通貨の量を取得
			int	coin		=	userData.inventory.bag.CheckExistCountByMstId(7520);
			return	coin;
		}

		public	void				UnlockItem(					int				viewItemId		)
		{
			Unlock.Choices.Unlock(viewItemId);
		}

		/*
		 * memo:拡張
		 */
		
		public		int				RoomExpandCount			{ get {return Unlock.RoomExpands.ExpandCount; }									}
		
		/// <summary>
		/// Number of occupied slots.
		/// </summary>
		public		int				GetRetainRoomCount		(																							)
		{
			return Layout.FindRoomCount(isFullRoom);
		}

		public		void			UnlockRoomExpand		(								int					unlockId							)
		{
			Unlock.RoomExpands.Unlock(ExpandCount, unlockId);
		}

		/*
		 * memo:Web API
		 */
		
		public		void			RequestRoomsData(																									)
		{
			Owner.RequestRoomsData();
		}

		/// <summary>
		/// Sends the scratch room. It is flagged as entrance when no room in the dictionary, the
		/// scratch included, carries the entrance flag.
		/// </summary>
		public		void			RequestCreateRoom(																									)
		{
			RoomingEditData	roomData		= Layout.RoomDict[TmpRoomId];

			bool				isEntrance		= true;
			foreach ( KeyValuePair<int, RoomingEditData> pair in Layout.RoomDict )
			{
				RoomingEditData		data	= pair.Value;

				if ( data.Entrance )
				{
					isEntrance		= false;
					break;
				}
				
			}
			if ( isEntrance )
			{
				roomData.Entrance	= true;
			}
			Owner.CreateRoom(roomData.RoomParam);
		}

		/// <summary>
		/// Sends the scratch room's parameters, and only when roomId is in the dictionary; the
		/// target entry itself is not sent.
		/// </summary>
		public		void			RequestSettingRoom(								int					roomId							)
		{
			RoomingEditData	roomData		= Layout.RoomDict[TmpRoomId];

			RoomingEditData	dstData;
			if ( Layout.RoomDict.TryGetValue(roomId, out dstData) )
			{
				Owner.SettingRoom(		roomData.RoomParam		);
			}
		}

		/// <summary>
		/// The scratch room becomes the entrance and is sent as a setting change.
		/// </summary>
		public		void			RequestChangeEntranceRoom()
		{
			RoomingEditData	crtData		= Layout.RoomDict[TmpRoomId];
			crtData.Entrance			= true;

			RoomingEditData	entranceData	= FindAnyEntranceRoomDetail();
			if ( entranceData != null )
			{
				crtData.EnterFlag			=	entranceData.EnterFlag;//入口移動する際には、入口にしようとしているルームのロック状態を引き継ぐ
			}
			Owner.SettingRoom(	crtData.RoomParam		);
		}

		/// <summary>
		/// The server identifies the room by its unique id; unknown layout ids send nothing.
		/// </summary>
		public		void			RequestRemoveRoom(								int					roomId							)
		{
			RoomingEditData	dstData;
			if ( Layout.RoomDict.TryGetValue(roomId, out dstData) )
			{
				Owner.RemoveRoom(	dstData.UniqueRoomId	);
			}
		}

		/// <summary>
		/// The swap is sent as floor/number addresses and only when both rooms exist.
		/// </summary>
		public		void			RequestSwapRoom(								int					srcRoomId,
																					int					dstRoomId						)
		{
			RoomingEditData	srcData	= FindRoomDetail(srcRoomId);
			RoomingEditData	dstData	= FindRoomDetail(dstRoomId);

			if ( srcData != null  && dstData != null  )
			{
				Owner.SwapRoom(	srcData.Floor, srcData.Number, dstData.Floor, dstData.Number	);
			}
		}
		
		public		void			RequestUnlockFlag(												int					unlockId						)
		{
			Owner.UnlockFlag(unlockId);
		}
		
		/// <summary>
		/// roomId must exist in the layout, since its unique id is read directly.
		/// </summary>
		public		void			EnterRoomForEdit(								int					roomId							)
		{
			RoomingEditData	srcData	= FindRoomDetail(roomId);

			Owner.EnterRoomForEdit(	srcData.UniqueRoomId	);
		}

		public		void			CallRoomToolExpand(																					)
		{
			
		}

	}//class RoomingEditController

	/// <summary>
	/// Editable room model. Most values live in RoomParam, the object sent to the server, while
	/// RoomId (the layout key) and BgmNo are held outside it.
	/// </summary>
	public		class		RoomingEditData
	{//class RoomingEditData

		/// <summary>
		/// Server-side room record. Its RoomId is the unique id exposed as UniqueRoomId, not the
		/// layout key.
		/// </summary>
		public			class		RoomParameter
		{
			public int RoomId ;
			public string RoomName;

			public byte Floor;
			public byte Number;
			public byte RoomGrade;

			public int BgmId;

			public bool EntranceRoom;
			public int Score;

			public int CeilingTypeId;
			public int FloorTypeId;
			public int	WallTypeId;
			public int LandscapeTypeId;

			public HousingEnterFlag EnterFlag;
		};

		/// <summary>
		/// Floor and number are stored as bytes, but the layout key is computed from the int
		/// arguments. UniqueRoomId 0 makes the new detail empty.
		/// </summary>
		public					RoomingEditData(			int		floor,		int		number			)
		{
			RoomParam	= new RoomParameter();
			Floor		= (byte)floor;

			Number		= (byte)number;
			RoomId		= RoomingUtility.RoomAdrToId(floor, number);

			Grade		= HousingRoomGrade.None;
			// Chained assignment: Score is set to 0 and BgmId takes the same value.
			BgmId		= Score	= 0;
			BgmNo		= -1;
			Name		= string.Empty;

			EnterFlag	= HousingEnterFlag.Free;

			UniqueRoomId		= 0;
		}

		/// <summary>
		/// A fresh RoomParam is created before copying, so the clone never shares its parameter
		/// object with other.
		/// </summary>
		public					RoomingEditData(			RoomingEditData						other		)
		{
			RoomParam	= new RoomParameter();

			Copy(other, this);
		}

		public		int				RoomId;
		public		int				BgmNo;

		public		int				UniqueRoomId
		{ 
			get	{ return RoomParam.RoomId;		}
			set	{ RoomParam.RoomId = value;		}
		}
			
		public		byte				Floor
		{ 
			get	{ return RoomParam.Floor;		}
			set	{ RoomParam.Floor = value;		}
		}
			
		public		byte				Number
		{ 
			get	{ return RoomParam.Number;		}
			set	{ RoomParam.Number = value;		}
		}
			
		public		string				Name
		{ 
			get	{ return RoomParam.RoomName;	}
			set	{ RoomParam.RoomName = value;	}
		}
			
		public		HousingRoomGrade	Grade
		{ 
			get	{ return (HousingRoomGrade)(RoomParam.RoomGrade);		}
			set	{ RoomParam.RoomGrade = (byte)value;						}
		}
			
		public		int				BgmId
		{ 
			get	{ return RoomParam.BgmId;		}
			set	{ RoomParam.BgmId = value;		}
		}
			
		public		bool				Entrance
		{ 
			get	{ return RoomParam.EntranceRoom;	}
			set	{ RoomParam.EntranceRoom = value;	}
		}
			
		public		int				Score
		{ 
			get	{ return RoomParam.Score;		}
			set	{ RoomParam.Score = value;		}
		}
			
		/// <summary>
		/// The single emptiness test used by the filters, the palette choice and
		/// PrepareRoomDetailForTemporary.
		/// </summary>
		public		bool				IsEmpty
		{ 
			get	{ return UniqueRoomId == 0;		}
		}

		public		HousingEnterFlag	EnterFlag
		{
			get	{ return RoomParam.EnterFlag;	}
			set	{ RoomParam.EnterFlag = value;	}
		}

		public		RoomParameter			RoomParam;

		/// <summary>
		/// Writes into dst's existing RoomParam rather than replacing it. BgmNo is not copied, so a
		/// detail made by the copy constructor keeps the int default of 0.
		/// </summary>
		static		public		void			Copy(					RoomingEditData		src,				RoomingEditData dst			)
		{
			dst.RoomId					= src.RoomId;
			dst.UniqueRoomId			= src.UniqueRoomId;

			dst.Floor					= src.Floor;
			dst.Number					= src.Number;

			dst.Name					= string.Copy(src.Name);
			dst.Grade					= src.Grade;
			dst.Score					= src.Score;
			dst.BgmId					= src.BgmId;
			dst.Entrance				= src.Entrance;

			dst.EnterFlag				= src.EnterFlag;

			dst.RoomParam.FloorTypeId	= src.RoomParam.FloorTypeId;
			dst.RoomParam.WallTypeId		= src.RoomParam.WallTypeId;
			dst.RoomParam.CeilingTypeId	= src.RoomParam.CeilingTypeId;
			dst.RoomParam.LandscapeTypeId= src.RoomParam.LandscapeTypeId;
		}

	}//class RoomingEditData

}//namespace Briletro
