/*
 * Drives one battle skill button through a repeating step cycle: READY while it charges,
 * SELECTABLE when it can be pushed, CAST, USING (the effect period) and COOLDOWN, then back to
 * READY once a replacement skill has been requested. The owning control panel calls
 * calledEveryFrame once per frame; it turns button input into buttonDecidedFlag, refreshes the
 * shown icon and name, draws the images for the current step, updates the remaining-time digits
 * and then runs the handler for that step. Step timers only advance while the battle is not
 * all-stopped, and every step change made through setPanelStep raises panelStepInit so that the
 * next handler run does its one-time entry setup. Outside calls such as changeStepUsing,
 * finishUsingSkillAnimation, setReplaceSkill and cancelUsingSkillAnimation move the panel between
 * steps. The shown skill is the combo skill when one is set, otherwise the base skill, and icon
 * changes are shown either as a 180-degree flip or as a fade-out.
 */
using UnityEngine;

namespace Briletro
{
	public class UIBattleSkillPanel : UIBase
	{
		public enum COMBO_INDICATION_TYPE
		{
			NONE,
			SHINE_MATCH,
			AVOID_DEFENSE
		}

		public enum UITARGET
		{
			NONE = -1,
			ENEMY0,
			ENEMY1,
			ENEMY2,
			ENEMY3,
			PLAYER_ALL = 10,
			ENEMY_ALL
		}

		public enum SKILLPANEL_STEP
		{
			START,
			READY,
			SELECTABLE,
			USING,
			COOLDOWN,
			CAST
		}

		private enum EFFECT
		{
			DECIDE,
			VANISHING,
			AVOID,
			CHANGE_COMBO,
			SKILL_CRITICAL_DECIDE,
			SKILL_COOLDOWN,
			SKILL_READY,
			SKILL_USING,
			MAX
		}

		public const int WIDTH = 128;

		public const int HEIGHT = 128;

		private const float PushedScaleDuration = 0.3f;

		private const float PushedScale = 1.5f;

		private UIOptFuncVibration optFuncVibration;

		private UIBattleControlPanel uiControlPanel;

		/// <summary>
		/// One effect per EFFECT value; createEffect fills the slots in enum order and resumeEffect
		/// looks them up by casting the enum to an index, so slot order must match EFFECT.
		/// </summary>
		private UIWrapEffect[] uiEffect = new UIWrapEffect[8];

		/// <summary>
		/// Frame counter set to 30 when USING starts; calledEveryFrame counts it down to blend the
		/// icon from the enabled colour to the disabled colour over 30 frames.
		/// </summary>
		private int usingTimeCount;

		private BattleSkillData skillData;

		private BattleSkillData comboSkillData;

		private BattleSkillData explanationSkillData;

		/// <summary>
		/// Id of the icon now on screen; changePanelImage reloads or flips the icon whenever the
		/// wanted id differs, and eachBattleInit sets -1 so the next call reloads it.
		/// </summary>
		private int showingSkillId;

		/// <summary>
		/// Last value given to setEnablePush; a push only becomes a decision while this is true and
		/// no tutorial lock is set.
		/// </summary>
		private bool enablePushFlag;

		private bool shortLockFlag;

		private bool lockFlag;

		private bool tutorialLockFlag;

		private UIWrapButton uiButton;

		public UIWrapButton LongPushButton;

		private UIWrapImage uiImageSkillIcon;

		private UIWrapImage uiImageEffect_Ready;

		private UIWrapImage uiImageEffect_CoolWhite;

		private UIWrapImage uiImageEffect_CoolBlack;

		private UIImageNumber uiTextAllTime;

		private UIImageNumber uiTextAllMsTime;

		private UIWrapImage uiImageCastAndEffectAndCooldownBarBase;

		private UIWrapImage uiImageCastBar;

		private UIWrapImage uiImageEffectBar;

		private UIWrapImage uiImageCooldownBar;

		private UIWrapImage uiImageSkillNameBack;

		private UIWrapText uiTextSkillName;

		private bool uiImageChainFlg;

		/// <summary>
		/// Public and set directly by setReplaceSkill, which skips setPanelStep and so does not
		/// raise panelStepInit.
		/// </summary>
		public SKILLPANEL_STEP panelStep;

		/// <summary>
		/// One-shot flag raised by setPanelStep; stepReady, stepUsing and stepCast clear it on
		/// their first run in a new step to do entry setup once.
		/// </summary>
		private bool panelStepInit;

		/// <summary>
		/// Set by finishUsingSkillAnimation; a manual panel does not count down replacement time
		/// until this is true.
		/// </summary>
		private bool usingAnimationFinishedFlag;

		private bool autoSkillFlag;

		/// <summary>
		/// For auto skills only: seconds left in the effect period, loaded from effectTime on
		/// entering USING; at zero the panel re-enables pushing and returns to READY.
		/// </summary>
		private float usingStartTime;

		private bool showInformationFlag;

		private bool startChainStartAnimationFlag;

		private float chainIconShowStartTime;

		/// <summary>
		/// Raised after instantiate or resume and lowered on the first frame the panel is back in
		/// MODE.NORMAL.
		/// </summary>
		private bool afterResumeFlag;

		private ReplaceSkillData replaceSkill;

		/// <summary>
		/// Copied from coolTime by setReplaceSkill; the delay before the pending replacement is
		/// requested.
		/// </summary>
		private float replaceTime;

		/// <summary>
		/// Seconds counted toward replaceTime; also drives the shrinking cooldown bar and the white
		/// cooldown overlay.
		/// </summary>
		private float currentReplaceTime;

		private float castTime;

		private float currentCastingTime;

		private float effectTime;

		private float coolTime;

		private float readyTime;

		private float currentReadyTime;

		/// <summary>
		/// Seconds elapsed across cast and effect; stepCast adds to it, snaps it to castTime when
		/// the cast ends, and the time digits show castTime + effectTime minus this value.
		/// </summary>
		private float currentAllTime;

		/// <summary>
		/// Seconds left on the push pop-scale animation; any value above zero makes
		/// calledEveryFrame call updatePushedScale.
		/// </summary>
		private float pushedScaleTime;

		private bool openedFrontPanelFlag;

		private bool buttonDecidedFlag;

		private bool buttonPushingFlag;

		/// <summary>
		/// Flip angle in degrees, 0 to 180, advanced by 10 each update while nowRotate is true.
		/// </summary>
		private float comboRotate;

		private bool nowRotate;

		private bool nowComboIcon;

		/// <summary>
		/// Icon filename waiting to be swapped in halfway through the flip; an empty string means
		/// the swap has already happened.
		/// </summary>
		private string nextComboSkillIcon = string.Empty;

		private IResource nextSkillImage;

		private bool vanishingFlag;

		/// <summary>
		/// Alpha for the fade-out, lowered by 3 per second from 1, so the fade lasts about a third
		/// of a second.
		/// </summary>
		private float vanishingCount = 1f;

		private ElementalType targetElement;

		/// <summary>
		/// Gauge timing reads Time.time directly, so unlike the step timers it keeps running while
		/// the battle is all-stopped.
		/// </summary>
		private float gaugeDecreasingStartTime;

		private float gaugeDecreasingSettedTime;

		private bool gaugeDecreasingFlag;

		public UIBattleSkillPanel(UICanvas _canvasPartsManager, UIBattleControlPanel uiControlPanel)
			: base(_canvasPartsManager)
		{
			width = 128;
			height = 128;
			this.uiControlPanel = uiControlPanel;
			setOpeningCloseingUpdateFlag(true, false);
		}

		/// <summary>
		/// Icon tints: full colour when usable, 30 percent when disabled or charging, 50 percent
		/// when the weapon or job rule blocks the skill.
		/// </summary>
		private static readonly Color ENABLE_COLOR = new Color(1f, 1f, 1f);

		private static readonly Color DISABLE_COLOR = new Color(0.3f, 0.3f, 0.3f);

		private static readonly Color GLAY_COLOR = new Color(0.5f, 0.5f, 0.5f);

		protected override void createObjects()
		{
			uiButton = new UIWrapButton(uiCanvas);
			addOptionalUIAndInstantiate(uiButton);
			uiButton.setColliderBig(UIWrapButton.COLLIDER_BIG_LEVEL.NONE);
			uiButton.setActionByKeyDown(false);
			uiButton.setEnableLongPush(true);
			uiButton.setIndependentScaleFlag(true);
			// Hit area is 90 percent of the 128-pixel panel, (int)115.2 = 115 pixels square.
			uiButton.setSize((int)(width * 0.9f), (int)(height * 0.9f));
			LongPushButton = new UIWrapButton(uiCanvas);
			addOptionalUIAndInstantiate(LongPushButton);
			LongPushButton.setColliderBig(UIWrapButton.COLLIDER_BIG_LEVEL.NONE);
			LongPushButton.setActionByKeyDown(false);
			LongPushButton.setEnableLongPush(true);
			LongPushButton.setIndependentScaleFlag(true);
			LongPushButton.setSize((int)(width * 0.9f), (int)(height * 0.9f));
			uiImageSkillNameBack = new UIWrapImage(uiCanvas, UICanvas.PARTS_TYPE.NINE_PATCH);
			addOptionalUIAndInstantiate(uiImageSkillNameBack);
			uiImageSkillNameBack.setImage(UIResource.getResource(UIResource.NUM.LOGO_RES_START));
			uiImageSkillNameBack.setOpenCloseAnimation(OPEN_CLOSE_ANIMATION.FADE);
			uiImageSkillNameBack.setUVPixel(384, 256, 32, 48);
			uiImageSkillNameBack.setSize(336, 48);
			uiImageSkillNameBack.setNinePatchBorder(0f, 0f, 24f, 0f);
			uiImageSkillIcon = new UIWrapImage(uiCanvas);
			uiImageSkillIcon.setHideBeforeLoading(true);
			addOptionalUIAndInstantiate(uiImageSkillIcon);
			uiImageSkillIcon.setUVPixel(0, 0, 128, 128);
			uiImageSkillIcon.setSize(128, 128);
			uiImageEffect_Ready = new UIWrapImage(uiCanvas);
			addOptionalUIAndInstantiate(uiImageEffect_Ready);
			uiImageEffect_Ready.setImage(UIResource.getResource(UIResource.NUM.LOGO_BISHAMON));
			uiImageEffect_Ready.setUVPixel(320, 208, 56, 24);
			uiImageEffect_Ready.setSize(56, 24);
			uiImageEffect_CoolBlack = new UIWrapImage(uiCanvas);
			addOptionalUIAndInstantiate(uiImageEffect_CoolBlack);
			uiImageEffect_CoolBlack.setImage(UIResource.getResource(UIResource.NUM.LOGO_RES_START));
			uiImageEffect_CoolBlack.setUVPixel(440, 368, 72, 72);
			uiImageEffect_CoolBlack.setSize(112, 112);
			uiImageEffect_CoolBlack.setIndependentResumeFlag(true);
			uiImageEffect_CoolWhite = new UIWrapImage(uiCanvas);
			addOptionalUIAndInstantiate(uiImageEffect_CoolWhite);
			uiImageEffect_CoolWhite.setImage(UIResource.getResource(UIResource.NUM.LOGO_RES_START));
			uiImageEffect_CoolWhite.setUVPixel(440, 440, 72, 72);
			uiImageEffect_CoolWhite.setSize(112, 112);
			uiImageEffect_CoolWhite.setIndependentResumeFlag(true);
			uiTextSkillName = new UIWrapText(uiCanvas);
			addOptionalUIAndInstantiate(uiTextSkillName);
			uiTextSkillName.setFontSize(22);
			uiTextSkillName.setIndependentColorFlag(true);
			uiTextSkillName.setIndependentResumeFlag(true);
			uiTextSkillName.setSuspendImmediately();
			// Whole seconds, up to two digits, drawn on canvas 11; uiTextAllMsTime below shows one
			// digit of tenths at 0.8 zoom.
			uiTextAllTime = new UIImageNumber(UICanvasManager.getInstance().getCanvas(11));
			uiTextAllTime.setDrawLeftSideZero(false, true);
			uiTextAllTime.setDigitMax(2);
			uiTextAllTime.setType(UIImageNumber.TYPE.PLAYER_CASTTIME);
			addOptionalUIAndInstantiate(uiTextAllTime);
			uiTextAllMsTime = new UIImageNumber(UICanvasManager.getInstance().getCanvas(11));
			uiTextAllMsTime.setDrawLeftSideZero(false, true);
			uiTextAllMsTime.setDigitMax(1);
			uiTextAllMsTime.setDrawZoom(0.8f);
			uiTextAllMsTime.setType(UIImageNumber.TYPE.PLAYER_CASTTIME);
			addOptionalUIAndInstantiate(uiTextAllMsTime);
			uiImageCastAndEffectAndCooldownBarBase = new UIWrapImage(UICanvasManager.getInstance().getCanvas(11), UICanvas.PARTS_TYPE.NINE_PATCH);
			addOptionalUIAndInstantiate(uiImageCastAndEffectAndCooldownBarBase);
			uiImageCastAndEffectAndCooldownBarBase.setImage(UIResource.getResource(UIResource.NUM.LOGO_RES_START));
			uiImageCastAndEffectAndCooldownBarBase.setUVPixel(464, 32, 24, 16);
			uiImageCastAndEffectAndCooldownBarBase.setNinePatchBorder(8f, 0f, 8f, 0f);
			uiImageCastAndEffectAndCooldownBarBase.setSize(72, 16);
			uiImageCastAndEffectAndCooldownBarBase.setOpenCloseAnimation(OPEN_CLOSE_ANIMATION.FADE);
			uiImageCastAndEffectAndCooldownBarBase.setIndependentResumeFlag(true);
			uiImageCastAndEffectAndCooldownBarBase.setSuspendImmediately();
			uiImageCastBar = new UIWrapImage(UICanvasManager.getInstance().getCanvas(11), UICanvas.PARTS_TYPE.IMAGE);
			addOptionalUIAndInstantiate(uiImageCastBar);
			uiImageCastBar.setColor(Color.blue);
			uiImageCastBar.setOpenCloseAnimation(OPEN_CLOSE_ANIMATION.FADE);
			uiImageCastBar.setIndependentResumeFlag(true);
			uiImageCastBar.setSuspendImmediately();
			uiImageEffectBar = new UIWrapImage(UICanvasManager.getInstance().getCanvas(11), UICanvas.PARTS_TYPE.IMAGE);
			addOptionalUIAndInstantiate(uiImageEffectBar);
			uiImageEffectBar.setColor(Color.red);
			uiImageEffectBar.setOpenCloseAnimation(OPEN_CLOSE_ANIMATION.FADE);
			uiImageEffectBar.setIndependentResumeFlag(true);
			uiImageEffectBar.setSuspendImmediately();
			uiImageCooldownBar = new UIWrapImage(UICanvasManager.getInstance().getCanvas(11), UICanvas.PARTS_TYPE.IMAGE);
			addOptionalUIAndInstantiate(uiImageCooldownBar);
			uiImageCooldownBar.setColor(Color.green);
			uiImageCooldownBar.setOpenCloseAnimation(OPEN_CLOSE_ANIMATION.FADE);
			uiImageCooldownBar.setIndependentResumeFlag(true);
			uiImageCooldownBar.setSuspendImmediately();
			optFuncVibration = new UIOptFuncVibration(this);
			addOptionalfunction(optFuncVibration);
			uiTextSkillName.setAlignment(TextAnchor.MiddleCenter);
			// Filled in EFFECT enum order, DECIDE at 0 through SKILL_USING at 7, because
			// resumeEffect indexes this array by the enum value.
			uiEffect[0] = createEffect(uiControlPanel.uiBattle.battleResource.uiSkillDecideEffectResource.GetResource());
			uiEffect[1] = createEffect(uiControlPanel.uiBattle.battleResource.uiSkillVanishingEffectResource.GetResource());
			uiEffect[2] = createEffect(uiControlPanel.uiBattle.battleResource.uiAvoidDefenseEffectResource.GetResource());
			uiEffect[3] = createEffect(uiControlPanel.uiBattle.battleResource.uiChangeComboEffectResource.GetResource());
			uiEffect[4] = createEffect(uiControlPanel.uiBattle.battleResource.uiSkillCriticalDecideEffectResource.GetResource());
			uiEffect[5] = createEffect(uiControlPanel.uiBattle.battleResource.uiSkillCooldownEffectResource.GetResource());
			uiEffect[6] = createEffect(uiControlPanel.uiBattle.battleResource.uiSkillChargeEffectResource.GetResource());
			uiEffect[7] = createEffect(uiControlPanel.uiBattle.battleResource.uiSkillUsingEffectResource.GetResource());
			// Decide effect is drawn at double size, cooldown and ready effects at PushedScale;
			// the critical effect keeps its state when suspended instead of being force-reset.
			uiEffect[0].setScale(2f, 2f, true);
			uiEffect[4].suspendForceReset = false;
			uiEffect[5].setScale(PushedScale, PushedScale, true);
			uiEffect[6].setScale(PushedScale, PushedScale, true);
		}

		/// <summary>
		/// After instantiate or resume, a panel in READY or SELECTABLE redraws its icon and ready
		/// image at once instead of waiting for the next calledEveryFrame.
		/// </summary>
		protected override void afterInstantiateOrResume(bool instantiate)
		{
			base.afterInstantiateOrResume(instantiate);
			openedFrontPanelFlag = false;
			if (panelStep == SKILLPANEL_STEP.READY || panelStep == SKILLPANEL_STEP.SELECTABLE)
			{
				setExplanationSkill();
				changePanelImage();
				setReadyTimeImage();
			}
			checkShowHideInformation();
			afterResumeFlag = true;
		}

		protected override void updateNormal()
		{
			// LongPushButton sits at the same position and is suspended while uiButton accepts
			// pushes, and resumed while uiButton does not.
			if (uiButton != null)
			{
				if (uiButton.isEnablePush())
				{
					LongPushButton.setSuspend();
				}
				else
				{
					LongPushButton.resume();
				}
			}
			locateObjects();
			comboRotateAnimation();
		}

		protected override void updateAnimationEffect(OPEN_CLOSE_ANIMATION animationType, int animationCount)
		{
			base.updateAnimationEffect(animationType, animationCount);
			switch (animationType)
			{
			case OPEN_CLOSE_ANIMATION.FADE:
				// animationCount runs in percent, so 50 gives an alpha of 0.5.
				setAlphaColor(animationCount / 100f);
				break;
			case OPEN_CLOSE_ANIMATION.ORIGINAL:
			{
				float num = animationCount / 100f;
				setAlphaColor(num);
				if (mode == MODE.OPENING)
				{
					// The ORIGINAL animation also grows the panel from 0 to full scale, but only
					// while opening; closing just fades.
					setScale(num, num, false);
				}
				break;
			}
			}
		}

		public override void setPosition(int _x, int _y)
		{
			base.setPosition(_x, _y);
			locateObjects();
		}

		private void locateObjects()
		{
			uiButton.setPosition(x, y);
			LongPushButton.setPosition(x, y);
			uiImageSkillIcon.setPosition(x, y);
			uiImageEffect_Ready.setPosition(x, y);
			uiTextAllTime.setPosition(x, y + 22);
			// The tenths digit sits right of the seconds: half of each number's width plus a
			// 2-pixel gap, and 3 pixels lower than the seconds.
			uiTextAllMsTime.setPosition(x + uiTextAllTime.getTotalSize() / 2 + uiTextAllMsTime.getTotalSize() / 2 + 2, y + 22 + 3);
			uiImageCastAndEffectAndCooldownBarBase.setPosition(x, y);
			uiImageEffect_CoolBlack.setPosition(x, y - 4);
			int skillNameLeftX = getSkillNameLeftX();
			int skillNameTopY = getSkillNameTopY();
			uiImageSkillNameBack.setPosition(skillNameLeftX + getWidth() / 2 + uiImageSkillNameBack.getWidth() / 2, skillNameTopY + uiImageSkillNameBack.getHeight() / 2);
			uiTextSkillName.setAnchor(UIAnchor.POSX.LEFT, UIAnchor.POSY.TOP);
			// Auto skills put the name text at a fixed offset inside the shifted name area; manual
			// skills start it at the panel's right edge, vertically centred on the name back.
			if (autoSkillFlag)
			{
				uiTextSkillName.setPosition(skillNameLeftX + 30, skillNameTopY + 5);
			}
			else
			{
				uiTextSkillName.setPosition(skillNameLeftX + getWidth(), skillNameTopY + uiTextSkillName.getTextHeight() / 2);
			}
			for (int i = 0; i < uiEffect.Length; i++)
			{
				UIWrapEffect uIWrapEffect = uiEffect[i];
				// Only running effects follow the panel; suspended ones are placed by resumeEffect
				// when they restart.
				if (!uIWrapEffect.getSuspendedFlagWithOutClosing())
				{
					uIWrapEffect.setPosition(x, y);
				}
			}
		}

		private int getSkillNameLeftX()
		{
			// Left edge of the panel, moved 40 pixels further left for auto skills; for example x
			// = 200 gives 136, or 96 for an auto skill.
			int num = x - width / 2;
			if (autoSkillFlag)
			{
				num -= 40;
			}
			return num;
		}

		private int getSkillNameTopY()
		{
			// Top edge of the panel, moved 120 pixels down for auto skills so the name sits below
			// the button.
			int num = y - height / 2;
			if (autoSkillFlag)
			{
				num += 120;
			}
			return num;
		}

		/// <summary>
		/// Clears per-battle visual state: no flip or fade in progress, full-colour icon, no chain
		/// mark, no pending replacement or gauge timing, no pop scale.
		/// </summary>
		public void eachBattleInit()
		{
			nowComboIcon = false;
			nowRotate = false;
			vanishingFlag = false;
			SetSkillIconColor(ENABLE_COLOR);
			showingSkillId = -1;
			setShowChainMark(showChainMark: false);
			replaceSkill = null;
			gaugeDecreasingFlag = false;
			pushedScaleTime = 0f;
		}

		public void setPanelStep(SKILLPANEL_STEP _panelStep)
		{
			// Every step change made here re-arms panelStepInit for the next handler's entry
			// setup.
			panelStep = _panelStep;
			panelStepInit = true;
		}

		public SKILLPANEL_STEP getPanelStep()
		{
			return panelStep;
		}

		public void calledEveryFrame(BattleMain battle, MasterDatas masterDatas, SaveData saveData, UserData userData)
		{
			// A push counts only while the battle accepts UI control and the start button is not
			// suspended; it resets targeting and lifts the short lock on all panels, and becomes a
			// decision only when not tutorial-locked and pushable.
			if (uiButton.getPushedFlag() && battle.IsUIBattleControlEnabled() && !uiControlPanel.uiBattle.uiBattleStartButton.getSuspendedFlagWithOutClosing())
			{
				battle.InitTarget();
				uiControlPanel.setSkillPanelShortLockAll(battle, value: false);
				if (!tutorialLockFlag && enablePushFlag)
				{
					buttonDecidedFlag = true;
				}
			}
			if (afterResumeFlag && mode == MODE.NORMAL)
			{
				afterResumeFlag = false;
			}
			// The shown skill and icon are refreshed before the step images are drawn, so a combo
			// change shows on the same frame.
			setExplanationSkill();
			changePanelImage();
			switch (panelStep)
			{
			case SKILLPANEL_STEP.READY:
				setReadyTimeImage();
				break;
			case SKILLPANEL_STEP.CAST:
				setCastTimeImage();
				break;
			case SKILLPANEL_STEP.USING:
				setUsingImage();
				break;
			case SKILLPANEL_STEP.COOLDOWN:
				setCoolTimeImage();
				break;
			default:
				setSelectableImage();
				break;
			}
			checkShowHideInformation();
			// Remaining time is castTime + effectTime - currentAllTime; for cast 1.5, effect 2 and
			// elapsed 0.8 it is 2.7, shown as 2 and 7. When nothing remains, the digits are hidden
			// only if the elapsed time has gone strictly past the total.
			float num = castTime + effectTime;
			float num2 = num - currentAllTime;
			if (num2 <= 0f)
			{
				if (currentAllTime > num)
				{
					uiTextAllTime.setSuspend();
					uiTextAllMsTime.setSuspend();
				}
			}
			else
			{
				float num3 = num2 % 1f;
				uiTextAllTime.setNumber(Mathf.Clamp((int)num2, 0, 99));
				uiTextAllMsTime.setNumber((int)(num3 * 10f));
			}
			// Step handlers run after the images are drawn, so a step change made here is drawn on
			// the next frame.
			switch (panelStep)
			{
			case SKILLPANEL_STEP.READY:
				stepReady(battle);
				break;
			case SKILLPANEL_STEP.SELECTABLE:
				stepSelectable(battle, masterDatas, saveData, userData);
				break;
			case SKILLPANEL_STEP.CAST:
				stepCast(battle);
				break;
			case SKILLPANEL_STEP.USING:
			case SKILLPANEL_STEP.COOLDOWN:
				stepUsing(battle);
				break;
			}
			// Blends colours by usingTimeCount out of 30: 30 gives the enabled colour, 15 a half
			// mix, 0 the disabled colour; the floor at 0 holds it at the disabled colour once the
			// count runs out.
			if (panelStep == SKILLPANEL_STEP.USING)
			{
				if (usingTimeCount < 0)
				{
					usingTimeCount = 0;
				}
				SetSkillIconColor((ENABLE_COLOR * usingTimeCount + DISABLE_COLOR * (30 - usingTimeCount)) / 30f);
				usingTimeCount--;
			}
			if (pushedScaleTime > 0f)
			{
				updatePushedScale();
			}
			// Fade-out started by vanishingSkill; when alpha passes below zero the panel is
			// restored to full alpha and the icon loaded into nextSkillImage by changePanelImage
			// is put in.
			if (vanishingFlag)
			{
				if (vanishingCount >= 0f)
				{
					setAlphaColor(vanishingCount);
					vanishingCount -= Time.deltaTime * 3f;
				}
				else
				{
					vanishingCount = 0f;
					vanishingFlag = false;
					setAlphaColor(1f);
					uiImageSkillIcon.changeImageEnabled(false);
					uiImageSkillIcon.setImageResource(nextSkillImage);
				}
			}
			// Recomputed every frame, so getPushingFlag is true only while the button is being
			// long-pushed.
			buttonPushingFlag = false;
			if (uiButton.getLongPushingFlag())
			{
				buttonPushingFlag = true;
			}
			updateGaugeDecrease(battle, masterDatas);
			// The chain start animation waits until the skill information is showing, then starts
			// only if the chain mark is still on.
			if (startChainStartAnimationFlag && showInformationFlag)
			{
				startChainStartAnimationFlag = false;
				if (uiImageChainFlg)
				{
					chainIconShowStart();
				}
			}
			chainIconSetPositionEveryFrame();
		}

		private void stepReady(BattleMain battle)
		{
			if (panelStepInit)
			{
				panelStepInit = false;
				// The ready effect's speed is 1/readyTime, so a 4-second ready time plays it at
				// 0.25; with a ready time of zero the effect is skipped and the panel becomes
				// selectable on this frame.
				if (readyTime > 0f)
				{
					UIWrapEffect uIWrapEffect = uiEffect[6];
					uIWrapEffect.setSpeed(1f / readyTime);
					resumeEffect(EFFECT.SKILL_READY, absolutelyRestart: true);
				}
			}
			// currentReadyTime is reset only by setSkillData, so it counts from the time the skill
			// was assigned.
			if (!battle.IsAllStop())
			{
				currentReadyTime += Time.deltaTime;
			}
			if (currentReadyTime >= readyTime)
			{
				if (battle.tutorialContext != null)
				{
					battle.tutorialContext.ReadySkill(getSkillId());
				}
				// Re-applying the current push flag refreshes the icon colour and button state
				// before the step turns SELECTABLE.
				setEnablePush(enablePushFlag);
				uiEffect[6].setSuspendImmediately();
				setPanelStep(SKILLPANEL_STEP.SELECTABLE);
				SoundManager.PlaySE(2109);
				SetSkillIconColor(ENABLE_COLOR);
			}
			else
			{
				SetSkillIconColor(DISABLE_COLOR);
			}
		}

		private void stepSelectable(BattleMain battle, MasterDatas masterDatas, SaveData saveData, UserData userData)
		{
			// A replacement queued while selectable is applied at once, without waiting for
			// cooldown, and the panel fades back to READY for the new skill.
			if (replaceSkill != null)
			{
				requestReplaceSkill(battle);
				replaceSkill = null;
				vanishingSkill();
				vanishingFlag = true;
				vanishingCount = 1f;
				setPanelStep(SKILLPANEL_STEP.READY);
			}
			else
			{
				if (uiButton.getPushedFlag() && battle.IsUIBattleControlEnabled() && !tutorialLockFlag && enablePushFlag)
				{
					buttonDecidedFlag = true;
				}
				// Even when pushable, the icon is grayed while the current character's weapon or
				// job does not allow the skill.
				if (enablePushFlag)
				{
					if (!CheckWeapon(battle, masterDatas, saveData, userData))
					{
						SetSkillIconColor(GLAY_COLOR);
					}
					else if (!CheckJob(battle, masterDatas, saveData))
					{
						SetSkillIconColor(GLAY_COLOR);
					}
					else
					{
						SetSkillIconColor(ENABLE_COLOR);
					}
				}
				else
				{
					SetSkillIconColor(DISABLE_COLOR);
				}
			}
		}

		/// <summary>
		/// Handles both USING and COOLDOWN; any stored decision is cleared each frame so a push
		/// made during use is not carried over.
		/// </summary>
		private void stepUsing(BattleMain battle)
		{
			setDecidedFlag(_flag: false);
			if (panelStepInit)
			{
				panelStepInit = false;
				// Auto skills count their effect time down here and stay unpushable until it ends.
				if (autoSkillFlag)
				{
					usingStartTime = effectTime;
					setEnablePush(_enable: false);
				}
			}
			if (!battle.IsAllStop())
			{
				currentAllTime += Time.deltaTime;
			}
			bool value = false;
			if (autoSkillFlag)
			{
				if (!battle.IsAllStop())
				{
					usingStartTime -= Time.deltaTime;
				}
				if (usingStartTime <= 0f)
				{
					value = true;
					setEnablePush(_enable: true);
				}
			}
			else if (usingAnimationFinishedFlag)
			{
				// The cooldown effect's speed is set to 1/replaceTime only while the effect is
				// suspended, so one already playing keeps its speed.
				if (replaceTime > 0f)
				{
					UIWrapEffect uIWrapEffect = uiEffect[5];
					if (uIWrapEffect.getSuspendFlag())
					{
						uIWrapEffect.setSpeed(1f / replaceTime);
					}
				}
				if (replaceSkill != null)
				{
					if (!battle.IsAllStop())
					{
						currentReplaceTime += Time.deltaTime;
					}
					// Once the cooldown has elapsed, the replacement is requested, the discard
					// effect is played at the panel, and the panel fades back to READY.
					if (currentReplaceTime >= replaceTime)
					{
						requestReplaceSkill(battle);
						replaceSkill = null;
						value = true;
						uiControlPanel.uiBattle.StartDiscardEffect(x, y);
					}
				}
			}
			if (value)
			{
				vanishingSkill();
				vanishingFlag = true;
				vanishingCount = 1f;
				setPanelStep(SKILLPANEL_STEP.READY);
			}
		}

		private void stepCast(BattleMain battle)
		{
			// Entering CAST shows the bar base and all three bars.
			if (panelStepInit)
			{
				panelStepInit = false;
				uiImageCastAndEffectAndCooldownBarBase.resume();
				uiImageCastBar.resume();
				uiImageEffectBar.resume();
				uiImageCooldownBar.resume();
			}
			float deltaTime = Time.deltaTime;
			if (!battle.IsAllStop())
			{
				currentCastingTime += deltaTime;
				currentAllTime += deltaTime;
			}
			// The cast ends only when elapsed time goes strictly past castTime; currentAllTime is
			// then snapped to castTime so the effect part of the bar starts at its full width.
			if (currentCastingTime > castTime)
			{
				setPanelStep(SKILLPANEL_STEP.USING);
				resumeEffect(EFFECT.SKILL_USING, absolutelyRestart: true);
				currentAllTime = castTime;
				usingTimeCount = 30;
			}
			else
			{
				if (panelStepInit)
				{
					panelStepInit = false;
				}
				SetSkillIconColor(ENABLE_COLOR);
			}
		}

		/// <summary>
		/// Records when the gauge period started and how long it lasts; updateGaugeDecrease clears
		/// the flag once that time has passed.
		/// </summary>
		public void setGaugeDecreasingStart(float effectTime)
		{
			gaugeDecreasingStartTime = Time.time;
			gaugeDecreasingSettedTime = effectTime;
			gaugeDecreasingFlag = true;
		}

		public bool IsGaugeDecreasing()
		{
			return gaugeDecreasingFlag;
		}

		private void updateGaugeDecrease(BattleMain battle, MasterDatas masterDatas)
		{
			if (gaugeDecreasingFlag && gaugeDecreasingSettedTime > 0f)
			{
				// Fraction of the period that has passed; at 1 or more the period ends, and a
				// skill with a Hand passive effect makes the battle recalculate the current
				// character's status.
				float num = Time.time - gaugeDecreasingStartTime;
				float num2 = num / gaugeDecreasingSettedTime;
				if (num2 >= 1f)
				{
					gaugeDecreasingFlag = false;
					if (skillData.skillData.IsHaveEffectPassiveType(EffectPassiveType.Hand, masterDatas.masterAbilityEffectData))
					{
						battle.CalculateCharacterStatus(battle.GetCurrentCharacterId());
					}
				}
			}
		}

		public void setAutoSkill()
		{
			autoSkillFlag = true;
		}

		public void setCoolTimeNumber(float _number, int _maxNumber)
		{
		}

		private void setSelectableImage()
		{
			uiImageSkillIcon.resume();
			uiTextAllTime.setType(UIImageNumber.TYPE.PLAYER_CASTTIME);
			uiTextAllMsTime.setType(UIImageNumber.TYPE.PLAYER_CASTTIME);
			// While all skill panels are locked the time digits show zero.
			if (uiControlPanel.getSkillPanelAllLock())
			{
				uiTextAllTime.setNumber(0);
				uiTextAllMsTime.setNumber(0);
			}
			uiImageEffect_Ready.setSuspend();
		}

		private void setUsingImage()
		{
			updateCastAndEffectAndCooldownImage();
		}

		private void setCoolTimeImage()
		{
			BattleSkillData showingSkill = getShowingSkill();
			if (showingSkill != null && showingSkill.IsValid())
			{
				// The white overlay shrinks from the top as the cooldown passes: with coolTime 4
				// and 1 second elapsed, the height is 84, it moves 14 pixels down, and its UV
				// starts 18 pixels lower and is 54 high.
				float num = coolTime;
				if (uiImageEffect_CoolBlack.getSuspendedFlagWithOutClosing())
				{
					uiImageEffect_CoolBlack.resume();
					uiImageEffect_CoolBlack.setAlphaColor(1f);
				}
				if (uiImageEffect_CoolWhite.getSuspendedFlagWithOutClosing())
				{
					uiImageEffect_CoolWhite.resume();
					uiImageEffect_CoolWhite.setAlphaColor(1f);
				}
				if (num > 0f)
				{
					uiImageEffect_CoolWhite.setSize(112, (int)(112f * (num - currentReplaceTime) / num));
					uiImageEffect_CoolWhite.setPosition(x, y - 4 + (int)(112f * currentReplaceTime / num) / 2);
					uiImageEffect_CoolWhite.setUVPixel(440, 440 + (int)(72f * currentReplaceTime / num), 72, (int)(72f * (num - currentReplaceTime) / num));
				}
			}
			updateCastAndEffectAndCooldownImage();
		}

		private void setReadyTimeImage()
		{
			uiImageEffect_CoolBlack.setSuspendImmediately();
			uiImageEffect_CoolWhite.setSuspendImmediately();
			uiImageEffect_Ready.resume();
		}

		private void setCastTimeImage()
		{
			uiTextAllTime.setType(UIImageNumber.TYPE.PLAYER_CASTTIME);
			uiTextAllMsTime.setType(UIImageNumber.TYPE.PLAYER_CASTTIME);
			updateCastAndEffectAndCooldownImage();
		}

		private void updateCastAndEffectAndCooldownImage()
		{
			// Inner width and height of the bar base, 3 pixels in from each side; this width is
			// split among cooldown, effect and cast segments in proportion to their times.
			int num = uiImageCastAndEffectAndCooldownBarBase.getWidth() - 6;
			int num2 = uiImageCastAndEffectAndCooldownBarBase.getHeight() - 6;
			int num3 = uiImageCastAndEffectAndCooldownBarBase.getX() - num / 2;
			int num4 = uiImageCastAndEffectAndCooldownBarBase.getY();
			float num5 = castTime + effectTime + coolTime;
			// Cooldown segment comes first from the left; with cast 1, effect 2 and cool 3 the
			// 66-pixel width splits into 33 for cooldown, 22 for effect and 11 for cast.
			int num6 = (int)(num * (coolTime / num5));
			int num7 = num6;
			float value = ((!(coolTime > 0f)) ? 0f : Mathf.Clamp((coolTime - currentReplaceTime) / coolTime, 0f, 1f));
			uiImageCooldownBar.setSize((int)(num7 * value), num2);
			// Each fill is its segment width times the fraction left and is centred on its own
			// width from the segment's left edge: an effect segment of 22 that is half left is 11
			// wide at left + 5.
			uiImageCooldownBar.setPosition(num3 + (int)(num7 - num7 * (1f - value) - 1f) / 2, num4);
			num3 += num6;
			int num8 = (int)(num * (effectTime / num5));
			int num9 = num8;
			// Effect time elapsed counts only the part of currentAllTime past castTime.
			float num10 = ((!(currentAllTime < castTime)) ? (currentAllTime - castTime) : 0f);
			float value2 = ((!(effectTime > 0f)) ? 0f : Mathf.Clamp((effectTime - num10) / effectTime, 0f, 1f));
			uiImageEffectBar.setSize((int)(num9 * value2), num2);
			uiImageEffectBar.setPosition(num3 + (int)(num9 - num9 * (1f - value2) - 1f) / 2, num4);
			num3 += num8;
			int num11 = (int)(num * (castTime / num5));
			int num12 = num11;
			float value3 = ((!(castTime > 0f)) ? 0f : Mathf.Clamp((castTime - currentCastingTime) / castTime, 0f, 1f));
			uiImageCastBar.setSize((int)(num12 * value3), num2);
			uiImageCastBar.setPosition(num3 + (int)(num12 - num12 * (1f - value3) - 1f) / 2, num4);
		}

		public void setSkillData(BattleMain battle, BattleSkillData _skillData, SaveData saveData)
		{
			// Times come from the current character's parameter; an invalid or null skill only
			// zeroes readyTime and keeps the earlier cast, effect and cool times.
			skillData = _skillData;
			if (skillData != null && skillData.IsValid())
			{
				CharacterParameter parameter = saveData.GetCharacterStatus(battle.GetCurrentCharacterId()).parameter;
				setCoolTimeNumber(0f, (int)skillData.GetCostTime(parameter));
				readyTime = skillData.GetReadyTime(parameter);
				castTime = skillData.GetCastTime(parameter);
				effectTime = skillData.GetEffectTime(parameter);
				coolTime = skillData.GetCooldownTime(parameter);
			}
			else
			{
				readyTime = 0f;
			}
			// Assigning a skill restarts all step timers and drops any combo skill.
			currentAllTime = 0f;
			currentReadyTime = 0f;
			replaceTime = 0f;
			currentReplaceTime = 0f;
			comboSkillData = null;
		}

		public void RecalculateSkillTime(CharacterParameter param)
		{
			// Times are recalculated only while SELECTABLE, so a running cast, effect or cooldown
			// keeps the times it started with.
			if (skillData != null && skillData.IsValid() && panelStep == SKILLPANEL_STEP.SELECTABLE)
			{
				castTime = skillData.GetCastTime(param);
				effectTime = skillData.GetEffectTime(param);
				coolTime = skillData.GetCooldownTime(param);
			}
		}

		public BattleSkillData getSkillData()
		{
			return skillData;
		}

		public void setComboSkillData(BattleMain battle, BattleSkillData _skillData, ActionData _matchActionData)
		{
			// A null combo stops the change-combo effect; a non-null combo restarts it every call.
			if (_skillData == null)
			{
				uiEffect[3].setSuspend();
			}
			else
			{
				resumeEffect(EFFECT.CHANGE_COMBO, absolutelyRestart: true);
				// The partner reaction fires only when a combo appears where there was none,
				// choosing the with-partner trigger when the matched attacker is a following
				// character.
				if (comboSkillData == null && _matchActionData != null)
				{
					Character characterById = battle.GetCharacterById(_matchActionData.attackerId);
					if (!Character.IsNullOrDestroy(characterById))
					{
						if (characterById.IsFollowingCharacter)
						{
							battle.@field.partnerAction.Action(PartnerActionTrigger.BattleReadyComboWithPartner);
						}
						else
						{
							battle.@field.partnerAction.Action(PartnerActionTrigger.BattleReadyCombo);
						}
					}
				}
			}
			comboSkillData = _skillData;
		}

		private void blinkCheck()
		{
			BattleSkillData showingSkill = getShowingSkill();
			if (showingSkill == null || !showingSkill.IsValid())
			{
				return;
			}
			// The avoid effect plays only in READY or SELECTABLE and only when the skill's element
			// is Weak against the target element; passing false lets an effect already playing
			// carry on.
			if (panelStep == SKILLPANEL_STEP.READY || panelStep == SKILLPANEL_STEP.SELECTABLE)
			{
				switch (ElementalUtil.GetWeak(showingSkill.skillData.elementalType, targetElement))
				{
				case ElementalWeakType.Normal:
					uiEffect[2].setSuspendImmediately();
					break;
				case ElementalWeakType.Weak:
					uiEffect[2].setScale(PushedScale, PushedScale, true);
					resumeEffect(EFFECT.AVOID, absolutelyRestart: false);
					break;
				case ElementalWeakType.ReverseWeak:
					uiEffect[2].setSuspendImmediately();
					break;
				}
			}
			else
			{
				uiEffect[2].setSuspendImmediately();
			}
		}

		private void changePanelImage()
		{
			BattleSkillData showingSkill = getShowingSkill();
			if (showingSkill == null || !showingSkill.IsValid())
			{
				return;
			}
			// A combo skill id other than zero switches the icon with a flip, playing the sound
			// only if no flip is already running.
			if (getComboSkillId() != 0)
			{
				if (getComboSkillId() != showingSkillId)
				{
					showingSkillId = getComboSkillId();
					string skillIconFilename = TextUtil.GetSkillIconFilename(showingSkillId);
					if (!nowRotate)
					{
						SoundManager.PlaySE(2106);
					}
					nowRotate = true;
					nextComboSkillIcon = skillIconFilename;
					comboRotate = 0f;
					nowComboIcon = true;
				}
			}
			else if (showingSkillId != showingSkill.skillData.id)
			{
				showingSkillId = showingSkill.skillData.id;
				string skillIconFilename2 = TextUtil.GetSkillIconFilename(showingSkill.skillData.id);
				// Changing base skills without a combo icon on screen loads the icon at once, or
				// during a fade restarts the fade so the new icon is put in when the fade ends.
				if (!nowComboIcon)
				{
					IResource nextSkillImage = uiControlPanel.uiBattle.uiResourceManager.startLoading(skillIconFilename2);
					this.nextSkillImage = nextSkillImage;
					if (!vanishingFlag)
					{
						uiImageSkillIcon.changeImageEnabled(false);
						uiImageSkillIcon.setImageResource(nextSkillImage);
					}
					else
					{
						vanishingCount = 1f;
					}
				}
				else
				{
					// Leaving a combo icon flips back to the base skill's icon instead of loading
					// it directly.
					if (!nowRotate)
					{
						SoundManager.PlaySE(2106);
					}
					nowRotate = true;
					nextComboSkillIcon = skillIconFilename2;
					comboRotate = 0f;
					nowComboIcon = false;
				}
			}
			// The name and the avoid effect are refreshed on every call while a valid skill is
			// shown.
			uiTextSkillName.setText(showingSkill.skillData.name);
			blinkCheck();
		}

		private void comboRotateAnimation()
		{
			if (!nowRotate)
			{
				uiImageSkillIcon.setRotation(0f, 0f, 0f);
				return;
			}
			// Called from updateNormal, so the flip takes 18 updates; past 90 degrees the pending
			// icon is swapped in once, and past 180 the flip ends and the next update resets
			// rotation to zero.
			comboRotate += 10f;
			if (comboRotate > 90f && nextComboSkillIcon.Length != 0)
			{
				IResource imageResource = uiControlPanel.uiBattle.uiResourceManager.startLoading(nextComboSkillIcon);
				uiImageSkillIcon.changeImageEnabled(false);
				uiImageSkillIcon.setImageResource(imageResource);
				nextComboSkillIcon = string.Empty;
			}
			if (comboRotate > 180f)
			{
				comboRotate = 180f;
				nowRotate = false;
			}
			// Past 90 degrees 180 is added, so 100 is drawn at 280 and the new icon shows the
			// right way round instead of mirrored.
			if (comboRotate > 90f)
			{
				uiImageSkillIcon.setRotation(comboRotate + 180f, 0f, 0f);
			}
			else
			{
				uiImageSkillIcon.setRotation(comboRotate, 0f, 0f);
			}
		}

		public void hideInformation()
		{
			showInformationFlag = false;
			checkShowHideInformation();
		}

		public void showInformation()
		{
			BattleSkillData showingSkill = getShowingSkill();
			showInformationFlag = true;
			if (showingSkill != null)
			{
				checkShowHideInformation();
			}
		}

		private void checkShowHideInformation()
		{
			BattleSkillData showingSkill = getShowingSkill();
			// With no shown skill or with information hidden, manual panels hide the name back and
			// text; auto panels keep the name text visible and leave showInformationFlag as it is.
			if (showInformationFlag && showingSkill != null)
			{
				uiImageSkillNameBack.resume();
				uiTextSkillName.resume();
			}
			else
			{
				if (!autoSkillFlag)
				{
					showInformationFlag = false;
					uiImageSkillNameBack.setSuspend();
					uiTextSkillName.setSuspend();
					return;
				}
				uiTextSkillName.resume();
			}
		}

		private void chainIconShowStart()
		{
			chainIconShowStartTime = Time.time;
		}

		private void chainIconSetPositionEveryFrame()
		{
			float elapsed = Time.time - chainIconShowStartTime;
			float num = 0.5f - elapsed;
			if (num < 0f)
			{
				num = 0f;
			}
		}

		public void setShowChainMark(bool showChainMark)
		{
			// Acts only when the value changes; turning the mark on queues the chain start
			// animation for when information is showing.
			bool flag = uiImageChainFlg;
			uiImageChainFlg = showChainMark;
			if (flag != uiImageChainFlg)
			{
				if (uiImageChainFlg)
				{
					startChainStartAnimationFlag = true;
				}
				if (uiControlPanel.getAllSkillPushableFlag())
				{
					checkShowHideInformation();
				}
			}
		}

		public int getSkillId()
		{
			if (skillData == null)
			{
				return 0;
			}
			return skillData.uniqueId;
		}

		public int getComboSkillId()
		{
			if (comboSkillData == null)
			{
				return 0;
			}
			return comboSkillData.uniqueId;
		}

		public BattleSkillData getExplanationSkill()
		{
			return explanationSkillData;
		}

		private void setExplanationSkill()
		{
			explanationSkillData = getShowingSkill();
		}

		public void showAvoidDefenseIndicator()
		{
			if ((panelStep == SKILLPANEL_STEP.READY || panelStep == SKILLPANEL_STEP.SELECTABLE) && uiControlPanel.getAllSkillPushableFlag())
			{
				checkShowHideInformation();
			}
		}

		public bool getCriticalTimeFlag(BattleMain battle, SaveData saveData)
		{
			// Threshold is (8000 - criticalCheckMsTime) / 10000, and the flag is true once
			// criticalParam + 1 reaches twice that; with 3000 the threshold is 0.5, so
			// criticalParam must be at least 0.
			float num = (8000 - saveData.GetCharacterStatus(battle.GetCurrentCharacterId()).parameter.criticalCheckMsTime) / 10000f;
			if (uiControlPanel.criticalParam + 1f >= num * 2f)
			{
				return true;
			}
			return false;
		}

		public void startDecideEffect()
		{
			resumeEffect(EFFECT.DECIDE, absolutelyRestart: true);
		}

		public void startCriticalDecideEffect()
		{
			// The critical effect is reset to normal speed before each restart.
			uiEffect[4].setSpeed(1f);
			resumeEffect(EFFECT.SKILL_CRITICAL_DECIDE, absolutelyRestart: true);
		}

		private void resumeEffect(EFFECT effect_type, bool absolutelyRestart)
		{
			UIWrapEffect uIWrapEffect = uiEffect[(int)effect_type];
			// absolutelyRestart stops the effect first so it always plays again from the start;
			// without it an effect already playing is left alone and only a suspended one is
			// started at the panel centre.
			if (absolutelyRestart)
			{
				uIWrapEffect.setSuspendImmediately();
			}
			if (uIWrapEffect.getSuspendFlag())
			{
				uIWrapEffect.setSuspendImmediately();
				uIWrapEffect.setPosition(x, y);
				uIWrapEffect.resume();
			}
		}

		/// <summary>
		/// Starts the cast: resets the cast timer and enters CAST, hides the skill name on manual
		/// panels, and pops the panel to 1.5 scale, which updatePushedScale shrinks back over 0.3
		/// seconds.
		/// </summary>
		public void changeStepUsing()
		{
			SoundManager.PlaySE(2101);
			usingAnimationFinishedFlag = false;
			currentCastingTime = 0f;
			setPanelStep(SKILLPANEL_STEP.CAST);
			if (!autoSkillFlag)
			{
				uiImageSkillNameBack.setSuspendImmediately();
				uiTextSkillName.setSuspendImmediately();
			}
			pushedScaleTime = 0.3f;
			setScale(1.5f, 1.5f, false);
		}

		public void finishUsingSkillAnimation()
		{
			usingAnimationFinishedFlag = true;
		}

		public void cancelUsingSkillAnimation()
		{
			// Falls back to SELECTABLE only from USING, and only when the use animation has not
			// finished or no replacement is pending; the timers are cleared and the bars hidden.
			if (panelStep == SKILLPANEL_STEP.USING && (!usingAnimationFinishedFlag || replaceSkill == null))
			{
				setPanelStep(SKILLPANEL_STEP.SELECTABLE);
				SuspendUsingEffect();
				currentAllTime = 0f;
				currentCastingTime = 0f;
				uiImageCastAndEffectAndCooldownBarBase.setSuspend();
				uiImageCastBar.setSuspend();
				uiImageEffectBar.setSuspend();
				uiImageCooldownBar.setSuspend();
			}
		}

		public bool getPushedFlag()
		{
			return buttonDecidedFlag;
		}

		public void setDecidedFlag(bool _flag)
		{
			buttonDecidedFlag = _flag;
		}

		public bool getPushingFlag()
		{
			return buttonPushingFlag;
		}

		public bool getLongPushingFlag()
		{
			return false;
		}

		public void setLock(BattleMain battle, bool _lockFlag)
		{
			_lockFlag = false;
			lockFlag = _lockFlag;
			checkEnablePush(battle);
		}

		public void setShortLock(BattleMain battle, bool _lockFlag)
		{
			shortLockFlag = _lockFlag;
			checkEnablePush(battle);
		}

		public void setTutorialLock(BattleMain battle, bool _lockFlag)
		{
			setTutorialLock(battle, _lockFlag, _lockFlag);
		}

		public void setTutorialLock(BattleMain battle, bool _lockFlag, bool _lockLongPushFlag)
		{
			tutorialLockFlag = _lockFlag;
			checkEnablePush(battle);
		}

		public void checkEnablePush(BattleMain battle)
		{
			// Auto skills are unpushable whenever the battle is not in wait mode, whatever the
			// locks; otherwise any one of the short, normal, stun, all or tutorial locks disables
			// pushing.
			if (autoSkillFlag && !battle.IsWaitMode())
			{
				setEnablePush(_enable: false);
			}
			else if (shortLockFlag || lockFlag || uiControlPanel.getSkillPanelStunLock() || uiControlPanel.getSkillPanelAllLock() || tutorialLockFlag)
			{
				setEnablePush(_enable: false);
			}
			else
			{
				setEnablePush(_enable: true);
			}
		}

		public void setEnablePush(bool _enable)
		{
			// Updates the flag, the icon and digit tint, and the button together.
			enablePushFlag = _enable;
			if (_enable)
			{
				SetSkillIconColor(ENABLE_COLOR);
			}
			else
			{
				SetSkillIconColor(DISABLE_COLOR);
			}
			uiButton.setEnablePush(_enable);
		}

		public bool getEnablePushFlag()
		{
			return enablePushFlag;
		}

		public UIWrapButton getUIButton()
		{
			return uiButton;
		}

		public bool getOpenedFrontPanelFlag()
		{
			return openedFrontPanelFlag;
		}

		public void setOpenedFrontPanelFlag(bool _flag)
		{
			openedFrontPanelFlag = _flag;
		}

		public BattleSkillData getShowingSkill()
		{
			// A combo skill takes priority over the base skill.
			if (comboSkillData != null)
			{
				return comboSkillData;
			}
			if (skillData != null)
			{
				return skillData;
			}
			return null;
		}

		public void overwriteSkillTime(CharacterParameter param, SkillData skillData)
		{
			effectTime = skillData.GetEffectTime();
			// Cooldown is the skill's milliseconds plus the character's modifier, floored at zero
			// and turned into seconds: 5000 + -1500 gives 3.5, and 2000 + -3000 gives 0.
			coolTime = Mathf.Max(0, skillData.cooldownMsTime + param.coolDownMsTime) / 1000f;
		}

		public void setReplaceSkill(ReplaceSkillData replaceSkill)
		{
			// Enters COOLDOWN with the cooldown time as the delay before the replacement;
			// currentAllTime is moved to the end of cast and effect so the effect bar shows as
			// used up.
			panelStep = SKILLPANEL_STEP.COOLDOWN;
			SuspendUsingEffect();
			this.replaceSkill = replaceSkill;
			replaceTime = coolTime;
			currentReplaceTime = 0f;
			currentAllTime = castTime + effectTime;
			SetSkillIconColor(ENABLE_COLOR);
		}

		public void SuspendUsingEffect()
		{
			uiEffect[7].setSuspend();
		}

		public int getReplaceSkillId()
		{
			if (replaceSkill == null)
			{
				return 0;
			}
			return replaceSkill.addSkillId;
		}

		private void requestReplaceSkill(BattleMain battle)
		{
			battle.OnReplaceSkillPanel(replaceSkill);
		}

		private void vanishingSkill()
		{
			// Replays the panel with a slow EXPAND open-close, plays the vanishing effect, dims
			// the icon and cancels any pop scale; changePanelImage here picks up the new skill's
			// icon.
			setOpenCloseAnimationSpeedSlow(200);
			setOpenCloseAnimation(OPEN_CLOSE_ANIMATION.EXPAND);
			setSuspendAndResume();
			changePanelImage();
			resumeEffect(EFFECT.VANISHING, absolutelyRestart: true);
			setEnablePush(enablePushFlag);
			SetSkillIconColor(DISABLE_COLOR);
			setExplanationSkill();
			pushedScaleTime = 0f;
		}

		public void OnTargetElementChange(ElementalType element)
		{
			targetElement = element;
			blinkCheck();
		}

		public bool CheckWeapon(BattleMain battle, MasterDatas masterDatas, SaveData saveData, UserData userData)
		{
			// A panel without a skill fails both checks; a limit of zero means the skill has no
			// weapon or job restriction.
			if (skillData == null)
			{
				return false;
			}
			if (skillData.skillData.weaponLimit != 0)
			{
				CharacterStatus characterStatus = saveData.GetCharacterStatus(battle.GetCurrentCharacterId());
				return characterStatus.CanUseWeaponSkill(skillData.skillData.weaponLimit, userData.inventory.bag, masterDatas);
			}
			return true;
		}

		public bool CheckJob(BattleMain battle, MasterDatas masterDatas, SaveData saveData)
		{
			if (skillData == null)
			{
				return false;
			}
			if (skillData.skillData.jobLimit != 0)
			{
				int jobId = saveData.GetCharacterStatus(battle.GetCurrentCharacterId()).growth.jobId;
				JobData byId = masterDatas.masterJobData.GetById(jobId);
				// The job check uses the family relation data, so a job other than the listed one
				// can still pass.
				if (!masterDatas.masterJobFamilyRelationData.CheckUsableJob(skillData.skillData.jobLimit, byId.id))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The time digits take the same tint as the icon, so a disabled panel dims its countdown
		/// too.
		/// </summary>
		private void SetSkillIconColor(Color color)
		{
			uiImageSkillIcon.setColor(color);
			uiTextAllTime.setColor(color);
			uiTextAllMsTime.setColor(color);
		}

		private void updatePushedScale()
		{
			pushedScaleTime -= Time.deltaTime;
			// t runs from 1 down to 0 over 0.3 seconds, and the scale moves from 1.5 toward 1.0
			// along an ease-in curve of the elapsed fraction.
			float t = Mathf.Clamp(pushedScaleTime / 0.3f, 0f, 1f);
			float num = 1.5f - EaseHelper.QuadEaseIn(1f - t) * 0.5f;
			setScale(num, num, false);
		}

		private UIWrapEffect createEffect(Object res)
		{
			// Each effect is created suspended and ignores the panel's own resume, scale and
			// colour changes, so it is shown only through resumeEffect.
			UIWrapEffect uIWrapEffect = new UIWrapEffect(uiCanvas);
			uIWrapEffect.setPrefab(res);
			addOptionalUIAndInstantiate(uIWrapEffect);
			uIWrapEffect.setIndependentResumeFlag(true);
			uIWrapEffect.setIndependentScaleFlag(true);
			uIWrapEffect.setIndependentColorFlag(true);
			uIWrapEffect.setSuspendImmediately();
			return uIWrapEffect;
		}
	}
}
