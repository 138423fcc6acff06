/*
 * Command under the "FDEL" prefix with one string field, the file path. The FilePath setter
 * replaces the field object itself, not its value.
 */
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class FileDelete : DeltaCommand
    {
        public FieldString FilePath { get { return (FieldString)Fields[0]; } set { this.Fields[0] = value; } }

        public FileDelete(string strSendPrefix, string strReceivePrefix) : base("FDEL", strSendPrefix, strReceivePrefix) 
        {
            this.Fields.Add(new FieldString());
        }
        
    }
}
