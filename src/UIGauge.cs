/*
 * Draws a horizontal gauge from up to four nine-patch images: a backing, a bar at the animated
 * value, a bar at the target value and a frame. setGaugeType picks the source sheet, the UV
 * rectangles and which layers exist, so it has to run before createObjects for those layer flags
 * to count. setPercentage records a new target, and updateNormal then moves the drawn value toward
 * it over one second. Each step goes through setImagePamameters, which sizes and left-aligns both
 * bars from width, percentage and aimPercentage. On HP-style types a falling gauge also shakes
 * around its position until the value settles.
 */
using UnityEngine;

namespace Briletro
{
    public class UIGauge : UIBase
    {
        /// <summary>
        /// Only HP_ONHEAD, HP_ONHEAD_ENEMY, OPC_HP, LOADING and BASE_EXP_ON_STATUS get layout
        /// values in setGaugeType; FIELD_HP and ACTION_TIME keep whatever the fields already hold.
        /// </summary>
        public enum GAUGE_TYPE
        {
            FIELD_HP,
            HP_ONHEAD,
            HP_ONHEAD_ENEMY,
            OPC_HP,
            ACTION_TIME,
            LOADING,
            BASE_EXP_ON_STATUS,
        }

        private UIWrapImage uiGaugeBack;
        /// <summary>
        /// Drawn at the animated percentage, so during a drop it trails behind the front bar and
        /// shows the part being lost.
        /// </summary>
        private UIWrapImage uiGaugeTakenDamage;
        /// <summary>
        /// Drawn at aimPercentage, so it jumps to a new target at once.
        /// </summary>
        private UIWrapImage uiGaugeFront;
        private UIWrapImage uiGaugeFrontFrame;

        //元画像での座標などの設定情報
        private int gaugeUVPosX;	//ゲージのUV座標X位置
        private int gaugeUVPosY;	//ゲージのUV座標Y位置
        private int gaugeDamageUVPosY;	//ダメージゲージのUV座標Y位置
        private int gaugeUVWidth;		//ゲージのUVの幅
        private int gaugeUVHeight;		//ゲージのUVの高さ
        private int gaugeNinePatchL;	//ゲージのNinePatchの左の幅
        private int gaugeNinePatchR;	//ゲージのNinePatchの右の幅

        /// <summary>
        /// Inset in pixels on each side; the bars can be at most width minus twice this wide, e.g.
        /// 100 - 2 * 7 = 86.
        /// </summary>
        private int gaugeWidthOffset;	//ゲージの画像サイズオフセット

        /// <summary>
        /// Seconds accumulated since the current target was set; setPercentage resets it to 0.
        /// </summary>
        private float aimTime;
        /// <summary>
        /// Set on each shake frame so that, once the value settles, checkAndUpdatePercentage puts
        /// every layer back at the unshaken point.
        /// </summary>
        private bool needResetPositionFlag;

        private GAUGE_TYPE gaugeType;

        private bool vibrationWhenGetDamageFlag;	//ダメージを受けたときの振動ON/OFF

        //表示するかどうかはここで設定する
        private bool showGaugeBackFlag = true;
        private bool showTakenDamageFlag = true;
        private bool showGaugeFrontFrameFlag = true;

        /// <summary>
        /// Target value; values act as percent of the full width (value * max / 100) and are not
        /// clamped here.
        /// </summary>
        private int aimPercentage = 100;
        /// <summary>
        /// Value the damage bar currently shows, stepping toward aimPercentage each frame.
        /// </summary>
        private int percentage = 100;
        /// <summary>
        /// Value the current transition started from; the interpolation runs from here to
        /// aimPercentage.
        /// </summary>
        private int startAimPercentage = 100;

        /// <summary>
        /// When false, setImagePamameters always suspends the damage bar.
        /// </summary>
        private bool showLostHPFlag = true;	//残HP表示


        public UIGauge(UICanvas _canvasPartsManager) : base(_canvasPartsManager)
        {
            // All four images exist from construction, so setGaugeType can configure them before
            // createObjects adds any to the canvas.
            uiGaugeBack = new UIWrapImage(uiCanvas, UICanvas.PARTS_TYPE.NINE_PATCH);
            uiGaugeTakenDamage = new UIWrapImage(uiCanvas, UICanvas.PARTS_TYPE.NINE_PATCH);
            uiGaugeFront = new UIWrapImage(uiCanvas, UICanvas.PARTS_TYPE.NINE_PATCH);
            uiGaugeFrontFrame = new UIWrapImage(uiCanvas, UICanvas.PARTS_TYPE.NINE_PATCH);

            //レジューム後にパラメータ設定を行う。
            uiGaugeTakenDamage.setIndependentResumeFlag(true);
            uiGaugeFront.setIndependentResumeFlag(true);
        }

        protected override void createObjects()
        {
            // The show flags are read only here, so a type that turns them off must be set before
            // objects are created; the front bar is always added.
            if (showGaugeBackFlag)
            {
                addOptionalUIAndInstantiate(uiGaugeBack);
            }

            if (showTakenDamageFlag)
            {
                addOptionalUIAndInstantiate(uiGaugeTakenDamage);
            }

            addOptionalUIAndInstantiate(uiGaugeFront);

            if (showGaugeFrontFrameFlag)
            {
                addOptionalUIAndInstantiate(uiGaugeFrontFrame);
            }
        }

        protected override void afterInstantiateOrResume(bool instantiate)
        {
            base.afterInstantiateOrResume(instantiate);
            // Bar UVs and sizes depend on the current values, so they are derived again whenever
            // the images are created or resumed.
            setImagePamameters();
        }

        //毎フレーム呼ばれる
        protected override void updateNormal()
        {
            checkAndUpdatePercentage();
        }

        /// <summary>
        /// サイズを設定する
        /// </summary>
        public override void setSize(int _width, int _height)
        {
            base.setSize(_width,_height);

            // Only the backing and frame take the full size; the two bars get their size from
            // width the next time setImagePamameters runs.
            uiGaugeBack.setSize(width, height);
            uiGaugeFrontFrame.setSize(width, height);
        }


        /// <summary>
        /// 位置を設定する
        /// </summary>
        public override void setPosition(int _x,int _y)
        {
            base.setPosition(_x,_y);
            // Places every layer at the unshaken coordinates.
            locateObjects(x, y);
        }

        /// <summary>
        /// ゲージのタイプを設定する
        /// </summary>
        public void setGaugeType(GAUGE_TYPE _gaugeType)
        {
            gaugeType = _gaugeType;
            // Each case sets the sheet, the bar UV origin and size and the nine-patch caps, then
            // setImagePamameters applies them.
            switch (gaugeType)
            {
                case GAUGE_TYPE.HP_ONHEAD:
                case GAUGE_TYPE.OPC_HP:
                    uiGaugeBack.setImage(UIResource.getResource(UIResource.NUM.LOGO_RES_START));
                    uiGaugeTakenDamage.setImage(UIResource.getResource(UIResource.NUM.LOGO_RES_START));
                    uiGaugeFront.setImage(UIResource.getResource(UIResource.NUM.LOGO_RES_START));
                    uiGaugeFrontFrame.setImage(UIResource.getResource(UIResource.NUM.LOGO_RES_START));

                    // The damage bar is cut from the same column as the front bar but from this
                    // row, so the two bars differ only in source row.
                    gaugeDamageUVPosY = 208;
                    gaugeWidthOffset = 7;

                    //背景左右分割なし
                    gaugeUVPosX = 191;
                    gaugeUVPosY = 232;
                    gaugeUVWidth = 26;
                    gaugeUVHeight = 24;
                    gaugeNinePatchL = 9;
                    gaugeNinePatchR = 9;
                    // Bars start with full 9-pixel caps; setImagePamameters narrows them as a bar
                    // shrinks.
                    uiGaugeTakenDamage.setNinePatchBorder(gaugeNinePatchL, 0, gaugeNinePatchR, 0);
                    uiGaugeFront.setNinePatchBorder(gaugeNinePatchL, 0, gaugeNinePatchR, 0);

                    // Backing and frame use 40x24 cells with 16-pixel caps, stretched over the
                    // whole gauge by setSize.
                    uiGaugeBack.setUVPixel(184, 184, 40, 24);
                    uiGaugeBack.setNinePatchBorder(16, 0, 16, 0);

                    uiGaugeFrontFrame.setUVPixel(184, 304, 40, 24);
                    uiGaugeFrontFrame.setNinePatchBorder(16, 0, 16, 0);

                    // Only the HP cases set the shake flag; the other cases leave it as it was.
                    vibrationWhenGetDamageFlag = true;
                    break;

                case GAUGE_TYPE.HP_ONHEAD_ENEMY:
                    uiGaugeBack.setImage(UIResource.getResource(UIResource.NUM.LOGO_RES_START));
                    uiGaugeTakenDamage.setImage(UIResource.getResource(UIResource.NUM.LOGO_RES_START));
                    uiGaugeFront.setImage(UIResource.getResource(UIResource.NUM.LOGO_RES_START));
                    uiGaugeFrontFrame.setImage(UIResource.getResource(UIResource.NUM.LOGO_RES_START));

                    gaugeDamageUVPosY = 208;
                    gaugeWidthOffset = 7;

                    //背景左右分割なし
                    gaugeUVPosX = 151;
                    gaugeUVPosY = 232;
                    gaugeUVWidth = 26;
                    gaugeUVHeight = 24;
                    gaugeNinePatchL = 9;
                    gaugeNinePatchR = 9;
                    uiGaugeTakenDamage.setNinePatchBorder(gaugeNinePatchL, 0, gaugeNinePatchR, 0);
                    uiGaugeFront.setNinePatchBorder(gaugeNinePatchL, 0, gaugeNinePatchR, 0);

                    uiGaugeBack.setUVPixel(144, 184, 40, 24);
                    uiGaugeBack.setNinePatchBorder(16, 0, 16, 0);

                    uiGaugeFrontFrame.setUVPixel(144, 304, 40, 24);
                    uiGaugeFrontFrame.setNinePatchBorder(16, 0, 16, 0);

                    vibrationWhenGetDamageFlag = true;	//被ダメで振動
                    break;

                case GAUGE_TYPE.LOADING:
                    // Only the front bar gets an image; the other layers are switched off below.
                    uiGaugeFront.setImage(UIResource.getResource(UIResource.NUM.LOGO_RES_START));

                    //フロント
                    gaugeUVPosX		= 360;
                    gaugeUVPosY		= 424;
                    gaugeUVWidth	= 24;
                    gaugeUVHeight	= 8;
                    gaugeNinePatchL	= 8;
                    gaugeNinePatchR	= 8;
                    uiGaugeFront.setNinePatchBorder(gaugeNinePatchL, 0, gaugeNinePatchR, 0);

                    //他も無効にする
                    showGaugeBackFlag = false;
                    showTakenDamageFlag = false;
                    showGaugeFrontFrameFlag = false;
                    break;

                case GAUGE_TYPE.BASE_EXP_ON_STATUS:
                    // Different sheet; no nine-patch border is set here, so gaugeNinePatchL and R
                    // keep their earlier values (0 if no earlier type set them).
                    uiGaugeFront.setImage(UIResource.getResource(UIResource.NUM.LOGO_BISHAMON));

                    //フロント
                    gaugeUVPosX		= 512;
                    gaugeUVPosY		= 168;
                    gaugeUVWidth	= 112;
                    gaugeUVHeight	= 8;

                    //他も無効にする
                    showGaugeBackFlag = false;
                    showTakenDamageFlag = false;
                    showGaugeFrontFrameFlag = false;
                    break;
            }
            setImagePamameters();
        }

        /// <summary>
        /// ゲージの色を設定する
        /// </summary>
        public void setFrontColor(Color _frontColor)
        {
            uiGaugeFront.setColor(_frontColor);
        }


        /// <summary>
        /// ゲージの割合を設定する
        /// 変化中に設定した場合は、変化の割合から開始する
        /// </summary>
        public void setPercentage(int _newPercentage)
        {
            // Repeating the current target does not restart the transition.
            if (aimPercentage == _newPercentage)
            {
                return;
            }
            // The drawn value jumps to the old target first: while animating 100 to 50 and showing
            // 70, setPercentage(20) makes percentage and startAimPercentage 50 and the target 20.
            percentage = aimPercentage;
            aimPercentage = _newPercentage;
            startAimPercentage = percentage;
            aimTime = 0.0f;
        }

        /// <summary>
        /// ゲージの割合を即座に変更する
        /// 変化中に設定した場合は、強制的に変化量を即時更新する
        /// </summary>
        public void setPercentageImmediately(int _newPercentage)
        {
            // Both values match afterwards, so checkAndUpdatePercentage does no animation;
            // setPercentage resets startAimPercentage and aimTime before they are used again.
            aimPercentage = _newPercentage;
            percentage = _newPercentage;
            setImagePamameters();
        }

        /// <summary>
        /// ゲージの割合を更新する
        /// </summary>
        public void checkAndUpdatePercentage()
        {
            // Once settled, there is at most one reposition after shaking, then nothing until the
            // target changes.
            if (percentage == aimPercentage)
            {
                if (needResetPositionFlag)
                {
                    needResetPositionFlag = false;
                    locateObjects(x, y);
                }
                return;
            }

            bool gainFlag = false;
            // gainFlag ends up true only when the drawn value is above the target, i.e. the gauge
            // is falling.
            if (percentage < aimPercentage)
            {
                //ゲージ増加
            }
            else
            {
                //ゲージ減少
                gainFlag = true;
            }

            aimTime += Time.deltaTime;
            const float changeTime = 1.0f;
            // Frame time drives a one-second transition: after 0.25 s of frames timeRate is 0.25,
            // and from 1 s on it stays at 1.
            float timeRate = Mathf.Clamp(aimTime / changeTime, 0.0f, 1.0f);

            // Both bars are refreshed every frame; the front bar stays at aimPercentage while the
            // damage bar follows percentage.
            percentage = MathHelper.LerpToInt(startAimPercentage, aimPercentage, timeRate);
            setImagePamameters();

            // Shaking happens only on types with the shake flag and only while the gauge is
            // falling.
            if (vibrationWhenGetDamageFlag && gainFlag)
            {
                //差分量に応じた微振動を起こす
                int vibrationRange = MathHelper.Abs(percentage - aimPercentage) / 10 + 2;
                // With 70 shown and a target of 40 the range is 30 / 10 + 2 = 5, and the integer
                // Random.Range gives offsets from -5 to 4 on each axis.
                locateObjects(x + UnityEngine.Random.Range(-vibrationRange, vibrationRange), y + UnityEngine.Random.Range(-vibrationRange, vibrationRange));	//座標をずらした状態でポジション更新

                //ポジション更新をかけなおす
                needResetPositionFlag = true;
            }
        }

        /// <summary>
        /// ゲージの割合を取得する
        /// </summary>
        public int getPercentage()
        {
            // Returns the animated value, not the target passed to setPercentage.
            return percentage;
        }

        /// <summary>
        /// 割合に応じてパーツサイズ等をセットする
        /// </summary>
        private void setImagePamameters()
        {
            bool ignorePercentageFlag = false;	//Percentage無視フラグ
            // HP_ONHEAD, HP_ONHEAD_ENEMY, OPC_HP and LOADING keep the full UV width at any
            // percentage, so their bars stretch the whole cell instead of cropping it.
            switch (gaugeType)
            {
                case GAUGE_TYPE.FIELD_HP:
                    break;

                case GAUGE_TYPE.HP_ONHEAD:
                case GAUGE_TYPE.HP_ONHEAD_ENEMY:
                case GAUGE_TYPE.OPC_HP:
                    ignorePercentageFlag = true;
                    break;

                case GAUGE_TYPE.ACTION_TIME:
                    break;

                case GAUGE_TYPE.LOADING:
                    ignorePercentageFlag = true;
                    break;

                case GAUGE_TYPE.BASE_EXP_ON_STATUS:
                    break;
            }

            //ゲージの最大幅
            int gaugeUVWidthMax = width - gaugeWidthOffset * 2;

            //表示割合からUVを決定
            int spriteUVWidthFront = gaugeUVWidth;	//フロント
            // Other types crop the source, e.g. BASE_EXP_ON_STATUS at 50% samples 112 * 50 / 100 =
            // 56 UV pixels and at 0% samples none.
            if (!ignorePercentageFlag)
            {
                spriteUVWidthFront = gaugeUVWidth * percentage / 100;
            }

            //現在値を表示
            if (spriteUVWidthFront >= 1 && showLostHPFlag)
            {
                //現在値の表示
                if (!getSuspendedFlagWithOutClosing() && uiGaugeTakenDamage.getSuspendFlag())
                {
                    // A bar is resumed only when the gauge itself is not suspended, so a hidden
                    // gauge keeps its bars hidden.
                    uiGaugeTakenDamage.resume();
                }

                //変化後割合からSIZEを決定
                int uiSize = gaugeUVWidthMax * percentage / 100;

                // The left cap shrinks when the bar is narrower than the cap, and the right cap
                // appears only in the last R pixels: with max 86, caps 9 and 50%, size 43 gives
                // left 9 and right clamp(43 - 77) = 0.
                int leftPatchSize = Mathf.Clamp(uiSize, 0, gaugeNinePatchL);
                int rightPatchSize = Mathf.Clamp(uiSize - (gaugeUVWidthMax - gaugeNinePatchR), 0, gaugeNinePatchR);
                uiGaugeTakenDamage.setNinePatchBorder(leftPatchSize, 0, rightPatchSize, 0);

                // The UV width drops by the hidden part of the right cap: with UV width 26, the
                // case above samples 26 - 9 = 17 pixels; at 95% the size is 81, right 4, and it
                // samples 21.
                uiGaugeTakenDamage.setUVPixel(gaugeUVPosX, gaugeDamageUVPosY, spriteUVWidthFront - (gaugeNinePatchR - rightPatchSize), gaugeUVHeight);					//ゲージサイズ(右端用調整)
                uiGaugeTakenDamage.setSize(uiSize, height);
                // With width 100, offset 7 and x 0, a 43-pixel bar is centred at -50 + 7 + 21 =
                // -22.
                uiGaugeTakenDamage.setPosition(x - width / 2 + gaugeWidthOffset + uiGaugeTakenDamage.getWidth() / 2, y);	//座標はゲージの左に合わせる
            }
            else
            {
                // A zero-width crop or showLostHPFlag set to false hides the damage bar.
                if (!uiGaugeTakenDamage.getSuspendFlag())
                {
                    uiGaugeTakenDamage.setSuspendImmediately();
                }
            }

            //変化後割合から表示割合を決定
            if (!ignorePercentageFlag)
            {
                // Recomputed from aimPercentage, so the front bar shows the destination while the
                // damage bar animates.
                spriteUVWidthFront = gaugeUVWidth * aimPercentage / 100;
            }

            //現在値を表示
            if (spriteUVWidthFront >= 1)
            {
                //現在値の表示
                if (!getSuspendedFlagWithOutClosing() && uiGaugeFront.getSuspendFlag())
                {
                    uiGaugeFront.resume();
                }

                //変化後割合からSIZEを決定
                int uiSizeAim = gaugeUVWidthMax * aimPercentage / 100;

                // Same cap rule as the damage bar, driven by the target size.
                int leftPatchSize = Mathf.Clamp(uiSizeAim, 0, gaugeNinePatchL);
                int rightPatchSize = Mathf.Clamp(uiSizeAim - (gaugeUVWidthMax - gaugeNinePatchR), 0, gaugeNinePatchR);
                uiGaugeFront.setNinePatchBorder(leftPatchSize, 0, rightPatchSize, 0);

                uiGaugeFront.setUVPixel(gaugeUVPosX, gaugeUVPosY, spriteUVWidthFront - (gaugeNinePatchR - rightPatchSize), gaugeUVHeight);					//ゲージサイズ(右端用調整)
                uiGaugeFront.setSize(uiSizeAim, height);
                uiGaugeFront.setPosition(x - width / 2 + gaugeWidthOffset + uiGaugeFront.getWidth() / 2, y);	//座標はゲージの左に合わせる
            }
            else
            {
                // At 0% on a cropping type the front bar is hidden instead of drawn with no width.
                if (!uiGaugeFront.getSuspendFlag())
                {
                    uiGaugeFront.setSuspendImmediately();
                }
            }
        }

        /// <summary>
        /// Backing and frame are centred on the point; the bars are left-aligned inside the inset
        /// using their current widths, so shaken coordinates move every layer together.
        /// </summary>
        private void locateObjects(int _x, int _y)
        {
            uiGaugeBack.setPosition(_x, _y);
            uiGaugeTakenDamage.setPosition(_x - width / 2 + gaugeWidthOffset + uiGaugeTakenDamage.getWidth() / 2, _y);
            uiGaugeFront.setPosition(_x - width / 2 + gaugeWidthOffset + uiGaugeFront.getWidth() / 2, _y);
            uiGaugeFrontFrame.setPosition(_x, _y);
        }
    }
}
