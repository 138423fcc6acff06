namespace Valmebex.Logger.DeltaSeries.ErrorReporting
{
    /// <summary>
    /// The report text is exactly Reason. Category handling is left to the base.
    /// </summary>
    public class InvalidFieldErrorReport : EventReport
    {
        public string PropertyName { get; private set; }
        public string Reason { get; private set; }

        public InvalidFieldErrorReport() { }

        protected override string GenerateReportString()
        {
            return Reason;
        }
    }
}
