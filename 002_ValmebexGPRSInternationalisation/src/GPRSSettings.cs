using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.IO;
using Valmebex.GPRSInternationalisation.Properties;


namespace Valmebex.GPRSInternationalisation
{
	/// <summary>
	/// Encapsulated class containing all of the settings which may be changed on the GPRS Modem 
	/// </summary>
	public class GPRSSettings
	{
		private FrequencyBand m_Band;
		private string m_User;
		private string m_Password;
		private string m_Gateway;
		private bool m_RoamingSim;
		private bool m_ChangeFrequency;
		private bool m_ChangeFtpDetails;
		private FTPSettings m_FTPDetails;
		private bool m_IsCustomFtpServer;
		private bool m_SetPhoneAsCredentials;

		/// <summary>
		/// Frequency of the GPRS modem
		/// </summary>
		public FrequencyBand Band
		{
			get { return m_Band; }
			set { m_Band = value; }
		}

		/// <summary>
		/// FTP account username
		/// </summary>
		public string User
		{
			get { return m_User; }
			set { m_User = value; }
		}

		/// <summary>
		/// FTP account password associated with the username
		/// </summary>
		public string Password
		{
			get { return m_Password; }
			set { m_Password = value; }
		}

		/// <summary>
		/// Address of the GPRS server
		/// </summary>
		public string Gateway
		{
			get { return m_Gateway; }
			set { m_Gateway = value; }
		}

		/// <summary>
		/// GPRS card is sim or roaming sim
		/// </summary>
		[DefaultValue(false)]
		public bool IsRoamingSim
		{
			get { return m_RoamingSim; }
			set { m_RoamingSim = value; }
		}

		/// <summary>
		/// Frequency band has been changed by the user
		/// </summary>
		[XmlIgnore]
		public bool ChangeFrequency
		{
			get { return m_ChangeFrequency; }
			set { m_ChangeFrequency = value; }
		}


		/// <summary>
		/// FTP Settings have been changed by the user
		/// </summary>
		[XmlIgnore]
		public bool ChangeFtpDetails
		{
			get { return m_ChangeFtpDetails; }
			set { m_ChangeFtpDetails = value; }
		}

		/// <summary>
		/// The current ftp server will not be used
		/// </summary>
		[XmlIgnore]
		[DefaultValue(false)]
		public bool IsCustomFtpServer
		{
			get { return m_IsCustomFtpServer; }
			set { m_IsCustomFtpServer = value; }
		}

		/// <summary>
		/// Contains FTP settings if custom sending mode used
		/// </summary>
		[XmlElement(IsNullable = true)]
		public FTPSettings FTPDetails
		{
			// Outside custom FTP mode the getter returns null even when a value has been set, so
			// the details are neither serialized nor visible to CheckValues.
			get { return ModeSwitches.IsCustomFtpMode ? m_FTPDetails : null; }
			set { m_FTPDetails = value; }
		}

		/// <summary>
		/// Flag toggling whether or not to get GSM modem to set the FTP credentials to those within the sim 
		/// </summary>
		[DefaultValue(false)]
		public bool SetPhoneAsCredentials
		{
			get { return m_SetPhoneAsCredentials; }
			set { m_SetPhoneAsCredentials = value; }
		}

		/// <summary>
		/// Saves the settings to an XML file
		/// </summary>
		/// <param name="aFilename">Filename to save as</param>
		public void Save(string aFilename)
		{
			try
			{
				// FileMode.Create truncates an existing file; if serialization throws, the stream
				// is still closed, and the file may be partly written.
				using (FileStream myFileStream = new FileStream(aFilename, FileMode.Create))
				{
					XmlSerializer mySerializer = new XmlSerializer(typeof(GPRSSettings));
					mySerializer.Serialize(myFileStream, this);
				}
			}
			catch (System.Exception e)
			{
				// Errors are shown here rather than thrown, so callers cannot tell a failed save
				// from a successful one.
				MessageBox.Show(string.Format("{0} {1}", Resources.srErrorWritingFile, e.Message));
			}
		}

		/// <summary>
		/// Loads an XML file containing all the settings
		/// </summary>
		/// <param name="aFilename">Filename to load</param>
		/// <param name="currentSettings"></param>
		/// <returns></returns>
		public static GPRSSettings Load(string aFilename, GPRSSettings currentSettings)
		{
			// A fresh object is built because the serializer replaces only the fields present in
			// the file.
			GPRSSettings returnSettings = new GPRSSettings();
			try
			{
				using (FileStream myFileStream = new FileStream(aFilename, FileMode.Open))
				using (XmlReader myReader = XmlReader.Create(myFileStream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
				{
					XmlSerializer mySerializer = new XmlSerializer(typeof(GPRSSettings));
					returnSettings = (GPRSSettings)mySerializer.Deserialize(myReader);
				}

				return returnSettings;
			}
			catch (System.Exception e)
			{
				MessageBox.Show(string.Format("{0} {1}", Resources.srErrorReadFile, e.Message));
				// On any read or parse failure the caller's settings are returned unchanged, after
				// a message box.
				return currentSettings;
			}
		}

		/// <summary>
		/// All of the input for the FTP have been entered correctly
		/// </summary>
		/// <returns>Has all the FTP settings</returns>
		public bool CheckFtpParameters()
		{
			bool validInput = true;

			// When the SIM supplies the credentials, user and password are not required.
			if (!m_SetPhoneAsCredentials)
			{
				validInput = (!string.IsNullOrEmpty(m_User)) && (!string.IsNullOrEmpty(m_Password));
			}

			// The gateway is always needed, as are the credentials that the SIM does not supply.
			return validInput && (!string.IsNullOrEmpty(m_Gateway));
		}
	}
}
