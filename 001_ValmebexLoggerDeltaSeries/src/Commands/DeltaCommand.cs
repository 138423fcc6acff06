/*
 * Base for commands exchanged as text made of a send or receive prefix, the command prefix, '='
 * and comma-separated fields, e.g. "#TOT1=5,0.5". ToString builds that text and decides, from
 * field priority and CommandFormat, which fields to write. OnParse reverses it: it checks and
 * strips the prefix, splits on unescaped commas, and parses each part into the field at the same
 * position. Prefix matching ignores case throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Valmebex.Logger.DeltaSeries;
using Valmebex.Logger.DeltaSeries.Fields;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using Valmebex.Logger.DeltaSeries.Additions;

namespace Valmebex.Logger.DeltaSeries.Commands
{
	#region Delta Command

	public abstract class DeltaCommand : BaseCommand
	{
		public const string DEFAULT_SEND_PREFIX = "#";
		public const string DEFAULT_RECEIVE_PREFIX = "d";
		public const char FieldDelimeter = ',';
		public const string CommandDelimeter = "=";

		[XmlIgnore]
		public bool IsVolatile
		{
			get
			{
				return m_IsVolatile;
			}
			set
			{
				m_IsVolatile = value;
				OnPropertyChanged("IsVolatile");
			}
		}

		[XmlIgnore]
		public string SendPrefix
		{
			get;
			set;
		}

		[XmlIgnore]
		public string ReceivePrefix
		{
			get;
			set;
		}

		public string CommandPrefix
		{
			get;
			set;
		}

		public bool HasChanges
		{
			get
			{
				return HasChanged();
			}
		}

		public bool AlwaysSend
		{
			get
			{
				return HasAlwaysSend();
			}
		}

		[XmlIgnore]
		public bool IsReadOnly
		{
			get
			{
				return m_IsReadOnly;
			}
			set
			{
				m_IsReadOnly = value;
			}
		}

		private bool m_IsVolatile = true;
		private bool m_IsReadOnly;

		private Regex m_SplitRegex;

		/// <summary>
		/// A comma after an odd run of '$' is an escaped comma and stays inside its field; after an
		/// even run ("$$" is an escaped dollar) it splits the fields.
		/// </summary>
		public DeltaCommand(string strCommandPrefix, string strSendPrefix = DEFAULT_SEND_PREFIX, string strReceivePrefix = DEFAULT_RECEIVE_PREFIX)
			: base()
		{
			// Split the fields by the delimiter that's not preceded by the escape string.
			m_SplitRegex = new Regex(string.Format(@"(?<=(?:^|[^$])(?:\$\$)*){0}", FieldDelimeter));
			CommandPrefix = strCommandPrefix;
			SendPrefix = strSendPrefix;
			ReceivePrefix = strReceivePrefix;
		}

		public override string ToString()
		{
			return ToString(CommandFormat.ForceAll);
		}

		/// <summary>
		/// Every field position gets its comma even when the field is skipped, so "#X=,5" keeps 5
		/// in the second slot, and OnParse leaves empty parts untouched. ForceAll writes every
		/// field. Otherwise a read-only command writes none, and a priority matching no case falls
		/// to the last step, which writes the field unless the format is Query.
		/// </summary>
		public virtual string ToString(CommandFormat format)
		{
			StringBuilder stbCommand = new StringBuilder(SendPrefix + GetPrefix(format));
			StringBuilder stbFields = new StringBuilder();
			bool hasParameter = false;

			foreach (FieldBase field in Fields)
			{
				if (Fields.IndexOf(field) != 0)
				{
					stbFields.Append(FieldDelimeter);
				}

				if (format == CommandFormat.ForceAll)
				{
					stbFields.Append(field.ToString());
					hasParameter = true;
					continue;
				}

				if (IsReadOnly)
				{
					continue;
				}
				switch (field.Priority)
				{
					case FieldPriority.ReadOnly:
						continue;
					case FieldPriority.OnlyWhenChanged:
						if (format == CommandFormat.Query)
						{
							continue;
						}
						stbFields.Append(field.ToString(true));
						hasParameter = true;
						continue;
					case FieldPriority.Always:
						stbFields.Append(field.ToString());
						hasParameter = true;
						continue;
					case FieldPriority.AlwaysNeverQuery:
						if (format == CommandFormat.Query)
						{
							continue;
						}
						stbFields.Append(field.ToString());
						hasParameter = true;
						continue;
				}
				if (format != CommandFormat.Query)
				{
					stbFields.Append(field.ToString(format == CommandFormat.ChangesOnly));
					hasParameter = true;
				}
			}
			// If nothing was written, the commas gathered in stbFields are dropped and only the
			// prefix goes out. For example, a Query of a command whose fields are all ReadOnly
			// gives just "#PRE".
			if (hasParameter)
			{
				stbCommand.Append(CommandDelimeter);
				return stbCommand.ToString() + stbFields.ToString();
			}
			else
			{
				return stbCommand.ToString();
			}
		}

		public virtual bool VerifyResponse(string a_Data)
		{
			return StartsWith(a_Data);
		}

		/// <summary>
		/// Overridable so a subclass can send a different prefix per format; parsing still matches
		/// on CommandPrefix.
		/// </summary>
		protected virtual string GetPrefix(CommandFormat format)
		{
			return CommandPrefix;
		}

		protected override bool OnParse(string strCommand, out CommandFormatErrorReport error)
		{
			string comResponse = strCommand;
			bool success = true;
			error = new ValidCommandReport();
			if (StartsWith(comResponse))
			{
				comResponse = RemovePrefix(comResponse);
				string[] strFields = SplitFields(comResponse);
				// Parts beyond the field count are ignored, and missing parts leave later fields
				// unchanged. At the first field that fails, parsing stops and reports that field's
				// zero-based index; fields parsed before it are then rolled back by the caller's
				// RejectChanges.
				for (int i = 0, len = Math.Min(strFields.Length, Fields.Count); i < len; i++)
				{
					string strField = strFields[i];
					if (strField.Length > 0)
					{
						if (!Fields[i].Parse(EscapeSequence.ChangeFakeCommaToEscapedComma(strField)))
						{
							success = false;
							error = new InvalidParameterErrorReport(strCommand, this, i);
							break;
						}
					}
				}
			}
			else
			{
				success = false;
				error = new WrongPrefixErrorReport(strCommand, this);
			}
			return success;
		}

		/// <summary>
		/// Accepts either direction's prefix followed by CommandPrefix, ignoring case, so "dtot1=5"
		/// matches a command whose prefix is "TOT1".
		/// </summary>
		protected bool StartsWith(string strCommand)
		{
			return strCommand.StartsWith(SendPrefix + CommandPrefix, StringComparison.InvariantCultureIgnoreCase) ||
				strCommand.StartsWith(ReceivePrefix + CommandPrefix, StringComparison.InvariantCultureIgnoreCase);
			
		}

		/// <summary>
		/// Example: "a$,b,c" splits into "a$,b" and "c", while "a$$,b" splits into "a$$" and "b".
		/// </summary>
		protected string[] SplitFields(string strCommand)
		{
			return m_SplitRegex.Split(strCommand);
		}

		/// <summary>
		/// Strips the send prefix or, failing that, the receive prefix. It then strips the command
		/// prefix plus '=' when the command has fields, so "#TOT1=5,0.5" becomes "5,0.5". A command
		/// with no fields strips the bare prefix, since ToString gives it no '='.
		/// </summary>
		protected string RemovePrefix(string strCommand)
		{
			if (strCommand.StartsWith(SendPrefix, StringComparison.InvariantCultureIgnoreCase))
			{
				strCommand = strCommand.Remove(0, SendPrefix.Length);
			}
			else if (strCommand.StartsWith(ReceivePrefix, StringComparison.InvariantCultureIgnoreCase))
			{
				strCommand = strCommand.Remove(0, ReceivePrefix.Length);
			}
			string strCmdPrefix = (Fields.Count == 0) ? CommandPrefix : CommandPrefix + DeltaCommand.CommandDelimeter;

			if (strCommand.StartsWith(strCmdPrefix, StringComparison.InvariantCultureIgnoreCase))
			{
				strCommand = strCommand.Remove(0, strCmdPrefix.Length);
			}
			return strCommand;
		}

		protected virtual bool HasChanged()
		{
			foreach (FieldBase field in Fields)
			{
				if (field.IsChanged)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True when any field has a priority other than Normal.
		/// </summary>
		private bool HasAlwaysSend()
		{
			return Fields.Find(field => field.Priority != FieldPriority.Normal) != null;
		}

		/// <summary>
		/// Only the text before the first '=' is compared, ignoring case, so any send or receive
		/// prefix must already be gone: "tot1=5" matches "TOT1" but "#TOT1" does not.
		/// </summary>
		public virtual bool VerifyPrefix(string prefixToCheck)
		{
			var commandSeperatorIndex = prefixToCheck.IndexOf(DeltaCommand.CommandDelimeter, 0);
			if (commandSeperatorIndex >= 0)
			{
				prefixToCheck = prefixToCheck.Remove(commandSeperatorIndex);
			}
			return prefixToCheck.ToUpper() == CommandPrefix.ToUpper();
		}
	}

	#endregion
}
