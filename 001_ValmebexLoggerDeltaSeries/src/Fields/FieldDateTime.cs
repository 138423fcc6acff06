/*
 * Holds a DateTime that is written and parsed as text in one of four fixed layouts, chosen by the
 * DisplayType given at construction. Each constructor sets Value and then calls AcceptChanges, so
 * a new field reports no changes. Output uses the logger culture's date format, while parsing uses
 * the invariant culture.
 */
using System;
using System.Globalization;
using DalleRex.CommonLib;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    public class FieldDateTime : Field<DateTime>
    {
        public enum DisplayType
        {
            DateSlashed,
            Date,
            ShortTime,
            LongTime,
        }

        DisplayType m_DisplayType;

        public FieldDateTime(DateTime value, DisplayType display)
        {
            this.m_DisplayType = display;
            Value = value;
            AcceptChanges();
        }

        public FieldDateTime(DateTime value, DisplayType display, FieldValidationCallback validationCallback)
            : base(validationCallback)
        {
            this.m_DisplayType = display;
            Value = value;
            AcceptChanges();
        }

        public FieldDateTime()
            : this(DateTime.MinValue, DisplayType.Date)
        {

        }

        public FieldDateTime(DisplayType display)
            : this(DateTime.MinValue, display)
        {

        }

        private string GetDateFormat()
        {
            // A DisplayType outside the four cases matches no case and leaves this empty format
            // string.
            string result = "";

            switch (m_DisplayType)
            {
                case DisplayType.DateSlashed:
                    result = "dd/MM/yy";
                    break;
                case DisplayType.Date:
                    result = "ddMMyy";
                    break;
                case DisplayType.LongTime:
                    result = "HH:mm:ss";
                    break;
                case DisplayType.ShortTime:
                    result = "HH:mm";
                    break;
            }

            return result;
        }

        #region Protected overloads
        protected override bool OnHasChanges()
        {
            // When this flag is true, the field always counts as changed, and OnToString writes
            // the current clock time instead of Value.
            if (m_AlwaysReturnCurrentTime)
                return true;
            return base.OnHasChanges();
        }

        bool m_AlwaysReturnCurrentTime = false;
        protected override string OnToString()
        {
            string result = string.Empty;

            if (m_AlwaysReturnCurrentTime)
                result = DateTime.Now.ToString(GetDateFormat(), (LoggerCulture.Instance.DateTimeFormat));
            else
                result = Value.ToString(GetDateFormat(), (LoggerCulture.Instance.DateTimeFormat));
            return result;
        }

        protected override bool OnParse(string strField)
        {
            DateTime buffer = DateTime.MinValue;
            bool isValidFormat = false;
            // On failure Value keeps its old contents and false is returned. With Date, "050324"
            // parses to 5 March 2024.
            if (DateTime.TryParseExact(strField, GetDateFormat(), CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out buffer))
            {
                isValidFormat = true;
                // A two-digit year the calendar places before 2000 is moved forward a century, so
                // "99" read as 1999 becomes 2099.
                if (buffer.Year < 2000)
                {
                    buffer = buffer.AddYears(100);
                }

                Value = buffer;
            }
            return (isValidFormat);
        }

        #endregion
    }
}
