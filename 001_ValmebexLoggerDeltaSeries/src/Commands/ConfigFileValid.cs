using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    /// <summary>
    /// This is the Invalidation Status report which is a predefined command must be accessed before losing power.
    /// The invalidstate register is a predefined type and not fully described.
    /// </summary>

    public class ConfigFileValid : DeltaCommand
    {
        /// <summary>
        ///  Read the Nonvolatile Invalid bit ( true bit means ) config .idt file is invalid and cannot be access after a power cycle.
        /// </summary>
        public FieldFlag IsNonvolatileInvalid
        {
            get
            {
                // The nonvolatile flag is the second field in the reply even though its property
                // is declared first.
                return (FieldFlag)Fields[1];
            }
        }

        /// <summary>
        /// Read the Current Invalid bit (  true bit  means ) there are unsaved changes to the config . idt file in use.
        /// </summary>
        public FieldFlag IsCurrentInvalid
        {
            get
            {
                return (FieldFlag)Fields[0];
            }
        }

        public ConfigFileValid()
            : base("CFI", "#", "d")
        {
            // Both flags start true, so the configuration counts as invalid until a reply says
            // otherwise. The first flag is current, the second nonvolatile.
            Fields.Add(new FieldFlag(true));
            Fields.Add(new FieldFlag(true));
        }
    }
}
