using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// Calls Callback each time the interval passes, until stopped; the interval may change
	/// between calls.
	/// </summary>
	public class TimerCommand : ICommand
	{
		private float _interval;
		private float _elapsedTime;

		public System.Action Callback;

		public void SetInterval(float interval)
		{
			_interval = interval;
		}

		public override void Start()
		{
			base.Start();
			_elapsedTime = 0.0f;
		}

		public override void Update()
		{
			_elapsedTime += Time.deltaTime;
			if (_elapsedTime >= _interval)
			{
				_elapsedTime -= _interval;
				if (Callback != null) Callback();
			}
		}
	}
}
