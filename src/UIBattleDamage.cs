/*
 * Shows one pooled battle popup over a character: a damage or heal number, a cropped label image,
 * or a coloured buff or debuff message. A caller fills it through setNewParameters or
 * setBuffParameters and then resumes it. On resume, afterInstantiateOrResume picks which child
 * elements to show and resets the motion state. Each frame, updateNormal advances a timer-driven
 * state machine: PopUp→Down→Wait→Alpha for most types, and FadeUp or FadeDown→Wait→Alpha for buffs
 * and debuffs. The popup suspends itself when the fade ends. Suspending clears the attacker id and
 * combo count that the owning list reads when it picks a slot.
 */
using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// ダメージUI
    /// </summary>
	public class UIBattleDamage : UIBase 
	{
        /// <summary>
        /// The peak rise in pixels during PopUp; Down then settles back to 91 px above the start,
        /// so the net lift is 91 px.
        /// </summary>
        private const float PopLength = 130f;
        private const float FadeLength = 30f;

        /// <summary>
        /// PopUp lasts DownStartTimr seconds, and Down uses the same length as its divisor, so it
        /// ends at WaitStartTimr (0.6 s). FadeUp and FadeDown also take WaitStartTimr seconds.
        /// </summary>
        private const float DownStartTimr = 0.3f;
        private const float WaitStartTimr = 0.6f;
        /// <summary>
        /// Wait lasts only this long before Alpha begins. Both SetPopEndTime and UpdateAlpha offset
        /// by it, so the fade itself takes exactly the requested time.
        /// </summary>
        private const float FadeStartTimr = 0.001f;

        /// <summary>
        /// 背景画像横幅最小値
        /// </summary>
        private const int BackgroundMinimumWidth = 160;
        /// <summary>
        /// 背景画像縦幅最小値
        /// </summary>
        private const int BackgroundMinimumHeight = 80;

		/// <summary>
		/// 表示タイプ
		/// </summary>
		public enum PopupType
		{
			/// <summary>
			/// Number and Heal show digits. Avoid, Guard, Combo, Critical and Weak show a cropped
			/// region of uiImageText. Buff and Debuff show uiText.
			/// </summary>
			Number,        //ダメージ数字
			Guard,         //防御時
			Avoid,         //回避時
			Combo,         //連続攻撃の2回目以降
			Critical,      //クリティカル数値
			Heal,          //回復時
			Weak,          //属性が弱点だった時
			Buff,          //バフ
			Debuff,        //デバフ
		}

        /// <summary>
        /// 文字表示移動用
        /// </summary>
        private enum DamageModeProcess
        {
            /// <summary>
            /// The values are the states of updateNormal's switch. Every movement state ends in
            /// Wait, and Wait always leads to Alpha.
            /// </summary>
            PopUp = 0,
            Down = 1,
            FadeUp = 2,
            FadeDown = 3,
            Wait = 4,
            Alpha,
        }

		/// <summary>
		/// icon画像
		/// </summary>
		private UIImageNumber uiImageNumber;

		/// <summary>
		/// テキスト
		/// </summary>
		private UIWrapImage uiImageText;

		/// <summary>
		/// 背景
		/// </summary>
		private UIWrapImage uiBackground;

		/// <summary>
		/// テキスト
		/// </summary>
		private UIWrapText uiText;

        /// <summary>
        /// ユニット毎の設定項目
        /// </summary>
        private int attackerId;
        /// <summary>
        /// 0 when setNewParameters received onEnemy true, 1 otherwise; the background is drawn only
        /// when this is 0.
        /// </summary>
        private int sideOfAttacker;
        /// <summary>
        /// Read back by UIBattleDamageList to order combo hits from the same attacker.
        /// </summary>
        private int continuousAttackCount;

        /// <summary>
        /// 表示モード
        /// </summary>
        private bool numberFlag;
        
		/// <summary>
		/// 表示タイプ
		/// </summary>
		private PopupType popupType;

        /// <summary>
        /// 移動用モード
        /// </summary>
        private DamageModeProcess modeProcess;

        /// <summary>
        /// Accumulates Time.deltaTime. It is not reset between PopUp and Down, but it is reset to 0
        /// when Down, FadeUp or FadeDown hands over to Wait, so Wait and Alpha are timed from the
        /// end of the movement.
        /// </summary>
        private float moveTimer;
        private Vector2 startPosition;
        /// <summary>
        /// ResetPopSpeed overwrites this on every resume, so the initializer only matters before
        /// the first resume.
        /// </summary>
        private float popEndTime = 0.4f + 0.001f;


        //バフ、デバフはダメージ数値とテキストの作りが根本的に違う
        //テキストを小さくするのは嫌なので、色を変えることで差別化する
        private readonly Color BuffMsgColor = new Color32(255, 70, 70, 255);            //バフ色(やや赤より)
        private readonly Color DebuffMsgColor = new Color32(100, 100, 255, 255);        //デバフ色(やや青より)
        private readonly Color MsgOutlineColor = new Color32(30, 30, 30, 255);          //デフォルトの色のままだと明度が高いので少し暗くする


		/// <summary>
		/// Children are built in createObjects, not here.
		/// </summary>
		public UIBattleDamage(UICanvas _uiCanvas) : base(_uiCanvas)
		{
		}

		/// <summary>
		/// Creates the four children suspended, each with an independent resume flag, so
		/// afterInstantiateOrResume can resume only the ones the current type needs.
		/// </summary>
		protected override void createObjects()
		{
            //背景
            uiBackground = new UIWrapImage(uiCanvas);
            addOptionalUIAndInstantiate(uiBackground);
            uiBackground.setImage(UIResource.getResource(UIResource.NUM.LOGO_RES_START));
            // This crop is the background's base image; its displayed size is recomputed on each
            // resume from the damage value.
            uiBackground.setUVPixel(224, 184, 152, 128);
            uiBackground.setSize(152, 128);

            //アニメーションの設定
            uiBackground.setOpenCloseAnimation(UIBase.OPEN_CLOSE_ANIMATION.EXPAND, UIBase.OPEN_CLOSE_ANIMATION.NONE);
            uiBackground.setIndependentResumeFlag(true);
            uiBackground.setSuspendImmediately();


			uiImageText = new UIWrapImage(uiCanvas);
			addOptionalUIAndInstantiate(uiImageText);
			uiImageText.setImage(UIResource.getResource(UIResource.NUM.LOGO_BISHAMON));
            uiImageText.setIndependentResumeFlag(true);
			uiImageText.setSuspendImmediately();


            //数字
            uiImageNumber = new UIImageNumber(uiCanvas);
			uiImageNumber.setDrawLeftSideZero(false, true);
			uiImageNumber.setDigitMax(9);
            // This is only a default; setNewParameters picks the digit style for each use.
            uiImageNumber.setType(UIImageNumber.TYPE.HP_DAMAGE_ON_PC);
            addOptionalUIAndInstantiate(uiImageNumber);
			uiImageNumber.setIndependentResumeFlag(true);
			uiImageNumber.setSuspendImmediately();


			//テキスト
			uiText = new UIWrapText(uiCanvas);
			addOptionalUIAndInstantiate(uiText);
            uiText.setOutLine(true);
            uiText.setColor(UINameColor.DEFAULT_NAME_COLOR);
            uiText.setOutLineColor(UINameColor.DEFAULT_OUTLINE_COLOR);
            uiText.setIndependentResumeFlag(true);
            uiText.setSuspendImmediately();
		}



        //新しい値で初期化
        public void setBuffParameters(PopupType _popupType, Character attacker, Character target, string msg)
        {
            // Positions the message above the target's head. GetHeadViewPosition returns viewport
            // coordinates, which are clamped to 0..1 so an off-screen target still gets a popup at
            // the screen edge.
            uiText.setText(msg);
            
            Vector3 v;
            CameraManager.GetHeadViewPosition(target, 0f, 0.1f, out v);
            //画面内に収めておく
            v.x = Mathf.Clamp(v.x, 0f, 1f);
            v.y = Mathf.Clamp(v.y, 0f, 1f);

            int x = uiCanvas.getCoords().convertFromViewportX(v.x);
            int y = uiCanvas.getCoords().convertFromViewportY(v.y);

            // popupType must be set before setPosition, because setPosition's offset depends on
            // it.
            popupType = _popupType;
            setCharacterId(attacker.NetworkId);
            // Passes the field's current value back in, so the combo count is left as it was.
            setContinuousAttackCount(continuousAttackCount);
            startPosition = new Vector2(x, y);
            setPosition(x, y);
            // Restores full opacity, since the previous use faded the popup to alpha 0.
            setAlphaColor(1f);
        }
        /// <summary>
        /// 新しい値でダメージ表示を初期化する
        /// </summary>
        public void setNewParameters(PopupType _popupType, Character attacker, Character target, int damage, bool onEnemy, int continuousAttackCount)
        {
            // onEnemy true maps to 0, which is the only side that gets a background.
            if (onEnemy)
            {
                sideOfAttacker = 0;
            }
            else
            {
                sideOfAttacker = 1;
            }

            int value;
            //マイナスはプラスにする
            if (damage < 0)
            {
                // The digits show the magnitude, and the sign only changes the style. For example,
                // damage -50 as Number shows 50 in HP_RECOVERY style, while -50 as Heal with
                // onEnemy true shows 50 in HP_DAMAGE_ON_PC style.
                value = -damage;

                //回復はマイナス値で表示していて、
                //Heal以外では赤の数値で表示しなければならない
                if (_popupType == PopupType.Heal) {
                    if (!onEnemy)
                    {
                        uiImageNumber.setType(UIImageNumber.TYPE.HP_DAMAGE_ON_ENEMY);
                    }
                    else
                    {
                        uiImageNumber.setType(UIImageNumber.TYPE.HP_DAMAGE_ON_PC);
                    }
                }else{
                    uiImageNumber.setType(UIImageNumber.TYPE.HP_RECOVERY);
                }
            }
            else
            {
                // For positive values, Heal uses the recovery style; otherwise the style follows
                // onEnemy.
                value = damage;

                //Healの場合は回復
                if (_popupType == PopupType.Heal)
                {
                    uiImageNumber.setType(UIImageNumber.TYPE.HP_RECOVERY);
                }else if (onEnemy){
                    //敵からのダメージ
                    uiImageNumber.setType(UIImageNumber.TYPE.HP_DAMAGE_ON_ENEMY);
                } else {
                    //味方からのダメージ
                    uiImageNumber.setType(UIImageNumber.TYPE.HP_DAMAGE_ON_PC);
                }
            }



            //位置
            Vector3 v2;
            if (onEnemy)
            {
                // Enemy targets anchor at the hit bone raised 0.1 world units; the others anchor
                // at the head.
                Vector3 v = target.GetHitBonePosition();
                v.y += 0.1f;
                CameraManager.GetViewPosition(ref v, out v2);
            }
            else
            {
                CameraManager.GetHeadViewPosition(target, 0f, 0.1f, out v2);
            }
            //画面内に収めておく
            v2.x = Mathf.Clamp(v2.x, 0f, 1f);
            v2.y = Mathf.Clamp(v2.y, 0f, 1f);

            int x = uiCanvas.getCoords().convertFromViewportX(v2.x);
            int y = uiCanvas.getCoords().convertFromViewportY(v2.y);


            int mul = 0;
            // Converts the attacker's screen pixel position to canvas X. If the attacker is more
            // than 200 units from the popup, the popup slides 100 units toward the attacker and
            // mul records the side. For example, x = 600 and attackerX = 300 gives a difference of
            // 300, so x becomes 500 and mul is 1.
            int attackerX = uiCanvas.getCoords().convertFromActualScreenX((int)(CameraManager.Camera.WorldToScreenPoint(attacker.Position).x));
            if (MathHelper.Abs(attackerX - x) > 200)
            {
                if (attackerX < x)
                {
                    x -= 100;
                    mul = 1;
                }
                else
                {
                    x += 100;
                    mul = -1;
                }
            }
            // From the second hit of a combo, the popup is jittered by Random.Range(-128, 128),
            // which yields -128..127. The jitter goes along y when the popup was slid sideways and
            // along x otherwise, so stacked hits spread apart.
            if (continuousAttackCount >= 1)
            {
                if (mul != 0)
                {
                    y += Random.Range(-128, 128);
                }
                else
                {
                    x += Random.Range(-128, 128);
                }
            }

            popupType = _popupType;
            setCharacterId(attacker.NetworkId);
            setContinuousAttackCount(continuousAttackCount);
            startPosition = new Vector2(x, y);
            setPosition(x, y);
            // setNumber runs after the setType calls above, so the digits use the style chosen for
            // this hit.
            uiImageNumber.setNumber(value);
            setAlphaColor(1f);
        }

        private void setCharacterId(int _attackerId)
        {
            attackerId = _attackerId;
        }

        /// <summary>
        /// UIBattleDamageList compares this against the requesting attacker's NetworkId.
        /// </summary>
        public int getAttackerCharacterId()
        {
            return attackerId;
        }

        private void setContinuousAttackCount(int _count)
        {
            continuousAttackCount = _count;
        }

        public int getContinuousAttackCount()
        {
            return continuousAttackCount;
        }

		/// <summary>
		/// The base call stores the anchor that the Update* methods read back as x. All four
		/// children are placed at that anchor plus a type-dependent offset, so labels sit beside
		/// the digits. For example, Critical with a number 132 wide and 48 high shifts by (+100,
		/// +40).
		/// </summary>
		public override void setPosition(int _x, int _y)
		{
			base.setPosition(_x, _y);
			
			int px;
			int py;
			switch(popupType)
			{
			case PopupType.Guard:	//防御
				px = 1; py = -1;
				break;
			case PopupType.Combo:	//連続攻撃
				px = -1; py = -1;
				break;
			case PopupType.Critical:	//クリティカル
				px = 1; py = 1;
				break;
			case PopupType.Weak:		//属性が弱点
				px = -1; py = 1;
                break;
            case PopupType.Buff:	    //バフ
            case PopupType.Debuff:	    //デバフ
                px = 0; py = 1;
				break;
			default:
				px = 0; py = 0;
				break;
			}
			// The offset is sized from the number's current dimensions, even for types that hide
			// the number.
			px *= (uiImageNumber.getWidth() - 32);
			py *= (uiImageNumber.getHeight() - 8);//背景を小さくして、数値との隙間を狭くした

			int x2 = x+px;
			int y2 = y+py;

            //背景(表示はバックグラウンドから)
            uiBackground.setPosition(x2, y2);
            //文字・画像
			uiImageText.setPosition(x2, y2);
			//ダメージ数字
			uiImageNumber.setPosition(x2, y2);
			//数字表示がない場合の文字
			uiText.setPosition(x2, y2);
		}

        /// <summary>
        /// Runs only on resume, not on first instantiation, and selects the visible children from
        /// popupType. For that reason, setNewParameters or setBuffParameters must be called before
        /// resume.
        /// </summary>
        protected override void afterInstantiateOrResume(bool instantiate)
        {
            base.afterInstantiateOrResume(instantiate);

            if (!instantiate)
            {
                //背景を表示するタイプかどうか
                bool backgroundFlag = false;

                switch (popupType)
                {
                // Avoid is the only label type without a background.
                case PopupType.Avoid:
                    uiImageText.setUVPixel(184, 208, 136, 40);
                    uiImageText.setSize(136, 40);
                    uiImageText.resume();
                    numberFlag = false;
                    break;
                case PopupType.Guard:
                    uiImageText.setUVPixel(184, 248, 152, 40);
                    uiImageText.setSize(152, 40);
                    uiImageText.resume();
                    numberFlag = false;
                    backgroundFlag = true;
                    break;
				case PopupType.Number:
				case PopupType.Heal:
                    numberFlag = true;
                    backgroundFlag = true;
                    break;
				case PopupType.Combo:
                    uiImageText.setUVPixel(0, 264, 80, 40);
                    uiImageText.setSize(80, 40);
                    uiImageText.resume();
                    numberFlag = false;
                    backgroundFlag = true;
                    break;
                case PopupType.Critical:
                    uiImageText.setUVPixel(0, 208, 184, 56);
                    uiImageText.setSize(184, 56);
                    uiImageText.resume();
                    numberFlag = false;
                    backgroundFlag = true;
                    break;
				case PopupType.Weak:
                    uiImageText.setUVPixel(80, 264, 96, 40);
                    uiImageText.setSize(96, 40);
                    uiImageText.resume();
                    numberFlag = false;
                    backgroundFlag = true;
                    break;
                // Buff and Debuff differ only in text colour; both use the same box, outline and
                // font size.
                case PopupType.Buff:
                    uiText.setSize(128, 64);
                    uiText.setColor(BuffMsgColor);
                    uiText.setOutLineColor(MsgOutlineColor);
                    uiText.setFontSize(32);
                    uiText.resume();
                    numberFlag = false;
                    backgroundFlag = false;
                    break;
                case PopupType.Debuff:
                    uiText.setSize(128, 64);
                    uiText.setColor(DebuffMsgColor);
                    uiText.setOutLineColor(MsgOutlineColor);
                    uiText.setFontSize(32);
                    uiText.resume();
                    numberFlag = false;
                    backgroundFlag = false;
                    break;
                }

                if (numberFlag)
                {
                    uiImageNumber.resume();
                }
                // The background shows only for hits with onEnemy true on types that request it.
                if (sideOfAttacker == 0 && backgroundFlag)
                {
                    int lp;
                    if (numberFlag)
                    {
                        // Buckets the shown value into lp 0..16, with larger values giving a
                        // larger step.
                        int number = uiImageNumber.getNumber();
                        if (number <= 200)
                        {
                            lp = 0;
                        }
                        else if (number <= 500)
                        {
                            lp = 1;
                        }
                        else if (number <= 800)
                        {
                            lp = 2;
                        }
                        else if (number <= 1000)
                        {
                            lp = 3;
                        }
                        else if (number <= 2500)
                        {
                            lp = 4;
                        }
                        else if (number <= 5000)
                        {
                            lp = 5;
                        }
                        else if (number <= 7500)
                        {
                            lp = 6;
                        }
                        else if (number <= 10000)
                        {
                            lp = 7;
                        }
                        else if (number <= 20000)
                        {
                            lp = 8;
                        }
                        else if (number <= 30000)
                        {
                            lp = 9;
                        }
                        else if (number <= 50000)
                        {
                            lp = 10;
                        }
                        else if (number <= 75000)
                        {
                            lp = 11;
                        }
                        else if (number <= 100000)
                        {
                            lp = 12;
                        }
                        else if (number <= 250000)
                        {
                            lp = 13;
                        }
                        else if (number <= 500000)
                        {
                            lp = 14;
                        }
                        else if (number <= 750000)
                        {
                            lp = 15;
                        }
                        else
                        {
                            lp = 16;
                        }
                    }
                    else
                    {
                        lp = 0;
                    }
                    // The background scales by (lp+20)/20 using integer division, which ranges
                    // from 1x to 1.8x. For example, 3000 gives lp 5, so the size is 160*25/20 =
                    // 200 by 80*25/20 = 100. Label-only types use lp 0, which gives 160x80.
                    uiBackground.setSize(BackgroundMinimumWidth * (lp + 20) / 20, BackgroundMinimumHeight * (lp + 20) / 20);
                    uiBackground.resume();
                }

                // Must run after popupType is known, which is why it is called here on each
                // resume.
                ResetPopSpeed();
            }
        }


        protected override void afterCalledSetSuspendOrSetDestroy(bool suspend)
        {
            base.afterCalledSetSuspendOrSetDestroy(suspend);

            // Clearing these on suspend means a recycled popup carries no attacker or combo link
            // from its previous use.
            if (suspend)
            {
                attackerId = 0;
                continuousAttackCount = 0;
            }
        }


        /// <summary>
        /// サイズをジョーカー基準（大きく）にする
        /// </summary>
        public void setScaleByCharacter(Character attacker, Character target)
        {
            // Uses full scale when either side is a leader and half scale otherwise.
            if(attacker.IsLeader || target.IsLeader)
            {
                setScale(1f, 1f, true);
            }
            else
            {
                setScale(0.5f, 0.5f, true);
            }
        }

        /// <summary>
        /// スピードを初期化する
        /// </summary>
        private void ResetPopSpeed()
        {
            // Buffs drift up and debuffs drift down, each with a 1.0 s fade. Every other type pops
            // and bounces, with a 0.4 s fade.
            switch(popupType)
            {
            case PopupType.Buff:
                modeProcess = DamageModeProcess.FadeUp;
                SetPopEndTime(1.0f);
                break;
            case PopupType.Debuff:
                modeProcess = DamageModeProcess.FadeDown;
                SetPopEndTime(1.0f);
                break;
            default:
                modeProcess = DamageModeProcess.PopUp;
                SetPopEndTime(0.4f);
                break;
            }

            moveTimer = 0.0f;
        }

        /// <summary>
        /// 文字が移動する時間を変更
        /// </summary>
        private void SetPopEndTime(float time)
        {
            // For example, time 0.4 gives popEndTime 0.401, measured on the moveTimer that
            // restarts at Wait.
            popEndTime = FadeStartTimr + time;
        }

        protected override void updateNormal()
        {
            // Each handler receives the updated total through a parameter that shadows the field;
            // a handler writes this.moveTimer only to reset it.
            moveTimer += Time.deltaTime;

            switch(modeProcess){
            case DamageModeProcess.PopUp:
                //文字上がる
                UpdatePopUp(moveTimer);
                break;
            case DamageModeProcess.Down:
                //文字下がる
                UpdateDown(moveTimer);
                break;
            case DamageModeProcess.FadeUp:
                //文字上がる
                UpdateFadeUp(moveTimer);
                break;
            case DamageModeProcess.FadeDown:
                //文字下がる
                UpdateFadeDown(moveTimer);
                break;
            case DamageModeProcess.Wait:
                //文字停止
                UpdateWait(moveTimer);
                break;
            case DamageModeProcess.Alpha:
                //文字透過
                UpdateAlpha(moveTimer);
                break;
            }
        }
        /// <summary>
        /// 文字が上がっていくところ
        /// </summary>
        private void UpdatePopUp(float moveTimer)
        {
            // Rises 130 px with cubic ease-out over 0.3 s. Mathf.Lerp clamps t to 0..1, so the
            // frame that passes 0.3 s lands on the peak.
            int posY = (int)Mathf.Lerp(startPosition.y, startPosition.y - PopLength, EaseHelper.CubicEaseOut(moveTimer / DownStartTimr));
            setPosition(x, posY);

            if (moveTimer >= DownStartTimr)
            {
                modeProcess = DamageModeProcess.Down;
            }
        }
        /// <summary>
        /// 文字が下がって止まるところ
        /// </summary>
        private void UpdateDown(float moveTimer)
        {
            // t = (moveTimer - 0.3) / 0.3, so the bounce runs from 0.3 s to 0.6 s; at 0.45 s, t is
            // 0.5. It settles at start - 91.
            int posY = (int)Mathf.Lerp(startPosition.y - PopLength, startPosition.y - 91f, EaseHelper.BounceEaseOut((moveTimer - DownStartTimr) / DownStartTimr));
            setPosition(x, posY);

            if (moveTimer >= WaitStartTimr)
            {
                this.moveTimer = 0;
                modeProcess = DamageModeProcess.Wait;
            }
        }

        /// <summary>
        /// バフの動き_Up
        /// </summary>
        private void UpdateFadeUp(float moveTimer)
        {
            // Moves linearly from 15 px below the start to 15 px above it over 0.6 s;
            // UpdateFadeDown runs the same path in reverse.
            int posY = (int)Mathf.Lerp(startPosition.y + 15.0f, startPosition.y - 15.0f, moveTimer / WaitStartTimr);
            setPosition(x, posY);

            if (moveTimer >= WaitStartTimr)
            {
                this.moveTimer = 0;
                modeProcess = DamageModeProcess.Wait;
            }
        }

        /// <summary>
        /// バフの動き_Down
        /// </summary>
        private void UpdateFadeDown(float moveTimer)
        {
            int posY = (int)Mathf.Lerp(startPosition.y - 15.0f, startPosition.y + 15.0f, moveTimer / WaitStartTimr);
            setPosition(x, posY);

            if (moveTimer >= WaitStartTimr)
            {
                this.moveTimer = 0;
                modeProcess = DamageModeProcess.Wait;
            }
        }

        /// <summary>
        /// 完全に止まる
        /// 少し停止させないと文字クリのところで文字が動いているようにおもえる
        /// </summary>
        private void UpdateWait(float moveTimer)
        {
            // The threshold is 0.001 s, so Wait normally lasts a single frame.
            if (moveTimer >= FadeStartTimr)
            {
                modeProcess = DamageModeProcess.Alpha;
            }
        }

        /// <summary>
        /// 透過していくところ
        /// </summary>
        private void UpdateAlpha(float moveTimer)
        {
            // Maps the elapsed fade time to 0..1 and then inverts it into alpha. For example, with
            // popEndTime 0.401, moveTimer 0.201 gives lp 0.5 and alpha 0.5.
            float lp = (moveTimer - FadeStartTimr) / (popEndTime - FadeStartTimr);
            if (lp < 0.0f)
            {
                lp = 0.0f;
            }
            else if (lp > 1.0f)
            {
                lp = 1.0f;
            }
            lp = 1.0f - lp;
            setAlphaColor(lp);

            if (moveTimer >= popEndTime){
                // The number is suspended immediately, while the popup itself goes through
                // setSuspend.
                uiImageNumber.setSuspendImmediately();
                setSuspend();
            }
        }
	}
}
