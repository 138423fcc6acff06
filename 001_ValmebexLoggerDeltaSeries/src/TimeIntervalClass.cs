/*
 * Turns TimeInterval values into TimeSpan lengths, supplies the fixed interval choices offered for
 * channel logging and for messaging windows, and filters intervals by length. ToTimeSpan is an
 * extension method, so it is called as value.ToTimeSpan(). GetIntervalRange calls it on every enum
 * member except InactiveChannel. Any enum member added later therefore needs a case in ToTimeSpan,
 * or GetIntervalRange will throw NotImplementedException while it loops. The two list methods do
 * not call ToTimeSpan.
 */
using System;
using System.Collections.Generic;
using DalleRex.CommonData;

namespace Valmebex.Logger.DeltaSeries
{
    public static class TimeIntervalClass
    {
        /// <summary>
        /// Any TimeInterval member without a case here, such as InactiveChannel, throws
        /// NotImplementedException. GetIntervalRange converts every other member.
        /// </summary>
        public static TimeSpan ToTimeSpan(this TimeInterval a_Value)
        {
            // retVal starts at TimeSpan.MinValue, but every case assigns it and the default
            // throws, so MinValue is never returned.
            TimeSpan retVal = TimeSpan.MinValue;
            switch (a_Value)
            {
                // OFF maps to a zero length, so a range whose start is TimeSpan.Zero includes OFF.
                case TimeInterval.OFF:
                    retVal = new TimeSpan(0, 0, 0, 0);
                    break;
                // The sub-second cases pass milliseconds as the fifth constructor argument (days,
                // hours, minutes, seconds, milliseconds).
                case TimeInterval.FIVE_MS:
                    retVal = new TimeSpan(0, 0, 0, 0, 5);
                    break;
                case TimeInterval.TEN_MS:
                    retVal = new TimeSpan(0, 0, 0, 0, 10);
                    break;
                case TimeInterval.TWENTY_MS:
                    retVal = new TimeSpan(0, 0, 0, 0, 20);
                    break;
                case TimeInterval.FIFTY_MS:
                    retVal = new TimeSpan(0, 0, 0, 0, 50);
                    break;
                case TimeInterval.ONE_HUNDRED_MS:
                    retVal = new TimeSpan(0, 0, 0, 0, 100);
                    break;
                case TimeInterval.TWO_HUNDRED_MS:
                    retVal = new TimeSpan(0, 0, 0, 0, 200);
                    break;
                case TimeInterval.FIVE_HUNDRED_MS:
                    retVal = new TimeSpan(0, 0, 0, 0, 500);
                    break;
                case TimeInterval.ONE_SEC:
                    retVal = new TimeSpan(0, 0, 0, 1);
                    break;
                case TimeInterval.TWO_SEC:
                    retVal = new TimeSpan(0, 0, 0, 2);
                    break;
                case TimeInterval.THREE_SEC:
                    retVal = new TimeSpan(0, 0, 0, 3);
                    break;
                case TimeInterval.FIVE_SEC:
                    retVal = new TimeSpan(0, 0, 0, 5);
                    break;
                case TimeInterval.TEN_SEC:
                    retVal = new TimeSpan(0, 0, 0, 10);
                    break;
                case TimeInterval.FIFTEEN_SEC:
                    retVal = new TimeSpan(0, 0, 0, 15);
                    break;
                case TimeInterval.TWENTY_SEC:
                    retVal = new TimeSpan(0, 0, 0, 20);
                    break;
                case TimeInterval.THIRTY_SEC:
                    retVal = new TimeSpan(0, 0, 0, 30);
                    break;
                case TimeInterval.ONE_MIN:
                    retVal = new TimeSpan(0, 0, 1, 0);
                    break;
                case TimeInterval.TWO_MIN:
                    retVal = new TimeSpan(0, 0, 2, 0);
                    break;
                case TimeInterval.THREE_MIN:
                    retVal = new TimeSpan(0, 0, 3, 0);
                    break;
                case TimeInterval.FIVE_MIN:
                    retVal = new TimeSpan(0, 0, 5, 0);
                    break;
                case TimeInterval.TEN_MIN:
                    retVal = new TimeSpan(0, 0, 10, 0);
                    break;
                case TimeInterval.FIFTEEN_MIN:
                    retVal = new TimeSpan(0, 0, 15, 0);
                    break;
                case TimeInterval.TWENTY_MIN:
                    retVal = new TimeSpan(0, 0, 20, 0);
                    break;
                case TimeInterval.THIRTY_MIN:
                    retVal = new TimeSpan(0, 0, 30, 0);
                    break;
                case TimeInterval.ONE_HOUR:
                    retVal = new TimeSpan(0, 1, 0, 0);
                    break;
                case TimeInterval.TWO_HOUR:
                    retVal = new TimeSpan(0, 2, 0, 0);
                    break;
                case TimeInterval.THREE_HOUR:
                    retVal = new TimeSpan(0, 3, 0, 0);
                    break;
                case TimeInterval.FOUR_HOUR:
                    retVal = new TimeSpan(0, 4, 0, 0);
                    break;
                case TimeInterval.SIX_HOUR:
                    retVal = new TimeSpan(0, 6, 0, 0);
                    break;
                case TimeInterval.EIGHT_HOUR:
                    retVal = new TimeSpan(0, 8, 0, 0);
                    break;
                case TimeInterval.TWELVE_HOUR:
                    retVal = new TimeSpan(0, 12, 0, 0);
                    break;
                // Twenty-four hours is written as one day, which equals new TimeSpan(24, 0, 0).
                case TimeInterval.TWENTYFOUR_HOUR:
                    retVal = new TimeSpan(1, 0, 0, 0);
                    break;
                default:
                    throw new NotImplementedException("Timespan not avaliable");
            }

            return retVal;
        }

        #region Supported graph sample interval
        /// <summary>
        /// Gives the logging interval choices: OFF, then one second up to twenty-four hours. Every
        /// sub-second interval and FOUR_HOUR are left out. A new list is built on each call, so a
        /// caller can change its copy without affecting later calls.
        /// </summary>
        public static IEnumerable<TimeInterval> GetChannelLoggingIntervals()
        {
            return new List<TimeInterval>()
            {
                TimeInterval.OFF,
                TimeInterval.ONE_SEC,
                TimeInterval.TWO_SEC,
                TimeInterval.THREE_SEC,
                TimeInterval.FIVE_SEC,
                TimeInterval.TEN_SEC,
                TimeInterval.FIFTEEN_SEC,
                TimeInterval.TWENTY_SEC,
                TimeInterval.THIRTY_SEC,
                TimeInterval.ONE_MIN,
                TimeInterval.TWO_MIN,
                TimeInterval.THREE_MIN,
                TimeInterval.FIVE_MIN,
                TimeInterval.TEN_MIN,
                TimeInterval.FIFTEEN_MIN,
                TimeInterval.TWENTY_MIN,
                TimeInterval.THIRTY_MIN,
                TimeInterval.ONE_HOUR,
                TimeInterval.TWO_HOUR,
                TimeInterval.THREE_HOUR,
                TimeInterval.SIX_HOUR,
                TimeInterval.EIGHT_HOUR,
                TimeInterval.TWELVE_HOUR,
                TimeInterval.TWENTYFOUR_HOUR,
            };
        }
        /// <summary>
        /// Gives the messaging window choices: OFF, then fifteen minutes up to twenty-four hours.
        /// FOUR_HOUR is left out here as well, and a new list is built on each call.
        /// </summary>
        public static IEnumerable<TimeInterval> GetMessagingWindowIntervals() {
            return new List<TimeInterval>() {
                TimeInterval.OFF,
                TimeInterval.FIFTEEN_MIN,
                TimeInterval.THIRTY_MIN,
                TimeInterval.ONE_HOUR,
                TimeInterval.TWO_HOUR,
                TimeInterval.THREE_HOUR,
                TimeInterval.SIX_HOUR,
                TimeInterval.EIGHT_HOUR,
                TimeInterval.TWELVE_HOUR,
                TimeInterval.TWENTYFOUR_HOUR,
            };
        }
        /// <summary>
        /// Both bounds are inclusive, and the order follows Enum.GetValues, which sorts members by
        /// their underlying value. For example, start 1 min and end 5 min yields ONE_MIN, TWO_MIN,
        /// THREE_MIN and FIVE_MIN. A start later than end yields an empty result.
        /// </summary>
        public static IEnumerable<TimeInterval> GetIntervalRange(TimeSpan start, TimeSpan end)
        {
            List<TimeInterval> retList = new List<TimeInterval>();
            foreach (TimeInterval value in Enum.GetValues(typeof(TimeInterval)))
            {
                // An inactive channel has no length.
                if (value == TimeInterval.InactiveChannel)
                    continue;
                // The comparisons use TimeSpan ordering, so OFF (zero) passes whenever start is
                // zero or negative.
                if ((value.ToTimeSpan() >= start) && (value.ToTimeSpan() <= end))
                {
                    retList.Add(value);
                }
            }

            // The result is an array behind an IEnumerable. It is a fixed snapshot, not a lazy
            // query.
            return retList.ToArray();
        }
        #endregion
    }
}
