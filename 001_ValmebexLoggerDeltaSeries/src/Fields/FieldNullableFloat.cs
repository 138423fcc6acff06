/*
 * Holds an optional float, where "N" in the text stands for no value. Numbers are formatted and
 * parsed with the logger's shared number format rather than the current culture. Each constructor
 * sets its starting value and then accepts it, so a new field reports no changes.
 */
using System;
using System.Globalization;
using DalleRex.CommonLib;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    public class FieldNullableFloat : Field<float?>
    {
        #region Construction

        public FieldNullableFloat(float? value)
        {
            this.Value = value;
            AcceptChanges();
        }

        public FieldNullableFloat(float? value, FieldValidationCallback validationCallback)
            : base(validationCallback)
        {
            this.Value = value;
            AcceptChanges();
        }

        /// <summary>
        /// The parameterless constructor starts at 0, whereas the one that takes only a validation
        /// callback starts at null.
        /// </summary>
        public FieldNullableFloat()
            : this(0)
        {
        }

        public FieldNullableFloat(FieldValidationCallback validationCallback)
            : this(null, validationCallback)
        {
        }

        #endregion

        #region Properties

        public new float? Value
        {
            get { return base.Value; }
            set { base.Value = value; }
        }

        public new float? OriginalValue
        {
            get { return base.OriginalValue; }
        }

        #endregion

        #region Overriden protected methods

        protected override bool OnHasChanges()
        {
            return Value != OriginalValue;
        }

        protected override string OnToString()
        {
            // A null value is written as "N", which OnParse reads back as null.
            if (!Value.HasValue)
                return "N";

            return Value.Value.ToString(LoggerCulture.Instance.NumberFormat);
        }

        protected override bool OnParse(string strField)
        {
            bool blnResult = false;

            float value = Single.MinValue;
            if (strField == "N")
            {
                this.Value = null;
                blnResult = true;
            }
            else if (float.TryParse(strField, NumberStyles.Float, LoggerCulture.Instance.NumberFormat, out value))
            {
                this.Value = value;
                blnResult = true;
            }
            else
            {
                // On failure Value keeps its previous value and the method returns false; the
                // message goes only to the console.
                Console.WriteLine("Failed to parse : " + strField + " to a Float!");
            }
            return blnResult;
        }

        #endregion
    }
}
