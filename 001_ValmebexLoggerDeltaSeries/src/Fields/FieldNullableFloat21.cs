/*
 * Holds an optional Float21 value that is read and written either as hex characters or as ASCII
 * characters. Float21DataType selects the form once, at construction.
 */
using System.Collections.Generic;
using DalleRex.CommonLib;
using Valmebex.Logger.DeltaSeries.Additions;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    public class FieldNullableFloat21 : Field<Float21?>
    {
        #region Construction

        /// <summary>
        /// This constructor leaves m_InputCharacterType at its default, the enum value 0.
        /// </summary>
        public FieldNullableFloat21()
            : base() { }

        public FieldNullableFloat21(Float21DataType inputCharacterType)
        {
            m_InputCharacterType = inputCharacterType;
        }

        #endregion
        #region Properties

        public new Float21? Value
        {
            get { return base.Value; }
            set { base.Value = value; }
        }

        public new Float21? OriginalValue
        {
            get { return base.OriginalValue; }
        }

        #endregion

        #region Variables

        Float21DataType m_InputCharacterType;

        #endregion

        #region Overriden protected methods

        protected override bool OnParse(string strField)
        {
            try
            {
                // Any exception from the Float21 conversion fails the parse and leaves Value as it
                // was. An input type that matches neither case leaves Value unchanged but still
                // returns true.
                switch (m_InputCharacterType)
                {
                    case Float21DataType.HexCharacters:
                        this.Value = Float21.FromHex(strField);
                        break;
                    case Float21DataType.ASCIICharacter:
                        this.Value = Float21.FromASCII(strField);
                        break;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        protected override string OnToString()
        {
            if (this.Value.HasValue)
            {
                // Formatting falls back to ASCII for every type except hex, whereas parsing
                // handles only the two named types.
                switch (m_InputCharacterType)
                {
                    case Float21DataType.HexCharacters:
                        return this.Value.Value.ToString(Float21DataType.HexCharacters);
                    default:
                        return this.Value.Value.ToString(Float21DataType.ASCIICharacter);
                }
            }
            // No value is written as an empty string, not as a placeholder like the "N" used by
            // FieldNullableFloat.
            return string.Empty;
        }

        protected override bool OnHasChanges()
        {
            return Value != OriginalValue;
        }


        #endregion
    }
}
