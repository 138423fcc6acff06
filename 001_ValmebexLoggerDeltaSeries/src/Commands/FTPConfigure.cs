/*
 * Holds FTP settings under the "FTPC" prefix: server URL, username, a password field and a passive
 * flag that starts true. All four are positional in Fields, and the command is marked
 * non-volatile.
 */
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class FTPConfigure : DeltaCommand
    {

        public FTPConfigure(string strSendPrefix, string strReceivePrefix) : base("FTPC", strSendPrefix, strReceivePrefix) 
        { 
            this.Fields.Add(new FieldString());
            this.Fields.Add(new FieldString());
            this.Fields.Add(new FieldPassword());
            this.Fields.Add(new FieldFlag(true));
            this.Password.Priority = FieldPriority.OnlyWhenChanged;
            this.IsVolatile = false;
        }

        public FieldString FTPServerUrl { get { return (FieldString)Fields[0]; } }
        public FieldString Username { get { return (FieldString)Fields[1]; } }
        public FieldPassword Password { get { return (FieldPassword)Fields[2]; } }
        public FieldFlag PassiveFlag { get { return (FieldFlag)Fields[3]; } }

        protected override bool OnParse(string strCommand, out CommandFormatErrorReport error)
        {
            bool result = base.OnParse(strCommand, out error);
            // This runs after every parse, whether it succeeded or not. A password set for sending
            // must therefore be set again once any reply has been parsed.
            Password.Value = null; //dont keep password loaded
            return result;
        }
        
    }
}
