/*
 * Reads a file from the logger under the "FRD" prefix, with fixed "#" and "d" prefixes. The base
 * class parses the first line of a reply as the header holding the path and file size, and each
 * following line is stored in Lines. FileBase uses FILEREAD_PREFIX as its own prefix, and Extras,
 * HomeNetwork and HostBlock wrap a FileRead for their queries. FileReadLine is a separate
 * three-field command under "FRL".
 */
using System;
using System.Collections.Generic;

using Valmebex.Logger.DeltaSeries.Additions;
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class FileRead : DeltaCommand
    {
        public static string FILEREAD_PREFIX = "FRD";
        

        public FieldString FilePath { get { return (FieldString)Fields[0]; } }
        public FieldUInt32 FileSize { get { return (FieldUInt32)Fields[1]; } }
        private List<string> lines = new List<string>();

        public List<string> Lines
        {
            get
            {
                return lines;
            }
            set
            {
                lines = value;
            }
        }
        

        public FileRead(string strFilePath) : base(FILEREAD_PREFIX, "#", "d") 
        {
            Fields.Add(new FieldString(strFilePath));
            Fields.Add(new FieldUInt32());
            FilePath.Priority = FieldPriority.Always;
        }

        protected override bool OnParse(string strCommand, out CommandFormatErrorReport error)
        {
            error = new ValidCommandReport();

            try
            {
                // CRs are removed before splitting on LF, so CRLF and LF replies split the same
                // way. With StringSplitOptions.None a trailing newline leaves a last empty entry:
                // "hdr\r\nabc\r\n" gives Lines ["abc", ""].
                string[] split = strCommand.Replace("\r", "").Split(new string[] { "\n" }, StringSplitOptions.None);
                var result = base.OnParse(split[0], out error);
                if (result)
                {
                    // Lines is cleared only after the header parses, so a failed parse keeps the
                    // previous content.
                    this.Lines.Clear();
                    for (int i = 1; i < split.Length; i++)
                    {
                        this.Lines.Add(split[i].Replace(EscapeSequence.StringTerminator, ""));

                    }
                }
                return result;
            }
            catch (Exception)
            {
                error = new InvalidFormatErrorReport(strCommand, this);
                return false;
            }
        }

        public override string ToString(CommandFormat format)
        {
            return base.ToString(format);
        }
        
    }

    /// <summary>
    /// this class is part of file read command 
    /// </summary>
    public class FileReadLine : DeltaCommand
    {
        public FieldString FilePath { get { return (FieldString)Fields[0]; } }
        public FieldUInt16 LineNumber { get { return (FieldUInt16)Fields[1]; } }
        public FieldString Line { get { return (FieldString)Fields[2]; } }
        public FileReadLine(string strSendPrefix, string strReceivePrefix) : base("FRL", strSendPrefix, strReceivePrefix)
        {
            this.Fields.Add(new FieldString());
            this.Fields.Add(new FieldUInt16());
            this.Fields.Add(new FieldString());
        }
    }
}
