using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Valmebex.Communications.USB;
using Valmebex.Logger.DeltaSeries;
using Valmebex.Logger.DeltaSeries.Commands;
using Xunit;

// The USB stand-in lists its loggers from one environment variable for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Valmebex.Tests
{
    public class UsbLoggerTests
    {
        /// <summary> Points the USB stand-in at a new list holding these lines; returns its path. </summary>
        public static string ListLoggers(params string[] lines)
        {
            string path = Path.GetTempFileName();
            System.IO.File.WriteAllLines(path, lines);
            Environment.SetEnvironmentVariable(USBDevice.LOGGER_LIST_VARIABLE, path);
            return path;
        }

        static DeltaLogger AttachOne(string line)
        {
            ListLoggers(line);
            // Single throws unless exactly one device is listed, so a list with zero or two lines
            // fails the test here.
            return new DeltaLogger(USBDevice.GetAttachedDevices().Single());
        }

        [Fact]
        public void ManagerAnnouncesLoggersLoadsTheirHostBlockAndSeesThemGo()
        {
            string list = ListLoggers("300001, XiLog+ 2, 3.6, 07700900001, yes", "300002, PrimeLog+ 2, 3.6, 07700900002, no");
            var ready = new List<DeltaLogger>();
            var detected = new List<DeltaLogger>();
            var gone = new ManualResetEvent(false);
            DeltaLogger disconnected = null;
            var manager = new DeltaManager(new DeltaProperties(), false, true);
            manager.LocalLoggerDetected += (sender, e) =>
            {
                lock (detected) detected.Add(e.ChangedLogger);
                // A logger counts as ready only when its Process reports completion, after which
                // its host block can be read. Both lists are locked because the test thread polls
                // them while these handlers add to them.
                e.ChangedLogger.Process.ProcessCompleted += (worker, argument, output) => { lock (ready) ready.Add(e.ChangedLogger); };
            };
            manager.LocalLoggerDisconnected += (sender, e) => { disconnected = e.ChangedLogger; gone.Set(); };
            manager.Start();
            try
            {
                // Waits up to ten seconds for both listed loggers to finish processing.
                Assert.True(SpinWait.SpinUntil(() => { lock (ready) return ready.Count == 2; }, 10000));
                DeltaLogger modem = detected.Single(l => l.Config.SerialNumber == "300001");
                DeltaLogger plain = detected.Single(l => l.Config.SerialNumber == "300002");
                Assert.True(modem.Config.LoggerInformation.HasModem);
                Assert.Equal("PrimeLog+ 2", plain.Config.LoggerInformation.Name);
                Assert.False(plain.Config.LoggerInformation.HasModem);
                Assert.Equal("07700900001", modem.Config.HostBlock.PhoneNumber.Value);
                Assert.Equal(2, manager.AttachedLoggers.Count());

                // Rewriting the file without the 300002 line is how the test detaches that logger;
                // 300001 must stay attached and be the same instance.
                System.IO.File.WriteAllLines(list, new[] { "300001, XiLog+ 2, 3.6, 07700900001, yes" });
                // Waits up to five seconds for the disconnect event.
                Assert.True(gone.WaitOne(5000));
                Assert.Same(plain, disconnected);
                Assert.Same(modem, manager.AttachedLoggers.Single());
            }
            finally
            {
                // Stopping in finally keeps a failed assertion from leaving the manager running
                // into the next test.
                manager.Stop();
            }
        }

        [Fact]
        public void SendCommandWritesAValueAndReadsItBack()
        {
            DeltaLogger logger = AttachOne("300003, XiLog+ 1F, 3.4, 07700900003, yes");
            var write = new PostReg("#", "d");
            write.Gateway.Value = "apn.test";
            var errors = new List<EventReport>();
            Assert.True(logger.SendCommand(write, errors));
            // A successful write leaves the command with no pending changes.
            Assert.False(write.HasChanges);

            var read = new PostReg("#", "d");
            // A fresh command read back through the CommandFormat.Command overload receives the
            // value stored by the write above.
            Assert.True(logger.SendCommand(read, CommandFormat.Command));
            Assert.True(logger.SupportsRoaming);
            Assert.Equal("apn.test", read.Gateway.Value);
            Assert.Empty(errors);
        }

        [Fact]
        public void ErrorReplyAndSilenceEachAddTheirReport()
        {
            DeltaLogger logger = AttachOne("300004, XiLog+ 1F, 3.2, 07700900004, yes");
            Assert.False(logger.SupportsRoaming);
            var errors = new List<EventReport>();
            // A read-only command goes out as a bare query, and nothing was stored under PREG.
            Assert.False(logger.SendCommand(new PostReg("#", "d") { IsReadOnly = true }, errors));
            LoggerErrorReport error = Assert.IsType<LoggerErrorReport>(errors.Single());
            Assert.Equal("PREG", error.ErrorCommand.ErrorPrefix.Value);

            errors.Clear();
            // A DeltaLogger built without a device gets no reply, so the failure is reported as a
            // timeout.
            Assert.False(new DeltaLogger().SendCommands(new DeltaCommand[] { new Echo("#", "d") }, errors));
            Assert.IsType<TimeOutErrorReport>(errors.Single());
        }

        [Fact]
        public void ModemLinesAreRecognisedAndOperatorsWrittenBackUnchanged()
        {
            var creg = new NetworkRegistrationReport();
            // "+CREG: 0,5" counts as registered, while "+CREG: 2" still parses but is not
            // registered.
            Assert.True(creg.Parse("+CREG: 0,5"));
            Assert.True(creg.IsRegistered);
            Assert.True(creg.Parse("+CREG: 2"));
            Assert.False(creg.IsRegistered);
            // A line without the +CREG prefix is rejected.
            Assert.False(creg.Parse("MODEM POWER OFF"));

            var cme = new MEErrorResultCode();
            Assert.True(cme.Parse("+CME ERROR: SIM not inserted"));
            Assert.Equal("SIM not inserted", cme.Message.Value);
            // A reply with another prefix is rejected.
            Assert.False(cme.Parse("+FTPFSIZE: 0"));

            var preferred = new PreferredOperator();
            Assert.True(preferred.Parse("AT+CPOL=1,2,23410"));
            // The parsed operator line is written back exactly as received.
            Assert.Equal("AT+CPOL=1,2,23410", preferred.ToString());
        }
    }
}
