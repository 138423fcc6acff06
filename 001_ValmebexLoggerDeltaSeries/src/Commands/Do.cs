/*
 * Builds a "DO" command carrying a target script and an output path as two string fields, both
 * with Always priority and caller-chosen prefixes.
 */
namespace Valmebex.Logger.DeltaSeries.Commands
{
    using Valmebex.Logger.DeltaSeries.Fields;

    public class Do : DeltaCommand
    {   
        public Do(string targetScript, string outputPath, string sendPrefix, string receivePrefix)
            : base("DO", sendPrefix, receivePrefix)
        {
            Fields.Add(new FieldString(targetScript){Priority = FieldPriority.Always});
            Fields.Add(new FieldString(outputPath){Priority = FieldPriority.Always});
        }

    }
}
