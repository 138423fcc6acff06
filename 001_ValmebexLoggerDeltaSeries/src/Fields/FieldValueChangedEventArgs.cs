/*
 * Carries a field with its new and old values for FieldCollection's FieldValueChanged event; the
 * constructor takes the new value before the old.
 */
using System;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    public class FieldValueChangedEventArgs : EventArgs
    {
        public FieldBase ChangedField { get; private set; }
        public object NewValue { get; private set; }
        public object OldValue { get; private set; }
        public FieldValueChangedEventArgs(FieldBase changedField, object newValue, object oldValue)
        {
            ChangedField = changedField;
            NewValue = newValue;
            OldValue = oldValue;
        }
    }
}
