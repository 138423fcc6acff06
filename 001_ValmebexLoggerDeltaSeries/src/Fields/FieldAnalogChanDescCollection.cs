/*
 * Holds one capability descriptor per analogue channel, with each channel encoded as one character
 * of the field text. Parsing rebuilds the list from the string. The string form joins each
 * descriptor's text in list order. Change tracking and accepting changes are passed down to the
 * descriptors.
 */
using System.Collections.Generic;
using DalleRex.CommonData;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    public class FieldAnalogChanDescCollection : Field<List<FieldAnalogChannelDescriptor>>
    {
        public List<FieldAnalogChannelDescriptor> Channels
        {
            get { return m_analogueTypes; }
        }

        /// <summary>
        /// Value is the serialised text, built fresh on each read; nothing is stored for it.
        /// </summary>
        public string Value { get { return OnToString(); } }

        #region Fields

        private List<FieldAnalogChannelDescriptor> m_analogueTypes = new List<FieldAnalogChannelDescriptor>();

        #endregion

        #region construction

        public FieldAnalogChanDescCollection() : base() { }

        #endregion

        #region Overriden protected methods

        /// <summary>
        /// Returns true if any descriptor has changed, and false for an empty list.
        /// </summary>
        protected override bool OnHasChanges()
        {
            bool blnChanged = false;

            m_analogueTypes.ForEach(delegate(FieldAnalogChannelDescriptor field)
            {
                if (field.IsChanged)
                    blnChanged = true;
            });

            return blnChanged;
        }

        protected override string OnToString()
        {
            string strField = string.Empty;

            m_analogueTypes.ForEach(delegate(FieldAnalogChannelDescriptor field)
            {
                strField += field.ToString(false);
            }
            );

            return strField;
        }

        protected override bool OnParse(string strField)
        {
            // The list is cleared first, so a reply replaces the channels rather than adding to
            // them, and an empty string leaves no channels. Each character is parsed separately,
            // so "P03" gives three descriptors. The descriptors' parse results are not checked,
            // and this method returns true for any input.
            m_analogueTypes.Clear();

            for (int intItem = 0; intItem < strField.Length; intItem++)
            {
                FieldAnalogChannelDescriptor newItem = new FieldAnalogChannelDescriptor();
                newItem.Parse( strField.Substring(intItem, 1));
                m_analogueTypes.Add(newItem);
            }

            return true;
        }

        protected override void OnAcceptChanges()
        {
            m_analogueTypes.ForEach(delegate(FieldAnalogChannelDescriptor desc)
            {
                desc.AcceptChanges();
            });
        }

        #endregion

    }
}
