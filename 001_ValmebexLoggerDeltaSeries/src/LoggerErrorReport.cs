using System;
using System.Linq;

using Valmebex.Logger.DeltaSeries.Commands;

namespace Valmebex.Logger.DeltaSeries {
    /// <summary> Represents a report of an error sent from the logger. /// </summary> 
    public class LoggerErrorReport : EventReport {
        /// <summary> Gets the error command sent by the logger. /// </summary> 
        public Error ErrorCommand { get; private set; }
        /// <summary> Gets the byte string that precedes the logger comms error. /// </summary> 
        public string CommandPrefix { get; private set; }
        /// <summary> Gets the byte string that was sent to cause the error. /// </summary> 
        public string SentCommandString { get; private set; }
        /// <summary> Initializes a new LoggerErrorReport. /// </summary> /// <param name="commandPrefix" />
        /// <param name="errorCommand" />
        public LoggerErrorReport(string commandPrefix, Error errorCommand)
            : this(commandPrefix, null, errorCommand) { }
        /// <summary> Initializes a new LoggerErrorReport. /// </summary> /// <param name="commandPrefix" />
        /// <param name="sentString"></param>
        /// <param name="errorCommand" />
        public LoggerErrorReport(string commandPrefix, string sentString, Error errorCommand) {
            ErrorCommand = errorCommand;

            // Null arguments are stored as empty strings so that GenerateReportString can test
            // Length without a null check.
            if (sentString != null)
                this.SentCommandString = sentString;
            else
                SentCommandString = string.Empty;

            if (commandPrefix != null)
                this.CommandPrefix = commandPrefix;
            else
                CommandPrefix = string.Empty;
        }

        /// <summary> Overriden method that generates a string describing the error. /// </summary> /// <returns></returns> 
        override protected string GenerateReportString() {
            // A non-empty prefix selects the format for an error that answered a sent command. An
            // empty prefix selects the unsolicited format, which leaves out the prefix and the
            // sent command. An empty SentCommandString is shown as the resource's unknown-command
            // text.
            if (CommandPrefix.Length > 0)
                return String.Format(Resources.String_ErrorDesc_ErrorFromLogger, ((int)ErrorCommand.ErrorType.Value) + " (" + ErrorCommand.ErrorType.Value + ")", CommandPrefix, ErrorCommand.CharacterNumber, SentCommandString.Length == 0 ? Resources.String_ErrorDesc_SentCommandUnknown : SentCommandString);
            else
                return String.Format(Resources.String_ErrorDesc_UnsolicitedErrorFromLogger, (int)ErrorCommand.ErrorType.Value, ErrorCommand.CharacterNumber);
        }

        /// <summary> Returns the name of the error type. /// </summary> /// <returns> The name of the error type. /// </returns> 
        protected override string GetCategoryName() {
            // Solicited and unsolicited errors share this one category.
            return Resources.String_ErrorType_ErrorFromLogger;
        }



    }
}
