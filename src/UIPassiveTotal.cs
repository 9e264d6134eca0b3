/*
 * Sums a character's passive effects from learned skills and equipment and shows each total as a
 * chip sized to its label, in a vertical scroll list that wraps the chips into lines. The
 * constructor creates the scroll area and a pool of 30 chip items. SetPassiveSkill rebuilds
 * _passiveList through AddPassive, which merges effects that share a target, a condition and a
 * term. CreateList then turns each entry into a label string and a position. The scroll list calls
 * UpdateItem to bind data to the pooled items, and the owner must call Update and
 * UpdateLoopAnimation to drive it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
	public class UIPassiveTotal : LegacyUITableViewListener
	{
		//-----------------------------------------------------------	
		public const int ScrollAreaWidth = 490;
		public const int ScrollAreaHeight = 470;

		/// <summary>
		/// Vertical space reserved above and below the scroll area; SetSize subtracts both from the
		/// height it is given.
		/// </summary>
		const float HeaderSize = 5.0f;
		const float FooterSize = 75.0f;

		/// <summary>
		/// Number of chip items created once; reuse is enabled, so data entries are bound to these
		/// items through UpdateItem.
		/// </summary>
		const int ScrollItemNum = 30;

		StatusMenuContext _context;

		GameObject _gameObject = null;
		RectTransform _rectTransform = null;

		/// <summary>全てスクロールアイテム</summary>
		LegacyUIListBase<UIPassiveTotalItemData,UIPassiveTotalItem> _scrollArea = null;

		/// <summary>
		/// One merged total. Effects go into the same entry when their target parameter, target
		/// expression, condition, condition argument, term and baseParam range group all agree.
		/// Term 0 sums add2 values and term 1 sums mul1 values.
		/// </summary>
		class PassiveValue
		{
			public AbilityEffectCondition condition;
			public int conditionArg;
			public CharacterBuffTargetExpression targetExp;
			public AbilityEffectParameter targetParam;
			public AbilityEffectParameter baseParam;
			public int term;
			public int value;
		}
		List<PassiveValue> _passiveList = new List<PassiveValue>();

		public UIPassiveTotal( RectTransform parent, StatusMenuContext context, LegacyUICreator uiCreator )
		{
			_context = context;

			// create game object
			_gameObject = new GameObject( "PassiveTotal" );
			_rectTransform = _gameObject.AddComponent<RectTransform>();
			_rectTransform.SetParent( parent, false );
			
			_rectTransform.SetAnchor( RectTransformAnchor.Center );
			_rectTransform.sizeDelta = new Vector2(0,0);

			// create scroll area
			_scrollArea = new LegacyUIListBase<UIPassiveTotalItemData,UIPassiveTotalItem>( _rectTransform, "ScrollArea" );
			_scrollArea.CreateScrollAreaObject( LegacyUIScrollbar.ScrollDirection.Vertical, 40, 40, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator );
			_scrollArea.SetAnchor( RectTransformAnchor.Top );
			// UpdateItem is the binding callback that the list invokes with a pooled slot index
			// and a data index.
			_scrollArea.updateItemCallBack = UpdateItem;
			_scrollArea.SetReuse(true);
			_scrollArea.SetPosition( 0,-40 );

			// create achieve items
			CreateMenuItems( ScrollItemNum, uiCreator );
		}

		/// <summary>
		/// Releases the scroll area before the root GameObject and nulls both references, so a
		/// second call does nothing.
		/// </summary>
		public void Destroy()
		{
			if( _scrollArea != null ) {
				_scrollArea.Destroy();
				_scrollArea = null;
			}
			if( _gameObject != null ) {
				GameObject.DestroyImmediate( _gameObject );
				_gameObject = null;
			}
		}

		/// <summary>
		/// Only item 0 is built with CreateObjects. Every later item clones item 0's GameObject and
		/// is bound through Duplicate, so item 0 must already be in the list when the loop reaches
		/// i = 1.
		/// </summary>
		public void CreateMenuItems( int num, LegacyUICreator uiCreator )
		{
			_scrollArea.CreateMenuItems( num );
			RectTransform parent = _scrollArea.GetContentRectTransform();
			
			for( int i = 0; i < num; ++i ) {
				UIPassiveTotalItem item;
				if( i < 1 ) {
					item = new UIPassiveTotalItem( parent );
					item.CreateObjects( uiCreator );
				} else {
					GameObject newChild = GameObject.Instantiate( _scrollArea.GetItem(0).gameObject );
					item = new UIPassiveTotalItem();
					item.Duplicate( parent,newChild );
				}
				_scrollArea.AddScrollItem( item );
			}
		}

		public void Update()
		{
			_scrollArea.Update();
		}

		public void SetSize( float width, float height )
		{
			// Example: a height of 600 gives a scroll area 600 - 5 - 75 = 520 tall, placed at y =
			// -5 - 260 = -265.
			_scrollArea.SetScrollAreaAndScrollbarSize( ScrollAreaWidth, height - HeaderSize - FooterSize );
			_scrollArea.SetPosition( 0, -HeaderSize - _scrollArea.GetScrollAreaSize().y * 0.5f );
		}

		public void SetActive( bool b )
		{
			_gameObject.SetActive( b );
		}

		public void SetPassiveSkill( CharacterStatus status )
		{
			// Clearing first stops totals from an earlier call being added into the new ones.
			_passiveList.Clear();

			var haveSkillNum = status.statusSkill.haveSkillNum;
			var haveSkills = status.statusSkill.haveSkills;

			// 習得済みスキル
			for( var i = 0; i < haveSkillNum; i++ )
			{
				// A learned skill counts only if it has a Have-type passive effect, passes the
				// character's job passive check and has a learning job in the job skill data; a
				// failed check skips the whole skill.
				var skillData = haveSkills[i].GetSkillData( _context.masterDatas );
				if(!skillData.IsHaveEffectPassiveType( EffectPassiveType.Have,_context.masterDatas.masterAbilityEffectData )) continue;

				if( !status.CheckJobPassive( skillData ) ) continue;

				int jobId,jobLevel;
				if( !LegacyUIStatusWindow.GetLearnSkillJobIdAndLevel( skillData.id,_context.masterDatas.masterJobSkillData, out jobId,out jobLevel ) ) continue;

				var effects = skillData.GetAbilityEffects( _context.masterDatas.masterAbilityEffectData );
				if( effects == null ) continue;

				for( int j = 0; j < effects.Count; j++ ) {
					var effect = effects[j];
					// From skills, only effects with no condition or with one of the weapon-based
					// conditions are collected; effects with any other period are left out.
					if( 
						effect.abilityPeriod == AbilityEffectCondition.Empty 
						|| effect.abilityPeriod == AbilityEffectCondition.EquippedWeapon
						|| effect.abilityPeriod == AbilityEffectCondition.EquippedWeaponFamily
						|| effect.abilityPeriod == AbilityEffectCondition.DualWeaponMainEquippedWeaponFamily
						|| effect.abilityPeriod == AbilityEffectCondition.DualWeaponSubEquippedWeaponFamily
						) {
						AddPassive( effect );
					}
				}
			}

			// 装備効果 
			bool isHaveEffectArm = false;
			// Every main equipment effect is added; a sub equipment effect is added only when
			// IsSubEquipEnabled allows it.
			if( !isHaveEffectArm ) {
				for( int i = 0; i < status.equipAbilityIds.Count; i++ ) {
					var abilityEffects = status.equipAbilityIds[i];
					if( abilityEffects.Count > 0 ) {
						for( int j = 0; j < abilityEffects.Count; j++ ) {
							AddPassive( abilityEffects[j] );
						}
					}
				}

				for( int i = 0; i < status.subEquipAbilityIds.Count; i++ ) {
					var abilityEffects = status.subEquipAbilityIds[i];
					if( abilityEffects.Count > 0 ) {
						for( int j = 0; j < abilityEffects.Count; j++ ) {
							var abilityEffectData = abilityEffects[j];
							if( abilityEffectData.IsSubEquipEnabled() ) {
								AddPassive( abilityEffectData );
							}
						}
					}
				}

			}
			
			// CreateList rebuilds the scroll data from the merged list, so it must run after all
			// AddPassive calls.
			CreateList();
		}

		/// <summary>
		/// Merges one effect into _passiveList or appends a new entry for it; effects with the
		/// excluded condition or an Empty target parameter are dropped before any matching.
		/// </summary>
		private void AddPassive( AbilityEffectData abilityEffectData )
		{
			if( abilityEffectData.abilityPeriod == AbilityEffectCondition.AtDamageCalculationByEnemyFamilyWeak ) {
				// 属性補正は表示しない
				return;
			}
			if( abilityEffectData.targetParam == AbilityEffectParameter.Empty ) {
				return;
			}

			bool isHit = false;
			PassiveValue passive = null;

			bool isBaseParam = false;
			// Matching compares only whether baseParam falls in the 112–116 range, not its exact
			// value; an entry keeps the baseParam of the effect that created it.
			if(
				112 <= (int)abilityEffectData.baseParam
				&& (int)abilityEffectData.baseParam <= 116
				) {
				// ステータスの基礎点は依存している場合はそちらを利用する
				isBaseParam = true;
			}

			// 既にデータがあるか
			for( int i = 0; i < _passiveList.Count; i++ ) {
				PassiveValue pas = _passiveList[i];
				if( pas.targetParam != abilityEffectData.targetParam ) {
					continue;
				}
				if( pas.targetExp != abilityEffectData.targetExp ) {
					continue;
				}
				if( pas.condition != abilityEffectData.abilityPeriod ) {
					continue;
				}
				if( pas.conditionArg != abilityEffectData.ConditionArg1 ) {
					continue;
				}
				// An additive entry (term 0) rejects effects with a nonzero mul1, and a term 1
				// entry rejects effects with a nonzero add2. So an effect with both values set
				// matches no entry and always starts its own, while an effect with both at zero
				// can join either kind.
				if( pas.term != 0 && abilityEffectData.add2 != 0 ) {
					continue;
				}
				if( pas.term != 1 && abilityEffectData.mul1 != 0 ) {
					continue;
				}
				if( 112 <= (int)pas.baseParam && (int)pas.baseParam <= 116 ) {
					if( !isBaseParam ) {
						continue;
					}
				} else {
					if( isBaseParam ) {
						continue;
					}
				}

				isHit = true;
				passive = pas;
				break;
			}
			if( !isHit ) {
				passive = new PassiveValue();
				_passiveList.Add( passive );
				passive.targetParam = abilityEffectData.targetParam;
				passive.targetExp = abilityEffectData.targetExp;
				passive.baseParam = abilityEffectData.baseParam;
				passive.condition = abilityEffectData.abilityPeriod;
				passive.conditionArg = abilityEffectData.ConditionArg1;
				// Term is 0 when add2 is set, 1 when only mul1 is set, and stays at the default 0
				// when neither is set.
				if( abilityEffectData.add2 != 0 ) {
					passive.term = 0;
				} else if ( abilityEffectData.mul1 != 0 ) {
					passive.term = 1;
				}
			}

			// Example: effects with add2 of 10 and add2 of -3 under the same key give one entry
			// with value 7; a term 1 entry grows only by a nonzero mul1.
			if( passive.term == 0 ) {
				passive.value += abilityEffectData.add2;
			} else if ( abilityEffectData.mul1 != 0 ) {
				passive.value += abilityEffectData.mul1;
			}
		}

		/// <summary>
		/// Turns each merged entry into a label and a chip position, places the chips left to right
		/// and wraps them into lines, then sizes the scroll content to the last line and
		/// reinitialises the list.
		/// </summary>
		private void CreateList()
		{
			// width is the x already used on the current line and line counts the lines wrapped so
			// far; the first line sits at y = -20.
			int line = 0;
			float width = 0;
			float height = -20;
			float heightSize = 0;

			// ポジション情報を作成
			_scrollArea.ClearData();
			for( int i = 0; i < _passiveList.Count; i++ ) {
				UIPassiveTotalItemData itemData = new UIPassiveTotalItemData();
				PassiveValue pass = _passiveList[i];

				// The prefix comes from one of three sources: the weapon category in conditionArg
				// for weapon-family conditions, a fixed message for EquippedWeapon, or the
				// equipment slot in targetExp. Categories or slots not listed add no prefix.
				if( pass.condition == AbilityEffectCondition.EquippedWeaponFamily
					|| pass.condition == AbilityEffectCondition.DualWeaponMainEquippedWeaponFamily
					|| pass.condition == AbilityEffectCondition.DualWeaponSubEquippedWeaponFamily ) {
					// 武器条件が有る場合
					switch( (ItemCategory)pass.conditionArg )
					{
					case ItemCategory.Sword:
						itemData.value += _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_SWORD ); // [ジョブパッシブ・武器名]片手剣装備時の[ジョブパッシブ・ポストフィックス]
						break;
					case ItemCategory.TwoHandSword:
						itemData.value += _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_TWO_HAND_SWORD ); // [ジョブパッシブ・武器名]両手剣装備時の[ジョブパッシブ・ポストフィックス]
						break;
					case ItemCategory.Dagger:
						itemData.value += _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_DAGGER ); // [ジョブパッシブ・武器名]ダガー装備時の[ジョブパッシブ・ポストフィックス]
						break;
					case ItemCategory.Axe:
						itemData.value += _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_AXE ); // [ジョブパッシブ・武器名]斧装備時の[ジョブパッシブ・ポストフィックス]
						break;
					case ItemCategory.TwoHandAxe:
						itemData.value += _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_TWO_HAND_AXE ); // [ジョブパッシブ・武器名]両手斧装備時の[ジョブパッシブ・ポストフィックス]
						break;
					case ItemCategory.Mallet:
						itemData.value += _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_MALLET ); // [ジョブパッシブ・武器名]棍棒装備時の[ジョブパッシブ・ポストフィックス]
						break;
					case ItemCategory.TwoHandMallet:
						itemData.value += _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_TWO_HAND_MALLET ); // [ジョブパッシブ・武器名]打撃武器装備時の[ジョブパッシブ・ポストフィックス]
						break;
					case ItemCategory.Spear:
						itemData.value += _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_SPEAR ); // [ジョブパッシブ・武器名]槍装備時の[ジョブパッシブ・ポストフィックス]
						break;
					case ItemCategory.TwoHandSpear:
						itemData.value += _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_TWO_HAND_SPEAR ); // [ジョブパッシブ・武器名]長柄物装備時の[ジョブパッシブ・ポストフィックス]
						break;
					case ItemCategory.Rod:
						itemData.value += _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_ROD ); // [ジョブパッシブ・武器名]杖装備時の[ジョブパッシブ・ポストフィックス]
						break;
					case ItemCategory.Bow:
						itemData.value += _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_BOW ); // [ジョブパッシブ・武器名]弓装備時の[ジョブパッシブ・ポストフィックス]
						break;
					case ItemCategory.BareHands:
						itemData.value += _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_BARE_HANDS ); // [ジョブパッシブ・武器名]素手装備時の[ジョブパッシブ・ポストフィックス]
						break;
					case ItemCategory.Hands:
						itemData.value += _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_HANDS ); // [ジョブパッシブ・武器名]グローブ装備時の[ジョブパッシブ・ポストフィックス]
						break;
					case ItemCategory.Blade:
						itemData.value += _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_BLADE ); // [ジョブパッシブ・武器名]刃装備時の[ジョブパッシブ・ポストフィックス]
						break;
					case ItemCategory.DualWeapon:
						itemData.value += _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_DUAL_WEAPON );
						break;
					case ItemCategory.Shield:
						itemData.value += _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_ITEM_CATEGORY_SHIELD ); // [ジョブパッシブ・武器名]盾装備時の[ジョブパッシブ・ポストフィックス]
						break;
					default:
						itemData.value += string.Empty;
						break;
					}
				} else if ( pass.condition == AbilityEffectCondition.EquippedWeapon ) {
					itemData.value += _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_EQUIPPED_WEAPON );
				} else {
					// 装備部位			
					switch( pass.targetExp )
					{
					case CharacterBuffTargetExpression.AfterEquipped:
						break;
					case CharacterBuffTargetExpression.Head:
						itemData.value += _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_TARGET_PARTS_HEAD ); // [ジョブパッシブ・武器名]頭装備時の[ジョブパッシブ・ポストフィックス]
						break;
					case CharacterBuffTargetExpression.Top:
						itemData.value += _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_TARGET_PARTS_TOP ); // [ジョブパッシブ・武器名]上半身装備時の[ジョブパッシブ・ポストフィックス]
						break;
					case CharacterBuffTargetExpression.Bottom:
						itemData.value += _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_TARGET_PARTS_BOTTOM ); // [ジョブパッシブ・武器名]下半身装備時の[ジョブパッシブ・ポストフィックス]
						break;
					case CharacterBuffTargetExpression.Weapon:
						itemData.value += _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_TARGET_PARTS_WEAPON ); // [ジョブパッシブ・武器名]武器装備時の[ジョブパッシブ・ポストフィックス]
						break;
					case CharacterBuffTargetExpression.Accessory:
						itemData.value += _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_TARGET_PARTS_ACCESSORY ); // [ジョブパッシブ・武器名]アクセサリー装備時の[ジョブパッシブ・ポストフィックス]
						break;
					case CharacterBuffTargetExpression.MainWeapon:
						itemData.value += _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_TARGET_PARTS_MAIN_WEAPON );
						break;
					case CharacterBuffTargetExpression.SubWeapon:
						itemData.value += _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_TARGET_PARTS_SUB_WEAPON );
						break;
					case CharacterBuffTargetExpression.SubEquip:
						itemData.value += _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_TARGET_PARTS_SUB_EQUIP );
						break;
					case CharacterBuffTargetExpression.CharacterOrigin:
						// 元の持ち主専用
						break;
					}
				}
					
				// Each name message number is an offset from a base number per group. For example,
				// targetParam 3 (at most 39) reads message 11401 + 2 = 11403, and targetParam 202
				// reads 11501 + 2 = 11503. A targetParam outside every range gets no name.
				if( 112 <= (int)pass.baseParam && (int)pass.baseParam <= 116 ) {
					int mesNo = 11701 + ( (int)pass.targetParam - 1 );
					itemData.value += _context.message.statusMenuMessage.GetMessage( mesNo ); // [ジョブパッシブ・パラメータ]依存
				} else if( (int)pass.targetParam <= 39 ) {
					int mesNo = 11401 + ( (int)pass.targetParam - 1 );
					itemData.value += _context.message.statusMenuMessage.GetMessage( mesNo ); // [ジョブパッシブ・パラメータ]
				} else if( 200 <= (int)pass.targetParam && (int)pass.targetParam < 208 ) {
					int mesNo = 11501 + ( (int)pass.targetParam - 200 );
					itemData.value += _context.message.statusMenuMessage.GetMessage( mesNo ); // [ジョブパッシブ・属性]
				} 

				// DualWeaponEnabled gets neither a sign nor a value.
				if( pass.targetParam == AbilityEffectParameter.DualWeaponEnabled ) {
					// 二刀流有効はメッセージ出さない
				} else {
					// プラスマイナスはつける
					if( pass.value >= 0 ) {
						// Zero and positive totals get an explicit "+"; negative values already
						// print their own minus sign.
						itemData.value += "+";
					}

					// For these time parameters a term 0 total is divided by 1000 before display,
					// e.g. 1500 is shown as 1.5 through message 11601; their term 1 totals use the
					// percentage message.
					if( pass.targetParam == AbilityEffectParameter.CriticalTime
						|| pass.targetParam == AbilityEffectParameter.CastTime
						|| pass.targetParam == AbilityEffectParameter.CoolDownTime
						|| pass.targetParam == AbilityEffectParameter.DamageOfTimePeriod
						) {
						// 1/1000秒に対応する処理
						if( pass.term == 0 ) {
							itemData.value += TextUtil.Replace( _context.message.statusMenuMessage.GetMessage( 11601 ),(pass.value / 1000.0f).ToString() );
						} else {
							itemData.value += TextUtil.Replace( _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_TARGET_PARAM_UNIT_PERCENTAGE ),pass.value.ToString() );
						}
					} else if( pass.targetParam == AbilityEffectParameter.CriticalEffect ) {
						// CriticalEffect is always shown as a percentage; other parameters use the
						// percentage message for term 1 and the bare integer for term 0.
						itemData.value += TextUtil.Replace( _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_TARGET_PARAM_UNIT_PERCENTAGE ),pass.value.ToString() );
					} else if( pass.term == 1 ) {
						itemData.value += TextUtil.Replace( _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PASSIVE_MENU_TARGET_PARAM_UNIT_PERCENTAGE ),pass.value.ToString() );
					} else {
						itemData.value += pass.value;
					}
				}

				// Chip width is the label's byte length times half the 22 font size, plus 40; e.g.
				// 10 bytes gives 10 * 11 + 40 = 150.
				itemData.itemWidth = (CharCode.GetStringLengthByte( itemData.value )) * 22 * 0.5f + 40.0f;
				if( width + 5 + itemData.itemWidth >= UIPassiveTotal.ScrollAreaWidth ) {
					width = 0;
					line++;
				}
				itemData.SetPosition( width + 5 + itemData.itemWidth*0.5f, height - line * 58.0f );
				width += 5 + itemData.itemWidth;
				_scrollArea.AddData( itemData );
			}
			if( _scrollArea.GetDataCount() > 0 ) {
				// Content height is the distance from the last chip's centre y down to -40, e.g. a
				// last y of -78 gives |-78 - 40| = 118; with no entries it stays 0.
				heightSize = Mathf.Abs( _scrollArea.GetData( _scrollArea.GetDataCount() - 1 ).pos.y - 40 );
			}
			_scrollArea.SetContentSize( ScrollAreaWidth, heightSize );

			_scrollArea.InitListSpecify();
		}

		/// <summary>
		/// startIndex selects the pooled item and allIndex the data entry; the item takes its size
		/// and text from SetData and its place from the chip centre computed in CreateList.
		/// </summary>
		public void UpdateItem( int startIndex,int allIndex )
		{
			var item = _scrollArea.GetItem( startIndex );
			var data = _scrollArea.GetData( allIndex );
			item.SetData( data );
			item.SetPosition2( data.pos.x,data.pos.y );
		}

		//---------------------------------------------

		/// <summary>
		/// For interface LegacyUITableViewListener
		/// called when pointer down.
		/// </summary>
		public void OnPointerDown( PointerEventData e, int viewIndex )
		{
		}

		/// <summary>
		/// For interface LegacyUITableViewListener
		/// </summary>
		public void OnPointerUp( PointerEventData e, int viewIndex )
		{
		}

		/// <summary>
		/// Passes the loop animation time on to the scroll area; the owner calls it alongside
		/// Update.
		/// </summary>
		public void UpdateLoopAnimation( float t )
		{
			_scrollArea.UpdateLoopAnimation( t );
		}
		
	}

}
