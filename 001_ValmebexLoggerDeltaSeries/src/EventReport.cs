using System;

namespace Valmebex.Logger.DeltaSeries {
    /// <summary> Describes the base type of an error report. </summary> 
    public abstract class EventReport {

        /// <summary> Gets the time this error report was generated. /// </summary> 
        public DateTime TimeStamp { get; private set; }

        /// <summary> Gets the name of this error category. /// </summary> 
        public string ErrorCategory { get { return GetCategoryName(); } }


        /// <summary> Generates a new instance of an ErrorReport and initializes its fields. /// </summary> 
        public EventReport() {
            // Local time, fixed once when this base constructor runs, before any derived
            // constructor body. ErrorCategory and ReportText are instead recomputed on every read.
            TimeStamp = DateTime.Now;
        }


        /// <summary> Returns an abstract method that returns a string that describes a serial port error. /// </summary>
        abstract protected string GenerateReportString();
        
        /// <summary> Returns an abstract method that gets the type of error. /// </summary>
        abstract protected string GetCategoryName();

        /// <summary> Returns a description of the error. /// </summary> 
        public string ReportText { get { return GenerateReportString(); } }
    }
}
