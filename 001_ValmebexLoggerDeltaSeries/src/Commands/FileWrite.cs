/*
 * Command under the "FWR" prefix with the file path, given at construction, in Fields[0] and the
 * content in Fields[1]. Both setters replace the field object, so a replaced path field does not
 * carry the Always priority set here.
 */
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class FileWrite : DeltaCommand
    {

        public FieldString FilePath { get { return (FieldString)Fields[0]; } set { this.Fields[0] = value; } }
        public FieldString Lines { get { return (FieldString)Fields[1]; } set { this.Fields[1] = value; } }

        /// <summary>
        /// FilePath is always included when the command is sent.
        /// </summary>
        public FileWrite(string strSendPrefix, string strReceivePrefix, string strFilePath) : base("FWR", strSendPrefix, strReceivePrefix) 
        {
            Fields.Add(new FieldString(strFilePath));
            Fields.Add(new FieldString());
            FilePath.Priority = FieldPriority.Always;
        }


 

    }
}
