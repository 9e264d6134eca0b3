/*
 * Moves a float linearly from a start value to an end value over a duration, advanced by Update
 * with elapsed seconds. Until Start is called it holds the constructor value.
 */
namespace Briletro
{
    public class SoundFade
    {
        private float _duration;
        private float _currentTime;
        private float _startValue;
        private float _endValue;
        private float _value;
        private bool _active;

        public SoundFade(float value)
        {
            _value = value;
            _startValue = _value;
            _endValue = _value;
        }

        public float GetValue()
        {
            return _value;
        }

        public void Update(float deltaTime)
        {
            if (!_active)
            {
                return;
            }

            _currentTime += deltaTime;
            if (_currentTime > _duration)
            {
                // Clamping makes the last step land exactly on the end value and ends the fade.
                _currentTime = _duration;
                _active = false;
            }

            // A zero duration jumps straight to the end value. Example: Start(0.5, 1, 0) followed
            // by Update(0.25) gives 0.5.
            if (_duration > 0.0f)
            {
                _value = MathHelper.Lerp(_startValue, _endValue, _currentTime / _duration);
            }
            else
            {
                _value = _endValue;
            }
        }

        public void SetDuration(float duration)
        {
            // Changes the length of a running fade without restarting it; the next Update divides
            // elapsed time by the new value.
            _duration = duration;
        }

        public void Start(float duration, float startValue, float endValue)
        {
            _duration = duration;
            _startValue = startValue;
            _endValue = endValue;
            _currentTime = 0.0f;
            _active = true;
        }

        public void Start(float duration, float endValue)
        {
            Start(duration, _value, endValue);
        }
    }
}
