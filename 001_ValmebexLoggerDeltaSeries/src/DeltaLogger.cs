using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Valmebex.Communications.USB;
using Valmebex.Logger.DeltaSeries.Commands;

namespace Valmebex.Logger.DeltaSeries
{
    /// <summary> What is known of a logger's set-up: its type, serial number and host block. </summary>
    public class LoggerConfiguration
    {
        public LoggerConfiguration(LoggerType loggerInformation, string serialNumber)
        {
            LoggerInformation = loggerInformation;
            SerialNumber = serialNumber;
            HostBlock = new HostBlock("#", "d");
        }

        public LoggerType LoggerInformation { get; private set; }
        public string SerialNumber { get; private set; }

        /// <summary> Read from the logger when its configuration loads. </summary>
        public HostBlock HostBlock { get; private set; }
    }

    /// <summary>
    /// A logger attached by USB. Commands are sent one at a time; each waits for the reply that
    /// it accepts, which is parsed into the same command.
    /// </summary>
    public class DeltaLogger
    {
        private readonly object m_SendLock = new object();
        private readonly object m_ReplyLock = new object();
        private readonly ManualResetEvent m_ReplyArrived = new ManualResetEvent(false);
        private DeltaCommand m_AwaitedCommand;
        private string m_Reply;

        public DeltaLogger() : this(null) { }

        public DeltaLogger(USBDevice device)
        {
            CommsDevice = device;
            Process = new ProcessWorker();
            LoggerType type = device == null ? null : LoggerType.AllTypes.FirstOrDefault(t => t.Name == device.LoggerTypeName);
            Config = new LoggerConfiguration(type ?? new LoggerType(), device == null ? string.Empty : device.SerialNumber);
            FirmwareVersion = device == null ? new Version() : new Version(device.FirmwareVersion);
            if (device != null)
                device.ResponseReceived += CommsDevice_ResponseReceived;
        }

        public LoggerConfiguration Config { get; private set; }

        /// <summary> Runs the logger's background work, such as loading its configuration. </summary>
        public ProcessWorker Process { get; private set; }

        public USBDevice CommsDevice { get; private set; }

        public Version FirmwareVersion { get; private set; }

        public bool SupportsRoaming { get { return FirmwareVersion >= DeltaLoggerConstants.ROAMING_VERSION; } }

        public string ShortDescription { get { return Config.LoggerInformation.Name + " " + Config.SerialNumber; } }

        /// <summary> Reads the host block on the logger's process; ProcessCompleted tells when it is ready. </summary>
        public void LoadConfiguration()
        {
            Process.StartProcess(this, Resources.String_ProcessName_PopulatingConfig, Resources.String_ProcessComments_ParsingConfiguration, null,
                (sender, argument, output) => SendCommand(Config.HostBlock, CommandFormat.Query));
        }

        public bool SendCommand(DeltaCommand command)
        {
            return SendCommand(command, CommandFormat.Normal, null);
        }

        public bool SendCommand(DeltaCommand command, List<EventReport> errors)
        {
            return SendCommand(command, CommandFormat.Normal, errors);
        }

        public bool SendCommand(DeltaCommand command, CommandFormat format)
        {
            return SendCommand(command, format, null);
        }

        /// <summary> Sends the commands in order; true when every one succeeded. </summary>
        public bool SendCommands(DeltaCommand[] commands, List<EventReport> errors)
        {
            bool allSucceeded = true;
            foreach (DeltaCommand command in commands)
                allSucceeded &= SendCommand(command, CommandFormat.Normal, errors);
            return allSucceeded;
        }

        /// <summary>
        /// An ERROR reply adds a LoggerErrorReport, no reply a TimeOutErrorReport and a reply that
        /// does not parse its CommandFormatErrorReport.
        /// </summary>
        private bool SendCommand(DeltaCommand command, CommandFormat format, List<EventReport> errors)
        {
            EventReport report = null;
            lock (m_SendLock)
            {
                string text = command.ToString(format == CommandFormat.Command ? CommandFormat.Query : format);
                lock (m_ReplyLock)
                {
                    m_AwaitedCommand = command;
                    m_Reply = null;
                    m_ReplyArrived.Reset();
                }
                if (CommsDevice != null)
                    CommsDevice.Write(text);
                m_ReplyArrived.WaitOne(DeltaLoggerConstants.COMMAND_TIMEOUT);
                string reply;
                lock (m_ReplyLock)
                {
                    reply = m_Reply;
                    m_AwaitedCommand = null;
                }

                Error error = new Error(command.SendPrefix, command.ReceivePrefix);
                CommandFormatErrorReport formatError;
                if (reply == null)
                    report = new TimeOutErrorReport(command);
                else if (error.Parse(reply))
                    report = new LoggerErrorReport(command.CommandPrefix, text, error);
                else if (!command.Parse(reply, out formatError))
                    report = formatError;
            }
            if (report != null && errors != null)
                errors.Add(report);
            return report == null;
        }

        private void CommsDevice_ResponseReceived(USBDevice sender, InputReceivedEventArgs e)
        {
            string reply = e.Data.Trim('\r', '\n');
            lock (m_ReplyLock)
            {
                if (m_AwaitedCommand == null || m_Reply != null)
                    return;
                if (m_AwaitedCommand.VerifyResponse(reply) || new Error(m_AwaitedCommand.SendPrefix, m_AwaitedCommand.ReceivePrefix).VerifyResponse(reply))
                {
                    m_Reply = reply;
                    m_ReplyArrived.Set();
                }
            }
        }
    }
}
