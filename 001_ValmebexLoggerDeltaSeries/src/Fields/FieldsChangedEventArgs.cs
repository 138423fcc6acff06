/*
 * Names the field added (NewField) or removed (OldField); FieldCollection leaves the other one
 * null.
 */
using System;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    public class FieldsChangedEventArgs : EventArgs
    {
        public FieldBase NewField { get; private set; }
        public FieldBase OldField { get; private set; }
        public FieldsChangedEventArgs(FieldBase newField, FieldBase oldField)
        {
            NewField = newField;
            OldField = oldField;
        }
    }
}
