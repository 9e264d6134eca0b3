/*
 * Builds and runs the scrolling blacksmith list that shows one piece of equipment's stats: level,
 * level cap, HP, attack and defense values, four elemental attack and four elemental defense
 * values, then any passive ability names. The constructor creates the scroll area, registers
 * UpdateItem as the callback that fills a row, turns on row reuse and builds eight row objects.
 * UpdateItemList then rebuilds the data and calls CreateList, after which the list base calls
 * UpdateItem for rows that need to be shown. SetChangeStatus must come after UpdateItemList,
 * because it writes into the first fifteen data entries by position. Most other public methods
 * pass straight through to the scroll area.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
/// <summary>
/// 鍛冶屋の装備ステータス一覧のリストコントロール.
/// </summary>
public class LegacyUIBlackSmithEquipStatusItemList : IUIAnimationLoop,
                                                     LegacyUITableViewListener
{
    // 幅.
    public const int Width = 240;
    // 高さ.
    public const int Height = 210;

    /// <summary>
    /// スクロール領域の幅.
    /// </summary>
    private const int ScrollAreaWidth = 240;
    /// <summary>
    /// スクロール領域の高さ.
    /// </summary>
    private const int ScrollAreaHeight = 210;

    /// <summary>
    /// 作成する行オブジェクトの数.
    /// </summary>
    private const int MenuItemNum = 8;

    /// <summary>
    /// メッセージリソース.
    /// </summary>
    private FieldMessageResource _message;

    /// <summary>
    /// UI作成クラス.
    /// </summary>
    private LegacyUICreator _uiCreator = null;

    /// <summary>
    /// スクロール領域.
    /// </summary>
    private LegacyUIListBase<UIBlackSmithEquipStatusItemData, LegacyUIBlackSmithEquipStatusItem> _scrollArea;

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <param name="parent">親に設定するトランスフォーム.</param>
    /// <param name="message">メッセージリソース.</param>
    /// <param name="uiCreator">UI作成クラス.</param>
    public LegacyUIBlackSmithEquipStatusItemList(RectTransform parent, FieldMessageResource message, LegacyUICreator uiCreator)
    {
        // The message resource supplies every row label and is also passed to rows when they show
        // their values.
        _message = message;
        // Kept for later use by CreateList, which needs the creator to show the empty-list text.
        _uiCreator = uiCreator;

        // スクロール領域の初期化.
        _scrollArea =
            new LegacyUIListBase<UIBlackSmithEquipStatusItemData, LegacyUIBlackSmithEquipStatusItem>(parent, string.Empty);

        // スクロール領域オブジェクトを作成.
        _scrollArea.CreateScrollAreaObject(
            LegacyUIScrollbar.ScrollDirection.Vertical,
            ScrollAreaWidth, 30, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);

        // アイテム設定コールバックを登録.
        _scrollArea.updateItemCallBack =
            new LegacyUIListBase<UIBlackSmithEquipStatusItemData, LegacyUIBlackSmithEquipStatusItem>.UpdateItemCallback(
                UpdateItem);

        // スクロール領域をリサイクル対応.
        _scrollArea.SetReuse(true);

        // アイテムを作成.
        CreateMenuItems(MenuItemNum, uiCreator);
    }

    /// <summary>
    /// 破棄.
    /// </summary>
    public void Destroy()
    {
        // Clearing the field after destroying the scroll area means a second Destroy call does
        // nothing.
        if (_scrollArea != null)
        {
            _scrollArea.Destroy();
            _scrollArea = null;
        }
    }

    /// <summary>
    /// 更新.
    /// </summary>
    public void Update()
    {
        // Forwards the per-frame update so the scroll area can handle scrolling and row recycling.
        _scrollArea.Update();
    }

    /// <summary>
    /// リストをアップデート.
    /// </summary>
    public void UpdateItemList(ItemData equipItemData, int overLimit, int level, int levelMax, ref CharacterStatusEquipParameter status, MasterDatas masterDatas)
    {
        // リストをクリアしておく.
        _scrollArea.ClearData();

        // allIndex is the data position of each row. The order of these calls sets indices 0 to
        // 14, and SetChangeStatus relies on that order, so both methods must change together.
        int allIndex = 0;
        _scrollArea.AddData(CreateData(allIndex++, _message.blacksmithMessage.GetMessage(BlackSmithMsgNo.LV), level));
        _scrollArea.AddData(CreateData(allIndex++, _message.blacksmithMessage.GetMessage(BlackSmithMsgNo.LV_LIMIT), levelMax));
        _scrollArea.AddData(CreateData(allIndex++, _message.blacksmithMessage.GetMessage(BlackSmithMsgNo.HP), status.maxHitPoint));
        _scrollArea.AddData(CreateData(allIndex++, _message.blacksmithMessage.GetMessage(BlackSmithMsgNo.ATK), status.attack));
        _scrollArea.AddData(CreateData(allIndex++, _message.blacksmithMessage.GetMessage(BlackSmithMsgNo.MAGIC_ATK), status.magicAttack));
        _scrollArea.AddData(CreateData(allIndex++, _message.blacksmithMessage.GetMessage(BlackSmithMsgNo.DEF), status.defense));
        _scrollArea.AddData(CreateData(allIndex++, _message.blacksmithMessage.GetMessage(BlackSmithMsgNo.MAGIC_DEF), status.magicDefense));
        // Elemental labels come from the status menu messages, not the blacksmith messages used
        // for the rows above.
        _scrollArea.AddData(CreateData(allIndex++, _message.statusMenuMessage.GetMessage((int) StatusMenuMessageType.AttackFire), status.attackElemental.fire));
        _scrollArea.AddData(CreateData(allIndex++, _message.statusMenuMessage.GetMessage((int) StatusMenuMessageType.AttackWater), status.attackElemental.water));
        _scrollArea.AddData(CreateData(allIndex++, _message.statusMenuMessage.GetMessage((int) StatusMenuMessageType.AttackEarth), status.attackElemental.earth));
        _scrollArea.AddData(CreateData(allIndex++, _message.statusMenuMessage.GetMessage((int) StatusMenuMessageType.AttackWind), status.attackElemental.wind));
        _scrollArea.AddData(CreateData(allIndex++, _message.statusMenuMessage.GetMessage((int) StatusMenuMessageType.DefenseFire), status.defenseElemental.fire));
        _scrollArea.AddData(CreateData(allIndex++, _message.statusMenuMessage.GetMessage((int) StatusMenuMessageType.DefenseWater), status.defenseElemental.water));
        _scrollArea.AddData(CreateData(allIndex++, _message.statusMenuMessage.GetMessage((int) StatusMenuMessageType.DefenseEarth), status.defenseElemental.earth));
        _scrollArea.AddData(CreateData(allIndex++, _message.statusMenuMessage.GetMessage((int) StatusMenuMessageType.DefenseWind), status.defenseElemental.wind));
        // Passive rows are added only when equipment data is given. With null there are exactly
        // the fifteen fixed rows.
        if (equipItemData != null)
        {
            // An ability id of 0 is treated as no ability, and no passive rows are added.
            int abilityId = CharacterStatusUtil.GetAbilityId(equipItemData, overLimit, masterDatas);
            if(abilityId != 0) {
                List<AbilityEffectData> abilityEffectDataList = masterDatas.masterAbilityEffectData.GetById(abilityId);
                if(abilityEffectDataList != null && abilityEffectDataList.Count > 0) {
                    // The passive name table is looked up by the id of the first effect entry, not
                    // by abilityId itself.
                    EquipPassiveData equipPassiveData = masterDatas.masterEquipPassiveData.GetById(abilityEffectDataList[0].id);
                    if(equipPassiveData != null) {
                        // The count is the smaller of the effect count and the name count. For
                        // example, 3 effects and 2 names run the loop twice.
                        for(int i = 0, count = Mathf.Min(abilityEffectDataList.Count, equipPassiveData.names.Length); i < count; i++) {
                            string equipPassiveName = equipPassiveData.names[i];
                            if(!string.IsNullOrEmpty(equipPassiveName)) {
                                // Empty names add no row, so allIndex only advances for rows that
                                // are added. Passive rows use the two-argument CreateData and get
                                // no base value.
                                _scrollArea.AddData(CreateData(allIndex++, equipPassiveName));
                            }
                        }
                    }
                }
            }
        }
        // Runs after all AddData calls so the list starts from the finished data set.
        CreateList();
    }

    /// <summary>
    /// 変化値を設定.
    /// </summary>
    public void SetChangeStatus(int level, int levelMax, ref CharacterStatusEquipParameter status)
    {
        int allIndex = 0;
        // Each index matches the row order set in UpdateItemList: 0 is level, 1 is level cap, 2 is
        // HP, and so on up to 14 for wind defense. Passive rows are left unchanged.
        _scrollArea.GetData(allIndex++).changeValue = level;
        _scrollArea.GetData(allIndex++).changeValue = levelMax;
        _scrollArea.GetData(allIndex++).changeValue = status.maxHitPoint;
        _scrollArea.GetData(allIndex++).changeValue = status.attack;
        _scrollArea.GetData(allIndex++).changeValue = status.magicAttack;
        _scrollArea.GetData(allIndex++).changeValue = status.defense;
        _scrollArea.GetData(allIndex++).changeValue = status.magicDefense;
        _scrollArea.GetData(allIndex++).changeValue = status.attackElemental.fire;
        _scrollArea.GetData(allIndex++).changeValue = status.attackElemental.water;
        _scrollArea.GetData(allIndex++).changeValue = status.attackElemental.earth;
        _scrollArea.GetData(allIndex++).changeValue = status.attackElemental.wind;
        _scrollArea.GetData(allIndex++).changeValue = status.defenseElemental.fire;
        _scrollArea.GetData(allIndex++).changeValue = status.defenseElemental.water;
        _scrollArea.GetData(allIndex++).changeValue = status.defenseElemental.earth;
        _scrollArea.GetData(allIndex++).changeValue = status.defenseElemental.wind;

        // This counts row objects (eight were created), not data entries. Values for data that is
        // not on screen stay stored in its changeValue.
        for (int i = 0; i < _scrollArea.GetItemCount(); i++)
        {
            LegacyUIBlackSmithEquipStatusItem item = _scrollArea.GetItem(i);

            // Rows that are not active are skipped. Only active rows are refreshed right away.
            if (item.IsActive() == false)
            {
                continue;
            }

            // The row reads the data it is currently bound to, not entry i. With reuse, row object
            // i can be showing any data index.
            item.SetChangeValue(item.data.changeValue, _message);
        }
    }

    /// <summary>
    /// 事前のスクロール位置に設定.
    /// </summary>
    public void SetPrevScrollPosition()
    {
        _scrollArea.SetPrevScrollPosition();
    }

    /// <summary>
    /// 有効状態の設定.
    /// アクティブ化せずに"有効状態の設定"を行います.
    /// ネットワーク非同期処理等のために事前に非アクティブ状態になる時に使用してください.
    /// </summary>
    public void SetActive(bool b)
    {
        _scrollArea.SetActive(b);
    }

    /// <summary>
    /// サイズの設定.
    /// </summary>
    public void SetSize(float width, float height)
    {
        // The height expression reduces to height itself. For example, 150 gives 210 - (210 - 150)
        // = 150. The width passed is the constant ScrollAreaWidth.
        _scrollArea.SetScrollAreaAndScrollbarSize(ScrollAreaWidth, ScrollAreaHeight - (ScrollAreaHeight - height));
    }

    /// <summary>
    /// 位置の設定.
    /// </summary>
    public void SetPosition(float x, float y)
    {
        _scrollArea.SetPosition(x, y);
    }

    /// <summary>
    /// 入力を有効にするオブジェクトの設定.
    /// </summary>
    public void SetEnableControl(bool b)
    {
        // Turns input on or off for the scroll area without changing whether it is visible.
        _scrollArea.SetEnableControl(b);
    }

    /// <summary>
    /// 総合的な有効状態が変更されたことを通知.
    /// </summary>
    public void TotalizedEnableStatedChanged(bool enable)
    {
        // The combined enable state is passed through as the scroll area's input control state.
        _scrollArea.SetEnableControl(enable);
    }

    /// <summary>
    /// Forwards the looping animation time to the scroll area.
    /// </summary>
    public void UpdateLoopAnimation(float t)
    {
        _scrollArea.UpdateLoopAnimation(t);
    }

    /// <summary>
    /// リストで要素の表示が必要になったら呼ばれる.
    /// </summary>
    public void UpdateItem(int startIndex, int allIndex)
    {
        // 一覧の行オブジェクトと表示データを取得.
        LegacyUIBlackSmithEquipStatusItem item = _scrollArea.GetItem(startIndex);
        // startIndex picks the reusable row object and allIndex picks the data entry, so one row
        // object can show different entries as the list scrolls.
        UIBlackSmithEquipStatusItemData data = _scrollArea.GetData(allIndex);

        // 表示データのセット.
        item.SetData(data, _message);
    }

    /// <summary>
    /// ポインター押下.
    /// </summary>
    /// <param name="e">イベントデータ.</param>
    /// <param name="viewIndex">ビューのインデックス</param>
    public void OnPointerDown(PointerEventData e, int viewIndex)
    {
    }

    /// <summary>
    /// ポインター放す.
    /// </summary>
    /// <param name="e">イベントデータ.</param>
    /// <param name="viewIndex">ビューのインデックス</param>
    public void OnPointerUp(PointerEventData e, int viewIndex)
    {
    }

    /// <summary>
    /// メニュー要素のオブジェクトを作成.
    /// </summary>
    /// <param name="num">作成数.</param>
    /// <param name="uiCreator">UI作成クラス.</param>
    private void CreateMenuItems(int num, LegacyUICreator uiCreator)
    {
        // Sets up the scroll area's row slots before the row objects are created and added below.
        _scrollArea.CreateMenuItems(num);

        RectTransform parent = _scrollArea.GetContentRectTransform();
        for (int i = 0; i < num; i++)
        {
            LegacyUIBlackSmithEquipStatusItem item;
                // Only the first row is built from scratch with the UI creator. It must be added
                // before the next pass, because the later rows copy its game object through
                // GetItem(0).
                if (i < 1)
                {
                    item = new LegacyUIBlackSmithEquipStatusItem(parent);
                    item.CreateObjects(uiCreator);
                }
                else
                {
                    // Cloning the first row's game object avoids building each row's child objects
                    // again. Duplicate attaches the copy to the content transform.
                    GameObject copyItem = GameObject.Instantiate(_scrollArea.GetItem(0).gameObject);
                    item = new LegacyUIBlackSmithEquipStatusItem();
                    item.Duplicate(parent, copyItem);
                }

            _scrollArea.AddScrollItem(item);
        }
    }

    /// <summary>
    /// リストを作成.
    /// </summary>
    private void CreateList()
    {
        // Sets up the list view from the data that was just added. This is the point where rows
        // get filled through UpdateItem.
        _scrollArea.InitList();

        // An empty string is passed as the text to show when the list has no data.
        _scrollArea.ShowEmptyText(string.Empty, _uiCreator);
    }

    /// <summary>
    /// Builds a numeric row. baseValue holds the value and the type is Value, so changeValue can
    /// later be set beside it.
    /// </summary>
    private UIBlackSmithEquipStatusItemData CreateData(int allIndex, string name, int value)
    {
        UIBlackSmithEquipStatusItemData data = new UIBlackSmithEquipStatusItemData();
        data.allIndex = allIndex;
        data.name = name;
        data.baseValue = value;
        data.valueType = UIBlackSmithEquipStatusItemData.ValueType.Value;
        return data;
    }

    /// <summary>
    /// Builds a name-only passive row. baseValue is not set and the type is Passive.
    /// </summary>
    private UIBlackSmithEquipStatusItemData CreateData(int allIndex, string name)
    {
        UIBlackSmithEquipStatusItemData data = new UIBlackSmithEquipStatusItemData();
        data.allIndex = allIndex;
        data.name = name;
        data.valueType = UIBlackSmithEquipStatusItemData.ValueType.Passive;
        return data;
    }
}
}
