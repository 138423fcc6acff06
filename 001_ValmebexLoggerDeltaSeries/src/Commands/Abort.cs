/*
 * Defines the ABORT command. It adds no fields of its own, and its send and receive prefixes
 * default to "#" and "d". Parsing and formatting are left entirely to the DeltaCommand base.
 */
namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class Abort : DeltaCommand
    {
        #region Construction

        public Abort(string strSendPrefix = "#", string strReceivePrefix = "d")
            : base("ABORT", strSendPrefix, strReceivePrefix)
        {
        }

        #endregion

        #region Overrides

        protected override bool OnParse(string strCommand, out CommandFormatErrorReport error)
        {
            return base.OnParse(strCommand, out error);
        }

        public override string ToString(CommandFormat format)
        {
            return base.ToString(format);
        }

        #endregion
    }
}
