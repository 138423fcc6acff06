/*
 * Defines the numbered "DPC" command for one channel, holding two 16-bit pulse counts: A at index
 * 0 and B at index 1.
 */
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class DigitalPulseCounts : NumberedCommand
    {
        public FieldUInt16 PulseCountA { get { return (FieldUInt16)Fields[0]; } }
        public FieldUInt16 PulseCountB { get { return (FieldUInt16)Fields[1]; } }
        public DigitalPulseCounts(int channelnumber)
            :base("DPC", channelnumber)
        {
            Fields.Add(new FieldUInt16());
            Fields.Add(new FieldUInt16());
        }
    }
}
