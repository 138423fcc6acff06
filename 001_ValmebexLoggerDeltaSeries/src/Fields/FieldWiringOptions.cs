/*
 * Holds a wiring option stored as a character's code. The first character of the text is parsed
 * and any further characters are ignored. Null or empty text returns false.
 */
using System;

namespace Valmebex.Logger.DeltaSeries.Fields
{
        public class FieldWiringOptions : Field<WiringOptions>
        {
            #region Overrides

            protected override bool OnParse(string strField)
            {
                if (!String.IsNullOrEmpty(strField))
                {
                    char wires = strField[0];
                    this.Value = (WiringOptions)wires;
                    return true;
                }
                return false;
            }

            protected override string OnToString()
            {
                return ((char)Value).ToString();
            }
            #endregion
        }
}
