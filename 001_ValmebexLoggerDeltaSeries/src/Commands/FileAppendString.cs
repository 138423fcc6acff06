/*
 * Command under the "FAS" prefix with two positional string fields. Fields[0] carries the file
 * path and Fields[1] the line text, both created with default FieldString values.
 */
using Valmebex.Logger.DeltaSeries.Fields;
namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class FileAppendString : DeltaCommand
    {
        public FieldString FilePath { get { return (FieldString)Fields[0]; } }
        public FieldString Line { get { return (FieldString)Fields[1]; } }
        
        //default prefix: #DFAS
        public FileAppendString(string strSendPrefix, string strReceivePrefix) : base("FAS", strSendPrefix, strReceivePrefix)
        {
            this.Fields.Add(new FieldString());
            this.Fields.Add(new FieldString());
        }
    }
}
