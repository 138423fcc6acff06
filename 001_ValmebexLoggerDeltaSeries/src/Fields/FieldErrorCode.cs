/*
 * Holds an error code received as a decimal number. It starts at COMMAND_TOO_LONG and accepts that
 * as its original value. It therefore counts as changed only once a different code is set or
 * parsed.
 */
using System;
using DalleRex.CommonData;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    public class FieldErrorCode : Field<ErrorCode>
    {
        #region Construction

        public FieldErrorCode()
        {
            this.Value = ErrorCode.COMMAND_TOO_LONG;
            AcceptChanges();
        }

        #endregion

        #region Properties

        public new ErrorCode Value
        {
            get { return base.Value; }
            set { base.Value = value; }
        }

        public new ErrorCode OriginalValue
        {
            get { return base.OriginalValue; }
        }

        #endregion

        #region Overriden protected methods

        protected override bool OnHasChanges()
        {
            return Value != OriginalValue;
        }

        protected override bool OnParse(string strField)
        {
            bool blnParsed = false;

            int intValue = 0;

            // Non-numeric text returns false without touching Value.
            if (int.TryParse(strField, out intValue))
            {
                // Accepts only the values that name an error code.
                if (!Enum.IsDefined(typeof(ErrorCode), intValue))
                    return blnParsed;

                this.Value = (ErrorCode)intValue;

                blnParsed = true;

                return blnParsed;
            }

            return blnParsed;
        }

        protected override string OnToString()
        {
            // Writes the enum member's name rather than its number. It does so only when the code
            // differs from the accepted original; otherwise the field text is empty.
            if (IsChanged)
                return this.Value.ToString();

            return "";
        }

        #endregion
    }
}
