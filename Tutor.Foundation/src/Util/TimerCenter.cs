/*
 * Keeps one System.Timers.Timer per distinct interval and lets any number of handlers share it, so
 * callers ask for ticks by interval instead of owning timers. A timer is created and started the
 * first time its interval is used and keeps running until Destroy. Adding or removing a handler
 * only changes its Elapsed subscription. Dictionary and list changes happen under one lock, but
 * ticks fire on thread-pool threads outside it. Handlers can therefore run concurrently with each
 * other, and with themselves when a run outlasts the interval.
 */
using System;
using System.Collections.Generic;
using System.Timers;

namespace Tutor.Foundation.Util
{
    /// <summary>
    ///     Timer有比较大的系统资源开销 , new System.Timers.Timer(100) 至少会占用1M内存。
    ///     该工具类限制了各个时间间隔的Timer数量，以节省系统资源
    /// </summary>
    public static class TimerCenter
    {
        public const double Interval50Ms = 50;
        public const double Interval200Ms = 200;
        public const double IntervalOneSecond = 1000;
        public const double IntervalOneMinute = 60000;
        public const double IntervalOneHour = 3600000;

        private static readonly object Lock = new object();
        /// <summary>
        /// Keyed by the exact interval value; any double works, and the named constants are just
        /// common choices.
        /// </summary>
        private static readonly Dictionary<double, TimerContainer> TimerContainers = new Dictionary<double, TimerContainer>();

        /// <summary>
        /// Disposes each timer, clears its handler list and removes the containers from the
        /// dictionary.
        /// </summary>
        public static void Destroy()
        {
            lock (Lock)
            {
                foreach (var tc in TimerContainers)
                {
                    tc.Value.Timer?.Dispose();
                    tc.Value.Handlers.Clear();
                }

                TimerContainers.Clear();
            }
        }

        public static void Add50MsElapsedHandler(ElapsedEventHandler handler)
        {
            AddElapsedHandler(Interval50Ms, handler);
        }

        public static void Remove50MsElapsedHandler(ElapsedEventHandler handler)
        {
            RemoveElapsedHandler(Interval50Ms, handler);
        }

        public static void Add200MsElapsedHandler(ElapsedEventHandler handler)
        {
            AddElapsedHandler(Interval200Ms, handler);
        }

        public static void Remove200MsElapsedHandler(ElapsedEventHandler handler)
        {
            RemoveElapsedHandler(Interval200Ms, handler);
        }

        public static void AddOneSecondElapsedHandler(ElapsedEventHandler handler)
        {
            AddElapsedHandler(IntervalOneSecond, handler);
        }

        public static void RemoveOneSecondElapsedHandler(ElapsedEventHandler handler)
        {
            RemoveElapsedHandler(IntervalOneSecond, handler);
        }

        public static void AddOneMinuteElapsedHandler(ElapsedEventHandler handler)
        {
            AddElapsedHandler(IntervalOneMinute, handler);
        }

        public static void RemoveOneMinuteElapsedHandler(ElapsedEventHandler handler)
        {
            RemoveElapsedHandler(IntervalOneMinute, handler);
        }

        public static void AddOneHourElapsedHandler(ElapsedEventHandler handler)
        {
            AddElapsedHandler(IntervalOneHour, handler);
        }

        public static void RemoveOneHourElapsedHandler(ElapsedEventHandler handler)
        {
            RemoveElapsedHandler(IntervalOneHour, handler);
        }

        public static void AddElapsedHandler(double interval, ElapsedEventHandler handler)
        {
            lock (Lock)
            {
                if (!TimerContainers.ContainsKey(interval))
                    Create(interval);

                var tc = TimerContainers[interval];
                // Handlers mirrors the Elapsed subscriptions, so adding the same delegate twice
                // subscribes it once. Delegate equality compares target and method, so one
                // instance's method group always matches itself.
                if (!tc.Handlers.Contains(handler))
                {
                    tc.Timer.Elapsed += handler;
                    tc.Handlers.Add(handler);
                }
            }
        }

        public static void RemoveElapsedHandler(double interval, ElapsedEventHandler handler)
        {
            lock (Lock)
            {
                // Removal uses the same lookup as adding, so an interval with no timer yet gets
                // one created and started first. The handler is unsubscribed only if it was
                // recorded in Handlers.
                if (!TimerContainers.ContainsKey(interval))
                    Create(interval);

                var tc = TimerContainers[interval];
                if (tc.Handlers.Contains(handler))
                {
                    tc.Timer.Elapsed -= handler;
                    tc.Handlers.Remove(handler);
                }
            }
        }

        /// <summary>
        /// Callers must already hold Lock. AutoReset keeps the timer firing repeatedly, and Enabled
        /// starts it immediately.
        /// </summary>
        private static Timer Create(double interval)
        {
            if (!TimerContainers.ContainsKey(interval))
            {
                var timerContainer = new TimerContainer
                {
                    Timer = new Timer(interval)
                    {
                        AutoReset = true,
                        Enabled = true
                    }
                };

                TimerContainers[interval] = timerContainer;
            }

            return TimerContainers[interval].Timer;
        }
    }

    /// <summary>
    ///     容器中的Timer会被多个地方使用
    /// </summary>
    internal class TimerContainer
    {
        public Timer Timer { get; set; }
        /// <summary>
        /// Elapsed's subscriber list cannot be read from outside the event, so this list records
        /// who is subscribed and drives the duplicate check.
        /// </summary>
        public List<ElapsedEventHandler> Handlers { get; set; } = new List<ElapsedEventHandler>();
    }
}
