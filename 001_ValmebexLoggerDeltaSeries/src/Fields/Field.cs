using System;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    /// <summary>
    /// Typed view over FieldBase. Values are stored as object in the base and cast back to T on
    /// every read.
    /// </summary>
    public abstract class Field<T> : FieldBase
    {

        public Field() : base() { }
        public Field(FieldValidationCallback validationCallback)
            : base(validationCallback)
        {

        }
        public T Value
        {
            get
            {
                // For a non-nullable T, an unset base value reads as default(T) instead of failing
                // the unboxing cast. For example, a Field<int> that was never assigned returns 0.
                if (!IsTypeNullable() && base.Value == null)
                {
                    return default(T);
                }
                return (T)(base.Value);
            }

            set
            {
                base.Value = value;
            }
        }
        public T OriginalValue
        {
            get
            {
                if (!IsTypeNullable() && base.OriginalValue == null)
                {
                    return default(T);
                }
                return ((T)(base.OriginalValue));
            }
        }

        /// <summary>
        /// True for Nullable&lt;&gt; and reference types. False for enums, primitives and other
        /// structs.
        /// </summary>
        private bool IsTypeNullable()
        {
            Type type = typeof(T);

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                return true;
            }
            if (type.IsEnum)
            {
                return false;
            }
            if (type.IsPrimitive)
            {
                return false;
            }
            if (type.IsValueType)
            {
                return false;
            }

            return true;

        }

        /// <summary>
        /// These delegates and events hide the object-typed ones in FieldBase. Subscribers to the
        /// base events, such as FieldCollection, still receive object-typed arguments.
        /// </summary>
        public new delegate void ValueChangedDelegate(object sender, ValueChangedEventsArgs<T> e);
        public new delegate void ValueChangingDelegate(object sender, ValueChangingEventsArgs<T> e);

        public new event ValueChangingDelegate ValueChanging;
        public new event ValueChangedDelegate ValueChanged;

        /// <summary>
        /// Reports a change when exactly one side is null, or when both are set and Equals returns
        /// false.
        /// </summary>
        protected override bool OnHasChanges()
        {
            if ((Value == null) ^ (OriginalValue == null))
                return true;
            if (Value != null && OriginalValue != null)
            {
                return (!Value.Equals(OriginalValue));
            }
            return false;
        }

        protected override void OnValueChanged(object newValue, object oldValue, bool isParsing)
        {


            ValueChangedEventsArgs<T> e = new ValueChangedEventsArgs<T>(this, oldValue, newValue, isParsing);

            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        /// <summary>
        /// A handler vetoes the change by clearing AllowChange. FieldBase requires both this typed
        /// event and its own object-typed event to allow the change.
        /// </summary>
        protected override bool OnValueChanging(object newValue, object oldValue, bool isParsing)
        {
            ValueChangingEventsArgs<T> args = new ValueChangingEventsArgs<T>(this, oldValue, newValue, isParsing);
            if (ValueChanging != null)
                ValueChanging(this, args);

            return args.AllowChange;
        }

        /// <summary>
        /// Flag to get the original value or the current value of the Field instance
        /// </summary>
        /// <param name="getOriginalValue"></param>
        /// <returns></returns>
        public T GetValue(bool getOriginalValue)
        {
            if (!getOriginalValue)
                return Value;
            return OriginalValue;
        }

        /// <summary>
        /// Returns the value of the Pop
        /// </summary>
        /// <returns></returns>
        public new T PopBackup()
        {
            return ((T)(base.PopBackup()));
        }

        /// <summary>
        /// Adds the current value to the backup stack and returns the added value.
        /// </summary>
        /// <returns></returns>
        public new T PushBackup()
        {
            return ((T)(base.PushBackup()));
        }

        /// <summary>
        /// Attempts to Pop the Backup. If successful, result will contain the value. If Pop fails, the result will contain the default of T (null for a nullable T).
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public new bool TryPopBackup(out T result)
        {
            object tempResult;
            bool bSuccess = base.TryPopBackup(out tempResult);

            result = bSuccess ? ((T)(tempResult)) : default(T);

            return bSuccess;
        }
    }
}
