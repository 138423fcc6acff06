/*
 * Command class for the "FTX" prefix, built on DeltaCommand with the given send and receive
 * prefixes.
 */
using System;

using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class FTPTransmit : DeltaCommand
    {

        
        public FTPTransmit(string strSendPrefix, string strReceivePrefix) : base("FTX", strSendPrefix, strReceivePrefix) 
        {
            throw new Exception("Implement of fields for command are required!");
        }
        
    }
}
