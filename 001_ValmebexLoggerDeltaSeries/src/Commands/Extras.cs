/*
 * Maps the EXTRAS.TXT file on the logger onto two units fields. Queries go through an inner
 * FileRead and writes through an inner FileWriteString, both given CommandPrefix as their path. A
 * write rebuilds the file text from Fields, one line per field. Parsing tries the write form, then
 * the read form, and copies the lines into Fields by position. VerifyResponse and VerifyPrefix
 * accept text that matches either inner command.
 */
using System.Linq;
using System.Text;
using Valmebex.Logger.DeltaSeries.Fields;
using DalleRex.CommonData;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class Extras : DeltaCommand, IFileSystemCommand
    {
        private const string m_filename = "EXTRAS.TXT";

        private FileRead m_readfile;
        private FileWriteString m_writefile;

        public FieldUnits Digital1FCALUnits { get { return (FieldUnits)this.Fields[0]; } }
        public FieldUnits Digital2FCALUnits { get { return (FieldUnits)this.Fields[1]; } }

        public Extras(string strSendPrefix, string strReceivePrefix)
            : base(m_filename, strSendPrefix, strReceivePrefix)
        {
            this.IsVolatile = false;
            m_readfile = new FileRead(m_filename);
            m_writefile = new FileWriteString(strSendPrefix, strReceivePrefix, m_filename);
            m_readfile.FilePath.Value = CommandPrefix;
            m_readfile.AcceptChanges();
            m_writefile.FilePath.Value = CommandPrefix;
            m_writefile.AcceptChanges();
            // The order of these Add calls is the line order: the first file line fills
            // Digital1FCALUnits and the second fills Digital2FCALUnits.
            Fields.Add(new FieldUnits(DataUnitsEnum.Null) { Priority = FieldPriority.Always });
            Fields.Add(new FieldUnits(DataUnitsEnum.Null) { Priority = FieldPriority.Always });
        }

        private void UpdateWriteCommand()
        {
            // Appends each field's ToString(false) followed by CRLF, then cuts the last two
            // characters. Fields "A" and "B" give "A\r\nB\r\n", trimmed to "A\r\nB". The trim
            // needs at least one field, which the constructor provides.
            string lines = Fields.Aggregate(new StringBuilder(), (s, p) => s.Append(p.ToString(false) + "\r\n"), p => { p.Length -= 2; return p.ToString(); });
            m_writefile.Lines.Value = lines;
        }

        protected override bool OnParse(string strCommand, out CommandFormatErrorReport error)
        {
            try
            {
                // A write is tried before a read, and a write with empty Lines leaves Fields
                // untouched. Split drops empty entries, so blank lines never shift the field
                // order.
                if (m_writefile.Parse(strCommand, out error))
                {
                    if (m_writefile.Lines.Value != "")
                    {
                        error = ParseLines(m_writefile.Lines.Value.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries), strCommand);
                    }
                }
                else if (m_readfile.Parse(strCommand, out error))
                {
                    if (m_readfile.Lines.Count >= 1)
                    {
                        error = ParseLines(m_readfile.Lines.ToArray(), strCommand);
                    }
                }
                else
                {
                    // Index -1 marks text that neither inner command parsed.
                    error = new InvalidParameterErrorReport(strCommand, this, -1);
                    return false;
                }
            }
            catch
            {
                error = new InvalidFormatErrorReport(strCommand, this);
                return false;
            }
            // True is returned whenever one inner parse succeeded; a field that failed to parse is
            // reported only through error.
            return true;
        }

        private CommandFormatErrorReport ParseLines(string[] lines, string fullCommand)
        {
            // Extra lines are ignored. If there are fewer lines, the remaining fields keep their
            // values. The error index is the first field that failed; a ValidCommandReport means
            // every line parsed.
            for (int i = 0; i < Fields.Count && i < lines.Count(); i++)
            {
                if (!Fields[i].Parse(lines[i]))
                {
                    return new InvalidParameterErrorReport(fullCommand, this, i);
                }
            }
            return new ValidCommandReport();
        }

        public override string ToString(CommandFormat format)
        {
            if (format == CommandFormat.Query)
            {
                return m_readfile.ToString(CommandFormat.Query);
            }
            else
            {
                UpdateWriteCommand();
                return m_writefile.ToString(CommandFormat.Normal);
            }

        }

        public override bool VerifyResponse(string a_Data)
        {
            // The filename check is case-sensitive and applies to both write and read replies.
            bool result = (m_writefile.VerifyResponse(a_Data) && a_Data.Contains(m_filename));
            if (result == false) result = (m_readfile.VerifyResponse(a_Data) && a_Data.Contains(m_filename));
            return result;
        }

        public override bool VerifyPrefix(string prefixToCheck)
        {
            return (m_readfile.VerifyPrefix(prefixToCheck) || m_writefile.VerifyPrefix(prefixToCheck));
        }

        public string FilePath { get { return m_filename; } }
    }
}
