/*
 * Carries a proposed new field value, set once at construction and read-only afterwards.
 */
namespace Valmebex.Logger.DeltaSeries.Fields
{
    public class FieldValidationArgs
    {
        public FieldValidationArgs(object newValue)
        {
            NewValue = newValue;
        }

        public object NewValue { get; private set; }
    }
}
