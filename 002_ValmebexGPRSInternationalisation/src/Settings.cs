using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using DalleRex.CommonLib;

namespace Valmebex.GPRSInternationalisation
{
    /// <summary>
    /// Provides access to the saved application settings.
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// A object that can be used to lock any access to the primary settings object.
        /// </summary>
        public static readonly ReaderWriterLockSlim SyncObject = new ReaderWriterLockSlim();

        /// <summary>
        /// The backing field for the singleton/current settings instance.
        /// </summary>
        private static Settings m_Current = new Settings(true);

        /// <summary>
        /// Gets the current settings object.
        /// </summary>
        public static Settings Current
        {
            get
            {
                // An upgradeable read lock lets this thread move up to the write lock without
                // releasing. Only one thread at a time can hold it.
                SyncObject.EnterUpgradeableReadLock();
                if (m_Current == null)
                {
                    // Load swaps m_Current while holding the write lock, so this waits for any
                    // load in progress.
                    SyncObject.EnterWriteLock();

                    m_Current = new Settings(true);
                    m_Current.PreferredOperatorList = Properties.Settings.Default.DefaulOperatorList;

                    SyncObject.ExitWriteLock();
                }
                SyncObject.ExitUpgradeableReadLock();

                return m_Current;
            }
        }

        /// <summary>
        /// Gets or sets the APN username for the private APN.
        /// </summary>
        [XmlElement]
        public string PrivateAPNUsername { get; set; }
        /// <summary>
        /// Gets or sets the APN password for the private APN.
        /// </summary>
        [XmlElement]
        public string PrivateAPNPassword { get; set; }
        /// <summary>
        /// Gets or sets the APN gateway for the private APN.
        /// </summary>
        [XmlElement]
        public string PrivateAPNGateway { get; set; }
        /// <summary>
        /// Gets or sets the default list of preferred mobile phone operators.
        /// </summary>
        [XmlArray]
        public StringCollection PreferredOperatorList { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Settings"/> class.
        /// </summary>
        public Settings() : this(false) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Settings"/> class, and optionally
        /// preloads the settings with defaults.
        /// </summary>
        /// <param name="hasDefaultList">If set to <c>true</c>, the preferred operator list
        /// will be pre-filled.</param>
        public Settings(bool hasDefaultList)
        {
            // XmlSerializer goes through the parameterless constructor. Deserialized instances
            // therefore start with an empty operator list and the default APN values, and elements
            // missing from the file keep those defaults.
            PreferredOperatorList = hasDefaultList ? Properties.Settings.Default.DefaulOperatorList : new StringCollection();
            PrivateAPNUsername = Properties.Settings.Default.DefaultAPNUsername;
            PrivateAPNPassword = Properties.Settings.Default.DefaultAPNPassword;
            PrivateAPNGateway = Properties.Settings.Default.DefaultAPNGateway;
        }

        /// <summary>
        /// Saves this settings object to the disk. Normally called automatically by the host.
        /// </summary>
        public static void Save()
        {
            // A read lock is enough because m_Current is only read here. It also stops Load from
            // replacing the instance in the middle of writing it.
            SyncObject.EnterReadLock();

            try
            {
                DirectoryInfo sharedDataDir = GetSharedDataLocation();
                if (!sharedDataDir.Exists)
                {
                    sharedDataDir.Create();
                }

                var file = new FileInfo(Path.Combine(sharedDataDir.FullName, "Settings.xml"));
                // FileMode.Create truncates any existing file.
                using (FileStream fs = file.Open(FileMode.Create, FileAccess.Write))
                {
                    var serializer = new XmlSerializer(typeof(Settings));
                    serializer.Serialize(fs, m_Current);
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the caller cannot tell whether the save succeeded.
                ApplicationLog.Instance.Error($"Error: Could not save settings file. Original error: {ex.Message}");
            }
            finally
            {
                SyncObject.ExitReadLock();
            }
        }

        /// <summary>
        /// Loads a settings object from the disk. Normally called automatically by the host.
        /// </summary>
        /// <returns><c>true</c> if the settings file was read and deserialized successfully, otherwise <c>false</c></returns>
        public static bool Load()
        {
            // A write lock is needed because m_Current may be replaced. Current and Save both
            // block until this finishes.
            SyncObject.EnterWriteLock();

            try
            {
                var file = new FileInfo(Path.Combine(GetSharedDataLocation().FullName, "Settings.xml"));
                if (file.Exists)
                {
                    using (FileStream fs = file.Open(FileMode.Open, FileAccess.Read))
                    {
                        var rdr = new XmlTextReader(fs);
                        // A DOCTYPE in the file makes the reader throw, and the error is logged
                        // below. With no resolver, no external resource is fetched.
                        rdr.DtdProcessing = DtdProcessing.Prohibit;
                        rdr.XmlResolver = null;
                        var serializer = new XmlSerializer(typeof(Settings));
                        // This checks that the root element matches Settings before any attempt to
                        // deserialize.
                        if (serializer.CanDeserialize(rdr))
                        {

                            var settings = (Settings)serializer.Deserialize(rdr);
                            if (settings != null)
                            {
                                m_Current = settings;
                                // The finally block still releases the lock on this early return.
                                return true;
                            }
                        }
                        else
                        {
                            ApplicationLog.Instance.Error("Loading failed. Invalid format.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ApplicationLog.Instance.Error($"Error: Could not read settings file from disk. Original error: {ex.Message}");
            }
            finally
            {
                SyncObject.ExitWriteLock();
            }

            // The result is false when the file is absent, has the wrong root, deserializes to
            // null or throws. m_Current is left as it was.
            return false;
        }

        /// <summary>
        /// Returns the shared data path for storing ancillary data.
        /// </summary>
        public static DirectoryInfo GetSharedDataLocation()
        {
            // For example, C:\ProgramData combined with Valmebex\<product>. The folder is created
            // when missing, so callers always get an existing directory.
            string appRoot = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string path = GetDataFolder();

            var di = new DirectoryInfo(Path.Combine(appRoot, path));
            if (!di.Exists)
            {
                Directory.CreateDirectory(di.FullName);
            }

            return di;

        }

        private static string GetDataFolder()
        {
            // This uses the entry assembly, so the folder follows the running executable, not this
            // library.
            var productAttribute = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false).FirstOrDefault() as AssemblyProductAttribute;

            string product = string.Empty;
            if (productAttribute != null && !string.IsNullOrEmpty(productAttribute.Product))
            {
                product = productAttribute.Product;
            }
            else
            {
                // This fallback applies when the product attribute is missing or empty.
                product = Assembly.GetEntryAssembly().GetName().Name;
            }

            return Path.Combine("Valmebex", product);

        }
    }
}
