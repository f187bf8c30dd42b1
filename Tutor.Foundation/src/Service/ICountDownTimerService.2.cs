/*
 * Countdown timer setter with two overloads: a start position plus a TimeSpan, or a UTC
 * millisecond start plus a millisecond duration.
 */
namespace Tutor.Foundation.Service
{
    using System;

    public interface ICountDownTimerService
    {
        void SetCountDownTimer(double initialPos, TimeSpan duration);
        void SetCountDownTimer(long utcMillisecondStartTime, int durationInMilliseconds);
    }
}
