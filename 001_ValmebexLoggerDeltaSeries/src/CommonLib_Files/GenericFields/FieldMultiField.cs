using System.Collections.Generic;
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.CommonLib_Files.GenericFields
{
    /// <summary>
    /// used to assist collections of values like field maps, etc... to reduce clutter
    /// </summary>
    public abstract class FieldMultiField : FieldBase
    {
        private List<FieldBase> m_Fields = new List<FieldBase>();

        /// <summary>
        /// Accept and reject cascade to each child in list order, so the group commits or reverts
        /// as one.
        /// </summary>
        protected override void OnAcceptChanges()
        {
            foreach (FieldBase field in m_Fields)
            {
                field.AcceptChanges();
            }
        }

        protected override void OnRejectChanges()
        {
            foreach (FieldBase field in m_Fields)
            {
                field.RejectChanges();
            }
        }
    }
}
