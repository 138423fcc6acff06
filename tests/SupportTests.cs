/*
 * Checks the pieces that support the logger commands: error replies and the reports built when
 * parsing fails, and time intervals with their sample periods. It also covers unit tables, logger
 * types, firmware version gating and the background ProcessWorker. Most tests assert fixed values
 * from static tables or enum conversions. The last runs real work on the worker and waits on
 * events with timeouts, so a hang fails the test instead of blocking it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using DalleRex.CommonData;
using Valmebex.Logger.DeltaSeries;
using Valmebex.Logger.DeltaSeries.Additions;
using Valmebex.Logger.DeltaSeries.Commands;
using Valmebex.Logger.DeltaSeries.ErrorReporting;
using Valmebex.Logger.DeltaSeries.Fields;
using Valmebex.Logger.DeltaSeries.Firmware;
using Valmebex.Utilities;
using Xunit;

namespace Valmebex.Tests
{
    /// <summary> Error reports, intervals, units, logger types, version gating and background processes. </summary>
    public class SupportTests
    {
        [Fact]
        public void ErrorsFromTheLoggerAndFromParsingAreReported()
        {
            var error = new Error("#", "d");
            // The error reply gives the code first and the command prefix second, here ACC1.
            Assert.True(error.Parse("dERROR=3,ACC1,7"));
            Assert.Equal(ErrorCode.INVALID_VALUE, error.ErrorType.Value);
            var report = new LoggerErrorReport("ACC1", "#ACC1=x", error);
            Assert.Equal("Error from Logger", report.ErrorCategory);
            Assert.Equal("Error from logger", report.ReportText);
            var unsolicited = new Error("#", "d");
            // With an empty second field, the error belongs to no command and the prefix reads as
            // "".
            Assert.True(unsolicited.Parse("dERROR=2,,0"));
            Assert.Equal("", unsolicited.ErrorPrefix.Value);

            CommandFormatErrorReport formatError;
            // A reply for a different command is refused, with a Wrong Prefix report handed back
            // through the out parameter.
            new Echo("#", "d").Parse("dCM=1", out formatError);
            Assert.Equal("Wrong Prefix", formatError.ErrorCategory);
            Assert.Equal("Timeout", new TimeOutErrorReport(new Echo("#", "d")).ErrorCategory);

            var header = new DataBlockHeader();
            // A header whose interval value is not a known interval yields a
            // HeaderTimeIntervalErrorReport exactly, not some other report type.
            Assert.False(header.Parse("!=A1,131226,10:00:00,255", out formatError));
            Assert.IsType<HeaderTimeIntervalErrorReport>(formatError);
        }

        [Fact]
        public void IntervalsConvertAndEveryLoggingIntervalHasASamplePeriod()
        {
            Assert.Equal(TimeSpan.FromDays(1), TimeInterval.TWENTYFOUR_HOUR.ToTimeSpan());
            // The range includes both ends: 1 to 5 minutes gives the four intervals from ONE_MIN
            // through FIVE_MIN.
            Assert.Equal(new[] { TimeInterval.ONE_MIN, TimeInterval.TWO_MIN, TimeInterval.THREE_MIN, TimeInterval.FIVE_MIN },
                TimeIntervalClass.GetIntervalRange(TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(5)));
            // InactiveChannel has no length: it is left out even of the widest range, and
            // converting it throws.
            Assert.DoesNotContain(TimeInterval.InactiveChannel, TimeIntervalClass.GetIntervalRange(TimeSpan.Zero, TimeSpan.MaxValue));
            Assert.Throws<NotImplementedException>(() => TimeInterval.InactiveChannel.ToTimeSpan());

            var periods = new AnalogueSamplePeriod();
            // A one-minute logging interval is sampled every ten seconds, and the loop checks that
            // no logging interval is sampled less often than it logs.
            Assert.Equal(TimeInterval.TEN_SEC, periods.GetSamplePeriod(TimeInterval.ONE_MIN));
            foreach (TimeInterval interval in TimeIntervalClass.GetChannelLoggingIntervals())
                Assert.True(periods.GetSamplePeriod(interval).ToTimeSpan() <= interval.ToTimeSpan());
        }

        [Fact]
        public void UnitsAreFoundByIndexAndUnit()
        {
            // Units are found by index, and the index table has gaps: 9 and 8 give units, while 5
            // gives null and 6 fails to parse.
            Assert.Equal(DataUnitsEnum.LITRES, TotaliserUnits.GetUnitFromIndex(9).Unit.DataUnitsEnum);
            Assert.Null(TotaliserUnits.GetUnitFromIndex(5));
            Assert.Equal(0, TotaliserUnits.GetUnitFromDataUnit(DataUnitsEnum.CUBIC_METRE).Index);
            var field = new FieldTotaliserUnits(0);
            // The field parses the table index, not the unit's enum value.
            Assert.True(field.Parse("8"));
            Assert.Equal(TotaliserUnits.GetUnitFromIndex(8), field.Value);
            Assert.False(field.Parse("6"));

            CalibrationUnit flow = CalibrationUnit.AvaliableUnits.First();
            // The first available calibration unit is the very object held as the static
            // litres-per-pulse flow unit, and it returns 2.5 unchanged.
            Assert.Same(CalibrationUnit.LitresPerPulseForFlow, flow);
            Assert.Equal(LoggingFunctionEnum.FLOW, flow.DataType);
            Assert.Equal(2.5m, flow.Convert(2.5m));
            Assert.Equal(RateLoggingEnum.UnitsPerMinute, CalibrationUnit.AvaliableUnits.Single(u => u.DataUnit == DataUnitsEnum.LITRES_PER_MINUTE).RateOfLogging);
        }

        [Fact]
        public void LoggerTypesAndNewLoggerDetails()
        {
            LoggerType[] all = LoggerType.AllTypes;
            // Every XiLog type has a modem, while PrimeLog+ 1P has none.
            Assert.True(all.Where(t => t.Name.StartsWith("XiLog")).All(t => t.HasModem));
            Assert.False(all.Single(t => t.Name == "PrimeLog+ 1P").HasModem);
            Assert.Equal(AnalogueChannelCapability.InternalPressure, all.Single(t => t.Name == "XiLog+ 1P").AnalogueChannels.Single());
            // A new logger defaults to the first type in the table, and Assert.Same checks it is
            // the very same name string.
            Assert.Same(all[0].Name, new NewLoggerArguments().LoggerType.Name);

            var header = new PlusSeriesPackageHeader { LoggerType = LoggerFirmwareType.XiLogPlus, ChannelCount = 3 };
            // The header must keep its type and channel count through an XML round trip.
            var serializer = new XmlSerializer(typeof(PlusSeriesPackageHeader));
            var text = new StringWriter();
            serializer.Serialize(text, header);
            var read = (PlusSeriesPackageHeader)serializer.Deserialize(new StringReader(text.ToString()));
            Assert.Equal(LoggerFirmwareType.XiLogPlus, read.LoggerType);
            Assert.Equal(3, read.ChannelCount);
        }

        [Fact]
        public void CommandsAreGatedByFirmwareVersion()
        {
            var events = new ConfigureEventChannel(new ChannelIndex(1, ChannelType.Digital));
            // Event channel configuration is refused at 3.5 and accepted at the waste-water
            // version.
            Assert.False(events.IsSupported(new Version(3, 5)));
            Assert.True(events.IsSupported(DeltaLoggerConstants.WASTE_WATER_VERSION));
            var alarm = new AlarmFunction(new ChannelIndex(1, ChannelType.Analogue));
            Assert.True(alarm.IsSupported(new Version(1, 0)));
            // An alarm is accepted at 1.0 until a maximum of 3.3 is set, after which 3.4 is
            // refused.
            alarm.VersionInformation = new VersionInformation { HasMax = true, MaxVersion = new Version(3, 3) };
            Assert.False(alarm.IsSupported(new Version(3, 4)));
        }

        [Fact]
        public void BackgroundProcessReportsProgressAndCompletesOnce()
        {
            var worker = new ProcessWorker();
            var release = new ManualResetEvent(false);
            var done = new ManualResetEvent(false);
            var keys = new List<object>();
            int progress = -1;
            // The handlers record the last progress value and the key of each completed process.
            worker.ProgressChanged += sender => progress = sender.Progress;
            worker.ProcessCompleted += (sender, argument, output) => { keys.Add(output.ProcessKey); done.Set(); };

            int busyOnThread = 0;
            worker.PropertyChanged += (sender, e) => { if (e.PropertyName == "IsProcessing" && worker.IsProcessing) busyOnThread = Thread.CurrentThread.ManagedThreadId; };

            // The work reports progress 40, then blocks on release so the worker stays busy for
            // the checks below.
            Assert.True(worker.StartProcess("first", "Name", "", null, (sender, argument, output) => { sender.Update(40, "half"); release.WaitOne(); }, null));
            // Busy from the call itself, not from when the queued work happens to begin.
            Assert.Equal(Thread.CurrentThread.ManagedThreadId, busyOnThread);
            // While the worker is busy, a second start is refused and returns false.
            Assert.False(worker.StartProcess("second", "Name", "", null, (sender, argument, output) => { }, null));
            Assert.True(worker.IsProcessing);
            release.Set();
            Assert.True(done.WaitOne(5000));
            // The pause gives the worker time after the completion handler to clear IsProcessing,
            // and lets any second completion show up in keys.
            Thread.Sleep(200);
            Assert.Equal(new object[] { "first" }, keys);
            Assert.Equal(40, progress);
            Assert.False(worker.IsProcessing);

            // A process that throws still ends, and hands its exception to the completion.
            var failure = new InvalidOperationException("no reply");
            object handedOn = null;
            var ended = new ManualResetEvent(false);
            // The process throws instead of finishing; the completion handler passed as the last
            // argument receives the exception as its output.
            Assert.True(worker.StartProcess("third", "Name", "", null, (sender, argument, output) => { throw failure; },
                (sender, argument, output) => { handedOn = output.Output; ended.Set(); }));
            Assert.True(ended.WaitOne(5000));
            Assert.Same(failure, handedOn);
            Assert.False(worker.IsProcessing);
        }
    }
}
