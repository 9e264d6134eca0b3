/*
 * Shows the betting-window countdown for roulette as a whole-second number, a shrinking gauge and
 * a title line, in a panel anchored to the canvas's right edge. SetEndTime takes the end moment as
 * UTC ticks plus the current server time, converts the end to server time, may prepare a countdown
 * sound, and calls StartTimer to set the text and gauge and turn on per-frame work. Update then
 * works out the remaining seconds from the stored limit and the field context's server clock, so
 * the display follows server time rather than frame time. It starts the prepared sound at the
 * three-second mark and calls StopTimer at zero, which hides the gauge and turns Update off.
 */
using UnityEngine;

namespace Briletro {
	public class LegacyUIRouletteBetTimer {
		private const float TimerBackWidth = 64.0f;
		private const float TimerBackHeight = 48.0f;
		private const float TimerGaugeBackWidth = 256.0f;
		private const float TimerGaugeBackHeight = 48.0f;
		private const float TimerGaugeWidth = 262.0f;
		private const float TimerGaugeHeight = 48.0f;
		private const float GaugeSizeMin = 40.0f;


		private UICanvas _uiCanvas;
		private FieldContext _fieldContext;

		private LegacyUIAnimationObjectNew _rootObject;
		private LegacyUIRawImage _timerGauge;
		private LegacyUIRawImage _timerGaugeFlame;
		private CustomText _timerText;
		private CustomText _timerSentence;


		private float remainTime;
		private float startUpTime;
		private long _endUtcTimeTicks;
		private bool _isTimerUpdate;

		/// <summary>
		/// End of the betting window in server time; Update compares it with the field context's
		/// serverDateTime every frame.
		/// </summary>
		private System.DateTime _limitDateTime;
		/// <summary>
		/// Three seconds before _limitDateTime; it is read only while _countSoundID is not -1.
		/// </summary>
		private System.DateTime _countStartTime;

		/// <summary>
		/// Full betting window in seconds, from a byte (0 to 255). It caps the remaining time and
		/// is the divisor of the gauge fraction.
		/// </summary>
		private float _betTime;

		/// <summary>
		/// -1 means no prepared sound is waiting; SetEndTime sets it and Update clears it once the
		/// sound resumes.
		/// </summary>
		private int _countSoundID = -1;

		public LegacyUIRouletteBetTimer( UICanvas uiCanvas, LegacyUICreator uiCreator, FieldContext fieldContext, CasinoUIResourceCache uiResource ) {
			_uiCanvas = uiCanvas;
			_fieldContext = fieldContext;

			_rootObject = new LegacyUIAnimationObjectNew( _uiCanvas.canvasTransform, string.Empty );
			_rootObject.SetSize( 256.0f, 48.0f );
			_rootObject.SetAnchor( RectTransformAnchor.RightCenter );


			RectTransform parent = _rootObject.GetTransform();

			Object obj = uiResource.GetResource( CasinoUIResourceCache.Type.Casino );

			_timerGauge = new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator );
			_timerGauge.SetParent( parent );
			_timerGauge.SetImage( obj );
			_timerGauge.SetUVPixel( 440, 88, 80, 48 );
			_timerGauge.SetNinePatchBorder( 32, 0, 32, 0 );
			_timerGauge.SetSize( TimerGaugeWidth, 48.0f );
			_timerGauge.SetAnchor( RectTransformAnchor.Left );
			_timerGauge.SetPosition( -3.0f, -1.0f );
			// A left pivot makes later SetSize calls shrink the gauge from the right while its
			// left end stays fixed.
			_timerGauge.GetRectTransform().pivot = new Vector2( 0.0f, 0.5f );

			_timerGaugeFlame = new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator );
			_timerGaugeFlame.SetParent( parent );
			_timerGaugeFlame.SetImage( obj );
			_timerGaugeFlame.SetUVPixel( 440, 136, 80, 48 );
			_timerGaugeFlame.SetNinePatchBorder( 32, 0, 32, 0 );
			_timerGaugeFlame.SetSize( TimerGaugeBackWidth, 48 );


			_timerText = uiCreator.CreateText();
			_timerText.rectTransform.SetParent( parent, false );
			_timerText.rectTransform.SetAnchor( RectTransformAnchor.Center );
			_timerText.alignment = TextAnchor.MiddleCenter;
			_timerText.fontSize = 24;
			_timerText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_timerText.SetPosition( 0.0f, 0.0f );
			_timerText.SetOutlineEnabled( true );
			_timerText.SetOutlineColor( UIGlobal.NORMAL_TEXT_COLOR_BLACK );
			_timerText.text = "0";
			
			
			_timerSentence = uiCreator.CreateText();
			_timerSentence.rectTransform.SetParent( parent, false );
			_timerSentence.rectTransform.SetAnchor( RectTransformAnchor.Center );
			_timerSentence.alignment = TextAnchor.MiddleCenter;
			_timerSentence.fontSize = 24;
			_timerSentence.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_timerSentence.SetPosition( -64, 32 );
			_timerSentence.SetOutlineEnabled( true );
			_timerSentence.SetOutlineColor( UIGlobal.NORMAL_TEXT_COLOR_BLACK );
			_timerSentence.text = _fieldContext.messageResource.casinoMessage.GetMessage( CasinoMsgNo.ROULETTE_TIMER_TITLE );

			_isTimerUpdate = false;

			LocateObjects();
		}

		public void Update() {
			if( !_isTimerUpdate ) {
				return;
			}
			// A negative span, once the limit has passed, is clamped to zero on the next line.
			System.TimeSpan timeSpan = _limitDateTime - _fieldContext.serverDateTime;
			float remainTime = Mathf.Max( ( float )timeSpan.TotalSeconds, 0 );
			SetTimerText( remainTime );
			SetTimerGauge( remainTime );

			// The sound prepared in SetEndTime resumes once server time reaches _countStartTime.
			// Resetting the id to -1 makes this happen once per timer.
			if( _countSoundID != -1 ) {
				timeSpan = _countStartTime - _fieldContext.serverDateTime;
				if( timeSpan.TotalSeconds <= 0 ) {
					SoundManager.ResumeTrack( _countSoundID );
					_countSoundID = -1;
				}
			}

			// StopTimer clears _isTimerUpdate, so Update does nothing until SetEndTime starts a
			// new countdown.
			if( remainTime <= 0.0f ) {
				StopTimer();
			}
		}

		public void LocateObjects() {
			float right = _uiCanvas.getCoords().getRightX();

			// Places the panel 170 units past the canvas's right coordinate. Call again when the
			// canvas coordinates change.
			_rootObject.SetPosition( right + 160.0f + 10.0f, 34.0f );
		}

		public void Destroy() {
			if( _rootObject != null ) {
				_rootObject.Destroy();
				_rootObject = null;
			}
		}

		private void SetTimerText( float remainedTime ) {
			// The cast truncates, so 4.9 seconds shows "4". Anything above 60 is shown as "60".
			int time = ( int )remainedTime;
			if( 60 < time ) {
				time = 60;
			}

			_timerText.text = time.ToString();
		}

		/// <summary>
		/// Gauge width runs linearly from 262 at a full window down to 40 as time nears zero, and
		/// is 0 at zero. Example with _betTime 20 and 5 seconds left: progress 0.25, diff = 222 ×
		/// 0.75 = 166.5, width 95.5.
		/// </summary>
		private void SetTimerGauge( float remainedTime ) {
			if( remainedTime <= 0 ) {
				_timerGauge.SetSize( 0.0f, TimerGaugeBackHeight );
			}
			else {
				if( _betTime < remainedTime ) {
					remainedTime = _betTime;
				}
				float progress = remainedTime / _betTime;

				float diff = ( TimerGaugeWidth - 40.0f ) * ( 1.0f - progress );
				float size = TimerGaugeWidth - diff;
				// The two nine-patch borders take 64 pixels in all. Below that width each border
				// is set to half the width; for example, width 51.1 gives borders of 25.55.
				// Nothing here restores 32, which is why StartTimer resets the borders.
				if( size < 64.0f ) {
					_timerGauge.SetNinePatchBorder( size * 0.5f, 0, size * 0.5f, 0 );
				}
				_timerGauge.SetSize( size, TimerGaugeHeight );
			}
		}

		public void SetVisiable( bool b ) {
			_rootObject.SetActive( b );
		}

		/// <summary>
		/// Uses Unity's unscaled clock since StartTimer and the remainTime field set there, not the
		/// server clock that Update uses.
		/// </summary>
		public bool IsTimerEnd() {
			float elapsedTime = Time.unscaledTime - startUpTime;
			float leftTime = remainTime - elapsedTime;

			return ( leftTime <= 0.0f );
		}

		public void SetEndTime( long inEndUtcTimeTicks, System.DateTime serverDateTime, byte betTime ) {
			_endUtcTimeTicks = inEndUtcTimeTicks;
			_limitDateTime = ServerTime.UtcTicksToServerTime( _endUtcTimeTicks );
			_betTime = betTime;

			long serverTicks = ServerTime.ServerTimeToUtcTime( serverDateTime ).Ticks;
			// Seconds from server "now" to the end, both in UTC ticks. For example, an end 10
			// seconds ahead is 100,000,000 ticks, giving 10.0.
			float time = ( float )new System.TimeSpan( _endUtcTimeTicks - serverTicks ).TotalSeconds;

			// The countdown sound is prepared only when at least three seconds remain. Otherwise
			// the id is -1 and Update skips the sound check.
			if( time >= 3.0f ) {
				_countStartTime = _limitDateTime.AddSeconds( -3.0f );
				_countSoundID = SoundManager.PrepareSE( 1011 );
			}
			else {
				_countSoundID = -1;
			}

			StartTimer( time );
		}

		private void StartTimer( float time ) {
			// Caps the start value at the window length; with _betTime 15 and 15.4 seconds left,
			// remainTime is 15.
			if( _betTime < time ) {
				remainTime = _betTime;
			} else {
				remainTime = time;
			}


			SetTimerText( remainTime );

			startUpTime = Time.unscaledTime;

			_isTimerUpdate = true;


			_timerGauge.SetVisible( true );
			// Restores the full 32-pixel borders, which SetTimerGauge may have shrunk near the end
			// of the previous countdown.
			_timerGauge.SetNinePatchBorder( 32, 0, 32, 0 );
			SetTimerGauge( remainTime );

			// Runs one Update at once, so the first frame already shows values based on server
			// time.
			Update();
		}

		public void StopTimer() {
			_isTimerUpdate = false;

			_timerGauge.SetVisible( false );
		}
	}
}
