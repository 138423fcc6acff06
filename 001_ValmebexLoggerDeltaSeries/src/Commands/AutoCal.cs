/*
 * Read-only numbered "ACAL" command carrying one float offset that starts at 0.
 */
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class AutoCal : NumberedCommand
    {
        public AutoCal(int commandNumber) : base ("ACAL", commandNumber)
        {
            IsReadOnly = true;
            Fields.Add(new FieldFloat(0f));
        }

        public FieldFloat AutoCalOffset
        {
            get
            {
                return (FieldFloat)Fields[0];
            }
        }
    }
}
