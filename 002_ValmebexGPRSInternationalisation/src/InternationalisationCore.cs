using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Valmebex.Logger.DeltaSeries;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DalleRex.CommonLib;
using Valmebex.GPRSInternationalisation.Properties;
using Valmebex.Logger.DeltaSeries.Commands;
using DalleRex.CommonData;
using Valmebex.Communications.USB;

namespace Valmebex.GPRSInternationalisation
{
	/// <summary>
	/// The core of this application and encapsulates all the functionality required to 
	/// connect and communicate with the USB connected gprs loggers
	/// </summary>
	public class InternationalisationCore
	{
		/// <summary>
		/// Location of the log file
		/// </summary>
		public static readonly string LOG_LOCATION = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "GPRS Setup Utility\\Log");
		private GPRSSettings m_Settings;

		private DeltaManager m_DeltaManager;
		private DeltaProperties m_DeltaProperties;
		private List<DeltaCommand> m_SendingCommands;
		private ManualResetEvent[] m_ManualEvents;
		private Thread m_sendingThread;
		private StringBuilder m_Errors;

		/// <summary>
		/// Event raised when a logger is connected or disconnected
		/// </summary>
		public event LoggerStateChangedDelegate ConnectedLoggerNumberChanged;

		/// <summary>
		/// As process is carried out in different thread update the progress bar data
		/// </summary>
		public event EventHandler ProgressBarUpdate;

		/// <summary>
		/// The Progress bar to close and present the message to the user
		/// </summary>
		public event StringEventHandler ProgressBarClose;

		/// <summary>
		/// Raised when process completed.
		/// Should update the current formatted output.
		/// </summary>
		public event StringEventHandler DiagnosticMessage;

		/// <summary>
		/// Status messages to inform user of current processes
		/// </summary>
		public event StringEventHandler StatusMessage;

		/// <summary>
		/// Message the user with a message
		/// </summary>
		public event StringEventHandler ShowMessage;

		/// <summary>
		/// Should enable or disable the loggers
		/// </summary>
		public event BoolEventHandler EnableLoggerList;

		/// <summary>
		/// Settings created by the user
		/// </summary>
		public GPRSSettings Settings
		{
			get { return m_Settings; }
			set { m_Settings = value; }
		}

		/// <summary>
		/// All logger information
		/// </summary>
		public DeltaManager DeltaManager
		{
			get { return m_DeltaManager; }
			set { m_DeltaManager = value; }
		}

		/// <summary>
		/// All the loggers which have been connected via USB and can connect via GPRS
		/// </summary>
		public IEnumerable<DeltaLogger> EnabledAttachedLoggers
		{
			get
			{
				// Loggers without a modem are left out of every send, count and busy check.
				return DeltaManager.AttachedLoggers.Where(logger => logger.Config.LoggerInformation.HasModem == true);
			}
		}

		/// <summary>
		/// Whether or not it can update the loggers, if the loggers are not all capableup, then it cant
		/// </summary>
		public bool LoggersSupportRoaming
		{
			get
			{
				// All() is true for an empty sequence, so with no modem loggers attached this
				// reports roaming as supported.
				return (EnabledAttachedLoggers.All(l => l.SupportsRoaming));
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public InternationalisationCore()
		{
			// The log location is set before the manager starts, so logging from detection events
			// goes to this folder.
			ApplicationLog.Instance.Location = LOG_LOCATION;
			m_DeltaProperties = new DeltaProperties();
			m_DeltaManager = new DeltaManager(m_DeltaProperties, false, true);
			m_DeltaManager.LocalLoggerDetected += new LoggerConnectedDelegate(m_DeltaManager_LocalLoggerActivity);
			// Both handlers are added before Start so that loggers detected at startup raise them.
			m_DeltaManager.LocalLoggerDetected += new LoggerConnectedDelegate(m_DeltaManager_LocalLoggerDetected);
			m_DeltaManager.LocalLoggerDisconnected += new LoggerStateChangedDelegate(m_DeltaManager_LocalLoggerActivity);
			m_DeltaManager.LocalLoggerDisconnected += new LoggerStateChangedDelegate(m_DeltaManager_LocalLoggerDisconnected);
			m_DeltaManager.Start();
			this.Settings = new GPRSSettings();
			m_SendingCommands = new List<DeltaCommand>();
		}

		/// <summary>
		/// Closes the progress bar
		/// </summary>
		/// <param name="message">message to display when closed</param>
		private void CloseProgress(string message)
		{
			if (ProgressBarClose != null)
			{
				// Raised asynchronously so the sending thread does not block while the progress
				// window closes.
				ProgressBarClose.BeginInvoke(this, new StringEventArgs(message), null, null);
			}
		}

		/// <summary>
		/// Raises an event to update the progress bar
		/// </summary>
		private void UpdateProgress()
		{
			if (ProgressBarUpdate != null)
			{
				ProgressBarUpdate(this, new EventArgs());
			}
		}

		/// <summary>
		/// Clears event handlers which have been used by a later on process
		/// </summary>
		/// <param name="attachedLoggerList"></param>
		private void ClearEventHandlers(List<LoggerConnection> attachedLoggerList)
		{
			foreach (LoggerConnection logger in attachedLoggerList)
			{
				// Removing a freshly created delegate works because delegate equality compares
				// target and method.
				logger.ErrorReport -= new StringListEventHandler(attachedLoggerConnection_ErrorOccured);
			}
			if (ModeSwitches.IsDeveloperMode)
			{
				foreach (DeltaLogger logger in EnabledAttachedLoggers)
				{
					logger.CommsDevice.ResponseReceived -= new USBDevice.ForwardMessageDelegate(CommsDevice_ResponseReceived);
				}
			}
		}

		/// <summary>
		/// Sends the GPRS settings to the loggers through seperate thread so progress bar can be continually updated
		/// </summary>
		public void SendingSettings()
		{
			// Runs on a background thread so the UI thread stays free and the process can exit
			// without waiting for it.
			m_sendingThread = new Thread(SendSettings);
			m_sendingThread.IsBackground = true;
			m_sendingThread.Name = "Sending commands thread";
			m_sendingThread.Start();
		}

		/// <summary>
		/// Sends the gprs modem settings to the connected loggers
		/// </summary>
		public void SendSettings()
		{
			// One wait handle per modem logger, sized from the same sequence that the loop walks.
			m_ManualEvents = new ManualResetEvent[EnabledAttachedLoggers.Count()];
			m_Errors = new StringBuilder();
			int i = 0;

			List<LoggerConnection> loggerConnectionList = new List<LoggerConnection>();
			foreach (DeltaLogger attachedLogger in EnabledAttachedLoggers)
			{
				//If in dev mode show all responses on screen
				if (ModeSwitches.IsDeveloperMode)
				{
					// Subscribed per send and removed in ClearEventHandlers, so repeated sends do
					// not stack handlers.
					attachedLogger.CommsDevice.ResponseReceived += new USBDevice.ForwardMessageDelegate(CommsDevice_ResponseReceived);
				}

				LoggerConnection loggerConnection = new LoggerConnection(attachedLogger, Settings);
				loggerConnection.CreateCommandList();
				// Subscribed after the command list is built and before sending, so errors raised
				// while sending are recorded.
				loggerConnection.ErrorReport += new StringListEventHandler(attachedLoggerConnection_ErrorOccured);

				//set up thread events
				m_ManualEvents[i] = loggerConnection.FinishThread;
				i++;

				loggerConnectionList.Add(loggerConnection);
				UpdateProgress();
				loggerConnection.SendCommands();
				UpdateProgress();
			}
			// wait for all threads
			WaitHandle.WaitAll(m_ManualEvents);

			UpdateProgress();
			// Handlers are detached only after every logger has finished, so late errors are still
			// collected.
			ClearEventHandlers(loggerConnectionList);
			CloseProgress(m_Errors.ToString());
		}

		/// <summary>
		/// Checks if all the information entered by the user are valid in regards the the changes they have chosen to
		/// carry out
		/// </summary>
		/// <returns>Valid or not</returns>
		public bool CheckValues()
		{
			bool validInput = true;

			if (Settings.ChangeFtpDetails)
			{
				// The &= folds each check in, so any single failed check makes the result false.
				validInput &= Settings.CheckFtpParameters();
			}

			if (Settings.IsCustomFtpServer)
			{
				// A null here also arises whenever custom FTP mode is off, because the FTPDetails
				// getter returns null then.
				if (Settings.FTPDetails == null)
				{
					validInput &= false;
				}
				else
				{
					validInput &= Settings.FTPDetails.IsValidInput();
				}
			}

			return validInput;
		}

		/// <summary>
		/// Loads the settings a file
		/// </summary>
		/// <param name="aFilename">The file</param>
		public void LoadSettings(string aFilename)
		{
			Settings = GPRSSettings.Load(aFilename, Settings);
		}

		/// <summary>
		/// Saves the settings to a file
		/// </summary>
		/// <param name="aFilename">The file</param>
		public void SaveSettings(string aFilename)
		{
			Settings.Save(aFilename);
		}

		/// <summary>
		/// Stops the library from monitoring the SCS
		/// </summary>
		public void Stop()
		{
			m_DeltaManager.LocalLoggerDetected -= new LoggerConnectedDelegate(m_DeltaManager_LocalLoggerActivity);
			m_DeltaManager.LocalLoggerDetected -= new LoggerConnectedDelegate(m_DeltaManager_LocalLoggerDetected);
			m_DeltaManager.LocalLoggerDisconnected -= new LoggerStateChangedDelegate(m_DeltaManager_LocalLoggerActivity);
			// The LocalLoggerDisconnected handler added in the constructor stays attached.
			DeltaManager.Stop();
		}

		/// <summary>
		/// If any of the loggers are busy
		/// </summary>
		/// <returns>True/False</returns>
		public bool LoggerIsBusy()
		{
			return EnabledAttachedLoggers.Any(l => l.Process.IsProcessing);
		}

		/// <summary>
		/// Event is fired when a logger is connected or disconnected
		/// </summary>
		/// <param name="sender">Parameter contains object sender</param>
		/// <param name="e">ConnectionChangedEventArgs contain a ChangedLogger</param>
		public void m_DeltaManager_LocalLoggerActivity(object sender, ConnectionChangedEventArgs e)
		{
			if (ConnectedLoggerNumberChanged != null)
			{
				ConnectedLoggerNumberChanged(sender, e);
			}
			// Subscribed on both connect and disconnect, so a logger that reconnects can collect
			// duplicate completion handlers.
			e.ChangedLogger.Process.ProcessCompleted += new ProcessWorker.ProcessEndDelegate(Process_ProcessCompleted);
		}

		/// <summary>
		/// Event is fired when a process is completed
		/// </summary>
		/// <param name="sender">Parameter contains object sender</param>
		/// <param name="argument">Asscociated process argument</param>
		/// <param name="output">Asscociated process output</param>
		void Process_ProcessCompleted(ProcessWorker sender, object argument, ProcessWorkerOutputArgs output)
		{
			// The status returns to ready and the list is re-enabled only once no modem logger is
			// processing.
			if (!LoggerIsBusy())
			{
				if (StatusMessage != null)
				{
					StatusMessage(this, new StringEventArgs(Resources.srReady));
				}

				if (EnableLoggerList != null)
				{
					EnableLoggerList(new BoolEventArgs(true));
				}
			}
		}

		/// <summary>
		/// Multiple threads are sending error messages which are stored in a string builder
		/// </summary>
		/// <param name="sender">thread object which contained the error</param>
		/// <param name="e">string list event argument</param>
		private void attachedLoggerConnection_ErrorOccured(object sender, StringListEventArgs e)
		{
			// Several connection threads append to the same StringBuilder, which is not
			// synchronized for concurrent writers, so each thread appends under a lock on it.
			lock (m_Errors)
			{
				foreach (string error in e.ErrorMessageList)
				{
					m_Errors.AppendLine(error);
				}
			}
		}

		/// <summary>
		/// Event is fired when a logger is disconnected
		/// </summary>
		/// <param name="sender">Parameter contains object sender</param>
		/// <param name="e">ConnectionChangedEventArgs contain a ChangedLogger</param>
		void m_DeltaManager_LocalLoggerDisconnected(object sender, ConnectionChangedEventArgs e)
		{
			// Removes only one of the completion handlers that the activity handler may have
			// added.
			e.ChangedLogger.Process.ProcessCompleted -= new ProcessWorker.ProcessEndDelegate(Process_ProcessCompleted);
		}

		/// <summary>
		/// Event is fired when a logger is connected
		/// </summary>
		/// <param name="sender">Parameter contains object sender</param>
		/// <param name="e">LoggerConnectedEventArgs contain a ChangedLogger</param>
		private void m_DeltaManager_LocalLoggerDetected(object sender, LoggerConnectedEventArgs e)
		{
			if (e.ChangedLogger.Config.LoggerInformation.HasModem == true)
			{
				if (StatusMessage != null)
				{
					StatusMessage(this, new StringEventArgs(Resources.srLoadingConfig));
				}
			}
			else
			{
				if (ShowMessage != null)
				{
					// Loggers without a modem are reported by serial number and are excluded from
					// sending.
					string msg = string.Format(Resources.srNoModem, e.ChangedLogger.Config.SerialNumber);
					ShowMessage(this, new StringEventArgs(msg));
				}
			}
		}

		/// <summary>
		/// If developer mode is enabled responses will displayed on the screen
		/// </summary>
		/// <param name="sender">Object sender</param>
		/// <param name="e">Event args containg the data received</param>
		void CommsDevice_ResponseReceived(USBDevice sender, InputReceivedEventArgs e)
		{
			if (DiagnosticMessage != null)
			{
				DiagnosticMessage(sender, new StringEventArgs(e.Data));
			}
		}
	}
}
