/*
 * Carries a single commissioning-mode flag with AlwaysNeverQuery priority under the "CM" prefix,
 * with the send and receive prefixes chosen by the caller.
 */
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class CommissioningMode : DeltaCommand
    {
        public CommissioningMode(string strSendPrefix, string strReceivePrefix)
            :
            base("CM", strSendPrefix, strReceivePrefix)
        {

            Fields.Add(new FieldFlag() { Priority = FieldPriority.AlwaysNeverQuery });
        }

        public FieldFlag CommisioningModeFlag
        {
            get
            {
                return (FieldFlag)Fields[0];
            }
        }
    }
}
