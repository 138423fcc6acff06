/*
 * Holds two signed 16-bit converter readings for a numbered channel, exposed as ADC1 and ADC2 at
 * field indices 0 and 1.
 */
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class AnalogueToDigitalValues : NumberedCommand
    {
        public FieldInt16 ADC1
        {
            get
            {
                return (FieldInt16)Fields[0];
            }
        }
        public FieldInt16 ADC2
        {
            get
            {
                return (FieldInt16)Fields[1];
            }
        }
        /// <summary>
        /// The base receives the "ACC" prefix and the channel number.
        /// </summary>
        public AnalogueToDigitalValues(int channelnumber, string strSendPrefix, string strReceivePrefix)
            : base("ACC", channelnumber)
        {
            Fields.Add(new FieldInt16());
            Fields.Add(new FieldInt16());
        }
    }
}
