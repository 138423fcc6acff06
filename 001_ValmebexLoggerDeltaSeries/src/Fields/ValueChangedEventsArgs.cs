using System;
using System.Linq;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    /// <summary>
    /// Derives from EventArgs to name the field 'OldValue' and add a new property for Field.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ValueChangedEventsArgs<T> : EventArgs
    {
        public T OldValue { get; private set; }
        public T NewValue { get; private set; }
        public FieldBase Field { get; private set; }

        /// <summary>
        /// States whether this Event is from Parsing.
        /// </summary>
        public bool IsParsing { get; private set; }

        public ValueChangedEventsArgs(FieldBase sender, object oldValue, object newValue, bool isParsing)
        {
            IsParsing = isParsing;

            Type castType = typeof(T);
            // Reference types and Nullable<> accept a null cast.
            bool isTypeNullable = !castType.IsValueType;
            if (castType.IsGenericType && castType.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
            {
                isTypeNullable = true;
            }


            // For other value types, a null value leaves the property at default(T) instead of
            // throwing. For example, the first set of a Field<int> from null reports OldValue 0.
            if (oldValue != null || isTypeNullable)
                OldValue = (T)oldValue;
            if (newValue != null || isTypeNullable)
                NewValue = (T)newValue;
            this.Field = sender;

        }
    }
}
