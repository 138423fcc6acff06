/*
 * Holds one unsigned 16-bit boost time under the "ABT" prefix; BoostTime reads and writes the
 * value of that single field, which is constructed with 50.
 */
using System;
using Valmebex.Logger.DeltaSeries.Fields;


namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class AnalogueBoostTime : DeltaCommand
    {
        public AnalogueBoostTime()
            : base("ABT", "#", "d")
        {
            Fields.Add(new FieldUInt16(50));
        }

        public UInt16 BoostTime
        {
            get
            {
                return (Fields[0] as FieldUInt16).Value;
            }
            set
            {
                (Fields[0] as FieldUInt16).Value = value;
            }
        }
    }
}
