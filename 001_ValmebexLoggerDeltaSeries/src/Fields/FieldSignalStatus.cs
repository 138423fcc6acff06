/*
 * Holds a signal status whose enum values are character codes. It is written as that one
 * character, parsed from the first character of the field, and starts as Finished.
 */
namespace Valmebex.Logger.DeltaSeries.Fields
{
    public class FieldSignalStatus : Field<SignalStatus>
    {
        #region Construction

        public FieldSignalStatus()
        {
            this.Value = SignalStatus.Finished;
            AcceptChanges();
        }

        #endregion

        #region Overriden protected methods

        protected override string OnToString()
        {
            return ((char)Value).ToString();
        }

        protected override bool OnParse(string strField)
        {
            bool blnResult = true;

            try
            {
                // Empty or null text throws, and the throw is caught as a failed parse. Characters
                // after the first are ignored, and any character is cast whether or not it names a
                // member.
                Value = (SignalStatus)strField[0];
            }
            catch
            {
                blnResult = false;
            }

            return blnResult;
        }

        #endregion
    }
}
