/*
 * Reports a malformed time-interval value in a command response, handing the response and its
 * command to the format-error base and keeping the response to quote after the description.
 */
using System;
using Valmebex.Logger.DeltaSeries.Commands;

namespace Valmebex.Logger.DeltaSeries.ErrorReporting
{
    public class HeaderTimeIntervalErrorReport : CommandFormatErrorReport
    {
        private string m_Response = "";

        public HeaderTimeIntervalErrorReport(string responseCommand, DeltaCommand associatedCommand)
            : base(responseCommand, associatedCommand)
        {
            m_Response = responseCommand;
        }

        protected override string GetDescription()
        {
            return Resources.String_ErrorDesc_InvalidTimeInterval;
        }

        protected override string GetCategoryName()
        {
            // The category is the generic value-invalid format string with the time-interval name
            // filled in.
            return String.Format(Resources.String_ErrorType_ValueInvalid, Resources.String_TimeInterval);
        }

        protected override string GenerateReportString()
        {
            // The text is the description, one space, then the raw response, so an empty response
            // still leaves a trailing space.
            return String.Format("{0} {1}", GetDescription(), m_Response);
        }
    }
}
