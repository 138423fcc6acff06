/*
 * Packs an event channel and a trigger state into one hex field: the low four bits hold the
 * channel and bit 4 holds the trigger. Setting either property repacks Value. Parsing unpacks
 * Value back into both properties.
 */
using System;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    public class FieldControlOutputEventGate : FieldHex
    {
        #region Private members
        int m_EventChannel;
        bool m_TriggerState;
        #endregion

        #region Public properties
        public int EventChannel
        {
            get { return m_EventChannel; }
            set { m_EventChannel = value; CompileValue(); }
        }

        public bool TriggerState
        {
            get { return m_TriggerState; }
            set { m_TriggerState = value; CompileValue(); }
        }
        #endregion

        #region Private methods
        void CompileValue()
        {
            // Only the low four bits of the channel survive. Channel 3 with the trigger on gives
            // 0x13 (19), and channel 18 packs as 2.
            Value = (TriggerState ? 1 : 0) << 4 | (EventChannel & 0xf);
        }

        void DecompileValue()
        {
            // Any bit at or above bit 4 reads as triggered. Each setter call repacks Value, so
            // both parts are read before either is set.
            int value = Value;
            TriggerState = Convert.ToBoolean(value >> 4);
            EventChannel = Convert.ToInt32(value & 0xF);
        }
        #endregion

        #region Overrides
        protected override bool OnParse(string strField)
        {
            bool result = base.OnParse(strField);
            // This runs whatever the base parse returns, so the properties reflect whatever Value
            // holds afterwards.
            DecompileValue();
            return result;
        }
        #endregion
    }
}
