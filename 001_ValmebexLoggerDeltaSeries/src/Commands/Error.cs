/*
 * Models the ERROR reply as a DeltaCommand with three positional fields: an error code at index 0,
 * the prefix text at 1 and a 16-bit character number at 2. Typed properties read them by casting
 * Fields by index, and AssociatedCommand can only be set inside the assembly.
 */
using Valmebex.Logger.DeltaSeries.Fields;
namespace Valmebex.Logger.DeltaSeries.Commands 
{
    public class Error : DeltaCommand
    {
        private string m_AssociatedCommand = "";

        public string AssociatedCommand
        {
            get
            {
                return m_AssociatedCommand; 
            }
            internal set
            {
                m_AssociatedCommand = value;
            }
        }
        public FieldErrorCode ErrorType { get { return (FieldErrorCode)Fields[0]; } }
        public FieldString ErrorPrefix { get { return (FieldString)Fields[1]; } }
        public FieldInt16 CharacterNumber { get { return (FieldInt16)Fields[2]; } }
        public Error(string strSendPrefix, string strReceivePrefix): base("ERROR", strSendPrefix, strReceivePrefix)
        {
            Fields.Add(new FieldErrorCode());
            Fields.Add(new FieldString());
            Fields.Add(new FieldInt16());

                
        }

        protected override bool OnParse(string strCommand, out CommandFormatErrorReport error) 
        {
            bool parsed = base.OnParse(strCommand, out error);
            // A reply with no prefix text leaves ErrorPrefix null after the base parse. It becomes
            // an empty string so readers need no null check, and the parse result passes through
            // unchanged.
            if (ErrorPrefix.Value == null)
            {
                ErrorPrefix.Value = "";
            }
            return parsed;
        }
    }
}
