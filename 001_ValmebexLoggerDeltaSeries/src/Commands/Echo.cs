/*
 * Defines the "ECHO" command with caller-given prefixes and a single flag field at index 0, which
 * IsEchoOn returns for reading or setting.
 */
using DalleRex.CommonData;
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{   
    public class Echo : DeltaCommand
    {
        public Echo(string strSendPrefix, string strReceivePrefix)
            : base("ECHO", strSendPrefix, strReceivePrefix)
        {
            this.Fields.Add(new FieldFlag());
        }

        public FieldFlag IsEchoOn
        {
            get
            {
                return (FieldFlag)this.Fields[0];
            }
        }
            
    }
}
