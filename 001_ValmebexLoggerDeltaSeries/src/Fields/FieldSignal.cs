using System;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    /// <summary>
    /// Signal status text. The first character is R, N or '-', followed by a two-character strength
    /// that is digits, "??" or "--".
    /// </summary>
    public class FieldSignal : Field<string>, ISignalResult
    {
        private const char m_chRegistered = 'R';
        private const char m_chNotRegistered = 'N';
        private const char m_chTerminated = '-';
        private const string m_strStrengthUnknown = "??";
        private const string m_strStrengthTerminated = "--";



        /// <summary>
        /// Initializes a new instance of the FieldSignal class.  Value is set to the indicated value.
        /// </summary>
        public FieldSignal(string value)
            : base()
        {
            Value = value;
            AcceptChanges();
        }

        /// <summary>
        /// Initializes a new instance of the FieldSignal class with the Field Value set to an empty string
        /// </summary>
        public FieldSignal()
            : this(String.Empty)
        {
        }

        #region ISignalResult Members

        /// <summary>
        /// Needs a parsed value. The default empty string has no first character.
        /// </summary>
        public bool IsRegistered { get { return Value[0] == m_chRegistered; } }

        public int SignalValue
        {
            get
            {
                // Reads the two strength characters. For example, "R23" gives 23, and "N??" or
                // "---" give -1.
                string tempString = Value.Substring(1, 2);
                if (tempString != m_strStrengthUnknown && tempString != m_strStrengthTerminated)
                    return int.Parse(tempString);
                return -1;
            }
        }

        #endregion

        #region Overriden Methods

        public override string ToString()
        {
            return ToString(false);
        }

        protected override bool OnHasChanges()
        {
            return (Value != OriginalValue);
        }

        protected override string OnToString()
        {
            return (Value);
        }

        protected override bool OnParse(string strField)
        {
            bool result = false;
            // Input must have at least three characters. Characters after the third are stored but
            // not checked. "R23" is accepted and "X23" or "R" is rejected.
            if (strField.Length >= 3 && (strField[0] == m_chRegistered || strField[0] == m_chNotRegistered || strField[0] == m_chTerminated))
            {
                int temp = int.MinValue;
                string strength = strField.Substring(1, 2);
                if (strength == m_strStrengthUnknown || strength == m_strStrengthTerminated || int.TryParse(strength, out temp))
                {
                    Value = strField;
                    result = true;
                }
            }
            return (result);
        }

        #endregion

    }
}
