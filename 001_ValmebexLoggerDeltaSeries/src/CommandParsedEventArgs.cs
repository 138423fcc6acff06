using System;
using System.Linq;

namespace Valmebex.Logger.DeltaSeries {
    /// <summary> The event args used by LoggerCommunication to nofity when a command was parsed from the channel the VirtualCommPort is communicating on. /// </summary> 
    public class CommandParsedEventArgs : EventArgs { }

}
