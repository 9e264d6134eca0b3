using UnityEngine;

namespace Briletro
{
/// <summary>
/// UIImageButton for long key clicked
/// </summary>
public class LegacyUIRawImageRepeatButton {
	
	private TimerCommand _timer;
	private bool _enter;
	private bool _pushed;
	/// <summary>
    /// WidgetCollider
	/// </summary> 
	private LegacyUICollider _collider;

	/// <summary>
	/// Delay time
	/// </summary>
	private float _delay = 0.3f;
	/// <summary>
    /// interval
	/// </summary>
	private float _interval = 0.1f;
	public LegacyUIRawImageRepeatButton() {
	}
	/// <summary>
	/// collider set
	/// </summary>
	public void SetCollider(LegacyUICollider collider) {
		_collider = collider;
	}
	/// <summary>
	/// Delay time setting
	/// </summary>
	public void SetDelay(float delay) {
		_delay = delay;
	}
	/// <summary>
	/// Delay time Ontain
	/// </summary>
	public float GetDelay() {
		return _delay;
	}
	/// <summary>
	/// interval setting
	/// </summary>
	public void SetInterval(float interval) {
		_interval = interval;
	}
	/// <summary>
	/// interval Obtain
	/// </summary>
	public float GetInterval() {
		return _interval;
	}
	/// <summary>
	/// push-state Obtain
	/// </summary>
	public bool GetPushedFlag() {
		return _pushed;
	}
	/// <summary>
	/// update process
	/// </summary>
	public void Update() {
		if (_collider.getPushingFlag()) {
			if (!_enter) {
				StartTimer();
				_enter = true;
				_pushed = true;
			}
			else {
				// _pushed stays true only for the frame it was set; repeat pulses come from
				// OnTimeout.
				_pushed = false;
			}
		}
		else if (_enter) {
			StopTimer();
			_enter = false;
			_pushed = false;
		}

		// The timer only advances when driven from here, so repeats depend on Update being called
		// every frame.
		if (_timer != null && _timer.IsRun()) {
			_timer.Update();
		}
	}
	
	/// <summary>
	/// Timer start
	/// </summary>
	private void StartTimer() {

		if (_timer == null) {
			_timer = new TimerCommand();
			_timer.Callback = OnTimeout;
		}
		// Delay time setting
		_timer.SetInterval(_delay);
		// Timer start
		_timer.Start();
	}
	/// <summary>
	/// タイマー停止
	/// </summary>
	private void StopTimer() {
		if (_timer != null) {
			_timer.Stop();
		}
	}
	/// <summary>
	/// Timer timeout handler
	/// </summary>
	private void OnTimeout() {
		
		// After the first timeout, the wait changes from the initial delay to the repeat interval.
		_timer.SetInterval(_interval);
		_pushed = _collider.getPushingFlag();
		// Stops if the press ended between frames, which avoids a stray pulse.
		if (!_pushed) {
			_timer.Stop();
		}
	}
	
}
}
