/*
 * Keeps a fixed-capacity pool of UIBattleDamage popups, creating each one lazily under a parent
 * UI. createNewPopupDamage turns a display type plus critical and weak flags into several popups,
 * and createNewPopupReserve makes one message popup. Every request takes a slot from
 * getBlankUIBattleDamage, fills it with parameters and scale, and then resumes it. That order
 * matters because resume reads the type set by the parameters. A suspended popup counts as a free
 * slot.
 */
using UnityEngine;

namespace Briletro
{
    public class UIBattleDamageList
    {
        /// <summary>
        /// Only the first battleDamageNum entries have been created; the rest of the array stays
        /// null.
        /// </summary>
        private UIBattleDamage[] uiBattleDamages;

        private UIBase parent;
        private UICanvas uiCanvas;
        private int battleDamageNum;

        public UIBattleDamageList(int capacity, UIBase parent, UICanvas uiCanvas)
        {
            this.parent = parent;
            this.uiCanvas = uiCanvas;
            uiBattleDamages = new UIBattleDamage[capacity];
        }

        /// <summary>
        /// 連続攻撃で数字を作成するとき
        /// </summary>
        private UIBattleDamage getBlankUIBattleDamage(int attackerId, int continuousAttackCount)
        {
            // For combo hits, start moves past the highest-indexed active popup of the same
            // attacker with a lower combo count. For example, if A's first hit is active in slots
            // 0 and 2, start becomes 3, so the new hit is taken from a later slot.
            int start = 0;
            if (continuousAttackCount >= 1)
            {
                for (int lp = 0; lp < battleDamageNum; ++lp)
                {
                    UIBattleDamage uiBattleDamage = uiBattleDamages[lp];
                    if (uiBattleDamage.getSuspendedFlagWithOutClosing())
                    {
                        continue;
                    }
                    if (uiBattleDamage.getAttackerCharacterId() != attackerId)
                    {
                        continue;
                    }
                    if (uiBattleDamage.getContinuousAttackCount() >= continuousAttackCount)
                    {
                        continue;
                    }

                    start = lp + 1;
                }
            }

            //すでに出ているダメージ数値で、すこし前の連続攻撃数値
            for (int lp = start; lp < battleDamageNum; ++lp)
            {
                UIBattleDamage uiBattleDamage = uiBattleDamages[lp];
                if (uiBattleDamage.getSuspendedFlagWithOutClosing())
                {
                    return uiBattleDamage;
                }
            }

            //新しく出すもの
            if (start >= 1)
            {
                for (int lp = 0; lp < battleDamageNum; ++lp)
                {
                    UIBattleDamage uiBattleDamage = uiBattleDamages[lp];
                    if (uiBattleDamage.getSuspendedFlagWithOutClosing())
                    {
                        return uiBattleDamage;
                    }
                }
            }

            //数が足りないので新しく作成
            if (battleDamageNum < uiBattleDamages.Length)
            {
                UIBattleDamage uiBattleDamage = CreateDamage(parent, uiCanvas);
                uiBattleDamages[battleDamageNum++] = uiBattleDamage;
                return uiBattleDamage;
            }

            //表示時間が一番古い物
            {
                // When the pool is full and nothing is free, reuses the popup with the largest
                // getPassedTime, suspending it at once.
                UIBattleDamage oldBattleDamage = uiBattleDamages[0];
                for (int lp = 1; lp < battleDamageNum; ++lp)
                {
                    UIBattleDamage uiBattleDamage = uiBattleDamages[lp];
                    if (oldBattleDamage.getPassedTime() < uiBattleDamage.getPassedTime())
                    {
                        oldBattleDamage = uiBattleDamage;
                    }
                }

                oldBattleDamage.setSuspendImmediately();
                return oldBattleDamage;
            }
        }

        /// <summary>
        /// Registers the popup under parent with an independent resume flag and starts it
        /// suspended, so it counts as free straight away.
        /// </summary>
        private UIBattleDamage CreateDamage(UIBase parent, UICanvas uiCanvas)
        {
            UIBattleDamage uiBattleDamage = new UIBattleDamage(uiCanvas);
            parent.addOptionalUIAndInstantiate(uiBattleDamage);
            uiBattleDamage.setIndependentResumeFlag(true);
            uiBattleDamage.setSuspendImmediately();

            return uiBattleDamage;
        }

        /// <summary>
        /// ポップアップする独自のメッセージを作成
        /// </summary>
        public void createNewPopupReserve(BattlePopupReserveData reserve)
        {
            // A combo count of 0 skips the attacker-ordering step.
            UIBattleDamage uiBattleDamage = getBlankUIBattleDamage(reserve.attacker.NetworkId, 0);
            uiBattleDamage.setBuffParameters(reserve.popupType, reserve.attacker, reserve.target, reserve.msg);
            uiBattleDamage.setScaleByCharacter(reserve.attacker, reserve.target);
            uiBattleDamage.resume();
        }

        /// <summary>
        /// ダメージ数値を作成する
        /// </summary>
        public void createNewPopupDamage(UIBattle_DAMAGE_DISPLAY_TYPE damageDisplayType, Character attacker, Character target, int damage, int continuousAttackCount, bool onEnemyFlag, bool criticalFlag, bool weakFlag)
        {
            // Number gives digits only, Heal gives Heal digits, and Avoid or Miss gives an Avoid
            // label only. Guard gives digits plus a Guard label. Any other value leaves both flags
            // false, so only the critical or weak labels appear.
            bool numberFlag = false;
            bool guardFlag = false;
            UIBattleDamage.PopupType type = UIBattleDamage.PopupType.Number;
            UIBattleDamage.PopupType type2 = UIBattleDamage.PopupType.Number;
            switch (damageDisplayType)
            {
            case UIBattle_DAMAGE_DISPLAY_TYPE.Number:
                numberFlag = true;
                break;
            case UIBattle_DAMAGE_DISPLAY_TYPE.Heal:
                type2 = UIBattleDamage.PopupType.Heal;
                numberFlag = true;
                break;
            case UIBattle_DAMAGE_DISPLAY_TYPE.Avoid:
            case UIBattle_DAMAGE_DISPLAY_TYPE.Miss:
                guardFlag = true;
                type = UIBattleDamage.PopupType.Avoid;
                break;
            case UIBattle_DAMAGE_DISPLAY_TYPE.Guard:
                numberFlag = true;
                guardFlag = true;
                type = UIBattleDamage.PopupType.Guard;
                break;
            }

            // Critical and Weak labels each take their own slot. They still receive the damage
            // value, and setPosition uses it to offset the label beside the digits.
            if (criticalFlag)
            {
                UIBattleDamage uiBattleDamage = getBlankUIBattleDamage(attacker.NetworkId, continuousAttackCount);
                uiBattleDamage.setNewParameters(UIBattleDamage.PopupType.Critical, attacker, target, damage, onEnemyFlag, continuousAttackCount);
                uiBattleDamage.setScaleByCharacter(attacker, target);
                uiBattleDamage.resume();
            }
            if (weakFlag)
            {
                UIBattleDamage uiBattleDamage = getBlankUIBattleDamage(attacker.NetworkId, continuousAttackCount);
                uiBattleDamage.setNewParameters(UIBattleDamage.PopupType.Weak, attacker, target, damage, onEnemyFlag, continuousAttackCount);
                uiBattleDamage.setScaleByCharacter(attacker, target);
                uiBattleDamage.resume();
            }

            // Pass 0 creates the digit popup using type2, and pass 1 creates the label using type.
            // For example, a critical Guard hit produces three popups: Critical, Number and Guard.
            for (int lp = 0; lp < 2; ++lp)
            {
                if (lp == 0 && numberFlag == false)
                {
                    continue;
                }
                if (lp == 1 && guardFlag == false)
                {
                    continue;
                }

                UIBattleDamage uiBattleDamage = getBlankUIBattleDamage(attacker.NetworkId, continuousAttackCount);
                UIBattleDamage.PopupType type3;
                if (lp == 0)
                {
                    type3 = type2;
                }
                else
                {
                    type3 = type;
                }
                uiBattleDamage.setNewParameters(type3, attacker, target, damage, onEnemyFlag, continuousAttackCount);
                uiBattleDamage.setScaleByCharacter(attacker, target);
                uiBattleDamage.resume();
            }
        }
    }
}
