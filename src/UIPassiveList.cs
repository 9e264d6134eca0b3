/*
 * Shows a character's passive effects in a scrolling list of twelve item slots. SetPassiveSkill
 * rebuilds every row from a CharacterStatus: skill passives first, one row per qualifying ability
 * effect, then main and sub equipment passives. Each row takes the next allIndex. InitList then
 * lets the list call UpdateItem to copy a row into a slot. _filterList chooses categories:
 * Character and Job entries act on skill rows, and an Equip entry gates all equipment rows. An
 * empty filter list shows everything. The static GetAbillityEffectName builds a skill row's label
 * from a prefix, a parameter name and a signed amount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
	///////////////////////////////////////////////////////////////////////////////
	// UIPassiveList
	//
	//	パッシブ一覧
	//
	///////////////////////////////////////////////////////////////////////////////
	public class UIPassiveList : LegacyUITableViewListener
	{
		public const int ScrollAreaWidth	= 490;
		public const int ScrollAreaHeight	= 470;


		/// <summary>
		/// SetSize subtracts both from the height it is given. Example: height 600 gives a 520-tall
		/// area positioned at y -5 - 260 = -265, if GetScrollAreaSize reports the size just set.
		/// </summary>
		private const float		HeaderSize	=   5.0f;
		private const float		FooterSize	=  75.0f;

		/// <summary>
		/// Number of slot objects the constructor creates through CreateMenuItems.
		/// </summary>
		private const int		ScrollItemNum	= 12;

		private StatusMenuContext							_context;
		private GameObject									_gameObject;
		private RectTransform								_rectTransform;

		private LegacyUIListBase<UIPassiveSkillItemData, UIPassiveSkillItem>	_scrollArea;
		private SortFilterTypeData[]							_filterList		= new SortFilterTypeData[0];

		//
		// コンストラクタ
		//
		public UIPassiveList(RectTransform parent, StatusMenuContext context, LegacyUICreator uiCreator)
		{
			_context			= context;

			_gameObject			= new GameObject( "PassiveList" );
			_rectTransform		= _gameObject.AddComponent<RectTransform>();
			_rectTransform.SetParent( parent, false );
			_rectTransform.SetAnchor( RectTransformAnchor.Upper | RectTransformAnchor.Bottom );
			_rectTransform.sizeDelta		= new Vector2( 0.0f, 0.0f );

			// スクロールエリア
			_scrollArea				= new LegacyUIListBase<UIPassiveSkillItemData, UIPassiveSkillItem>( _rectTransform, "ScrollArea" );
			// Vertical list with 512 by 52 slots in a 490 by 470 viewport, anchored to the top.
			// SetSize later replaces the height.
			_scrollArea.CreateScrollAreaObject  ( LegacyUIScrollbar.ScrollDirection.Vertical, 512, 52, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator );
			_scrollArea.SetAnchor				( RectTransformAnchor.Top );
			_scrollArea.updateItemCallBack		= UpdateItem;
			_scrollArea.SetReuse				( true );
			_scrollArea.SetPosition				( 0.0f, -40.0f );
			CreateMenuItems					( ScrollItemNum, uiCreator );
		}

		public void Destroy()
		{
			// The scroll area is destroyed before the root GameObject that contains it. The null
			// checks make a second call harmless.
			if( _scrollArea != null )
			{
				_scrollArea.Destroy();
				_scrollArea					= null;
			}

			if( _gameObject != null )
			{
				UnityEngine.GameObject.DestroyImmediate( _gameObject );
				_gameObject					= null;
			}
		}
		//
		// ItemListを作成
		//
		public void CreateMenuItems(int num, LegacyUICreator uiCreator)
		{
			_scrollArea.CreateMenuItems				( num );
			RectTransform contentArea				= _scrollArea.GetContentRectTransform();

			for( int i = 0; i < num; ++i )
			{
				UIPassiveSkillItem		item;
				// Slot 0 is built from scratch and every later slot clones its GameObject, so slot
				// 0 must be added before the second pass.
				if ( i < 1 )
				{
					item		 = new UIPassiveSkillItem( contentArea );
					item.CreateObjects  ( uiCreator );
				}
				else
				{
					GameObject skillItemObj	= GameObject.Instantiate ( _scrollArea.GetItem(0).gameObject );
					item		 = new UIPassiveSkillItem();
					item.Duplicate  ( contentArea, skillItemObj );
				}

				_scrollArea.AddScrollItem( item );
			}
		}	


		//
		// 更新
		//
		public void Update()
		{
			// スクロールエリア
			_scrollArea.Update();
		}
		//
		// サイズ設定
		//
		public void SetSize(float width, float height)
		{
			// The width argument is ignored; the area always keeps ScrollAreaWidth and only its
			// height follows the caller.
			_scrollArea.SetScrollAreaAndScrollbarSize( ScrollAreaWidth, height - HeaderSize - FooterSize );
			_scrollArea.SetPosition			  ( 0.0f, -HeaderSize - _scrollArea.GetScrollAreaSize().y * 0.5f );
		}

		//
		// アクティブ
		//
		public void SetActive(bool b)
		{
			_gameObject.SetActive( b );
		}
		//
		// ソートフィルター設定
		//
		public void SetFilterList( SortFilterTypeData[] filterList )
		{
			_filterList	= filterList;
		}

		public SortFilterTypeData[] GetFilterList ()
		{
			return _filterList;
		}
		//
		// パッシブスキルを設定
		//
		public void SetPassiveSkill(CharacterStatus status)	{
			// Rows are rebuilt from nothing on every call.
			_scrollArea.ClearData();

			int				allIndex	= 0;
			// Only skills that carry an EffectPassiveType.Have effect and pass CheckJobPassive are
			// considered.
			for( int i = 0; i < status.statusSkill.haveSkillNum; i++ )
			{
				SkillData skillData = status.statusSkill.haveSkills[i].GetSkillData( _context.masterDatas );
				if ( skillData.IsHaveEffectPassiveType( EffectPassiveType.Have, _context.masterDatas.masterAbilityEffectData ) )
				{
					if( !status.CheckJobPassive( skillData ) )
					{
						continue;
					}

					int jobId, jobLevel;

					// Skills for which GetLearnSkillJobIdAndLevel finds no learning job are
					// dropped entirely. jobLevel is not used after this call.
					if( LegacyUIStatusWindow.GetLearnSkillJobIdAndLevel( skillData.id, _context.masterDatas.masterJobSkillData, out jobId, out jobLevel ) )
					{
						JobData job = _context.masterDatas.masterJobData.GetById ( jobId );

						// With filters set, a skill is kept if any entry matches: Character keeps
						// skills whose jobId is 0, and Job keeps the others. Example: a filter
						// list holding only Equip drops every skill row here.
						if( _filterList.Length > 0 )
						{
							bool isSkipFilter = true;

							for ( int j = 0; j < _filterList.Length; j++ )
							{
								PassiveSkillFilterType type = ( PassiveSkillFilterType )_filterList[j].type;

								if ( type == PassiveSkillFilterType.Character )
								{
									if ( skillData.jobId == 0 )
									{
										isSkipFilter = false;
									}
								}
								else if ( type == PassiveSkillFilterType.Job )
								{
									if ( skillData.jobId != 0 )
									{
										isSkipFilter = false;
									}
								}

								if ( isSkipFilter == false )
								{
									break;
								}
							}

							if ( isSkipFilter == true )
							{
								continue;
							}
						}

						// Each ability effect of a skill becomes its own row, so one skill can
						// yield several rows or none.
						List<AbilityEffectData> abilityEffects = skillData.GetAbilityEffects( _context.masterDatas.masterAbilityEffectData );
						if ( abilityEffects != null )
						{
							for ( int j = 0; j < abilityEffects.Count ; j++ )
							{
								AbilityEffectData ae = abilityEffects[j];

								// Only effects with no condition or a weapon-dependent condition
								// are listed, and only if they name a target parameter.
								if ( ae.abilityPeriod != AbilityEffectCondition.None			&&
									 ae.abilityPeriod != AbilityEffectCondition.EquippedWeapon  &&
									 ae.abilityPeriod != AbilityEffectCondition.EquippedWeaponFamily &&
									 ae.abilityPeriod != AbilityEffectCondition.DualWeaponMainEquippedWeaponFamily &&
									 ae.abilityPeriod != AbilityEffectCondition.DualWeaponSubEquippedWeaponFamily )
								{
									continue;
								}

								if ( ae.targetParam == AbilityEffectParameter.None )
								{
									continue;
								}

								UIPassiveSkillItemData	data	= new UIPassiveSkillItemData();
								data.allIndex		= allIndex;
								allIndex++;

								// The skill's own jobId decides between the Job and Common type
								// labels, matching the filter test above.
								if( skillData.jobId != 0 )
								{
									data.type			= UIPassiveSkillItemData.SkillType.Job;
									data.typeText		= _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.STATUS_MENU_MSG_STATUS_JOB_PASSIVE_JOB );
								}
								else
								{
									data.type			= UIPassiveSkillItemData.SkillType.Common;
									data.typeText		= _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.STATUS_MENU_MSG_STATUS_JOB_PASSIVE_COMMON );
								}
								data.passiveName	= GetAbillityEffectName( ae, _context.message );
								// The job name comes from the learning job found above, not from
								// skillData.jobId.
								data.jobName		= job.jobName;
								_scrollArea.AddData( data );
							}
						}
					}
				}
			}

			// 装備パッシブスキルの作成

			bool isSkipEquipAbility = false;
			// With no filters, equipment rows are always built. With any filters, they are built
			// only if an Equip entry is present.
			if ( _filterList.Length > 0 )
			{
				isSkipEquipAbility = true;
				for ( int i = 0; i < _filterList.Length; i++ )
				{
					if ( _filterList[i].type == (int)PassiveSkillFilterType.Equip )
					{
						isSkipEquipAbility = false;
						break;
					}
				}
			}

			if ( !isSkipEquipAbility )
			{
				for ( int i = 0; i < status.equipAbilityIds.Count; i++ )
				{
					// The first effect's id selects the EquipPassiveData. Its names are paired
					// with the effects by position, up to the shorter of the two counts, and empty
					// names are skipped. Example: three effects and two names give at most two
					// rows.
					List<AbilityEffectData> aeIds = status.equipAbilityIds[i];
					if ( aeIds.Count > 0 )
					{
						EquipPassiveData master	= _context.masterDatas.masterEquipPassiveData.GetById ( aeIds[0].id );
						if ( master != null )
						{
							for( int j = 0, num = Mathf.Min ( aeIds.Count, master.names.Length ); j < num; j++ )
							{
								string name = master.names[j];
								if ( string.IsNullOrEmpty ( name ) )
								{
									continue;
								}

								UIPassiveSkillItemData	data	= new UIPassiveSkillItemData();
								data.allIndex	= allIndex;
								allIndex++;
								data.type		= UIPassiveSkillItemData.SkillType.Equip;
								data.typeText	= _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.STATUS_MENU_MSG_STATUS_PASSIVE_TYPE_EQUIP );
								data.passiveName= name;
								_scrollArea.AddData( data );
							}
						}
						else
						{
							// Without a master entry, one generic row stands for the whole
							// equipment entry, whatever its effect count.
							UIPassiveSkillItemData	data	= new UIPassiveSkillItemData();
							data.allIndex	= allIndex;
							allIndex++;
							data.type		= UIPassiveSkillItemData.SkillType.Equip;
							data.typeText	= _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.STATUS_MENU_MSG_STATUS_PASSIVE_TYPE_EQUIP );
							data.passiveName= _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.STATUS_MENU_MSG_STATUS_EQUIP_PASSIVE );
							_scrollArea.AddData( data );
						}
					}
				}

				// サブ装備パッシブスキルの作成
				// サブはメインか、サブにサブ装備有効の場合のみ
				for ( int i = 0; i < status.subEquipAbilityIds.Count; i++ )
				{
					// Sub equipment follows the main rules, except that effects not reporting
					// IsSubEquipEnabled are skipped.
					List<AbilityEffectData> aeIds = status.subEquipAbilityIds[i];
					if ( aeIds.Count > 0 )
					{
						EquipPassiveData master	= _context.masterDatas.masterEquipPassiveData.GetById ( aeIds[0].id );
						if ( master != null )
						{
							for( int j = 0, num = Mathf.Min ( aeIds.Count, master.names.Length ); j < num; j++ )
							{
								if( !aeIds[j].IsSubEquipEnabled() )
								{
									continue;
								}
								string name = master.names[j];
								if ( string.IsNullOrEmpty ( name ) )
								{
									continue;
								}

								UIPassiveSkillItemData	data	= new UIPassiveSkillItemData();
								data.allIndex	= allIndex;
								allIndex++;
								data.type		= UIPassiveSkillItemData.SkillType.Equip;
								data.typeText	= _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.STATUS_MENU_MSG_STATUS_PASSIVE_TYPE_EQUIP );
								data.passiveName= name;
								_scrollArea.AddData( data );
							}
						}
						else
						{
							// Without a master entry, the break stops after the first enabled
							// effect, so at most one generic row is added.
							for( int j = 0, num = aeIds.Count; j < num; j++ )
							{
								if( !aeIds[j].IsSubEquipEnabled() )
								{
									continue;
								}

								UIPassiveSkillItemData	data	= new UIPassiveSkillItemData();
								data.allIndex	= allIndex;
								allIndex++;
								data.type		= UIPassiveSkillItemData.SkillType.Equip;
								data.typeText	= _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.STATUS_MENU_MSG_STATUS_PASSIVE_TYPE_EQUIP );
								data.passiveName= _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.STATUS_MENU_MSG_STATUS_EQUIP_PASSIVE );
								_scrollArea.AddData( data );
								break;
							}
						}
					}
				}
			}

			// Called once after every row exists, so the list sees the final count.
			_scrollArea.InitList();
		}

		public void UpdateItem(int startIndex, int allIndex)
		{
			// startIndex picks the slot and allIndex the data row it shows.
			UIPassiveSkillItem	item	= _scrollArea.GetItem(startIndex);
			UIPassiveSkillItemData data		= _scrollArea.GetData(allIndex);

			item.SetData( data );
		}

		//
		// ポインターイベント
		//
		public void OnPointerDown( PointerEventData eventData, int viewIndex )
		{
		}

		public void OnPointerUp( PointerEventData eventData, int viewIndex )
		{

		}


		//
		// ループアニメーションを更新
		//
		public void UpdateLoopAnimation	(float t)
		{
			_scrollArea.UpdateLoopAnimation	(t);
		}

		//
		// パッシブの名前を取得
		//
		public static string GetAbillityEffectName( AbilityEffectData data, FieldMessageResource message )
		{
			// The label is built in three parts: a prefix, a parameter name, then a sign and an
			// amount. nameId stays -1 unless a parameter range below matches.
			int				nameId		= -1;
			string			attributeName = string.Empty;
			string			name = string.Empty;

			if ( ( data.abilityPeriod == AbilityEffectCondition.EquippedWeaponFamily ) ||
				 ( data.abilityPeriod == AbilityEffectCondition.DualWeaponMainEquippedWeaponFamily ) ||
				 ( data.abilityPeriod == AbilityEffectCondition.DualWeaponSubEquippedWeaponFamily ))
			{
				// ConditionArg1 is read as an ItemCategory. Categories without a case add no
				// prefix.
				switch ( (ItemCategory)data.ConditionArg1 )
				{
					case ItemCategory.Sword:
						{
							attributeName += message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_SWORD );
							break;
						}
					case ItemCategory.TwoHandSword:
						{
							attributeName += message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_TWO_HAND_SWORD );
							break;
						}
					case ItemCategory.Dagger:
						{
							attributeName += message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_DAGGER );
							break;
						}
					case ItemCategory.Axe:
						{
							attributeName += message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_AXE );
							break;
						}
					case ItemCategory.TwoHandAxe:
						{
							attributeName += message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_TWO_HAND_AXE );
							break;
						}
					case ItemCategory.Mallet:
						{
							attributeName += message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_MALLET );
							break;
						}
					case ItemCategory.TwoHandMallet:
						{
							attributeName += message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_TWO_HAND_MALLET );
							break;
						}
					case ItemCategory.Spear:
						{
							attributeName += message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_SPEAR );
							break;
						}
					case ItemCategory.TwoHandSpear:
						{
							attributeName += message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_TWO_HAND_SPEAR );
							break;
						}
					case ItemCategory.Rod:
						{
							attributeName += message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_ROD );
							break;
						}
					case ItemCategory.Bow:
						{
							attributeName += message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_BOW );
							break;
						}
					case ItemCategory.BareHands:
						{
							attributeName += message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_BARE_HANDS );
							break;
						}
					case ItemCategory.Hands:
						{
							attributeName += message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_HANDS );
							break;
						}
					case ItemCategory.Blade:
						{
							attributeName += message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_BLADE );
							break;
						}
					case ItemCategory.DualWeapon:
						{
							attributeName += message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_DUAL_WEAPON );
							break;
						}
					case ItemCategory.Shield:
						{
							attributeName += message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_SHIELD );
							break;
						}
					default:
						{
							attributeName += string.Empty;
							break;
						}
				}
			}else if ( data.abilityPeriod == AbilityEffectCondition.EquippedWeapon )
			{
				attributeName += message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_EQUIPPED_WEAPON );
			}
			else
			{
				// Other conditions are prefixed by the target equipment part. Target expressions
				// without a case add nothing.
				switch ( data.targetExp )
				{
					case CharacterBuffTargetExpression.Head:
						{
							attributeName += message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_TARGET_PARTS_HEAD );
							break;
						}
					case CharacterBuffTargetExpression.Top:
						{
							attributeName += message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_TARGET_PARTS_TOP );
							break;
						}
					case CharacterBuffTargetExpression.Bottom:
						{
							attributeName += message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_TARGET_PARTS_BOTTOM );
							break;
						}
					case CharacterBuffTargetExpression.Weapon:
						{
							attributeName += message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_TARGET_PARTS_WEAPON );
							break;
						}
					case CharacterBuffTargetExpression.Accessory:
						{
							attributeName += message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_TARGET_PARTS_ACCESSORY );
							break;
						}
					case CharacterBuffTargetExpression.MainWeapon:
						{
							attributeName += message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_TARGET_PARTS_MAIN_WEAPON );
							break;
						}
					case CharacterBuffTargetExpression.SubWeapon:
						{
							attributeName += message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_TARGET_PARTS_SUB_WEAPON );
							break;
						}
					case CharacterBuffTargetExpression.SubEquip:
						{
							attributeName += message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_TARGET_PARTS_SUB_EQUIP );
							break;
						}

				}
			}

			// The message id comes from one of three ranges. Resist base parameters start at
			// 11701, targetParam values up to 39 at 11401, and the eight from MyAttackPhysical at
			// 11501 minus 200. Example: a non-resist targetParam of 3 gives 11403. Parameters
			// outside all ranges get no name text.
			if ( ( data.baseParam >= AbilityEffectParameter.MyResistBuff ) && ( data.baseParam <= AbilityEffectParameter.MyResistSpecial ) )
			{
				nameId = 11701 + ( (int)data.targetParam - 1 );
				attributeName += message.statusMenuMessage.GetMessage( nameId );
			}else if ( (int)data.targetParam <= 39 )
			{
				nameId = 11401 + ( (int)data.targetParam - 1 );
				attributeName += message.statusMenuMessage.GetMessage( nameId );
			}else if ( ( data.targetParam >= AbilityEffectParameter.MyAttackPhysical ) &&
					   ( data.targetParam < AbilityEffectParameter.MyAttackPhysical + 8 ) )
			{
				nameId = 11501 + ( (int)data.targetParam - 200 );
				attributeName += message.statusMenuMessage.GetMessage( nameId );
			}

			//単体
			name = attributeName;
			// DualWeaponEnabled rows show only the prefix and name, with no sign or number.
			if ( data.targetParam != AbilityEffectParameter.DualWeaponEnabled )
			{
				// The plus sign is added only for a positive add2 or mul1. A negative value shows
				// just the minus sign from ToString.
				if ( ( data.add2 > 0 ) || ( data.mul1 > 0 ) )
				{
					name	+= "+";
				}

				//数値
				if ( ( data.targetParam == AbilityEffectParameter.CriticalTime ) ||
					 ( data.targetParam == AbilityEffectParameter.CastTime )    ||
					 ( data.targetParam == AbilityEffectParameter.CoolDownTime) ||
					 ( data.targetParam == AbilityEffectParameter.DamageOfTimePeriod ))
				{
					// Time parameters hold add2 in thousandths, shown as seconds. Example: 1500
					// puts "1.5" into the seconds template. add2 takes precedence over mul1.
					if ( data.add2 != 0 )
					{
						name	+= TextUtil.Replace( message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_TARGET_PARAM_UNIT_SECOND ), ( data.add2 / 1000.0f ).ToString() );
					}else if ( data.mul1 != 0 )
					{
						name	+= TextUtil.Replace( message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_TARGET_PARAM_UNIT_PERCENTAGE ), data.mul1.ToString() );
					}

				}
				else if (data.targetParam == AbilityEffectParameter.CriticalEffect)
				{
					// CriticalEffect puts add2 into the percentage template even though other
					// parameters use it as a plain number.
					name += TextUtil.Replace(message.statusMenuMessage.GetMessage(StatusMenuMsgNo.PASSIVE_MENU_TARGET_PARAM_UNIT_PERCENTAGE), data.add2.ToString());
				}
				else
				{
					// Otherwise a nonzero add2 is appended raw; only when add2 is zero does mul1
					// appear as a percentage.
					if ( data.add2 != 0 )
					{
						name	+= data.add2.ToString();
					}else if ( data.mul1 != 0 )
					{
						name	+= TextUtil.Replace( message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_TARGET_PARAM_UNIT_PERCENTAGE ), data.mul1.ToString() );
					}

				}
			}

			return name;
		}
	}
}
