/*
 * Base for a tree of UI elements that passes scale, color, alpha, parent and visibility down to
 * child UIs (optionalUI) and canvas parts (optionalObj), and moves each element through the MODE
 * state machine. Instantiate calls the subclass's createObjects, then afterInstantiateOrResume
 * picks OPENING or NORMAL and restarts the timer. Update drives the opening or closing animation
 * from elapsed Time.time measured against animationSpeed, and calls updateNormal and any attached
 * UIOptFuncBase hooks. setSuspend and setDestroy either act at once or enter CLOSING, and when the
 * close animation ends, updateAnimation finishes with suspend or destroy. resume reverses a
 * suspend: it restores scale, shows the children again and replays the open animation.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Briletro {

	public abstract class UIBase {

		public const UIAnchor.POSX	defaultAnchorX		= UIAnchor.POSX.CENTER;
		public const UIAnchor.POSY	defaultAnchorY		= UIAnchor.POSY.CENTER;

		protected	UIAnchor.POSX		anchorPosX		= defaultAnchorX;
		protected	UIAnchor.POSY		anchorPosY		= defaultAnchorY;

		/// <summary>
		/// Canvas parts owned by this UI: shown, hidden, tinted, scaled and reparented along with
		/// it, and deleted through uiCanvas by destroy, which then sets the list to null.
		/// </summary>
		protected	List<CanvasPartsBase>	optionalObj		= new List<CanvasPartsBase>();
		/// <summary>
		/// Child UIs. addOptionalUI first detaches a child from any previous parent, so a child
		/// sits in at most one list. destroy sets this to null, which is why the cascading setters
		/// return early in RESERVED_DESTROY.
		/// </summary>
		public		List<UIBase>			optionalUI		= new List<UIBase>();

		// 動作に必要な変数
		private		bool	independentResumeFlag		= false;
		/// <summary>
		/// Together with independentResumeFlag above and independentScaleFlag below, lets a child
		/// opt out of its parent's resume, color/alpha and scale cascades respectively.
		/// </summary>
		private		bool	independentColorFlag		= false;
		private		bool	independentScaleFlag		= false;

		/// <summary>
		/// Recorded when a close animation starts: true makes the end of CLOSING call suspend,
		/// false makes it call destroy.
		/// </summary>
		private		bool	closeModeSuspendFlag		= false;

		/// <summary>
		/// Set by Instantiate after createObjects; destroy unregisters from UIGlobal.uiManager only
		/// when this is true.
		/// </summary>
		protected	bool	objectsCreatedFlag			= false;
		/// <summary>
		/// Once set by destroy, Update returns immediately.
		/// </summary>
		public		bool	destroyedFlag				= false;

		/// <summary>
		/// Raised while resume cascades into child UIs and lowered before this UI reactivates its
		/// own parts; suspend and changeOptionalUIShowState also clear it.
		/// </summary>
		private		bool	changeShowFlagByResumeFlag	= false;

		/// <summary>
		/// Transitions: setSuspend before creation gives BEFORE_INSTANTIATE_SUSPENDED; Instantiate
		/// and resume give OPENING or NORMAL; OPENING becomes NORMAL when its animation ends; a
		/// close with animation goes through CLOSING to SUSPENDED or RESERVED_DESTROY.
		/// </summary>
		public enum MODE {
			BEFORE_INSTANTIATE			//インスタンス作成前
			,BEFORE_INSTANTIATE_SUSPENDED	//Suspend応求
			,OPENING					//開くときのアニメーション中
			,NORMAL						//通常稼働
			,CLOSING					//閉じるときのアニメーション中
			,SUSPENDED					//非稼働
			,RESERVED_DESTROY			//破棄
		}

		protected	MODE	mode	= MODE.BEFORE_INSTANTIATE;

		/// <summary>
		/// Created on the first addOptionalfunction call; null means no hooks, and both callers
		/// check for it.
		/// </summary>
		private List<UIOptFuncBase> optionalFunction;

		protected	UICanvas	uiCanvas;

		public		UIBase		parentUI;

		public int	objectId;

		protected	int	x;
		protected	int	y;
		/// <summary>
		/// Displacement written only by the screen-out animations, kept apart from x and y so the
		/// resting position is not overwritten.
		/// </summary>
		private		int	animationOffsetX;
		private		int	animationOffsetY;
		protected	int	width;
		protected	int	height;

		/// <summary>
		/// Seconds for a full open or close: updateAnimation reaches 100% when passed time equals
		/// animationSpeed, so 0.2 finishes after 0.2 s.
		/// </summary>
		private const float DEFAULT_ANIMATION_SPEED	= 0.2f;

		// 表示、非表示を変更するときのアニメーション

		public enum OPEN_CLOSE_ANIMATION {
			NONE
			,DELAY
			,ZOOM
			,ZOOM_POP
			,FADE
			,FADE_HALF
			,ROTATE
			,MOVE
			,ROTATE_AND_ZOOM
			,SIDE_EXPAND
			,VIRTICAL_EXPAND
			,MOVE_FALL_AND_FADE
			,MOVE_SCREEN_OUT_SIDE
			,MOVE_SCREEN_OUT_UPDOWN
			,EXPAND
			,ORIGINAL
		}

		/// <summary>
		/// NONE as the open animation goes straight to NORMAL; NONE as the close animation makes
		/// setSuspend and setDestroy act at once.
		/// </summary>
		private	OPEN_CLOSE_ANIMATION	openAnimation		= OPEN_CLOSE_ANIMATION.NONE;
		private	OPEN_CLOSE_ANIMATION	closeAnimation		= OPEN_CLOSE_ANIMATION.NONE;

		// アニメーション管理用
		private	int		updateCount					= 0;
		/// <summary>
		/// Time.time at the last Instantiate or resume; getPassedTime and the opening progress are
		/// measured from it.
		/// </summary>
		private	float	createdOrResumedTime		= 0;
		private	float	animationSpeed				= DEFAULT_ANIMATION_SPEED;

		/// <summary>
		/// Time.time when the current close animation started; the closing progress is measured
		/// from it.
		/// </summary>
		private	float	closeTime					= 0;

		/// <summary>
		/// When set, updateNormal also runs during OPENING (and closingUpdateFlag during CLOSING);
		/// otherwise only the animation advances.
		/// </summary>
		private	bool	openingUpdateFlag			= false;
		private	bool	closingUpdateFlag			= false;

		// Sprite、Image共通
		private	float	normalScaleX				= 1.0f;
		private	float	normalScaleY				= 1.0f;

		// 色変更
		private	Color color = new Color(1f, 1f, 1f, 1f);

		// 側面を反転させるか
		protected	bool	flipSideFlag			= false;

		// 垂直を反転させるか
		protected	bool	flipVirticalFlag		= false;

		// 復活時に無視するかどうか
		private		bool	ignoreResumeFlag		= false;

		public UIBase(UICanvas _canvasPartsManager) {
			uiCanvas	= _canvasPartsManager;
		}

		private UIBase() {
		}

		// UIの作成
		public bool getObjectCreatedFlag() {
			return objectsCreatedFlag;
		}

		// UIの作成
		public void Instantiate() {

			// Saved first because afterInstantiateOrResume overwrites mode with OPENING or NORMAL,
			// losing the pending suspend request.
			bool tempBeforeInstantiateSuspended = false;

			if(mode == MODE.BEFORE_INSTANTIATE_SUSPENDED) {
				tempBeforeInstantiateSuspended = true;
			}

			createObjects();
			objectsCreatedFlag = true;

			afterInstantiateOrResume(true);

			if(tempBeforeInstantiateSuspended) {
				// Re-applies the early suspend right after creation, so the UI ends created but
				// hidden, in SUSPENDED mode.
				suspend(true);
			}
		}

		protected virtual void destroyObjects() {
		}

		// 描画時のアップデート
		public void Update () {

			if(destroyedFlag) {
				return;
			}

			// 稼働する
			bool	normalFlag = true;

			// The BEFORE_INSTANTIATE modes have no case, so they skip animation and updateNormal
			// but still run the hooks and count the frame; only SUSPENDED stops both.
			switch(mode) {
				case MODE.OPENING:
					// This may switch mode to NORMAL, or end CLOSING in suspend or destroy, before
					// updateNormal runs.
					updateAnimation(false);
					if(openingUpdateFlag) {
						updateNormal();
					}
					break;

				case MODE.NORMAL:
					updateNormal();
					break;

				case MODE.CLOSING:
					updateAnimation(true);
					if(closingUpdateFlag) {
						updateNormal();
					}
					break;

				case MODE.SUSPENDED:
					normalFlag = false;
					break;
			}

			if(normalFlag) {
				// 処理の実行
				if(optionalFunction != null) {
					for(int i = 0, Count = optionalFunction.Count; i < Count; i++) {
						optionalFunction[i].calledFromUpdate();
					}
				}
				// Frames counted since the last Instantiate or resume; afterInstantiateOrResume
				// resets it to 0.
				updateCount++;
			}
		}

		/// <summary>
		/// Closing passes the count reversed, so a close plays the open effect backwards. ZOOM at
		/// count 50 gives scale 0.5 regardless of normal scale. NONE, ROTATE, MOVE, ROTATE_AND_ZOOM
		/// and ORIGINAL have no case here and do nothing unless an override handles them.
		/// </summary>
		virtual protected void updateAnimationEffect(OPEN_CLOSE_ANIMATION animationType, int animationCount) {
			// animationCount… 0から100まで

			float ratio = animationCount/100.0f;

			switch(animationType) {
				case OPEN_CLOSE_ANIMATION.FADE: {
					setAlphaColor(ratio);
					break;
				}

				case OPEN_CLOSE_ANIMATION.FADE_HALF: {
					setAlphaColor(ratio/2);
					break;
				}

				case OPEN_CLOSE_ANIMATION.DELAY: {
					break;
				}

				case OPEN_CLOSE_ANIMATION.ZOOM: {
					setScale(ratio, ratio, false);
					break;
				}

				case OPEN_CLOSE_ANIMATION.ZOOM_POP: {
					float zoomRatio	= MathHelper.Lerp(0, 1, EaseHelper.BackEaseOut(ratio));

					setScale(zoomRatio*normalScaleX, zoomRatio*normalScaleY, false);
					break;
				}

				case OPEN_CLOSE_ANIMATION.SIDE_EXPAND: {
					setAlphaColor(ratio);
					// Squeezes in from wide and flat: at ratio 0 the scale is (4, 0), at 0.5 it is
					// (2.5, 0.5), at 1 it is (1, 1).
					setScale(4-ratio*3, ratio, false);
					break;
				}

				case OPEN_CLOSE_ANIMATION.VIRTICAL_EXPAND: {
					setAlphaColor(ratio);
					setScale(ratio, 4-ratio*3, false);
					break;
				}

				case OPEN_CLOSE_ANIMATION.EXPAND: {
					setAlphaColor(ratio);

					// With normal scale 1 the X scale runs from 3+1 = 4 at ratio 0 down to 1 at
					// ratio 1. The Y scale uses the same X-based zoomRatio, added to normalScaleY.
					float zoomRatio	= 3*normalScaleX;

					setScale(zoomRatio - ratio*zoomRatio + normalScaleX, zoomRatio - ratio*zoomRatio + normalScaleY, false);;
					break;
				}

				case OPEN_CLOSE_ANIMATION.MOVE_FALL_AND_FADE: {
					setAlphaColor(ratio);

					// y is restored after setPosition, which may be overridden, so the offset
					// drawn here (100 at ratio 0, 0 at ratio 1) never changes the stored resting
					// y.
					int storeY = y;

					setPosition(x, y + (100 - (int)(ratio*100)) * 1);

					y = storeY;
					break;
				}

				case OPEN_CLOSE_ANIMATION.MOVE_SCREEN_OUT_SIDE: {
					int direction;

					// A UI left of screen centre slides in from the left. Example: x=100, width=50
					// gives targetX=125, so the offset is -125 at count 0 (right edge at 0) and
					// reaches 0 at count 100. The integer math truncates at each step.
					if(x < UIGlobal.uiScreen.getCenterX()) {
						direction = -1;
					} else {
						direction = 1;
					}

					int targetX	= x+width/2;

					setAnimationOffsetPosition(direction*(100 - (int)(ratio*100)) * targetX / 100, 0);
					break;
				}

				case OPEN_CLOSE_ANIMATION.MOVE_SCREEN_OUT_UPDOWN: {
					int direction;

					// Same as the horizontal case on the Y axis, using the bottom edge y+height/2
					// as the distance.
					if(y < UIGlobal.uiScreen.getCenterY()) {
						direction = -1;
					} else {
						direction = 1;
					}

					int targetY	= y+height/2;

					setAnimationOffsetPosition(0, direction*(100 - (int)(ratio*100)) * targetY / 100);
					break;
				}
			}
		}

		/// <summary>
		/// Per-frame hook for subclasses: runs in NORMAL, and during OPENING or CLOSING only when
		/// the matching update flag is set.
		/// </summary>
		virtual protected void updateNormal() {
		}

		// スクリーンサイズ変更時に呼ばれる
		virtual public void CalledChangedScreenSize() {
		}

		// 表示状態にして稼働を始める
		public void resume() {

			// CLOSING counts as suspended here, so resuming a closing UI cancels the close and
			// replays the open animation.
			if(ignoreResumeFlag) {
				return;
			}

			if(!getSuspendFlag()) {
				return;
			}

			if(mode == MODE.RESERVED_DESTROY) {
				return;
			}

			changeShowFlagByResumeFlag = true;

			// 大きさ復活
			setScale(normalScaleX, normalScaleY, false);

			// 子も復活させる
			for(int i = 0, Count = optionalUI.Count; i < Count; i++) {
				UIBase childUI = optionalUI[i];
				// Children hidden through setShowFlag(false) have independentResumeFlag set and
				// stay hidden.
				if(!childUI.independentResumeFlag) {
					childUI.resume();
				}
			}

			// changeShowFlagByResumeFlagをfalseにしておかないと子Obj表示されない
			changeShowFlagByResumeFlag = false;

			// 子Objも表示する
			for(int i = 0, Count = optionalObj.Count; i < Count; i++) {
				optionalObj[i].SetActive(true);
			}

			// Restarts the timer, the frame count and the open animation, just as after
			// Instantiate.
			afterInstantiateOrResume(false);
		}

		/// <summary>
		/// Acts only when the UI is not suspended and a resume cascade left the flag raised: it
		/// clears the flag and reactivates this UI's own parts.
		/// </summary>
		private void checkOptionalObjResume() {
			if(mode != MODE.SUSPENDED) {
				if(changeShowFlagByResumeFlag) {
					changeShowFlagByResumeFlag = false;
				
					// 子Objも表示する
					for(int i = 0, Count = optionalObj.Count; i < Count; i++) {
						optionalObj[i].SetActive(true);
					}
				}
			}
		}

		/// <summary>
		/// immediatelyFlag is passed to the children. A non-immediate suspend lets children with
		/// their own close animation play it, while children without one are suspended at once.
		/// </summary>
		private void suspend(bool immediatelyFlag) {

			afterCalledSetSuspendOrSetDestroy(true);

			// 戻す
			resetParamtersAtSuspend();

			// 子UIにも作る
			for(int i = 0, Count = optionalUI.Count; i < Count; i++) {
				UIBase childUI = optionalUI[i];
				if(immediatelyFlag) {
					childUI.setSuspendImmediately();
				} else {
					childUI.setSuspend();
				}
			}

			// 子Objも非表示にする
			for(int i = 0, Count = optionalObj.Count; i < Count; i++) {
				optionalObj[i].SetActive(false);
			}

			// Before creation the suspended state is kept separate, so Instantiate knows to
			// suspend again after createObjects.
			if(mode == MODE.BEFORE_INSTANTIATE || mode == MODE.BEFORE_INSTANTIATE_SUSPENDED) {
				mode = MODE.BEFORE_INSTANTIATE_SUSPENDED;
			} else {
				mode = MODE.SUSPENDED;
			}
			changeShowFlagByResumeFlag = false;
		}

		// 開閉アニメーションを設定
		public void setOpenCloseAnimation(OPEN_CLOSE_ANIMATION _animetion) {
			openAnimation	= _animetion;
			closeAnimation	= _animetion;
		}

		public void setOpenCloseAnimation(OPEN_CLOSE_ANIMATION _openAnimetion, OPEN_CLOSE_ANIMATION _closeAnimetion) {
			openAnimation	= _openAnimetion;
			closeAnimation	= _closeAnimetion;
		}

		public void setOpeningCloseingUpdateFlag(bool _opening, bool _closing) {
			this.openingUpdateFlag	= _opening;
			this.closingUpdateFlag	= _closing;
		}

		// 開く、閉じる時のアニメーションをゆっくりにする（200なら通常の2倍遅い）
		public void setOpenCloseAnimationSpeedSlow() {
			setOpenCloseAnimationSpeedSlow(200);
		}

		// 開く、閉じる時のアニメーションをゆっくりにする（200なら通常の2倍遅い）
		public void setOpenCloseAnimationSpeedSlow(int slowMul) {
			// Example: slowMul 150 gives 0.2*150/100 = 0.3 seconds.
			animationSpeed = DEFAULT_ANIMATION_SPEED*slowMul/100.0f;
		}

		/// <summary>
		/// Sets the duration in seconds directly, bypassing the percentage form.
		/// </summary>
		public void setOpenCloseAnimationtime(float _time) {
			animationSpeed	= _time;
		}

		public float getOpenCloseAnimationtime() {
			return animationSpeed;
		}

		// UIの位置を決める
		virtual public void setAnchor(UIAnchor.POSX _posX, UIAnchor.POSY _posY) {
			anchorPosX	= _posX;
			anchorPosY	= _posY;
		}

		public UIAnchor.POSX getAnchorX() {
			return anchorPosX;
		}

		public UIAnchor.POSY getAnchorY() {
			return anchorPosY;
		}

		// UIの位置を決める
		virtual public void setPosition(int _x, int _y) {
			this.x	= _x;
			this.y	= _y;
		}

		public void setPositionLeftTop(int _x, int _y) {
			// x and y are the centre, so width 100 and height 40 placed at (0,0) end up at
			// (50,20); call setSize first, because the current size is used.
			setPosition(_x + width/2, _y + height/2);
		}

		/// <summary>
		/// Only stores the offset; applying it to the drawn parts is up to subclasses.
		/// </summary>
		virtual public void setAnimationOffsetPosition(int _animationOffsetX, int _animationOffsetY) {
			this.animationOffsetX	= _animationOffsetX;
			this.animationOffsetY	= _animationOffsetY;
		}

		public int getAnimationOffsetX() {
			return this.animationOffsetX;
		}

		public int getAnimationOffsetY() {
			return this.animationOffsetY;
		}

		// UIのサイズ決める
		virtual public void setSize(int _width, int _height) {
			this.width		= _width;
			this.height		= _height;
		}

		public void setX(int _x) {
			x = _x;
		}

		public void setY(int _y) {
			y = _y;
		}

		// UIを使わなくなったときに、非表示にしておく
		public void setDestroy() {
			setSuspendOrDestroy(false, false);
		}

		public void setDestroyImmediately() {
			setSuspendOrDestroy(false, true);
		}

		// UIを使わなくなったときに、非表示にしておく
		public void setSuspend() {
			if(getSuspendFlag()) {
				// Closingの状態でSuspendを呼び出されても何もしない
				return;
			}
			
			if(mode == MODE.RESERVED_DESTROY) {
				// 一旦Suspendにしようとした後、Destroy待ちの状態でSuspendを呼び出されても何もしない
				return;
			}
			setSuspendOrDestroy(true, false);
		}

		public void setSuspendImmediately() {
			// Only SUSPENDED is skipped, so a UI still in CLOSING is suspended at once, even when
			// that close was heading for destroy.
			if(mode == MODE.SUSPENDED) {
				return;
			}
			if(mode == MODE.RESERVED_DESTROY) {
				// 一旦Suspendにしようとした後、Destroy待ちの状態でSuspendを呼び出されても何もしない
				return;
			}
			setSuspendOrDestroy(true, true);
		}

		/// <summary>
		/// Forces a fresh open: the open animation, timer and frame count all restart. If
		/// ignoreResumeFlag is set, the UI stays suspended.
		/// </summary>
		public void setSuspendAndResume() {
			setSuspendImmediately();
			resume();
		}

		// 状態を保ったまま表示と非表示を切り変える
		public void setShowFlag(bool _showFlag) {
			// The independent flag is set when hiding so a parent's later resume does not show
			// this UI again, and cleared before showing so later parent suspends and resumes reach
			// it again.
			if(_showFlag) {
				// 表示する
				independentResumeFlag = false;
				resume();		// 表示したら子Objectの表示、非表示もそれまでと同じ状態にもど
			} else {
				// 非表示にする
				independentResumeFlag = true;
				setSuspendImmediately();
			}
		}

		public void setIndependentResumeFlag(bool _flag) {
			independentResumeFlag	= _flag;
		}

		virtual public void setAlphaColor(float alphaF) {

			if(mode == MODE.RESERVED_DESTROY) {
				return;
			}

			// 透明度を決める
			color.a	= alphaF;

			// 子UIも透明度を変える
			for(int i = 0, Count = optionalUI.Count; i < Count; i++) {
				UIBase childUI = optionalUI[i];
				if(!childUI.independentColorFlag) {
					childUI.setAlphaColor(alphaF);
				}
			}

			// 子Obj
			for(int i = 0, Count = optionalObj.Count; i < Count; i++) {
				CanvasPartsBase childObj = optionalObj[i];
				// Parts have no independent flag; each one always follows this UI's alpha.
				childObj.setAlphaColor(alphaF);
			}
		}

		public float getAlphaColor() {
			return color.a;
		}

		public void setIndependentColorFlag(bool _flag) {
			independentColorFlag	= _flag;
		}

		virtual public void setColor(Color color) {

			if(mode == MODE.RESERVED_DESTROY) {
				return;
			}

			// Replaces the whole color, alpha included, and cascades it like setAlphaColor.
			this.color	= color;

			// 子UIも色を変える
			for(int i = 0, Count = optionalUI.Count; i < Count; i++) {
				UIBase childUI = optionalUI[i];
				if(!childUI.independentColorFlag) {
					childUI.setColor(color);
				}
			}

			// 子Obj
			for(int i = 0, Count = optionalObj.Count; i < Count; i++) {
				CanvasPartsBase childObj = optionalObj[i];
				childObj.setColor(color);
			}
		}

		public void setIndependentScaleFlag(bool _bool) {
			independentScaleFlag	= _bool;
		}

		/// <summary>
		/// The scale itself is not stored except as normal scale; only children and parts receive
		/// it. Flip flags negate the scale for parts only, so (0.5, 1) with flipSideFlag gives
		/// parts (-0.5, 1), while child UIs apply their own flips.
		/// </summary>
		virtual public void setScale(float scaleX, float scaleY, bool setNormalScaleFlag) {

			if(mode == MODE.RESERVED_DESTROY) {
				return;
			}

			if(setNormalScaleFlag) {
				normalScaleX	= scaleX;
				normalScaleY	= scaleY;
			}

			// 子UIも大きさを変える
			for(int i = 0, Count = optionalUI.Count; i < Count; i++) {
				UIBase childUI = optionalUI[i];
				if(!childUI.independentScaleFlag) {
					childUI.setScale(scaleX, scaleY, setNormalScaleFlag);
				}
			}

			// 子Obj
			for(int i = 0, Count = optionalObj.Count; i < Count; i++) {
				CanvasPartsBase childObj = optionalObj[i];
				float nowScaleX	= scaleX;
				float nowScaleY	= scaleY;
				if(flipSideFlag) {
					nowScaleX	*= -1;
				}
				if(flipVirticalFlag) {
					nowScaleY	*= -1;
				}
				childObj.setScale(nowScaleX, nowScaleY);
			}
		}

		/// <summary>
		/// Reparents every part in the whole subtree, recursing through child UIs.
		/// </summary>
		public void setParentObj(CanvasPartsBase parentObj) {
			// 子UI
			for(int i = 0, Count = optionalUI.Count; i < Count; i++) {
				UIBase childUI = optionalUI[i];
				childUI.setParentObj(parentObj);
			}

			// 子Obj
			for(int i = 0, Count = optionalObj.Count; i < Count; i++) {
				CanvasPartsBase childObj = optionalObj[i];
				childObj.SetParent(parentObj);
			}
		}

		/// <summary>
		/// Changes part visibility without touching mode. Hiding recurses into child UIs, but
		/// showing affects only this UI's own parts.
		/// </summary>
		protected void changeOptionalUIShowState(bool _showState) {
			if(!_showState) {
				// 子UIも非表示にする
				for(int i = 0, Count = optionalUI.Count; i < Count; i++) {
					UIBase childUI = optionalUI[i];
					childUI.changeOptionalUIShowState(_showState);
					childUI.changeShowFlagByResumeFlag	= false;
				}
			}

			// 子Obj
			for(int i = 0, Count = optionalObj.Count; i < Count; i++) {
				optionalObj[i].SetActive(_showState);
			}
		}

		// クローズから戻る時に、Transform系の値を書き戻す
		virtual protected void resetParamtersAtSuspend() {
			// 大きさ元に戻す
			setScale(normalScaleX, normalScaleY, false);
		}

		public UICanvas getCanvasManager() {
			return uiCanvas;
		}

		public int getUpdateCount() {
			return updateCount;
		}

		public float getPassedTime() {
			// Seconds since the last Instantiate or resume.
			return Time.time - createdOrResumedTime;
		}

		public int getX() {
			return this.x;
		}

		public int getY() {
			return this.y;
		}

		public int getLeftX() {
			// Integer division: x=10 with width 5 gives left 8 and right 12.
			return this.x - this.width/2;
		}

		public int getRightX() {
			return this.x + this.width/2;
		}

		public int getTopY() {
			return this.y - this.height/2;
		}

		virtual public int getBottomY() {
			return this.y + this.height/2;
		}

		public int getWidth() {
			return this.width;
		}

		public int getHeight() {
			return this.height;
		}

		/// <summary>
		/// Counts CLOSING as suspended; getSuspendedFlagWithOutClosing below leaves it out.
		/// </summary>
		public bool getSuspendFlag() {
			if(mode == MODE.CLOSING || mode == MODE.SUSPENDED || mode == MODE.BEFORE_INSTANTIATE_SUSPENDED) {
				return true;
			}
			return false;
		
		}

		public bool getSuspendedFlagWithOutClosing() {
			if(mode == MODE.SUSPENDED || mode == MODE.BEFORE_INSTANTIATE_SUSPENDED) {
				return true;
			}
			return false;
		
		}

		public MODE getMode() {
			return mode;
		}

		public float getNormalScaleX() {
			return normalScaleX;
		}

		public float getNormalScaleY() {
			return normalScaleY;
		}

		// 処理追加
		public void addOptionalfunction(UIOptFuncBase newOptFunc) {
			if(optionalFunction == null) {
				optionalFunction	= new System.Collections.Generic.List<UIOptFuncBase>();
			}
			optionalFunction.Add(newOptFunc);
		}

		// CanvasPartsBaseを追加
		public void addOptionalObj(CanvasPartsBase _obj) {
			optionalObj.Add(_obj);
		}

		// UIを追加、子UIは親と一緒に表示と非表示が切り変わる
		public void addOptionalUI(UIBase _ui) {
			// Detaching first also means adding the same child twice to one parent moves it to the
			// end instead of listing it twice.
			_ui.deleteOptionalUI();
			_ui.parentUI	= this;
			optionalUI.Add(_ui);
		}

		public void deleteOptionalUI() {
			if(parentUI != null) {
				parentUI.optionalUI.Remove(this);
				parentUI	= null;
			}
		}

		public void addOptionalUIAndInstantiate(UIBase _ui) {
			// Handed to UIGlobal.uiManager before being attached as a child.
			UIGlobal.uiManager.instantiateAndAdd(_ui);
			addOptionalUI(_ui);
		}

		virtual protected bool IsControllable() {
			return false;
		}

		/// <summary>
		/// Axis-aligned box overlap of centred rectangles, using strict comparison: widths 10 and
		/// 20 give a limit of 15, so a centre distance of 15 does not hit and 14 does. Odd sums
		/// truncate.
		/// </summary>
		public bool checkHitOtherUI(UIBase other) {

			bool	xIsMatch = false;
			bool	yIsMatch = false;

			// X位置のチェック
			int distanceX	= MathHelper.Abs(this.x - other.getX());
			if(distanceX < (this.width + other.getWidth())/2) {
				xIsMatch = true;
			}

			// Y位置のチェック
			int	distanceY	= MathHelper.Abs(this.y - other.getY());
			if(distanceY < (this.height + other.getHeight())/2) {
				yIsMatch = true;
			}

			// 両方の位置が条件に合っていたら、重なっている事が確定
			if(xIsMatch && yIsMatch) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// With animationSpeed 0.2 and 0.1 s passed, the count is 50. Closing reverses it, so the
		/// close effect runs from 100 down to 0.
		/// </summary>
		void updateAnimation(bool closingFlag) {
			bool	endFlag = false;

			// アニメーションに使う現在カウント（最後にアニメーションの計算の為に、100:100%を上限）
			int animationCount;

			float passedTime;
			if(!closingFlag) {
				passedTime	= getPassedTime();
			} else {
				passedTime	= Time.time - closeTime;
			}

			// The cast truncates, so the count reaches 100 only once the full duration has passed.
			animationCount = (int)(passedTime/animationSpeed*100);
			if(animationCount >= 100) {
				endFlag			= true;
				animationCount	= 100;
			}

			// 値修正
			if(closingFlag) {
				animationCount	= 100 - animationCount;
				updateAnimationEffect(closeAnimation, animationCount);		// 最後までアニメーションを続けて透明になるようにする
			} else {
				updateAnimationEffect(openAnimation , animationCount);
			}

			if(endFlag) {
				if(!closingFlag) {
					mode	= MODE.NORMAL;
				} else {
					// 閉じるアニメーション終了時の処理
					if(closeModeSuspendFlag) {
						suspend(true);
					} else {
						this.destroy();
					}
				}
			}

		}

		/// <summary>
		/// With an animation, only the timer and mode change now; the actual suspend or destroy
		/// happens when updateAnimation reaches the end. Children with their own close animation
		/// start it through setSuspend, even when this UI is being destroyed.
		/// </summary>
		void setSuspendOrDestroy(bool _suspendFlag, bool immediatelyFlag) {
			if(closeAnimation == OPEN_CLOSE_ANIMATION.NONE || immediatelyFlag) {
				// アニメーションが無いときはすぐにopenFlag==falseにする(delete/suspendそのものの呼び出し)
				if(_suspendFlag) {
					suspend(immediatelyFlag);
				} else {
					destroy();
				}
			} else {
				// アニメーションがあるときは
				// アニメーションを最初から開始
				closeTime			= Time.time;
	
				closeModeSuspendFlag		= _suspendFlag;
				mode						= MODE.CLOSING;
	
				// 子画面
				for(int i = 0, Count = optionalUI.Count; i < Count; i++) {
					if(optionalUI[i].closeAnimation != OPEN_CLOSE_ANIMATION.NONE) {
						optionalUI[i].setSuspend();
					}
				}
			}
		}

		/// <summary>
		/// Order: subclass hook, flag, destroyObjects, deletion of the parts through uiCanvas,
		/// recursive destruction of the children, then RESERVED_DESTROY. The early return stops a
		/// second call from deleting everything twice.
		/// </summary>
		private void destroy() {

			if(mode == MODE.RESERVED_DESTROY) {
				return;
			}
			afterCalledSetSuspendOrSetDestroy(false);

			this.destroyedFlag		= true;
			destroyObjects();

			// ゲームオブジェクトの削除
			for(int i = 0, Count = optionalObj.Count; i < Count; i++) {
				uiCanvas.delete(optionalObj[i]);
			}
			this.optionalObj	= null;

			// 子画面の削除
			for(int i = 0, Count = optionalUI.Count; i < Count; i++) {
				optionalUI[i].destroy();
			}
			this.optionalUI		= null;

			mode	= MODE.RESERVED_DESTROY;

			if(objectsCreatedFlag) {
				// Createしていない場合は初期化の影響でuiManager == nullになっている場合がある
				UIGlobal.uiManager.delete(this);
			} else {
				// 削除にかかる描画処理をしないでこのまま消す
			}
		}

		/// <summary>
		/// Runs the first opening frame immediately, so the effect's start values (for example
		/// alpha 0 for FADE) are applied before the next Update.
		/// </summary>
		protected virtual void afterInstantiateOrResume(bool instantiate) {

			createdOrResumedTime	= Time.time;		// アニメーションを最初から開始
			updateCount				= 0;

			if(openAnimation == OPEN_CLOSE_ANIMATION.NONE) {
				mode	= MODE.NORMAL;
			} else {
				mode	= MODE.OPENING;
			}

			if(optionalFunction != null) {
				for(int i = 0, Count = optionalFunction.Count; i < Count; i++) {
					optionalFunction[i].calledFromInstantiateAndResume();
				}
			}

			// 一回分ののUpdate
			if(mode == MODE.OPENING) {
				updateAnimation(false);
			}
		}

		virtual protected void afterCalledSetSuspendOrSetDestroy(bool suspend) {
		}

		/// <summary>
		/// While set, resume does nothing, including resumes cascaded from a parent and
		/// setShowFlag(true).
		/// </summary>
		public void setIgnoreResumeFlag(bool _flag) {
			this.ignoreResumeFlag	= _flag;
		}

		/// <summary>
		/// Subclass hook, called by Instantiate before objectsCreatedFlag is set.
		/// </summary>
		virtual protected void createObjects() {
		}
	}

}
