using System;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    /// <summary>
    /// Extends EventArgs to Allow or Cancel the event.  
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ValueChangingEventsArgs<T> : ValueChangedEventsArgs<T>
    {
        /// <summary>
        /// Get or Set whether this particular change event sequence be canceled.
        /// </summary>
        public bool AllowChange { get; set; }

        public ValueChangingEventsArgs(FieldBase sender, object oldValue, object newValue, bool isParsing)
            : base(sender, oldValue, newValue, isParsing)
        {
            // Starts true, so handlers that ignore it allow the change. All handlers share one
            // args object, so a later handler can override an earlier veto.
            AllowChange = true;
        }
    }
}
