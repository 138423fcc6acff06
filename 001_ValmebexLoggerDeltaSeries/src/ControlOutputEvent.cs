using System;
using DalleRex.CommonData;

namespace Valmebex.Logger.DeltaSeries {
    /// <summary> Represents an event recorded as part of the control output. /// </summary> 
    public class ControlOutputEvent {
        /// <summary> Gets the timestamp the control output event occured. /// </summary> 
        public DateTime Timestamp { get; set; }
        
        /// <summary> Gets the sitename. /// </summary> 
        public string Sitename { get; set; }

        /// <summary> Gets the description of the event. /// </summary> 
        public string Description { get; set; }
    }
}
