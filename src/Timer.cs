/*
 * Stopwatch over Unity's realtimeSinceStartup that adds up running spans: Stop banks the current
 * span, and the getters add the live span while running.
 */
#define UNITY
namespace Briletro
{

    public class Timer
    {
        float _startTime;
        float _accumulatedTime;
        bool _run;

        public Timer()
        {
        }

        public void Start()
        {
            // Calling Start while running keeps the earlier start time rather than resetting it.
            if (!_run)
            {
                _startTime = UnityEngine.Time.realtimeSinceStartup;
                _run = true;
            }
        }

        public void Stop()
        {
            if (_run)
            {
                _accumulatedTime += UnityEngine.Time.realtimeSinceStartup - _startTime;
                _run = false;
            }
        }

        public void Reset()
        {
            _startTime = 0.0f;
            _accumulatedTime = 0.0f;
            _run = false;
        }

        public void Restart()
        {
            _accumulatedTime = 0.0f;
            _startTime = UnityEngine.Time.realtimeSinceStartup;
            _run = true;
        }

        /// <summary>
        /// Returns seconds × 1,000,000, so one unit is a microsecond. E.g. runs from 10.0 to 12.5
        /// and from 20.0 to a current 21.0 give 3.5 s, 3500 ms, and 3,500,000 here.
        /// </summary>
        public float GetElapsedTicks()
        {
            return GetElapsedSeconds() * 1000000;
        }

        public float GetElapsedMilliseconds()
        {
            return GetElapsedSeconds() * 1000;
        }

        public float GetElapsedSeconds()
        {
            var ticks = _accumulatedTime;
            if (_run)
            {
                ticks += UnityEngine.Time.realtimeSinceStartup - _startTime;
            }
            return ticks;
        }
    }

}
