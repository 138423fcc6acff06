/*
 * Drives the GPRS setup program end to end against listed loggers. StartCore subscribes handlers
 * on a new InternationalisationCore before the logger list file is written, then waits until every
 * listed logger is attached with its host phone number read. Send runs SendingSettings and blocks
 * until ProgressBarClose hands back the result text for all loggers. The tests match that text
 * against the program's own resource strings. Each core is stopped in a finally block, and the
 * last two tests start the real main form in a separate application domain, reading its controls
 * on the form's UI thread.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using Valmebex.GPRSInternationalisation;
using Valmebex.Logger.DeltaSeries;
using Valmebex.Logger.DeltaSeries.Commands;
using Xunit;

namespace Valmebex.Tests
{
    public class GprsSetupTests
    {
        /// <summary>
        /// Expected messages come from the program's own resources for the current UI culture, so
        /// assertions follow whatever wording those messages have.
        /// </summary>
        static readonly ResourceManager Texts = new ResourceManager("Valmebex.GPRSInternationalisation.Properties.Resources", typeof(InternationalisationCore).Assembly);

        /// <summary> A core watching the given loggers, listed only once its handlers can hear them. </summary>
        static InternationalisationCore StartCore(Action<InternationalisationCore> subscribe, params string[] loggers)
        {
            // The returned path is the list file the core watches; it is written only after
            // subscribe has run, so handlers attached there see loggers as they appear.
            string list = UsbLoggerTests.ListLoggers();
            var core = new InternationalisationCore();
            subscribe(core);
            System.IO.File.WriteAllLines(list, loggers);
            // Waiting for the phone numbers as well as the count makes sure each logger's host
            // block has been read before a test relies on it; after ten seconds the assertion
            // fails.
            Assert.True(SpinWait.SpinUntil(() => core.DeltaManager.AttachedLoggers.Count() == loggers.Length
                && core.DeltaManager.AttachedLoggers.All(l => l.Config.HostBlock.PhoneNumber.Value != null), 10000));
            return core;
        }

        static string Send(InternationalisationCore core)
        {
            string results = null;
            var closed = new ManualResetEvent(false);
            // The message of the closing progress event carries the result lines for all loggers.
            core.ProgressBarClose += (sender, args) => { results = args.ErrorMessage; closed.Set(); };
            core.SendingSettings();
            // Sending to modems can be slow, so up to 90 seconds are allowed before the test
            // fails.
            Assert.True(closed.WaitOne(90000));
            return results;
        }

        [Fact]
        public void SettingsSentToTwoModemLoggersEndInEachOnesSuccess()
        {
            // Each line gives the serial number, logger type and phone number that later
            // assertions match.
            InternationalisationCore core = StartCore(c => { }, "310001, XiLog+ 2, 3.6, 07700900011, yes", "310002, XiLog+ 1F, 3.4, 07700900012, yes");
            try
            {
                // These settings go to every enabled logger; the band and roaming choices change
                // the modem configuration that is read back below.
                core.Settings.Gateway = "apn.test";
                core.Settings.User = "user1";
                core.Settings.Password = "pass1";
                // Changing FTP details needs the gateway, user and password set above, or
                // CheckValues refuses.
                core.Settings.ChangeFtpDetails = true;
                core.Settings.ChangeFrequency = true;
                core.Settings.Band = new FrequencyBand(FrequencyBand.FrequencyBandEnum.Band850_1900);
                core.Settings.IsRoamingSim = true;
                // Both the roaming support check and the value check must pass before the settings
                // are sent.
                Assert.True(core.LoggersSupportRoaming && core.CheckValues());
                foreach (DeltaLogger logger in core.EnabledAttachedLoggers)
                {
                    // Each logger first gets its own site FTP settings, so the test can see
                    // whether they are back after the send.
                    var siteFtp = new FTPConfigure("#", "d");
                    siteFtp.FTPServerUrl.Value = "ftp.site.test";
                    siteFtp.Username.Value = "siteuser";
                    Assert.True(logger.SendCommand(siteFtp));
                }

                string results = Send(core);
                // Each logger gets a result line made of its type, its serial number and the
                // outcome text.
                string success = Texts.GetString("srProgrammedSuccessfully");
                Assert.Contains("XiLog+ 2 310001 " + success, results);
                Assert.Contains("XiLog+ 1F 310002 " + success, results);
                foreach (DeltaLogger logger in core.EnabledAttachedLoggers)
                {
                    var gateway = new PostReg("#", "d");
                    var modem = new ModemConfig("#", "d", false);
                    // Reading back through queries shows what the send actually wrote to each
                    // logger, not what the core holds.
                    Assert.True(logger.SendCommand(gateway, CommandFormat.Query) && logger.SendCommand(modem, CommandFormat.Query));
                    Assert.Equal("apn.test", gateway.Gateway.Value);
                    Assert.Equal(3, modem.Band.Value);
                    Assert.Equal("user1", modem.UserId.Value);
                    var operators = new FileRead(@"CONFIG\MDMCFG.ATS");
                    Assert.True(logger.SendCommand(operators, CommandFormat.Query));
                    // With a roaming SIM, the modem's command file is expected to begin with an
                    // operator-list line.
                    Assert.Equal("AT+CPOL=1,2,23410", operators.Lines.First());
                    // The FTP test over, the modem's own FTP settings are written back.
                    var ftp = new FTPConfigure("#", "d");
                    Assert.True(logger.SendCommand(ftp, CommandFormat.Query));
                    Assert.Equal("ftp.site.test", ftp.FTPServerUrl.Value);
                    Assert.Equal("siteuser", ftp.Username.Value);
                }
            }
            finally
            {
                core.Stop();
            }
        }

        [Fact]
        public void ModemThatDoesNotRegisterEndsInTheRegistrationFailure()
        {
            InternationalisationCore core = StartCore(c => { }, "310003, XiLog+ 2, 3.6, 07700900013, no");
            try
            {
                core.Settings.Gateway = "apn.test";
                core.Settings.ChangeFrequency = true;
                // A default FrequencyBand still asks for a frequency change, and this logger is
                // expected to end in the registration failure.
                core.Settings.Band = new FrequencyBand();
                string results = Send(core);
                Assert.Contains("XiLog+ 2 310003 " + Texts.GetString("srUnableToRegisterFrequency"), results);
                // A failed logger must not also be reported as programmed.
                Assert.DoesNotContain(Texts.GetString("srProgrammedSuccessfully"), results);
            }
            finally
            {
                core.Stop();
            }
        }

        [Fact]
        public void LoggerWithoutModemIsReportedBySerialNumberAndLeftOut()
        {
            string shown = null;
            // The handler is attached before the list is written, so the no-modem message raised
            // as loggers are attached is caught.
            InternationalisationCore core = StartCore(c => c.ShowMessage += (sender, args) => shown = args.ErrorMessage,
                "310004, PrimeLog+ 2, 3.6, 07700900014, no", "310005, XiLog+ 2, 3.6, 07700900015, yes");
            try
            {
                // The logger without a modem is named by serial number in the message and left out
                // of the enabled loggers, leaving only 310005.
                Assert.Equal(string.Format(Texts.GetString("srNoModem"), "310004"), shown);
                Assert.Equal("310005", core.EnabledAttachedLoggers.Single().Config.SerialNumber);
            }
            finally
            {
                core.Stop();
            }
        }

        [Fact]
        public void CheckValuesRefusesChangedFtpDetailsWithNoUserPasswordOrGateway()
        {
            InternationalisationCore core = StartCore(c => { });
            // IsCustomFtpMode is a static property; it is set through reflection and reset in the
            // finally block so it does not carry into other tests.
            PropertyInfo customFtpMode = typeof(ModeSwitches).GetProperty(nameof(ModeSwitches.IsCustomFtpMode));
            try
            {
                core.Settings.ChangeFtpDetails = true;
                // Changed FTP details with nothing else set are refused, and a gateway alone is
                // not enough either.
                Assert.False(core.CheckValues());
                core.Settings.Gateway = "apn.test";
                Assert.False(core.CheckValues());
                core.Settings.User = "user1";
                core.Settings.Password = "pass1";
                // Gateway, user and password together pass, but clearing the gateway makes the
                // check fail again.
                Assert.True(core.CheckValues());
                core.Settings.Gateway = "";
                Assert.False(core.CheckValues());
                core.Settings.SetPhoneAsCredentials = true;
                core.Settings.User = core.Settings.Password = "";
                core.Settings.Gateway = "apn.test";
                // With the phone used as credentials, a gateway with empty user and password is
                // accepted.
                Assert.True(core.CheckValues());

                // A custom FTP server needs its address.
                customFtpMode.SetValue(null, true);
                core.Settings.IsCustomFtpServer = true;
                core.Settings.FTPDetails = new FTPSettings { Username = "ftpuser" };
                Assert.False(core.CheckValues());
                core.Settings.FTPDetails.ServerAddress = "ftp.local.test";
                Assert.True(core.CheckValues());
            }
            finally
            {
                customFtpMode.SetValue(null, false);
                core.Stop();
            }
        }

        [Fact]
        public void SettingsFileSavedAndLoadedBackKeepsItsValues()
        {
            InternationalisationCore core = StartCore(c => { });
            string path = Path.GetTempFileName();
            try
            {
                core.Settings.Gateway = "apn.saved";
                core.Settings.User = "saved-user";
                core.Settings.IsRoamingSim = true;
                core.Settings.SetPhoneAsCredentials = true;
                core.Settings.Band = new FrequencyBand(FrequencyBand.FrequencyBandEnum.Band900_1900);
                core.SaveSettings(path);

                // A fresh settings object replaces the old one, so every value asserted below must
                // come from the file.
                core.Settings = new GPRSSettings();
                core.LoadSettings(path);
                Assert.Equal("apn.saved", core.Settings.Gateway);
                Assert.Equal("saved-user", core.Settings.User);
                Assert.True(core.Settings.IsRoamingSim && core.Settings.SetPhoneAsCredentials);
                Assert.Equal(new FrequencyBand(FrequencyBand.FrequencyBandEnum.Band900_1900), core.Settings.Band);

                // Here, with no entry assembly, the program's own settings have no data folder:
                // they are neither read nor written, and stay free for other threads.
                Assert.False(Settings.Load());
                Settings.Save();
                var reader = new Thread(() => Assert.NotNull(Settings.Current));
                reader.Start();
                Assert.True(reader.Join(5000));
            }
            finally
            {
                core.Stop();
            }
        }

        /// <summary> Runs the program in a domain of its own, where it is the entry assembly as when started. </summary>
        static void RunMainForm(CrossAppDomainDelegate setup, Action<AppDomain> check)
        {
            // The program assembly's path is stored in the new domain's data so the setup callback
            // there can load the same file.
            string location = typeof(MainForm).Assembly.Location;
            // The new domain takes this domain's setup information, so it resolves assemblies from
            // the same folders.
            AppDomain domain = AppDomain.CreateDomain("GPRS Setup Utility", null, AppDomain.CurrentDomain.SetupInformation);
            domain.SetData("program", location);
            // The setup runs in the new domain before ExecuteAssembly starts the program, so its
            // switches are already set at start.
            domain.DoCallBack(setup);
            // ExecuteAssembly blocks until the program exits, so it gets its own thread; as a
            // background thread, it cannot keep the test process alive if the program hangs.
            var program = new Thread(() => domain.ExecuteAssembly(location)) { IsBackground = true };
            // Windows Forms needs a single-threaded apartment on the thread that runs its message
            // loop.
            program.SetApartmentState(ApartmentState.STA);
            program.Start();
            try
            {
                check(domain);
            }
            finally
            {
                // Closing the form runs inside the program's domain; the join then waits up to ten
                // seconds for the program to end.
                domain.DoCallBack(CloseMainForm);
                program.Join(10000);
            }
        }

        [Fact]
        public void MainFormOpensAndListsTheAttachedLoggers()
        {
            // Both loggers are listed before the program starts, so its grid should show both.
            UsbLoggerTests.ListLoggers("310006, XiLog+ 2, 3.6, 07700900016, yes", "310007, XiLog+ 1F, 3.4, 07700900017, yes");
            RunMainForm(() => { }, domain =>
            {
                string[] rows = null;
                // The grid may fill before the phone numbers are read, so it is polled every 200
                // ms for up to 20 seconds until both rows have a phone after the comma.
                for (DateTime end = DateTime.Now.AddSeconds(20); DateTime.Now < end; Thread.Sleep(200))
                {
                    domain.DoCallBack(ReadLoggerList);
                    rows = (string[])domain.GetData("rows");
                    if (rows != null && rows.Length == 2 && rows.All(r => !r.EndsWith(",")))
                        break;
                }
                // Sorting makes the check independent of the grid's row order.
                Assert.Equal(new[] { "310006,07700900016", "310007,07700900017" }, rows.OrderBy(r => r));
            });
        }

        [Fact]
        public void DeveloperModeDiagnosticsBoxLeavesTheCustomFtpPassiveBoxInSight()
        {
            // An empty list leaves the program with no loggers, which the layout check does not
            // need.
            UsbLoggerTests.ListLoggers();
            RunMainForm(SwitchOnDeveloperAndFtpModes, domain =>
            {
                // The rectangles appear only once the form's handle exists, and the check waits up
                // to 20 seconds for that.
                Assert.True(SpinWait.SpinUntil(() => { domain.DoCallBack(ReadLayout); return domain.GetData("passive") != null; }, 20000));
                Rectangle passive = (Rectangle)domain.GetData("passive"), diagnostics = (Rectangle)domain.GetData("diagnostics");
                // In developer mode, the diagnostics box must not cover the Passive box shown in
                // custom FTP mode.
                Assert.False(passive.IntersectsWith(diagnostics), passive + " lies under " + diagnostics);
            });
        }

        /// <summary> As "-dev -ftp" would, on the copy of the program that ExecuteAssembly runs. </summary>
        static void SwitchOnDeveloperAndFtpModes()
        {
            // The type is looked up by full name in the assembly loaded from the stored path, so
            // the properties set belong to that loaded assembly.
            Type modes = Assembly.LoadFrom((string)AppDomain.CurrentDomain.GetData("program")).GetType(typeof(ModeSwitches).FullName);
            modes.GetProperty(nameof(ModeSwitches.IsDeveloperMode)).SetValue(null, true);
            modes.GetProperty(nameof(ModeSwitches.IsCustomFtpMode)).SetValue(null, true);
        }

        /// <summary> The screen bounds of the Passive box and of the diagnostics box, once the window is shown. </summary>
        static void ReadLayout()
        {
            // The first open form is taken as the main window; nothing is read until its handle
            // exists, because Invoke needs one.
            Form form = Application.OpenForms.Cast<Form>().FirstOrDefault();
            if (form != null && form.IsHandleCreated)
                form.Invoke((Action)(() =>
                {
                    // Controls are found by name anywhere under the form, and Single throws if
                    // there is none or more than one.
                    Control passive = form.Controls.Find("ftpPassive", true).Single();
                    Control diagnostics = form.Controls.Find("diagnostics", true).Single();
                    // Results go back through the domain's data because the test checks them from
                    // the other domain; the passive rectangle is stored last, so finding it means
                    // both are there.
                    AppDomain.CurrentDomain.SetData("diagnostics", diagnostics.RectangleToScreen(diagnostics.ClientRectangle));
                    AppDomain.CurrentDomain.SetData("passive", passive.RectangleToScreen(passive.ClientRectangle));
                }));
        }

        /// <summary>
        /// Reads each grid row as its first and third cells joined by a comma into the domain's
        /// "rows" data; an empty third cell leaves the row ending in a comma.
        /// </summary>
        static void ReadLoggerList()
        {
            Form form = Application.OpenForms.Cast<Form>().FirstOrDefault();
            if (form != null && form.IsHandleCreated)
                form.Invoke((Action)(() => AppDomain.CurrentDomain.SetData("rows",
                    ((DataGridView)form.Controls.Find("loggerGrid", true).Single()).Rows.Cast<DataGridViewRow>()
                        .Select(r => r.Cells[0].Value + "," + r.Cells[2].Value).ToArray())));
        }

        /// <summary>
        /// Closes the first open form on its UI thread; with no form open, nothing is done.
        /// </summary>
        static void CloseMainForm()
        {
            Form form = Application.OpenForms.Cast<Form>().FirstOrDefault();
            if (form != null)
                form.Invoke((Action)form.Close);
        }
    }
}
