/*
 * Describes an invalid field value, with the category always the value-invalid resource string,
 * whatever field or reason is involved.
 */
namespace Valmebex.Logger.DeltaSeries.ErrorReporting
{
    /// <summary>
    /// The report text is exactly Reason.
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

        protected override string GetCategoryName()
        {
            return Resources.String_ErrorType_ValueInvalid;
        }
    }
}
