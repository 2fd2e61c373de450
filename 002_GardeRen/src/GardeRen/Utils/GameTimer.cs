/*
 * A timer that the caller advances by passing elapsed time. It runs either as a one-shot countdown
 * with a stored finish callback or as a repeating interval. RemainTime, Percent and IsFinished are
 * all computed from the elapsed time and MaxTime, so changing MaxTime changes them at once.
 */
using System;

namespace GardeRen.Utils
{
    /// <summary>
    /// 倒计时器，由调用者每帧传入时间推进
    /// </summary>
    public class GameTimer
    {
        private float _time;
        private Action _onFinish;

        public float MaxTime { get; set; }

        public float RemainTime => Math.Max(0f, MaxTime - _time);

        /// <summary>
        /// 已经过的比例 0~1
        /// </summary>
        public float Percent => MaxTime <= 0f ? 1f : Math.Min(1f, _time / MaxTime);

        /// <summary>
        /// With MaxTime 0 or below, the timer counts as finished from the start. This matches
        /// Percent returning 1.
        /// </summary>
        public bool IsFinished => _time >= MaxTime;

        public bool IsRunning => !IsFinished;

        public GameTimer(float maxTime) : this(maxTime, false)
        {
        }

        public GameTimer(float maxTime, bool isFinished)
        {
            MaxTime = maxTime;
            // Passing true starts the timer already at its end, so it reports finished until Reset
            // is called.
            _time = isFinished ? maxTime : 0f;
        }

        public void Reset()
        {
            _time = 0f;
        }

        /// <summary>
        /// 直接结束，callback为true时调用上次传入的完成回调
        /// </summary>
        public void Finsh(bool callback)
        {
            _time = MaxTime;
            if (callback)
                _onFinish?.Invoke();
        }

        /// <summary>
        /// 计时结束时回调一次
        /// </summary>
        public void UpdateAsFinish(float deltaTime, Action onFinish = null)
        {
            // The callback is stored before the finished check, so a later Finsh(true) calls the
            // most recently passed one. It fires only on the call where the time crosses MaxTime.
            _onFinish = onFinish;
            if (IsFinished) return;
            _time += deltaTime;
            if (IsFinished)
                onFinish?.Invoke();
        }

        /// <summary>
        /// 每经过MaxTime回调一次
        /// </summary>
        public void UpdateAsRepeat(float deltaTime, Action onRepeat)
        {
            // Leftover time carries over. For example, with MaxTime 1, time 0.8 and delta 2.5, the
            // total is 3.3: the callback fires three times and 0.3 remains. The MaxTime > 0 guard
            // stops the loop from running forever.
            _time += deltaTime;
            while (MaxTime > 0f && _time >= MaxTime)
            {
                _time -= MaxTime;
                onRepeat?.Invoke();
            }
        }
    }
}
