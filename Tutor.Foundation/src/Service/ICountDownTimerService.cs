/*
 * Two countdown overloads chosen by argument types: (double fraction 0 to 1, TimeSpan) or (long
 * UTC ms start, int ms). SetCountDownTimer(0, 5000) picks the second overload. The int duration
 * caps at about 24.8 days.
 */
using System;

namespace Tutor.Foundation.Service
{
    public interface ICountDownTimerService
    {
        /// <summary>
        /// 倒计时设置
        /// </summary>
        /// <param name="initialPos">进度条百分比 0-1</param>
        /// <param name="duration">倒计时时间（强推时输入）</param>
        void SetCountDownTimer(double initialPos, TimeSpan duration);

        /// <summary>
        /// 倒计时
        /// </summary>
        /// <param name="utcMillisecondStartTime">开始的utc millisecond time</param>
        /// <param name="durationInMilliseconds">需要倒计时的毫秒数</param>
        void SetCountDownTimer(long utcMillisecondStartTime, int durationInMilliseconds);
    }
}
