/*
 * Holds a System.Version parsed from text such as "1.2.3". Text that Version rejects returns false
 * and keeps the previous value.
 */
using System;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    public class FieldVersion : Field<Version>
    {
        #region Override methods

        protected override string OnToString()
        {
            return Value.ToString();
        }

        protected override bool OnParse(string strField)
        {
            try
            {
                this.Value = new Version(strField);

                return true;
            }
            catch
            {

            }
            return false;
        }

        #endregion
    }
}
