/*
 * Same shape as FileWrite but under the "FWS" prefix: the path in Fields[0] with Always priority
 * and the text in Fields[1]. Extras and HostBlock put their whole file, lines joined by CRLF, into
 * Lines.
 */
using Valmebex.Logger.DeltaSeries.Fields;
namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class FileWriteString : DeltaCommand
    {
        public FieldString FilePath { get { return (FieldString)Fields[0]; } set { this.Fields[0] = value; } }
        public FieldString Lines { get { return (FieldString)Fields[1]; } set { this.Fields[1] = value; } }
        
        public FileWriteString(string strSendPrefix, string strReceivePrefix, string strFilePath) : base("FWS", strSendPrefix, strReceivePrefix) 
        {
            this.Fields.Add(new FieldString(strFilePath));
            this.Fields.Add(new FieldString());
            FilePath.Priority = FieldPriority.Always;
        }
        
    }
}
