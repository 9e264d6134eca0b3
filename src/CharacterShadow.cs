/*
 * Manages round blob shadows for characters through a fixed pool of 20 shadow objects. Characters
 * are registered by NetworkId only when the shadow setting is Circle. Each one gets a shadow entry
 * in the manager and a CharacterShadow handle on c.shadow that forwards visibility changes and
 * removal back to the manager. The manager's Update gives free pool slots to entries that lack one
 * and then repositions each shadow under the character's hips; two-legged shadows also stretch
 * with the feet and tilt to the ground. Removing a character returns its slot for reuse.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Briletro {
public class CharacterShadow
{
    Character _character = null;
    CharacterShadowManager _shadowManager = null;

    // コンストラクタ
    public CharacterShadow(Character character, CharacterShadowManager shadowManager) {
        _character = character;
        _shadowManager = shadowManager;
    }

    // 破棄時の処理
    public void Destroy() {
        _shadowManager.RemoveCharacter(_character);
    }

    // キャラクターが表示されているときだけ表示する
    public void SetVisible(bool b) {
        _shadowManager.SetVisible(_character, b);
    }
}


/// <summary>
/// Characterの影を管理するクラス
/// </summary>
public class CharacterShadowManager
{
    /// <summary>
    /// At most 20 shadows are shown at once; any further registered characters wait until a slot is
    /// freed.
    /// </summary>
    private const int maxStackCount         = 20;       // 一つのfieldでの影計算は20以上にはならないと考える
    List<CharacterShadowBase> shadowList    = null;     // キャラクターの数分の影情報
    GameObject[] shadowObjectList           = null;     // 影情報
    /// <summary>
    /// Pool indices not held by any shadow. It starts as 0 to 19 and is consumed from the front.
    /// </summary>
    List<int> freeIndexList                 = null;


    /*
    method:CharacterShadowManager
    summary:コンストラクタ
    */
    public CharacterShadowManager() {
        shadowList = new List<CharacterShadowBase>();
        shadowObjectList = new GameObject[maxStackCount];
        freeIndexList = new List<int>(maxStackCount);
        for (int i = 0; i < maxStackCount; i++) {
            freeIndexList.Add(i);
        }
    }

    /*
    method:Destroy
    summary:破棄(影の破棄)
    */
    public void Destroy() {
        // Destroys the pooled shadow objects and drops the entry list.
        foreach (var stack in shadowObjectList) {
            UnityEngine.Object.Destroy(stack);
        }
        shadowList = null;
    }
    

    /*
    method:Update
    summary:更新
    */
    public void Update() {
        for (int i = 0, iMax = shadowList.Count; i < iMax; ++i) {
            // 更新してゆく
            var shadow = shadowList[i];
            if (!shadow.IsUsed()) {// 使用中か
                // An entry without a slot is initialized only when one is free; otherwise it is
                // skipped this frame and tried again on the next.
                if (freeIndexList.Count == 0) {// 影なしは更新してない
                    continue;
                }
                shadow.Initialization(shadowObjectList, freeIndexList); // 初期化
            }
            shadow.Update();
        }
    }

    /// <summary>
    /// 1足影を追加する(Field制限)
    /// </summary>
    public void AddOneLegCharacter(Character c) {
        // 設定を反映
        if (GlobalData.saveData.configData.GetShadowType() != ShadowType.Circle) {
            // Registration is skipped unless the shadow setting is Circle.
            return;
        }
        // 同じキャラ居ないか
        if (Find(c.NetworkId) == null) {
            // A NetworkId already in the list is ignored, so a character is registered at most
            // once.
            shadowList.Add(new CharacterShadowOneLeg(c));    // キャラクター作る
            // The handle is what lets the character hide its shadow and remove it on destruction.
            c.shadow = new CharacterShadow(c, this); // キャラクターに影情報を付けて
        }
    }

    /// <summary>
    /// 2足影を追加する(Field制限)
    /// </summary>
    public void AddTwoLegsCharacter(Character c) {
        // 設定を反映
        if (GlobalData.saveData.configData.GetShadowType() != ShadowType.Circle) {
            return;
        }
        // 同じキャラ居ないか
        if (Find(c.NetworkId) == null) {
            shadowList.Add(new CharacterShadowTwoLegs(c));    // キャラクター作る
            c.shadow = new CharacterShadow(c, this); // キャラクターに影情報を付けて
        }
    }

    /*
    method:RemoveCharacter
    summary:キャラクターの影を削除(キャラクター破棄時に動く)
    */
    public void RemoveCharacter(Character c) {
        int id = c.NetworkId;
        // Only the first match is removed. Breaking out right after RemoveAt keeps the loop from
        // reading past the shortened list.
        for (int i = 0, iMax = shadowList.Count; i < iMax; ++i) {
            var shadow = shadowList[i];
            if (shadow.character.NetworkId == id) {
                // A slot goes back to the free list only if one was assigned.
                if (shadow.IsUsed()) {// 影表示しているなら
                    shadow.Finalization(freeIndexList); // 影の破棄
                }
                shadowList.RemoveAt(i);
                c.shadow = null;
                break;
            }
        }
    }
    
    /*
    method:SetVisible
    summary:表示しているかどうかの切り替え
    */
    public void SetVisible(Character c, bool b) {
        CharacterShadowBase shadow = Find(c.NetworkId); //検索して
        // An entry still waiting for a slot ignores visibility changes, and Initialization later
        // shows the shadow regardless.
        if (shadow != null && shadow.IsUsed()) { // いなかった場合か影の表示をしていない場合は何もしない
            shadow.SetVisible(b);
        }
    }

    /*
    method:Find
    summary:ネットワークIDから影情報を検索
    */
    CharacterShadowBase Find(int id) {
        for (int i = 0, iMax = shadowList.Count; i < iMax; ++i) {
            var shadow = shadowList[i];
            if (shadow.character.NetworkId == id) {
                return shadow;
            }
        }
        return null;
    }
}

/// <summary>
/// 一つのキャラクターの一足影情報
/// </summary>
public class CharacterShadowOneLeg : CharacterShadowBase {
    protected const float ShadowOffsetY     = 0.02f;
    protected GameObject shadow             = null;
    protected Transform shadowTransform     = null;
    /// <summary>
    /// Pool slot, which is -1 while none is assigned.
    /// </summary>
    protected int index                     = -1;

    /*
    method:CharacterShadow
    summary:コンストラクタ
    */
    public CharacterShadowOneLeg(Character c) {
        character = c;
    }

    /// <summary>
    /// 使用中化の判定(インデックスがセットされていれば使用中)
    /// </summary>
    public override bool IsUsed() {
        return index == -1 ? false : true;
    }

    /// <summary>
    /// 稼働開始時の初期化
    /// </summary>
    public override void Initialization(GameObject[] list, List<int> free) {
        // Takes the first free index and reuses the pooled object at it. A new object is created
        // and kept across scene loads only when that slot is still empty.
        index           = free[0]; // インデックスセット
        free.RemoveAt(0); // リストの中のやつ消して
        shadow          = list[index]; // リストから影の情報を取得
        if (shadow == null) {// 影無かったらつくる
            shadow = GlobalData.CreateShadow();
            UnityEngine.Object.DontDestroyOnLoad(shadow);
            list[index] = shadow;
        }
        shadow.SetActive(true); // 存在化
        shadowTransform = shadow.transform; // Transform取得
    }

    /// <summary>
    /// 稼働終了時の終了化
    /// </summary>
    public override void Finalization(List<int> free) {
        if (shadow != null) {
            shadow.SetActive(false);
        }
        // The object is hidden and kept in the pool for the next user.
        free.Add(index);
    }



    /*
    method:Update
    summary:影オブジェクトの更新
    */
    public override void Update() {
        // A hidden shadow is not moved, so SetVisible(false) also freezes it in place.
        if (!shadow.activeSelf) {
            return;
        }

        var model = character.modelObject; // モデルオブジェクト

        if (model == null) {
            return;
        }

        // X and Z follow the hips while Y is the character's position plus 0.02.
        Vector3 pos = model.GetHipsPosition(); // 影の位置
        pos.y = character.Position.y + ShadowOffsetY;

        shadowTransform.localPosition = pos; // 影に貼り付けて
    }

    /*
    method:SetVisible
    summary:表示の切り替え
    */
    public override void SetVisible(bool b) {
        shadow.SetActive(b);
    }
}

/// <summary>
/// 二足影
/// </summary>
public class CharacterShadowTwoLegs : CharacterShadowOneLeg {

    /*
    method:CharacterShadow
    summary:コンストラクタ
    */
    public CharacterShadowTwoLegs(Character c)
        : base(c) { }

    /*
    method:Update
    summary:影オブジェクトの更新
    */
    public override void Update() {
        if (!shadow.activeSelf) {
            return;
        }

        var model = character.modelObject; // モデルオブジェクト

        if(model == null){
            return;
        }

        Vector3 pos = model.GetHipsPosition(); // 影の位置
        pos.y = character.Position.y + ShadowOffsetY;

        shadowTransform.localPosition = pos; // 影に貼り付けて

        // 足の位置計算
        Vector3 feetyuki = new Vector3(); // 足の間隔
        // Length along the local Z axis grows with the horizontal gap between the feet: gap × 0.5
        // × 4, which is twice the gap, and never below 1. Feet 0.8 apart give 1.6; feet 0.3 apart
        // give 0.6, which is raised to 1.
        feetyuki = model.GetRightFootPosition() - model.GetLeftFootPosition();
        feetyuki.y = 0f;
        float feetscale = feetyuki.magnitude * 0.5f * 4f;
        if (feetscale < 1)
            feetscale = 1;

        Vector3 scale = new Vector3(1.0f, 1.0f, feetscale); // 足の大きさ
        shadowTransform.localScale = scale; // 適応

        // 回転タイプ 法線計算
        Vector3 groundNormal = character.groundNormal; // 地面
        Vector3 upward = Vector3.up; // 座標系の中で計算
        // This rotation takes world up onto the ground normal. It is applied after the character's
        // facing, so the stretched axis follows the character's forward and the shadow tilts with
        // the slope.
        Vector3 axis = Vector3.Cross(upward, groundNormal); // 地面から影計算
        float angle = Vector3.Angle(upward, groundNormal); // 角度
        Quaternion qr = Quaternion.AngleAxis(angle, axis); // 軸と角度から回転求める

        // 前の回転情報を使わないでやるならこれ
        shadowTransform.localRotation = qr * character.Rotation;
    }
}
}
