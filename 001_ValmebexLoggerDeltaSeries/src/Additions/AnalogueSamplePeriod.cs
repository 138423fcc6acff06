/*
 * Maps a logging interval to the sampling period used for analogue readings within it, through a
 * fixed lookup table built when an instance is created. Each listed log interval maps to a sample
 * period no longer than itself. OFF maps to OFF and ONE_SEC maps to itself.
 */
using System.Collections.Generic;
namespace Valmebex.Logger.DeltaSeries.Additions
{
    public class AnalogueSamplePeriod
    {
        #region propterties

        /// <summary>
        /// Keyed by log interval and valued by sample period. It is filled once per instance in the
        /// constructor and not changed afterwards, so every interval a caller passes in must be one
        /// of these keys.
        /// </summary>
        private Dictionary<TimeInterval, TimeInterval> dictionary { get; set; }
        public AnalogueSamplePeriod()
        {
            dictionary = new Dictionary<TimeInterval,TimeInterval>(){
                {TimeInterval.OFF          ,TimeInterval.OFF},
                {TimeInterval.ONE_SEC      ,TimeInterval.ONE_SEC},
                {TimeInterval.TWO_SEC      ,TimeInterval.ONE_SEC},
                {TimeInterval.THREE_SEC    ,TimeInterval.ONE_SEC},
                {TimeInterval.FIVE_SEC     ,TimeInterval.ONE_SEC },
                {TimeInterval.TEN_SEC      ,TimeInterval.TWO_SEC },
                {TimeInterval.FIFTEEN_SEC  ,TimeInterval.THREE_SEC },
                {TimeInterval.TWENTY_SEC   ,TimeInterval.FIVE_SEC },
                {TimeInterval.THIRTY_SEC   ,TimeInterval.FIVE_SEC },
                {TimeInterval.ONE_MIN      ,TimeInterval.TEN_SEC },
                {TimeInterval.TWO_MIN      ,TimeInterval.TWENTY_SEC },
                {TimeInterval.THREE_MIN    ,TimeInterval.THIRTY_SEC },
                {TimeInterval.FIVE_MIN     ,TimeInterval.ONE_MIN },
                {TimeInterval.TEN_MIN      ,TimeInterval.TWO_MIN },
                {TimeInterval.FIFTEEN_MIN  ,TimeInterval.THREE_MIN },
                {TimeInterval.TWENTY_MIN   ,TimeInterval.FIVE_MIN },
                {TimeInterval.THIRTY_MIN   ,TimeInterval.FIVE_MIN },
                {TimeInterval.ONE_HOUR     ,TimeInterval.FIVE_MIN },
                {TimeInterval.TWO_HOUR     ,TimeInterval.FIVE_MIN },
                {TimeInterval.THREE_HOUR   ,TimeInterval.FIVE_MIN },
                {TimeInterval.FOUR_HOUR    ,TimeInterval.FIVE_MIN },
                {TimeInterval.SIX_HOUR     ,TimeInterval.FIFTEEN_MIN },
                {TimeInterval.EIGHT_HOUR   ,TimeInterval.FIFTEEN_MIN },
                {TimeInterval.TWELVE_HOUR  ,TimeInterval.FIFTEEN_MIN },
                {TimeInterval.TWENTYFOUR_HOUR,TimeInterval.FIFTEEN_MIN },
                };

        }
        #endregion
        /// <summary>
        /// This is a plain indexer lookup, so a TimeInterval missing from the table throws
        /// KeyNotFoundException rather than returning a default. Example: TEN_MIN gives TWO_MIN and
        /// ONE_HOUR gives FIVE_MIN.
        /// </summary>
        public TimeInterval GetSamplePeriod(TimeInterval logInterval)
        {
            return dictionary[logInterval];
        }

    }
}
