/*
 * Two commands. TSU has a single string field that is filled from TransmitType and PhoneNumber
 * only when the command is formatted. MSG has string fields for destination and message.
 */
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{
	#region Transmit Set-up

	public class TransmitSetUp : DeltaCommand
	{
		public CommunicationMethod TransmitType
		{
			get;
			set;
		}

		public string PhoneNumber
		{
			get;
			set;
		}

		public TransmitSetUp()
			:base("TSU", "#", "d")
		{
			Fields.Add(new FieldString());
		}

		/// <summary>
		/// Sets the field first, then formats. Auto and Local throw NotSupportedException; SMS
		/// gives "sms", or "sms:" plus the phone number; FTP gives "ftp"; any other method leaves
		/// the field as it was. Parsing fills the field but not TransmitType.
		/// </summary>
		public override string ToString(CommandFormat format)
		{
			switch(TransmitType)
			{
				case CommunicationMethod.Auto:
				case CommunicationMethod.Local:
					throw new System.NotSupportedException("Communications type not supported.");
				case CommunicationMethod.SMS:
					(Fields[0] as FieldString).Value = "sms";
					if (!string.IsNullOrEmpty(PhoneNumber))
					{
						(Fields[0] as FieldString).Value += ":" + PhoneNumber;
					}
					break;
				case CommunicationMethod.FTP:
					(Fields[0] as FieldString).Value = "ftp";
					break;
			}
			return base.ToString(format);
		}
	}

	#endregion

	#region Transmit MSG

	public class TransmitMessage : DeltaCommand
	{
		public FieldString Destination
		{
			get
			{
				return (FieldString)Fields[0];
			}
		}

		public FieldString Message
		{
			get
			{
				return (FieldString)Fields[1];
			}
		}

		public TransmitMessage(string strSendPrefix, string strReceivePrefix)
			: base("MSG", strSendPrefix, strReceivePrefix)
		{
			Fields.Add(new FieldString());
			Fields.Add(new FieldString());
		}
	}

	#endregion
}
