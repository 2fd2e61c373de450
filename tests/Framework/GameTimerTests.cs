/*
 * Tests GameTimer in two modes: a one-shot countdown whose callback fires only once when time runs
 * out, and a repeating timer that calls back once per elapsed interval.
 */
using GardeRen.Utils;
using Xunit;

namespace Tests.Framework
{
    public class GameTimerTests
    {
        [Fact]
        public void Counts_down_and_calls_back_once()
        {
            var timer = new GameTimer(1f);
            int finished = 0;
            timer.UpdateAsFinish(0.4f, () => finished++);
            // After 0.4 s of a 1 s timer, 0.6 s remains, and Percent reports the elapsed share,
            // 0.4.
            Assert.Equal(0.6f, timer.RemainTime, 3);
            Assert.Equal(0.4f, timer.Percent, 3);
            Assert.True(timer.IsRunning);

            // The first 0.7 s step overshoots the remaining 0.6 s and fires the callback. The
            // second step finds the timer already finished, so the count stays at 1.
            timer.UpdateAsFinish(0.7f, () => finished++);
            timer.UpdateAsFinish(0.7f, () => finished++);
            Assert.Equal(1, finished);
            Assert.True(timer.IsFinished);
            // The overshoot does not carry into a negative remainder; the remaining time stops at
            // zero.
            Assert.Equal(0f, timer.RemainTime);

            timer.Reset();
            Assert.False(timer.IsFinished);
        }

        [Fact]
        public void Repeat_calls_back_each_interval()
        {
            var timer = new GameTimer(0.25f, false);
            int calls = 0;
            // Eight steps of 0.125 s cover 1 s, which is four intervals of 0.25 s, so the callback
            // runs four times.
            for (int i = 0; i < 8; i++) timer.UpdateAsRepeat(0.125f, () => calls++);
            Assert.Equal(4, calls);
        }
    }
}
