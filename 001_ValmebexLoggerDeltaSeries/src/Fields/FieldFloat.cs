using System;
using System.Globalization;
using DalleRex.CommonLib;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    /// <summary>
    /// Represents a Float field object.
    /// </summary>
    public class FieldFloat : Field<float>
    {

        /// <summary>
        /// Initializes a new instance of the FieldFloat class.  Value is set to the indicated value.
        /// </summary>
        public FieldFloat(float value)
        {
            // Constructors set the value and then accept it, so a new field starts unchanged.
            Value = value;
            AcceptChanges();
        }

        public FieldFloat(float value, FieldValidationCallback validationCallback)
            : base(validationCallback)
        {
            Value = value;
            AcceptChanges();
        }

        /// <summary>
        /// Initializes a new instance of the FieldFloat class with an underlying value of zero.
        /// </summary>
        public FieldFloat()
            : this(0.0F)
        {
        }

        /// <summary>
        /// This overload starts at float.MinValue. The parameterless constructor starts at 0.
        /// </summary>
        public FieldFloat(FieldValidationCallback validationCallback)
            : this(float.MinValue, validationCallback)
        {

        }

        #region Properties

        public new float Value
        {
            get
            {
                // Every constructor assigns a value, so the unboxing cast has a float to read.
                return ((float)base.Value);
            }
            set
            {
                base.Value = value;
            }
        }

        /// <summary>
        /// Gets the OriginalValue for the current instance.
        /// </summary>
        public new float OriginalValue
        {
            get
            {
                return ((float)base.OriginalValue);
            }
        }
        #endregion

        #region Overloaded Methods

        protected override bool OnHasChanges()
        {
            // Exact comparison: any difference counts, and a NaN value always reports changed.
            return (Value != OriginalValue);
        }

        protected override string OnToString()
        {
            return (Value.ToString(LoggerCulture.Instance.NumberFormat));
        }

        /// <summary>
        /// Converts a string to a float value.
        /// </summary>
        /// <param name="strField"></param>
        /// <returns></returns>
        protected override bool OnParse(string strField)
        {
            bool result = false;
            float floatValue = float.MinValue;

            // The Float style allows white space, a sign, a decimal point and an exponent, but no
            // thousands separators.
            if (float.TryParse(strField, NumberStyles.Float, LoggerCulture.Instance.NumberFormat, out floatValue))
            {
                Value = floatValue;
                result = true;
            }
            else
            {
                // On failure, Value is left unchanged.
                Console.WriteLine("Failed to parse : " + strField + " to a Float!");
            }

            return (result);
        }

        #endregion

    }
}
