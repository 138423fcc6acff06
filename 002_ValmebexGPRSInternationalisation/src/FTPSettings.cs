using System;

namespace Valmebex.GPRSInternationalisation
{
	/// <summary>
	/// Class contains all information related to ftp to be used by both backend and front end
	/// </summary>
	[Serializable()]
	public class FTPSettings
	{
		private string m_ServerAddress;
		private string m_Username;
		private string m_Password;
		private bool m_PassiveFlag;

		/// <summary>
		/// FTP server address without the ftp# part
		/// </summary>
		public string ServerAddress
		{
			get { return m_ServerAddress; }
			set { m_ServerAddress = value; }
		}

		/// <summary>
		/// Username of an FTP account on the server
		/// </summary>
		public string Username
		{
			get { return m_Username; }
			set { m_Username = value; }
		}

		/// <summary>
		/// Password associated with the username of an account on a server
		/// </summary>
		public string Password
		{
			get { return m_Password; }
			set { m_Password = value; }
		}

		/// <summary>
		/// Flag toggling active / passive mode
		/// </summary>
		public bool PassiveFlag
		{
			get { return m_PassiveFlag; }
			set { m_PassiveFlag = value; }
		}

		/// <summary>
		/// Checker to determine whether or not the created settings have useable information
		/// </summary>
		/// <returns>Whether or not the information is valid</returns>
		internal bool IsValidInput()
		{
			// A server address is needed; the username and password may be left empty.
			return !string.IsNullOrEmpty(m_ServerAddress);
		}
	}
}
