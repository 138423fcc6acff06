using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Valmebex.Communications.USB;

namespace Valmebex.Logger.DeltaSeries
{
    public delegate void LoggerStateChangedDelegate(object sender, ConnectionChangedEventArgs e);
    public delegate void LoggerConnectedDelegate(object sender, LoggerConnectedEventArgs e);

    public class ConnectionChangedEventArgs : EventArgs
    {
        public ConnectionChangedEventArgs(DeltaLogger changedLogger)
        {
            ChangedLogger = changedLogger;
        }

        public DeltaLogger ChangedLogger { get; private set; }
    }

    public class LoggerConnectedEventArgs : ConnectionChangedEventArgs
    {
        public LoggerConnectedEventArgs(DeltaLogger changedLogger) : base(changedLogger) { }
    }

    /// <summary> The plugin properties of the Delta series logger manager. </summary>
    public class DeltaProperties : PluginProperties
    {
    }

    /// <summary>
    /// Watches the USB layer for attached loggers. A logger that appears is announced, then its
    /// configuration is loaded on its own process; one that goes is announced as disconnected.
    /// </summary>
    public class DeltaManager
    {
        private static readonly TimeSpan WATCH_INTERVAL = TimeSpan.FromMilliseconds(500);

        private readonly Dictionary<USBDevice, DeltaLogger> m_Loggers = new Dictionary<USBDevice, DeltaLogger>();
        private readonly object m_WatchLock = new object();
        private readonly bool m_WatchUsbLoggers;
        private Timer m_WatchTimer;

        public event LoggerConnectedDelegate LocalLoggerDetected;
        public event LoggerStateChangedDelegate LocalLoggerDisconnected;

        /// <param name="startWatching">Start watching at once, rather than on Start().</param>
        /// <param name="watchUsbLoggers">Watch for loggers attached by USB.</param>
        public DeltaManager(DeltaProperties properties, bool startWatching, bool watchUsbLoggers)
        {
            Properties = properties;
            m_WatchUsbLoggers = watchUsbLoggers;
            if (startWatching)
                Start();
        }

        public DeltaProperties Properties { get; private set; }

        /// <summary> A copy of the loggers attached now, safe to read from any thread. </summary>
        public IEnumerable<DeltaLogger> AttachedLoggers
        {
            get
            {
                lock (m_Loggers)
                {
                    return m_Loggers.Values.ToArray();
                }
            }
        }

        public void Start()
        {
            if (m_WatchUsbLoggers && m_WatchTimer == null)
                m_WatchTimer = new Timer(WatchUsb, null, WATCH_INTERVAL, WATCH_INTERVAL);
        }

        public void Stop()
        {
            if (m_WatchTimer != null)
            {
                m_WatchTimer.Dispose();
                m_WatchTimer = null;
            }
        }

        private void WatchUsb(object state)
        {
            // A look that is still running lets the next tick pass.
            if (!Monitor.TryEnter(m_WatchLock))
                return;
            try
            {
                USBDevice[] devices = USBDevice.GetAttachedDevices();
                foreach (USBDevice gone in m_Loggers.Keys.Except(devices).ToList())
                {
                    DeltaLogger logger = m_Loggers[gone];
                    lock (m_Loggers)
                    {
                        m_Loggers.Remove(gone);
                    }
                    if (LocalLoggerDisconnected != null)
                        LocalLoggerDisconnected(this, new ConnectionChangedEventArgs(logger));
                }
                foreach (USBDevice device in devices.Except(m_Loggers.Keys).ToList())
                {
                    DeltaLogger logger = new DeltaLogger(device);
                    lock (m_Loggers)
                    {
                        m_Loggers[device] = logger;
                    }
                    if (LocalLoggerDetected != null)
                        LocalLoggerDetected(this, new LoggerConnectedEventArgs(logger));
                    logger.LoadConfiguration();
                }
            }
            finally
            {
                Monitor.Exit(m_WatchLock);
            }
        }
    }
}
