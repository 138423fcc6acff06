/*
 * Command whose prefix carries a number, e.g. "TOT" and 3 give "TOT3". Setting Number rebuilds
 * CommandPrefix from the stored base prefix.
 */
using Valmebex.Logger.DeltaSeries;
using Valmebex.Logger.DeltaSeries.Fields;
using System.Xml.Serialization;

namespace Valmebex.Logger.DeltaSeries.Commands
{
	#region Numbered Command

	public abstract class NumberedCommand : DeltaCommand
	{
		private string m_Prefix = string.Empty;
		private int m_CommandNumber;

		[XmlAttribute]
		public int Number
		{
			get
			{
				return m_CommandNumber;
			}
			set
			{
				m_CommandNumber = value;
				CommandPrefix = CompilePrefix(m_Prefix, m_CommandNumber);
			}
		}

		public NumberedCommand(string commandPrefix, int number)
			: base(NumberedCommand.CompilePrefix(commandPrefix, number), "#", "d")
		{
			m_Prefix = commandPrefix;
			m_CommandNumber = number;
		}

		/// <summary>
		/// Starts with number 0, so the prefix is, for example, "TOT0" until Number is set.
		/// </summary>
		public NumberedCommand(string commandPrefix)
			: base(NumberedCommand.CompilePrefix(commandPrefix, 0), "#", "d")
		{
			m_Prefix = commandPrefix;
		}

		/// <summary>
		/// The prefix "DSC" is returned unchanged, so for it every number yields the same prefix.
		/// </summary>
		private static string CompilePrefix(string commandPrefix, int number)
		{
			if (commandPrefix == "DSC")
			{
				return commandPrefix;
			}
			else
			{
				return commandPrefix + number.ToString();
			}
		}
	}

	#endregion
}
