using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// A command that runs for a fixed time: each frame OnUpdate gets the eased progress from 0 to
	/// 1, and the command stops after the frame that reaches 1.
	/// </summary>
	public abstract class DurationCommand : ICommand
	{
		private float _duration;
		private float _elapsedTime;

		public EasingFunction Ease;

		public DurationCommand(float duration)
		{
			_duration = duration;
		}

		public override void Start()
		{
			base.Start();
			_elapsedTime = 0.0f;
		}

		public override void Update()
		{
			_elapsedTime += Time.deltaTime;
			float t = (_duration > 0.0f) ? Mathf.Clamp01(_elapsedTime / _duration) : 1.0f;
			OnUpdate((Ease != null) ? Ease(t) : t);
			if (_elapsedTime >= _duration)
			{
				Stop();
			}
		}

		protected abstract void OnUpdate(float t);

		public float GetDuration()
		{
			return _duration;
		}

		public float GetElapsedTime()
		{
			return _elapsedTime;
		}
	}
}
