/*
 * Reports that a sent command timed out, using the timeout resource as the category and formatting
 * the timeout description with the command.
 */
using System;
using Valmebex.Logger.DeltaSeries;
using Valmebex.Logger.DeltaSeries.Commands;

namespace Valmebex.Logger.DeltaSeries
{
    public class TimeOutErrorReport : EventReport 
    {
        private DeltaCommand m_SentCommand = null;
        /// <summary>
        /// Because the setter can replace the command after construction, any report text generated
        /// later names the new command.
        /// </summary>
        public DeltaCommand SentCommand { get { return m_SentCommand; } set { m_SentCommand = value; } }

        public TimeOutErrorReport(DeltaCommand sentCommand)
        {
            m_SentCommand = sentCommand;
        }

        protected override string GenerateReportString()
        {
            // The command is the first format argument, so the resource text decides where it
            // appears, and a null command formats as empty text.
            return String.Format(Resources.String_ErrorDesc_Timeout, SentCommand);
        }

        protected override string GetCategoryName()
        {
            return Resources.String_ErrorType_Timeout;
        }
    }
}
