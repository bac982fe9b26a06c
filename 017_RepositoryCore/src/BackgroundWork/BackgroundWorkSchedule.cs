/*
 * Holds when background work first runs and how often it repeats: an optional delay before the
 * first run plus a repeat interval, built through the static factories.
 */
using System;
using Repository.Domain.Model;
using Garvovex.Sense.Common;

namespace Repository.Core.BackgroundWork
{
    public class BackgroundWorkSchedule
    {
        public BackgroundWorkSchedule(TimeSpan? firstExecution, TimeSpan interval)
        {
            FirstExecution = firstExecution;
            Interval = interval;
        }

        public TimeSpan? FirstExecution { get; }

        public TimeSpan Interval { get; }

        public bool IsFirstExecutionSet
        {
            // False when no delay was given and also when the delay is negative; a delay of
            // exactly zero counts as set.
            get { return FirstExecution != null && FirstExecution >= TimeSpan.Zero; }
        }

        public bool IsIntervalSet
        {
            // A zero or negative interval means the work does not repeat, as in both RunOnce
            // overloads.
            get { return Interval > TimeSpan.Zero; }
        }

        public static BackgroundWorkSchedule RunOnce()
        {
            return new BackgroundWorkSchedule(TimeSpan.Zero, TimeSpan.Zero);
        }

        public static BackgroundWorkSchedule RunOnce(TimeSpan delay)
        {
            return new BackgroundWorkSchedule(delay, TimeSpan.Zero);
        }

        public static BackgroundWorkSchedule Periodic(TimeSpan interval)
        {
            return new BackgroundWorkSchedule(null, interval);
        }

        public static BackgroundWorkSchedule Periodic(TimeSpan delay, TimeSpan interval)
        {
            return new BackgroundWorkSchedule(delay, interval);
        }

        public static BackgroundWorkSchedule RelativeToClock(IDateTimeProvider dateTimeProvider, TimeSpan startTime, TimeSpan interval)
        {
            var nowTime = dateTimeProvider.UtcNow();
            // Only the hours, minutes and seconds of startTime are used; its days and milliseconds
            // are dropped.
            var todayStartTime = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, startTime.Hours,
                startTime.Minutes, startTime.Seconds);

            TimeSpan? firstExecution;

            if (nowTime > todayStartTime)
            {
                // The start time has already passed today, so the delay runs to the same time
                // tomorrow: with now at 10:30 and a start of 08:00, the delay is 21h30m.
                firstExecution = todayStartTime.AddDays(1) - nowTime;
            }
            else
            {
                firstExecution = todayStartTime - nowTime;
            }

            return new BackgroundWorkSchedule(firstExecution, interval);
        }
    }
}
