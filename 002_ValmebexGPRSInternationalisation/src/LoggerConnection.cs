/*
 * Reprograms a logger's modem over its USB connection on a background thread and reports the
 * outcome as a list of text messages. CreateCommandList must run before SendCommands, because the
 * worker thread sends m_CommandListToSend. ProcessSending sends the m_Initial command objects,
 * then the list, then waits for registration lines through the comms device's ResponseReceived
 * event. It may then run an FTP test, sends the saved objects again and raises ErrorReport. Both
 * response handlers set the shared m_waitForResponse event to end a wait early, and FinishThread
 * is set only after all of this is done.
 */
using Valmebex.Communications.USB;
using Valmebex.Logger.DeltaSeries;
using Valmebex.Logger.DeltaSeries.Commands;
using Valmebex.Logger.DeltaSeries.Fields;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using DalleRex.CommonLib;

namespace Valmebex.GPRSInternationalisation
{
    public class LoggerConnection
    {
        /// <summary>
        /// Reset when ProcessSending starts and set when it finishes. The setter lets a caller swap
        /// in its own event, which must happen before SendCommands starts the thread.
        /// </summary>
        ManualResetEvent m_finishThread = new ManualResetEvent(false);
        /// <summary>
        /// Shared by the registration wait and the FTP wait, and set by either response handler. It
        /// is reset before each wait so that an earlier signal does not end the next wait.
        /// </summary>
        ManualResetEvent m_waitForResponse = new ManualResetEvent(false);

        private DeltaLogger m_Logger;
        private GPRSSettings m_GprsSettings;
        /// <summary>
        /// Counts "MODEM POWER OFF" lines and is never reset. The error is added only when the
        /// count equals exactly 2, so a third such line adds nothing more.
        /// </summary>
        private int m_NumberRetries;
        /// <summary>
        /// Stays null until CreateCommandList runs; ProcessSending calls ToArray on it.
        /// </summary>
        private List<DeltaCommand> m_CommandListToSend;

        //initial commands
        private ModemPowerSchedule m_InitialModemPowerSchedule;
        private FTPConfigure m_InitialFTPConfigure;
        private Echo m_InitialEcho;
        /// <summary>
        /// Keeps the last registration state parsed from responses; ProcessSending reads
        /// IsRegistered after the wait, whether or not the wait succeeded.
        /// </summary>
        private NetworkRegistrationReport m_CREG;
        private MEErrorResultCode m_FtpErrorCommand;

        private Thread m_SendingThread;

        public event StringListEventHandler ErrorReport;

        public ManualResetEvent FinishThread
        {
            get { return m_finishThread; }
            set { m_finishThread = value; }
        }

        /// <summary>
        /// True when either the username or the server URL of m_InitialFTPConfigure is non-empty;
        /// SaveInitialValues sends that object only when ChangeFtpDetails is set.
        /// </summary>
        private bool HasFtpSettings
        {
            get { return  !string.IsNullOrEmpty(m_InitialFTPConfigure.Username.Value)
                    || !string.IsNullOrEmpty(m_InitialFTPConfigure.FTPServerUrl.Value); }
        }

        /// <summary>
        /// Neither list is ever cleared, so running this object a second time also reports the
        /// first run's messages.
        /// </summary>
        private List<EventReport> m_OccuredErrors;
        private List<string> m_errorMessages;

        public LoggerConnection() : this(new DeltaLogger(), new GPRSSettings()){}

        public LoggerConnection(DeltaLogger aLogger, GPRSSettings aSettings)
        {
            m_Logger = aLogger;
            m_GprsSettings = aSettings;

            m_InitialModemPowerSchedule = new ModemPowerSchedule("#", "d");
            m_InitialFTPConfigure = new FTPConfigure("#", "d");
            m_InitialEcho = new Echo("#", "d");
            m_CREG = new NetworkRegistrationReport();
            m_FtpErrorCommand = new MEErrorResultCode();
            m_OccuredErrors = new List<EventReport>();
            m_errorMessages = new List<string>();
        }

        /// <summary>
        /// Runs on the worker thread started by SendCommands and ends by setting FinishThread.
        /// </summary>
        void ProcessSending()
        {
            var success = false;

            FinishThread.Reset();
            SaveInitialValues();
            // The registration wait happens only when SendCommands returns true; otherwise success
            // stays false.
            if (m_Logger.SendCommands(m_CommandListToSend.ToArray(), m_OccuredErrors))
            {
                m_waitForResponse.Reset();
                m_Logger.CommsDevice.ResponseReceived += CommsDevice_FrequencyResponseReceived;
                // Waits up to 200000 ms (200 s) and returns true only if a handler set the event.
                success = m_waitForResponse.WaitOne(200000);
                m_Logger.CommsDevice.ResponseReceived -= CommsDevice_FrequencyResponseReceived;
            }

            // When not registered but success is true, the handler has already seen a second
            // power-off and added srUnableToRegisterFrequency, so no second registration message
            // is added here.
            if (m_CREG.IsRegistered)
            {
                if (m_GprsSettings.ChangeFtpDetails || m_GprsSettings.IsCustomFtpServer)
                    TestConnection();
            }
            else if(!success)
                AddErrorMessage(Properties.Resources.srFrequencyRegistrationFailed);

            Thread.Sleep(5000);

            // Sending the saved values back and building the report come before FinishThread is
            // set, so a thread waiting on it sees the finished message list.
            UploadInitalValues();
            ReturnErrorReport();
            FinishThread.Set();
        }

        /// <summary>
        /// Turns the logger's event reports into messages first, so even one EventReport stops the
        /// success message from being added.
        /// </summary>
        void ReturnErrorReport()
        {
            if (m_OccuredErrors != null)
            {
                foreach (EventReport report in m_OccuredErrors)
                {
                    AddMessage(report.TimeStamp, report.ErrorCategory, report.ReportText);
                }
            }

            if (m_errorMessages.Count == 0)
            {
                var successMessageBuffer = new StringBuilder();
                successMessageBuffer.AppendLine(Properties.Resources.srProgrammedSuccessfully);
                if (m_GprsSettings.ChangeFtpDetails && HasFtpSettings)
                    successMessageBuffer.AppendLine(Properties.Resources.srChangeFTPSettings);
                AddSuccessMessage(successMessageBuffer.ToString());
            }
                
            // Raised on the worker thread and passes m_errorMessages itself.
            if (ErrorReport != null)
                ErrorReport(this, new StringListEventArgs(m_errorMessages));
        }

        #region FTP Response
        /// <summary>
        /// Sends FTP settings, pauses 5 s, then sends a TransmitMessage to "ftp:msg1.txt" and waits
        /// up to 50 s for CommsDevice_FTPResponseReceived to set the event.
        /// </summary>
        void TestConnection()
        {
            m_waitForResponse.Reset();

            FTPConfigure modemFTPSettings = new FTPConfigure("#", "d");
            // Custom details are used only when a custom server is chosen and FTPDetails is not
            // null; otherwise the application's default test server is used, and PassiveFlag is
            // left unset.
            if (m_GprsSettings.IsCustomFtpServer && m_GprsSettings.FTPDetails != null)
            {
                modemFTPSettings.FTPServerUrl.Value = m_GprsSettings.FTPDetails.ServerAddress;
                modemFTPSettings.Username.Value = m_GprsSettings.FTPDetails.Username;
                modemFTPSettings.Password.Value = m_GprsSettings.FTPDetails.Password;
                modemFTPSettings.PassiveFlag.Value = m_GprsSettings.FTPDetails.PassiveFlag;
            }
            else
            {
                modemFTPSettings.FTPServerUrl.Value = Properties.Settings.Default.ValmebexFtpTestServer;
                modemFTPSettings.Username.Value = Properties.Settings.Default.ValmebexFtpUsername;
                modemFTPSettings.Password.Value = Properties.Settings.Default.ValmebexFtpPassword;
            }

            m_Logger.SendCommand(modemFTPSettings, m_OccuredErrors);
            Thread.Sleep(5000);

            TransmitMessage messageCommand = new TransmitMessage("#", "d");
            messageCommand.Destination.Value = "ftp:msg1.txt";
            m_Logger.SendCommand(messageCommand, m_OccuredErrors);

            m_Logger.CommsDevice.ResponseReceived += CommsDevice_FTPResponseReceived;
            var success = m_waitForResponse.WaitOne(50000);
            m_Logger.CommsDevice.ResponseReceived -= CommsDevice_FTPResponseReceived;

            if (!success)
                AddErrorMessage(Properties.Resources.srFTPRegistrationFailed);
        }
        #endregion

        /// <summary>
        /// Sends the same objects that UploadInitalValues sends later, with CommandFormat.Command.
        /// The FTP object is included only when ChangeFtpDetails is set, which matches the check
        /// there.
        /// </summary>
        void SaveInitialValues()
        {
            m_Logger.SendCommand(m_InitialModemPowerSchedule, CommandFormat.Command);
            m_Logger.SendCommand(m_InitialEcho, CommandFormat.Command);

            if (m_GprsSettings.ChangeFtpDetails)
                m_Logger.SendCommand(m_InitialFTPConfigure, CommandFormat.Command);
        }

        /// <summary>
        /// The final CommissioningMode with the flag false follows the list, whose last command set
        /// the flag to true.
        /// </summary>
        void UploadInitalValues()
        {
            m_Logger.SendCommand(m_InitialModemPowerSchedule);

            if (m_GprsSettings.ChangeFtpDetails)
            {
                // With custom FTP mode and a custom server, the FTP settings written by
                // TestConnection are kept; otherwise the saved ones are written back.
                if (!ModeSwitches.IsCustomFtpMode || !m_GprsSettings.IsCustomFtpServer)
                    m_Logger.SendCommand(m_InitialFTPConfigure);
            }

            m_Logger.SendCommand(m_InitialEcho);

            CommissioningMode commissioningMode = new CommissioningMode("#", "d");
            commissioningMode.CommisioningModeFlag.Value = false;
            m_Logger.SendCommand(commissioningMode);
        }

        void AddSuccessMessage(string succesMessage)
        {
            AddMessage(DateTime.Now, "Success", succesMessage);
        }

        void AddErrorMessage(string errorMessage)
        {
            AddMessage(DateTime.Now, "Error", errorMessage);
        }

        /// <summary>
        /// Prefixes every message with the logger's ShortDescription. The date and type go only to
        /// ApplicationLog; the returned list gets just the prefixed text.
        /// </summary>
        void AddMessage(DateTime date, string errorType, string errorMessage)
        {
            m_errorMessages.Add(string.Format("{0} {1}", m_Logger.ShortDescription, errorMessage));
            ApplicationLog.Instance.Message(date, errorType, string.Format("{0} {1}", m_Logger.ShortDescription, errorMessage));
        }

        /// <summary>
        /// Returns at once. A background thread does not keep the process alive, so callers wait on
        /// FinishThread or handle ErrorReport.
        /// </summary>
        public void SendCommands()
        {
            m_SendingThread = new Thread(ProcessSending);
            m_SendingThread.IsBackground = true;
            m_SendingThread.Name = "Updating XiLog " + m_Logger.Config.SerialNumber;
            m_SendingThread.Start();
        }

        /// <summary>
        /// Create the commands used to send to logger
        /// Except the ModemPowerSchedule Query command that are used to do the initial
        /// setting check.
        /// Command sent in this order :-
        /// HostBlock.PhoneNumber
        /// ModemConfig
        /// PostReg
        /// RoamingMode
        /// ModemPowerSchedule
        /// CommissioningMode
        /// </summary>
        public void CreateCommandList()
        {
            // Builds a new list on each call, in the order the summary lists, and ends with
            // CommissioningMode false, Echo on, then CommissioningMode true.
            m_CommandListToSend = new List<DeltaCommand>();
            // HostBlock is added only when its phone number has changed.
            if (m_Logger.Config.HostBlock.PhoneNumber.IsChanged)
                m_CommandListToSend.Add(m_Logger.Config.HostBlock);

            if (m_GprsSettings.ChangeFtpDetails || m_GprsSettings.ChangeFrequency)
            {
                // The third argument is true when the gateway contains "eseye" in any letter case,
                // because the comparison uses ToLower.
                var modemConfig = new ModemConfig("#", "d", m_GprsSettings.Gateway.ToLower().Contains("eseye"));
                // A value of -1 is sent when the frequency is not being changed.
                modemConfig.Band.Value = m_GprsSettings.ChangeFrequency ? (int)m_GprsSettings.Band.SelectedFrequency : -1;
                if (m_GprsSettings.ChangeFtpDetails)
                {
                    if (m_GprsSettings.SetPhoneAsCredentials)
                    {
                        var phoneNumber = m_Logger.Config.HostBlock.PhoneNumber.Value;
                        // With SetPhoneAsCredentials, the host phone number is used as both the
                        // user id and the password.
                        modemConfig.UserId.Value = modemConfig.Pswd.Value = phoneNumber;
                    }
                    else
                    {
                        modemConfig.UserId.Value = m_GprsSettings.User;
                        modemConfig.Pswd.Value = m_GprsSettings.Password;
                    }
                }

                m_CommandListToSend.Add(modemConfig);

                if (m_GprsSettings.ChangeFtpDetails)
                {
                    var postReg = new PostReg("#", "d");
                    postReg.Gateway.Value = m_GprsSettings.Gateway;
                    m_CommandListToSend.Add(postReg);
                }

                // RoamingMode is added only for loggers that support it. For a roaming SIM on a
                // gateway without "eseye", one FileAppendString per entry in PreferredOperatorList
                // appends a parsed PreferredOperator line to CONFIG\MDMCFG.ATS.
                if (m_Logger.SupportsRoaming)
                {
                    var roaming = new RoamingMode();
                    roaming.RoumingModeFlag.Value = m_GprsSettings.IsRoamingSim;
                    m_CommandListToSend.Add(roaming);

                    if (m_GprsSettings.IsRoamingSim && !m_GprsSettings.Gateway.ToLower().Contains("eseye"))
                    {
                        foreach (var operatorName in Settings.Current.PreferredOperatorList)
                        {
                            var editCommand = new FileAppendString("#", "d");
                            editCommand.FilePath.Value = @"CONFIG\MDMCFG.ATS";
                            var preferredOperatorCommand = new PreferredOperator();
                            preferredOperatorCommand.Parse(operatorName);
                            editCommand.Line.Value = preferredOperatorCommand.ToString();
                            m_CommandListToSend.Add(editCommand);
                        }
                    }
                }
            }

            // Enables FTP, sets both standby window times to DateTime.MinValue and clears all
            // seven day flags.
            var modemCommand = new ModemPowerSchedule("#", "d");
            modemCommand.IsFTPEnabled.Value = true;
            modemCommand.StandbyWindowStart.Value = DateTime.MinValue;
            modemCommand.StandbyWindowEnd.Value = DateTime.MinValue;
            modemCommand.StandbyWindowDayFlags.Parse("0000000");
            m_CommandListToSend.Add(modemCommand);

            var commissioningMode = new CommissioningMode("#", "d");
            commissioningMode.CommisioningModeFlag.Value = false;
            m_CommandListToSend.Add(commissioningMode);

            var echo = new Echo("#", "d");
            echo.IsEchoOn.Value = true;
            m_CommandListToSend.Add(echo);

            commissioningMode = new CommissioningMode("#", "d");
            commissioningMode.CommisioningModeFlag.Value = true;
            m_CommandListToSend.Add(commissioningMode);
        }

        #region Frequency Response
        /// <summary>
        /// Splits each chunk on CRLF and drops empty entries, so "A\r\n\r\nB" yields the lines A
        /// and B. Only a parsed registration line that reports registered sets the event.
        /// </summary>
        void CommsDevice_FrequencyResponseReceived(USBDevice sender, InputReceivedEventArgs e)
        {
            string[] responseArray = e.Data.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string str in responseArray)
            {
                if (m_CREG.Parse(str))
                {
                    if (m_CREG.IsRegistered)
                        m_waitForResponse.Set();
                }
                else if (str.ToUpper().Contains("MODEM POWER OFF"))
                {
                    m_NumberRetries += 1;
                    if (m_NumberRetries == 2)
                    {
                        AddErrorMessage(Properties.Resources.srUnableToRegisterFrequency);
                        m_waitForResponse.Set();
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// An error line parsed by m_FtpErrorCommand counts only when a following line exists in
        /// the same chunk and lacks "NO FTP INBOX". For example, a chunk whose last line is the
        /// error line is ignored. A line containing "FTPFSIZE" sets the event without adding a
        /// message, so TestConnection treats it as success.
        /// </summary>
        void CommsDevice_FTPResponseReceived(USBDevice sender, InputReceivedEventArgs e)
        {
            string[] responseArray = e.Data.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < responseArray.Length; i++)
            {
                if (m_FtpErrorCommand.Parse(responseArray[i]))
                {
                    if (i+1 < responseArray.Length && !responseArray[i + 1].ToUpper().Contains("NO FTP INBOX"))
                    {
                        AddErrorMessage(string.Format("{0} {1}", Properties.Resources.srFTP, m_FtpErrorCommand.Message.Value));
                        m_waitForResponse.Set();
                    }
                }
                else if (responseArray[i].ToUpper().Contains("FTPFSIZE"))
                    m_waitForResponse.Set();
            }
        }
    }
}
