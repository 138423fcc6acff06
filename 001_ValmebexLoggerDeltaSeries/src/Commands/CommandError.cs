/*
 * Report types for the outcome of parsing a command string. An abstract base holds the raw
 * response text and the command that rejected it. Each subclass supplies a category name and a
 * description, which the base merges with the response through a resource format string.
 * ValidCommandReport stands for success and is what parsing returns when nothing failed.
 */
namespace Valmebex.Logger.DeltaSeries.Commands
{
	public abstract class CommandFormatErrorReport : EventReport
	{
		public DeltaCommand AssociatedCommand
		{
			get;
			private set;
		}
		/// <summary>
		/// The raw command text that was being parsed, shown in the report after the description.
		/// </summary>
		private string m_Response;

		protected abstract string GetDescription();

		protected CommandFormatErrorReport(string responseCommand, DeltaCommand associatedCommand)
		{
			m_Response = responseCommand;
			AssociatedCommand = associatedCommand;
		}

		/// <summary>
		/// The description comes first and the raw response second, as the two arguments of the
		/// resource format string.
		/// </summary>
		protected override string GenerateReportString()
		{
			return string.Format(Resources.String_CommandFormatError_AdditionalInfo,
				GetDescription(), m_Response);
		}
	}

	public class ValidCommandReport : CommandFormatErrorReport
	{
		/// <summary>
		/// Has neither a response nor a command. It also overrides GenerateReportString, so the
		/// null values never reach the base formatting.
		/// </summary>
		public ValidCommandReport() : base(null, null)
		{
		}

		protected override string GetCategoryName()
		{
			return "<NO ERROR>";
		}

		protected override string GetDescription()
		{
			return "";
		}

		protected override string GenerateReportString()
		{
			return "<NO ERROR>";
		}
	}

	public class ParameterCountErrorReport : CommandFormatErrorReport
	{
		public int NumberReceived
		{
			get
			{
				return m_NumReceived;
			}
		}
		private int m_NumReceived;

		public int NumberExpected
		{
			get
			{
				return m_NumExpected;
			}
		}
		private int m_NumExpected;

		public ParameterCountErrorReport(string responseCommand, DeltaCommand associatedCommand, int numReceived, int numExpected)
			: base(responseCommand, associatedCommand)
		{
			m_NumExpected = numExpected;
			m_NumReceived = numReceived;
		}

		/// <summary>
		/// Reads CommandPrefix from the associated command, so this report needs a non-null command
		/// by the time its description is built.
		/// </summary>
		protected override string GetDescription()
		{
			return string.Format(Resources.String_ErrorDesc_ParameterCountInvalid,
				AssociatedCommand.CommandPrefix, m_NumExpected, m_NumReceived);
		}

		protected override string GetCategoryName()
		{
			return Resources.String_ErrorType_ParameterCountInvalid;
		}
	}

	public class InvalidParameterErrorReport : CommandFormatErrorReport
	{
		public int ParameterIndex
		{
			get
			{
				return m_ParameterIndex;
			}
		}
		private int m_ParameterIndex;

		/// <summary>
		/// parameterIndex is the zero-based position among the command's fields, as OnParse passes
		/// its loop index; for example, a bad second field gives 1.
		/// </summary>
		public InvalidParameterErrorReport(string responseCommand, DeltaCommand associatedCommand, int parameterIndex)
			: base(responseCommand, associatedCommand)
		{
			m_ParameterIndex = parameterIndex;
		}

		protected override string GetDescription()
		{
			return string.Format(Resources.String_ErrorDesc_InvalidParameter, m_ParameterIndex);
		}

		protected override string GetCategoryName()
		{
			return Resources.String_ErrorType_InvalidParameter;
		}
	}

	public class WrongPrefixErrorReport : CommandFormatErrorReport
	{
		public WrongPrefixErrorReport(string responseCommand, DeltaCommand associatedCommand)
			: base(responseCommand, associatedCommand)
		{
		}

		protected override string GetDescription()
		{
			return Resources.String_ErrorDesc_WrongPrefix;
		}

		protected override string GetCategoryName()
		{
			return Resources.String_ErrorType_WrongPrefix;
		}
	}

	public class InvalidFormatErrorReport : CommandFormatErrorReport
	{
		public InvalidFormatErrorReport(string responseCommand, DeltaCommand associatedCommand)
			: base(responseCommand, associatedCommand)
		{
		}

		protected override string GetDescription()
		{
			// Like the parameter-count report, this needs a non-null associated command to read
			// its prefix.
			return string.Format(Resources.String_ErrorDesc_CommandFormat, AssociatedCommand.CommandPrefix);
		}

		protected override string GetCategoryName()
		{
			return Resources.String_ErrorType_CommandFormat;
		}
	}
}
