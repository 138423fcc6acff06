using System;
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    /// <summary>
    /// When the modem may transfer by FTP, and its daily standby window: start, end and one flag
    /// for each day of the week.
    /// </summary>
    public class ModemPowerSchedule : DeltaCommand
    {
        public ModemPowerSchedule(string strSendPrefix, string strReceivePrefix)
            : base("MPS", strSendPrefix, strReceivePrefix)
        {
            Fields.Add(new FieldFlag());
            Fields.Add(new FieldDateTime(FieldDateTime.DisplayType.ShortTime));
            Fields.Add(new FieldDateTime(FieldDateTime.DisplayType.ShortTime));
            Fields.Add(new FieldMultiFlag(7));
        }

        public FieldFlag IsFTPEnabled { get { return (FieldFlag)Fields[0]; } }
        public FieldDateTime StandbyWindowStart { get { return (FieldDateTime)Fields[1]; } }
        public FieldDateTime StandbyWindowEnd { get { return (FieldDateTime)Fields[2]; } }
        public FieldMultiFlag StandbyWindowDayFlags { get { return (FieldMultiFlag)Fields[3]; } }
    }

    /// <summary>
    /// The modem's frequency band (-1 leaves it as it is) and the credentials of its GPRS account.
    /// </summary>
    public class ModemConfig : DeltaCommand
    {
        public ModemConfig(string strSendPrefix, string strReceivePrefix, bool isEseyeGateway)
            : base("MCFG", strSendPrefix, strReceivePrefix)
        {
            IsEseyeGateway = isEseyeGateway;
            Fields.Add(new FieldInt32());
            Fields.Add(new FieldString());
            Fields.Add(new FieldPassword());
        }

        /// <summary> Whether the settings are for an "eseye" gateway. </summary>
        public bool IsEseyeGateway { get; private set; }

        public FieldInt32 Band { get { return (FieldInt32)Fields[0]; } }
        public FieldString UserId { get { return (FieldString)Fields[1]; } }
        public FieldPassword Pswd { get { return (FieldPassword)Fields[2]; } }
    }

    /// <summary>
    /// The access point (gateway) the modem uses once registered.
    /// </summary>
    public class PostReg : DeltaCommand
    {
        public PostReg(string strSendPrefix, string strReceivePrefix)
            : base("PREG", strSendPrefix, strReceivePrefix)
        {
            Fields.Add(new FieldString());
        }

        public FieldString Gateway { get { return (FieldString)Fields[0]; } }
    }

    /// <summary>
    /// Whether the logger's SIM roams between networks.
    /// </summary>
    public class RoamingMode : DeltaCommand
    {
        public RoamingMode()
            : base("ROAM")
        {
            Fields.Add(new FieldFlag());
        }

        public FieldFlag RoumingModeFlag { get { return (FieldFlag)Fields[0]; } }
    }

    /// <summary>
    /// A preferred operator entry of the modem, such as "AT+CPOL=1,2,23410": index, format and
    /// operator. It is written back as it was read, to be added to the modem's start-up commands.
    /// </summary>
    public class PreferredOperator : DeltaCommand
    {
        public PreferredOperator()
            : base("AT+CPOL", "", "")
        {
            Fields.Add(new FieldUInt16());
            Fields.Add(new FieldUInt8());
            Fields.Add(new FieldString());
        }

        public FieldUInt16 Index { get { return (FieldUInt16)Fields[0]; } }
        public FieldUInt8 Format { get { return (FieldUInt8)Fields[1]; } }
        public FieldString Operator { get { return (FieldString)Fields[2]; } }
    }

    /// <summary>
    /// A line that the modem itself reports, such as "+CREG: 0,1": the prefix, a colon, then the
    /// values.
    /// </summary>
    public abstract class ModemResultCode : DeltaCommand
    {
        protected ModemResultCode(string strCommandPrefix)
            : base(strCommandPrefix, "", "")
        {
        }

        protected abstract bool ParseValues(string values);

        protected override bool OnParse(string strCommand, out CommandFormatErrorReport error)
        {
            error = new ValidCommandReport();
            string prefix = CommandPrefix + ":";
            if (!strCommand.StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase))
            {
                error = new WrongPrefixErrorReport(strCommand, this);
                return false;
            }
            if (!ParseValues(strCommand.Substring(prefix.Length).Trim()))
            {
                error = new InvalidParameterErrorReport(strCommand, this, 0);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// The modem's network registration: "+CREG: &lt;stat&gt;" when reported by itself, or
    /// "+CREG: &lt;n&gt;,&lt;stat&gt;" in answer to a query.
    /// </summary>
    public class NetworkRegistrationReport : ModemResultCode
    {
        public NetworkRegistrationReport()
            : base("+CREG")
        {
            Fields.Add(new FieldUInt8());
        }

        public FieldUInt8 Status { get { return (FieldUInt8)Fields[0]; } }

        /// <summary> Registered on the home network (1) or roaming (5). </summary>
        public bool IsRegistered { get { return Status.Value == 1 || Status.Value == 5; } }

        protected override bool ParseValues(string values)
        {
            string[] split = values.Split(',');
            return Status.Parse(split[split.Length > 1 ? 1 : 0].Trim());
        }
    }

    /// <summary>
    /// A modem error: "+CME ERROR: &lt;text&gt;".
    /// </summary>
    public class MEErrorResultCode : ModemResultCode
    {
        public MEErrorResultCode()
            : base("+CME ERROR")
        {
            Fields.Add(new FieldString());
        }

        public FieldString Message { get { return (FieldString)Fields[0]; } }

        protected override bool ParseValues(string values)
        {
            return Message.Parse(values);
        }
    }
}
