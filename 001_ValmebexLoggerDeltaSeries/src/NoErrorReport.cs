namespace Valmebex.Logger.DeltaSeries {
    /// <summary> 
    /// Represents the event where no logger error occured. 
    /// Exposes the same interface as an error to make reading the log simpler. 
    /// </summary> 
    public class NoErrorReport : EventReport {


        /// <summary> Initializes a new instance of the NoErrorReport class. /// </summary> 
        public NoErrorReport() { }

        /// <summary> Overriden method that returns the category name. /// </summary> /// <returns> The category name. /// </returns> 
        protected override string GetCategoryName() {
            // This is a literal, unlike the resource strings LoggerErrorReport uses.
            return "No Error";
        }

        /// <summary> Overriden method that returns an empty string. /// </summary> /// <returns> An empty string. /// </returns> 
        protected override string GenerateReportString() {
            // ReportText is always empty for this report.
            return "";
        }
    }
}
