/*
 * Wraps a message and a header supplied by the caller as an event report, using the message as the
 * report text and the header as the category name.
 */
namespace Valmebex.Logger.DeltaSeries.ErrorReporting
{
    public class GenericErrorReport : EventReport
    {
        private string strMessage = "";
        private string strHeader = "";

        public GenericErrorReport(string message, string header)
        {
            strMessage = message;
            strHeader = header;
        }

        protected override string GenerateReportString()
        {
            return strMessage;
        }

        protected override string GetCategoryName()
        {
            return strHeader;
        }
    }
}
